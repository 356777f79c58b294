/*
 * Builds a configuration read request and decodes its reply. The request is five bytes: command,
 * offset, size and a CRC sent low byte first. The CRC is computed over the request's own
 * serialized form while the CRC field is still zero. The reply has the same three leading bytes,
 * Size data bytes, a status byte and a CRC. It is decoded from an array, and Check_CRC serializes
 * it back for checking.
 */
using CRC;

namespace TallaTix
{
    public struct IXBENEX_Conf_Read
    {
        byte CMD;
        public byte Offset, Size;
        public ushort CRC;

        /// <summary>
        /// Offset and size are truncated to a byte, so 300 becomes 44.
        /// </summary>
        public IXBENEX_Conf_Read(int _Offset, int _Size)
        {
            CMD = 0x64;
            Offset = (byte)_Offset;
            Size = (byte)_Size;
            // The struct must be fully assigned before this can be cast. The checksum therefore
            // covers five bytes whose last two are zero.
            this.CRC = 0;
            CRC = CRC16.Crc16((byte[])this);
        }

        public static explicit operator byte[](IXBENEX_Conf_Read c)
        {
            return new byte[] { c.CMD, c.Offset, c.Size, (byte)(c.CRC), (byte)(c.CRC >> 8) };
        }
    }
    
    public struct Re_IXBENEX_Conf_Read
    {
        byte CMD;
        public byte Offset, Size;
        public byte[] Data;
        public byte Status;
        public ushort CRC;

        public Re_IXBENEX_Conf_Read(int _offset, int _size)
        {
            CMD = 0x00;
            Offset = (byte)_offset;
            Size = (byte)_size;
            // Size is a byte, so the buffer holds at most 255 bytes.
            Data = new byte[Size];
            Status = 0;
            this.CRC = 0;
            Status = 0;
        }
        
        public static explicit operator byte[](Re_IXBENEX_Conf_Read c)
        {
            // Six extra bytes: command, offset and size, then status and the two CRC bytes.
            byte[] RE_Read_Data = new byte[c.Data.Length + 6];

            int IndexF = 0;
            RE_Read_Data[IndexF++] = c.CMD;
            RE_Read_Data[IndexF++] = c.Offset;
            RE_Read_Data[IndexF++] = c.Size;
            for (int i1 = 0; i1 < c.Data.Length; i1++)
            {
                RE_Read_Data[IndexF++] = c.Data[i1];
            }
            RE_Read_Data[IndexF++] = c.Status;
            RE_Read_Data[IndexF++] = (byte)(c.CRC);
            RE_Read_Data[IndexF++] = (byte)(c.CRC >> 8);

            return RE_Read_Data;
        }

        public static explicit operator Re_IXBENEX_Conf_Read(byte[] Arr)
        {
            // The data length comes from Arr[2]. For example, Arr[2]=4 needs an array of at least
            // 4+6=10 bytes, or indexing throws.
            Re_IXBENEX_Conf_Read re = new Re_IXBENEX_Conf_Read(Arr[1], Arr[2]);
            int i = 0;
            re.CMD = Arr[i++];
            re.Offset = Arr[i++];
            re.Size = Arr[i++];
            for(int i1 = 0; i1<Arr[2]; i1++)
            {
                re.Data[i1] = Arr[i++];
            }
            re.Status = Arr[i++];
            re.CRC = Arr[i++];
            re.CRC |= (ushort)(Arr[i++]<<8);
            return re;
        }

        public bool Check_CRC()
        {
            // Passes the reply, re-serialized including its own CRC bytes, to Check_CRC16 together
            // with the received CRC.
            return CRC16.Check_CRC16((byte[])this, CRC);
        }
    }
}
