// Stand-in for Android: the app only imports the namespace Android.Gestures.
namespace Android.Gestures
{
    internal static class Namespace { }
}
