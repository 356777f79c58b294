// Stand-in for Android: android.app.Activity with its window, lifecycle, results and Back handling (run by AndroidHost).
using System;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Activity : ContextWrapper
    {
        readonly Window window;
        string title;
        internal Activity Caller;
        internal int RequestCode = -1;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;
        internal int State; // 0 new, 1 created, 2 started, 3 resumed, -1 destroyed

        public Activity() { window = new Window(this, this); }

        public virtual Window Window => window;
        public Intent Intent { get; set; }
        public bool IsFinishing { get; internal set; }
        public virtual LayoutInflater LayoutInflater => LayoutInflater.From(this);
        public override Resources Resources => Resources.Instance;
        public override Resources.Theme Theme => Resources.Instance.AppTheme;

        public string Title
        {
            get => title ?? (Attribute?.Label is string label ? ResourceTable.Text(label) : GetType().Name);
            set => title = value;
        }

        internal ActivityAttribute Attribute => (ActivityAttribute)System.Attribute.GetCustomAttribute(GetType(), typeof(ActivityAttribute));
        internal bool Translucent => Attribute?.Theme is string theme && (theme.Contains("Dialog") || theme.Contains("Translucent"));

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode != Keycode.Back) return false;
            e.StartTracking();
            return true;
        }

        public virtual void OnBackPressed() => Finish();

        public virtual void SetTitle(int titleId) => Title = GetString(titleId);

        public virtual void SetContentView(int layoutResID)
        {
            window.Decor.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, window.Decor, true);
        }

        public virtual void SetContentView(View view)
        {
            window.Decor.RemoveAllViews();
            window.Decor.AddView(view);
        }

        // The whole window: content (with fragment views), then the dialogs this activity shows, topmost first.
        public virtual View FindViewById(int id) =>
            window.Decor.FindViewById(id) ?? AndroidHost.Windows.Reverse().Where(w => w.Owner is Dialog d && d.Context == this).Select(w => w.Decor.FindViewById(id)).FirstOrDefault(v => v != null);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public void RunOnUiThread(Action action)
        {
            if (Looper.MyLooper() == Looper.MainLooper) action();
            else new Handler(Looper.MainLooper).Post(action);
        }

        /// <summary>
        /// Always returns true and applies nothing. Android enables the feature and returns false
        /// when it is unsupported.
        /// </summary>
        public bool RequestWindowFeature(WindowFeatures featureId) => true;
        public void SetProgressBarIndeterminateVisibility(bool visible) { }
        /// <summary>
        /// Ignored here. In Android it sets whether a touch outside the window finishes the
        /// activity.
        /// </summary>
        public virtual void SetFinishOnTouchOutside(bool finish) { }
        /// <summary>
        /// Does nothing and never leads to OnRequestPermissionsResult. Android shows the permission
        /// request and reports the result.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode) { }

        public void SetResult(Result resultCode) => SetResult(resultCode, null);

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public override void StartActivity(Intent intent) => StartActivityForResult(intent, -1);
        public void StartActivity(Type activityType) => StartActivity(new Intent(this, activityType));
        public void StartActivityForResult(Type activityType, int requestCode) => StartActivityForResult(new Intent(this, activityType), requestCode);

        // An explicit intent starts that activity; any other (dial, mail, web, settings; a chooser: its target, with the
        // mail recipients) is only noted in the screen dump.
        public virtual void StartActivityForResult(Intent intent, int requestCode)
        {
            if (intent.Action == Intent.ActionChooser && intent.GetParcelableExtra(Intent.ExtraIntent) is Intent target) intent = target;
            if (intent.ComponentType == null) { AndroidHost.ShowToast("(intent " + intent.Action + " " + intent.Data + (intent.Extra(Intent.ExtraEmail) is string[] to ? "to " + string.Join(",", to) : "") + ")"); return; }
            var activity = (Activity)Activator.CreateInstance(intent.ComponentType);
            activity.Intent = intent;
            AndroidHost.Start(activity, this, requestCode);
        }

        public virtual void Finish() => AndroidHost.Finish(this);

        internal virtual void DispatchFragments(int state) { }

        /// <summary>
        /// Always passes a null Bundle. Android passes the saved state when the activity is
        /// recreated.
        /// </summary>
        internal void PerformCreate() { State = 1; OnCreate(null); DispatchFragments(1); }
        internal void PerformStart() { State = 2; OnStart(); DispatchFragments(3); }
        internal void PerformResume() { State = 3; OnResume(); DispatchFragments(4); }
        internal void PerformPause() { State = 2; DispatchFragments(3); OnPause(); }
        internal void PerformStop() { State = 1; DispatchFragments(2); OnStop(); }
        internal void PerformDestroy() { State = -1; DispatchFragments(0); OnDestroy(); }
        internal void PerformResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
    }
}
