// Stand-in for Android: the app only imports the namespace Android.Support.V4.View.
namespace Android.Support.V4.View
{
    internal static class Namespace { }
}
