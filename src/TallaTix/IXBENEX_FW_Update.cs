/*
 * Builds the three-byte firmware update request, a command byte plus a CRC sent low byte first.
 * The CRC is computed over the request serialized with the CRC bytes still zero. The four-byte
 * reply (command, status, CRC) is decoded from an array and checked by serializing it back.
 */
using CRC;

namespace TallaTix
{
    public struct IXBENEX_FW_Update
    {
        byte CMD;
        public ushort CRC;

        /// <summary>
        /// The argument is ignored. A default instance would carry a zero command byte, so this
        /// constructor is the way to build the request.
        /// </summary>
        public IXBENEX_FW_Update(byte tmp)
        {
            CMD = 0x65;
            CRC = 0;
            CRC = CRC16.Crc16((byte[])this);
        }

        public static implicit operator byte[](IXBENEX_FW_Update c)
        {
            return new byte[]{c.CMD, (byte)(c.CRC), (byte)(c.CRC>>8)};
        }
    }

    public struct Re_IXBENEX_FW_Update
    {
        byte CMD;
        public byte Status;
        public ushort CRC;
        public Re_IXBENEX_FW_Update(int tmp)
        {
            CMD = 0;
            CRC = 0;
            Status = 0;
        }

        public static explicit operator byte[](Re_IXBENEX_FW_Update c)
        {
            return new byte[] { c.CMD, c.Status, (byte)(c.CRC), (byte)(c.CRC >> 8) };
        }

        public static explicit operator Re_IXBENEX_FW_Update(byte[] Arr)
        {
            // Reads four bytes at fixed offsets; a shorter array throws IndexOutOfRangeException.
            Re_IXBENEX_FW_Update re = new Re_IXBENEX_FW_Update(0);
            re.CMD = Arr[0];
            re.Status = Arr[1];
            re.CRC = Arr[2];
            re.CRC |= (ushort)(Arr[3]<<8);
            return re;
        }

        public bool Check_CRC()
        {
            // Checks the re-serialized reply, which includes its received CRC bytes, against that
            // CRC.
            return CRC16.Check_CRC16((byte[])this, CRC);
        }
    }
}
