// Stand-in for Android: the app only imports the namespace Android.Webkit.
namespace Android.Webkit
{
    internal static class Namespace { }
}
