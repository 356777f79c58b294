// Stand-in for Android: android.widget.ListView.
using Android.Content;

namespace Android.Widget
{
    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context) { }
    }
}
