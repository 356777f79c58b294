// Stand-in for Android: the app only imports the namespace Android.Hardware.Camera2.
namespace Android.Hardware.Camera2
{
    internal static class Namespace { }
}
