/*
 * Parses a seven-byte reply of command, address, Line, Priznak and Status bytes followed by a
 * CRC16 stored low byte first; the array must have at least seven elements. Check_CRC
 * re-serialises all seven bytes, stored CRC included, and returns what CRC16.Check_CRC16 reports
 * for them.
 */
using CRC;

namespace TallaTix
{
    public struct Re_Get_Ext_Req
    {
        byte CMD;
        public byte Adr;
        public byte Line;
        public byte Priznak;
        public byte Status;
        public ushort CRC;

        public static explicit operator byte[](Re_Get_Ext_Req c)
        {
            return new byte[] { c.CMD, c.Adr, c.Line, c.Priznak, c.Status, (byte)c.CRC, (byte)(c.CRC >> 8) };
        }

        public static explicit operator Re_Get_Ext_Req(byte[] Arr)
        {
            Re_Get_Ext_Req c = default(Re_Get_Ext_Req);
            c.CMD = Arr[0];
            c.Adr = Arr[1];
            c.Line = Arr[2];
            c.Priznak = Arr[3];
            c.Status = Arr[4];
            c.CRC = (ushort)(Arr[5] | (Arr[6] << 8));
            return c;
        }

        public bool Check_CRC()
        {
            return CRC16.Check_CRC16 ((byte[])this, CRC);
        }
    }
}
