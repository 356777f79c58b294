// Stand-in for Android: android.bluetooth.BluetoothSocket (RFCOMM); its streams are a byte pipe to the device's peer.
using System;
using System.IO;
using System.Threading;

namespace Android.Bluetooth
{
    public sealed class BluetoothSocket : Java.Lang.Object
    {
        readonly BluetoothDevice device;
        volatile IBluetoothPeer peer;
        volatile bool closed;

        internal BluetoothSocket(BluetoothDevice device)
        {
            this.device = device;
            InputStream = new Pipe(this, true);
            OutputStream = new Pipe(this, false);
        }

        public Stream InputStream { get; }
        public Stream OutputStream { get; }
        public bool IsConnected => peer != null && !closed;

        public void Connect()
        {
            if (closed) throw new Java.IO.IOException("socket closed");
            // A connection takes a fixed 100 ms, and an unreachable device fails after that delay,
            // not after a longer page timeout as on Android.
            Thread.Sleep(100);
            var p = device.Peer;
            if (p == null || device.Type == BluetoothDeviceType.Le || !BluetoothAdapter.DefaultAdapter.IsEnabled || closed)
                throw new Java.IO.IOException("read failed, socket might closed or timeout, read ret: -1");
            p.Connected();
            peer = p;
        }

        public void Close() => closed = true;

        // The link, or an IOException once the socket is closed or the device went away.
        IBluetoothPeer Link()
        {
            var p = peer;
            if (closed || p == null || p != device.Peer) throw new Java.IO.IOException(p == null && !closed ? "socket not connected" : "socket closed");
            return p;
        }

        internal sealed class Pipe : Stream
        {
            readonly BluetoothSocket socket;
            readonly bool input;
            public Pipe(BluetoothSocket socket, bool input) { this.socket = socket; this.input = input; }

            internal int Available => socket.Link().Available;
            public override bool CanRead => input;
            public override bool CanWrite => !input;
            public override bool CanSeek => false;

            public override int Read(byte[] buffer, int offset, int count)
            {
                if (!input) throw new NotSupportedException();
                while (true)
                {
                    int n = socket.Link().Read(buffer, offset, count);
                    if (n > 0 || count == 0) return n;
                    Thread.Sleep(1);
                }
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                if (input) throw new NotSupportedException();
                socket.Link().Receive(buffer.AsSpan(offset, count).ToArray());
            }

            public override void Flush() { }
            public override long Length => throw new NotSupportedException();
            public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
            public override void SetLength(long value) => throw new NotSupportedException();
        }
    }
}
