// Stand-in for Android: toast durations.
namespace Android.Widget
{
    public enum ToastLength { Short = 0, Long = 1 }
}
