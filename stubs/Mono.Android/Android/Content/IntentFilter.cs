// Stand-in for Android: android.content.IntentFilter for one action.
namespace Android.Content
{
    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter(string action) { Action = action; }
        internal string Action { get; }
    }
}
