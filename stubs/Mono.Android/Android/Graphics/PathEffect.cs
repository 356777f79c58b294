// Stand-in for Android: android.graphics.PathEffect.
namespace Android.Graphics
{
    public class PathEffect : Java.Lang.Object { }
}
