// Stand-in for Android: the BluetoothTransports enum.
namespace Android.Bluetooth
{
    public enum BluetoothTransports { Auto = 0, Bredr = 1, Le = 2 }
}
