// Stand-in for Android: the app only imports the namespace Java.Security.
namespace Java.Security
{
    internal static class Namespace { }
}
