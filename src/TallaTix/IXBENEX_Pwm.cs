/*
 * Builds an eight-byte request carrying a 16-bit mode, a 16-bit pause and a repeat count, and
 * decodes its four-byte reply. Multi-byte fields and the CRC go out low byte first. The CRC is
 * computed over the serialized request with its CRC bytes zero. Update_CRC recomputes it after
 * fields change.
 */
using CRC;

namespace TallaTix
{
    public struct Signal_Send
    {
        byte CMD;
        public ushort Mode;
        public ushort Pause;
        public byte Repeat;
        public ushort CRC;

        public Signal_Send(ushort _Mode,  ushort _pause, byte _repeat)
        {
            CMD = 0x71;
            Mode = _Mode;
            Pause = _pause;
            Repeat = _repeat;
            this.CRC = 0;
            CRC = CRC16.Crc16((byte[])this);
        }

        public static implicit operator byte[](Signal_Send c)
        {
            // Mode 0x1234 goes out as 0x34, 0x12, and Pause is sent the same way.
            return new byte[] { c.CMD, (byte)c.Mode, (byte)(c.Mode >> 8), (byte)c.Pause, (byte)(c.Pause>>8), c.Repeat, (byte)(c.CRC), (byte)(c.CRC >> 8) };
        }

        public void Update_CRC()
        {
            // Call this after changing Mode, Pause or Repeat. The checksum input includes the CRC
            // bytes as currently stored, which the constructor sets to zero first.
            CRC = CRC16.Crc16((byte[])this);
        }

    }

    public struct Re_Signal_Send
    {
        byte CMD;
        public byte Status;
        public ushort CRC;

        public Re_Signal_Send( int _null)
        {
            CMD = 0;
            Status = 0;
            CRC = 0;
        }

        public static explicit operator byte[](Re_Signal_Send c)
        {
            return new byte[]{c.CMD, c.Status, (byte)(c.CRC), (byte)(c.CRC>>8)};
        }

        public static explicit operator Re_Signal_Send(byte[] Arr)
        {
            // Reads four bytes at fixed offsets: command, status, then the CRC low byte first.
            Re_Signal_Send re = new Re_Signal_Send(0);
            re.CMD = Arr[0];
            re.Status = Arr[1];
            re.CRC = Arr[2];
            re.CRC |= ((ushort)(Arr[3]<<8));
            return re;
        }

        public bool Check_CRC()
        {
            return CRC16.Check_CRC16((byte[])this, CRC);
        }
    }
}
