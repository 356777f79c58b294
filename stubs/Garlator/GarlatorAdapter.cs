// Stand-in for the GARLATOR hardware: the line adapter ("БПИ") and its loop, answering the app's byte protocol from held state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Android.Bluetooth;

namespace Garlator
{
    public sealed class GarlatorAdapter : IBluetoothPeer
    {
        readonly object sync = new object();
        readonly List<LineDevice> devices = new List<LineDevice>();
        readonly List<byte> input = new List<byte>(), output = new List<byte>();
        readonly List<byte[]> bslBlocks = new List<byte[]>();
        readonly byte[] conf = new byte[16];
        byte[] map = { 0, 0, 0, 0, 0, 0, 0, 0x1F };
        int next = -1, end, led, image; // image: 0 the firmware it runs, 1 none whole (partly written, erased), 2 the sent one
        bool bsl;
        DateTime due;

        public byte Major { get; set; } = 4;
        public byte Minor { get; set; }
        public byte SoftVer { get; set; }
        public byte Id4 { get; set; }
        public double LoopOhm { get; set; } = 50;
        public bool BslMode { get => bsl; set { bsl = value; image = value ? 1 : 0; } } // true: stuck in its bootloader
        public Version Flashed { get; set; } = new Version(4, 0); // the version the sent firmware runs as
        public int RefuseBlocks { get; set; } // the next N data blocks are refused: MSG 5 (password error, flash erased)
        public byte LineSelect => conf[0];
        public byte[] Map { get { lock (sync) return (byte[])map.Clone(); } }
        public IReadOnlyList<byte[]> BslBlocks { get { lock (sync) return bslBlocks.ToArray(); } }
        public IReadOnlyList<LineDevice> Devices { get { lock (sync) return devices.ToArray(); } }

        GarlatorAdapter() { conf[0] = 3; }

        public static GarlatorAdapter Default() =>
            FromFile(Path.Combine(Path.GetDirectoryName(typeof(GarlatorAdapter).Assembly.Location), "line.txt"));

        public static GarlatorAdapter FromFile(string path) => FromText(File.ReadAllText(path));

        public static GarlatorAdapter FromText(string text)
        {
            var a = new GarlatorAdapter();
            int n = 0;
            foreach (var raw in text.Split('\n'))
            {
                n++;
                var t = raw.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (t.Length == 0) continue;
                try
                {
                    switch (t[0])
                    {
                        case "version": a.Major = byte.Parse(t[1]); a.Minor = byte.Parse(t[2]); a.SoftVer = byte.Parse(t[3]); a.Id4 = byte.Parse(t[4]); break;
                        case "map": a.map = Convert.FromHexString(t[1]); break;
                        case "ohm": a.LoopOhm = double.Parse(t[1], CultureInfo.InvariantCulture); break;
                        case "bsl": a.BslMode = true; break;
                        default:
                            var d = new LineDevice
                            {
                                Address = byte.Parse(t[0]), Position = int.Parse(t[1]), HasIsolator = t[2] != "-", isoHw = t[2] == "o",
                                State = Enum.Parse<DeviceState>(t[3], true), id = Convert.FromHexString(t[4]), ee = Convert.FromHexString(t[5])
                            };
                            if (t[2] != "-" && t[2] != "c" && t[2] != "o" || d.id.Length == 0) throw new FormatException();
                            foreach (var o in t.Skip(6))
                                if (o.StartsWith("sn=")) d.Serial = Convert.FromHexString(o.Substring(3));
                                else if (o.StartsWith("fw=")) d.Firmware = o.Substring(3);
                                else throw new FormatException();
                            a.devices.Add(d);
                            break;
                    }
                }
                catch (Exception e)
                {
                    throw new FormatException("line " + n + ": " + raw.Trim(), e);
                }
            }
            return a;
        }

        public void SetState(byte adr, DeviceState state)
        {
            lock (sync) foreach (var d in Find(adr)) d.State = state;
        }

        public void SetIsolator(byte adr, bool open)
        {
            lock (sync)
                foreach (var d in Find(adr))
                    if (d.HasIsolator) d.isoHw = open; else throw new InvalidOperationException("no isolator at " + adr);
        }

        List<LineDevice> Find(byte adr)
        {
            var l = devices.Where(d => d.Address == adr).ToList();
            if (l.Count == 0) throw new ArgumentException("no device at " + adr);
            return l;
        }

        // IBluetoothPeer

        public void Connected()
        {
            lock (sync) { input.Clear(); output.Clear(); next = -1; }
        }

        public void Receive(byte[] data)
        {
            lock (sync) { input.AddRange(data); Parse(); }
        }

        public int Available { get { lock (sync) { Pump(); return output.Count; } } }

        public int Read(byte[] buffer, int offset, int count)
        {
            lock (sync)
            {
                Pump();
                int k = Math.Min(count, output.Count);
                output.CopyTo(0, buffer, offset, k);
                output.RemoveRange(0, k);
                return k;
            }
        }

        // The search stream: the next 0x24 frame is made only when the previous one has been read and the adapter
        // has polled the next address on the loop (20 ms an address).
        void Pump()
        {
            if (output.Count > 0 || next < 0 || DateTime.UtcNow < due) return;
            due = DateTime.UtcNow.AddMilliseconds(20);
            output.AddRange(Poll(0x24, (byte)next, led));
            next = next >= end || next >= 255 ? -1 : next + 1;
        }

        // Framing

        static int RequestLength(List<byte> b)
        {
            switch (b[0])
            {
                case 0x55: case 0x60: case 0x65: return 3;
                case 0x40: case 0x41: case 0x44: case 0x51: case 0x62: case 0x70: return 4;
                case 0x47: case 0x48: case 0x58: case 0x5A: case 0x64: return 5;
                case 0x23: return 6;
                case 0x24: case 0x49: return 7;
                case 0x50: case 0x71: return 8;
                case 0x54: case 0x57: return 10;
                case 0x61: return b.Count < 2 ? int.MaxValue : 4 + b[1];
                case 0x59: case 0x63: return b.Count < 3 ? int.MaxValue : 5 + b[2];
                case 0x80: return b.Count < 3 ? int.MaxValue : 5 + (b[1] | b[2] << 8);
                default: return 1;
            }
        }

        void Parse()
        {
            while (input.Count > 0)
            {
                int n = RequestLength(input);
                if (n > input.Count) return;
                var f = input.GetRange(0, n).ToArray();
                input.RemoveRange(0, n);
                if (n == 1) continue; // not a command byte (e.g. the 256 zeros of BSL_buffer_over): dropped
                if (f[0] == 0x80) { output.AddRange(Bsl(f) ?? new byte[0]); continue; }
                bool ok = Crc16(f, 0, n - 2) == (f[n - 2] | f[n - 1] << 8);
                if (f[0] == 0x24 && (next >= 0 || !ok)) { next = -1; output.Clear(); continue; } // stop frame
                if (!ok) continue; // a frame with a bad CRC is ignored
                if (next >= 0) { next = -1; output.Clear(); }
                var r = BslMode ? Garbled(f) : Line(f);
                if (r != null) output.AddRange(r);
            }
        }

        static int ReplyLength(byte[] f)
        {
            switch (f[0])
            {
                case 0x23: case 0x24: case 0x60: return 7;
                case 0x40: case 0x41: return 9;
                case 0x44: return 11;
                case 0x47: case 0x48: case 0x64: return 6 + f[2];
                case 0x49: return 6;
                case 0x62: return 5 + f[1];
                case 0x70: return 13;
                case 0x55: case 0x61: case 0x63: case 0x65: case 0x71: return 4;
                default: return 5;
            }
        }

        // In BSL mode the line firmware is not running: a line request gets a frame of the right length with a bad CRC,
        // so the app's Get_Version fails at once and falls back to the BSL version request (protocol.md §3.16).
        static byte[] Garbled(byte[] f)
        {
            var r = new byte[ReplyLength(f)];
            r[0] = f[0];
            Seal(r);
            r[r.Length - 1] ^= 0xFF;
            return r;
        }

        // Line protocol

        bool Powered(LineDevice d)
        {
            int first = int.MaxValue, last = int.MinValue, line = conf[0] == 1 || conf[0] == 2 ? conf[0] : 3;
            foreach (var o in devices.Where(o => o.Open)) { first = Math.Min(first, o.Position); last = Math.Max(last, o.isoHw || o.Address == 0 ? o.Position : o.Position - 1); }
            return (line & 1) != 0 && d.Position <= first || (line & 2) != 0 && d.Position > last;
        }

        List<LineDevice> At(byte adr) => devices.Where(d => d.Address == adr && Powered(d)).ToList();

        byte[] Poll(byte cmd, byte adr, int ledCmd)
        {
            var l = At(adr);
            foreach (var d in l) if (ledCmd == 2 || ledCmd == 3) d.Led = ledCmd == 3;
            var r = new byte[] { cmd, adr, (byte)Math.Min(255, 12 + 4 * devices.Count(Powered)),
                (byte)Math.Min(255, l.Sum(d => d.Priznak)), (byte)Math.Min(255, l.Sum(d => d.Status)), 0, 0 };
            Seal(r);
            return r;
        }

        byte[] Line(byte[] f)
        {
            byte c = f[0], adr = f[1];
            if (c == 0x23) return Poll(c, f[2], f[3]);
            if (c == 0x24) { next = f[2]; end = f[3]; led = f[4]; return null; }
            if (c == 0x49) return Register(f);
            var r = new byte[ReplyLength(f)];
            r[0] = c;
            r[1] = adr;
            var l = At(adr);
            int st = l.Count == 0 ? 1 : 0;
            switch (c)
            {
                case 0x40: case 0x41: case 0x44:
                    if (st == 0) Fit(c == 0x41 ? l[0].Id : l[0].ee, r, 2, r.Length - 5);
                    break;
                case 0x47: case 0x48:
                    r[2] = f[2];
                    if (st == 0) Fit(c == 0x47 ? l[0].Id : l[0].ee, r, 3, f[2]);
                    break;
                case 0x50: case 0x54: case 0x57: case 0x59:
                    int at = c == 0x59 ? 3 : 2, n = c == 0x50 ? 4 : c == 0x59 ? f[2] : 6;
                    if (c == 0x59 && (n < 3 || Crc16(f, 3, n - 2) != (f[n + 1] << 8 | f[n + 2]))) st = 2; // inner CRC, high byte first
                    if (st == 0)
                        foreach (var d in l)
                        {
                            byte old = d.ee.Length > 0 ? d.ee[0] : d.Address;
                            if (d.ee.Length < n) Array.Resize(ref d.ee, n);
                            Array.Copy(f, at, d.ee, 0, n);
                            if (f[at] != old) Move(d, f[at]);
                        }
                    break;
                case 0x58:
                    foreach (var d in l) Move(d, f[2]);
                    break;
                case 0x5A:
                    foreach (var d in l)
                    {
                        if ((f[2] & 1) != 0) d.Relay = true;
                        if ((f[2] & 2) != 0) d.Relay = false;
                        if ((f[2] & 4) != 0 && d.HasIsolator) d.isoSw = true;
                        if ((f[2] & 8) != 0 && d.HasIsolator) d.isoSw = false;
                    }
                    break;
                case 0x51: break;
                case 0x55:
                    st = 0;
                    foreach (var d in devices.Where(d => d.State == DeviceState.Alarm && Powered(d))) d.State = DeviceState.Normal;
                    break;
                case 0x60:
                    r[1] = Minor; r[2] = Major; r[3] = SoftVer; r[4] = Id4;
                    break;
                case 0x61:
                    st = 0;
                    map = f.Skip(2).Take(f[1]).ToArray();
                    break;
                case 0x62:
                    st = 0;
                    Fit(map, r, 2, f[1]);
                    break;
                case 0x63: case 0x64:
                    st = f[1] + f[2] > conf.Length ? 1 : 0;
                    if (st == 0 && c == 0x63) Array.Copy(f, 3, conf, f[1], f[2]);
                    if (st == 0 && c == 0x64) { r[2] = f[2]; Array.Copy(conf, f[1], r, 3, f[2]); }
                    break;
                case 0x65:
                    st = 0;
                    bsl = true;
                    break;
                case 0x70:
                    st = 0;
                    int a = devices.Any(d => d.Open) ? 0 : 2000;
                    int di = (int)Math.Round(LoopOhm * a * 3.3 / 81511.42545 * 4095 / 19.8);
                    foreach (var (i, v) in new[] { (2, a), (4, 1000 + di), (6, a), (8, 1000) }) { r[i] = (byte)v; r[i + 1] = (byte)(v >> 8); }
                    break;
                case 0x71: st = 0; break;
            }
            if (c != 0x60) r[r.Length - 3] = (byte)st;
            Seal(r);
            return r;
        }

        // The device (and a BSA's virtual sub-addresses at the same place, adr+1..adr+3) answers at the new address only.
        void Move(LineDevice d, byte adr)
        {
            int old = d.Address;
            foreach (var s in devices.Where(s => s != d && s.Position == d.Position && s.Address - old is >= 1 and <= 3).ToList())
                Readdress(s, adr + s.Address - old);
            Readdress(d, adr);
        }

        static void Readdress(LineDevice d, int adr)
        {
            if (d.ee.Length > 0 && d.ee[0] == d.Address) d.ee[0] = (byte)adr;
            d.Address = (byte)adr;
        }

        // 0x49: reg 1 = serial number (8 bytes), reg 2 = firmware text (two 00 appended, the app drops two characters).
        byte[] Register(byte[] f)
        {
            var l = At(f[1]);
            int reg = f[2] | f[3] << 8;
            byte[] data = l.Count == 0 ? null : reg == 1 ? l[0].Serial
                : reg == 2 && l[0].Firmware != null ? Encoding.ASCII.GetBytes(l[0].Firmware + "\0\0") : null;
            data ??= new byte[0];
            if (f[4] != 0) Array.Resize(ref data, f[4]);
            if (data.Length > 34) Array.Resize(ref data, 34);
            var r = new byte[6 + data.Length];
            r[0] = 0x49; r[1] = f[1]; r[2] = (byte)data.Length;
            data.CopyTo(r, 3);
            r[3 + data.Length] = (byte)(data.Length == 0 ? 1 : 0);
            Seal(r);
            return r;
        }

        // BSL (TI UART bootloader) frames: 80 LenL LenH Cmd Data.. CKL CKH, CRC-16/CCITT-FALSE over Cmd+Data.
        byte[] Bsl(byte[] f)
        {
            int len = f.Length - 5;
            if (!BslMode || len < 1) return null;
            bool ok = Ccitt(f, 3, len) == (f[len + 3] | f[len + 4] << 8);
            switch (f[3])
            {
                case 0x19: return ok ? BslReply(0x3A, 0x00, 0x01, 0x04, 0x02) : null; // vendor 0 = TI, CI, API, PI
                case 0x25: // reboot reset, no reply: a whole firmware runs, else the BSL stays
                    if (!ok || image == 1) return null;
                    if (image == 2) { Major = (byte)Flashed.Major; Minor = (byte)Flashed.Minor; }
                    bsl = false;
                    image = 0;
                    return null;
                case 0x30: // data block: 3 address bytes, then data; the one that reaches the reset vector 0xFFFE completes it
                    if (!ok) return BslReply(0x3B, 0x01);
                    image = 1;
                    if (RefuseBlocks > 0) { RefuseBlocks--; return BslReply(0x3B, 0x05); }
                    bslBlocks.Add(f.Skip(4).Take(len - 1).ToArray());
                    if (len > 3 && (f[4] | f[5] << 8 | f[6] << 16) + len - 4 > 0xFFFF) image = 2;
                    return BslReply(0x3B, 0x00);
                default: return ok ? BslReply(0x3B, 0x07) : null; // unknown command
            }
        }

        static byte[] BslReply(params byte[] core)
        {
            var r = new byte[core.Length + 6];
            r[1] = 0x80; r[2] = (byte)core.Length; r[3] = (byte)(core.Length >> 8);
            core.CopyTo(r, 4);
            ushort ck = Ccitt(r, 4, core.Length);
            r[r.Length - 2] = (byte)ck; r[r.Length - 1] = (byte)(ck >> 8);
            return r;
        }

        static void Fit(byte[] src, byte[] dst, int at, int n) => Array.Copy(src, 0, dst, at, Math.Min(n, src.Length));

        static void Seal(byte[] r)
        {
            ushort c = Crc16(r, 0, r.Length - 2);
            r[r.Length - 2] = (byte)c; r[r.Length - 1] = (byte)(c >> 8);
        }

        // CRC-16/MODBUS: reflected poly 0xA001, init 0xFFFF.
        static ushort Crc16(byte[] b, int at, int n)
        {
            int c = 0xFFFF;
            for (int i = at; i < at + n; i++)
            {
                c ^= b[i];
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? c >> 1 ^ 0xA001 : c >> 1;
            }
            return (ushort)c;
        }

        // CRC-16/CCITT-FALSE: poly 0x1021, init 0xFFFF, not reflected.
        static ushort Ccitt(byte[] b, int at, int n)
        {
            int c = 0xFFFF;
            for (int i = at; i < at + n; i++)
            {
                c ^= b[i] << 8;
                for (int k = 0; k < 8; k++) c = ((c & 0x8000) != 0 ? c << 1 ^ 0x1021 : c << 1) & 0xFFFF;
            }
            return (ushort)c;
        }
    }
}
