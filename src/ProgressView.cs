using Android.Content;
using Android.Graphics;
using Android.Views;

namespace IXBENEX.Droid
{
    /// <summary>
    /// Шкала основного значения в карточке диагностики (развернутая): название, значение и доп. значение,
    /// переведенные или исходные (source)
    /// </summary>
    public class ProgressView : View
    {
        string name = "", value = "", ext = "";
        bool source;
        readonly Paint paint = new Paint();

        public ProgressView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Only names and source are used here. names needs more than two entries: index 1 is shown
        /// for source and index 2 otherwise. Shorter arrays or null give no name.
        /// </summary>
        public void SetValues(float[] ranges, int[] colors, int columns, string[] rangesStr, string[] rangesSrcStr, string[] names, bool[] points, bool source)
        {
            this.source = source;
            name = names != null && names.Length > 2 ? names[source ? 1 : 2] : "";
            Invalidate();
        }

        public void SetProgressValue(double _value, string valueStr, string valueTypeStr, float extValue, string extString, string extValueStr, bool b)
        {
            // Depends on source from the last SetValues call. Falls back to the number when the
            // chosen string is null.
            value = (source ? valueTypeStr : valueStr) ?? _value.ToString();
            ext = extString ?? "";
            Invalidate();
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            // Placing the baseline at the text size keeps the line inside the top edge. Name U,
            // value 220 and ext V draw "U: 220 (V)".
            canvas.DrawText((name.Length > 0 ? name + ": " : "") + value + (ext.Length > 0 ? " (" + ext + ")" : ""), 0, paint.TextSize, paint);
        }
    }

    /// <summary>
    /// Шкала в свернутой карточке диагностики: название и значение
    /// </summary>
    public class ProgressViewShort : View
    {
        string name = "", value = "";
        readonly Paint paint = new Paint();

        public ProgressViewShort(Context context) : base(context)
        {
        }

        public void SetValues(float[] ranges, int[] colors, int columns, string _name)
        {
            name = _name ?? "";
            Invalidate();
        }

        public void SetProgressValue(double _value, float extValue, bool b)
        {
            value = _value.ToString();
            Invalidate();
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            canvas.DrawText((name.Length > 0 ? name + ": " : "") + value, 0, paint.TextSize, paint);
        }
    }
}
