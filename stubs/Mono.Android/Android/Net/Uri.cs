// Stand-in for Android: android.net.Uri, holding the text it was parsed from.
namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object
    {
        readonly string text;
        Uri(string text) { this.text = text; }
        public static Uri Parse(string uriString) => new Parsed(uriString);
        public override string ToString() => text;
        sealed class Parsed : Uri { public Parsed(string s) : base(s) { } }
    }
}
