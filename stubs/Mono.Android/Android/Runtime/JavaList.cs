// Stand-in for Android: Android.Runtime.JavaList<T>, here a plain in-memory list.
namespace Android.Runtime
{
    public class JavaList<T> : System.Collections.ObjectModel.Collection<T> { }
}
