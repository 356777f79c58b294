// Stand-in for Android: android.bluetooth.BluetoothGattDescriptor.
using System.Collections.Generic;
using Java.Util;

namespace Android.Bluetooth
{
    public class BluetoothGattDescriptor : Java.Lang.Object
    {
        internal BluetoothGattDescriptor(string uuid) { Uuid = UUID.FromString(uuid); }
        public static IList<byte> EnableNotificationValue => new byte[] { 1, 0 };
        public UUID Uuid { get; }
        internal byte[] Value { get; private set; }
        public bool SetValue(byte[] value) { Value = value; return true; }
    }
}
