// Stand-in for Android: android.support.v4.app.DialogFragment: its view is shown in its Dialog from OnStart;
// Back or Cancel calls OnCancel then OnDismiss; Dismiss calls OnDismiss and removes the fragment (popping its back stack entry).
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Support.V4.App
{
    public class DialogFragment : Fragment
    {
        Dialog dialog;
        bool dismissed = true, viewDestroyed;
        int backStackId = -1;

        /// <summary>
        /// Only OnActivityCreated reads this, so setting it later does not reach a dialog already
        /// made, unlike Android, whose setter passes it on to the dialog at once.
        /// </summary>
        public bool Cancelable { get; set; } = true;
        public virtual Dialog Dialog => dialog;

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);

        internal void CreateDialog()
        {
            if (ContainerId == 0) dialog = OnCreateDialog(null);
        }

        public virtual void Show(FragmentManager manager, string tag)
        {
            dismissed = false;
            manager.BeginTransaction().Add(this, tag).Commit();
        }

        public virtual int Show(FragmentTransaction transaction, string tag)
        {
            dismissed = false;
            viewDestroyed = false;
            transaction.Add(this, tag);
            backStackId = transaction.Commit();
            return backStackId;
        }

        public virtual void Dismiss()
        {
            if (dismissed) return;
            dismissed = true;
            dialog?.Dismiss();
            viewDestroyed = true;
            FragmentManager manager = FragmentManager;
            if (backStackId >= 0) { manager.PopBackStack(backStackId); backStackId = -1; }
            else manager.Later(() => manager.BeginTransaction().Remove(this).CommitAllowingStateLoss());
        }

        public virtual void OnCancel(IDialogInterface dialog) { }

        public virtual void OnDismiss(IDialogInterface dialog)
        {
            if (!viewDestroyed) Dismiss();
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            if (dialog == null) return;
            if (View != null)
            {
                if (View.Parent != null) throw new Java.Lang.IllegalStateException("DialogFragment can not be attached to a container view");
                dialog.SetContentView(View);
            }
            dialog.SetCancelable(Cancelable);
            dialog.Fragment = this;
        }

        public override void OnStart()
        {
            base.OnStart();
            if (dialog == null) return;
            viewDestroyed = false;
            dialog.Show();
        }

        public override void OnStop()
        {
            base.OnStop();
            if (dialog?.IsShowing == true) dialog.Hide();
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            if (dialog == null) return;
            viewDestroyed = true;
            dialog.Dismiss();
            dialog = null;
        }
    }
}
