// Stand-in for Android: android.content.SharedPreferences.
namespace Android.Content
{
    public interface ISharedPreferences : Runtime.IJavaObject
    {
        bool GetBoolean(string key, bool defValue);
        int GetInt(string key, int defValue);
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }
}
