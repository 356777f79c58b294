// Stand-in for Android: the app only imports the namespace Java.Interop.
namespace Java.Interop
{
    internal static class Namespace { }
}
