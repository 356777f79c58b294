// Stand-in for Android: android.widget.ImageButton (clickable by default).
using Android.Content;

namespace Android.Widget
{
    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { Clickable = true; }
    }
}
