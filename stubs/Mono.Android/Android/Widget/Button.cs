// Stand-in for Android: android.widget.Button (clickable by default).
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public class Button : TextView
    {
        public Button(Context context) : base(context) { Clickable = true; }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : this(context) { }
    }
}
