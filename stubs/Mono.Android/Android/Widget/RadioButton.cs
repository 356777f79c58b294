// Stand-in for Android: android.widget.RadioButton; a click only checks it, and in a RadioGroup it unchecks the others.
using Android.Content;

namespace Android.Widget
{
    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }

        public override void Toggle()
        {
            if (!Checked) Checked = true;
        }

        internal override void OnCheckedChanged()
        {
            if (!Checked || !(Parent is RadioGroup group)) return;
            foreach (var child in group.Children.ToArray())
                if (child != this && child is RadioButton other) other.Checked = false;
        }
    }
}
