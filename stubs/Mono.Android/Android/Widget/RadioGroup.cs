// Stand-in for Android: android.widget.RadioGroup (exclusive checking is done by its RadioButtons).
using Android.Content;

namespace Android.Widget
{
    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context) { Orientation = Orientation.Vertical; }
    }
}
