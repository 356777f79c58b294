/*
 * Builds a seven-byte request frame: command 0x24, mode, start and end address, LED byte, and a
 * CRC16 stored low byte first. The constructor computes the CRC over the frame while its CRC bytes
 * are zero.
 */
using CRC;

namespace TallaTix
{
    public struct Get_Request
    {
        byte CMD;
        public byte Mode;
        public byte Adr_Start;
        public byte Adr_End;
        public byte Led;
        public ushort CRC;

        public Get_Request(byte _Adr_Start, byte _Adr_End, byte _Mode, byte _Led)
        {
            CMD = 0x24;
            Mode = _Mode;
            Adr_Start = _Adr_Start;
            Adr_End = _Adr_End;
            Led = _Led;
            CRC = 0;
            CRC = CRC16.Crc16 ((byte[])this);
        }

        public static implicit operator byte[](Get_Request c)
        {
            return new byte[] { c.CMD, c.Mode, c.Adr_Start, c.Adr_End, c.Led, (byte)c.CRC, (byte)(c.CRC >> 8) };
        }
    }
}
