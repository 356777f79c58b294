// Stand-in for Android: ViewGroup focusability values.
namespace Android.Views
{
    public enum DescendantFocusability { BeforeDescendants = 131072, BlockDescendants = 393216 }
}
