/*
 * Builds a four-byte request carrying a mode byte and decodes its reply. The request is command,
 * mode and a CRC sent low byte first, computed while the CRC bytes are zero. The reply is command,
 * mode, a data block, status and CRC. Decoding from bytes always takes exactly eight data bytes,
 * while serialization writes whatever length Data has.
 */
using CRC;

namespace TallaTix
{
    public struct IXBENEX_Read_Line
    {
        byte CMD;
        public byte Mode;
        public ushort CRC;

        public IXBENEX_Read_Line(byte _Mode)
        {
            CMD = 0x70;
            Mode = _Mode;
            this.CRC = 0;
            CRC = CRC16.Crc16((byte[])this);
        }

        public static explicit operator byte[](IXBENEX_Read_Line c)
        {
            return new byte[]{ c.CMD, c.Mode, (byte)(c.CRC), (byte)(c.CRC>>8) };
        }
    }

    public struct Re_IXBENEX_Read_Line
    {
        byte CMD;
        public byte Mode;
        public byte[] Data;
        public byte Status;
        public ushort CRC;

        /// <summary>
        /// _Size only sets the data buffer length. The byte-array conversion below always passes 8.
        /// </summary>
        public Re_IXBENEX_Read_Line(int _Size)
        {
            CMD = 0;
            Mode = 0;
            Data = new byte[_Size];
            Status = 0;
            CRC = 0;
        }

        public static explicit operator byte[](Re_IXBENEX_Read_Line c)
        {
            // Five extra bytes: command and mode, then status and the two CRC bytes.
            byte[] RE_Read_Data = new byte[c.Data.Length + 5];

            int IndexF = 0;
            RE_Read_Data[IndexF++] = c.CMD;
            RE_Read_Data[IndexF++] = c.Mode;
            for (int i1 = 0; i1 < c.Data.Length; i1++)
            {
                RE_Read_Data[IndexF++] = c.Data[i1];
            }
            RE_Read_Data[IndexF++] = c.Status;
            RE_Read_Data[IndexF++] = (byte)(c.CRC);
            RE_Read_Data[IndexF++] = (byte)(c.CRC>>8);

            return RE_Read_Data;
        }

        /// <summary>
        /// Implicit conversion needing 2+8+1+2 = 13 bytes: the data fills indices 2 to 9, status is
        /// index 10, and the CRC is indices 11 and 12.
        /// </summary>
        public static implicit operator Re_IXBENEX_Read_Line(byte[] Arr)
        {
            Re_IXBENEX_Read_Line re = new Re_IXBENEX_Read_Line(8);
            int i = 0;
            re.CMD = Arr[i++];
            re.Mode = Arr[i++];
            for (int i1 = 0; i1 < 8; i1++)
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
            // Re-serializes the reply with Data's current length and its CRC bytes, then hands
            // that and the received CRC to Check_CRC16.
            return CRC16.Check_CRC16((byte[])this, CRC);
        }
    }

}
