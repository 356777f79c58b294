// Stand-in for Android: android.widget.CheckBox.
using Android.Content;

namespace Android.Widget
{
    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
    }
}
