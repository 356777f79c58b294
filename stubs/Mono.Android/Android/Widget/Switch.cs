// Stand-in for Android: android.widget.Switch.
using Android.Content;

namespace Android.Widget
{
    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
        public virtual string TextOn { get; set; }
        public virtual string TextOff { get; set; }
    }
}
