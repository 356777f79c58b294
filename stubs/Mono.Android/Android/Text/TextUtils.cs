// Stand-in for Android: android.text.TextUtils (only TruncateAt is used).
namespace Android.Text
{
    public class TextUtils : Java.Lang.Object
    {
        public sealed class TruncateAt : Java.Lang.Object
        {
            public static TruncateAt Marquee { get; } = new TruncateAt();
        }
    }
}
