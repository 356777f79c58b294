// Stand-in for Android: android.util.AttributeSet.
namespace Android.Util
{
    public interface IAttributeSet : Runtime.IJavaObject { }
}
