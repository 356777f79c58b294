/*
 * Rejects any edit whose resulting text is not an integer in the inclusive min..max range by
 * replacing the typed text with an empty string. A null return lets the edit through unchanged.
 */
using Android.Text;
using Java.Lang;

namespace IXBENEX.Droid
{
    /// <summary>
    /// Фильтр ввода: пропускает только числа от min до max
    /// </summary>
    public class InputFilterMinMax : Object, IInputFilter
    {
        private readonly int min, max;

        public InputFilterMinMax(int _min, int _max)
        {
            min = _min;
            max = _max;
        }

        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            string d = dest.ToString();
            // Splices the typed range into the current text at dstart..dend, so the check sees the
            // result.
            string text = d.Substring(0, dstart) + source.ToString().Substring(start, end - start) + d.Substring(dend);
            int val;
            if (int.TryParse(text, out val) && val >= min && val <= max) return null;
            return new String("");
        }
    }
}
