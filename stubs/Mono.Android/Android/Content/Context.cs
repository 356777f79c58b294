// Stand-in for Android: android.content.Context. Members are virtual so Activity can override them.
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public virtual Resources Resources => null;
        public virtual Resources.Theme Theme => null;
        public virtual AssetManager Assets => Resources?.Assets;
        public virtual string PackageName => "ixbenex.droid";
        public virtual PackageManager PackageManager => PackageManager.Instance;

        public virtual string GetString(int resId) => Resources.GetString(resId);
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Get(name);
        /// <summary>
        /// Ignores the intent, where Android would start an activity.
        /// </summary>
        public virtual void StartActivity(Intent intent) { }
        /// <summary>
        /// Always Granted here, whatever Android's permission state would be.
        /// </summary>
        public virtual Permission CheckSelfPermission(string permission) => Permission.Granted;
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { BroadcastReceiver.Register(this, receiver, filter); return null; }
        public virtual void UnregisterReceiver(BroadcastReceiver receiver) => BroadcastReceiver.Unregister(receiver);
    }
}
