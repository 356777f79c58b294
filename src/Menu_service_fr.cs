/*
 * Runs a device service screen with three parts: a top panel of live readings, a bottom row of
 * action buttons chosen by the device's button mask, and a child settings fragment chosen by the
 * device's fragment type. The host calls UpdateINFO with an address and an info bit mask. That
 * call refreshes the cached EEPROM and StID from the Port, recomputes the error word, passes the
 * data to the active child through StartUpdateINFO, swaps the child when the type changes, and
 * redraws both panels. Most state is static: the Port, the address, the caches, the child
 * instances and the open dialogs. Static helpers called from children and dialogs, such as
 * GetEEPROM, SetDialogResult and SetDialogNumberResult, therefore act on whatever the last
 * instance stored. The child fields stay null until SetFragments runs inside OnCreateView.
 */
using System;

using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.App;
using Android.Graphics;
using Android.Util;

namespace IXBENEX.Droid
{
    /// <summary>
    /// Support-library fragment that owns the service screen. OnCreate sets RetainInstance, so the
    /// same object survives activity recreation, while its views are rebuilt each time.
    /// </summary>
    public class Menu_service_fr : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Port used for every device read and command in this class. It is static so that the
        /// static helpers below, which children and dialogs call, can reach it.
        /// </summary>
        private static WelleMex.Port service;
        /// <summary>
        /// Host activity, kept static for the same reason as the Port. It is used for messages,
        /// colours, display sizing and the raw_data flag.
        /// </summary>
        private static MainActivity activity;
        /// <summary>
        /// Address of the device on show, 0 until UpdateINFO with bit 5 or SetAddress changes it.
        /// Almost every Port query here passes this value.
        /// </summary>
        private static byte address;

        private View rootView;
        private LinearLayout parentView;
        /// <summary>
        /// Transaction field shared by StartFragment and SetFragments. The dialog openers use their
        /// own local transaction instead.
        /// </summary>
        private Android.Support.V4.App.FragmentTransaction f_trans;

        /// <summary>
        /// Type of the child currently placed in LaySettings_ll. StartFragment compares it with the
        /// device's type to avoid needless replacement, and GetEEPROM and SetDialogResult dispatch
        /// on it.
        /// </summary>
        private static Enums.Fragment_Type f_active;
        /// <summary>
        /// Cached StID of the current device; null means it has not been read yet. UpdateINFO fills
        /// it only when info bit 1 is set.
        /// </summary>
        private byte[] StID;
        /// <summary>
        /// Cached EEPROM image; null means it has not been read. While it stays null, each
        /// StartUpdateINFO pass (except for the unknown type) queues Update_EEPROM_Data.
        /// </summary>
        private static byte[] EEPROM;
        /// <summary>
        /// Last value returned by a child's UpdateEEPROM. While it is nonzero, StartUpdateINFO
        /// forces bit 0, so the child keeps receiving the EEPROM until it returns 0.
        /// </summary>
        private static int eeprom_updated = 0;
        /// <summary>
        /// Main error word of the device. It is read only when both EEPROM and StID are cached and
        /// is 0 otherwise. UpdateBottomInfo tests bit 1 (0x0002) of it for the ISO row.
        /// </summary>
        private static int error;
        /// <summary>
        /// Limits EEPROM re-reads: after a read on a bit-0 pass, the next non-bit-5 call skips the
        /// read, forces bit 0 and resets this counter to 0.
        /// </summary>
        private static int count_repeat;
        /// <summary>
        /// Result of Port.IsFullHardware, refreshed in the constructor, in StartUpdateInfo and in
        /// StartFragment whenever the child changes.
        /// </summary>
        public static bool full_hardware = false;
        /// <summary>
        /// Time of the last short click on the Reset button, used to throttle the hint message in
        /// RESET_btn_Click.
        /// </summary>
        private static DateTime dual_click = DateTime.UtcNow;

        /// <summary>
        /// Top panel views, looked up from the activity layout by CreateInfoTop and filled by
        /// UpdateTopInfo.
        /// </summary>
        private LinearLayout LayTop_ll;
        private LinearLayout TopOpen_1_ll;
        private TextView Line_tv;
        private TextView Priznak_tv;
        private TextView Status_tv;
        private TextView R_tv;

        /// <summary>
        /// Container for the button rows. CreateInfoBottom empties and refills it each time it
        /// runs.
        /// </summary>
        private static LinearLayout LayBottom_ll;
        /// <summary>
        /// Each of the six rows is inflated from the same item layout in OnCreateView. The matching
        /// _btn, _led and _txt fields are views found inside it by CreateInfoBottom.
        /// </summary>
        private LinearLayout ADDRESS;
        /// <summary>
        /// Static so that the static SetDialogNumberResult can disable the Address button after it
        /// queues an address write.
        /// </summary>
        private static RelativeLayout ADDRESS_btn;
        private LinearLayout ADDRESS_led;
        private TextView ADDRESS_txt;
        private LinearLayout ISO;
        private RelativeLayout ISO_btn;
        private TextView ISO_txt;
        private LinearLayout ISO_led;
        private LinearLayout LED;
        private RelativeLayout LED_btn;
        private LinearLayout LED_led;
        private TextView LED_txt;
        private LinearLayout RELE;
        private RelativeLayout RELE_btn;
        private LinearLayout RELE_led;
        private TextView RELE_txt;
        private LinearLayout ALERT;
        private RelativeLayout ALERT_btn;
        private LinearLayout ALERT_led;
        private TextView ALERT_txt;
        private LinearLayout RESET;
        private RelativeLayout RESET_btn;
        private LinearLayout RESET_led;
        private TextView RESET_txt;

        /// <summary>
        /// Placeholder child shown when no device type is known. It is the only child kept in an
        /// instance field rather than a static one.
        /// </summary>
        private service_null frame_service_null;
        /// <summary>
        /// One instance per fragment type, created by SetFragments. ChooseServiceFragment hands
        /// these same objects back, so each child keeps its state when the screen switches away and
        /// back.
        /// </summary>
        private static service_bka_0x00_0x0c frame_service_bka_0x00_0x0C;
        private static service_bka_0x0D_0x0E frame_service_bka_0x0D_0x0E;
        private static service_bpkpa_0x0x frame_service_bpkpa_0x0x;
        private static service_bsa_0x00_0x0A frame_service_bsa_0x00_0x0A;
        private static service_bsa_0x0B frame_service_bsa_0x0B;
        private static service_bsa_0x0C_0x0D frame_service_bsa_0x0C_0x0D;
        private static Service_ipdota_0x00_0x01 frame_service_ipdota_0x00_0x01;
        private static Service_ipdota_0x02_0x07 frame_service_ipdota_0x02_0x07;
        private static Service_ipdota_0x08 frame_service_ipdota_0x08;
        private static Service_ipdota_0x09_0x0A frame_service_ipdota_0x09_0x0A;
        private static service_ipgta_0x00_0x01 frame_service_ipgta_0x00_0x01;
        private static Service_ippa_0x00_0x04 frame_service_ippa_0x00_0x04;
        private static Service_ippa_0x05 frame_service_ippa_0x05;
        private static Service_ippa_0x06 frame_service_ippa_0x06;
        private static Service_ippa_0x07_0x08 frame_service_ippa_0x07_0x08;
        private static service_ipra_0x00_0x07 frame_service_ipra_0x00_0x07;
        private static service_ipra_0x08 frame_service_ipra_0x08;
        private static service_ipra_0x09_0x0A frame_service_ipra_0x09_0x0A;
        private static service_iptma_0x00_0x03 frame_service_iptma_0x00_0x03;
        private static service_iptma_0x04_0x0X frame_service_iptma_0x04_0x0x;
        private static service_iptmda_0x00_0x02 frame_service_iptmda_0x00_0x02;
        private static service_iptmda_0x03_0x07 frame_service_iptmda_0x03_0x07;
        private static Service_iptmda_0x08_0x09 frame_service_iptmda_0x08_0x09;
        private static service_unknown frame_service_unknown;

        /// <summary>
        /// Button states start as WAIT. A click handler sends a command only from ON or OFF and
        /// then returns to WAIT, so a second tap before the next UpdateBottomInfo sends nothing.
        /// </summary>
        private Enums.ButtonState ISO_state = Enums.ButtonState.WAIT;
        private Enums.ButtonState LED_state = Enums.ButtonState.WAIT;
        private Enums.ButtonState RELE_state = Enums.ButtonState.WAIT;
        private Enums.ButtonState ALERT_state = Enums.ButtonState.WAIT;

        /// <summary>
        /// Stores the Port and activity in static fields and resets the address to 0; any earlier
        /// instance shares these values.
        /// </summary>
        public Menu_service_fr(WelleMex.Port _service, MainActivity _activity)
        {
            service = _service;
            activity = _activity;
            address = 0;

            // Read here so full_hardware is valid even before the first StartUpdateInfo.
            full_hardware = service.IsFullHardware();
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Log.Debug("Service: ", "OnCreate");

            // Keeps this fragment object, and the child instances it created, across configuration
            // changes instead of building a new one.
            RetainInstance = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Log.Debug("Service: ", "OnCreateView");

            // Inflated without attaching (false) because it is added to parentView by hand below.
            rootView = inflater.Inflate(Resource.Layout.menu_service, container, false);

            // The six rows are inflated but not attached. CreateInfoBottom adds only those whose
            // bit is set in the device's button mask.
            ADDRESS = (LinearLayout)inflater.Inflate(Resource.Layout.menu_service_item_selectable, container, false);
            ISO = (LinearLayout)inflater.Inflate(Resource.Layout.menu_service_item_selectable, container, false);
            LED = (LinearLayout)inflater.Inflate(Resource.Layout.menu_service_item_selectable, container, false);
            RELE = (LinearLayout)inflater.Inflate(Resource.Layout.menu_service_item_selectable, container, false);
            ALERT = (LinearLayout)inflater.Inflate(Resource.Layout.menu_service_item_selectable, container, false);
            RESET = (LinearLayout)inflater.Inflate(Resource.Layout.menu_service_item_selectable, container, false);

            // Plain wrapper returned as the fragment view, with the inflated layout as its only
            // child.
            parentView = new LinearLayout(Activity);
            parentView.AddView(rootView);

            // Creates the child fragments and places the null child. This must happen before any
            // UpdateINFO or dialog result reaches the static child fields.
            SetFragments();

            return parentView;
        }

        public override void OnSaveInstanceState(Bundle outState)
        { 
            base.OnSaveInstanceState(outState);
            Log.Debug("Service: ", "OnSaveInstanceState");
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            // OnCreateView has already set f_active to FRAGMENT_NULL through SetFragments, so the
            // StartUpdateINFO call inside StartUpdateInfo returns at once. The caches are cleared
            // after it, so the next UpdateINFO reads fresh data.
            StartUpdateInfo();
            StID = null;
            EEPROM = null;
            my_seek_dialog = null;

            // Clearing the infection values to -1 makes the Reset row show "..." with the off LED
            // until SetInfection supplies a code.
            activity.raw_data = false;
            infection_code = -1;
            infection_src = -1;

            // Display size is recomputed here and again on every configuration change below.
            activity.UpdateDisplaySize();
        }

        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            activity.UpdateDisplaySize();
            Log.Debug("Service: ", "OnConfigurationChanged");
        }

        public override void OnDetach()
        {
            base.OnDetach();

            ChildFragmentCleanup.OnDetach(this);
            Log.Debug("Service: ", "OnDetach");
        }

        /// <summary>
        /// Resets the error word and repeat counter, builds both panels, starts the Port's service
        /// loop, and then toggles the top panel once through HideMenu.
        /// </summary>
        public void StartUpdateInfo()
        {
            error = 0;
            count_repeat = 0;

            CreateInfoTop();
            CreateInfoBottom();

            full_hardware = service.IsFullHardware();

            // Runs StartService on a thread-pool task so the UI thread is not blocked, passing the
            // current address and the line selected in MainActivity.
            System.Threading.Tasks.Task.Factory.StartNew(() => { service.StartService(address, (byte)MainActivity.used_line); });

            // CreateInfoTop has just made the top panel visible, so this toggle hides it and sets
            // activity.raw_data to false.
            HideMenu();
        }

        /// <summary>
        /// Handles one refresh from the service loop. If info bit 5 is set, it places the child for
        /// the type, adopts the new address and drops the caches. Otherwise it refreshes the caches
        /// and views. Example: info=0x03 with count_repeat=0 reads the EEPROM (count_repeat becomes
        /// 1) and the StID, then passes both on. A following info=0x02 skips the read, forces bit
        /// 0, resets the counter and resends the cached EEPROM.
        /// </summary>
        public void UpdateINFO(byte _adr, int info)
        {
            if ((info & (1 << 5)) != 0)
            {
                // StartFragment runs while address still holds the previous value; the new one is
                // stored only after it.
                StartFragment();

                address = _adr;
                // Dropping both caches makes the next passes re-read them for the new device, and
                // keeps the error word at 0 until both arrive.
                EEPROM = null;
                StID = null;
                count_repeat = 0;
            }
            else
            {
                // A repeat pass reuses the EEPROM read on the previous pass instead of reading it
                // again.
                if (count_repeat >= 1)
                {
                    info |= 0x01;
                    count_repeat = 0;
                }
                else
                {
                    if ((info & 0x01) != 0)
                    {
                        EEPROM = service.GetEEPROM(address);
                        count_repeat++;
                    }
                }

                // StID is read only when bit 1 asks for it; otherwise the cached array is kept.
                if ((info & (1 << 1)) != 0) StID = service.GetStID(address);

                // The error word is fetched only when both caches are present; otherwise it is 0,
                // so the ISO row reads as having no error bit.
                if (EEPROM != null && StID != null)
                    error = service.GetDeviceMainErrors(address);
                else
                    error = 0;

                // Passes the data to the child before StartFragment. StartFragment does nothing
                // unless the device's fragment type differs from f_active.
                StartUpdateINFO(info);

                StartFragment();

                // Redrawn on every non-bit-5 pass, using the Port's current values for this
                // address.
                UpdateTopInfo();
                UpdateBottomInfo();
            }
        }

        /// <summary>
        /// Changes the target address without clearing the EEPROM or StID caches.
        /// </summary>
        public void SetAddress(byte _adr)
        {
            address = _adr;
        }

        /// <summary>
        /// Looks the views up in the activity's layout rather than in rootView. If LayTop_ll is
        /// missing it returns early and leaves the other top fields null.
        /// </summary>
        private void CreateInfoTop()
        {
            LayTop_ll = (LinearLayout)Activity.FindViewById(Resource.Id.LayTop_ll);
            if (LayTop_ll == null) return;

            TopOpen_1_ll = (LinearLayout)Activity.FindViewById(Resource.Id.TopOpen_1_ll);

            LayTop_ll.Visibility = ViewStates.Visible;

            // Tapping either the panel or its first inner row toggles the top panel through
            // HideMenu.
            TopOpen_1_ll.Click += (a, b) => HideMenu();
            LayTop_ll.Click += (a, b) => HideMenu();

            Line_tv = (TextView)Activity.FindViewById(Resource.Id.Line_tv);
            Priznak_tv = (TextView)Activity.FindViewById(Resource.Id.Priznak_tv);
            Status_tv = (TextView)Activity.FindViewById(Resource.Id.Status_tv);
            R_tv = (TextView)Activity.FindViewById(Resource.Id.R_tv);

            // All four readings use the shared MainActivity.TextSize, in dip.
            Line_tv.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            Priznak_tv.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            Status_tv.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            R_tv.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
        }

        /// <summary>
        /// Toggles the top panel and activity.raw_data together: visible goes with raw_data true,
        /// gone goes with raw_data false.
        /// </summary>
        private void HideMenu()
        {
            if (LayTop_ll.Visibility != ViewStates.Gone)
            {
                activity.raw_data = false;
                LayTop_ll.Visibility = ViewStates.Gone;
            }
            else
            {
                activity.raw_data = true;
                LayTop_ll.Visibility = ViewStates.Visible;
            }

            // Info 1 sets only bit 0, so the active child receives the cached EEPROM again without
            // a StID update.
            StartUpdateINFO(1);
        }

        

        /// <summary>
        /// Shows the first three values from GetDeviceReqRound, each rounded to one decimal (for
        /// example 12.34 becomes "12.3"). The array must hold at least three entries.
        /// </summary>
        private void UpdateTopInfo()
        {
            double[] req =service.GetDeviceReqRound(address, false, false);
           
            Line_tv.SetText(Math.Round(req[0], 1).ToString(), TextView.BufferType.Normal);
            Priznak_tv.SetText(Math.Round(req[1], 1).ToString(), TextView.BufferType.Normal);
            Status_tv.SetText(Math.Round(req[2], 1).ToString(), TextView.BufferType.Normal);
            
            // GetR is called with 2, and its result is shown as it is, without rounding.
            R_tv.SetText(service.GetR(2).ToString(), TextView.BufferType.Normal);
        }

        /// <summary>
        /// Rebuilds the button row from the button mask in a fixed order: Address (8), LED (2), ISO
        /// (1), Relay (4), Alert (16), Reset (32). Each row starts with the wait text and the off
        /// LED. Example: a mask of 0x0B (8+2+1) gives Address, LED and ISO, in that order.
        /// </summary>
        public void CreateInfoBottom()
        {
            LayBottom_ll = (LinearLayout)Activity.FindViewById(Resource.Id.LayBottom_ll);

            if (LayBottom_ll != null)
            {
                // The reused rows must be detached first, because Android refuses to add a view
                // that still has a parent.
                LayBottom_ll.RemoveAllViews();

                while (LayBottom_ll.ChildCount != 0) { };
            }
            else return;
            
            // Mask read once per rebuild; UpdateBottomInfo reads it again and applies the same bit
            // tests.
            int btn_state = service.GetDeviceButtons(address);

            if (ADDRESS != null && (btn_state & 8) != 0)
            {
                ADDRESS_btn = (RelativeLayout)ADDRESS.FindViewById(Resource.Id.btn);
                ADDRESS_btn.SetBackgroundResource(Resource.Drawable.btn_menu_active);

                ((ImageView)ADDRESS.FindViewById(Resource.Id.imageView_btn)).SetImageDrawable(MainActivity.my_drawable.GetEdit());
                ((TextView)ADDRESS.FindViewById(Resource.Id.btn_name)).SetText(Enums.StringNames.Address_full, TextView.BufferType.Normal);
                ((TextView)ADDRESS.FindViewById(Resource.Id.btn_name)).SetTextSize(ComplexUnitType.Dip, MainActivity.TextSizeFixed - 4);
                ADDRESS_txt = (TextView)ADDRESS.FindViewById(Resource.Id.state);
                ADDRESS_txt.SetText(Enums.StringNames.wait, TextView.BufferType.Normal);
                ADDRESS_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSizeFixed - 1);
                ADDRESS_led = (LinearLayout)ADDRESS.FindViewById(Resource.Id.led);
                ADDRESS_led.SetBackgroundResource(Resource.Drawable.led_menu_off);
                // The Address button starts clickable here. UpdateBottomInfo clears this for BSA_V
                // devices, and SetDialogNumberResult clears it after an address write.
                ADDRESS_btn.Clickable = true;
                // Removing the handler before adding it leaves exactly one subscription, even
                // though the same row view is rebuilt many times.
                ADDRESS_btn.Click -= ADDRESS_btn_Click;
                ADDRESS_btn.Click += ADDRESS_btn_Click;
                
                LayBottom_ll.AddView(ADDRESS);
            }

            // LED row, shown when mask bit 2 is set.
            if (LED != null && (btn_state & 2) != 0)
            {
                LED_btn = (RelativeLayout)LED.FindViewById(Resource.Id.btn);
                LED_btn.SetBackgroundResource(Resource.Drawable.btn_menu_active);
                
                ((ImageView)LED.FindViewById(Resource.Id.imageView_btn)).SetImageDrawable(MainActivity.my_drawable.GetLED());
                ((TextView)LED.FindViewById(Resource.Id.btn_name)).SetText(Enums.StringNames.Indicator, TextView.BufferType.Normal);
                ((TextView)LED.FindViewById(Resource.Id.btn_name)).SetTextSize(ComplexUnitType.Dip, MainActivity.TextSizeFixed - 4);
                LED_txt = (TextView)LED.FindViewById(Resource.Id.state);
                LED_txt.SetText(Enums.StringNames.wait, TextView.BufferType.Normal);
                LED_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSizeFixed - 1);
                LED_led = (LinearLayout)LED.FindViewById(Resource.Id.led);
                LED_led.SetBackgroundResource(Resource.Drawable.led_menu_off);
                
                LED_btn.Click -= LED_btn_Click;
                LED_btn.Click += LED_btn_Click;
                
                LayBottom_ll.AddView(LED);
            }

            // ISO row, shown when mask bit 1 is set. Its icon comes from GetISO(false).
            if (ISO != null && (btn_state & 1) != 0)
            {
                ISO_btn = (RelativeLayout)ISO.FindViewById(Resource.Id.btn);
                ISO_btn.SetBackgroundResource(Resource.Drawable.btn_menu_active);
                
                ((ImageView)ISO.FindViewById(Resource.Id.imageView_btn)).SetImageDrawable(MainActivity.my_drawable.GetISO(false));
                ((TextView)ISO.FindViewById(Resource.Id.btn_name)).SetText(Enums.StringNames.ISO, TextView.BufferType.Normal);
                ((TextView)ISO.FindViewById(Resource.Id.btn_name)).SetTextSize(ComplexUnitType.Dip, MainActivity.TextSizeFixed - 4);
                ISO_txt = (TextView)ISO.FindViewById(Resource.Id.state);
                ISO_txt.SetText(Enums.StringNames.wait, TextView.BufferType.Normal);
                ISO_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSizeFixed - 1);
                ISO_led = (LinearLayout)ISO.FindViewById(Resource.Id.led);
                ISO_led.SetBackgroundResource(Resource.Drawable.led_menu_off);
                
                ISO_btn.Click -= ISO_btn_Click;
                ISO_btn.Click += ISO_btn_Click;
                
                LayBottom_ll.AddView(ISO);
            }

            // Relay row, shown when mask bit 4 is set.
            if (RELE != null && (btn_state & 4) != 0)
            {
                RELE_btn = (RelativeLayout)RELE.FindViewById(Resource.Id.btn);
                RELE_btn.SetBackgroundResource(Resource.Drawable.btn_menu_active);
                
                ((ImageView)RELE.FindViewById(Resource.Id.imageView_btn)).SetImageDrawable(MainActivity.my_drawable.GetRele());
                ((TextView)RELE.FindViewById(Resource.Id.btn_name)).SetText(Enums.StringNames.Rele, TextView.BufferType.Normal);
                ((TextView)RELE.FindViewById(Resource.Id.btn_name)).SetTextSize(ComplexUnitType.Dip, MainActivity.TextSizeFixed - 4);
                RELE_txt = (TextView)RELE.FindViewById(Resource.Id.state);
                RELE_txt.SetText(Enums.StringNames.wait, TextView.BufferType.Normal);
                RELE_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSizeFixed - 1);
                RELE_led = (LinearLayout)RELE.FindViewById(Resource.Id.led);
                RELE_led.SetBackgroundResource(Resource.Drawable.led_menu_off);
                
                RELE_btn.Click -= RELE_btn_Click;
                RELE_btn.Click += RELE_btn_Click;
                
                LayBottom_ll.AddView(RELE);
            }

            // Alert row, shown when mask bit 16 is set. It uses the same icon as the Relay row.
            if (ALERT != null && (btn_state & 16) != 0)
            {
                ALERT_btn = (RelativeLayout)ALERT.FindViewById(Resource.Id.btn);
                ALERT_btn.SetBackgroundResource(Resource.Drawable.btn_menu_active);
                
                ((ImageView)ALERT.FindViewById(Resource.Id.imageView_btn)).SetImageDrawable(MainActivity.my_drawable.GetRele());
                ((TextView)ALERT.FindViewById(Resource.Id.btn_name)).SetText(Enums.StringNames.Notification, TextView.BufferType.Normal);
                ((TextView)ALERT.FindViewById(Resource.Id.btn_name)).SetTextSize(ComplexUnitType.Dip, MainActivity.TextSizeFixed - 4);
                ALERT_txt = (TextView)ALERT.FindViewById(Resource.Id.state);
                ALERT_txt.SetText(Enums.StringNames.wait, TextView.BufferType.Normal);
                ALERT_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSizeFixed - 1);
                ALERT_led = (LinearLayout)ALERT.FindViewById(Resource.Id.led);
                ALERT_led.SetBackgroundResource(Resource.Drawable.led_menu_off);
                
                ALERT_btn.Click -= ALERT_btn_Click;
                ALERT_btn.Click += ALERT_btn_Click;

                LayBottom_ll.AddView(ALERT);
            }

            // Reset row, shown when mask bit 32 is set. It is the only row with both a short-click
            // and a long-click handler.
            if (RESET != null && (btn_state & 32) != 0)
            {
                RESET_btn = (RelativeLayout)RESET.FindViewById(Resource.Id.btn);
                RESET_btn.SetBackgroundResource(Resource.Drawable.btn_menu_active);
                
                ((ImageView)RESET.FindViewById(Resource.Id.imageView_btn)).SetImageDrawable(MainActivity.my_drawable.GetReset());
                ((TextView)RESET.FindViewById(Resource.Id.btn_name)).Text = Enums.StringNames.Reset;
                ((TextView)RESET.FindViewById(Resource.Id.btn_name)).SetTextSize(ComplexUnitType.Dip, MainActivity.TextSizeFixed - 4);
                RESET_txt = (TextView)RESET.FindViewById(Resource.Id.state);
                RESET_txt.Text = Enums.StringNames.wait;
                RESET_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSizeFixed - 1);
                RESET_led = (LinearLayout)RESET.FindViewById(Resource.Id.led);
                RESET_led.SetBackgroundResource(Resource.Drawable.led_menu_off);

                RESET_btn.Click -= RESET_btn_Click;
                RESET_btn.Click += RESET_btn_Click;

                RESET_btn.LongClick -= RESET_btn_LongClick;
                RESET_btn.LongClick += RESET_btn_LongClick;

                LayBottom_ll.AddView(RESET);
            }
        }

        /// <summary>
        /// Does nothing while a number dialog is open or the button is not clickable. Otherwise it
        /// removes any fragment tagged "dialog", puts the transaction on the back stack and shows a
        /// numeric dialog for 0..127, starting at the current address.
        /// </summary>
        private void ADDRESS_btn_Click(object sender, EventArgs e)
        {
            if (my_number_dialog != null || !ADDRESS_btn.Clickable) return;

            Android.Support.V4.App.FragmentTransaction f_trans;

            f_trans = base.FragmentManager.BeginTransaction();
            Android.Support.V4.App.Fragment prev = base.FragmentManager.FindFragmentByTag("dialog");
            if (prev != null) f_trans.Remove(prev);
            f_trans.AddToBackStack(null);

            // For the null and unknown fragment types the last flag is passed as false, and the
            // Port is not asked for it.
            if ((byte)service.GetFragmentType(address) != (byte)Enums.Fragment_Type.FRAGMENT_NULL &&
                service.GetFragmentType(address) != Enums.Fragment_Type.FRAGMENT_UNKNOWN)
                my_number_dialog = new NumericDialogKeys(activity, Resource.Style.alert_dialog, 0, 127, address, service.GetUnAddresSupport(address));
            else my_number_dialog = new NumericDialogKeys(activity, Resource.Style.alert_dialog, 0, 127, address, false);
            // my_number_dialog stays set, which blocks further opens, until SetDialogNumberResult
            // clears it.
            my_number_dialog.Show(f_trans, "dialog");
        }

        /// <summary>
        /// Asks for the opposite of the LED state last shown. From WAIT it sends nothing; either
        /// way the row shows the wait text until the next UpdateBottomInfo.
        /// </summary>
        private void LED_btn_Click(object sender, EventArgs e)
        {
            if (LED_state == Enums.ButtonState.ON) service.SetLEDstate(false);
            else if (LED_state == Enums.ButtonState.OFF) service.SetLEDstate(true);
            LED_state = Enums.ButtonState.WAIT;
            LED_txt.SetText(Enums.StringNames.wait, TextView.BufferType.Normal);
        }

        /// <summary>
        /// ISO command codes: 4 when the row shows OFF, 8 when it shows ON.
        /// </summary>
        private void ISO_btn_Click(object sender, EventArgs e)
        {
            if (ISO_state == Enums.ButtonState.OFF) service.Set_State_Rele_ISO(4);
            else if (ISO_state == Enums.ButtonState.ON) service.Set_State_Rele_ISO(8);
            ISO_state = Enums.ButtonState.WAIT;
            ISO_txt.SetText(Enums.StringNames.wait, TextView.BufferType.Normal);
        }

        /// <summary>
        /// Relay command codes: 1 when the row shows OFF, 2 when it shows ON.
        /// </summary>
        private void RELE_btn_Click(object sender, EventArgs e)
        {
            if (RELE_state == Enums.ButtonState.OFF) service.Set_State_Rele_ISO(1);
            else if (RELE_state == Enums.ButtonState.ON) service.Set_State_Rele_ISO(2);
            RELE_state = Enums.ButtonState.WAIT;
            RELE_txt.SetText(Enums.StringNames.wait, TextView.BufferType.Normal);
        }

        /// <summary>
        /// Sends the same codes, 1 and 2, through the same Port call as the Relay row.
        /// </summary>
        private void ALERT_btn_Click(object sender, EventArgs e)
        {
            if (ALERT_state == Enums.ButtonState.OFF) service.Set_State_Rele_ISO(1);
            else if (ALERT_state == Enums.ButtonState.ON) service.Set_State_Rele_ISO(2);
            ALERT_state = Enums.ButtonState.WAIT;
            ALERT_txt.SetText(Enums.StringNames.wait, TextView.BufferType.Normal);
        }

        /// <summary>
        /// A short tap only shows a fixed hint, and only if at least DELAY_MS has passed since the
        /// previous short tap. The timestamp is updated on every tap, so tapping repeatedly faster
        /// than DELAY_MS shows the hint once.
        /// </summary>
        private void RESET_btn_Click(object sender, EventArgs e)
        {
            if ((DateTime.UtcNow - dual_click).TotalMilliseconds >= MainActivity.DELAY_MS)
                activity.ShowMessage("Для сброса компенсатора требуется длинное нажатие на кнопку Сброс", false);
            dual_click = DateTime.UtcNow;
        }

        /// <summary>
        /// A long press opens the confirmation dialog; the reset command is sent only from that
        /// dialog's confirm button.
        /// </summary>
        private void RESET_btn_LongClick(object sender, View.LongClickEventArgs e)
        {
            StartAlertDialog();
        }

        /// <summary>
        /// Refreshes the indicators of the rows that CreateInfoBottom built, using the same mask
        /// tests. It then sets the Reset row from the infection values.
        /// </summary>
        private void UpdateBottomInfo()
        {
            int btn_state = service.GetDeviceButtons(address);

            if (ADDRESS != null && (btn_state & 8) != 0)
            {
                // The LED colour for the address comes from the activity, based on this device.
                ADDRESS_led.SetBackgroundResource(activity.GetDeviceResourceColorFull(address));

                // The Address button stays disabled until CreateInfoBottom rebuilds the row or a
                // StartUpdateINFO pass with bit 0 re-enables it.
                if (service.GetDeviceType(address) == Enums.TypeDevice.td_BSA_V)//disable clickable for BSA_V
                    ADDRESS_btn.Clickable = false;
            }

            if (ISO != null && (btn_state & 1) != 0)
            {
                // When Get_State_ISO is true the row shows WAIT. When it is false, bit 1 of the
                // error word chooses ON or OFF; for example, error 0x0003 gives ON and 0x0001
                // gives OFF.
                if (service.Get_State_ISO() == false)
                {
                    if ((error & 0x0002) == 0)
                    {
                        ISO_state = Enums.ButtonState.OFF;

                        ISO_led.SetBackgroundResource(Resource.Drawable.led_menu_off);

                        ISO_txt.Text = Enums.StringNames.off;

                        ISO_txt.SetTextColor(Color.ParseColor(GetString(Resource.String.color_off_name)));
                    }
                    else
                    {
                        ISO_state = Enums.ButtonState.ON;

                        ISO_led.SetBackgroundResource(Resource.Drawable.led_menu_on);

                        ISO_txt.Text = Enums.StringNames.on;

                        ISO_txt.SetTextColor(Color.ParseColor(GetString(Resource.String.color_on_name)));
                    }
                }
                else
                {
                    ISO_state = Enums.ButtonState.WAIT;

                    ISO_led.SetBackgroundResource(Resource.Drawable.led_menu_off);

                    ISO_txt.Text = Enums.StringNames.wait;

                    ISO_txt.SetTextColor(Color.ParseColor(GetString(Resource.String.color_off_name)));
                }
            }

            if (LED != null && (btn_state & 2) != 0)
            {
                // The LED row always shows the Port's LED flag directly, so it is never left in
                // WAIT here.
                if (service.GetLEDstate() == false)
                {
                    LED_state = Enums.ButtonState.OFF;

                    LED_led.SetBackgroundResource(Resource.Drawable.led_menu_off);

                    LED_txt.Text = Enums.StringNames.off;

                    LED_txt.SetTextColor(Color.ParseColor(GetString(Resource.String.color_off_name)));
                }
                else
                {
                    LED_state = Enums.ButtonState.ON;

                    LED_led.SetBackgroundResource(Resource.Drawable.led_menu_on);

                    LED_txt.Text = Enums.StringNames.on;

                    LED_txt.SetTextColor(Color.ParseColor(GetString(Resource.String.color_on_name)));
                }
            }

            if (RELE != null && (btn_state & 4) != 0)
            {
                // When Get_State_RELE is true the row shows WAIT. Otherwise bit 10 (0x400) of the
                // extended error word chooses the state: 0x0400 gives ON and 0x0000 gives OFF.
                if (service.Get_State_RELE() == false)
                {
                    if ((GetDeviceExtError(false) & (1 << 10)) == 0)
                    {
                        RELE_state = Enums.ButtonState.OFF;

                        RELE_led.SetBackgroundResource(Resource.Drawable.led_menu_off);

                        RELE_txt.Text = Enums.StringNames.off;

                        RELE_txt.SetTextColor(Color.ParseColor(GetString(Resource.String.color_off_name)));
                    }
                    else
                    {
                        RELE_state = Enums.ButtonState.ON;

                        RELE_led.SetBackgroundResource(Resource.Drawable.led_menu_on);

                        RELE_txt.Text = Enums.StringNames.on;

                        RELE_txt.SetTextColor(Color.ParseColor(GetString(Resource.String.color_on_name)));
                    }
                }
                else
                {
                    RELE_state = Enums.ButtonState.WAIT;

                    RELE_led.SetBackgroundResource(Resource.Drawable.led_menu_off);

                    RELE_txt.Text = Enums.StringNames.wait;

                    RELE_txt.SetTextColor(Color.ParseColor(GetString(Resource.String.color_off_name)));
                }
            }

            if (ALERT != null && (btn_state & 16) != 0)
            {
                // Uses the same relay flag and extended error bit as the Relay row, so the two
                // rows always show the same state.
                if (service.Get_State_RELE() == false)
                {
                    if ((GetDeviceExtError(false) & (1 << 10)) == 0)
                    {
                        ALERT_state = Enums.ButtonState.OFF;

                        ALERT_led.SetBackgroundResource(Resource.Drawable.led_menu_off);

                        ALERT_txt.Text = Enums.StringNames.off;

                        ALERT_txt.SetTextColor(Color.ParseColor(GetString(Resource.String.color_off_name)));
                    }
                    else
                    {
                        ALERT_state = Enums.ButtonState.ON;

                        ALERT_led.SetBackgroundResource(Resource.Drawable.led_menu_on);

                        ALERT_txt.Text = Enums.StringNames.on;

                        ALERT_txt.SetTextColor(Color.ParseColor(GetString(Resource.String.color_on_name)));
                    }
                }
                else
                {
                    ALERT_state = Enums.ButtonState.WAIT;

                    ALERT_led.SetBackgroundResource(Resource.Drawable.led_menu_off);

                    ALERT_txt.Text = Enums.StringNames.wait;

                    ALERT_txt.SetTextColor(Color.ParseColor(GetString(Resource.String.color_off_name)));
                }
            }

            // Builds the text from the first space to the end of the activity's infection text
            // followed by the source in brackets. Example: text "x y" with source 5 gives "x
            // y[5]"; the first space is at index 1, so the row shows " y[5]".
            if (RESET_txt != null)
            {
                if (infection_code != -1 && infection_src != -1)
                {
                    string tmp = activity.GetInfectText(infection_code, true) + "[" + infection_src.ToString() + "]";

                    RESET_txt.Text = tmp.Substring(tmp.IndexOf(" "), tmp.Length - tmp.IndexOf(" "));
                }
                else RESET_txt.Text = "...";
            }

            int res;

            // Picks the Reset LED drawable from infection_code. Codes 0 to 7 map to fixed
            // drawables; -1 or any other value gives the off LED.
            switch (infection_code)
            {
                case 0: res = Resource.Drawable.led_menu_on; break;
                case 1: res = Resource.Drawable.led_menu_muiar_on; break;
                case 2: res = Resource.Drawable.led_menu_weather_on; break;
                case 3: res = Resource.Drawable.led_menu_wait; break;
                case 4: res = Resource.Drawable.led_menu_weather_on; break;
                case 5: res = Resource.Drawable.led_menu_muiar_on; break;
                case 6: res = Resource.Drawable.led_menu_muiar_on; break;
                case 7: res = Resource.Drawable.led_menu_on; break;
                default:
                    res = Resource.Drawable.led_menu_off; break;
            }

            // RESET_led is null until a Reset row has been built, so the LED is set only when the
            // row exists.
            if (RESET_led != null)
                RESET_led.SetBackgroundResource(res);
        }

        /// <summary>
        /// Stored statically. The values take effect on the next UpdateBottomInfo and are reset to
        /// -1 in OnActivityCreated.
        /// </summary>
        public static void SetInfection(int _code, sbyte _src)
        {
            infection_code = _code;
            infection_src = _src;
        }

        /*----------------------DIALOGS-------------------*/
        private static Dialog alert_dialog;
        /// <summary>
        /// Infection code and source set through SetInfection. A value of -1 in either means no
        /// data, which shows "..." on the Reset row.
        /// </summary>
        private static int infection_code;
        private static sbyte infection_src;
        /// <summary>
        /// Each dialog field is non-null while its dialog is open, and this blocks a second one of
        /// the same kind. Result callbacks or cancel handlers set them back to null.
        /// </summary>
        private static SeekDialog my_seek_dialog;
        private static NumericDialogKeys my_number_dialog;
        private static IPTMDADialog my_iptmda_dialog;
        /// <summary>
        /// Holds the last value passed to SetDialogResult.
        /// </summary>
        private static int my_dialog_result;

        /// <summary>
        /// Clears the dialog reference first, so the Address button can open a new dialog. A
        /// negative result means no address was chosen. Otherwise it takes the edited EEPROM from
        /// the active child, hands the new address and that EEPROM to the Port, queues
        /// Write_Address and disables the Address button. Example: 17.0 becomes address byte 17.
        /// </summary>
        public static void SetDialogNumberResult(double _result)
        {
            my_number_dialog = null;

            if (_result < 0) return;

            GetEEPROM();
            service.SetServiceNewAddress((byte)_result, EEPROM);
            service.SetServiceCMD(Enums.Service_cmd.Write_Address);

            if (ADDRESS_btn != null) ADDRESS_btn.Clickable = false;
        }

        /// <summary>
        /// Passes the current value only to a seek dialog that exists and is visible.
        /// </summary>
        public void SetDialogCurrent(int txt)
        {
            if (my_seek_dialog != null && my_seek_dialog.IsVisible) my_seek_dialog.SetDialogCurrent(txt);
        }

        /// <summary>
        /// Opens at most one seek dialog. It replaces any fragment tagged "dialog" on a back-stack
        /// transaction, which Show then commits.
        /// </summary>
        public void StartDialog(string _title, int _min, int _max, object _cur_val, int _cur_save, int _cur_set, Enums.Convert_Type _type)
        {
            if (my_seek_dialog != null) return;

            Android.Support.V4.App.FragmentTransaction f_trans;
            f_trans = base.FragmentManager.BeginTransaction();
            Android.Support.V4.App.Fragment prev = base.FragmentManager.FindFragmentByTag("dialog");
            if (prev != null) f_trans.Remove(prev);
            f_trans.AddToBackStack(null);
            
            my_seek_dialog = new SeekDialog(activity, _title, _min, _max, _cur_val, _cur_save, _cur_set, _type);
            my_seek_dialog.Show(f_trans, "dialog");
        }

        /// <summary>
        /// Same as the overload above, but passes one extra value to SeekDialog.
        /// </summary>
        public void StartDialog(string _title, int _min, int _max, object _cur_val, int _cur_save, int _cur_set, Enums.Convert_Type _type, double _dop_val)
        {
            if (my_seek_dialog != null) return;

            Android.Support.V4.App.FragmentTransaction f_trans;
            f_trans = base.FragmentManager.BeginTransaction();
            Android.Support.V4.App.Fragment prev = base.FragmentManager.FindFragmentByTag("dialog");
            if (prev != null) f_trans.Remove(prev);
            f_trans.AddToBackStack(null);

            my_seek_dialog = new SeekDialog(activity, _title, _min, _max, _cur_val, _cur_save, _cur_set, _type, _dop_val);
            my_seek_dialog.Show(f_trans, "dialog");
        }

        /// <summary>
        /// Uses its own guard field but shares the "dialog" tag, so opening it removes any other
        /// dialog fragment that carries that tag.
        /// </summary>
        public void StartDialogIPTMDA(string _title, int _cur_type)
        {
            if (my_iptmda_dialog != null) return;

            Android.Support.V4.App.FragmentTransaction f_trans;
            f_trans = base.FragmentManager.BeginTransaction();
            Android.Support.V4.App.Fragment prev = base.FragmentManager.FindFragmentByTag("dialog");
            if (prev != null) f_trans.Remove(prev);
            f_trans.AddToBackStack(null);

            my_iptmda_dialog = new IPTMDADialog(activity, _title, _cur_type);
            my_iptmda_dialog.Show(f_trans, "dialog");
        }

        /// <summary>
        /// Shows a plain confirmation Dialog for the reset. alert_dialog both guards against a
        /// second copy and is set back to null in CancelEvent, which both buttons raise through
        /// Cancel().
        /// </summary>
        public void StartAlertDialog() 
        {
            string _title = "Внимание!";
            string _text = "Будет сброшен компенсатор загрязненности извещателя. Вы уверены что хотите продолжить?";
            string _btn1 ="Отмена";
            string _btn2 = "Подтвердить";

            // The guard comes after the strings are set up; a second long press while the dialog
            // is open just returns here.
            if (alert_dialog != null) return;
  
            alert_dialog = new Dialog(activity);
            alert_dialog.SetTitle(_title);
            alert_dialog.SetContentView(Resource.Layout.alert_dialog);

            // Touching outside does not close the dialog; only the buttons, or a back press,
            // cancel it.
            alert_dialog.SetCanceledOnTouchOutside(false);
            alert_dialog.CancelEvent += (a, b) => { alert_dialog = null; };

            alert_dialog.Show();

            TextView txt = alert_dialog.FindViewById<TextView>(Resource.Id.aler_text);
            Button button1 = alert_dialog.FindViewById<Button>(Resource.Id.btn1);
            Button button2 = alert_dialog.FindViewById<Button>(Resource.Id.btn2);

            txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            button1.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            button2.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);

            txt.Text = _text;
            button1.Text = _btn1;
            button2.Text = _btn2;

            button1.Click += (a, b) => alert_dialog.Cancel();
            // Confirming sends SetReset(true) and then cancels the dialog, and that clears
            // alert_dialog.
            button2.Click += (a,b) =>
                            {
                                service.SetReset(true);
                                alert_dialog.Cancel();
                            };
        }

        /// <summary>
        /// Does nothing if the active child already matches the device's type. Otherwise it
        /// refreshes full_hardware, replaces the child in LaySettings_ll and rebuilds the button
        /// row. ChooseServiceFragment updates f_active as a side effect.
        /// </summary>
        private void StartFragment()
        {
            if (f_active == service.GetFragmentType(address)) return;

            full_hardware = service.IsFullHardware();

            f_trans = base.FragmentManager.BeginTransaction();
            f_trans.Replace(Resource.Id.LaySettings_ll, ChooseServiceFragment());
            // CommitAllowingStateLoss lets the swap go through even after the activity has saved
            // its state; the swap is then missing from that saved state.
            f_trans.CommitAllowingStateLoss();

            CreateInfoBottom();
        }

        /// <summary>
        /// Takes the edited EEPROM from the active child and queues Write_Data for the current
        /// address. Nothing is written for BSA_V devices, or while no EEPROM image has ever been
        /// cached.
        /// </summary>
        internal void SaveEEPROM()
        {
            GetEEPROM();

            if (EEPROM != null && service.GetDeviceType(address) != Enums.TypeDevice.td_BSA_V)
            {
                service.SetServiceNewAddress(address, EEPROM);
                service.SetServiceCMD(Enums.Service_cmd.Write_EEPROM_Data);
            }
        }

        /// <summary>
        /// Only queues a re-read; the data arrives through a later UpdateINFO pass with bit 0.
        /// </summary>
        public void UpdateEEPROM()
        {
             service.SetServiceCMD(Enums.Service_cmd.Update_EEPROM_Data);
        }

        /// <summary>
        /// Returns the cached main error word, which is 0 unless both caches were present on the
        /// last refresh.
        /// </summary>
        internal static int GetDeviceError()
        {
            return error;
        }

        /// <summary>
        /// Reads the extended error word for the current address, passing _source straight to the
        /// Port.
        /// </summary>
        internal static int GetDeviceExtError(bool _source)
        {
            return service.GetDeviceExtErrors(address, _source);
        }

        internal static string GetDeviceExtErrorString()
        {
            return service.GetDeviceExtErrorsString(address, false);
        }

        /// <summary>
        /// Walks the view tree recursively and sets Enabled only on leaf views. Nested ViewGroups
        /// are descended into but not toggled themselves. A null root does nothing.
        /// </summary>
        public static void ElementsEnable(ViewGroup v, bool _enable)
        {
            if (v == null) return;

            for (int i = 0; i < v.ChildCount; i++)
            {
                object child = v.GetChildAt(i);

                if (child is ViewGroup) ElementsEnable((ViewGroup)child, _enable);
                else ((View)child).Enabled = _enable;
            }
        }

        /// <summary>
        /// Sets or clears CenterVertical on a text view inside a RelativeLayout. AddRule with 0
        /// clears the rule, and the single-argument AddRule sets it. Assigning LayoutParameters
        /// again makes the change take effect.
        /// </summary>
        public void SetVerticalAlign(TextView txt, bool _center)
        {
            if (!_center)
            {
                RelativeLayout.LayoutParams rp1 = (RelativeLayout.LayoutParams)txt.LayoutParameters;
                rp1.AddRule(LayoutRules.CenterVertical, 0);

                txt.LayoutParameters = rp1;
            }
            else
            { 
                 RelativeLayout.LayoutParams rp1 = (RelativeLayout.LayoutParams)txt.LayoutParameters;
                rp1.AddRule(LayoutRules.CenterVertical);

                txt.LayoutParameters = rp1;
            }
        }

        public void SetFlag(bool _alarm_state, string _txt)
        {
        }

        /// <summary>
        /// Device state for the current address.
        /// </summary>
        internal static Enums.StateDevice GetStateDevice()
        {
            return service.GetStateDevice(address);
        }

        /// <summary>
        /// Unlike the other helpers, this reads the StID for the address passed in, not for the
        /// current one.
        /// </summary>
        internal static byte[] GetStIDDevice(byte _adr)
        {
            return service.GetStID(_adr);
        }

        /// <summary>
        /// Base address reported by the Port for the current device.
        /// </summary>
        internal static int GetBaseAddressDevice()
        {
            return service.GetDeviceBaseAddress(address);
        }

        /// <summary>
        /// Passes the object straight to the Port and returns its full parameter name string.
        /// </summary>
        internal static string GetFullStringNameParameters(object _data)
        {
            return service.GetFullStringNameParameters(_data);
        }

        /// <summary>
        /// Replaces the cached EEPROM with the active child's edited copy. For the null and unknown
        /// types no case matches, and the cache is left unchanged.
        /// </summary>
        internal static void GetEEPROM()
        {
            switch (f_active)
            {
                case Enums.Fragment_Type.FRAGMENT_BKA_0x00_0x0C:
                    EEPROM = frame_service_bka_0x00_0x0C.GetNewEEPROM();
                    break;
                case Enums.Fragment_Type.FRAGMENT_BKA_0x0D_0x0E:
                    EEPROM = frame_service_bka_0x0D_0x0E.GetNewEEPROM();
                    break;
                case Enums.Fragment_Type.FRAGMENT_BPKPA_0x0x:
                    EEPROM = frame_service_bpkpa_0x0x.GetNewEEPROM();
                    break;
                case Enums.Fragment_Type.FRAGMENT_BSA_0x00_0x0A:
                    EEPROM = frame_service_bsa_0x00_0x0A.GetNewEEPROM();
                    break;
                case Enums.Fragment_Type.FRAGMENT_BSA_0x0B:
                    EEPROM = frame_service_bsa_0x0B.GetNewEEPROM();
                    break;
                case Enums.Fragment_Type.FRAGMENT_BSA_0x0C_0x0D:
                    EEPROM = frame_service_bsa_0x0C_0x0D.GetNewEEPROM();
                    break;
                case Enums.Fragment_Type.FRAGMENT_IPDOTA_0x00_0x01:
                    EEPROM = frame_service_ipdota_0x00_0x01.GetNewEEPROM();
                    break;
                case Enums.Fragment_Type.FRAGMENT_IPDOTA_0x02_0x07:
                    EEPROM = frame_service_ipdota_0x02_0x07.GetNewEEPROM();
                    break;
                case Enums.Fragment_Type.FRAGMENT_IPDOTA_0x08:
                    EEPROM = frame_service_ipdota_0x08.GetNewEEPROM();
                    break;
                case Enums.Fragment_Type.FRAGMENT_IPDOTA_0x09_0x0A:
                    EEPROM = frame_service_ipdota_0x09_0x0A.GetNewEEPROM();
                    break;
                case Enums.Fragment_Type.FRAGMENT_IPGTA_0x00_0x01:
                    EEPROM = frame_service_ipgta_0x00_0x01.GetNewEEPROM();
                    break;
                case Enums.Fragment_Type.FRAGMENT_IPPA_0x00_0x04:
                    EEPROM = frame_service_ippa_0x00_0x04.GetNewEEPROM();
                    break;
                case Enums.Fragment_Type.FRAGMENT_IPPA_0x05:
                    EEPROM = frame_service_ippa_0x05.GetNewEEPROM();
                    break;
                case Enums.Fragment_Type.FRAGMENT_IPPA_0x06:
                    EEPROM = frame_service_ippa_0x06.GetNewEEPROM();
                    break;
                case Enums.Fragment_Type.FRAGMENT_IPPA_0x07_0x08:
                    EEPROM = frame_service_ippa_0x07_0x08.GetNewEEPROM();
                    break;
                case Enums.Fragment_Type.FRAGMENT_IPRA_0x00_0x07:
                    EEPROM = frame_service_ipra_0x00_0x07.GetNewEEPROM();
                    break;
                case Enums.Fragment_Type.FRAGMENT_IPRA_0x08:
                    EEPROM = frame_service_ipra_0x08.GetNewEEPROM();
                    break;
                case Enums.Fragment_Type.FRAGMENT_IPRA_0x09_0x0A:
                    EEPROM = frame_service_ipra_0x09_0x0A.GetNewEEPROM();
                    break;
                case Enums.Fragment_Type.FRAGMENT_IPTMA_0x00_0x03:
                    EEPROM = frame_service_iptma_0x00_0x03.GetNewEEPROM();
                    break;
                case Enums.Fragment_Type.FRAGMENT_IPTMA_0x04_0x0x:
                    EEPROM = frame_service_iptma_0x04_0x0x.GetNewEEPROM();
                    break;
                case Enums.Fragment_Type.FRAGMENT_IPTMDA_0x00_0x02:
                    EEPROM = frame_service_iptmda_0x00_0x02.GetNewEEPROM();
                    break;
                case Enums.Fragment_Type.FRAGMENT_IPTMDA_0x03_0x07:
                    EEPROM = frame_service_iptmda_0x03_0x07.GetNewEEPROM();
                    break;
                case Enums.Fragment_Type.FRAGMENT_IPTMDA_0x08_0x09:
                    EEPROM = frame_service_iptmda_0x08_0x09.GetNewEEPROM();
                    break;
            }
        }

        /// <summary>
        /// Clears both the seek and IPTMDA dialog references, so either kind can be opened again,
        /// then routes the result to the active child. Types without a case here receive nothing:
        /// FRAGMENT_BSA_0x0B, the IPGTA and IPRA types, FRAGMENT_IPTMDA_0x00_0x02, unknown and
        /// null.
        /// </summary>
        public static void SetDialogResult(int _result)
        {
            my_seek_dialog = null;
            my_iptmda_dialog = null;

            switch (f_active)
            {
                case Enums.Fragment_Type.FRAGMENT_BKA_0x0D_0x0E:
                    frame_service_bka_0x0D_0x0E.GetRequestAnswear(_result);
                    break;
                case Enums.Fragment_Type.FRAGMENT_BKA_0x00_0x0C:
                    frame_service_bka_0x00_0x0C.GetRequestAnswear(_result);
                    break;
                case Enums.Fragment_Type.FRAGMENT_IPDOTA_0x00_0x01:
                    frame_service_ipdota_0x00_0x01.GetRequestAnswear(_result);
                    break;
                case Enums.Fragment_Type.FRAGMENT_IPDOTA_0x02_0x07:
                    frame_service_ipdota_0x02_0x07.GetRequestAnswear(_result);
                    break;
                case Enums.Fragment_Type.FRAGMENT_IPDOTA_0x08:
                    frame_service_ipdota_0x08.GetRequestAnswear(_result);
                    break;
                case Enums.Fragment_Type.FRAGMENT_IPDOTA_0x09_0x0A:
                    frame_service_ipdota_0x09_0x0A.GetRequestAnswear(_result);
                    break;
                case Enums.Fragment_Type.FRAGMENT_IPPA_0x00_0x04:
                    frame_service_ippa_0x00_0x04.GetRequestAnswear(_result);
                    break;
                case Enums.Fragment_Type.FRAGMENT_IPPA_0x06:
                    frame_service_ippa_0x06.GetRequestAnswear(_result);
                    break;
                case Enums.Fragment_Type.FRAGMENT_IPPA_0x05:
                    frame_service_ippa_0x05.GetRequestAnswear(_result);
                    break;
                case Enums.Fragment_Type.FRAGMENT_IPPA_0x07_0x08:
                    frame_service_ippa_0x07_0x08.GetRequestAnswear(_result);
                    break;
                case Enums.Fragment_Type.FRAGMENT_IPTMA_0x00_0x03:
                    frame_service_iptma_0x00_0x03.GetRequestAnswear(_result);
                    break;
                case Enums.Fragment_Type.FRAGMENT_IPTMA_0x04_0x0x:
                    frame_service_iptma_0x04_0x0x.GetRequestAnswear(_result);
                    break;
                case Enums.Fragment_Type.FRAGMENT_IPTMDA_0x03_0x07:
                    frame_service_iptmda_0x03_0x07.GetRequestAnswear(_result);
                    break;
                case Enums.Fragment_Type.FRAGMENT_IPTMDA_0x08_0x09:
                    frame_service_iptmda_0x08_0x09.GetRequestAnswear(_result);
                    break;
                case Enums.Fragment_Type.FRAGMENT_BPKPA_0x0x:
                    frame_service_bpkpa_0x0x.GetRequestAnswear(_result);
                    break;
                case Enums.Fragment_Type.FRAGMENT_BSA_0x00_0x0A:
                    frame_service_bsa_0x00_0x0A.GetRequestAnswear(_result);
                    break;
                case Enums.Fragment_Type.FRAGMENT_BSA_0x0C_0x0D:
                    frame_service_bsa_0x0C_0x0D.GetRequestAnswear(_result);
                    break;
            }

            my_dialog_result = _result;
        }


        /// <summary>
        /// Reads the device's fragment type into f_active and returns the matching cached child
        /// instance. It should only be called when the child is actually being replaced, because it
        /// changes f_active. Null, and any value without a case, give the null child.
        /// </summary>
        private Android.Support.V4.App.Fragment ChooseServiceFragment()
        {
            f_active = service.GetFragmentType(address);

            switch (f_active)
            {
                case Enums.Fragment_Type.FRAGMENT_BKA_0x00_0x0C:
                    return frame_service_bka_0x00_0x0C;

                case Enums.Fragment_Type.FRAGMENT_BKA_0x0D_0x0E:
                    return frame_service_bka_0x0D_0x0E;
                    
                case Enums.Fragment_Type.FRAGMENT_BPKPA_0x0x:
                    return frame_service_bpkpa_0x0x;

                case Enums.Fragment_Type.FRAGMENT_BSA_0x00_0x0A:
                    return frame_service_bsa_0x00_0x0A;

                case Enums.Fragment_Type.FRAGMENT_BSA_0x0B:
                    return frame_service_bsa_0x0B;

                case Enums.Fragment_Type.FRAGMENT_BSA_0x0C_0x0D:
                    return frame_service_bsa_0x0C_0x0D;

                case Enums.Fragment_Type.FRAGMENT_IPDOTA_0x00_0x01:
                    return frame_service_ipdota_0x00_0x01;

                case Enums.Fragment_Type.FRAGMENT_IPDOTA_0x02_0x07:
                    return frame_service_ipdota_0x02_0x07;

                case Enums.Fragment_Type.FRAGMENT_IPDOTA_0x08:
                    return frame_service_ipdota_0x08;

                case Enums.Fragment_Type.FRAGMENT_IPDOTA_0x09_0x0A:
                    return frame_service_ipdota_0x09_0x0A;

                case Enums.Fragment_Type.FRAGMENT_IPGTA_0x00_0x01:
                    return frame_service_ipgta_0x00_0x01;

                case Enums.Fragment_Type.FRAGMENT_IPPA_0x00_0x04:
                    return frame_service_ippa_0x00_0x04;

                case Enums.Fragment_Type.FRAGMENT_IPPA_0x05:
                    return frame_service_ippa_0x05;

                case Enums.Fragment_Type.FRAGMENT_IPPA_0x06:
                    return frame_service_ippa_0x06;

                case Enums.Fragment_Type.FRAGMENT_IPPA_0x07_0x08:
                    return frame_service_ippa_0x07_0x08;

                case Enums.Fragment_Type.FRAGMENT_IPRA_0x00_0x07:
                    return frame_service_ipra_0x00_0x07;

                case Enums.Fragment_Type.FRAGMENT_IPRA_0x08:
                    return frame_service_ipra_0x08;

                case Enums.Fragment_Type.FRAGMENT_IPRA_0x09_0x0A:
                    return frame_service_ipra_0x09_0x0A;

                case Enums.Fragment_Type.FRAGMENT_IPTMA_0x00_0x03:
                    return frame_service_iptma_0x00_0x03;

                case Enums.Fragment_Type.FRAGMENT_IPTMA_0x04_0x0x:
                    return frame_service_iptma_0x04_0x0x;

                case Enums.Fragment_Type.FRAGMENT_IPTMDA_0x00_0x02:
                    return frame_service_iptmda_0x00_0x02;

                case Enums.Fragment_Type.FRAGMENT_IPTMDA_0x03_0x07:
                    return frame_service_iptmda_0x03_0x07;

                case Enums.Fragment_Type.FRAGMENT_IPTMDA_0x08_0x09:
                    return frame_service_iptmda_0x08_0x09;

                case Enums.Fragment_Type.FRAGMENT_UNKNOWN:
                    return frame_service_unknown;

                case Enums.Fragment_Type.FRAGMENT_NULL:
                default:
                    return frame_service_null;
            }
        }

        /// <summary>
        /// Passes cached data to the active child according to info: bit 1 sends the StID, bit 0
        /// sends the EEPROM and stores the child's reply in eeprom_updated. Example: info=2 while
        /// eeprom_updated is 1 becomes 3, so the child gets both. Nothing happens while the null
        /// child is active.
        /// </summary>
        private void StartUpdateINFO(int info)
        { 
            if (f_active == Enums.Fragment_Type.FRAGMENT_NULL) return;

            // Bit 0 re-enables the Address button that an address write or the BSA_V check had
            // disabled.
            if ((info & (1 << 0)) != 0 && ADDRESS_btn != null) ADDRESS_btn.Clickable = true;
            // ADDRESS_btn and ADDRESS_txt are assigned together in CreateInfoBottom, so the check
            // on one covers the other.
            if ((info & (1 << 1)) != 0 && ADDRESS_btn != null) ADDRESS_txt.Text = address.ToString();
            if (ADDRESS_led != null && ADDRESS_txt != null)
            {
                ADDRESS_led.SetBackgroundResource(activity.GetDeviceResourceColorFull(address));
                ADDRESS_txt.SetTextColor(activity.GetDeviceTextColor(address));
            }
            activity.SetServiceText(address);

            // Keeps resending the EEPROM until the child's UpdateEEPROM returns 0.
            if (eeprom_updated != 0) info = info | 0x01;

            switch (f_active)
            {
                case Enums.Fragment_Type.FRAGMENT_BKA_0x00_0x0C:
                    if ((info & (1 << 1)) != 0) frame_service_bka_0x00_0x0C.UpdateStID(StID);
                    if ((info & (1 << 0)) != 0) eeprom_updated = frame_service_bka_0x00_0x0C.UpdateEEPROM(EEPROM);
                    break;

                case Enums.Fragment_Type.FRAGMENT_BKA_0x0D_0x0E:
                    if ((info & (1 << 1)) != 0) frame_service_bka_0x0D_0x0E.UpdateStID(StID);
                    if ((info & (1 << 0)) != 0) eeprom_updated = frame_service_bka_0x0D_0x0E.UpdateEEPROM(EEPROM);
                    break;

                case Enums.Fragment_Type.FRAGMENT_BPKPA_0x0x:
                    if ((info & (1 << 1)) != 0) frame_service_bpkpa_0x0x.UpdateStID(StID);
                    if ((info & (1 << 0)) != 0) eeprom_updated = frame_service_bpkpa_0x0x.UpdateEEPROM(EEPROM);
                    break;

                case Enums.Fragment_Type.FRAGMENT_BSA_0x00_0x0A:
                    if ((info & (1 << 1)) != 0) frame_service_bsa_0x00_0x0A.UpdateStID(StID);
                    if ((info & (1 << 0)) != 0) eeprom_updated = frame_service_bsa_0x00_0x0A.UpdateEEPROM(EEPROM);
                    break;

                case Enums.Fragment_Type.FRAGMENT_BSA_0x0B:
                    if ((info & (1 << 1)) != 0) frame_service_bsa_0x0B.UpdateStID(StID);
                    if ((info & (1 << 0)) != 0) eeprom_updated = frame_service_bsa_0x0B.UpdateEEPROM(EEPROM);
                    
                    // For this type, a Base StID update is queued on every pass, whatever bits
                    // info carries.
                    service.SetServiceCMD(Enums.Service_cmd.Update_Base_StID);
                    break;

                case Enums.Fragment_Type.FRAGMENT_BSA_0x0C_0x0D:
                    if ((info & (1 << 1)) != 0) frame_service_bsa_0x0C_0x0D.UpdateStID(StID);
                    if ((info & (1 << 0)) != 0) eeprom_updated = frame_service_bsa_0x0C_0x0D.UpdateEEPROM(EEPROM);
                    break;

                case Enums.Fragment_Type.FRAGMENT_IPDOTA_0x00_0x01:
                    if ((info & (1 << 1)) != 0) frame_service_ipdota_0x00_0x01.UpdateStID(StID);
                    if ((info & (1 << 0)) != 0) eeprom_updated = frame_service_ipdota_0x00_0x01.UpdateEEPROM(EEPROM);
                    break;

                case Enums.Fragment_Type.FRAGMENT_IPDOTA_0x02_0x07:
                    if ((info & (1 << 1)) != 0) frame_service_ipdota_0x02_0x07.UpdateStID(StID);
                    // On EEPROM passes this child gets the cached StID again just before the
                    // EEPROM, if one is cached.
                    if ((info & (1 << 0)) != 0)
                    {
                        if (StID != null) frame_service_ipdota_0x02_0x07.UpdateStID(StID);
                        eeprom_updated = frame_service_ipdota_0x02_0x07.UpdateEEPROM(EEPROM);
                    }
                    break;

                case Enums.Fragment_Type.FRAGMENT_IPDOTA_0x08:
                    if ((info & (1 << 1)) != 0) frame_service_ipdota_0x08.UpdateStID(StID);
                    if ((info & (1 << 0)) != 0) eeprom_updated = frame_service_ipdota_0x08.UpdateEEPROM(EEPROM);
                    break;

                case Enums.Fragment_Type.FRAGMENT_IPDOTA_0x09_0x0A:
                    if ((info & (1 << 1)) != 0) frame_service_ipdota_0x09_0x0A.UpdateStID(StID);
                    if ((info & (1 << 0)) != 0) eeprom_updated = frame_service_ipdota_0x09_0x0A.UpdateEEPROM(EEPROM);
                    break;

                case Enums.Fragment_Type.FRAGMENT_IPGTA_0x00_0x01:
                    if ((info & (1 << 1)) != 0) frame_service_ipgta_0x00_0x01.UpdateStID(StID);
                    if ((info & (1 << 0)) != 0) eeprom_updated = frame_service_ipgta_0x00_0x01.UpdateEEPROM(EEPROM);
                    break;

                case Enums.Fragment_Type.FRAGMENT_IPPA_0x00_0x04:
                    if ((info & (1 << 1)) != 0) frame_service_ippa_0x00_0x04.UpdateStID(StID);
                    if ((info & (1 << 0)) != 0) eeprom_updated = frame_service_ippa_0x00_0x04.UpdateEEPROM(EEPROM);
                    break;

                case Enums.Fragment_Type.FRAGMENT_IPPA_0x05:
                    if ((info & (1 << 1)) != 0) frame_service_ippa_0x05.UpdateStID(StID);
                    if ((info & (1 << 0)) != 0) eeprom_updated = frame_service_ippa_0x05.UpdateEEPROM(EEPROM);
                    break;

                case Enums.Fragment_Type.FRAGMENT_IPPA_0x06:
                    if ((info & (1 << 1)) != 0) frame_service_ippa_0x06.UpdateStID(StID);
                    if ((info & (1 << 0)) != 0) eeprom_updated = frame_service_ippa_0x06.UpdateEEPROM(EEPROM);
                    break;

                case Enums.Fragment_Type.FRAGMENT_IPPA_0x07_0x08:
                    if ((info & (1 << 1)) != 0) frame_service_ippa_0x07_0x08.UpdateStID(StID);
                    if ((info & (1 << 0)) != 0) eeprom_updated = frame_service_ippa_0x07_0x08.UpdateEEPROM(EEPROM);
                    break;

                case Enums.Fragment_Type.FRAGMENT_IPRA_0x00_0x07:
                    if ((info & (1 << 1)) != 0) frame_service_ipra_0x00_0x07.UpdateStID(StID);
                    if ((info & (1 << 0)) != 0) eeprom_updated = frame_service_ipra_0x00_0x07.UpdateEEPROM(EEPROM);
                    break;

                case Enums.Fragment_Type.FRAGMENT_IPRA_0x08:
                    if ((info & (1 << 1)) != 0) frame_service_ipra_0x08.UpdateStID(StID);
                    if ((info & (1 << 0)) != 0) eeprom_updated = frame_service_ipra_0x08.UpdateEEPROM(EEPROM);
                    break;

                case Enums.Fragment_Type.FRAGMENT_IPRA_0x09_0x0A:
                    if ((info & (1 << 1)) != 0) frame_service_ipra_0x09_0x0A.UpdateStID(StID);
                    if ((info & (1 << 0)) != 0) eeprom_updated = frame_service_ipra_0x09_0x0A.UpdateEEPROM(EEPROM);
                    break;

                case Enums.Fragment_Type.FRAGMENT_IPTMA_0x00_0x03:
                    if ((info & (1 << 1)) != 0) frame_service_iptma_0x00_0x03.UpdateStID(StID);
                    if ((info & (1 << 0)) != 0) eeprom_updated = frame_service_iptma_0x00_0x03.UpdateEEPROM(EEPROM);
                    break;

                case Enums.Fragment_Type.FRAGMENT_IPTMA_0x04_0x0x:
                    if ((info & (1 << 1)) != 0) frame_service_iptma_0x04_0x0x.UpdateStID(StID);
                    if ((info & (1 << 0)) != 0) eeprom_updated = frame_service_iptma_0x04_0x0x.UpdateEEPROM(EEPROM);
                    break;

                case Enums.Fragment_Type.FRAGMENT_IPTMDA_0x00_0x02:
                    if ((info & (1 << 1)) != 0) frame_service_iptmda_0x00_0x02.UpdateStID(StID);
                    if ((info & (1 << 0)) != 0) eeprom_updated = frame_service_iptmda_0x00_0x02.UpdateEEPROM(EEPROM);
                    break;

                case Enums.Fragment_Type.FRAGMENT_IPTMDA_0x03_0x07:
                    if ((info & (1 << 1)) != 0) frame_service_iptmda_0x03_0x07.UpdateStID(StID);
                    if ((info & (1 << 0)) != 0) eeprom_updated = frame_service_iptmda_0x03_0x07.UpdateEEPROM(EEPROM);
                    break;

                case Enums.Fragment_Type.FRAGMENT_IPTMDA_0x08_0x09:
                    if ((info & (1 << 1)) != 0) frame_service_iptmda_0x08_0x09.UpdateStID(StID);
                    if ((info & (1 << 0)) != 0) eeprom_updated = frame_service_iptmda_0x08_0x09.UpdateEEPROM(EEPROM);
                    break;

                case Enums.Fragment_Type.FRAGMENT_UNKNOWN:
                case Enums.Fragment_Type.FRAGMENT_NULL:
                    break;
            }

            // Keeps asking the Port for EEPROM data until a read fills the cache. The unknown type
            // is excluded, and the null type has already returned above.
            if (EEPROM == null && f_active != Enums.Fragment_Type.FRAGMENT_UNKNOWN)
                service.SetServiceCMD(Enums.Service_cmd.Update_EEPROM_Data);
        }

        /// <summary>
        /// Creates a fresh set of child instances each time OnCreateView runs, replacing the static
        /// ones, then places the null child. Because f_active is set to FRAGMENT_NULL, the first
        /// StartFragment for a real device type always swaps in a new child.
        /// </summary>
        private void SetFragments()
        {
            frame_service_bka_0x00_0x0C = new service_bka_0x00_0x0c(activity, this);
            frame_service_bka_0x0D_0x0E = new service_bka_0x0D_0x0E(activity, this);
            frame_service_bpkpa_0x0x = new service_bpkpa_0x0x(activity, this);
            frame_service_bsa_0x00_0x0A = new service_bsa_0x00_0x0A(activity, this);
            frame_service_bsa_0x0B = new service_bsa_0x0B(activity, this);
            frame_service_bsa_0x0C_0x0D = new service_bsa_0x0C_0x0D(activity, this);
            frame_service_ipdota_0x00_0x01 = new Service_ipdota_0x00_0x01(activity, this);
            frame_service_ipdota_0x02_0x07 = new Service_ipdota_0x02_0x07(activity, this);
            frame_service_ipdota_0x08 = new Service_ipdota_0x08(activity, this);
            frame_service_ipdota_0x09_0x0A = new Service_ipdota_0x09_0x0A(activity, this);
            frame_service_ipgta_0x00_0x01 = new service_ipgta_0x00_0x01(activity, this);
            frame_service_ippa_0x00_0x04 = new Service_ippa_0x00_0x04(activity, this);
            frame_service_ippa_0x05 = new Service_ippa_0x05(activity, this);
            frame_service_ippa_0x06 = new Service_ippa_0x06(activity, this);
            frame_service_ippa_0x07_0x08 = new Service_ippa_0x07_0x08(activity, this);
            frame_service_ipra_0x00_0x07 = new service_ipra_0x00_0x07(activity, this);
            frame_service_ipra_0x08 = new service_ipra_0x08(activity, this);
            frame_service_ipra_0x09_0x0A = new service_ipra_0x09_0x0A(activity, this);
            frame_service_iptma_0x00_0x03 = new service_iptma_0x00_0x03(activity, this);
            frame_service_iptma_0x04_0x0x = new service_iptma_0x04_0x0X(activity, this);
            frame_service_iptmda_0x00_0x02 = new service_iptmda_0x00_0x02(activity, this);
            frame_service_iptmda_0x03_0x07 = new service_iptmda_0x03_0x07(activity, this);
            frame_service_iptmda_0x08_0x09 = new Service_iptmda_0x08_0x09(activity, this);
            frame_service_unknown = new service_unknown(activity, this);
            frame_service_null = new service_null(activity);

            f_trans = base.FragmentManager.BeginTransaction();
            f_active = Enums.Fragment_Type.FRAGMENT_NULL;
            f_trans.Replace(Resource.Id.LaySettings_ll, frame_service_null);
            // The initial placement is committed in the same state-loss-tolerant way as
            // StartFragment's swaps.
            f_trans.CommitAllowingStateLoss();
        }
    }
}
