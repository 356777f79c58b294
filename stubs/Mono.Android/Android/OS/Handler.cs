// Stand-in for Android: android.os.Handler, posting to the looper of the thread that made it.
using System;

namespace Android.OS
{
    public class Handler : Java.Lang.Object
    {
        readonly Looper looper;

        /// <summary>
        /// A thread with no looper gets the main looper here, unlike Android, where this
        /// constructor throws RuntimeException on such a thread.
        /// </summary>
        public Handler() : this(Looper.MyLooper() ?? Looper.MainLooper) { }
        public Handler(Looper looper) { this.looper = looper ?? throw new Java.Lang.RuntimeException("Can't create handler inside thread that has not called Looper.prepare()"); }

        public Looper Looper => looper;
        public virtual void HandleMessage(Message msg) { }

        public bool Post(Action action) => looper.Enqueue(action, 0);
        public bool PostDelayed(Action action, long delayMillis) => looper.Enqueue(action, delayMillis);
        public bool SendMessage(Message msg) => looper.Enqueue(() => HandleMessage(msg), 0);

        public Message ObtainMessage(int what) => new Message { Target = this, What = what };
        public Message ObtainMessage(int what, int arg1, int arg2) => new Message { Target = this, What = what, Arg1 = arg1, Arg2 = arg2 };
        public Message ObtainMessage(int what, int arg1, int arg2, Java.Lang.Object obj) => new Message { Target = this, What = what, Arg1 = arg1, Arg2 = arg2, Obj = obj };
    }
}
