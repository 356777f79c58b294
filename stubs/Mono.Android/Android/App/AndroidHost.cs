// Stand-in only (not Android): the host's side of the screen. Starts the launcher activity, keeps the window stack,
// dumps the visible windows as text and acts as the user's finger (tap, hold, type, back). Call it on the main looper thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public static class AndroidHost
    {
        static readonly List<Activity> activities = new List<Activity>();
        static readonly List<string> toasts = new List<string>();
        static volatile Window[] windows = new Window[0];

        internal static Window[] Windows => windows;
        internal static Window TopWindow => windows.LastOrDefault();

        // The activity on top (the one the user sees and Back goes to), or null when all have finished.
        public static Activity Top => activities.LastOrDefault(a => !a.IsFinishing);

        // Creates the launcher activity and runs OnCreate(null), OnStart, OnResume; its window becomes the screen.
        // The phone's locale is Russian, as for this app's users: the runtime's culture follows it (decimal comma).
        public static Activity Launch(Type activityType)
        {
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = new System.Globalization.CultureInfo("ru-RU");
            ResourceTable.App ??= activityType.Assembly;
            var activity = (Activity)Activator.CreateInstance(activityType);
            Start(activity, null, -1);
            return activity;
        }

        // Forgets every window, activity and toast (for a fresh start in the same process).
        public static void Reset()
        {
            activities.Clear();
            lock (toasts) toasts.Clear();
            windows = new Window[0];
        }

        internal static void Start(Activity activity, Activity caller, int requestCode)
        {
            activity.Caller = caller;
            activity.RequestCode = requestCode;
            if (caller?.State == 3) caller.PerformPause();
            activities.Add(activity);
            activity.PerformCreate();
            if (!activity.IsFinishing) activity.PerformStart();
            if (!activity.IsFinishing) activity.PerformResume();
            if (!activity.IsFinishing) Open(activity.Window);
            if (!activity.Translucent && caller?.State == 2) caller.PerformStop();
        }

        // Finish: the window goes at once; the lifecycle and the result follow on the main looper, as on Android.
        internal static void Finish(Activity activity)
        {
            if (activity.IsFinishing) return;
            activity.IsFinishing = true;
            windows = windows.Where(w => w != activity.Window && !(w.Owner is Dialog d && d.Context == activity)).ToArray();
            // With no main looper the activity is paused, stopped and destroyed at once inside
            // Finish, while Android always runs these later.
            if (Looper.MainLooper == null) Destroy(activity);
            else new Handler(Looper.MainLooper).Post(() => Destroy(activity));
        }

        static void Destroy(Activity activity)
        {
            if (activity.State == 3) activity.PerformPause();
            Activity caller = activity.Caller;
            if (caller != null && !caller.IsFinishing && caller.State >= 1)
            {
                if (activity.RequestCode >= 0) caller.PerformResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
                if (caller.State == 1) caller.PerformStart();
                if (caller.State == 2 && Top == caller) caller.PerformResume();
            }
            if (activity.State == 2) activity.PerformStop();
            if (activity.State == 1) activity.PerformDestroy();
            activities.Remove(activity);
        }

        // A dialog goes on top of its own activity's windows (below any activity started after it).
        internal static void Open(Window window)
        {
            var list = windows.Where(w => w != window).ToList();
            int index = list.Count;
            if (window.Owner is Dialog d && d.Context is Activity owner && list.FindIndex(w => w.Owner == owner) is int at && at >= 0)
                index = list.FindIndex(at + 1, w => w.Owner is Activity) is int next && next >= 0 ? next : list.Count;
            list.Insert(index, window);
            windows = list.ToArray();
        }

        internal static void Close(Window window) => windows = windows.Where(w => w != window).ToArray();

        internal static void ShowToast(string text)
        {
            lock (toasts)
            {
                toasts.Add(text);
                if (toasts.Count > 3) toasts.RemoveAt(0);
            }
        }

        // The windows the user sees, bottom first: from the topmost opaque activity up.
        static Window[] Visible()
        {
            Window[] all = windows;
            int from = Array.FindLastIndex(all, w => w.Owner is Activity a && !a.Translucent);
            return all.Skip(Math.Max(0, from)).ToArray();
        }

        // The visible windows as indented text, one line a view, then the last toasts.
        public static string Dump()
        {
            var sb = new StringBuilder();
            foreach (Window w in Visible())
            {
                sb.Append("== ").Append(w.Owner is Dialog d ? (d.Fragment?.GetType().Name ?? d.GetType().Name) + " (dialog)" : w.Owner.GetType().Name);
                string title = w.Owner is Dialog dd ? dd.TitleText : ((Activity)w.Owner).Title;
                if (!string.IsNullOrEmpty(title)) sb.Append(" \"").Append(title).Append('"');
                sb.AppendLine();
                foreach (View child in w.Decor.Children) DumpView(sb, child, 0);
            }
            lock (toasts) foreach (string t in toasts) sb.Append("Toast: ").AppendLine(t);
            return sb.ToString();
        }

        static void DumpView(StringBuilder sb, View v, int depth)
        {
            if (v.Visibility == ViewStates.Gone) return;
            string indent = new string(' ', depth * 2);
            sb.Append(indent).Append(v.GetType().Name);
            if (IdName(v) is string id) sb.Append(' ').Append(id);
            if (v is TextView tv && tv.Text != "") sb.Append(" \"").Append(tv.Text.Replace("\n", "\\n")).Append('"');
            if (v is CompoundButton cb) sb.Append(cb.Checked ? " [x]" : " [ ]");
            if (v is NumberPicker np) sb.Append(" value=").Append(np.Value).Append(" (").Append(np.MinValue).Append("..").Append(np.MaxValue).Append(')');
            if (v is ProgressBar pb) sb.Append(" progress=").Append(pb.Progress).Append('/').Append(pb.Max);
            if (v is ImageView iv && iv.ImageName != null) sb.Append(" img=").Append(iv.ImageName);
            if (v is TextView t2 && t2.CompoundNames != null) sb.Append(" icon=").Append(t2.CompoundNames);
            if (v.BackgroundName != null) sb.Append(" bg=").Append(v.BackgroundName);
            if (!v.Enabled) sb.Append(" (disabled)");
            if (v.Visibility == ViewStates.Invisible) { sb.AppendLine(" (invisible)"); return; }
            if (v is TextView ts && ts.SizeText != null) sb.Append(" size=").Append(ts.SizeText);
            sb.AppendLine();
            if (v.GetType().Assembly != typeof(View).Assembly)
            {
                var canvas = new Canvas();
                v.Draw(canvas);
                foreach (var row in canvas.Texts.GroupBy(t => (int)Math.Round(t.Y)).OrderBy(g => g.Key))
                    sb.Append(indent).Append("  draw: ").AppendLine(string.Join("  ", row.OrderBy(t => t.X).Select(t => t.Text)));
            }
            if (v is ViewGroup g) foreach (View child in g.Children.ToArray()) DumpView(sb, child, depth + 1);
        }

        static string IdName(View v) => v.Id == View.NoId ? null : ResourceTable.IdName(v.Id) ?? "#" + v.Id;

        // The visible view whose id name (or #number) is key, else whose text is key, else (for views with neither, e.g. a SeekBar)
        // the first, or with "Class:n" the n-th, of that class, else whose text contains it; top window first.
        public static View Find(string key)
        {
            var views = new List<View>();
            foreach (Window w in Visible().Reverse()) Collect(w.Decor, views);
            var inOrder = views;
            // among views with the same text, one that takes a touch, itself or through its button or list item
            // (a label above a button often repeats its text)
            views = views.OrderBy(v => Takes(v) ? 0 : 1).ToList();
            return views.FirstOrDefault(v => IdName(v) == key || "#" + v.Id == "#" + key)
                ?? views.FirstOrDefault(v => v is TextView t && t.Text == key)
                ?? inOrder.Where(v => v.GetType().Name == key.Split(':')[0]).ElementAtOrDefault(key.Contains(':') && int.TryParse(key.Split(':')[1], out int n) ? n - 1 : 0)
                ?? views.FirstOrDefault(v => v is TextView t && key != "" && t.Text.Contains(key, StringComparison.OrdinalIgnoreCase));
        }

        static bool Takes(View v)
        {
            for (; v != null; v = v.Parent)
                if (v.Clickable || v.LongClickable || v.Parent is AdapterView) return v.Enabled;
            return false;
        }

        static void Collect(View v, List<View> into)
        {
            if (v.Visibility != ViewStates.Visible) return;
            into.Add(v);
            if (v is ViewGroup g) foreach (View child in g.Children) Collect(child, into);
        }

        // A tap: the innermost clickable view from here up gets the click (a CompoundButton toggles first);
        // in a list or grid item with nothing clickable, the list raises ItemClick. False if no enabled view took the touch
        // or the view is not in the top window.
        public static bool Tap(View view) => Touch(view, v => v.Clickable, v => v.PerformClick(), (list, item) => list.PerformItemClick(item));

        // A long press: LongClick, or ItemLongClick for a list or grid item.
        public static bool Hold(View view) => Touch(view, v => v.LongClickable, v => v.PerformLongClick(), (list, item) => list.PerformItemLongClick(item));

        static bool Touch(View view, Func<View, bool> takes, Func<View, bool> perform, Action<AdapterView, View> item)
        {
            if (view.Window != TopWindow) return false;
            for (View v = view; v != null; v = v.Parent)
            {
                if (takes(v)) { if (v.Enabled) perform(v); return v.Enabled; }
                if (v.Parent is AdapterView list) { if (v.Enabled) item(list, v); return v.Enabled; }
            }
            return false;
        }

        // Typing: the text of an EditText, the value of a NumberPicker or the progress of a SeekBar, as a user would set it.
        public static bool Type(View view, string text)
        {
            if (view.Window != TopWindow || !view.Enabled) return false;
            switch (view)
            {
                case EditText e: e.Text = text; return true;
                case NumberPicker n when int.TryParse(text, out int value): n.Pick(value); return true;
                case SeekBar s when int.TryParse(text, out int progress): s.SetProgress(progress, true); return true;
                default: return false;
            }
        }

        // The Back key: the top dialog is cancelled (if it may be); otherwise the top activity gets OnKeyDown(Back)
        // and, when that tracks the key (the default), OnBackPressed, which by default finishes it.
        public static void Back()
        {
            Window top = TopWindow;
            if (top?.Owner is Dialog dialog) { dialog.OnBackPressed(); return; }
            if (!(top?.Owner is Activity activity)) return;
            var e = new KeyEvent(Keycode.Back);
            activity.OnKeyDown(Keycode.Back, e);
            // OnBackPressed follows OnKeyDown at once here and OnKeyUp is never called, unlike
            // Android, where OnKeyUp of a tracked, uncancelled Back key calls OnBackPressed.
            if (e.IsTracking) activity.OnBackPressed();
        }
    }
}
