// Stand-in for Android: android.graphics.Color as the Xamarin struct (an ARGB value); stored by the views, read by Canvas.
using System.Globalization;

namespace Android.Graphics
{
    public struct Color
    {
        internal readonly uint argb;

        public Color(int argb) { this.argb = unchecked((uint)argb); }

        public static Color Black => new Color(unchecked((int)0xff000000));
        public static Color White => new Color(-1);

        // "#RRGGBB" or "#AARRGGBB", as Android parses it (colour names are not used by the app).
        public static Color ParseColor(string colorString)
        {
            string s = colorString ?? "";
            if (s.StartsWith("#") && (s.Length == 7 || s.Length == 9) && uint.TryParse(s.Substring(1), NumberStyles.HexNumber, null, out uint v))
                return new Color(unchecked((int)(s.Length == 7 ? v | 0xff000000 : v)));
            throw new Java.Lang.IllegalArgumentException("Unknown color");
        }
    }
}
