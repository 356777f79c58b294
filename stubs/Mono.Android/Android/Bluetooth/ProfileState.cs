// Stand-in for Android: the ProfileState enum.
namespace Android.Bluetooth
{
    public enum ProfileState { Disconnected = 0, Connecting = 1, Connected = 2, Disconnecting = 3 }
}
