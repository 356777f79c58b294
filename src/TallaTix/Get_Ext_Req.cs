/*
 * Builds and parses a six-byte frame: command 0x23, mode, address, LED byte, and a CRC16 stored
 * low byte first. The constructor computes the CRC over the frame with its CRC bytes zeroed. The
 * explicit conversion from an array copies the bytes without checking the CRC and needs at least
 * six elements.
 */
using CRC;

namespace TallaTix
{
    public struct Get_Ext_Req
    {
        byte CMD;
        public byte Mode;
        public byte Adr;
        public byte Led;
        public ushort CRC;

        public Get_Ext_Req(byte _Adr, byte _Mode, byte _Led)
        {
            CMD = 0x23;
            Mode = _Mode;
            Adr = _Adr;
            Led = _Led;
            // The struct must be fully assigned before this can be converted to bytes, and the
            // zero also fixes what the checksum covers.
            CRC = 0;
            CRC = CRC16.Crc16 ((byte[])this);
        }

        public static implicit operator byte[](Get_Ext_Req c)
        {
            return new byte[] { c.CMD, c.Mode, c.Adr, c.Led, (byte)c.CRC, (byte)(c.CRC >> 8) };
        }

        public static explicit operator Get_Ext_Req(byte[] Arr)
        {
            Get_Ext_Req c = default(Get_Ext_Req);
            c.CMD = Arr[0];
            c.Mode = Arr[1];
            c.Adr = Arr[2];
            c.Led = Arr[3];
            c.CRC = (ushort)((Arr[4]) | (Arr[5] << 8));
            return c;
        }
    }
}
