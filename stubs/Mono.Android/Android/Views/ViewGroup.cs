// Stand-in for Android: android.view.ViewGroup. AddView gives the child LayoutParams of this group's type, as generateLayoutParams does.
using System.Collections.Generic;
using Android.Content;

namespace Android.Views
{
    public abstract class ViewGroup : View
    {
        internal readonly List<View> Children = new List<View>();

        protected ViewGroup(Context context) : base(context) { }

        public virtual int ChildCount => Children.Count;
        public virtual DescendantFocusability DescendantFocusability { get; set; } = DescendantFocusability.BeforeDescendants;

        public virtual View GetChildAt(int index) => index >= 0 && index < Children.Count ? Children[index] : null;
        public virtual void AddView(View child) => AddView(child, -1);
        public virtual void AddView(View child, int index) => AddView(child, index, child.LayoutParameters ?? GenerateDefaultLayoutParams());
        public virtual void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);

        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child.Parent != null || child.AttachedWindow != null)
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            child.LayoutParameters = Convert(@params);
            child.Parent = this;
            // Android's ViewGroup throws IndexOutOfBoundsException for an index greater than
            // ChildCount, but this stub appends the child at the end, as it does for a negative
            // index.
            if (index < 0 || index > Children.Count) Children.Add(child); else Children.Insert(index, child);
        }

        public virtual void RemoveView(View view)
        {
            if (Children.Remove(view)) view.Parent = null;
        }

        public virtual void RemoveAllViews()
        {
            foreach (View child in Children) child.Parent = null;
            Children.Clear();
        }

        /// <summary>
        /// Android's RequestChildFocus records the focused child and passes the request on to its
        /// own parent, but this stub's empty body does neither.
        /// </summary>
        public virtual void RequestChildFocus(View child, View focused) { }

        internal override View FindViewTraversal(int id)
        {
            if (id == Id) return this;
            foreach (View child in Children)
                if (child.FindViewTraversal(id) is View v) return v;
            return null;
        }

        internal LayoutParams Convert(LayoutParams p) => CheckLayoutParams(p) ? p : GenerateLayoutParams(p);
        protected virtual LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        protected virtual bool CheckLayoutParams(LayoutParams p) => p != null;
        protected virtual LayoutParams GenerateLayoutParams(LayoutParams p) => p;

        public class LayoutParams : Java.Lang.Object
        {
            public const int FillParent = -1;
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public LayoutParams(LayoutParams source) : this(source.Width, source.Height) { }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public MarginLayoutParams(LayoutParams source) : base(source) { }
            public MarginLayoutParams(MarginLayoutParams source) : base(source) { SetMargins(source.LeftMargin, source.TopMargin, source.RightMargin, source.BottomMargin); }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public virtual void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom;
            }
        }
    }
}
