// Stand-in for Android: android.widget.ArrayAdapter<T>: each item is the layout's TextView showing item.ToString().
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class ArrayAdapter<T> : BaseAdapter<T>
    {
        readonly List<T> items = new List<T>();
        readonly Context context;
        readonly int resource;

        public ArrayAdapter(Context context, int textViewResourceId) { this.context = context; resource = textViewResourceId; }

        public override int Count => items.Count;
        public override T this[int position] => items[position];
        public override long GetItemId(int position) => position;

        public void Add(T item)
        {
            items.Add(item);
            NotifyDataSetChanged();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = (TextView)(convertView ?? LayoutInflater.From(context).Inflate(resource, parent, false));
            // A null item gets empty text in this stub, while Android's ArrayAdapter throws
            // NullPointerException when it calls toString on it.
            view.Text = items[position]?.ToString();
            return view;
        }
    }
}
