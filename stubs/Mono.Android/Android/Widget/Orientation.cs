// Stand-in for Android: LinearLayout orientation.
namespace Android.Widget
{
    public enum Orientation { Horizontal = 0, Vertical = 1 }
}
