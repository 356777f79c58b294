// Stand-in for Android: the app only imports the namespace Android.Support.V4.Content.
namespace Android.Support.V4.Content
{
    internal static class Namespace { }
}
