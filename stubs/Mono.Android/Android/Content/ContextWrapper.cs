// Stand-in for Android: android.content.ContextWrapper.
namespace Android.Content
{
    public class ContextWrapper : Context
    {
        public ContextWrapper() { }
        public ContextWrapper(Context @base) { BaseContext = @base; }
        public Context BaseContext { get; }
    }
}
