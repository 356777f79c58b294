using Android.Support.V4.App;
using Android.Views;

namespace IXBENEX.Droid
{
    /// <summary>
    /// Окна хранят свои виды в статических полях: при отсоединении окна его вид отвязывается от прежнего контейнера,
    /// чтобы при повторном показе его можно было добавить снова
    /// </summary>
    public static class ChildFragmentCleanup
    {
        public static void OnDetach(Fragment f)
        {
            ViewGroup v = f.View as ViewGroup;
            if (v == null) return;
            (v.Parent as ViewGroup)?.RemoveView(v);
        }
    }

    public enum GetInfo_steps { }

    public enum ChildFragment { }
}
