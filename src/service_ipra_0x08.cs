/*
 * Hosts a service screen fragment that shows alarm and EEPROM status and a relay contact-type
 * switch for a connected device. The constructor stores the activity and parent menu. OnCreateView
 * inflates the page and three reusable info rows. OnActivityCreated and every configuration change
 * go through CheckRotate, which sets the column orientation and rebuilds all four info sections
 * through UpdateLayout. RetainInstance keeps the device data fields alive across configuration
 * changes.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using Android.Runtime;
using Enums;

namespace IXBENEX.Droid
{
    public partial class service_ipra_0x08 : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Static, so every instance of this fragment shares the last activity passed in. The
        /// CreateInfo methods use it as the context for new views.
        /// </summary>
        static MainActivity activity;
        /// <summary>
        /// Parent menu that this fragment asks to read EEPROM (from UpdateStID) and to save it
        /// (from the save icon).
        /// </summary>
        Menu_service_fr parent;
        View rootView;
        LinearLayout parentView;
        LinearLayout LayOut_ll1;
        LinearLayout LayOut_ll2;
        /// <summary>
        /// Device ID bytes set by UpdateStID. Bit 0 of byte 1 drives the alarm confirmation
        /// display.
        /// </summary>
        byte[] StID;
        /// <summary>
        /// Last EEPROM image accepted by UpdateEEPROM, null until then. Byte 3 carries the relay
        /// contact-type bits.
        /// </summary>
        byte[] EEPROM;
        bool isFullHardware;

        public service_ipra_0x08(MainActivity _activity, Menu_service_fr _parent)
        {
            activity = _activity;
            parent = _parent;
            // Also read again in OnActivityCreated and UpdateLayout, so rows are built with the
            // value current at that moment.
            isFullHardware = Menu_service_fr.full_hardware;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Keeps this instance and its StID and EEPROM fields across configuration changes
            // instead of recreating the fragment.
            RetainInstance = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            rootView = inflater.Inflate(Resource.Layout.ipra_service_0x08_layout, container, false);
            // These rows are inflated once per view creation and reused by every CreateInfo call.
            // They are detached from their containers before each re-add.
            infoView1_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_layout, container, false);
            infoView1_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_layout, container, false);
            infoView4_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_type_layout, container, false);

            parentView = new LinearLayout(Activity);
            parentView.AddView(rootView);
            return parentView;
        }
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            // Rows are built here first. CheckRotate then sets the orientation and builds them
            // again for the current screen shape.
            UpdateLayout();
            isFullHardware = Menu_service_fr.full_hardware;
            CheckRotate();
            return;
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            CheckRotate();
        }
        /// <summary>
        /// Проверка параметров поворота в зависимости от горизонтального - вертикального положения экрана
        /// </summary>
        private void CheckRotate()
        {
            // Looked up through the activity on every call, since a configuration change can
            // replace the views. Either may be null, which the checks below allow for.
            LayOut_ll1 = (LinearLayout)Activity.FindViewById(Resource.Id.service_id_0x08_layout_1);
            LayOut_ll2 = (LinearLayout)Activity.FindViewById(Resource.Id.service_id_0x08_layout_2);

            // Landscape means width strictly greater than height: 1920x1080 lays both groups side
            // by side, and a square screen counts as portrait.
            if (MainActivity.DisplayWidth > MainActivity.DisplayHeight)
            {
                if (LayOut_ll1 != null)
                {
                    LayOut_ll1.Orientation = Android.Widget.Orientation.Horizontal;
                }
                if (LayOut_ll2 != null)
                {
                    LayOut_ll2.Orientation = Android.Widget.Orientation.Horizontal;
                }
                // Rows are rebuilt after the orientation change in both branches.
                UpdateLayout();
            }
            else
            {
                if (LayOut_ll1 != null)
                {
                    LayOut_ll1.Orientation = Android.Widget.Orientation.Vertical;
                }
                if (LayOut_ll2 != null)
                {
                    LayOut_ll2.Orientation = Android.Widget.Orientation.Vertical;
                }
                UpdateLayout();
            }
        }
        private void UpdateLayout()
        {
            isFullHardware = Menu_service_fr.full_hardware;
            CreateInfo1();
            CreateInfo2();
            CreateInfo3();
            CreateInfo4();
        }

    }
}
