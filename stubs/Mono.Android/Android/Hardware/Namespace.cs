// Stand-in for Android: the app only imports the namespace Android.Hardware.
namespace Android.Hardware
{
    internal static class Namespace { }
}
