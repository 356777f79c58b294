// Stand-in for Android: marker for objects that live on the Java side.
namespace Android.Runtime
{
    public interface IJavaObject { }
}
