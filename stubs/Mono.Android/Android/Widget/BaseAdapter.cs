// Stand-in for Android: android.widget.BaseAdapter; NotifyDataSetChanged makes the list views showing it build their items again.
using System.Collections.Generic;
using Android.Views;

namespace Android.Widget
{
    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        internal readonly List<AdapterView> Observers = new List<AdapterView>();

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual void NotifyDataSetChanged()
        {
            // Android notifies registered DataSetObservers, while this stub has each observing
            // AdapterView rebuild its children at once through Refill.
            foreach (AdapterView view in Observers.ToArray()) view.Refill();
        }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position) => this[position] is Java.Lang.Object o ? o : new Java.Lang.Object(this[position]);
    }
}
