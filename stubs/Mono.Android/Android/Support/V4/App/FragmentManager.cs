// Stand-in for Android: android.support.v4.app.FragmentManager. Runs transactions and the fragments' lifecycle in Android's order.
// A commit runs at once on the main looper thread (one made while a transaction or lifecycle step is running waits until it ends;
// from another thread it is posted to the main looper); PopBackStack and a DialogFragment's removal come later, as on Android.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
    public abstract class FragmentManager : Java.Lang.Object
    {
        internal readonly FragmentActivity Host;
        internal readonly Fragment ParentFragment;
        internal readonly List<Fragment> Added = new List<Fragment>();
        readonly List<FragmentTransaction> backStack = new List<FragmentTransaction>();
        readonly Queue<Action> pending = new Queue<Action>();
        bool executing;
        int nextId;
        internal int State; // 0 none, 1 created, 2 activity created (views), 3 started, 4 resumed

        internal FragmentManager(FragmentActivity host, Fragment parent) { Host = host; ParentFragment = parent; }

        public virtual int BackStackEntryCount => backStack.Count;

        public virtual FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public virtual Fragment FindFragmentByTag(string tag) => tag == null ? null
            : Added.LastOrDefault(f => f.Tag == tag) ?? backStack.SelectMany(t => t.Ops).SelectMany(o => o.Removed.Append(o.Fragment)).LastOrDefault(f => f.Tag == tag);

        public virtual void PopBackStack() => Later(() => PopBackStackImmediate());

        public virtual bool PopBackStackImmediate()
        {
            // Called off the main looper thread, or while a step is running, the pop is only
            // queued and true comes back before it happens, where Android throws
            // IllegalStateException in both cases.
            if (backStack.Count == 0) return false;
            FragmentTransaction top = backStack[backStack.Count - 1];
            Run(() => Pop(top));
            return true;
        }

        // Later (as Android's popBackStack): pops the entry with this id and every entry above it.
        internal void PopBackStack(int id) => Later(() =>
        {
            int at = backStack.FindIndex(t => t.Id == id);
            for (int i = backStack.Count - 1; at >= 0 && i >= at; i--) Pop(backStack[i]);
        });

        internal int Commit(FragmentTransaction t)
        {
            // Ids here only grow, while Android hands freed back stack indices out again.
            if (t.OnBackStack) t.Id = nextId++;
            Run(() => Execute(t));
            return t.Id;
        }

        internal void SetState(int state) => Run(() =>
        {
            State = state;
            foreach (Fragment f in Added.ToArray()) MoveToState(f, state);
        });

        // On the main looper after the current message, as Android runs a commit.
        internal void Later(Action action)
        {
            if (Looper.MainLooper == null) Run(action);
            else new Handler(Looper.MainLooper).Post(() => Run(action));
        }

        void Run(Action action)
        {
            if (Looper.MainLooper != null && Looper.MyLooper() != Looper.MainLooper) { new Handler(Looper.MainLooper).Post(() => Run(action)); return; }
            pending.Enqueue(action);
            if (executing) return;
            executing = true;
            try { while (pending.Count > 0) pending.Dequeue()(); }
            finally { executing = false; }
        }

        void Execute(FragmentTransaction t)
        {
            foreach (FragmentTransaction.Op op in t.Ops)
            {
                if (op.Cmd == 'r') { Remove(op.Fragment, t.OnBackStack); continue; }
                if (op.Cmd == 'p')
                    foreach (Fragment old in Added.Where(f => f.ContainerId == op.ContainerId && f != op.Fragment).ToArray())
                    {
                        op.Removed.Add(old);
                        Remove(old, t.OnBackStack);
                    }
                if (op.Cmd == 'a' || !Added.Contains(op.Fragment)) Add(op.Fragment, op.ContainerId, op.Tag);
            }
            if (t.OnBackStack) backStack.Add(t);
        }

        void Pop(FragmentTransaction t)
        {
            if (!backStack.Remove(t)) return;
            foreach (FragmentTransaction.Op op in Enumerable.Reverse(t.Ops))
            {
                if (op.Cmd == 'r') { Add(op.Fragment, op.Fragment.ContainerId, op.Fragment.Tag); continue; }
                Remove(op.Fragment, false);
                foreach (Fragment old in op.Removed) Add(old, old.ContainerId, old.Tag);
            }
        }

        void Add(Fragment f, int containerId, string tag)
        {
            if (Added.Contains(f)) throw new Java.Lang.IllegalStateException("Fragment already added: " + f.GetType().Name);
            f.ContainerId = containerId;
            if (tag != null) f.Tag = tag;
            f.FragmentManager = this;
            Added.Add(f);
            MoveToState(f, State);
        }

        // A fragment removed by a transaction on the back stack keeps its instance state (it goes back to "created").
        void Remove(Fragment f, bool onBackStack)
        {
            if (Added.Remove(f)) MoveToState(f, onBackStack ? 1 : 0);
        }

        void MoveToState(Fragment f, int target)
        {
            if (f.State < target)
            {
                if (f.State == 0)
                {
                    f.Activity = Host;
                    f.FragmentManager = this;
                    f.OnAttach((Context)Host);
                    // The saved state passed here, and to OnCreateView, OnViewCreated and
                    // OnActivityCreated in CreateView, is always null, so a restored fragment gets
                    // nothing back, unlike Android, which passes the state it saved.
                    f.OnCreate(null);
                    f.State = 1;
                }
                if (f.State == 1 && target >= 2) { CreateView(f); f.State = 2; }
                if (f.State == 2 && target >= 3) { f.OnStart(); f.State = 3; }
                if (f.State == 3 && target >= 4) { f.OnResume(); f.State = 4; }
                f.Children?.SetState(f.State);
                return;
            }
            if (f.State == target) return;
            f.Children?.SetState(target);
            if (f.State == 4) { f.OnPause(); f.State = 3; }
            if (f.State == 3 && target < 3) { f.OnStop(); f.State = 2; }
            if (f.State == 2 && target < 2)
            {
                f.OnDestroyView();
                f.View?.Parent?.RemoveView(f.View);
                f.View = null;
                f.State = 1;
            }
            if (f.State == 1 && target < 1)
            {
                f.OnDestroy();
                f.OnDetach();
                f.Detached();
            }
        }

        void CreateView(Fragment f)
        {
            ViewGroup container = null;
            if (f.ContainerId != 0)
                container = (ParentFragment != null ? ParentFragment.View?.FindViewById(f.ContainerId) : Host.FindViewById(f.ContainerId)) as ViewGroup
                    ?? throw new Java.Lang.IllegalArgumentException("No view found for id 0x" + f.ContainerId.ToString("x") + " (" + ResourceTable.Name(f.ContainerId) + ") for fragment " + f.GetType().Name);
            (f as DialogFragment)?.CreateDialog();
            f.View = f.OnCreateView(LayoutInflater.From(Host), container, null);
            if (f.View != null)
            {
                container?.AddView(f.View);
                f.OnViewCreated(f.View, null);
            }
            f.OnActivityCreated(null);
        }
    }
}
