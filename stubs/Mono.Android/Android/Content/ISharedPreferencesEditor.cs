// Stand-in for Android: android.content.SharedPreferences.Editor.
namespace Android.Content
{
    public interface ISharedPreferencesEditor : Runtime.IJavaObject
    {
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutString(string key, string value);
        bool Commit();
        void Apply();
    }
}
