// Stand-in for Android: android.widget.ScrollView (nothing scrolls; the dump shows all of it).
using Android.Content;

namespace Android.Widget
{
    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
    }
}
