// Stand-in for Android: RelativeLayout rules (the ones the app uses).
namespace Android.Widget
{
    public enum LayoutRules { Above = 2, AlignParentTop = 10, AlignParentBottom = 12, CenterVertical = 15 }
}
