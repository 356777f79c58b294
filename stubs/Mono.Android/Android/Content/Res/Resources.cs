// Stand-in for Android: android.content.res.Resources over the app's resource table; fixed phone display.
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new Resources();
        internal readonly Theme AppTheme = new Theme();

        public sealed class Theme : Java.Lang.Object { internal Theme() { } }

        public class NotFoundException : Java.Lang.Exception
        {
            public NotFoundException(string message) : base(message) { }
        }

        public virtual DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();
        public AssetManager Assets { get; } = new AssetManager();

        public virtual string GetString(int id) => ResourceTable.GetString(id);
        /// <summary>
        /// Returns plain text, dropping the style spans Android's getText keeps.
        /// </summary>
        public virtual string GetText(int id) => ResourceTable.GetString(id);
        public virtual Drawable GetDrawable(int id) => new Drawable(ResourceTable.Name(id) ?? throw new NotFoundException("Resource ID #0x" + id.ToString("x")));
    }
}
