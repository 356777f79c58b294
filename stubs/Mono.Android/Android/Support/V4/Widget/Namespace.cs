// Stand-in for Android: the app only imports the namespace Android.Support.V4.Widget.
namespace Android.Support.V4.Widget
{
    internal static class Namespace { }
}
