// Stand-in for Android: android.app.Application; Application.Context is the one application context.
using Android.Content;
using Android.Content.Res;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        static readonly Application instance = new Application();

        public static Context Context => instance;
        public override Resources Resources => Resources.Instance;
        public override Resources.Theme Theme => Resources.Instance.AppTheme;
    }
}
