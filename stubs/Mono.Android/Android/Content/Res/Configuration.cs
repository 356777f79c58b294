// Stand-in for Android: android.content.res.Configuration (only passed to OnConfigurationChanged). No Orientation enum here: see the notes, §1 quirk 4.
namespace Android.Content.Res
{
    public sealed class Configuration : Java.Lang.Object { }
}
