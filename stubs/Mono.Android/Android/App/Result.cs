// Stand-in for Android: activity result codes.
namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1 }
}
