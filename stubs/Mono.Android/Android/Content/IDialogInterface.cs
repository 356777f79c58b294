// Stand-in for Android: android.content.DialogInterface.
namespace Android.Content
{
    public interface IDialogInterface : Runtime.IJavaObject { }
}
