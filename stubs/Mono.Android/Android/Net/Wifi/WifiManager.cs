// Stand-in for Android: android.net.wifi.WifiManager (only named in a using static).
namespace Android.Net.Wifi
{
    public class WifiManager : Java.Lang.Object { }
}
