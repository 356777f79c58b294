// Stand-in for Android: android.view.KeyEvent. Activity.OnKeyDown's default starts tracking Back; a tracked Back ends in OnBackPressed.
namespace Android.Views
{
    public class KeyEvent : Java.Lang.Object
    {
        internal KeyEvent(Keycode keyCode) { KeyCode = keyCode; }

        public Keycode KeyCode { get; }
        public bool IsTracking { get; private set; }
        public void StartTracking() => IsTracking = true;
    }
}
