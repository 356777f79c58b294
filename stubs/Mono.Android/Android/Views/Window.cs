// Stand-in for Android: android.view.Window of an activity or a dialog: a root view that holds the content; flags are only stored.
using Android.Content;
using Android.Widget;

namespace Android.Views
{
    public class Window : Java.Lang.Object
    {
        internal readonly FrameLayout Decor;
        internal readonly Java.Lang.Object Owner;
        internal WindowManagerFlags Flags;
        internal SoftInput SoftInputMode;

        internal Window(Context context, Java.Lang.Object owner)
        {
            Owner = owner;
            Decor = new FrameLayout(context) { AttachedWindow = this };
        }

        public virtual void AddFlags(WindowManagerFlags flags) => Flags |= flags;
        public virtual void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
        public virtual void SetSoftInputMode(SoftInput mode) => SoftInputMode = mode;
    }
}
