// Stand-in for Android: android.widget.Spinner, so that layouts may hold one (the app gives it no adapter).
using Android.Content;

namespace Android.Widget
{
    public class Spinner : AdapterView
    {
        public Spinner(Context context) : base(context) { }

        internal override IListAdapter Items => null;
    }
}
