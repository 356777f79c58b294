// Stand-in for Android: android.os.Build; the phone runs Android 8.0 (API 26).
namespace Android.OS
{
    public class Build : Java.Lang.Object
    {
        public class VERSION : Java.Lang.Object
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.O;
        }
    }
}
