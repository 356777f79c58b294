// Stand-in for Android: the Bond enum.
namespace Android.Bluetooth
{
    public enum Bond { None = 10, Bonding = 11, Bonded = 12 }
}
