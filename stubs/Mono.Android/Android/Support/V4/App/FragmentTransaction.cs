// Stand-in for Android: android.support.v4.app.FragmentTransaction, a list of operations its FragmentManager runs on Commit.
using System.Collections.Generic;

namespace Android.Support.V4.App
{
    public class FragmentTransaction : Java.Lang.Object
    {
        internal readonly FragmentManager Manager;
        internal readonly List<Op> Ops = new List<Op>();
        internal bool OnBackStack;
        internal int Id = -1;
        bool committed;

        internal FragmentTransaction(FragmentManager manager) { Manager = manager; }

        internal sealed class Op
        {
            internal char Cmd; // 'a' add, 'r' remove, 'p' replace
            internal int ContainerId;
            internal Fragment Fragment;
            internal string Tag;
            internal readonly List<Fragment> Removed = new List<Fragment>();
        }

        /// <summary>
        /// Nothing is checked here, unlike Android, which throws when a fragment's tag or container
        /// id would change and when Replace gets container id 0.
        /// </summary>
        FragmentTransaction Add(char cmd, int containerId, Fragment fragment, string tag)
        {
            Ops.Add(new Op { Cmd = cmd, ContainerId = containerId, Fragment = fragment, Tag = tag });
            return this;
        }

        public virtual FragmentTransaction Add(int containerViewId, Fragment fragment) => Add('a', containerViewId, fragment, null);
        public virtual FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Add('a', containerViewId, fragment, tag);
        public virtual FragmentTransaction Add(Fragment fragment, string tag) => Add('a', 0, fragment, tag);
        public virtual FragmentTransaction Replace(int containerViewId, Fragment fragment) => Add('p', containerViewId, fragment, null);
        public virtual FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Add('p', containerViewId, fragment, tag);
        public virtual FragmentTransaction Remove(Fragment fragment) => Add('r', 0, fragment, null);

        public virtual FragmentTransaction AddToBackStack(string name)
        {
            OnBackStack = true;
            return this;
        }

        public virtual int Commit()
        {
            if (committed) throw new Java.Lang.IllegalStateException("commit already called");
            committed = true;
            return Manager.Commit(this);
        }

        public virtual int CommitAllowingStateLoss() => Commit();

        public virtual void CommitNow()
        {
            if (OnBackStack) throw new Java.Lang.IllegalStateException("This transaction is already being added to the back stack");
            committed = true;
            Manager.Commit(this);
        }
    }
}
