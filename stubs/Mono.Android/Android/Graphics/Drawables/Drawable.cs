// Stand-in for Android: android.graphics.drawable.Drawable; remembers the name of the resource it came from.
namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        internal readonly string Name;
        internal Drawable(string name) { Name = name; }
    }
}
