// Stand-in for Android: android.content.BroadcastReceiver; broadcasts reach registered receivers on the main looper.
using System.Collections.Generic;
using Android.OS;

namespace Android.Content
{
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        static readonly List<(Context context, BroadcastReceiver receiver, IntentFilter filter)> registered = new List<(Context, BroadcastReceiver, IntentFilter)>();

        public abstract void OnReceive(Context context, Intent intent);

        internal static void Register(Context context, BroadcastReceiver receiver, IntentFilter filter) { lock (registered) registered.Add((context, receiver, filter)); }
        /// <summary>
        /// Unregistering a receiver that is not registered does nothing here, unlike Android, which
        /// throws IllegalArgumentException.
        /// </summary>
        internal static void Unregister(BroadcastReceiver receiver) { lock (registered) registered.RemoveAll(r => r.receiver == receiver); }

        internal static void Send(Intent intent)
        {
            lock (registered)
                foreach (var r in registered.FindAll(r => r.filter.Action == intent.Action))
                    Looper.MainLooper?.Enqueue(() => { lock (registered) if (!registered.Contains(r)) return; r.receiver.OnReceive(r.context, intent); }, 0);
        }
    }
}
