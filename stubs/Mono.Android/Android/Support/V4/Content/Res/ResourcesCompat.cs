// Stand-in for Android: android.support.v4.content.res.ResourcesCompat.
using Android.Content.Res;
using Android.Graphics.Drawables;

namespace Android.Support.V4.Content.Res
{
    public sealed class ResourcesCompat : Java.Lang.Object
    {
        /// <summary>
        /// The theme is ignored here; Android applies it.
        /// </summary>
        public static Drawable GetDrawable(Resources res, int id, Resources.Theme theme) => res.GetDrawable(id);
    }
}
