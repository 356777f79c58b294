// Stand-in for Android: android.widget.ImageView; remembers the name of its drawable.
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Views;

namespace Android.Widget
{
    public class ImageView : View
    {
        internal string ImageName;

        public ImageView(Context context) : base(context) { }

        public virtual void SetImageDrawable(Drawable drawable) => ImageName = drawable?.Name;
        public virtual void SetImageResource(int resId) => ImageName = resId == 0 ? null : ResourceTable.Name(resId);
    }
}
