// Stand-in for Android: android.graphics.Typeface (the app passes only null).
namespace Android.Graphics
{
    public class Typeface : Java.Lang.Object { }
}
