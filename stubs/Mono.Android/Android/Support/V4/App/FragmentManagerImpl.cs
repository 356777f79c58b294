// Stand-in for Android: the support library's FragmentManagerImpl (package-private there; the app names it in a using static).
namespace Android.Support.V4.App
{
    public sealed class FragmentManagerImpl : FragmentManager
    {
        internal FragmentManagerImpl(FragmentActivity host, Fragment parent) : base(host, parent) { }
    }
}
