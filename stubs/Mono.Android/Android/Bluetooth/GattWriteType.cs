// Stand-in for Android: the GattWriteType enum.
namespace Android.Bluetooth
{
    public enum GattWriteType { NoResponse = 1, Default = 2 }
}
