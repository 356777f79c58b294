// Stand-in for Android: android.view.InflateException.
namespace Android.Views
{
    public class InflateException : Java.Lang.Exception
    {
        public InflateException(string message) : base(message) { }
    }
}
