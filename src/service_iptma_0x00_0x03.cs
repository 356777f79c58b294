/*
 * Shows a service settings page for a device inside an Android support fragment, built from two
 * byte arrays that the owning Menu_service_fr pushes in: StID, which holds live status, and
 * EEPROM, which holds the stored configuration. Status goes through UpdateStID into sections 1 and
 * 2. Configuration goes through UpdateEEPROM into sections 3 and 4, where the user can change the
 * mode switches, the double-scan switch and the alarm level. The alarm level is picked in a dialog
 * run by the parent, and the result comes back through GetRequestAnswear into the static alarm
 * field. GetNewEEPROM then folds these edits into a copy of EEPROM for the parent to write.
 * CreateInfo1 to CreateInfo4 must run before the Update methods, because each of those returns
 * early while its section container is still null.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

using Android.Support.V4.App;
using Java.Lang;
using Enums;
using static Enums.Bit_Operations;

namespace IXBENEX.Droid
{
    /// <summary>
    /// One page of the service menu, paired with a Menu_service_fr parent that supplies data, runs
    /// dialogs and saves the configuration.
    /// </summary>
    public class service_iptma_0x00_0x03 : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Static, so every instance shares the activity passed to the latest constructor; it is
        /// the context for new TextViews and the converter behind GetConvertValue.
        /// </summary>
        static MainActivity activity;
        /// <summary>
        /// Receives the save, dialog and EEPROM-request calls made from this page.
        /// </summary>
        Menu_service_fr parent;
        View rootView;
        LinearLayout parentView,LayOut_ll1,LayOut_ll2;
        /// <summary>
        /// Both stay null until the parent pushes them; the code reads StID[1] to StID[3] and
        /// EEPROM[2] to EEPROM[3], each behind a length check.
        /// </summary>
        byte[] StID, EEPROM;
        /// <summary>
        /// Mirrors Menu_service_fr.full_hardware and is read again on every layout pass, since it
        /// decides through ElementsEnable whether the editable rows are enabled.
        /// </summary>
        bool isFullHardware;
        
        /// <summary>
        /// The row views are inflated once in OnCreateView, and every layout pass moves the same
        /// instances back into their section containers.
        /// </summary>
        RelativeLayout infoView1_1, infoView1_2,infoView2_1, infoView2_2,infoView3_1, infoView3_2,infoView3_3, infoView3_4,infoView4_1, infoView4_6;
        LinearLayout Lay1info_ll,  Lay2info_ll, Lay3info_ll, Lay4info_ll;
        
        TextView info1_comp_txt, info1_comp_info, info1_eeprom_txt, info1_eeprom_info; 
        ImageView info1_comp_iv, info1_eeprom_iv;
        
        TextView info2_lvl_zero_txt, info2_lvl_zero_txt_ext, info2_lvl_zero_info, info2_lvl_temp_txt,info2_lvl_temp_txt_ext, info2_lvl_temp_info;
        ImageView info2_lvl_zero_iv, info2_lvl_temp_iv;
        
        TextView info3_ipdota_txt, info3_ipdota_info, info3_iptma_txt, info3_iptma_info, info3_ipra_nc_txt, info3_ipra_nc_info, info3_ipra_no_txt, info3_ipra_no_info;

        ImageView info3_ipdota_iv, info3_iptma_iv, info3_ipra_nc_iv, info3_ipra_no_iv;
        Switch info3_ipdota_switch, info3_iptma_switch, info3_ipra_nc_switch, info3_ipra_no_switch;
        
        TextView info4_alarm_txt, info4_alarm_txt_ext, info4_alarm_info, info4_doublescan_txt, info4_doublescan_info;
        ImageView info4_alarm_iv, info4_doublescan_iv;
        Switch info4_doublescan_switch;

        /// <summary>
        /// Names the dialog that is open, so that GetRequestAnswear and UpdateDialog know where a
        /// value belongs; NULL means no dialog is open.
        /// </summary>
        Dialog_request dialog_req = Dialog_request.NULL;
        /// <summary>
        /// The alarm level the user has picked but not yet saved, with -1 meaning no pending edit;
        /// because it is static, it is shared across instances.
        /// </summary>
        static int alarm;

        /// <summary>
        /// Takes the activity and parent directly, so this fragment is created in code and not
        /// through a default constructor.
        /// </summary>
        public service_iptma_0x00_0x03(MainActivity _activity, Menu_service_fr _parent)
        {
            activity = _activity;
            parent = _parent;
            isFullHardware = Menu_service_fr.full_hardware;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // With a retained instance, the fields (EEPROM, StID, the row views) survive a
            // configuration change together with this object.
            RetainInstance = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflates the ten row templates once; the simple template serves display rows and the
            // switch template serves editable rows, and both expose the same icon_info_bool,
            // f_info_txt and f_info ids.
            rootView = inflater.Inflate(Resource.Layout.service_settings_ixbenex, container, false);
            infoView1_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.fragment_simple_service, container, false);
            infoView1_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.fragment_simple_service, container, false);
            infoView2_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.fragment_simple_service, container, false);
            infoView2_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.fragment_simple_service, container, false);
            infoView3_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.fragment_switch_service, container, false);
            infoView3_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.fragment_switch_service, container, false);
            infoView3_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.fragment_switch_service, container, false);
            infoView3_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.fragment_switch_service, container, false);
            infoView4_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.fragment_simple_service, container, false);
            infoView4_6 = (RelativeLayout)inflater.Inflate(Resource.Layout.fragment_switch_service, container, false);
            // The section containers are found later through Activity.FindViewById, so they
            // resolve only after this wrapper is attached to the activity.
            parentView = new LinearLayout(Activity);
            parentView.AddView(rootView);
            return parentView;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            // The first layout pass runs before the pending alarm edit is cleared; CheckRotate
            // then sets the orientation and builds the sections again.
            UpdateLayout();
            ResetSaveData();
            isFullHardware = Menu_service_fr.full_hardware;
            CheckRotate();
        }

        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            // A rotation only changes the orientation and rebuilds the sections; the data arrays
            // stay in place and are shown again on the next push.
            CheckRotate();
        }

        /// <summary>
        /// Picks a row or column arrangement for the two outer layouts from the display size, then
        /// rebuilds every section.
        /// </summary>
        private void CheckRotate()
        {
            LayOut_ll1 = (LinearLayout)Activity.FindViewById(Resource.Id.layout_ll1);
            LayOut_ll2 = (LinearLayout)Activity.FindViewById(Resource.Id.layout_ll2);
            // Width greater than height selects horizontal; a square display falls to the vertical
            // branch.
            if (MainActivity.DisplayWidth > MainActivity.DisplayHeight)
            {
                if (LayOut_ll1 != null) LayOut_ll1.Orientation = Orientation.Horizontal;
                if (LayOut_ll2 != null) LayOut_ll2.Orientation = Orientation.Horizontal;
                UpdateLayout();
            }
            else
            {
                if (LayOut_ll1 != null) LayOut_ll1.Orientation = Orientation.Vertical;
                if (LayOut_ll2 != null) LayOut_ll2.Orientation = Orientation.Vertical;
                UpdateLayout();
            }
        }

        /// <summary>
        /// Rebuilds all four sections in order, taking a fresh copy of the hardware flag first,
        /// because CreateInfo3 and CreateInfo4 pass it to ElementsEnable.
        /// </summary>
        void UpdateLayout()
        {
            isFullHardware = Menu_service_fr.full_hardware;

            CreateInfo1();
            CreateInfo2();
            CreateInfo3();
            CreateInfo4();
        }

        /// <summary>
        /// Builds section 1, the alarm and EEPROM status, as a header, the alarm row, a divider and
        /// the EEPROM row; it does nothing when the container is not in the activity's view tree.
        /// </summary>
        void CreateInfo1()
        {
            Lay1info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.lay1info_ll);
            if (Lay1info_ll != null)
            {
                // The row views are reused, and Android refuses to add a view that still has a
                // parent, so the container must be emptied before the rows are added again.
                Lay1info_ll.RemoveAllViews();
                do { } while (Lay1info_ll.ChildCount != 0);
            }
            else return;

            TextView infoComp_txt = new TextView(activity);
            LinearLayout.LayoutParams ipInfoParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            ipInfoParams.SetMargins(5, 5, 5, 5);
            infoComp_txt.LayoutParameters = ipInfoParams;
            infoComp_txt.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.BggoldColor)));
            infoComp_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 2);
            infoComp_txt.Text = StringNames.service_info1;

            info1_comp_iv = (ImageView)infoView1_1.FindViewById(Resource.Id.icon_info_bool);
            RelativeLayout.LayoutParams rlparams2 = (RelativeLayout.LayoutParams)info1_comp_iv.LayoutParameters;
            // The icon side is 2.5 times the text size, in dp, truncated to int; for example a
            // text size of 16 gives 40 dp, which ApplyDimension turns into 80 px at density 2.0.
            int iv_size2 = (int)(MainActivity.TextSize * 2.5);
            rlparams2.Width = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip,
                     (float)iv_size2, Resources.DisplayMetrics);
            rlparams2.Height = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip,
                     (float)iv_size2, Resources.DisplayMetrics);
            info1_comp_iv.LayoutParameters = rlparams2;
            // Icon index 0 is the placeholder until UpdateInfo1 sets index 1 (normal) or 2 (alarm)
            // from the status data.
            info1_comp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info1_comp_txt = (TextView)infoView1_1.FindViewById(Resource.Id.f_info_txt);
            info1_comp_txt.Text = StringNames.Alarm_signal; ;
            info1_comp_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info1_comp_info = (TextView)infoView1_1.FindViewById(Resource.Id.f_info);
            info1_comp_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);

            LinearLayout.LayoutParams lineparams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
            ipInfoParams.SetMargins(5, 5, 5, 5);
            TextView spacer1 = new TextView(activity);
            spacer1.LayoutParameters = lineparams;
            spacer1.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.BggoldColor)));

            info1_eeprom_iv = (ImageView)infoView1_2.FindViewById(Resource.Id.icon_info_bool);
            // Both rows share the same LayoutParams object, so the icon size computed above
            // applies to both.
            info1_eeprom_iv.LayoutParameters = rlparams2;
            info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info1_eeprom_txt = (TextView)infoView1_2.FindViewById(Resource.Id.f_info_txt);
            info1_eeprom_txt.Text = StringNames.eeprom;
            info1_eeprom_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            RelativeLayout.LayoutParams rlparams3 = (RelativeLayout.LayoutParams)infoView1_2.FindViewById(Resource.Id.f_info_txt).LayoutParameters;
            // The title is centred while its detail line is hidden; UpdateInfo1 clears this rule
            // once it shows the detail text.
            rlparams3.AddRule(LayoutRules.CenterVertical);
            info1_eeprom_txt.LayoutParameters = rlparams3;
            info1_eeprom_info = (TextView)infoView1_2.FindViewById(Resource.Id.f_info);
            info1_eeprom_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info1_eeprom_info.Visibility = ViewStates.Gone;

            // The order of these calls is the top-to-bottom order of the section.
            Lay1info_ll.AddView(infoComp_txt);
            Lay1info_ll.AddView(infoView1_1);
            Lay1info_ll.AddView(spacer1);
            Lay1info_ll.AddView(infoView1_2);
        }

        /// <summary>
        /// Builds section 2, the two read-only live values (zero level and temperature), which
        /// UpdateInfo2 fills from StID; it returns early when the container is absent.
        /// </summary>
        void CreateInfo2()
        {
            Lay2info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.lay2info_ll);
            if (Lay2info_ll != null)
            {
                Lay2info_ll.RemoveAllViews();
                do { } while (Lay2info_ll.ChildCount != 0);
            }
            else return;

            TextView infoModeSend = new TextView(activity);
            LinearLayout.LayoutParams ipInfoParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            ipInfoParams.SetMargins(5, 5, 5, 5);
            infoModeSend.LayoutParameters = ipInfoParams;
            infoModeSend.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.BggoldColor)));
            infoModeSend.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 2);
            infoModeSend.Text = StringNames.service_info2;
            
            info2_lvl_zero_iv = (ImageView)infoView2_1.FindViewById(Resource.Id.icon_info_bool);
            RelativeLayout.LayoutParams rlparams2 = (RelativeLayout.LayoutParams)info2_lvl_zero_iv.LayoutParameters;
            int iv_size2 = (int)(MainActivity.TextSize * 2.5);
            rlparams2.Width = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip,
                     (float)iv_size2, Resources.DisplayMetrics);
            rlparams2.Height = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip,
                     (float)iv_size2, Resources.DisplayMetrics);
            info2_lvl_zero_iv.LayoutParameters = rlparams2;
            info2_lvl_zero_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            // The icon is kept invisible rather than gone, so it still takes its space and the
            // text stays aligned with the other sections.
            info2_lvl_zero_iv.Visibility = ViewStates.Invisible;
            info2_lvl_zero_txt = (TextView)infoView2_1.FindViewById(Resource.Id.f_info_txt);
            info2_lvl_zero_txt.Text = StringNames.Current_lvl_zero;
            info2_lvl_zero_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            RelativeLayout.LayoutParams rlparams111 = (RelativeLayout.LayoutParams)infoView2_1.FindViewById(Resource.Id.f_info_txt).LayoutParameters;
            rlparams111.AddRule(LayoutRules.CenterVertical);
            info2_lvl_zero_txt.LayoutParameters = rlparams111;
            info2_lvl_zero_info = (TextView)infoView2_1.FindViewById(Resource.Id.f_info);
            info2_lvl_zero_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info2_lvl_zero_info.Visibility = ViewStates.Gone;
            // The spin_setting_id view of the simple template serves as the value field;
            // UpdateInfo2 writes formatted text into it.
            info2_lvl_zero_txt_ext = (TextView)infoView2_1.FindViewById(Resource.Id.spin_setting_id);
            info2_lvl_zero_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info2_lvl_zero_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
            info2_lvl_zero_txt_ext.SetBackgroundResource(Resource.Drawable.main_style1);

            // lineparams is built again here because each CreateInfo method holds its own local
            // layout objects.
            LinearLayout.LayoutParams lineparams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
            ipInfoParams.SetMargins(5, 5, 5, 5);
            TextView spacer1 = new TextView(activity);
            spacer1.LayoutParameters = lineparams;
            spacer1.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.BggoldColor)));

            info2_lvl_temp_iv = (ImageView)infoView2_2.FindViewById(Resource.Id.icon_info_bool);
            info2_lvl_temp_iv.LayoutParameters = rlparams2;
            info2_lvl_temp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info2_lvl_temp_iv.Visibility = ViewStates.Invisible;
            info2_lvl_temp_txt = (TextView)infoView2_2.FindViewById(Resource.Id.f_info_txt);
            // The unit is appended to the localized label, not to the value.
            info2_lvl_temp_txt.Text = StringNames.Current_temp_tmp + ", °C";
            info2_lvl_temp_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            RelativeLayout.LayoutParams rlparams1 = (RelativeLayout.LayoutParams)infoView2_2.FindViewById(Resource.Id.f_info_txt).LayoutParameters;
            rlparams1.AddRule(LayoutRules.CenterVertical);
            info2_lvl_temp_txt.LayoutParameters = rlparams1;
            info2_lvl_temp_info = (TextView)infoView2_2.FindViewById(Resource.Id.f_info);
            info2_lvl_temp_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info2_lvl_temp_info.Visibility = ViewStates.Gone;
            info2_lvl_temp_txt_ext = (TextView)infoView2_2.FindViewById(Resource.Id.spin_setting_id);
            info2_lvl_temp_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info2_lvl_temp_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
            info2_lvl_temp_txt_ext.SetBackgroundResource(Resource.Drawable.main_style1);

            Lay2info_ll.AddView(infoModeSend);
            Lay2info_ll.AddView(infoView2_1);
            Lay2info_ll.AddView(spacer1);
            Lay2info_ll.AddView(infoView2_2);
        }
        
        /// <summary>
        /// Builds section 3, four mode switches that act as one exclusive choice, each with a save
        /// icon kept hidden until UpdateSaveInfo shows it.
        /// </summary>
        void CreateInfo3()
        {
            Lay3info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.lay3info_ll);
            if (Lay3info_ll != null)
            {
                Lay3info_ll.RemoveAllViews();
                do { } while (Lay3info_ll.ChildCount != 0);
            }
            else return;
    
            TextView infoMode_model = new TextView(activity);
            LinearLayout.LayoutParams ipInfoParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            ipInfoParams.SetMargins(5, 5, 5, 5);
            infoMode_model.LayoutParameters = ipInfoParams;
            infoMode_model.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.BggoldColor)));
            infoMode_model.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 2);
            infoMode_model.Text = StringNames.Mode_work;
            info3_ipdota_iv = (ImageView)infoView3_1.FindViewById(Resource.Id.icon_info_bool);
            RelativeLayout.LayoutParams rlparams2 = (RelativeLayout.LayoutParams)info3_ipdota_iv.LayoutParameters;
            int iv_size2 = (int)(MainActivity.TextSize * 2.5);
            rlparams2.Width = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (float)iv_size2, Resources.DisplayMetrics);
            rlparams2.Height = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (float)iv_size2, Resources.DisplayMetrics);
            info3_ipdota_iv.LayoutParameters = rlparams2;
            info3_ipdota_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            // The save icon stays invisible and non-clickable until UpdateSaveInfo decides whether
            // there is a change to save.
            info3_ipdota_iv.Visibility = ViewStates.Invisible;
            info3_ipdota_iv.Clickable = false;
            // Removing the handler before adding it stops duplicate subscriptions, since this
            // method runs again on the same view instances at every rebuild or rotation.
            info3_ipdota_iv.Click -= SaveIconClickable_Click;
            info3_ipdota_iv.Click += SaveIconClickable_Click;
            RelativeLayout.LayoutParams rlparams111 = (RelativeLayout.LayoutParams)infoView3_1.FindViewById(Resource.Id.f_info_txt).LayoutParameters;
            rlparams111.AddRule(LayoutRules.CenterVertical);
            info3_ipdota_txt = (TextView)infoView3_1.FindViewById(Resource.Id.f_info_txt);
            info3_ipdota_txt.Text = StringNames.ipdota;
            info3_ipdota_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info3_ipdota_txt.LayoutParameters = rlparams111;
            info3_ipdota_info = (TextView)infoView3_1.FindViewById(Resource.Id.f_info);
            info3_ipdota_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info3_ipdota_info.Visibility = ViewStates.Gone;
            info3_ipdota_switch = (Switch)infoView3_1.FindViewById(Resource.Id.switch_setting_id);
            info3_ipdota_switch.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info3_ipdota_switch.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
            // Turns the row's controls on or off from the hardware flag captured in UpdateLayout.
            Menu_service_fr.ElementsEnable(infoView3_1, isFullHardware);

            LinearLayout.LayoutParams lineparams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
            ipInfoParams.SetMargins(5, 5, 5, 5);
            TextView spacer1 = new TextView(activity);
            spacer1.LayoutParameters = lineparams;
            spacer1.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.BggoldColor)));

            info3_iptma_iv = (ImageView)infoView3_2.FindViewById(Resource.Id.icon_info_bool);
            info3_iptma_iv.LayoutParameters = rlparams2;
            info3_iptma_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info3_iptma_iv.Visibility = ViewStates.Invisible;
            info3_iptma_iv.Clickable = false;
            info3_iptma_iv.Click -= SaveIconClickable_Click;
            info3_iptma_iv.Click += SaveIconClickable_Click;
            info3_iptma_txt = (TextView)infoView3_2.FindViewById(Resource.Id.f_info_txt);
            info3_iptma_txt.Text = StringNames.iptma;
            info3_iptma_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            RelativeLayout.LayoutParams rlparams11 = (RelativeLayout.LayoutParams)infoView3_2.FindViewById(Resource.Id.f_info_txt).LayoutParameters;
            rlparams11.AddRule(LayoutRules.CenterVertical);
            info3_iptma_txt.LayoutParameters = rlparams11;
            info3_iptma_info = (TextView)infoView3_2.FindViewById(Resource.Id.f_info);
            info3_iptma_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info3_iptma_info.Visibility = ViewStates.Gone;
            info3_iptma_switch = (Switch)infoView3_2.FindViewById(Resource.Id.switch_setting_id);
            info3_iptma_switch.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info3_iptma_switch.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
            Menu_service_fr.ElementsEnable(infoView3_2, isFullHardware);

            TextView spacer3 = new TextView(activity);
            spacer3.LayoutParameters = lineparams;
            spacer3.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.BggoldColor)));

            info3_ipra_nc_iv = (ImageView)infoView3_3.FindViewById(Resource.Id.icon_info_bool);
            info3_ipra_nc_iv.LayoutParameters = rlparams2;
            info3_ipra_nc_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info3_ipra_nc_iv.Visibility = ViewStates.Invisible;
            info3_ipra_nc_iv.Clickable = false;
            // These two rows use SaveEEPROM_Click, which saves without checking the Clickable
            // flag, while the first two rows use SaveIconClickable_Click, which does check it.
            info3_ipra_nc_iv.Click -= SaveEEPROM_Click;
            info3_ipra_nc_iv.Click += SaveEEPROM_Click;
            RelativeLayout.LayoutParams rlparams111_ = (RelativeLayout.LayoutParams)infoView3_3.FindViewById(Resource.Id.f_info_txt).LayoutParameters;
            rlparams111_.AddRule(LayoutRules.CenterVertical);
            info3_ipra_nc_txt = (TextView)infoView3_3.FindViewById(Resource.Id.f_info_txt);
            info3_ipra_nc_txt.Text = StringNames.ipra_nc;
            info3_ipra_nc_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info3_ipra_nc_txt.LayoutParameters = rlparams111_;
            info3_ipra_nc_info = (TextView)infoView3_3.FindViewById(Resource.Id.f_info);
            info3_ipra_nc_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info3_ipra_nc_info.Visibility = ViewStates.Gone;
            info3_ipra_nc_switch = (Switch)infoView3_3.FindViewById(Resource.Id.switch_setting_id);
            info3_ipra_nc_switch.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info3_ipra_nc_switch.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
            Menu_service_fr.ElementsEnable(infoView3_3, isFullHardware);

            TextView spacer4 = new TextView(activity);
            spacer4.LayoutParameters = lineparams;
            spacer4.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.BggoldColor)));

            info3_ipra_no_iv = (ImageView)infoView3_4.FindViewById(Resource.Id.icon_info_bool);
            info3_ipra_no_iv.LayoutParameters = rlparams2;
            info3_ipra_no_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info3_ipra_no_iv.Visibility = ViewStates.Invisible;
            info3_ipra_no_iv.Clickable = false;
            info3_ipra_no_iv.Click -= SaveEEPROM_Click;
            info3_ipra_no_iv.Click += SaveEEPROM_Click;
            RelativeLayout.LayoutParams rlparams112 = (RelativeLayout.LayoutParams)infoView3_4.FindViewById(Resource.Id.f_info_txt).LayoutParameters;
            rlparams112.AddRule(LayoutRules.CenterVertical);
            info3_ipra_no_txt = (TextView)infoView3_4.FindViewById(Resource.Id.f_info_txt);
            info3_ipra_no_txt.Text = StringNames.ipra_no;
            info3_ipra_no_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info3_ipra_no_txt.LayoutParameters = rlparams112;
            info3_ipra_no_info = (TextView)infoView3_4.FindViewById(Resource.Id.f_info);
            info3_ipra_no_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info3_ipra_no_info.Visibility = ViewStates.Gone;
            info3_ipra_no_switch = (Switch)infoView3_4.FindViewById(Resource.Id.switch_setting_id);
            info3_ipra_no_switch.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info3_ipra_no_switch.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
            Menu_service_fr.ElementsEnable(infoView3_4, isFullHardware);
            
            // The handlers are attached only after all four switches are found, because each
            // handler writes to the other three.
            info3_ipdota_switch.CheckedChange -= Info3IpdotaSwitch_CheckedChange;
            info3_ipdota_switch.CheckedChange += Info3IpdotaSwitch_CheckedChange;
            info3_iptma_switch.CheckedChange -= Info3IptmaSwitch_CheckedChange;
            info3_iptma_switch.CheckedChange += Info3IptmaSwitch_CheckedChange;
            info3_ipra_nc_switch.CheckedChange -= Info3IpraNcSwitch_CheckedChange;
            info3_ipra_nc_switch.CheckedChange += Info3IpraNcSwitch_CheckedChange;
            info3_ipra_no_switch.CheckedChange -= Info3IpraNoSwitch_CheckedChange;
            info3_ipra_no_switch.CheckedChange += Info3IpraNoSwitch_CheckedChange;
            
            // The rows and dividers are added in display order: ipdota, iptma, ipra_nc, ipra_no.
            Lay3info_ll.AddView(infoMode_model);
            Lay3info_ll.AddView(infoView3_1);
            Lay3info_ll.AddView(spacer1);
            Lay3info_ll.AddView(infoView3_2);
            Lay3info_ll.AddView(spacer3);
            Lay3info_ll.AddView(infoView3_3);
            Lay3info_ll.AddView(spacer4);
            Lay3info_ll.AddView(infoView3_4);
        }

        /// <summary>
        /// Builds section 4, the editable alarm level and the double-scan switch, each with a save
        /// icon that UpdateSaveInfo shows when the value differs from EEPROM.
        /// </summary>
        void CreateInfo4()
        {
            Lay4info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.lay4info_ll);
            if (Lay4info_ll != null)
            {
                Lay4info_ll.RemoveAllViews();
                do { } while (Lay4info_ll.ChildCount != 0);
            }
            else return;

            TextView info_txt = new TextView(activity);
            LinearLayout.LayoutParams ipInfoParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            ipInfoParams.SetMargins(5, 5, 5, 5);
            info_txt.LayoutParameters = ipInfoParams;
            info_txt.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.BggoldColor)));
            info_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 2);
            info_txt.Text = StringNames.service_info4;

            LinearLayout.LayoutParams lineparams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
            ipInfoParams.SetMargins(5, 5, 5, 5);

            info4_alarm_iv = (ImageView)infoView4_1.FindViewById(Resource.Id.icon_info_bool);
            RelativeLayout.LayoutParams rlparams2 = (RelativeLayout.LayoutParams)info4_alarm_iv.LayoutParameters;
            int iv_size2 = (int)(MainActivity.TextSize * 2.5);
            rlparams2.Width = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (float)iv_size2, Resources.DisplayMetrics);
            rlparams2.Height = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (float)iv_size2, Resources.DisplayMetrics);
            info4_alarm_iv.LayoutParameters = rlparams2;
            info4_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_alarm_iv.Visibility = ViewStates.Invisible;
            info4_alarm_iv.Clickable = false;
            info4_alarm_iv.Click -= SaveEEPROM_Click;
            info4_alarm_iv.Click += SaveEEPROM_Click;
            RelativeLayout.LayoutParams rlparams111 = (RelativeLayout.LayoutParams)infoView4_1.FindViewById(Resource.Id.f_info_txt).LayoutParameters;
            rlparams111.AddRule(LayoutRules.CenterVertical);
            info4_alarm_txt = (TextView)infoView4_1.FindViewById(Resource.Id.f_info_txt);
            info4_alarm_txt.Text = StringNames.Lvl_alarm_tmp + ", °C";
            info4_alarm_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_alarm_txt.LayoutParameters = rlparams111;
            info4_alarm_info = (TextView)infoView4_1.FindViewById(Resource.Id.f_info);
            info4_alarm_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info4_alarm_info.Visibility = ViewStates.Gone;
            info4_alarm_txt_ext = (TextView)infoView4_1.FindViewById(Resource.Id.spin_setting_id);
            info4_alarm_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_alarm_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
            // Unlike the read-only values in section 2, this value field uses the main_style
            // background and has a click handler that opens the level dialog.
            info4_alarm_txt_ext.SetBackgroundResource(Resource.Drawable.main_style);
            info4_alarm_txt_ext.Click -= Info4AlarmTxtExt_Click;
            // Handler removal before adding keeps a single subscription across rebuilds.
            info4_alarm_txt_ext.Click += Info4AlarmTxtExt_Click;
            Menu_service_fr.ElementsEnable(infoView4_1, isFullHardware);

            TextView spacer1 = new TextView(activity);
            spacer1.LayoutParameters = lineparams;
            spacer1.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.BggoldColor)));

            info4_doublescan_iv = (ImageView)infoView4_6.FindViewById(Resource.Id.icon_info_bool);
            info4_doublescan_iv.LayoutParameters = rlparams2;
            info4_doublescan_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_doublescan_iv.Visibility = ViewStates.Invisible;
            info4_doublescan_iv.Clickable = false;
            info4_doublescan_iv.Click -= SaveEEPROM_Click;
            info4_doublescan_iv.Click += SaveEEPROM_Click;
            RelativeLayout.LayoutParams rlparams112 = (RelativeLayout.LayoutParams)infoView4_6.FindViewById(Resource.Id.f_info_txt).LayoutParameters;
            rlparams112.AddRule(LayoutRules.CenterVertical);
            info4_doublescan_txt = (TextView)infoView4_6.FindViewById(Resource.Id.f_info_txt);
            info4_doublescan_txt.Text = StringNames.double_ask;
            info4_doublescan_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_doublescan_txt.LayoutParameters = rlparams112;
            info4_doublescan_info = (TextView)infoView4_6.FindViewById(Resource.Id.f_info);
            info4_doublescan_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info4_doublescan_info.Visibility = ViewStates.Gone;
            info4_doublescan_switch = (Switch)infoView4_6.FindViewById(Resource.Id.switch_setting_id);
            info4_doublescan_switch.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_doublescan_switch.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
            // Section 4 is enabled or disabled from the same hardware flag as section 3.
            Menu_service_fr.ElementsEnable(infoView4_6, isFullHardware);

            Lay4info_ll.AddView(info_txt);
            Lay4info_ll.AddView(infoView4_1);
            Lay4info_ll.AddView(spacer1);
            Lay4info_ll.AddView(infoView4_6);
        }

        /// <summary>
        /// Passes the save straight to the parent, whatever the icon's Clickable flag is.
        /// </summary>
        private void SaveEEPROM_Click(object sender, System.EventArgs e)
        {
            parent.SaveEEPROM();
        }

        /// <summary>
        /// Saves only when the clicked view is currently marked clickable, so the click does
        /// nothing while UpdateSaveInfo has marked it non-clickable.
        /// </summary>
        private void SaveIconClickable_Click(object sender, System.EventArgs e)
        {
            if (((View)sender).Clickable){
                parent.SaveEEPROM();
            }
        }

        /// <summary>
        /// Opens the alarm-level dialog; the chosen value comes back through GetRequestAnswear.
        /// </summary>
        private void Info4AlarmTxtExt_Click(object sender, System.EventArgs e)
        {
            SendRequest(Dialog_request.IPTMA_MAP);
        }

        /// <summary>
        /// Checking one mode switch unchecks the other three. Those three handlers also fire, but
        /// they act only on a checked switch, so the changes do not cascade. Unchecking leaves
        /// every mode off, and GetNewEEPROM covers that case in its final else branch.
        /// </summary>
        private void Info3IpdotaSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (info3_ipdota_switch.Checked) {
                info3_iptma_switch.Checked = false;
                info3_ipra_nc_switch.Checked = false;
                info3_ipra_no_switch.Checked = false;
            }
        }

        private void Info3IptmaSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (info3_iptma_switch.Checked) {
                info3_ipdota_switch.Checked = false;
                info3_ipra_nc_switch.Checked = false;
                info3_ipra_no_switch.Checked = false;
            }
        }

        private void Info3IpraNcSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (info3_ipra_nc_switch.Checked) {
                info3_ipdota_switch.Checked = false;
                info3_iptma_switch.Checked = false;
                info3_ipra_no_switch.Checked = false;
            }
        }

        private void Info3IpraNoSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (info3_ipra_no_switch.Checked) {
                info3_ipdota_switch.Checked = false;
                info3_iptma_switch.Checked = false;
                info3_ipra_nc_switch.Checked = false;
            }
        }

        // *************************************************************
        void ResetSaveData()
        {
            // -1 marks the alarm level as untouched, so UpdateInfo4 shows EEPROM[2] and
            // GetNewEEPROM keeps the stored byte.
            alarm = -1;
        }

        /// <summary>
        /// Records which dialog is requested and asks the parent to open it.
        /// </summary>
        void SendRequest(Dialog_request request)
        {
            dialog_req = request;
            switch (dialog_req)
            {
                // The current stored byte EEPROM[2] and the pending alarm are handed to the
                // dialog; without EEPROM nothing opens and the request is cleared, so IPTMA_MAP
                // stays set only when EEPROM was non-null at request time.
                case Dialog_request.IPTMA_MAP: { if (EEPROM != null) parent.StartDialog(StringNames.Lvl_alarm, 0, 27, null, EEPROM[2], alarm, Convert_Type.IPTMA_MAP); else dialog_req = Dialog_request.NULL; }; break;
            }
        }

        /// <summary>
        /// Receives the dialog's value, stores it for the open request, clears the request and
        /// redraws section 4 so that the pending value appears.
        /// </summary>
        public void GetRequestAnswear(int data)
        {
            switch (dialog_req)
            {
                // The value is stored as is; GetNewEEPROM later casts it to byte.
                case Dialog_request.IPTMA_MAP: { alarm = data; }; break;
            }
            dialog_req = Dialog_request.NULL;
            UpdateInfo4();
        }

        /// <summary>
        /// Refreshes an open dialog with the latest stored byte whenever new status arrives through
        /// UpdateStID.
        /// </summary>
        public void UpdateDialog()
        {
            switch (dialog_req)
            {
                case Dialog_request.IPTMA_MAP: { parent.SetDialogCurrent(EEPROM[2]); }; break;
            }
        }
        // *************************************************************

        // Send to Parent
        internal byte[] GetNewEEPROM()
        {
            // Without loaded configuration there is nothing to build from, so null goes back to
            // the parent.
            if (EEPROM == null) return null;

            byte[] EEPROM_buffer;
            // The edits go into a clone, so EEPROM still holds the device's bytes, and
            // UpdateSaveInfo keeps comparing against them, until the parent pushes new data.
            EEPROM_buffer = (byte[])EEPROM.Clone();
            if (EEPROM_buffer != null)
            {
                // Byte 2 takes the pending alarm level, or keeps its stored value when alarm is
                // -1; for example EEPROM[2] = 10 with alarm = 12 writes 12.
                EEPROM_buffer[2] = alarm != -1 ? (byte)alarm : EEPROM_buffer[2];
                // Bit 7 is set from the double-scan switch first; the ipdota, iptma and fallback
                // branches set it again the same way, while the two ipra branches pass false.
                SetBit(ref EEPROM_buffer[3], 7, info4_doublescan_switch.Checked);
                // The else-if chain gives the modes a precedence (ipdota, ipra_nc, ipra_no, iptma)
                // and then a fallback, so only one mode pattern is written even if more than one
                // switch is on.
                if (info3_ipdota_switch.Checked){
                    SetBitVal_OR(ref EEPROM_buffer[3], 2, 4, 0);
                    SetBit(ref EEPROM_buffer[3], 4, false);
                    SetBit(ref EEPROM_buffer[3], 5, false);
                    SetBit(ref EEPROM_buffer[3], 6, false);
                    SetBit(ref EEPROM_buffer[3], 7, info4_doublescan_switch.Checked);
                }
                else if (info3_ipra_nc_switch.Checked){
                    // The two ipra modes differ only in bit 5, true for ipra_nc and false for
                    // ipra_no, with bit 6 true and bit 7 false in both.
                    SetBit(ref EEPROM_buffer[3], 5, true);
                    SetBit(ref EEPROM_buffer[3], 6, true);
                    SetBit(ref EEPROM_buffer[3], 7, false);
                }
                else if (info3_ipra_no_switch.Checked){
                    SetBit(ref EEPROM_buffer[3], 5, false);
                    SetBit(ref EEPROM_buffer[3], 6, true);
                    SetBit(ref EEPROM_buffer[3], 7, false);
                }
                else if (info3_iptma_switch.Checked){
                    // The iptma pattern sets bits 0 to 3, clears bits 4 to 6 and keeps bit 7 from
                    // the double-scan switch.
                    SetBit(ref EEPROM_buffer[3], 0, true);
                    SetBit(ref EEPROM_buffer[3], 1, true);
                    SetBit(ref EEPROM_buffer[3], 2, true);
                    SetBit(ref EEPROM_buffer[3], 3, true);
                    SetBit(ref EEPROM_buffer[3], 4, false);
                    SetBit(ref EEPROM_buffer[3], 5, false);
                    SetBit(ref EEPROM_buffer[3], 6, false);
                    SetBit(ref EEPROM_buffer[3], 7, info4_doublescan_switch.Checked);
                }
                else {
                    // With no mode switch on, the low four bits of byte 3 are masked out (& 15)
                    // and passed back to SetBitVal_OR, and bit 7 again follows the double-scan
                    // switch.
                    SetBitVal_OR(ref EEPROM_buffer[3],(byte)(EEPROM_buffer[3] & 15), 4, 0);
                    SetBit(ref EEPROM_buffer[3], 7, info4_doublescan_switch.Checked);
                } 
            }
            return EEPROM_buffer;
        }
        
        /// <summary>
        /// Stores new status, redraws sections 1 and 2 and any open dialog, and refreshes the save
        /// icons. If no configuration has arrived yet, it asks the parent for EEPROM, so each
        /// status push retries until EEPROM is loaded.
        /// </summary>
        public void UpdateStID(byte[] _id)
        {
            StID = _id;
            UpdateInfo1();
            UpdateInfo2();
            if (dialog_req != Dialog_request.NULL)
            {
                UpdateDialog();
            }
            UpdateSaveInfo();
            if (EEPROM == null) parent.UpdateEEPROM();
        }

        /// <summary>
        /// Returns 1 and keeps the old EEPROM while the page has no view or its window lacks focus;
        /// otherwise it stores the bytes, redraws sections 3 and 4 and returns 0.
        /// </summary>
        public int UpdateEEPROM(byte[] _eeprom)
        {
            if (rootView == null || !rootView.HasWindowFocus || !Lay3info_ll.HasWindowFocus) return 1;
            EEPROM = _eeprom;
            UpdateInfo3();
            UpdateInfo4();
            return 0;
        }

        /// <summary>
        /// Fills section 1 from StID[1] bit 0 and from the device error flags read through
        /// Menu_service_fr; it needs the section to be built and at least two status bytes.
        /// </summary>
        public void UpdateInfo1()
        {
            if (Lay1info_ll == null || StID == null) return;
            if (StID.Length > 1)
            {
                int AlarmComp = Menu_service_fr.GetDeviceError();
                bool ProtectEEPROM1 = Menu_service_fr.GetDeviceExtError(false) != 0;
                bool ProtectEEPROM2 = Menu_service_fr.GetDeviceExtError(true) != 0;

                // Bit 0 of StID[1] picks the icon and text: clear gives icon 1 with the
                // not-confirmed text, set gives icon 2 with the confirmed text.
                if ((StID[1] & 1) == 0){
                    info1_comp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                    info1_comp_info.Text = StringNames.Alarm_not_confirmed;
                }
                else{
                    info1_comp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                    info1_comp_info.Text = StringNames.Alarm_confirmed;
                }

                // Bits 2 and 3 of the device error value stand for the two EEPROM faults; for
                // example AlarmComp = 12 sets both and gives the combined message, 4 gives the
                // first only and 8 the second only.
                if ((AlarmComp & (1 << 2)) != 0 || (AlarmComp & (1 << 3)) != 0){
                    info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                    info1_eeprom_info.Text = "";
                    if ((AlarmComp & (1 << 2)) != 0 && (AlarmComp & (1 << 3)) != 0) {
                        info1_eeprom_info.Text = StringNames.eeprom1 + ", 2: " + StringNames.Mistake;
                    }
                    else if ((AlarmComp & (1 << 2)) != 0) info1_eeprom_info.Text = StringNames.eeprom1 + ": " + StringNames.Mistake;
                    else if ((AlarmComp & (1 << 3)) != 0) info1_eeprom_info.Text = StringNames.eeprom2 + ": " + StringNames.Mistake;
                }
                else{
                    info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                    info1_eeprom_info.Text = StringNames.Norma;
                }
                // The detail line is now shown, so the vertical-centre rule added in CreateInfo1
                // is removed to let the title sit above it.
                info1_eeprom_info.Visibility = ViewStates.Visible; 
                RelativeLayout.LayoutParams rlparams = (RelativeLayout.LayoutParams)info1_eeprom_txt.LayoutParameters;
                rlparams.AddRule(LayoutRules.CenterVertical, 0);
                info1_eeprom_txt.LayoutParameters = rlparams;             
            }
        }
        
        /// <summary>
        /// Does not read the EEPROM bytes: whenever EEPROM is present it turns iptma on and the
        /// other three modes off, and the iptma handler repeats the unchecking.
        /// </summary>
        public void UpdateInfo3() {
            if(Lay3info_ll == null || EEPROM==null) return;
            info3_ipdota_switch.Checked = false;
            info3_iptma_switch.Checked = true;
            info3_ipra_nc_switch.Checked= false;
            info3_ipra_no_switch.Checked= false;
        }

        /// <summary>
        /// Shows StID[2] as a temperature and StID[3] through the IPTMA_MAP conversion; it needs at
        /// least four status bytes and does nothing otherwise.
        /// </summary>
        public void UpdateInfo2()
        {
            if (Lay2info_ll == null || StID == null) return;
            if(StID.Length > 3)
            {
                info2_lvl_zero_txt_ext.TextFormatted = activity.GetConvertValue(StID[2], 0, false, true, Convert_Type.CELCIY);
                info2_lvl_temp_txt_ext.TextFormatted = activity.GetConvertValue(StID[3], 0, false, true, Convert_Type.IPTMA_MAP);
            }
        }
        
        /// <summary>
        /// Shows the alarm level and the double-scan state from EEPROM. A pending alarm different
        /// from EEPROM[2] is shown in its place with the third converter argument set to true.
        /// </summary>
        public void UpdateInfo4()
        {
            if (Lay4info_ll == null || EEPROM == null) return;
            if (EEPROM.Length > 3)
            {
                // Example: EEPROM[2] = 10 and alarm = -1 shows 10; after the dialog returns 12 it
                // shows 12; if the dialog returns 10 the stored value is shown again.
                info4_alarm_txt_ext.TextFormatted = alarm!=-1 && alarm!=EEPROM[2] ? activity.GetConvertValue(alarm, 0, true, true, Convert_Type.IPTMA_MAP) : activity.GetConvertValue(EEPROM[2], 0, false, true, Convert_Type.IPTMA_MAP);
                // The switch mirrors bit 7 of byte 3, so each EEPROM push overwrites any unsaved
                // change to this switch.
                info4_doublescan_switch.Checked = (EEPROM[3] & (1 << 7)) == 0 ? false : true;
            }
        }
        
        /// <summary>
        /// Decides which save icons to show, by comparing pending values and switch states with
        /// EEPROM; it needs both data arrays and sections 3 and 4.
        /// </summary>
        public void UpdateSaveInfo()
        {
            if (EEPROM == null || StID == null || Lay3info_ll == null || Lay4info_ll == null) return;
            if (EEPROM.Length > 3)
            {
                // The alarm save icon is shown and made clickable only when a pending level exists
                // and differs from EEPROM[2], for example alarm = 12 against a stored 10.
                info4_alarm_iv.Visibility = (alarm!=-1 && alarm!=EEPROM[2]) ? ViewStates.Visible : ViewStates.Gone; 
                // The double-scan icon appears when the switch disagrees with bit 7 of EEPROM[3];
                // for example EEPROM[3] = 0x80 with the switch off gives 0 against 1, so the icon
                // is visible and clickable.
                info4_doublescan_iv.Visibility = (info4_doublescan_switch.Checked ? 1 : 0) != ((EEPROM[3] & (1 << 7)) == 0 ? 0 : 1) ? ViewStates.Visible : ViewStates.Gone;
                info4_alarm_iv.Clickable = (alarm!=-1 && alarm!=EEPROM[2]) ? true : false;
                info4_doublescan_iv.Clickable = (info4_doublescan_switch.Checked ? 1 : 0) != ((EEPROM[3] & (1 << 7)) == 0 ? 0 : 1) ? true : false;
                // The ipdota, ipra_nc and ipra_no icons follow their own switch, so a checked mode
                // switch shows its save icon.
                info3_ipdota_iv.Visibility = info3_ipdota_switch.Checked ? ViewStates.Visible : ViewStates.Gone;
                info3_ipra_nc_iv.Visibility = info3_ipra_nc_switch.Checked ? ViewStates.Visible : ViewStates.Gone;
                info3_ipra_no_iv.Visibility = info3_ipra_no_switch.Checked ? ViewStates.Visible : ViewStates.Gone;
                info3_iptma_iv.Visibility = !info3_iptma_switch.Checked ? ViewStates.Visible : ViewStates.Gone;
            }
        }
    }
}
