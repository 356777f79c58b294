// Stand-in for Android: the app only imports the namespace Android.Hardware.Usb.
namespace Android.Hardware.Usb
{
    internal static class Namespace { }
}
