// Stand-in for Android: android.widget.GridView; columns and spacing are ignored.
using Android.Content;

namespace Android.Widget
{
    public class GridView : AbsListView
    {
        public GridView(Context context) : base(context) { }

        public virtual void SetNumColumns(int numColumns) { }
        public virtual void SetColumnWidth(int columnWidth) { }
        public virtual void SetHorizontalSpacing(int horizontalSpacing) { }
        public virtual void SetVerticalSpacing(int verticalSpacing) { }
    }
}
