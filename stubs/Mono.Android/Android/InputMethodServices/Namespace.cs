// Stand-in for Android: the app only imports the namespace Android.InputMethodServices.
namespace Android.InputMethodServices
{
    internal static class Namespace { }
}
