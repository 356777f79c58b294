// Stand-in for Android: the GattStatus enum.
namespace Android.Bluetooth
{
    public enum GattStatus { Success = 0, Failure = 257 }
}
