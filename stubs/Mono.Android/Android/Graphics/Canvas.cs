// Stand-in for Android: android.graphics.Canvas. Nothing is rendered; the text and circles drawn are recorded so a screen dump can show them.
using System.Collections.Generic;

namespace Android.Graphics
{
    public class Canvas : Java.Lang.Object
    {
        internal readonly List<(float X, float Y, string Text)> Texts;
        readonly Bitmap bitmap;

        internal Canvas() { Texts = new List<(float, float, string)>(); }
        public Canvas(Bitmap bitmap) { this.bitmap = bitmap; Texts = bitmap.Texts; }

        public virtual void DrawText(string text, float x, float y, Paint paint) => Texts.Add((x, y, text));

        public virtual void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
        {
            foreach (var t in bitmap.Texts.ToArray()) Texts.Add((t.X + left, t.Y + top, t.Text));
        }

        // A rectangle over the whole bitmap paints over everything drawn before.
        public virtual void DrawRect(float left, float top, float right, float bottom, Paint paint)
        {
            if (bitmap != null && left <= 0 && top <= 0 && right >= bitmap.Width && bottom >= bitmap.Height) Texts.Clear();
        }

        // A circle is recorded at its centre as "o#AARRGGBB", the colour of its paint.
        public virtual void DrawCircle(float cx, float cy, float radius, Paint paint) => Texts.Add((cx, cy, "o#" + paint.Color.argb.ToString("X8")));
        public virtual void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint) { }
        public virtual void DrawPoint(float x, float y, Paint paint) { }
    }
}
