// Stand-in for Android: the app only imports the namespace Android.Preferences.
namespace Android.Preferences
{
    internal static class Namespace { }
}
