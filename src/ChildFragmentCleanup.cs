using Android.Support.V4.App;

namespace IXBENEX.Droid
{
    /// <summary>
    /// Очистка после отсоединения окна (OnDetach). К этому моменту вид окна уже снят (OnDestroyView),
    /// дочерних окон у экранов нет: очищать нечего
    /// </summary>
    public static class ChildFragmentCleanup
    {
        /// <summary>
        /// Does nothing, so calling it at any point of detaching has no side effects.
        /// </summary>
        public static void OnDetach(Fragment f)
        {
        }
    }

    public enum GetInfo_steps { }

    public enum ChildFragment { }
}
