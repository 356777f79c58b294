// Stand-in for Android: android.support.v4.app.Fragment; its FragmentManager calls the lifecycle methods.
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
    public class Fragment : Java.Lang.Object
    {
        FragmentManager children;
        internal int State, ContainerId;

        public FragmentActivity Activity { get; internal set; }
        public Context Context => Activity;
        public Android.Views.View View { get; internal set; }
        public FragmentManager FragmentManager { get; internal set; }
        public string Tag { get; internal set; }
        public int Id => ContainerId;
        public bool RetainInstance { get; set; }
        public Bundle Arguments { get; set; }
        public bool IsAdded => FragmentManager != null && FragmentManager.Added.Contains(this);
        public bool IsVisible => IsAdded && View?.Window is Window w && Android.App.AndroidHost.Windows.Contains(w) && View.Visibility == ViewStates.Visible;
        public Resources Resources => (Activity ?? throw new Java.Lang.IllegalStateException("Fragment " + GetType().Name + " not attached to Activity")).Resources;

        public FragmentManager ChildFragmentManager =>
            children ??= new FragmentManagerImpl(Activity ?? throw new Java.Lang.IllegalStateException("Fragment " + GetType().Name + " not attached to Activity"), this) { State = State };

        internal FragmentManager Children => children;

        public string GetString(int resId) => Resources.GetString(resId);
        public virtual void StartActivity(Intent intent) => (Activity ?? throw new Java.Lang.IllegalStateException("Fragment " + GetType().Name + " not attached to Activity")).StartActivity(intent);

        public virtual void OnAttach(Context context)
        {
            if (context is Android.App.Activity activity) OnAttach(activity);
        }

        public virtual void OnAttach(Android.App.Activity activity) { }
        /// <summary>
        /// These bases do nothing, and an override that skips the base call goes unnoticed, unlike
        /// Android, which throws SuperNotCalledException for most lifecycle callbacks, such as
        /// OnCreate, OnStart and OnDestroy.
        /// </summary>
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(Android.Views.View view, Bundle savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnConfigurationChanged(Configuration newConfig) { }

        // Fully removed: as Android's initState, the fragment forgets its activity, manager, tag and container.
        internal void Detached()
        {
            State = 0;
            Activity = null;
            FragmentManager = null;
            Tag = null;
            ContainerId = 0;
            children = null;
        }
    }
}
