// Stand-in for Android: android.media.ThumbnailUtils (only named in a using static).
namespace Android.Media
{
    public class ThumbnailUtils : Java.Lang.Object { }
}
