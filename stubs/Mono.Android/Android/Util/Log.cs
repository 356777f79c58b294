// Stand-in for Android: android.util.Log, written to System.Diagnostics.Debug.
using D = System.Diagnostics.Debug;

namespace Android.Util
{
    public sealed class Log
    {
        /// <summary>
        /// Returns the message length, not Android's count of bytes written.
        /// </summary>
        public static int Debug(string tag, string msg) { D.WriteLine(tag + ": " + msg); return msg?.Length ?? 0; }
        public static int Debug(string tag, string msg, Java.Lang.Throwable tr) => Debug(tag, msg + "\n" + tr);
        public static void Debug(string tag, string format, params object[] args) => Debug(tag, string.Format(format, args));
    }
}
