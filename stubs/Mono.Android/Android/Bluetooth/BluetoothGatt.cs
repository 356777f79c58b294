// Stand-in for Android: android.bluetooth.BluetoothGatt to a device offering the Microchip "transparent UART" service.
// One background thread per connection runs the callbacks in order (not the main looper) and, while notifications
// are on, polls the peer every 2 ms and delivers its bytes through OnCharacteristicChanged, at most 20 per notification.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Android.Bluetooth
{
    public class BluetoothGatt : Java.Lang.Object
    {
        const string Cccd = "00002902-0000-1000-8000-00805f9b34fb";
        const int Payload = 20; // ATT MTU 23, as the app never requests a larger one
        readonly BluetoothGattCallback callback;
        readonly BlockingCollection<Action> ops = new BlockingCollection<Action>();
        volatile IBluetoothPeer peer;
        volatile bool connected, closed, disconnecting, busy, notify, cccdEnabled;
        BluetoothGattCharacteristic tx;

        internal BluetoothGatt(BluetoothDevice device, BluetoothGattCallback callback)
        {
            Device = device;
            this.callback = callback;
            new Thread(Run) { IsBackground = true, Name = "Binder:gatt" }.Start();
        }

        public BluetoothDevice Device { get; }
        public IList<BluetoothGattService> Services { get; private set; } = new List<BluetoothGattService>();

        void Run()
        {
            Thread.Sleep(100);
            var p = Device.Peer;
            lock (ops)
            {
                // A device out of range, a Classic device or a disabled radio fails after 100 ms,
                // whereas Android keeps a direct connection attempt pending for many seconds
                // before reporting failure.
                if (closed || disconnecting) p = null;
                else if (p == null || Device.Type == BluetoothDeviceType.Classic || !BluetoothAdapter.DefaultAdapter.IsEnabled)
                    ops.Add(() => callback.OnConnectionStateChange(this, (GattStatus)133, ProfileState.Disconnected));
                else
                {
                    p.Connected();
                    peer = p;
                    connected = true;
                    ops.Add(() => callback.OnConnectionStateChange(this, GattStatus.Success, ProfileState.Connected));
                }
            }
            while (!closed)
            {
                if (ops.TryTake(out var op, 2)) { if (!closed) Call(op); continue; }
                if (!connected) continue;
                if (Device.Peer != p) { connected = false; Call(() => callback.OnConnectionStateChange(this, (GattStatus)8, ProfileState.Disconnected)); continue; }
                var ch = tx;
                if (ch == null || !notify || !cccdEnabled || p.Available <= 0) continue;
                var chunk = new byte[Payload];
                int n = p.Read(chunk, 0, Payload);
                if (n <= 0) continue;
                ch.SetValue(chunk.Take(n).ToArray());
                Call(() => callback.OnCharacteristicChanged(this, ch));
            }
        }

        // As on Android, an exception thrown by a callback is logged, not raised.
        void Call(Action a)
        {
            try { a(); }
            catch (Exception e) { Util.Log.Debug("BluetoothGatt", "Unhandled exception in callback: " + e); }
        }

        bool Op(Action action)
        {
            if (!connected || closed || busy) return false;
            busy = true;
            ops.Add(() => { busy = false; action(); });
            return true;
        }

        public bool DiscoverServices()
        {
            if (!connected || closed) return false;
            ops.Add(() =>
            {
                tx = new BluetoothGattCharacteristic("49535343-1e4d-4bd9-ba61-23c647249616", GattProperty.Notify, new BluetoothGattDescriptor(Cccd));
                var rx = new BluetoothGattCharacteristic("49535343-8841-43f4-a8d4-ecbe34729bb3", GattProperty.Write | GattProperty.WriteNoResponse);
                notify = cccdEnabled = false;
                Services = new List<BluetoothGattService>
                {
                    new BluetoothGattService("00001800-0000-1000-8000-00805f9b34fb"),
                    new BluetoothGattService("00001801-0000-1000-8000-00805f9b34fb"),
                    new BluetoothGattService("49535343-FE7D-4AE5-8FA9-9FAFD205E455", tx, rx),
                };
                callback.OnServicesDiscovered(this, GattStatus.Success);
            });
            return true;
        }

        public bool SetCharacteristicNotification(BluetoothGattCharacteristic characteristic, bool enable)
        {
            if (characteristic == tx) notify = enable;
            return true;
        }

        // Writing the CCCD needs an encrypted link: an unbonded device starts bonding here.
        public bool WriteDescriptor(BluetoothGattDescriptor descriptor)
        {
            var value = descriptor.Value;
            if (Device.BondState == Bond.None) Device.CreateBond();
            return Op(() =>
            {
                if (tx?.GetDescriptor(descriptor.Uuid) == descriptor) cccdEnabled = value != null && value.Length == 2 && value[0] == 1;
                callback.OnDescriptorWrite(this, descriptor, GattStatus.Success);
            });
        }

        // A write without response longer than the payload is cut to it.
        public bool WriteCharacteristic(BluetoothGattCharacteristic characteristic)
        {
            var value = characteristic.GetValue();
            if (value == null) return false;
            if (characteristic.WriteType == GattWriteType.NoResponse && value.Length > Payload) value = value.Take(Payload).ToArray();
            var p = peer;
            return Op(() =>
            {
                p.Receive(value);
                callback.OnCharacteristicWrite(this, characteristic, GattStatus.Success);
            });
        }

        public void Disconnect()
        {
            lock (ops)
            {
                if (closed || disconnecting) return;
                disconnecting = true;
                connected = false;
            }
            ops.Add(() => callback.OnConnectionStateChange(this, GattStatus.Success, ProfileState.Disconnected));
        }

        public void Close() => closed = true;
    }
}
