// Stand-in for Android: android.graphics.Paint; its settings are only stored.
namespace Android.Graphics
{
    public class Paint : Java.Lang.Object
    {
        public bool AntiAlias { get; set; }
        public bool SubpixelText { get; set; }
        public float StrokeWidth { get; set; }
        public float TextSize { get; set; }
        public Align TextAlign { get; set; }
        public virtual Color Color { get; set; }

        /// <summary>
        /// The style is not stored, unlike Android, where GetStyle returns it.
        /// </summary>
        public virtual void SetStyle(Style style) { }
        public virtual PathEffect SetPathEffect(PathEffect effect) => effect;

        public sealed class Align : Java.Lang.Object
        {
            public static Align Center { get; } = new Align();
        }

        public sealed class Style : Java.Lang.Object
        {
            public static Style Fill { get; } = new Style();
            public static Style Stroke { get; } = new Style();
        }
    }
}
