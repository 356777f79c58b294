// Stand-in for Android: the app only imports the namespace Android.Speech.
namespace Android.Speech
{
    internal static class Namespace { }
}
