// Stand-in for Android: the app only imports the namespace Java.Text.
namespace Java.Text
{
    internal static class Namespace { }
}
