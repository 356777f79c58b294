// Stand-in for Android: mode for GetSharedPreferences.
namespace Android.Content
{
    public enum FileCreationMode { Private = 0 }
}
