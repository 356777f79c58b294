// Stand-in for Android: the app only imports the namespace Android.Text.Method.
namespace Android.Text.Method
{
    internal static class Namespace { }
}
