// Stand-in for Android: android.widget.AdapterView. Its children are the item views, made through the adapter's GetView.
using System;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context) { }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

        internal abstract IListAdapter Items { get; }

        /// <summary>
        /// Android's AdapterView throws UnsupportedOperationException from RemoveAllViews and
        /// RemoveView, but this stub keeps the inherited ones. Refill relies on that to clear its
        /// children before it adds one child per adapter item.
        /// </summary>
        internal void Refill()
        {
            RemoveAllViews();
            for (int i = 0; Items != null && i < Items.Count; i++) { View item = Items.GetView(i, null, this); base.AddView(item, -1, item.LayoutParameters ?? GenerateDefaultLayoutParams()); }
        }

        public virtual int GetPositionForView(View view)
        {
            for (View v = view; v != null; v = v.Parent)
                if (v.Parent == this) return Children.IndexOf(v);
            return -1;
        }

        internal void PerformItemClick(View item) => ItemClick?.Invoke(this, new ItemClickEventArgs(Children.IndexOf(item)));
        internal void PerformItemLongClick(View item) => ItemLongClick?.Invoke(this, new ItemLongClickEventArgs(Children.IndexOf(item)));

        public override void AddView(View child, int index, LayoutParams @params) => throw new Java.Lang.UnsupportedOperationException("addView(View, int, LayoutParams) is not supported in AdapterView");

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(int position) { Position = position; }
            public int Position { get; }
        }

        public class ItemLongClickEventArgs : EventArgs
        {
            public ItemLongClickEventArgs(int position) { Position = position; }
            public int Position { get; }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : IListAdapter
    {
        protected AdapterView(Context context) : base(context) { }

        public abstract T Adapter { get; set; }
        internal override IListAdapter Items => Adapter;
    }
}
