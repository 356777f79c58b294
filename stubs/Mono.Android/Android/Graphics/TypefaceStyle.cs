// Stand-in for Android: android.graphics.Typeface styles.
namespace Android.Graphics
{
    public enum TypefaceStyle { Bold = 1 }
}
