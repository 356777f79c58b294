// Stand-in for Android: android.widget.TextView; keeps its text (through its input filters, as setText does) and the
// text size it was given (shown in the screen dump); other style is ignored.
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;
using Java.Lang;

namespace Android.Widget
{
    public class TextView : View
    {
        string text = "";
        IInputFilter[] filters;
        internal string CompoundNames;
        internal string SizeText;

        public TextView(Context context) : base(context) { }

        public string Text
        {
            get => text;
            set
            {
                string t = value ?? "";
                foreach (IInputFilter f in filters ?? new IInputFilter[0])
                    if (f.FilterFormatted(new String(t), 0, t.Length, SpannedString.Empty, 0, 0) is ICharSequence filtered) t = filtered.ToString();
                text = t;
            }
        }

        public ICharSequence TextFormatted { get => new String(text); set => Text = value?.ToString(); }
        public virtual GravityFlags Gravity { get; set; }
        public virtual TextUtils.TruncateAt Ellipsize { get; set; }

        public void SetText(int resid) => Text = ResourceTable.GetString(resid);
        public void SetText(int resid, BufferType type) => SetText(resid);
        public void SetText(string text, BufferType type) => Text = text;
        public void SetText(ICharSequence text, BufferType type) => Text = text?.ToString();
        /// <summary>
        /// Android's TextView throws IllegalArgumentException when given null filters, but this
        /// stub stores the null, and the Text setter then applies no filters.
        /// </summary>
        public virtual void SetFilters(IInputFilter[] filters) => this.filters = filters;
        public virtual void SetTextSize(ComplexUnitType unit, float size) => SizeText = size + (unit == ComplexUnitType.Sp ? "sp" : unit == ComplexUnitType.Dip ? "dp" : "px");
        public virtual void SetTextColor(Color color) { }
        public virtual void SetTypeface(Typeface tf, TypefaceStyle style) { }
        public virtual void SetMaxLines(int maxLines) { }
        public virtual void SetMaxWidth(int maxPixels) { }
        public virtual void SetSingleLine(bool singleLine) { }

        public virtual void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom)
        {
            string names = string.Join(",", new[] { left, top, right, bottom }.Where(id => id != 0).Select(ResourceTable.Name));
            CompoundNames = names == "" ? null : names;
        }

        public sealed class BufferType : Java.Lang.Object
        {
            public static BufferType Normal { get; } = new BufferType();
            public static BufferType Editable { get; } = new BufferType();
        }
    }
}
