// Stand-in for Android: android.support.v4.app.FragmentActivity; its fragments follow its lifecycle, Back pops their back stack first.
using Android.App;

namespace Android.Support.V4.App
{
    public class FragmentActivity : Activity
    {
        FragmentManager fragments;

        public virtual FragmentManager SupportFragmentManager => fragments ??= new FragmentManagerImpl(this, null);

        public override void OnBackPressed()
        {
            if (!SupportFragmentManager.PopBackStackImmediate()) base.OnBackPressed();
        }

        internal override void DispatchFragments(int state) => ((FragmentManager)SupportFragmentManager).SetState(state);
    }
}
