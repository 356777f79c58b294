/*
 * Builds a four-byte request frame: command 64, the device address, and a CRC16 stored low byte
 * first. The CRC is computed over the frame while its own two bytes are still zero.
 */
using CRC;

namespace TallaTix
{
    public struct Get_EEPROM
    {
        public byte CMD;
        public byte Adr;
        public ushort CRC;

        public Get_EEPROM(byte _Adr)
        {
            CMD = 64;
            Adr = _Adr;
            CRC = 0;
            CRC = CRC16.Crc16 ((byte[])this);
        }

        public static explicit operator byte[](Get_EEPROM c)
        {
            return new byte[] { c.CMD, c.Adr, (byte)c.CRC, (byte)(c.CRC >> 8) };
        }
    }
}
