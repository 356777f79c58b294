// Stand-in for Android: android.graphics.Bitmap; holds no pixels, only the text drawn into it.
using System.Collections.Generic;

namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object
    {
        internal readonly List<(float X, float Y, string Text)> Texts = new List<(float, float, string)>();
        internal int Width, Height;

        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap { Width = width, Height = height };

        public sealed class Config : Java.Lang.Object
        {
            public static Config Argb8888 { get; } = new Config();
        }
    }
}
