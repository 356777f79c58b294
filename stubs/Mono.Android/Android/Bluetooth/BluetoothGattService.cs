// Stand-in for Android: android.bluetooth.BluetoothGattService.
using System.Collections.Generic;
using Java.Util;

namespace Android.Bluetooth
{
    public class BluetoothGattService : Java.Lang.Object
    {
        internal BluetoothGattService(string uuid, params BluetoothGattCharacteristic[] characteristics) { Uuid = UUID.FromString(uuid); Characteristics = characteristics; }
        public UUID Uuid { get; }
        /// <summary>
        /// Fixed size here, so Add throws, unlike Android's growable list.
        /// </summary>
        public IList<BluetoothGattCharacteristic> Characteristics { get; }
    }
}
