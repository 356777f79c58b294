// Stand-in for Android: android.content.ClipData (only named in a using static).
namespace Android.Content
{
    public class ClipData : Java.Lang.Object { }
}
