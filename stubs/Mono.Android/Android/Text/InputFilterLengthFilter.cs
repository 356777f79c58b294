// Stand-in for Android: android.text.InputFilter.LengthFilter, as Android computes it.
using Java.Lang;

namespace Android.Text
{
    public class InputFilterLengthFilter : Object, IInputFilter
    {
        readonly int max;
        public InputFilterLengthFilter(int max) { this.max = max; }

        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            int keep = max - (dest.ToString().Length - (dend - dstart));
            if (keep <= 0) return new String("");
            if (keep >= end - start) return null;
            // Unlike Android, this may cut a surrogate pair in two.
            return new String(source.ToString().Substring(start, keep));
        }
    }
}
