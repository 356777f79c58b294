/*
 * Builds a configuration write request and decodes its short reply. The request is command,
 * offset, size, Size data bytes and a CRC sent low byte first. Both constructors copy the data
 * into a private array, then set the CRC through Update_CRC over the serialized frame with the CRC
 * bytes zeroed. The reply is four bytes: command, status and CRC.
 */
using System;
using CRC;

namespace TallaTix
{
    public struct IXBENEX_Conf_Write
    {
        byte CMD;
        public byte Offset, Size;
        public byte[] Data;
        public ushort CRC;

        public IXBENEX_Conf_Write(int _Offset, byte[] Data)
        {
            CMD = 0x63;
            Offset = (byte)_Offset;
            // Data longer than 255 bytes makes Size wrap, and serialization then emits only Size
            // bytes.
            Size = (byte)Data.Length;
            // The copy means later changes to the caller's array do not reach this request.
            this.Data = new byte[Data.Length];
            Array.Copy(Data, this.Data, Data.Length);
            CRC = 0;
            Update_CRC();
        }

        public IXBENEX_Conf_Write(int _Offset, int _Size, byte[] Data)
        {
            CMD = 0x63;
            Offset = (byte)_Offset;
            Size = (byte)_Size;
            // When Data is shorter than _Size, the remaining buffer bytes stay zero. When it is
            // longer, Array.Copy throws ArgumentException.
            this.Data = new byte[_Size];
            Array.Copy(Data, this.Data, Data.Length);
            CRC = 0;
            Update_CRC();
        }

        public static explicit operator byte[](IXBENEX_Conf_Write c)
        {
            // Sized from Size rather than Data.Length, so only the first Size data bytes are sent.
            byte[] WriteMsg = new byte[c.Size + 5];

            int IndexF = 0;
            WriteMsg[IndexF++] = c.CMD;
            WriteMsg[IndexF++] = c.Offset;
            WriteMsg[IndexF++] = c.Size;
            for (int i1 = 0; i1 < c.Size; i1++)
            {
                WriteMsg[IndexF++] = c.Data[i1];
            }
            WriteMsg[IndexF++] = (byte)(c.CRC);
            WriteMsg[IndexF++] = (byte)(c.CRC >> 8);
            CRC16.Crc16(WriteMsg);
            return WriteMsg;
        }

        public void Update_CRC()
        {
            // The serialized input includes the two CRC bytes as currently stored. The
            // constructors zero them before calling this.
            CRC = CRC16.Crc16((byte[])this);
        }

    }
    
    public struct Re_IXBENEX_Conf_Write
    {
        byte CMD;
        public byte Status;
        public ushort CRC;

        public static explicit operator byte[](Re_IXBENEX_Conf_Write c)
        {
            return new byte[]{c.CMD, c.Status, (byte)(c.CRC), (byte)(c.CRC>>8)};
        }

        /// <summary>
        /// Implicit, so any byte array assigned to this type converts without a cast. It needs at
        /// least four bytes.
        /// </summary>
        public static implicit operator Re_IXBENEX_Conf_Write(byte[] Arr)
        {
            return new Re_IXBENEX_Conf_Write() { CMD = Arr[0] , Status = Arr[1] , CRC =  (ushort)(Arr[2] | Arr[3]<<8)};
        }

        public bool Check_CRC()
        {
            return CRC16.Check_CRC16((byte[])this, CRC);
        }
    }

}
