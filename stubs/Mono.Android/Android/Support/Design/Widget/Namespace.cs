// Stand-in for Android: the app only imports the namespace Android.Support.Design.Widget.
namespace Android.Support.Design.Widget
{
    internal static class Namespace { }
}
