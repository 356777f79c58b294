// Stand-in for Android: the app only imports the namespace Android.Views.InputMethods.
namespace Android.Views.InputMethods
{
    internal static class Namespace { }
}
