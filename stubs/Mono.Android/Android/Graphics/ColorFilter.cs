// Stand-in for Android: android.graphics.ColorFilter.
namespace Android.Graphics
{
    public class ColorFilter : Java.Lang.Object { }
}
