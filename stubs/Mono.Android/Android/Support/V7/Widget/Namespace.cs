// Stand-in for Android: the app only imports the namespace Android.Support.V7.Widget.
namespace Android.Support.V7.Widget
{
    internal static class Namespace { }
}
