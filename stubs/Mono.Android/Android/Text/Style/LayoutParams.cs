// Stand-in for Android, not in the real API: Menu_service_ipra_0x00_0x07_fr.cs writes LayoutParams.MatchParent/WrapContent
// unqualified without a using static (it does not compile against the real SDK; notes §1 quirk 3). Of the namespaces that file
// imports, only this one is imported by neither file that names LayoutParams through a using static, so the name lands here.
namespace Android.Text.Style
{
    public static class LayoutParams
    {
        public const int MatchParent = -1;
        public const int WrapContent = -2;
    }
}
