// Stand-in for Android: the app only imports the namespace Android.Text.Style.
namespace Android.Text.Style
{
    internal static class Namespace { }
}
