// Stand-in for Android: android.text.Spanned (text without spans here).
namespace Android.Text
{
    public interface ISpanned : Java.Lang.ICharSequence { }
}
