// Stand-in for Android: android.os.Message.
namespace Android.OS
{
    public sealed class Message : Java.Lang.Object
    {
        Bundle data;
        public Handler Target { get; set; }
        public int What { get; set; }
        public int Arg1 { get; set; }
        public int Arg2 { get; set; }
        public Java.Lang.Object Obj { get; set; }
        public Bundle Data { get => data ??= new Bundle(); set => data = value; }
        public void SendToTarget() => Target.SendMessage(this);
    }
}
