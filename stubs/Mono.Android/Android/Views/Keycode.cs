// Stand-in for Android: key codes (the app handles only Back).
namespace Android.Views
{
    public enum Keycode { Back = 4 }
}
