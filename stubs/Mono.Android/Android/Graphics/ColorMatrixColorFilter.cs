// Stand-in for Android: android.graphics.ColorMatrixColorFilter (the app only names it in a using static).
namespace Android.Graphics
{
    public class ColorMatrixColorFilter : ColorFilter { }
}
