// Stand-in for Android: android.app.Dialog, a window over its activity. Cancel raises CancelEvent/OnCancel, then dismisses.
using System;
using Android.Content;
using Android.Content.Res;
using Android.Support.V4.App;
using Android.Views;

namespace Android.App
{
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        bool cancelable = true, canceled, showing;
        internal string TitleText;
        internal DialogFragment Fragment;

        public Dialog(Context context)
        {
            Context = context;
            Window = new Window(context, this);
        }

        public Context Context { get; }
        public virtual Window Window { get; }
        public bool IsShowing => showing;

        public event EventHandler CancelEvent;
        public event EventHandler DismissEvent;

        public virtual void SetContentView(int layoutResID)
        {
            Window.Decor.RemoveAllViews();
            LayoutInflater.From(Context).Inflate(layoutResID, Window.Decor, true);
        }

        public virtual void SetContentView(View view)
        {
            Window.Decor.RemoveAllViews();
            Window.Decor.AddView(view);
        }

        public virtual View FindViewById(int id) => Window.Decor.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public void SetTitle(string title) => TitleText = title;
        public virtual void SetTitle(int titleId) => TitleText = ResourceTable.GetString(titleId);
        public virtual void SetCancelable(bool flag) => cancelable = flag;
        /// <summary>
        /// Ignored here; on Android it makes an outside touch cancel the dialog.
        /// </summary>
        public virtual void SetCanceledOnTouchOutside(bool cancel) { }

        public virtual void Show()
        {
            if (showing) return;
            showing = true;
            canceled = false;
            AndroidHost.Open(Window);
        }

        // Back in this dialog.
        public virtual void OnBackPressed()
        {
            if (cancelable) Cancel();
        }

        public void Cancel()
        {
            if (!canceled)
            {
                canceled = true;
                CancelEvent?.Invoke(this, EventArgs.Empty);
                Fragment?.OnCancel(this);
            }
            Dismiss();
        }

        public void Dismiss()
        {
            if (!showing) return;
            Hide();
            DismissEvent?.Invoke(this, EventArgs.Empty);
            Fragment?.OnDismiss(this);
        }

        /// <summary>
        /// Clears showing and closes the window, so a later Dismiss returns early without
        /// DismissEvent, whereas Android's hide only hides the decor view and a later dismiss still
        /// dismisses.
        /// </summary>
        public void Hide()
        {
            showing = false;
            AndroidHost.Close(Window);
        }
    }
}
