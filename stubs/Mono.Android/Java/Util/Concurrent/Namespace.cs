// Stand-in for Android: the app only imports the namespace Java.Util.Concurrent.
namespace Java.Util.Concurrent
{
    internal static class Namespace { }
}
