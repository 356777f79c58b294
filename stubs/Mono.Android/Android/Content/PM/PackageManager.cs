// Stand-in for Android: android.content.pm.PackageManager; the phone has every feature, the app is version 1.0.
namespace Android.Content.PM
{
    public class PackageManager : Java.Lang.Object
    {
        public const string FeatureBluetoothLe = "android.hardware.bluetooth_le";
        internal static readonly PackageManager Instance = new PackageManager();
        PackageManager() { }
        public bool HasSystemFeature(string name) => true;
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) => new PackageInfo { VersionName = "1.0" };
    }
}
