// Stand-in for Android: android.widget.EditText; the host types into it.
using Android.Content;

namespace Android.Widget
{
    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { Clickable = true; }
    }
}
