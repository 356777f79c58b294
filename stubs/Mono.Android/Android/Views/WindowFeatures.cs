// Stand-in for Android: window features an activity can request.
namespace Android.Views
{
    public enum WindowFeatures { IndeterminateProgress = 5 }
}
