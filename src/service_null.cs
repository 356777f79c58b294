/*
 * Provides two placeholder fragments for a device screen: one shown while a device's reply is
 * awaited, and one for a device of unknown type. Each fragment builds its whole view in code as a
 * single TextView with fixed text, sized in sp from MainActivity.TextSize. Neither uses the
 * inflater or the container.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;

namespace IXBENEX.Droid
{
    /// <summary>
    /// Окно до определения типа устройства
    /// </summary>
    public class service_null : Fragment
    {
        /// <summary>
        /// Static, so every instance builds its TextView on the activity passed to the most
        /// recently constructed instance of this class.
        /// </summary>
        private static MainActivity activity;

        public service_null(MainActivity _activity)
        {
            activity = _activity;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            TextView txt = new TextView(activity) { Text = "Ожидание ответа устройства..." };
            txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            return txt;
        }
    }

    /// <summary>
    /// Окно устройства неизвестного типа: настроек нет
    /// </summary>
    public class service_unknown : Fragment
    {
        /// <summary>
        /// Also static, so the activity passed to the latest service_unknown is the one every
        /// instance uses as its context.
        /// </summary>
        private static MainActivity activity;
        private Menu_service_fr parent;

        public service_unknown(MainActivity _activity, Menu_service_fr _parent)
        {
            activity = _activity;
            parent = _parent;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            TextView txt = new TextView(activity) { Text = "Неизвестное устройство" };
            txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            return txt;
        }
    }
}
