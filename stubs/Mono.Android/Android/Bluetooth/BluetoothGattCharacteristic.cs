// Stand-in for Android: android.bluetooth.BluetoothGattCharacteristic.
using System.Collections.Generic;
using System.Linq;
using Java.Util;

namespace Android.Bluetooth
{
    public class BluetoothGattCharacteristic : Java.Lang.Object
    {
        readonly List<BluetoothGattDescriptor> descriptors = new List<BluetoothGattDescriptor>();
        byte[] value;

        internal BluetoothGattCharacteristic(string uuid, GattProperty properties, params BluetoothGattDescriptor[] descriptors)
        {
            Uuid = UUID.FromString(uuid);
            Properties = properties;
            // A characteristic with both Write and WriteNoResponse gets Default here, while
            // Android picks NoResponse whenever WriteNoResponse is set.
            WriteType = properties.HasFlag(GattProperty.Write) || !properties.HasFlag(GattProperty.WriteNoResponse) ? GattWriteType.Default : GattWriteType.NoResponse;
            this.descriptors.AddRange(descriptors);
        }

        public UUID Uuid { get; }
        public GattProperty Properties { get; }
        public GattWriteType WriteType { get; set; }
        public BluetoothGattDescriptor GetDescriptor(UUID uuid) => descriptors.FirstOrDefault(d => d.Uuid.Equals(uuid));
        public byte[] GetValue() => value;
        public bool SetValue(byte[] value) { this.value = value; return true; }
    }
}
