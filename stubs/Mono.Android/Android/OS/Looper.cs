// Stand-in for Android: android.os.Looper. One main looper, run by the host on its main thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Android.OS
{
    public sealed class Looper : Java.Lang.Object
    {
        static Looper main;
        [ThreadStatic] static Looper mine;
        readonly SortedDictionary<(long due, long seq), Action> queue = new SortedDictionary<(long, long), Action>();
        long seq;
        bool quit;
        Thread thread;

        public static Looper MainLooper => main;
        public static Looper MyLooper() => mine;
        /// <summary>
        /// Calling this again replaces the main looper, unlike Android, which throws
        /// IllegalStateException.
        /// </summary>
        public static void PrepareMainLooper() { main = mine = new Looper { thread = Thread.CurrentThread }; }

        public static void Loop()
        {
            // On a thread with no looper this fails with NullReferenceException, where Android
            // throws RuntimeException.
            Looper l = mine;
            while (true)
            {
                Action next;
                lock (l.queue)
                {
                    while (true)
                    {
                        if (l.quit) return;
                        int wait = Timeout.Infinite;
                        if (l.queue.Count > 0)
                        {
                            var first = l.queue.First();
                            wait = (int)Math.Max(0, first.Key.due - Environment.TickCount64);
                            if (wait == 0) { next = first.Value; l.queue.Remove(first.Key); break; }
                        }
                        Monitor.Wait(l.queue, wait);
                    }
                }
                next();
            }
        }

        public void Quit() { lock (queue) { quit = true; Monitor.PulseAll(queue); } }

        internal bool Enqueue(Action action, long delayMillis)
        {
            lock (queue)
            {
                if (quit) return false;
                queue.Add((Environment.TickCount64 + Math.Max(0, delayMillis), seq++), action);
                Monitor.PulseAll(queue);
                return true;
            }
        }

        // Stand-in only: runs action on this looper's thread and waits for it; its exception is rethrown here.
        public void RunAndWait(Action action)
        {
            if (Thread.CurrentThread == thread) { action(); return; }
            Exception error = null;
            using var done = new ManualResetEventSlim();
            if (!Enqueue(() => { try { action(); } catch (Exception e) { error = e; } finally { done.Set(); } }, 0))
                throw new InvalidOperationException("Looper has quit");
            done.Wait();
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }
    }
}
