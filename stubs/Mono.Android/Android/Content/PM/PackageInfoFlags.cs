// Stand-in for Android: flags for PackageManager.GetPackageInfo.
namespace Android.Content.PM
{
    public enum PackageInfoFlags { }
}
