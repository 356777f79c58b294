// Stand-in for Android: android.support.graphics.drawable.VectorDrawableCompat; remembers the resource name.
using Android.Content.Res;

namespace Android.Support.Graphics.Drawable
{
    public class VectorDrawableCompat : Android.Graphics.Drawables.Drawable
    {
        VectorDrawableCompat(string name) : base(name) { }

        public static VectorDrawableCompat Create(Resources res, int resId, Resources.Theme theme)
            => new VectorDrawableCompat(ResourceTable.Name(resId) ?? throw new Resources.NotFoundException("Resource ID #0x" + resId.ToString("x")));
    }
}
