// Stand-in for Android: android.view.View, an in-memory view object (state, events, tree); nothing is laid out or drawn.
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public const int NoId = -1;
        EventHandler click;
        EventHandler<LongClickEventArgs> longClick;
        internal Window AttachedWindow;
        internal string BackgroundName;

        public View(Context context) { Context = context; }
        /// <summary>
        /// attrs and defStyleAttr are ignored here; Android reads XML attributes from them.
        /// </summary>
        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context) { }

        public Context Context { get; }
        public ViewGroup Parent { get; internal set; }
        public virtual int Id { get; set; } = NoId;
        public virtual ViewStates Visibility { get; set; }
        public virtual bool Enabled { get; set; } = true;
        public virtual bool Clickable { get; set; }
        public virtual bool LongClickable { get; set; }
        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public virtual bool HasWindowFocus => Window != null && Window == AndroidHost.TopWindow;

        public Drawable Background
        {
            get => BackgroundName == null ? null : new Drawable(BackgroundName);
            set => BackgroundName = value?.Name;
        }

        // The window this view is shown in (null when it is not attached to one).
        internal Window Window
        {
            get
            {
                View v = this;
                while (v.Parent != null) v = v.Parent;
                return v.AttachedWindow;
            }
        }

        public event EventHandler Click { add { if (click == null) Clickable = true; click += value; } remove { click -= value; if (click == null) Clickable = true; } }
        public event EventHandler<LongClickEventArgs> LongClick { add { if (longClick == null) LongClickable = true; longClick += value; } remove { longClick -= value; if (longClick == null) LongClickable = true; } }

        public virtual bool PerformClick()
        {
            if (click == null) return false;
            click(this, EventArgs.Empty);
            return true;
        }

        public virtual bool PerformLongClick()
        {
            if (longClick == null) return false;
            var e = new LongClickEventArgs(true);
            longClick(this, e);
            return e.Handled;
        }

        /// <summary>
        /// For NoId, a view with no id returns itself here; Android returns null for NoId.
        /// </summary>
        public virtual View FindViewById(int id) => FindViewTraversal(id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        internal virtual View FindViewTraversal(int id) => id == Id ? this : null;

        /// <summary>
        /// Background then reads null here, while Android sets a ColorDrawable.
        /// </summary>
        public virtual void SetBackgroundColor(Color color) => BackgroundName = null;
        public virtual void SetBackgroundResource(int resid) => BackgroundName = resid == 0 ? null : ResourceTable.Name(resid);
        /// <summary>
        /// This and the next two store nothing here; Android keeps them for layout.
        /// </summary>
        public virtual void SetMinimumHeight(int minHeight) { }
        public virtual void SetMinimumWidth(int minWidth) { }
        public virtual void SetPadding(int left, int top, int right, int bottom) { }
        public bool RequestFocusFromTouch() => true;
        public virtual void Invalidate() { }

        // Called by the screen dump with a recording canvas.
        internal void Draw(Canvas canvas) => OnDraw(canvas);
        protected virtual void OnDraw(Canvas canvas) { }
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) { }
        /// <summary>
        /// Stores nothing here, unlike Android, which records the measured size.
        /// </summary>
        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) { }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled) { Handled = handled; }
            public bool Handled { get; set; }
        }

        public static class MeasureSpec
        {
            public static int GetSize(int measureSpec) => measureSpec & 0x3fffffff;
        }
    }
}
