// Stand-in for the GARLATOR hardware: one addressed device on the line, with the state its replies are computed from.
using System;

namespace Garlator
{
    public enum DeviceState { Normal, Alarm, Fault }

    public sealed class LineDevice
    {
        internal byte[] id, ee;
        internal bool isoHw, isoSw;

        public byte Address { get; internal set; }
        public int Position { get; internal set; }
        public bool HasIsolator { get; internal set; }
        public DeviceState State { get; internal set; }
        public bool Led { get; internal set; }
        public bool Relay { get; internal set; }
        public byte[] Serial { get; internal set; }
        public string Firmware { get; internal set; }
        public bool IsolatorOpen => isoHw;
        public bool IsolatorSoftOpen => isoSw;
        public byte[] Eeprom => (byte[])ee.Clone();

        // The isolator cuts the loop after this device (one opened by 0x5A cuts it before the device for end B, so the
        // device still answers from both ends): opened by a short (hardware), by 0x5A mask 4, or while unaddressed.
        internal bool Open => HasIsolator && (isoHw || isoSw || Address == 0);
        internal int Priznak => State == DeviceState.Fault ? 0 : 0x33;
        internal int Status => State == DeviceState.Normal ? 0 : 0x33;

        // ID bytes as 0x41/0x47 return them: ID1 bit0 = alarm latch, bit2/bit3 = isolator open (hardware / software), relay code in ID2.
        public byte[] Id
        {
            get
            {
                var r = new byte[Math.Max(id.Length, 3)];
                id.CopyTo(r, 0);
                r[1] = (byte)(r[1] & ~1 | (State == DeviceState.Alarm ? 1 : 0));
                if (HasIsolator) r[1] = (byte)(r[1] & ~0x0C | (isoHw || Address == 0 ? 4 : 0) | (isoSw ? 8 : 0));
                if (Relay && r[0] >> 4 == 0x9) r[2] |= 0x0F;
                if (Relay && r[0] >> 4 == 0xC) r[2] |= 0x03;
                return r;
            }
        }
    }
}
