// Stand-in for Android: android.widget.ListAdapter (Adapter's members folded in).
using Android.Views;

namespace Android.Widget
{
    public interface IListAdapter : Android.Runtime.IJavaObject
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }
}
