// Stand-in for Android: java.lang.Thread; Start runs Run on a new background thread.
namespace Java.Lang
{
    public class Thread : Object, IRunnable
    {
        public virtual void Run() { }
        public virtual void Start() => new System.Threading.Thread(Run) { IsBackground = true }.Start();
        public static void Sleep(long millis) => System.Threading.Thread.Sleep((int)millis);
    }
}
