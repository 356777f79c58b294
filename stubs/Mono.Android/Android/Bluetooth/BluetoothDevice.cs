// Stand-in for Android: android.bluetooth.BluetoothDevice; Peer is the far end while the device is in range.
using System.Threading;
using Android.Content;
using Java.Util;

namespace Android.Bluetooth
{
    public sealed class BluetoothDevice : Java.Lang.Object
    {
        public const string ActionBondStateChanged = "android.bluetooth.device.action.BOND_STATE_CHANGED";
        public const string ActionFound = "android.bluetooth.device.action.FOUND";
        public const string ExtraDevice = "android.bluetooth.device.extra.DEVICE";

        internal BluetoothDevice(string address) { Address = address; }
        internal volatile IBluetoothPeer Peer;

        public string Address { get; }
        public string Name { get; internal set; }
        public BluetoothDeviceType Type { get; internal set; }
        public Bond BondState { get; internal set; } = Bond.None;

        // Bonding takes half a second and succeeds if the device is in range.
        public bool CreateBond()
        {
            lock (this)
            {
                if (BondState != Bond.None || !BluetoothAdapter.DefaultAdapter.IsEnabled) return false;
                SetBond(Bond.Bonding);
            }
            new Thread(() => { Thread.Sleep(500); lock (this) SetBond(Peer != null ? Bond.Bonded : Bond.None); }) { IsBackground = true }.Start();
            return true;
        }

        void SetBond(Bond state)
        {
            BondState = state;
            BroadcastReceiver.Send(new Intent(ActionBondStateChanged).PutExtra(ExtraDevice, this));
        }

        /// <summary>
        /// The UUID is ignored, and the secure and insecure variants behave the same.
        /// </summary>
        public BluetoothSocket CreateRfcommSocketToServiceRecord(UUID uuid) => new BluetoothSocket(this);
        public BluetoothSocket CreateInsecureRfcommSocketToServiceRecord(UUID uuid) => new BluetoothSocket(this);
        /// <summary>
        /// autoConnect and the transport are ignored, so a device out of range fails at once,
        /// whereas on Android autoConnect true waits for the device to come in range.
        /// </summary>
        public BluetoothGatt ConnectGatt(Context context, bool autoConnect, BluetoothGattCallback callback) => new BluetoothGatt(this, callback);
        public BluetoothGatt ConnectGatt(Context context, bool autoConnect, BluetoothGattCallback callback, BluetoothTransports transport) => new BluetoothGatt(this, callback);

        public override bool Equals(object o) => o is BluetoothDevice d && d.Address == Address;
        public override int GetHashCode() => Address.GetHashCode();
        public override string ToString() => Address;
    }
}
