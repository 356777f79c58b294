// Stand-in for Android: android.widget.Toast; Show puts its text among the last few toasts of the screen dump.
using Android.App;
using Android.Content;

namespace Android.Widget
{
    public class Toast : Java.Lang.Object
    {
        readonly string text;

        Toast(string text) { this.text = text; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public virtual void Show() => AndroidHost.ShowToast(text);
    }
}
