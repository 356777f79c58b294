// Stand-in for Android: the BluetoothDeviceType enum.
namespace Android.Bluetooth
{
    public enum BluetoothDeviceType { Unknown = 0, Classic = 1, Le = 2, Dual = 3 }
}
