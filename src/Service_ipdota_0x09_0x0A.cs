/*
 * Displays and edits the settings of one detector type as a service-menu fragment with four groups
 * of rows: state flags, live readings, mode switches and adjustable levels. The parent pushes data
 * in through two methods. UpdateStID delivers the StID bytes and, while no EEPROM is held, asks
 * the parent for it. UpdateEEPROM delivers the stored configuration bytes. Each UpdateInfo method
 * then copies its bytes into one group. A level is edited by SendRequest, which opens the parent's
 * dialog, and GetRequestAnswear, which keeps the chosen value in a static pending field.
 * GetNewEEPROM later merges the pending values and switch states into a copy of EEPROM. The row
 * views are inflated once in OnCreateView and re-attached by every UpdateLayout, which runs when
 * the activity is created and whenever orientation is checked.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace IXBENEX.Droid
{
    /// <summary>
    /// Класс работы с парамеитрами датчика пожарного ипдота-0x09-0x0A
    /// </summary>
    public class Service_ipdota_0x09_0x0A : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Static, so all instances of this fragment share the activity passed to the most recent
        /// constructor. The Create methods use it as the context for new TextViews. UpdateInfo1,
        /// UpdateInfo2 and UpdateInfo4 call its text and value-conversion helpers.
        /// </summary>
        private static MainActivity activity;
        /// <summary>
        /// Service menu that owns the value dialog and the save operation. SendRequest,
        /// UpdateDialog, both save click handlers and UpdateStID call back into it.
        /// </summary>
        private Menu_service_fr parent;

        /// <summary>
        /// Inflated template layout. UpdateEEPROM refuses new bytes while this is null or lacks
        /// window focus.
        /// </summary>
        private View rootView;
        private LinearLayout parentView;

        /// <summary>
        /// Two activity containers whose orientation CheckRotate switches. CheckRotate looks them
        /// up again each time, so a null found in OnCreateView is not kept.
        /// </summary>
        private LinearLayout LayOut_ll1;
        private LinearLayout LayOut_ll2;

        /// <summary>
        /// Bytes set by UpdateStID. UpdateInfo1 reads indices 1 and 2, UpdateInfo2 reads 3 to 8,
        /// and SendRequest and UpdateDialog read 3 and 7. It stays null until the first UpdateStID
        /// call, and the UpdateInfo1 and UpdateInfo2 guards return early until then.
        /// </summary>
        private byte[] StID = null;
        /// <summary>
        /// Configuration bytes accepted by UpdateEEPROM, held as the baseline for comparison. Byte
        /// 1, byte 2 and byte 3 are the three full-byte levels. Byte 4 bits 0 to 4 and byte 5 bit 7
        /// are the switches. Byte 5 also packs a 4-bit field in bits 3 to 6 and a 3-bit field in
        /// bits 0 to 2. While this is null, SendRequest does nothing and GetNewEEPROM returns null.
        /// </summary>
        private byte[] EEPROM = null;

        /// <summary>
        /// Copy of Menu_service_fr.full_hardware. It is read again in the constructor,
        /// OnActivityCreated and each UpdateLayout, then passed to ElementsEnable for each switch
        /// row and level row as they are built.
        /// </summary>
        private bool isFullHardware;

        /// <summary>
        /// Rows for the first group. Inflated once, they keep their child views across rebuilds, so
        /// the fields captured in CreateInfo1 stay valid after a rotation.
        /// </summary>
        private RelativeLayout infoView1_1;
        private RelativeLayout infoView1_2;
        private RelativeLayout infoView1_3;
        private RelativeLayout infoView1_4;

        private LinearLayout Lay1info_ll;

        private TextView info1_alarm_txt;
        private TextView info1_alarm_info;
        private ImageView info1_alarm_iv;
        private TextView info1_eeprom_txt;
        private TextView info1_eeprom_info;
        private ImageView info1_eeprom_iv;
        private TextView info1_infection_txt;
        private TextView info1_infection_info;
        private ImageView info1_infection_iv;


        /// <summary>
        /// Rows for the live-reading group. Each value is written into the row's ext_btn text by
        /// UpdateInfo2. The icon stays invisible and the state text is gone.
        /// </summary>
        private RelativeLayout infoView2_1;
        private RelativeLayout infoView2_2;
        private RelativeLayout infoView2_3;
        private RelativeLayout infoView2_4;
        private RelativeLayout infoView2_5;
        private RelativeLayout infoView2_6;

        private LinearLayout Lay2info_ll;

        private TextView info2_lvl_smoke_txt;
        private TextView info2_lvl_smoke_txt_ext;
        private TextView info2_lvl_smoke_info;
        private ImageView info2_lvl_smoke_iv;
        private TextView info2_lvl_zero_txt;
        private TextView info2_lvl_zero_txt_ext;
        private TextView info2_lvl_zero_info;
        private ImageView info2_lvl_zero_iv;
        private TextView info2_offset_txt;
        private TextView info2_offset_txt_ext;
        private TextView info2_offset_info;
        private ImageView info2_offset_iv;
        private TextView info2_temp_txt;
        private TextView info2_temp_txt_ext;
        private TextView info2_temp_info;
        private ImageView info2_temp_iv;
        private TextView info2_i_led_txt;
        private TextView info2_i_led_txt_ext;
        private TextView info2_i_led_info;
        private ImageView info2_i_led_iv;
        private TextView info2_u_txt;
        private TextView info2_u_txt_ext;
        private TextView info2_u_info;
        private ImageView info2_u_iv;

        private LinearLayout Lay3info_ll;

        /// <summary>
        /// Switch rows inflated from ServiceBtnView, which supplies the Switch found as button3.
        /// Each switch mirrors one EEPROM bit, read in UpdateInfo3 and written back in
        /// GetNewEEPROM.
        /// </summary>
        private RelativeLayout infoView3_1;
        private RelativeLayout infoView3_2;
        private RelativeLayout infoView3_3;
        private RelativeLayout infoView3_4;
        private RelativeLayout infoView3_5;
        private RelativeLayout infoView3_6;

        private TextView info3_comp_temp_txt;
        private Switch info3_comp_temp_switch;
        private TextView info3_comp_temp_info;
        private ImageView info3_comp_temp_iv;
        private TextView info3_comp_infect_txt;
        private Switch info3_comp_infect_switch;
        private TextView info3_comp_infect_info;
        private ImageView info3_comp_infect_iv;
        private TextView info3_flash_txt;
        private Switch info3_flash_switch;
        private TextView info3_flash_info;
        private ImageView info3_flash_iv;
        private TextView info3_iso_txt;
        private Switch info3_iso_switch;
        private TextView info3_iso_info;
        private ImageView info3_iso_iv;
        private TextView info3_timeout_txt;
        private Switch info3_timeout_switch;
        private TextView info3_timeout_info;
        private ImageView info3_timeout_iv;
        private TextView info3_rg_txt;
        private Switch info3_rg_switch;
        private TextView info3_rg_info;
        private ImageView info3_rg_iv;

        private LinearLayout Lay4info_ll;

        /// <summary>
        /// Rows for the adjustable levels. Tapping a row's ext_btn opens the parent dialog through
        /// SendRequest, and its icon becomes a save button once a pending value differs from
        /// EEPROM.
        /// </summary>
        private RelativeLayout infoView4_1;
        private RelativeLayout infoView4_2;
        private RelativeLayout infoView4_3;
        private RelativeLayout infoView4_4;
        private RelativeLayout infoView4_5;

        private TextView info4_fon0dbm_txt;
        private TextView info4_fon0dbm_txt_ext;
        private TextView info4_fon0dbm_info;
        private ImageView info4_fon0dbm_iv;
        private TextView info4_i_led_txt;
        private TextView info4_i_led_txt_ext;
        private TextView info4_i_led_info;
        private ImageView info4_i_led_iv;
        private TextView info4_imp_time_txt;
        private TextView info4_imp_time_txt_ext;
        private TextView info4_imp_time_info;
        private ImageView info4_imp_time_iv;
        private TextView info4_imp_pwr_txt;
        private TextView info4_imp_pwr_txt_ext;
        private TextView info4_imp_pwr_info;
        private ImageView info4_imp_pwr_iv;
        private TextView info4_lvl_alarm_txt;
        private TextView info4_lvl_alarm_txt_ext;
        private TextView info4_lvl_alarm_info;
        private ImageView info4_lvl_alarm_iv;

        /// <summary>
        /// Tracks which parameter dialog is open. SendRequest sets it, UpdateStID uses it to decide
        /// whether to refresh the dialog, and GetRequestAnswear uses it to route the answer before
        /// resetting it to NULL.
        /// </summary>
        private global::Enums.Dialog_request dialog_req = global::Enums.Dialog_request.NULL;

        /// <summary>
        /// Pending edited values, where -1 means nothing is pending. They are static, so they
        /// outlive a single fragment instance until ResetSaveData runs in OnActivityCreated. A
        /// value is written into EEPROM only through GetNewEEPROM.
        /// </summary>
        private static int fon0dbm;
        private static int i_led;
        private static int imp_time;
        private static int imp_pwr;
        private static int lvl_alarm;

        /// <summary>
        /// Конструктор
        /// </summary>
        public Service_ipdota_0x09_0x0A(MainActivity _activity, Menu_service_fr _parent)
        {
            // Stores the activity in the shared static field and takes an early copy of the
            // parent's full_hardware flag.
            activity = _activity;
            parent = _parent;
            isFullHardware = Menu_service_fr.full_hardware;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Android.Util.Log.Debug("WARNING !!!", "OnCreate");

            // Keeps this fragment instance across configuration changes, so StID, EEPROM and the
            // pending values survive while the views are rebuilt.
            RetainInstance = true;

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Android.Util.Log.Debug("WARNING !!!", "OnCreateView");

            // Inflated without attaching. It is added to parentView below, and its presence and
            // focus later gate UpdateEEPROM.
            rootView = inflater.Inflate(Resource.Layout.ServiceTemplate, container, false);

            
            // Each row is inflated with attachToRoot false. Create methods add them to the
            // activity containers later and detach them again on each rebuild with RemoveAllViews.
            infoView1_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.InfoView, container, false);
            infoView1_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.InfoView, container, false);
            infoView1_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.InfoView, container, false);
            infoView1_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.InfoView, container, false);

            infoView2_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.InfoView, container, false);
            infoView2_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.InfoView, container, false);
            infoView2_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.InfoView, container, false);
            infoView2_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.InfoView, container, false);
            infoView2_5 = (RelativeLayout)inflater.Inflate(Resource.Layout.InfoView, container, false);
            infoView2_6 = (RelativeLayout)inflater.Inflate(Resource.Layout.InfoView, container, false);

            // The switch group uses ServiceBtnView instead of InfoView because CreateInfo3 looks
            // up a Switch with id button3 in these rows.
            infoView3_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.ServiceBtnView, container, false);
            infoView3_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.ServiceBtnView, container, false);
            infoView3_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.ServiceBtnView, container, false);
            infoView3_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.ServiceBtnView, container, false);
            infoView3_5 = (RelativeLayout)inflater.Inflate(Resource.Layout.ServiceBtnView, container, false);
            infoView3_6 = (RelativeLayout)inflater.Inflate(Resource.Layout.ServiceBtnView, container, false);

            infoView4_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.InfoView, container, false);
            infoView4_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.InfoView, container, false);
            infoView4_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.InfoView, container, false);
            infoView4_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.InfoView, container, false);
            infoView4_5 = (RelativeLayout)inflater.Inflate(Resource.Layout.InfoView, container, false);

            // These lookups can return null here if the containers are not yet in the activity's
            // view tree. CheckRotate repeats them before use.
            LayOut_ll1 = (LinearLayout)Activity.FindViewById(Resource.Id.Layout_info1_ll);
            LayOut_ll2 = (LinearLayout)Activity.FindViewById(Resource.Id.Layout_info2_ll);

            // The template is wrapped in a new LinearLayout created with the activity as context,
            // and that wrapper is what the fragment returns as its view.
            parentView = new LinearLayout(Activity);
            parentView.AddView(rootView);

            return parentView;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            Android.Util.Log.Debug("WARNING !!!", "OnActivityCreated");

            // The rows are built first, then the pending values are cleared. CheckRotate then sets
            // orientation and calls UpdateLayout again with the freshly read full_hardware flag.
            UpdateLayout();
            ResetSaveData();

            isFullHardware = Menu_service_fr.full_hardware;
            CheckRotate();
        }

        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            Android.Util.Log.Debug("WARNING !!!", "OnConfigurationChanged");

            // Re-runs the orientation choice and a full rebuild whenever the configuration
            // changes.
            CheckRotate();
        }

        private void CheckRotate()
        {
            LayOut_ll1 = (LinearLayout)Activity.FindViewById(Resource.Id.Layout_info1_ll);
            LayOut_ll2 = (LinearLayout)Activity.FindViewById(Resource.Id.Layout_info2_ll);

            // Treats the screen as landscape only when width is strictly greater than height. A
            // square display is handled as portrait, which gives vertical containers.
            if (MainActivity.DisplayWidth > MainActivity.DisplayHeight)
            {
                if (LayOut_ll1 != null)
                {
                    LayOut_ll1.Orientation = Orientation.Horizontal;
                }
                if (LayOut_ll2 != null)
                {
                    LayOut_ll2.Orientation = Orientation.Horizontal;
                }
                
                // Both branches rebuild all four groups after setting orientation, so the rows are
                // re-added to containers that may have just been looked up again.
                UpdateLayout();
                return;
            }
            
            if(LayOut_ll1 != null)
            {
                LayOut_ll1.Orientation = Orientation.Vertical;
            }
            if (LayOut_ll2 != null)
            {
                LayOut_ll2.Orientation = Orientation.Vertical;
            }
            
            UpdateLayout();
        }

        /// <summary>
        /// Обновление внешнего вида
        /// </summary>
        private void UpdateLayout()
        {
            // Re-reads the hardware flag before the rebuild, so ElementsEnable in CreateInfo3 and
            // CreateInfo4 gets the parent's current value. Each Create method finds its own
            // container and returns early if that container is absent, so one missing container
            // does not stop the others.
            isFullHardware = Menu_service_fr.full_hardware;

            CreateInfo1();
            CreateInfo2();
            CreateInfo3();
            CreateInfo4();
             
            Android.Util.Log.Debug("WARNING !!!", "Перерисовка полей");
        }

        private void CreateInfo1()
        {
            // The group container is found by id in the activity on every rebuild, not cached
            // between calls.
            Lay1info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.Layout_info3_ll);


            if (Lay1info_ll != null)
            {
                // The row views are reused across rebuilds, and Android refuses to add a view that
                // already has a parent. Clearing the container first detaches them so the AddView
                // calls at the end can succeed.
                Lay1info_ll.RemoveAllViews();
                while (Lay1info_ll.ChildCount != 0)
                {

                }
            }
            else
            {
                // If the container is absent, nothing is built. The row fields keep whatever an
                // earlier rebuild set, or stay null, and UpdateInfo1 checks Lay1info_ll first.
                return;
            }


            // Group header with the shared background colour and text two units smaller than the
            // row labels.
            TextView serviceMenuInfo_1 = new TextView(activity);
            
            LinearLayout.LayoutParams tParams = new LinearLayout.LayoutParams(
                    LinearLayout.LayoutParams.MatchParent,
                    LinearLayout.LayoutParams.WrapContent);

            tParams.SetMargins(5, 5, 5, 5);

            serviceMenuInfo_1.LayoutParameters = tParams;
            serviceMenuInfo_1.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.lightGoldenrodYellow)));
            serviceMenuInfo_1.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize - 2);
            serviceMenuInfo_1.SetText(global::Enums.StringNames.service_info1, TextView.BufferType.Normal);



            info1_alarm_iv = (ImageView)infoView1_1.FindViewById(Resource.Id.iv_control);
            RelativeLayout.LayoutParams tParams1 =
                    (RelativeLayout.LayoutParams)info1_alarm_iv.LayoutParameters;
            // The icon size is derived from the text size. With TextSize 16 the value is
            // (int)(16*2.5) = 40 dip, which ApplyDimension turns into 80 px on a display with
            // density 2.0. A TextSize of 15 gives 37.5, which is truncated to 37 dip.
            tParams1.Width = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip,
                (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            tParams1.Height = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip,
                (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);

            // This one params object is then assigned to the other icons of the group, so all
            // icons share the same size.
            info1_alarm_iv.LayoutParameters = tParams1;

            info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info1_alarm_iv.Visibility = ViewStates.Visible;


            info1_alarm_txt = (TextView)infoView1_1.FindViewById(Resource.Id.info_text);
            info1_alarm_txt.SetText(global::Enums.StringNames.Alarm_signal, TextView.BufferType.Normal);
            info1_alarm_txt.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);

            info1_alarm_info = (TextView)infoView1_1.FindViewById(Resource.Id.info_state);
            info1_alarm_info.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize - 4);
            // Placeholder text shown until UpdateInfo1 writes the alarm state. The eeprom and
            // infection rows below use the same approach.
            info1_alarm_info.SetText("1 ", TextView.BufferType.Editable);
            info1_alarm_info.Visibility = ViewStates.Visible;


            //========================================================

            LinearLayout.LayoutParams tps = new LinearLayout.LayoutParams(
                    LinearLayout.LayoutParams.MatchParent, 2);

            tParams.SetMargins(5, 5, 5, 5);



            // A 2-pixel full-width coloured strip used as a divider between rows. The same params
            // object is shared by all dividers in the group.
            TextView separator_1 = new TextView(activity)
            { LayoutParameters = tps };
            separator_1.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.lightGoldenrodYellow)));



            // Starts with the neutral info icon. UpdateInfo1 swaps in icon 1 or 2 depending on the
            // error bit.
            info1_eeprom_iv = (ImageView)infoView1_2.FindViewById(Resource.Id.iv_control);
            info1_eeprom_iv.LayoutParameters = tParams1;

            info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info1_eeprom_iv.Visibility = ViewStates.Visible;


            info1_eeprom_txt = (TextView)infoView1_2.FindViewById(Resource.Id.info_text);
            info1_eeprom_txt.SetText(global::Enums.StringNames.eeprom, TextView.BufferType.Normal);
            info1_eeprom_txt.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            info1_eeprom_txt.Visibility = ViewStates.Visible;

            info1_eeprom_info = (TextView)infoView1_2.FindViewById(Resource.Id.info_state);
            info1_eeprom_info.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info1_eeprom_info.SetText("2 ", TextView.BufferType.Normal);
            info1_eeprom_info.Visibility = ViewStates.Visible;


            //========================================================

            TextView separator_2 = new TextView(activity)
            { LayoutParameters = tps };
            separator_2.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.lightGoldenrodYellow)));


            // The infection icon is replaced by UpdateInfo1 with a drawable chosen from the
            // extended error code.
            info1_infection_iv = (ImageView)infoView1_3.FindViewById(Resource.Id.iv_control);
            info1_infection_iv.LayoutParameters = tParams1;
            info1_infection_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));


            info1_infection_txt = (TextView)infoView1_3.FindViewById(Resource.Id.info_text);
            info1_infection_txt.SetText(global::Enums.StringNames.Infection_camera, TextView.BufferType.Normal);
            info1_infection_txt.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);

            info1_infection_info = (TextView)infoView1_3.FindViewById(Resource.Id.info_state);
            info1_infection_info.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info1_infection_info.SetText("3 ", TextView.BufferType.Normal);



            //========================================================



            Lay1info_ll.AddView(serviceMenuInfo_1);
            // The final order is header, then each row, with a divider before every row after the
            // first.
            Lay1info_ll.AddView(infoView1_1);

            Lay1info_ll.AddView(separator_1);
            Lay1info_ll.AddView(infoView1_2);

            Lay1info_ll.AddView(separator_2);
            Lay1info_ll.AddView(infoView1_3);

        }


        private void CreateInfo2()
        {
            // Same pattern as CreateInfo1, but for the live-reading group.
            Lay2info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.Layout_info4_ll);


            if (Lay2info_ll != null)
            {
                Lay2info_ll.RemoveAllViews();
                while (Lay2info_ll.ChildCount != 0)
                {

                }
            }
            else
            {
                return;
            }


            TextView serviceMenuInfo_2 = new TextView(activity);
            
            LinearLayout.LayoutParams tParams = new LinearLayout.LayoutParams(
                    LinearLayout.LayoutParams.MatchParent,
                    LinearLayout.LayoutParams.WrapContent);

            tParams.SetMargins(5, 5, 5, 5);

            serviceMenuInfo_2.LayoutParameters = tParams;
            serviceMenuInfo_2.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.lightGoldenrodYellow)));
            serviceMenuInfo_2.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize - 2);
            serviceMenuInfo_2.SetText(global::Enums.StringNames.service_info2, TextView.BufferType.Normal);

            //========================================================

            info2_lvl_smoke_iv = (ImageView)infoView2_1.FindViewById(Resource.Id.iv_control);
            RelativeLayout.LayoutParams tParams1 =
                    (RelativeLayout.LayoutParams)info2_lvl_smoke_iv.LayoutParameters;
            tParams1.Width = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip,
                (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            tParams1.Height = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip,
                (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);

            info2_lvl_smoke_iv.LayoutParameters = tParams1;

            info2_lvl_smoke_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            // Icons in this group are invisible, not gone, so they still take space and keep the
            // labels aligned with the other groups.
            info2_lvl_smoke_iv.Visibility = ViewStates.Invisible;


            info2_lvl_smoke_txt = (TextView)infoView2_1.FindViewById(Resource.Id.info_text);
            info2_lvl_smoke_txt.Text = global::Enums.StringNames.Lvl_smoke;
            info2_lvl_smoke_txt.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            // The rule is added to the label's own layout params to centre it vertically, since
            // the state line under it is hidden.
            RelativeLayout.LayoutParams tParams4 =
                    (RelativeLayout.LayoutParams)infoView2_1.FindViewById(Resource.Id.info_text).LayoutParameters;
            tParams4.AddRule(LayoutRules.CenterVertical);
            info2_lvl_smoke_txt.LayoutParameters = tParams4;


            info2_lvl_smoke_info = (TextView)infoView2_1.FindViewById(Resource.Id.info_state);
            info2_lvl_smoke_info.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize - 4);
            // The state line is gone because the value is shown in ext_btn instead.
            info2_lvl_smoke_info.Visibility = ViewStates.Gone;


            // ext_btn only displays the reading here; no click handler is attached. UpdateInfo2
            // fills it once StID has more than eight bytes.
            info2_lvl_smoke_txt_ext = (TextView)infoView2_1.FindViewById(Resource.Id.ext_btn);
            info2_lvl_smoke_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            info2_lvl_smoke_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info2_lvl_smoke_txt_ext.SetBackgroundResource(Resource.Drawable.TextButtonBorder);

            //========================================================

            LinearLayout.LayoutParams tps = new LinearLayout.LayoutParams(
                    LinearLayout.LayoutParams.MatchParent, 2);

            tParams.SetMargins(5, 5, 5, 5);


            TextView separator_1 = new TextView(activity)
            { LayoutParameters = tps };
            separator_1.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.lightGoldenrodYellow)));


            //========================================================

            info2_lvl_zero_iv = (ImageView)infoView2_2.FindViewById(Resource.Id.iv_control);
            info2_lvl_zero_iv.LayoutParameters = tParams1;

            info2_lvl_zero_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info2_lvl_zero_iv.Visibility = ViewStates.Invisible;


            info2_lvl_zero_txt = (TextView)infoView2_2.FindViewById(Resource.Id.info_text);
            info2_lvl_zero_txt.Text = global::Enums.StringNames.Lvl_zero;
            info2_lvl_zero_txt.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            RelativeLayout.LayoutParams tParams5 =
                    (RelativeLayout.LayoutParams)infoView2_2.FindViewById(Resource.Id.info_text).LayoutParameters;
            tParams5.AddRule(LayoutRules.CenterVertical);
            info2_lvl_zero_txt.LayoutParameters = tParams5;


            info2_lvl_zero_info = (TextView)infoView2_2.FindViewById(Resource.Id.info_state);
            info2_lvl_zero_info.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info2_lvl_zero_info.Visibility = ViewStates.Gone;


            info2_lvl_zero_txt_ext = (TextView)infoView2_2.FindViewById(Resource.Id.ext_btn);
            info2_lvl_zero_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            info2_lvl_zero_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info2_lvl_zero_txt_ext.SetBackgroundResource(Resource.Drawable.TextButtonBorder);

            //========================================================

            TextView separator_2 = new TextView(activity)
            { LayoutParameters = tps };
            separator_2.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.lightGoldenrodYellow)));

            //========================================================

            info2_offset_iv = (ImageView)infoView2_3.FindViewById(Resource.Id.iv_control);
            info2_offset_iv.LayoutParameters = tParams1;

            info2_offset_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info2_offset_iv.Visibility = ViewStates.Invisible;


            info2_offset_txt = (TextView)infoView2_3.FindViewById(Resource.Id.info_text);
            info2_offset_txt.Text = global::Enums.StringNames.Offset;
            info2_offset_txt.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            RelativeLayout.LayoutParams tParams6 =
                    (RelativeLayout.LayoutParams)infoView2_3.FindViewById(Resource.Id.info_text).LayoutParameters;
            tParams6.AddRule(LayoutRules.CenterVertical);
            info2_offset_txt.LayoutParameters = tParams6;


            info2_offset_info = (TextView)infoView2_3.FindViewById(Resource.Id.info_state);
            info2_offset_info.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info2_offset_info.Visibility = ViewStates.Gone;


            info2_offset_txt_ext = (TextView)infoView2_3.FindViewById(Resource.Id.ext_btn);
            info2_offset_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            info2_offset_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info2_offset_txt_ext.SetBackgroundResource(Resource.Drawable.TextButtonBorder);

            //========================================================


            TextView separator_3 = new TextView(activity)
            { LayoutParameters = tps };
            separator_3.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.lightGoldenrodYellow)));


            //========================================================

            info2_temp_iv = (ImageView)infoView2_4.FindViewById(Resource.Id.iv_control);
            info2_temp_iv.LayoutParameters = tParams1;

            info2_temp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info2_temp_iv.Visibility = ViewStates.Invisible;


            info2_temp_txt = (TextView)infoView2_4.FindViewById(Resource.Id.info_text);
            info2_temp_txt.Text = global::Enums.StringNames.Temperature_full;
            info2_temp_txt.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            RelativeLayout.LayoutParams tParams7 =
                    (RelativeLayout.LayoutParams)infoView2_4.FindViewById(Resource.Id.info_text).LayoutParameters;
            tParams7.AddRule(LayoutRules.CenterVertical);
            info2_temp_txt.LayoutParameters = tParams7;


            info2_temp_info = (TextView)infoView2_4.FindViewById(Resource.Id.info_state);
            info2_temp_info.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info2_temp_info.Visibility = ViewStates.Gone;


            info2_temp_txt_ext = (TextView)infoView2_4.FindViewById(Resource.Id.ext_btn);
            info2_temp_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            info2_temp_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info2_temp_txt_ext.SetBackgroundResource(Resource.Drawable.TextButtonBorder);

            //========================================================

            TextView separator_4 = new TextView(activity)
            { LayoutParameters = tps };
            separator_4.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.lightGoldenrodYellow)));

            //========================================================

            info2_i_led_iv = (ImageView)infoView2_5.FindViewById(Resource.Id.iv_control);
            info2_i_led_iv.LayoutParameters = tParams1;

            info2_i_led_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info2_i_led_iv.Visibility = ViewStates.Invisible;


            info2_i_led_txt = (TextView)infoView2_5.FindViewById(Resource.Id.info_text);
            info2_i_led_txt.Text = global::Enums.StringNames.I_led;
            info2_i_led_txt.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            RelativeLayout.LayoutParams tParams8 =
                    (RelativeLayout.LayoutParams)infoView2_5.FindViewById(Resource.Id.info_text).LayoutParameters;
            tParams8.AddRule(LayoutRules.CenterVertical);
            info2_i_led_txt.LayoutParameters = tParams8;


            info2_i_led_info = (TextView)infoView2_5.FindViewById(Resource.Id.info_state);
            info2_i_led_info.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info2_i_led_info.Visibility = ViewStates.Gone;


            info2_i_led_txt_ext = (TextView)infoView2_5.FindViewById(Resource.Id.ext_btn);
            info2_i_led_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            info2_i_led_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info2_i_led_txt_ext.SetBackgroundResource(Resource.Drawable.TextButtonBorder);

            //========================================================

            TextView separator_5 = new TextView(activity)
            { LayoutParameters = tps };
            separator_5.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.lightGoldenrodYellow)));


            //========================================================

            info2_u_iv = (ImageView)infoView2_6.FindViewById(Resource.Id.iv_control);
            info2_u_iv.LayoutParameters = tParams1;

            info2_u_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info2_u_iv.Visibility = ViewStates.Invisible;


            info2_u_txt = (TextView)infoView2_6.FindViewById(Resource.Id.info_text);
            info2_u_txt.Text = global::Enums.StringNames.u_full;
            info2_u_txt.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            RelativeLayout.LayoutParams tParams9 =
                    (RelativeLayout.LayoutParams)infoView2_6.FindViewById(Resource.Id.info_text).LayoutParameters;
            tParams9.AddRule(LayoutRules.CenterVertical);
            info2_u_txt.LayoutParameters = tParams9;


            info2_u_info = (TextView)infoView2_6.FindViewById(Resource.Id.info_state);
            info2_u_info.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info2_u_info.Visibility = ViewStates.Gone;


            info2_u_txt_ext = (TextView)infoView2_6.FindViewById(Resource.Id.ext_btn);
            info2_u_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            info2_u_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info2_u_txt_ext.SetBackgroundResource(Resource.Drawable.TextButtonBorder);

            //========================================================

            Lay2info_ll.AddView(serviceMenuInfo_2);
            // Six rows go in display order, each after a divider except the first.
            Lay2info_ll.AddView(infoView2_1);

            Lay2info_ll.AddView(separator_1);
            Lay2info_ll.AddView(infoView2_2);

            Lay2info_ll.AddView(separator_2);
            Lay2info_ll.AddView(infoView2_3);

            Lay2info_ll.AddView(separator_3);
            Lay2info_ll.AddView(infoView2_4);

            Lay2info_ll.AddView(separator_4);
            Lay2info_ll.AddView(infoView2_5);

            Lay2info_ll.AddView(separator_5);
            Lay2info_ll.AddView(infoView2_6);

        }

        private void CreateInfo3()
        {
            // Builds the switch group. The container is found by id each time and the method
            // returns if it is absent.
            Lay3info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.Layout_save_ll);


            if (Lay3info_ll != null)
            {
                Lay3info_ll.RemoveAllViews();
                while (Lay3info_ll.ChildCount != 0)
                {

                }
            }
            else
            {
                return;
            }

            //в Режиме работы
            TextView _ipdota_serviceMenu_safeInfo = 
                new TextView(activity);
            LinearLayout.LayoutParams _ipdota_serviceTitleParams = new LinearLayout.LayoutParams(
                LinearLayout.LayoutParams.MatchParent,
                LinearLayout.LayoutParams.WrapContent);
            _ipdota_serviceTitleParams.SetMargins(5, 5, 5, 5);
            _ipdota_serviceMenu_safeInfo.LayoutParameters = _ipdota_serviceTitleParams;
            _ipdota_serviceMenu_safeInfo.SetBackgroundColor(
                Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.lightGoldenrodYellow)));
            _ipdota_serviceMenu_safeInfo.SetTextSize(
                Android.Util.ComplexUnitType.Dip, MainActivity.TextSize - 2);
            _ipdota_serviceMenu_safeInfo.Text = global::Enums.StringNames.Mode_work;




            info3_comp_temp_iv = (ImageView)infoView3_1.FindViewById(Resource.Id.iv_control);
            RelativeLayout.LayoutParams _ipdota_tParams1 =
                    (RelativeLayout.LayoutParams)info3_comp_temp_iv.LayoutParameters;
            _ipdota_tParams1.Width =
                (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip,
                (int)(MainActivity.TextSize * 2.5),
                Resources.DisplayMetrics);
            _ipdota_tParams1.Height = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip,
                (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);

            info3_comp_temp_iv.LayoutParameters = _ipdota_tParams1;

            // The save icon starts invisible and not clickable. UpdateSaveInfo shows it and makes
            // it clickable only when the switch differs from its EEPROM bit.
            info3_comp_temp_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info3_comp_temp_iv.Visibility = ViewStates.Invisible;
            info3_comp_temp_iv.Clickable = false;
            // The rows survive rebuilds, so the handler is removed before it is added. Without the
            // removal, each rebuild would add another subscription and one tap would save several
            // times.
            info3_comp_temp_iv.Click -= SaveIcon_Click;
            info3_comp_temp_iv.Click += SaveIcon_Click;

            RelativeLayout.LayoutParams _ipdota_tParams2 =
                    (RelativeLayout.LayoutParams)infoView3_1.FindViewById(Resource.Id.info_text).LayoutParameters;
            _ipdota_tParams2.AddRule(LayoutRules.CenterVertical);

            info3_comp_temp_txt = (TextView)infoView3_1.FindViewById(Resource.Id.info_text);
            info3_comp_temp_txt.Text = global::Enums.StringNames.comp_temp;
            info3_comp_temp_txt.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            info3_comp_temp_txt.LayoutParameters = _ipdota_tParams2;


            info3_comp_temp_info = (TextView)infoView3_1.FindViewById(Resource.Id.info_state);
            info3_comp_temp_info.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info3_comp_temp_info.Visibility = ViewStates.Gone;


            // The switch state is compared with EEPROM in UpdateSaveInfo and packed into the new
            // bytes by GetNewEEPROM.
            info3_comp_temp_switch = (Switch)infoView3_1.FindViewById(Resource.Id.button3);
            info3_comp_temp_switch.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            info3_comp_temp_switch.SetTypeface(null, TypefaceStyle.Bold);

            // Called with the row and the hardware flag. The same call follows each switch row and
            // each level row.
            Menu_service_fr.ElementsEnable(infoView3_1, isFullHardware);

            //========================================================

            LinearLayout.LayoutParams _ipdota_tps = new LinearLayout.LayoutParams(
                    LinearLayout.LayoutParams.MatchParent, 2);

            _ipdota_serviceTitleParams.SetMargins(5, 5, 5, 5);


            TextView _ipdota_separator_1 = new TextView(activity)
            { LayoutParameters = _ipdota_tps };
            _ipdota_separator_1.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.lightGoldenrodYellow)));


            //========================================================

            info3_comp_infect_iv = (ImageView)infoView3_2.FindViewById(Resource.Id.iv_control);
            info3_comp_infect_iv.LayoutParameters = _ipdota_tParams1;

            info3_comp_infect_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info3_comp_infect_iv.Visibility = ViewStates.Invisible;
            info3_comp_infect_iv.Clickable = false;
            info3_comp_infect_iv.Click -= SaveIcon_Click;
            info3_comp_infect_iv.Click += SaveIcon_Click;


            info3_comp_infect_txt = (TextView)infoView3_2.FindViewById(Resource.Id.info_text);
            info3_comp_infect_txt.Text = global::Enums.StringNames.comp_infect;
            info3_comp_infect_txt.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            RelativeLayout.LayoutParams _ipdota_tParams4 =
                    (RelativeLayout.LayoutParams)infoView3_2.FindViewById(Resource.Id.info_text).LayoutParameters;
            _ipdota_tParams4.AddRule(LayoutRules.CenterVertical);
            info3_comp_infect_txt.LayoutParameters = _ipdota_tParams4;


            info3_comp_infect_info = (TextView)infoView3_2.FindViewById(Resource.Id.info_state);
            info3_comp_infect_info.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info3_comp_infect_info.Visibility = ViewStates.Gone;


            info3_comp_infect_switch = (Switch)infoView3_2.FindViewById(Resource.Id.button3);
            info3_comp_infect_switch.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            info3_comp_infect_switch.SetTypeface(null, TypefaceStyle.Bold);

            Menu_service_fr.ElementsEnable(infoView3_2, isFullHardware);

            //========================================================


            TextView _ipdota_separator_2 = new TextView(activity)
            { LayoutParameters = _ipdota_tps };
            _ipdota_separator_2.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.lightGoldenrodYellow)));


            //========================================================

            info3_flash_iv = (ImageView)infoView3_3.FindViewById(Resource.Id.iv_control);
            info3_flash_iv.LayoutParameters = _ipdota_tParams1;

            info3_flash_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info3_flash_iv.Visibility = ViewStates.Invisible;
            info3_flash_iv.Clickable = false;
            // The flash, iso, timeout and rg icons are wired to SaveEEPROM_Click, which saves
            // without checking Clickable. The first two switch icons use SaveIcon_Click, which
            // does check it.
            info3_flash_iv.Click -= SaveEEPROM_Click;
            info3_flash_iv.Click += SaveEEPROM_Click;

            RelativeLayout.LayoutParams _ipdota_tParams6 =
                    (RelativeLayout.LayoutParams)infoView3_3.FindViewById(Resource.Id.info_text).LayoutParameters;
            _ipdota_tParams6.AddRule(LayoutRules.CenterVertical);

            info3_flash_txt = (TextView)infoView3_3.FindViewById(Resource.Id.info_text);
            info3_flash_txt.Text = global::Enums.StringNames.Flash_in_d;
            info3_flash_txt.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            info3_flash_txt.LayoutParameters = _ipdota_tParams6;


            info3_flash_info = (TextView)infoView3_3.FindViewById(Resource.Id.info_state);
            info3_flash_info.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info3_flash_info.Visibility = ViewStates.Gone;


            info3_flash_switch = (Switch)infoView3_3.FindViewById(Resource.Id.button3);
            info3_flash_switch.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            info3_flash_switch.SetTypeface(null, TypefaceStyle.Bold);

            Menu_service_fr.ElementsEnable(infoView3_3, isFullHardware);

            //========================================================

            TextView _ipdota_separator_3 = new TextView(activity)
            { LayoutParameters = _ipdota_tps };
            _ipdota_separator_3.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.lightGoldenrodYellow)));


            //========================================================

            info3_iso_iv = (ImageView)infoView3_4.FindViewById(Resource.Id.iv_control);
            info3_iso_iv.LayoutParameters = _ipdota_tParams1;

            info3_iso_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info3_iso_iv.Visibility = ViewStates.Invisible;
            info3_iso_iv.Clickable = false;
            info3_iso_iv.Click -= SaveEEPROM_Click;
            info3_iso_iv.Click += SaveEEPROM_Click;


            RelativeLayout.LayoutParams _ipdota_tParams8 =
                    (RelativeLayout.LayoutParams)infoView3_4.FindViewById(Resource.Id.info_text).LayoutParameters;
            _ipdota_tParams8.AddRule(LayoutRules.CenterVertical);

            info3_iso_txt = (TextView)infoView3_4.FindViewById(Resource.Id.info_text);
            info3_iso_txt.Text = global::Enums.StringNames.iso0a;
            info3_iso_txt.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            info3_iso_txt.LayoutParameters = _ipdota_tParams8;


            info3_iso_info = (TextView)infoView3_4.FindViewById(Resource.Id.info_state);
            info3_iso_info.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info3_iso_info.Visibility = ViewStates.Gone;


            info3_iso_switch = (Switch)infoView3_4.FindViewById(Resource.Id.button3);
            info3_iso_switch.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            info3_iso_switch.SetTypeface(null, TypefaceStyle.Bold);

            Menu_service_fr.ElementsEnable(infoView3_4, isFullHardware);

            //========================================================

            TextView _ipdota_separator_4 = new TextView(activity)
            { LayoutParameters = _ipdota_tps };
            _ipdota_separator_4.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.lightGoldenrodYellow)));


            //========================================================

            info3_timeout_iv = (ImageView)infoView3_5.FindViewById(Resource.Id.iv_control);
            info3_timeout_iv.LayoutParameters = _ipdota_tParams1;

            info3_timeout_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info3_timeout_iv.Visibility = ViewStates.Invisible;
            info3_timeout_iv.Clickable = false;
            info3_timeout_iv.Click -= SaveEEPROM_Click;
            info3_timeout_iv.Click += SaveEEPROM_Click;

            RelativeLayout.LayoutParams _ipdota_tParams10 =
                    (RelativeLayout.LayoutParams)infoView3_5.FindViewById(Resource.Id.info_text).LayoutParameters;
            _ipdota_tParams10.AddRule(LayoutRules.CenterVertical);

            info3_timeout_txt = (TextView)infoView3_5.FindViewById(Resource.Id.info_text);
            info3_timeout_txt.Text = global::Enums.StringNames.Off_timeout;
            info3_timeout_txt.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            info3_timeout_txt.LayoutParameters = _ipdota_tParams10;


            info3_timeout_info = (TextView)infoView3_5.FindViewById(Resource.Id.info_state);
            info3_timeout_info.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info3_timeout_info.Visibility = ViewStates.Gone;


            info3_timeout_switch = (Switch)infoView3_5.FindViewById(Resource.Id.button3);
            info3_timeout_switch.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            info3_timeout_switch.SetTypeface(null, TypefaceStyle.Bold);

            Menu_service_fr.ElementsEnable(infoView3_5, isFullHardware);

            //========================================================

            TextView _ipdota_separator_5 = new TextView(activity)
            { LayoutParameters = _ipdota_tps };
            _ipdota_separator_5.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.lightGoldenrodYellow)));


            //========================================================

            info3_rg_iv = (ImageView)infoView3_6.FindViewById(Resource.Id.iv_control);
            info3_rg_iv.LayoutParameters = _ipdota_tParams1;

            info3_rg_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info3_rg_iv.Visibility = ViewStates.Invisible;
            info3_rg_iv.Clickable = false;
            info3_rg_iv.Click -= SaveEEPROM_Click;
            info3_rg_iv.Click += SaveEEPROM_Click;

            RelativeLayout.LayoutParams _ipdota_tParams12 =
                    (RelativeLayout.LayoutParams)infoView3_6.FindViewById(Resource.Id.info_text).LayoutParameters;
            _ipdota_tParams12.AddRule(LayoutRules.CenterVertical);

            info3_rg_txt = (TextView)infoView3_6.FindViewById(Resource.Id.info_text);
            info3_rg_txt.Text = global::Enums.StringNames.rg_led;
            info3_rg_txt.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            info3_rg_txt.LayoutParameters = _ipdota_tParams12;


            info3_rg_info = (TextView)infoView3_6.FindViewById(Resource.Id.info_state);
            info3_rg_info.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info3_rg_info.Visibility = ViewStates.Gone;


            info3_rg_switch = (Switch)infoView3_6.FindViewById(Resource.Id.button3);
            info3_rg_switch.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            info3_rg_switch.SetTypeface(null, TypefaceStyle.Bold);

            Menu_service_fr.ElementsEnable(infoView3_6, isFullHardware);

            //========================================================

            Lay3info_ll.AddView(_ipdota_serviceMenu_safeInfo);
            // Six switch rows in display order, separated by dividers.
            Lay3info_ll.AddView(infoView3_1);

            Lay3info_ll.AddView(_ipdota_separator_1);
            Lay3info_ll.AddView(infoView3_2);

            Lay3info_ll.AddView(_ipdota_separator_2);
            Lay3info_ll.AddView(infoView3_3);

            Lay3info_ll.AddView(_ipdota_separator_3);
            Lay3info_ll.AddView(infoView3_4);

            Lay3info_ll.AddView(_ipdota_separator_4);
            Lay3info_ll.AddView(infoView3_5);

            Lay3info_ll.AddView(_ipdota_separator_5);
            Lay3info_ll.AddView(infoView3_6);

        }

        private void CreateInfo4()
        {
            // Builds the level group. Each row's ext_btn opens the value dialog and each icon is a
            // save button.
            Lay4info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.Layout_custom_resources0_ll);


            if (Lay4info_ll != null)
            {
                Lay4info_ll.RemoveAllViews();
                while (Lay4info_ll.ChildCount != 0)
                {

                }
            }
            else
            {
                return;
            }

            TextView _ipdota_serviceMenu_resourcesInfo = new TextView(activity);
            
            LinearLayout.LayoutParams _ipdota_tParams = new LinearLayout.LayoutParams(
                    LinearLayout.LayoutParams.MatchParent,
                    LinearLayout.LayoutParams.WrapContent);

            _ipdota_tParams.SetMargins(5, 5, 5, 5);

            _ipdota_serviceMenu_resourcesInfo.LayoutParameters = _ipdota_tParams;
            _ipdota_serviceMenu_resourcesInfo.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.lightGoldenrodYellow)));
            _ipdota_serviceMenu_resourcesInfo.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize - 2);
            _ipdota_serviceMenu_resourcesInfo.Text = global::Enums.StringNames.service_info4;

            //========================================================

            info4_fon0dbm_iv = (ImageView)infoView4_1.FindViewById(Resource.Id.iv_control);
            RelativeLayout.LayoutParams tParams1 =
                    (RelativeLayout.LayoutParams)info4_fon0dbm_iv.LayoutParameters;
            tParams1.Width = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip,
                (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            tParams1.Height = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip,
                (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);

            info4_fon0dbm_iv.LayoutParameters = tParams1;

            info4_fon0dbm_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_fon0dbm_iv.Visibility = ViewStates.Invisible;
            info4_fon0dbm_iv.Clickable = false;
            info4_fon0dbm_iv.Click -= SaveEEPROM_Click;
            info4_fon0dbm_iv.Click += SaveEEPROM_Click;

            info4_fon0dbm_txt = (TextView)infoView4_1.FindViewById(Resource.Id.info_text);
            info4_fon0dbm_txt.Text = global::Enums.StringNames.fon0dbm;
            info4_fon0dbm_txt.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            RelativeLayout.LayoutParams tParams2 =
                    (RelativeLayout.LayoutParams)infoView4_1.FindViewById(Resource.Id.info_text).LayoutParameters;
            tParams2.AddRule(LayoutRules.CenterVertical);
            info4_fon0dbm_txt.LayoutParameters = tParams2;


            info4_fon0dbm_info = (TextView)infoView4_1.FindViewById(Resource.Id.info_state);
            info4_fon0dbm_info.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info4_fon0dbm_info.Visibility = ViewStates.Gone;


            info4_fon0dbm_txt_ext = (TextView)infoView4_1.FindViewById(Resource.Id.ext_btn);
            info4_fon0dbm_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            info4_fon0dbm_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            // The level buttons use the V2 border drawable, unlike the read-only buttons of the
            // live-reading group.
            info4_fon0dbm_txt_ext.SetBackgroundResource(Resource.Drawable.TextButtonV2Border);
            // The same remove-then-add pattern keeps exactly one dialog handler per button across
            // rebuilds.
            info4_fon0dbm_txt_ext.Click -= Fon0dbmExt_Click;
            info4_fon0dbm_txt_ext.Click += Fon0dbmExt_Click;

            Menu_service_fr.ElementsEnable(infoView4_1, isFullHardware);

            //========================================================

            LinearLayout.LayoutParams tps = new LinearLayout.LayoutParams(
                    LinearLayout.LayoutParams.MatchParent, 2);

            _ipdota_tParams.SetMargins(5, 5, 5, 5);

            TextView separator_1 = new TextView(activity)
            { LayoutParameters = tps };
            separator_1.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.lightGoldenrodYellow)));


            //========================================================

            info4_i_led_iv = (ImageView)infoView4_2.FindViewById(Resource.Id.iv_control);
            info4_i_led_iv.LayoutParameters = tParams1;

            info4_i_led_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_i_led_iv.Visibility = ViewStates.Invisible;
            info4_i_led_iv.Clickable = false;
            info4_i_led_iv.Click -= SaveEEPROM_Click;
            info4_i_led_iv.Click += SaveEEPROM_Click;

            info4_i_led_txt = (TextView)infoView4_2.FindViewById(Resource.Id.info_text);
            info4_i_led_txt.Text = global::Enums.StringNames.I_led;
            info4_i_led_txt.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            RelativeLayout.LayoutParams tParams4 =
                    (RelativeLayout.LayoutParams)infoView4_2.FindViewById(Resource.Id.info_text).LayoutParameters;
            tParams4.AddRule(LayoutRules.CenterVertical);
            info4_i_led_txt.LayoutParameters = tParams4;


            info4_i_led_info = (TextView)infoView4_2.FindViewById(Resource.Id.info_state);
            info4_i_led_info.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info4_i_led_info.Visibility = ViewStates.Gone;


            info4_i_led_txt_ext = (TextView)infoView4_2.FindViewById(Resource.Id.ext_btn);
            info4_i_led_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            info4_i_led_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_i_led_txt_ext.SetBackgroundResource(Resource.Drawable.TextButtonV2Border);
            info4_i_led_txt_ext.Click -= ILedExt_Click;
            info4_i_led_txt_ext.Click += ILedExt_Click;

            Menu_service_fr.ElementsEnable(infoView4_2, isFullHardware);

            //========================================================

            TextView separator_2 = new TextView(activity)
            { LayoutParameters = tps };
            separator_2.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.lightGoldenrodYellow)));

            //========================================================

            info4_imp_time_iv = (ImageView)infoView4_3.FindViewById(Resource.Id.iv_control);
            info4_imp_time_iv.LayoutParameters = tParams1;

            info4_imp_time_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_imp_time_iv.Visibility = ViewStates.Invisible;
            info4_imp_time_iv.Clickable = false;
            info4_imp_time_iv.Click -= SaveEEPROM_Click;
            info4_imp_time_iv.Click += SaveEEPROM_Click;

            RelativeLayout.LayoutParams tParams5 =
                    (RelativeLayout.LayoutParams)infoView4_3.FindViewById(Resource.Id.info_text).LayoutParameters;
            tParams5.AddRule(LayoutRules.CenterVertical);

            info4_imp_time_txt = (TextView)infoView4_3.FindViewById(Resource.Id.info_text);
            info4_imp_time_txt.Text = global::Enums.StringNames.impusle_time;
            info4_imp_time_txt.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            info4_imp_time_txt.LayoutParameters = tParams5;


            info4_imp_time_info = (TextView)infoView4_3.FindViewById(Resource.Id.info_state);
            info4_imp_time_info.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info4_imp_time_info.Visibility = ViewStates.Gone;


            info4_imp_time_txt_ext = (TextView)infoView4_3.FindViewById(Resource.Id.ext_btn);
            info4_imp_time_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            info4_imp_time_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_imp_time_txt_ext.SetBackgroundResource(Resource.Drawable.TextButtonV2Border);
            info4_imp_time_txt_ext.Click -= ImpTimeExt_Click;
            info4_imp_time_txt_ext.Click += ImpTimeExt_Click;

            Menu_service_fr.ElementsEnable(infoView4_3, isFullHardware);

            //========================================================

            TextView separator_3 = new TextView(activity)
            { LayoutParameters = tps };
            separator_3.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.lightGoldenrodYellow)));


            //========================================================

            info4_imp_pwr_iv = (ImageView)infoView4_4.FindViewById(Resource.Id.iv_control);
            info4_imp_pwr_iv.LayoutParameters = tParams1;

            info4_imp_pwr_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_imp_pwr_iv.Visibility = ViewStates.Invisible;
            info4_imp_pwr_iv.Clickable = false;
            info4_imp_pwr_iv.Click -= SaveEEPROM_Click;
            info4_imp_pwr_iv.Click += SaveEEPROM_Click;

            RelativeLayout.LayoutParams tParams7 =
                    (RelativeLayout.LayoutParams)infoView4_4.FindViewById(Resource.Id.info_text).LayoutParameters;
            tParams7.AddRule(LayoutRules.CenterVertical);

            info4_imp_pwr_txt = (TextView)infoView4_4.FindViewById(Resource.Id.info_text);
            info4_imp_pwr_txt.Text = global::Enums.StringNames.Power_impulse;
            info4_imp_pwr_txt.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            info4_imp_pwr_txt.LayoutParameters = tParams7;


            info4_imp_pwr_info = (TextView)infoView4_4.FindViewById(Resource.Id.info_state);
            info4_imp_pwr_info.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info4_imp_pwr_info.Visibility = ViewStates.Gone;


            info4_imp_pwr_txt_ext = (TextView)infoView4_4.FindViewById(Resource.Id.ext_btn);
            info4_imp_pwr_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            info4_imp_pwr_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_imp_pwr_txt_ext.SetBackgroundResource(Resource.Drawable.TextButtonV2Border);
            info4_imp_pwr_txt_ext.Click -= ImpPwrExt_Click;
            info4_imp_pwr_txt_ext.Click += ImpPwrExt_Click;

            Menu_service_fr.ElementsEnable(infoView4_4, isFullHardware);

            //========================================================

            TextView separator_4 = new TextView(activity)
            { LayoutParameters = tps };
            separator_4.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.lightGoldenrodYellow)));


            //========================================================

            info4_lvl_alarm_iv = (ImageView)infoView4_5.FindViewById(Resource.Id.iv_control);
            info4_lvl_alarm_iv.LayoutParameters = tParams1;

            info4_lvl_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_lvl_alarm_iv.Visibility = ViewStates.Invisible;
            info4_lvl_alarm_iv.Clickable = false;
            info4_lvl_alarm_iv.Click -= SaveEEPROM_Click;
            info4_lvl_alarm_iv.Click += SaveEEPROM_Click;

            RelativeLayout.LayoutParams tParams9 =
                   (RelativeLayout.LayoutParams)infoView4_5.FindViewById(Resource.Id.info_text).LayoutParameters;
            tParams9.AddRule(LayoutRules.CenterVertical);

            info4_lvl_alarm_txt = (TextView)infoView4_5.FindViewById(Resource.Id.info_text);
            info4_lvl_alarm_txt.Text = global::Enums.StringNames.Lvl_alarm;
            info4_lvl_alarm_txt.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            info4_lvl_alarm_txt.LayoutParameters = tParams9;


            info4_lvl_alarm_info = (TextView)infoView4_5.FindViewById(Resource.Id.info_state);
            info4_lvl_alarm_info.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info4_lvl_alarm_info.Visibility = ViewStates.Gone;


            info4_lvl_alarm_txt_ext = (TextView)infoView4_5.FindViewById(Resource.Id.ext_btn);
            info4_lvl_alarm_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            info4_lvl_alarm_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_lvl_alarm_txt_ext.SetBackgroundResource(Resource.Drawable.TextButtonV2Border);
            info4_lvl_alarm_txt_ext.Click -= LvlAlarmExt_Click;
            info4_lvl_alarm_txt_ext.Click += LvlAlarmExt_Click;

            Menu_service_fr.ElementsEnable(infoView4_5, isFullHardware);

            //========================================================

            Lay4info_ll.AddView(_ipdota_serviceMenu_resourcesInfo);
            // The display order differs from the field numbering: fon0dbm, then alarm level, LED
            // current, impulse time and impulse power. The separators are taken in the matching
            // order.
            Lay4info_ll.AddView(infoView4_1);

            Lay4info_ll.AddView(separator_1);
            Lay4info_ll.AddView(infoView4_5);

            Lay4info_ll.AddView(separator_4);
            Lay4info_ll.AddView(infoView4_2);

            Lay4info_ll.AddView(separator_2);
            Lay4info_ll.AddView(infoView4_3);

            Lay4info_ll.AddView(separator_3);
            Lay4info_ll.AddView(infoView4_4);

        }

        /// <summary>
        /// Сброс сохраненных данных
        /// </summary>
        private void ResetSaveData()
        {
            // Sets every pending level to -1, which the rest of the class reads as "no edit".
            // Because the fields are static, this also clears values left by an earlier instance.
            fon0dbm = -1;
            i_led = -1;
            imp_time = -1;
            imp_pwr = -1;
            lvl_alarm = -1;
        }

        private void Fon0dbmExt_Click(object sender, EventArgs e)
        {
            // Each ext_btn handler only picks which parameter the dialog is for. SendRequest does
            // the rest.
            SendRequest(global::Enums.Dialog_request.IPDOTA_FON);
        }

        private void ILedExt_Click(object sender, EventArgs e)
        {
            SendRequest(global::Enums.Dialog_request.IPDOTA_ILED);
        }

        private void ImpTimeExt_Click(object sender, EventArgs e)
        {
            SendRequest(global::Enums.Dialog_request.IPDOTA_IMP_TIME);
        }

        private void ImpPwrExt_Click(object sender, EventArgs e)
        {
            SendRequest(global::Enums.Dialog_request.IPDOTA_IMP_PWR);
        }

        private void LvlAlarmExt_Click(object sender, EventArgs e)
        {
            SendRequest(global::Enums.Dialog_request.IPDOTA_ALARM);
        }

        private void SaveEEPROM_Click(object sender, EventArgs e)
        {
            // Saves unconditionally. The icon can only be tapped while UpdateSaveInfo keeps it
            // visible.
            parent.SaveEEPROM();
        }

        private void SaveIcon_Click(object sender, EventArgs e)
        {
            // Checks the tapped view's Clickable flag, which UpdateSaveInfo sets only while the
            // switch and its EEPROM bit differ. Taps on an unchanged row do nothing.
            if (((View)sender).Clickable)
            {
                parent.SaveEEPROM();
            }
        }

        /// <summary>
        /// Запуск диалога изменения параметра
        /// </summary>
        private void SendRequest(Enums.Dialog_request request)
        {
            // No dialog opens until EEPROM has been received. This also means dialog_req only
            // becomes non-NULL after EEPROM was set.
            if (EEPROM == null)
            {
                return;
            }

            dialog_req = request;

            switch (dialog_req)
            {
                case Enums.Dialog_request.IPDOTA_FON:
                    // The arguments are the label, the 0 to 255 range of a full byte, a live
                    // reading from StID index 3, the stored EEPROM byte 1, the pending value (-1
                    // if none) and the conversion type.
                    parent.StartDialog(Enums.StringNames.fon0dbm, 0, 255, StID[3], EEPROM[1], fon0dbm, Enums.Convert_Type.NULL);
                    break;
                case Enums.Dialog_request.IPDOTA_ILED:
                    parent.StartDialog(Enums.StringNames.I_led, 0, 255, StID[7], EEPROM[3], i_led, Enums.Convert_Type.AMPER);
                    break;
                case Enums.Dialog_request.IPDOTA_IMP_TIME:
                    // A range of 0 to 15 matches the 4-bit field in bits 3 to 6 of byte 5. For
                    // example, 0x58 gives (0x58 >> 3) & 0x0F = 11. No live reading is passed, so
                    // the argument is null.
                    parent.StartDialog(Enums.StringNames.impusle_time, 0, 15, null, (EEPROM[5] >> 3) & 0x0F, imp_time, Enums.Convert_Type.US);
                    break;
                case Enums.Dialog_request.IPDOTA_IMP_PWR:
                    // A range of 0 to 7 matches the 3-bit field in bits 0 to 2 of byte 5. For
                    // example, 0x5B & 0x07 = 3.
                    parent.StartDialog(Enums.StringNames.Power_impulse, 0, 7, null, EEPROM[5] & 0x07, imp_pwr, Enums.Convert_Type.PROCENT);
                    break;
                case Enums.Dialog_request.IPDOTA_ALARM:
                    // The alarm level uses all of EEPROM byte 2, so the range is 0 to 255 and no
                    // live reading is passed.
                    parent.StartDialog(Enums.StringNames.Lvl_alarm, 0, 255, null, EEPROM[2], lvl_alarm, Enums.Convert_Type.NULL);
                    break;
            }
        }

        /// <summary>
        /// Показ в полях нужной информации после диалога
        /// </summary>
        public void GetRequestAnswear(int data)
        {
            // The parent calls this with the dialog's result. The value only updates the pending
            // field chosen by dialog_req, and if no dialog is open, nothing is stored.
            switch (dialog_req)
            {
                case Enums.Dialog_request.IPDOTA_FON:
                    fon0dbm = data;
                    break;
                case Enums.Dialog_request.IPDOTA_ILED:
                    i_led = data;
                    break;
                case Enums.Dialog_request.IPDOTA_IMP_TIME:
                    imp_time = data;
                    break;
                case Enums.Dialog_request.IPDOTA_IMP_PWR:
                    imp_pwr = data;
                    break;
                case Enums.Dialog_request.IPDOTA_ALARM:
                    lvl_alarm = data;
                    break;
            }


            // Marks the dialog as closed, so later UpdateStID calls stop pushing values into it.
            dialog_req = Enums.Dialog_request.NULL;

            // Only the level texts are refreshed here. The save icons follow on the next
            // UpdateSaveInfo, which runs from UpdateStID.
            UpdateInfo4();
        }

        /// <summary>
        /// Обновление значения в диалоге
        /// </summary>
        private void UpdateDialog()
        {
            // Pushes a fresh current value into the open dialog. The fon and LED current dialogs
            // show live StID bytes 3 and 7, and the other three show EEPROM fields decoded as in
            // SendRequest.
            switch (dialog_req)
            {
                case Enums.Dialog_request.IPDOTA_FON:
                    parent.SetDialogCurrent(StID[3]);
                    break;
                case Enums.Dialog_request.IPDOTA_ILED:
                    parent.SetDialogCurrent(StID[7]);
                    break;
                case Enums.Dialog_request.IPDOTA_IMP_TIME:
                    parent.SetDialogCurrent((EEPROM[5] >> 3) & 0x0F);
                    break;
                case Enums.Dialog_request.IPDOTA_IMP_PWR:
                    parent.SetDialogCurrent(EEPROM[5] & 0x07);
                    break;
                case Enums.Dialog_request.IPDOTA_ALARM:
                    parent.SetDialogCurrent(EEPROM[2]);
                    break;
            }
        }


        /// <summary>
        /// Получение нового EEPROM
        /// </summary>
        internal byte[] GetNewEEPROM()
        {
            // Builds the bytes to write from a copy of EEPROM. Pending levels replace bytes 1, 2
            // and 3, and the switches and byte-5 fields are repacked. It returns null while no
            // EEPROM is held.
            if (EEPROM == null)
            {
                return null;
            }
            // Works on a clone, so EEPROM keeps the stored state that UpdateSaveInfo and
            // UpdateInfo4 compare against.
            byte[] new_eeprom = (byte[])EEPROM.Clone();
            // The original byte 5 is kept before it is cleared below, so unedited byte-5 fields
            // can be copied back from it.
            byte _safe0 = new_eeprom[5];

            if (EEPROM != null)
            {

                // A level that is still -1 leaves the cloned byte unchanged. The cast keeps the
                // low 8 bits of the dialog value.
                if (fon0dbm != -1)
                {
                    new_eeprom[1] = (byte)fon0dbm;
                }
                if (lvl_alarm != -1)
                {
                    new_eeprom[2] = (byte)lvl_alarm;
                }

                if (i_led != -1)
                {
                    new_eeprom[3] = (byte)i_led;
                }

                // 224 is 0xE0, so bits 5 to 7 of byte 4 are kept and bits 0 to 4 are rebuilt from
                // the five switches below.
                new_eeprom[4] &= 224;
                // Bit 0 is compensation by temperature, bit 1 compensation by infection, bit 2
                // flash, bit 3 iso and bit 4 rg, matching the masks read in UpdateInfo3.
                new_eeprom[4] |= (byte)(info3_comp_temp_switch.Checked ? 1 : 0);
                new_eeprom[4] |= (byte)((info3_comp_infect_switch.Checked ? 1 : 0) << 1);
                new_eeprom[4] |= (byte)((info3_flash_switch.Checked ? 1 : 0) << 2);
                new_eeprom[4] |= (byte)((info3_iso_switch.Checked ? 1 : 0) << 3);
                new_eeprom[4] |= (byte)((info3_rg_switch.Checked ? 1 : 0) << 4);

                // Byte 5 is rebuilt from scratch: bit 7 from the timeout switch, bits 3 to 6 from
                // impulse time, and bits 0 to 2 from impulse power.
                new_eeprom[5] &= 0;
                new_eeprom[5] |= (byte)((info3_timeout_switch.Checked ? 1 : 0) << 7);
                // For example, timeout on, imp_time 5 and imp_pwr 3 give 0x80 | (5 << 3 = 0x28) |
                // 0x03 = 0xAB. If imp_time is -1, the old bits come back through _safe0 & 0x78.
                // The dialog range of 0 to 15 keeps the shifted value inside bits 3 to 6.
                new_eeprom[5] |= (byte)((imp_time != -1) ? imp_time << 3 : _safe0 & 0x78);
                // If imp_pwr is -1, bits 0 to 2 are copied from the original byte through the 0x07
                // mask.
                new_eeprom[5] |= (byte)((imp_pwr != -1) ? imp_pwr : _safe0 & 0x07);

            }


            return new_eeprom;

        }

        /// <summary>
        /// Entry point for new StID bytes from the parent. It refreshes the state and reading
        /// groups, then the open dialog, then the save icons.
        /// </summary>
        public void UpdateStID(byte[] _id)
        {
            StID = _id;

            UpdateInfo1();
            UpdateInfo2();
            // The dialog is refreshed only while one is open, so UpdateDialog indexes EEPROM only
            // after SendRequest saw a non-null EEPROM.
            if (dialog_req != Enums.Dialog_request.NULL)
            {
                UpdateDialog();
            }
            UpdateSaveInfo();

            // While no EEPROM has been accepted, each StID update asks the parent again. A refused
            // UpdateEEPROM call is therefore retried on the next StID.
            if (EEPROM == null)
            {
                parent.UpdateEEPROM();
            }
        }

        /// <summary>
        /// Accepts new EEPROM bytes only while the template and the switch container both have
        /// window focus. It returns 1 without changing EEPROM when refused and 0 after updating the
        /// switch and level groups.
        /// </summary>
        public int UpdateEEPROM(byte[] _eeprom)
        {
            // A refused call leaves the old EEPROM, or null, in place, so the refresh of groups 3
            // and 4 is skipped too.
            if (rootView == null || !rootView.HasWindowFocus || !Lay3info_ll.HasWindowFocus)
            {
                return 1;
            }

            // The array is stored as given, and later reads and comparisons use this same
            // reference.
            EEPROM = _eeprom;
            UpdateInfo3();
            UpdateInfo4();

            return 0;
        }

        /// <summary>
        /// Fills the state group from StID and the parent's error helpers. It needs both the
        /// container and StID, so it does nothing before the first rebuild or the first StID.
        /// </summary>
        public void UpdateInfo1()
        {
            if (Lay1info_ll == null || StID == null)
            {
                return;
            }

            // The base error word supplies bit 0x04 for the EEPROM row. The two extended error
            // values drive the infection row, where the first is only tested for non-zero and the
            // second picks the drawable and text.
            int _error = Menu_service_fr.GetDeviceError();
            int _exterr = Menu_service_fr.GetDeviceExtError(false);
            int _exterr2 = Menu_service_fr.GetDeviceExtError(true);
            Menu_service_fr.GetStateDevice();

            // Bit 0 of StID byte 1 selects the alarm row: clear shows icon 1 with not-confirmed
            // text, and set shows icon 2 with confirmed text.
            if ((StID[1] & 1) == 0)
            {
                info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                info1_alarm_info.SetText(global::Enums.StringNames.Alarm_not_confirmed, TextView.BufferType.Editable);
            }
            else
            {
                info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                info1_alarm_info.SetText(global::Enums.StringNames.Alarm_confirmed, TextView.BufferType.Editable);
            }


            // Bit 0x04 of the device error selects the EEPROM row: set shows icon 2 with an access
            // error, and clear shows icon 1 with the normal text.
            if ((_error & 0x04) != 0)
            {
                info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                info1_eeprom_info.SetText(Resource.String.access_err, TextView.BufferType.Normal);
            }
            else
            {
                info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                info1_eeprom_info.SetText(global::Enums.StringNames.Norma, TextView.BufferType.Normal);
            }

            // Index 2 is read only when StID has at least three bytes. Shorter arrays show the
            // "..." placeholder instead.
            if (StID.Length > 2)
            {
                if (_exterr != 0)
                {
                    info1_infection_iv.SetImageDrawable(MainActivity.my_drawable.GetInfectDrawable(_exterr2));

                    // StID byte 2 is reinterpreted as a signed byte, so 0xFE shows as [-2] and
                    // 0x05 as [5]. The same signed value is passed to the parent.
                    Menu_service_fr.SetInfection(_exterr2, (sbyte)StID[2]);
                    info1_infection_info.SetText(activity.GetInfectText(_exterr2, true) + "[" + ((sbyte)StID[2]).ToString() + "]", TextView.BufferType.Normal);
                }
                else
                {
                    // With no extended error, code 3 is used for the drawable, the parent state
                    // and the text.
                    info1_infection_iv.SetImageDrawable(MainActivity.my_drawable.GetInfectDrawable(3));

                    Menu_service_fr.SetInfection(3, (sbyte)StID[2]);
                    info1_infection_info.SetText(activity.GetInfectText(3, true) + "[" + ((sbyte)StID[2]).ToString() + "]", TextView.BufferType.Normal);
                }
            }
            else
            {
                // Drawable 10 and a (-1, -1) infection state are used when StID is too short to
                // hold index 2.
                info1_infection_iv.SetImageDrawable(MainActivity.my_drawable.GetInfectDrawable(10));

                Menu_service_fr.SetInfection(-1, -1);
                info1_infection_info.SetText("...", TextView.BufferType.Normal);
            }

        }
        /// <summary>
        /// Sets the six switches from EEPROM bits. It needs the switch container and EEPROM, and
        /// the length check guards the reads of bytes 4 and 5.
        /// </summary>
        public void UpdateInfo3()
        {

            if (Lay3info_ll == null || EEPROM == null)
            {
                return;
            }

            // Requires at least six bytes because byte 5 is read. Shorter arrays leave the
            // switches as they are.
            if (EEPROM.Length > 5)
            {
                // Setting Checked here overwrites any unsaved switch change with the stored bit,
                // so a new EEPROM resets the switch group.
                info3_comp_temp_switch.Checked = ((EEPROM[4] & 0x01) != 0);
                info3_comp_infect_switch.Checked = ((EEPROM[4] & 0x02) != 0);
                info3_flash_switch.Checked = ((EEPROM[4] & 0x04) != 0);
                info3_iso_switch.Checked = ((EEPROM[4] & 0x08) != 0);
                info3_rg_switch.Checked = ((EEPROM[4] & 0x10) != 0);

                info3_timeout_switch.Checked = ((EEPROM[5] & 0x80) != 0);
            }

        }

        /// <summary>
        /// Writes six live readings into the read-only group. Every value goes through the
        /// activity's converter with its own unit type.
        /// </summary>
        public void UpdateInfo2()
        {
            if (Lay2info_ll == null || StID == null)
            {
                return;
            }

            // Requires at least nine bytes because index 8 is read. A shorter StID leaves the
            // previous texts in place.
            if (StID.Length > 8)
            {
                info2_lvl_smoke_txt_ext.TextFormatted =
                    (ICharSequence)activity.GetConvertValue(StID[3], 0, false, true, Enums.Convert_Type.NULL);

                info2_lvl_zero_txt_ext.TextFormatted =
                    (ICharSequence)activity.GetConvertValue(StID[4], 0, false, true, Enums.Convert_Type.NULL);

                info2_offset_txt_ext.TextFormatted =
                    (ICharSequence)activity.GetConvertValue(StID[5], 0, false, true, Enums.Convert_Type.NULL);

                // Indices 3 to 8 map in order to smoke level, zero level, offset, temperature, LED
                // current and voltage. Only temperature, current and voltage use a unit
                // conversion.
                info2_temp_txt_ext.TextFormatted =
                    (ICharSequence)activity.GetConvertValue(StID[6], 0, false, true, Enums.Convert_Type.CELCIY);

                info2_i_led_txt_ext.TextFormatted =
                    (ICharSequence)activity.GetConvertValue(StID[7], 0, false, true, Enums.Convert_Type.AMPER);

                info2_u_txt_ext.TextFormatted =
                    (ICharSequence)activity.GetConvertValue(StID[8], 0, false, true, Enums.Convert_Type.VOLTx3);
            }

        }

        /// <summary>
        /// Writes each level's value into its button. A pending value that differs from EEPROM is
        /// shown with the converter's third argument set to true, and otherwise the stored value is
        /// shown with false.
        /// </summary>
        public void UpdateInfo4()
        {
            if (Lay4info_ll == null || EEPROM == null)
            {
                return;
            }

            if (EEPROM.Length > 5)
            {
                // For example, with EEPROM[1] = 100 and fon0dbm = 120, the pending 120 is shown.
                // With fon0dbm = 100 or -1, the stored 100 is shown instead.
                info4_fon0dbm_txt_ext.TextFormatted = (ICharSequence)(fon0dbm != -1 && fon0dbm != EEPROM[1]
                    ? activity.GetConvertValue(fon0dbm, 0, true, true, Enums.Convert_Type.NULL)
                    : activity.GetConvertValue(EEPROM[1], 0, false, true, Enums.Convert_Type.NULL));
                info4_i_led_txt_ext.TextFormatted = (ICharSequence)(i_led != -1 && i_led != EEPROM[3]
                    ? activity.GetConvertValue(i_led, 0, true, true, Enums.Convert_Type.AMPER)
                    : activity.GetConvertValue(EEPROM[3], 0, false, true, Enums.Convert_Type.AMPER));
                info4_lvl_alarm_txt_ext.TextFormatted = (ICharSequence)(lvl_alarm != -1 && lvl_alarm != EEPROM[2]
                    ? activity.GetConvertValue(lvl_alarm, 0, true, true, Enums.Convert_Type.NULL)
                    : activity.GetConvertValue(EEPROM[2], 0, false, true, Enums.Convert_Type.NULL));
                // Byte-5 fields are decoded with the same shifts and masks as SendRequest before
                // comparing, so a pending value equal to the stored field counts as unchanged.
                info4_imp_time_txt_ext.TextFormatted = (ICharSequence)(imp_time != -1 && imp_time != ((EEPROM[5] >> 3) & 0x0F)
                    ? activity.GetConvertValue(imp_time, 0, true, true, Enums.Convert_Type.US)
                    : activity.GetConvertValue((EEPROM[5] >> 3) & 0x0F, 0, false, true, Enums.Convert_Type.US));
                info4_imp_pwr_txt_ext.TextFormatted = (ICharSequence)(imp_pwr != -1 && imp_pwr != (EEPROM[5] & 0x07)
                    ? activity.GetConvertValue(imp_pwr, 0, true, true, Enums.Convert_Type.PROCENT)
                    : activity.GetConvertValue(EEPROM[5] & 0x07, 0, false, true, Enums.Convert_Type.PROCENT));
            }

        }

        /// <summary>
        /// Shows a save icon and makes it clickable for each switch or level whose screen value
        /// differs from EEPROM. It needs EEPROM and the containers of groups 3 and 4, and returns
        /// otherwise.
        /// </summary>
        public void UpdateSaveInfo()
        {
            if (EEPROM == null || infoView3_1 == null || Lay3info_ll == null || Lay4info_ll == null)
            {
                return;
            }

            if (EEPROM.Length > 5)
            {
                // Checked equals (bit is clear) exactly when the switch and bit disagree. With
                // EEPROM[4] = 0x05, a checked temperature switch matches bit 0, so its icon is
                // hidden. An unchecked flash switch disagrees with bit 2, so its icon is shown.
                info3_comp_temp_iv.Visibility =
                    (info3_comp_temp_switch.Checked == ((EEPROM[4] & 0x01) == 0))
                    ? ViewStates.Visible : ViewStates.Invisible;
                info3_comp_infect_iv.Visibility =
                    (info3_comp_infect_switch.Checked == ((EEPROM[4] & 0x02) == 0))
                    ? ViewStates.Visible : ViewStates.Invisible;
                info3_flash_iv.Visibility =
                    (info3_flash_switch.Checked == ((EEPROM[4] & 0x04) == 0))
                    ? ViewStates.Visible : ViewStates.Invisible;
                info3_iso_iv.Visibility =
                    (info3_iso_switch.Checked == ((EEPROM[4] & 0x08) == 0))
                    ? ViewStates.Visible : ViewStates.Invisible;
                info3_rg_iv.Visibility =
                    (info3_rg_switch.Checked == ((EEPROM[4] & 0x10) == 0))
                    ? ViewStates.Visible : ViewStates.Invisible;

                info3_timeout_iv.Visibility =
                    (info3_timeout_switch.Checked == ((EEPROM[5] & 0x80) == 0))
                    ? ViewStates.Visible : ViewStates.Invisible;

                // Clickable uses the same test as visibility. SaveIcon_Click relies on this flag
                // to ignore taps on rows that match EEPROM.
                info3_comp_temp_iv.Clickable =
                    (info3_comp_temp_switch.Checked == ((EEPROM[4] & 0x01) == 0));
                info3_comp_infect_iv.Clickable =
                    (info3_comp_infect_switch.Checked == ((EEPROM[4] & 0x02) == 0));
                info3_flash_iv.Clickable =
                    (info3_flash_switch.Checked == ((EEPROM[4] & 0x04) == 0));
                info3_iso_iv.Clickable =
                    (info3_iso_switch.Checked == ((EEPROM[4] & 0x08) == 0));
                info3_rg_iv.Clickable =
                    (info3_rg_switch.Checked == ((EEPROM[4] & 0x10) == 0));
                info3_timeout_iv.Clickable =
                        (info3_timeout_switch.Checked == ((EEPROM[5] & 0x80) == 0));

                // A level icon appears only when its pending value is set (not -1) and differs
                // from the stored byte or field, using the same test as UpdateInfo4.
                info4_fon0dbm_iv.Visibility =
                    (fon0dbm != -1 && fon0dbm != EEPROM[1])
                    ? ViewStates.Visible : ViewStates.Invisible;
                info4_i_led_iv.Visibility =
                    (i_led != -1 && i_led != EEPROM[3])
                    ? ViewStates.Visible : ViewStates.Invisible;
                info4_lvl_alarm_iv.Visibility =
                    (lvl_alarm != -1 && lvl_alarm != EEPROM[2])
                    ? ViewStates.Visible : ViewStates.Invisible;

                info4_imp_time_iv.Visibility =
                    (imp_time != -1 && imp_time != ((EEPROM[5] >> 3) & 0x0F))
                    ? ViewStates.Visible : ViewStates.Invisible;
                info4_imp_pwr_iv.Visibility =
                    (imp_pwr != -1 && imp_pwr != (EEPROM[5] & 0x07))
                    ? ViewStates.Visible : ViewStates.Invisible;

                // The level icons get the same clickable state as their visibility. Their handler,
                // SaveEEPROM_Click, does not check this flag itself.
                info4_fon0dbm_iv.Clickable =
                    (fon0dbm != -1 && fon0dbm != EEPROM[1]);
                info4_i_led_iv.Clickable =
                    (i_led != -1 && i_led != EEPROM[3]);
                info4_lvl_alarm_iv.Clickable =
                    (lvl_alarm != -1 && lvl_alarm != EEPROM[2]);
                info4_imp_time_iv.Clickable =
                    (imp_time != -1 && imp_time != ((EEPROM[5] >> 3) & 0x0F));
                info4_imp_pwr_iv.Clickable =
                    (imp_pwr != -1 && imp_pwr != (EEPROM[5] & 0x07));

            }

        }
    }
}
