// Stand-in for Android: the app only imports the namespace Android.Views.Animations.
namespace Android.Views.Animations
{
    internal static class Namespace { }
}
