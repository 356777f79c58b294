/*
 * Shows a device's status bytes and edits its configuration image (EEPROM) on a service page
 * hosted by Menu_service_fr. OnCreateView inflates the row templates once, and OnActivityCreated
 * and OnConfigurationChanged rebuild four sections from them inside containers found in the
 * activity. The parent pushes status bytes through UpdateStID and the configuration image through
 * UpdateEEPROM; the Update* methods then refresh the rows, which must already have been built by
 * CreateInfo*. User edits live in the mode switches, the double-scan switch and the static
 * alarm_ntc, where -1 means unchanged. GetNewEEPROM turns them into a modified copy, and the red
 * save icons call parent.SaveEEPROM.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Enums;
using Android.Text;
using Android.Util;

namespace IXBENEX.Droid
{
    /// <summary>
    /// Fragment page for one device type; the parent menu fragment feeds it data and receives save
    /// and dialog requests.
    /// </summary>
    public class service_iptma_0x04_0x0X : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Static, so every instance of this page shares the last activity passed to a constructor;
        /// it is used to create views and convert values for display.
        /// </summary>
        private static MainActivity activity;
        /// <summary>
        /// Owning menu fragment; it receives SaveEEPROM, UpdateEEPROM and StartDialog calls and
        /// answers dialogs through GetRequestAnswear.
        /// </summary>
        private Menu_service_fr parent;
        private View rootView;
        private LinearLayout parentView;
        private LinearLayout LayOut_ll1;
        private LinearLayout LayOut_ll2;

        /// <summary>
        /// Last status bytes from UpdateStID; byte 1 bit 0 drives the alarm row and bytes 2 and 3
        /// the two temperature rows.
        /// </summary>
        private byte[] StID;
        /// <summary>
        /// Last configuration image accepted by UpdateEEPROM; GetNewEEPROM never modifies it and
        /// works on a clone instead.
        /// </summary>
        private byte[] EEPROM;
        /// <summary>
        /// Copy of Menu_service_fr.full_hardware, refreshed before each rebuild and passed to
        /// ElementsEnable for the editable rows.
        /// </summary>
        private bool isFullHardware;

        private RelativeLayout infoView1_1, infoView1_2;
        private LinearLayout Lay1info_ll;
        private TextView info1_comp_txt, info1_comp_info;
        private ImageView info1_comp_iv;
        private TextView info1_eeprom_txt, info1_eeprom_info;
        private ImageView info1_eeprom_iv;

        private RelativeLayout infoView2_1, infoView2_3;
        private LinearLayout Lay2info_ll;
        private TextView info2_lvl_zero_txt, info2_lvl_zero_txt_ext, info2_lvl_zero_info;
        private ImageView info2_lvl_zero_iv;
        private TextView info2_lvl_temp_ntc_txt, info2_lvl_temp_ntc_txt_ext, info2_lvl_temp_ntc_info;
        private ImageView info2_lvl_temp_ntc_iv;

        private LinearLayout Lay3info_ll;
        private RelativeLayout infoView3_1, infoView3_2, infoView3_3, infoView3_4;
        private TextView info3_ipdota_txt, info3_iptma_txt, info3_ipra_nc_txt, info3_ipra_no_txt;
        private TextView info3_ipdota_info, info3_iptma_info, info3_ipra_nc_info, info3_ipra_no_info;
        private Switch info3_ipdota_switch, info3_iptma_switch, info3_ipra_nc_switch, info3_ipra_no_switch;
        private ImageView info3_ipdota_iv, info3_iptma_iv, info3_ipra_nc_iv, info3_ipra_no_iv;

        private LinearLayout Lay4info_ll;
        private RelativeLayout infoView4_1, infoView4_6;
        private TextView info4_alarm_ntc_txt, info4_alarm_ntc_txt_ext, info4_alarm_ntc_info;
        private TextView info4_doublescan_txt, info4_doublescan_info;
        private Switch info4_doublescan_switch;
        private ImageView info4_alarm_ntc_iv, info4_doublescan_iv;
        /// <summary>
        /// Remembers which dialog is open so GetRequestAnswear and UpdateDialog route to the right
        /// field; NULL means no dialog is open.
        /// </summary>
        private Enums.Dialog_request dialog_req;

        /// <summary>
        /// Pending alarm level chosen in the dialog, or -1 for no change; it is static, so the
        /// value is shared by all instances and survives view rebuilds.
        /// </summary>
        private static int alarm_ntc;

        /// <summary>
        /// The activity is stored in the static field before any view is built, so every later view
        /// creation uses this activity.
        /// </summary>
        public service_iptma_0x04_0x0X(MainActivity _activity, Menu_service_fr _parent)
        {
            activity = _activity;
            parent = _parent;
            isFullHardware = Menu_service_fr.full_hardware;
        }
        /// <summary>
        /// RetainInstance keeps this fragment object through configuration changes, so EEPROM, StID
        /// and the dialog state survive a rotation.
        /// </summary>
        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            RetainInstance = true;
        }

        /// <summary>
        /// Inflates each row template once into a field; CreateInfo* reuses these same objects on
        /// every rebuild instead of inflating new ones.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated with attachToRoot false and then wrapped in a plain LinearLayout that
            // becomes the fragment's view.
            rootView = inflater.Inflate(Resource.Layout.layout_service_0, container, false);

            // Warn-info rows carry an extra value text (info_ext); click-info-switch rows carry a
            // Switch instead.
            infoView1_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.layout_click_warn_info, container, false);
            infoView1_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.layout_click_warn_info, container, false);

            infoView2_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.layout_click_warn_info, container, false);
            infoView2_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.layout_click_warn_info, container, false);

            infoView3_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.layout_click_info_switch, container, false);
            infoView3_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.layout_click_info_switch, container, false);
            infoView3_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.layout_click_info_switch, container, false);
            infoView3_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.layout_click_info_switch, container, false);

            infoView4_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.layout_click_warn_info, container, false);
            infoView4_6 = (RelativeLayout)inflater.Inflate(Resource.Layout.layout_click_info_switch, container, false);

            // The sections themselves are filled later, because CreateInfo* looks up its
            // containers through the activity, which needs this view attached first.
            parentView = new LinearLayout(this.Activity);
            parentView.AddView(rootView);
            return parentView;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            // Builds all four sections before any data arrive; the Update* methods return early
            // until their container fields are set here.
            UpdateLayout();
            // Starts the page with no pending alarm-level change.
            ResetSaveData();
            isFullHardware = Menu_service_fr.full_hardware;
            // CheckRotate rebuilds the sections once more after setting the row orientation.
            CheckRotate();
        }
        /// <summary>
        /// Reached on rotation because the instance is retained; it only reorients and rebuilds,
        /// keeping the stored data.
        /// </summary>
        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            CheckRotate();
        }

        /// <summary>
        /// Picks the row orientation from MainActivity's display size and then rebuilds every
        /// section, so rows are recreated in the new arrangement.
        /// </summary>
        private void CheckRotate()
        {
            LayOut_ll1 = (LinearLayout)this.Activity.FindViewById(Resource.Id.ll2_1);
            LayOut_ll2 = (LinearLayout)this.Activity.FindViewById(Resource.Id.ll2_2);
            // Landscape (width greater than height, for example 1920 by 1080) places the two
            // containers' children side by side; a square or portrait screen stacks them.
            if (MainActivity.DisplayWidth > MainActivity.DisplayHeight)
            {
                if (LayOut_ll1 != null) LayOut_ll1.Orientation = Android.Widget.Orientation.Horizontal;
                if (LayOut_ll2 != null) LayOut_ll2.Orientation = Android.Widget.Orientation.Horizontal;
                UpdateLayout();
            }
            else
            {
                if (LayOut_ll1 != null) LayOut_ll1.Orientation = Android.Widget.Orientation.Vertical;
                if (LayOut_ll2 != null) LayOut_ll2.Orientation = Android.Widget.Orientation.Vertical;
                UpdateLayout();
            }
        }
        /// <summary>
        /// Refreshes the hardware flag first so that each CreateInfo* call enables or disables its
        /// rows with the current value.
        /// </summary>
        private void UpdateLayout()
        {
                isFullHardware = Menu_service_fr.full_hardware;
                CreateInfo1();
                CreateInfo2();
                CreateInfo3();
                CreateInfo4();
        }
        /// <summary>
        /// Builds the status section: a header, the alarm row, a thin separator and the EEPROM row.
        /// It returns without building anything when the container is not in the activity's layout.
        /// </summary>
        private void CreateInfo1()
        {
            Lay1info_ll = (LinearLayout)this.Activity.FindViewById(Resource.Id.ll2_1_2_info);
            if (Lay1info_ll != null)
            {
                // Each row view may have only one parent, so the reused rows have to be detached
                // before they are added again further down.
                Lay1info_ll.RemoveAllViews();
                while (Lay1info_ll.ChildCount != 0) { }
            }
            else return;

            // Section header with the box background and text 2 units smaller than the row names.
            TextView header1 = new TextView(activity);
            LinearLayout.LayoutParams layoutParams1 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            layoutParams1.SetMargins(5, 5, 5, 5);
            header1.LayoutParameters = layoutParams1;
            header1.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.background_box1)));
            header1.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 2);
            header1.Text = Enums.StringNames.service_info1;

            // The info icon is sized from the text size: for example TextSize 18 gives (int)(18 ×
            // 2.5) = 45 dp, which is 90 px on a density-2 screen.
            info1_comp_iv = infoView1_1.FindViewById<ImageView>(Resource.Id.svg_info);
            RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)info1_comp_iv.LayoutParameters;
            layoutParams.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (float)((int)(MainActivity.TextSize * 2.5)), Resources.DisplayMetrics);
            layoutParams.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (float)((int)(MainActivity.TextSize * 2.5)), Resources.DisplayMetrics);
            info1_comp_iv.LayoutParameters = layoutParams;
            // Icon 0 is the neutral state shown until UpdateInfo1 swaps in icon 1 or 2.
            info1_comp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

            info1_comp_txt = infoView1_1.FindViewById<TextView>(Resource.Id.ev_name);
            info1_comp_txt.Text = Enums.StringNames.Alarm_signal;
            info1_comp_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);

            info1_comp_info = infoView1_1.FindViewById<TextView>(Resource.Id.info);
            info1_comp_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);

            // Separator line with a height of 2 in raw pixels, since LayoutParams sizes are in
            // pixels.
            LinearLayout.LayoutParams layoutParams3 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
            layoutParams1.SetMargins(5, 5, 5, 5);
            TextView header3_4 = new TextView(activity);
            header3_4.LayoutParameters = layoutParams3;
            header3_4.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.background_box1)));

            info1_eeprom_iv = infoView1_2.FindViewById<ImageView>(Resource.Id.svg_info);
            // The same params object sized above is reused, so both icons in this section share
            // one width and height.
            info1_eeprom_iv.LayoutParameters = layoutParams;
            info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

            info1_eeprom_txt = infoView1_2.FindViewById<TextView>(Resource.Id.ev_name);
            info1_eeprom_txt.Text = Enums.StringNames.eeprom;
            info1_eeprom_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            // The name is centered vertically while its info line is hidden; UpdateInfo1 removes
            // the rule again once the info text is shown.
            RelativeLayout.LayoutParams layoutParams2 = (RelativeLayout.LayoutParams)infoView1_2.FindViewById(Resource.Id.ev_name).LayoutParameters;
            layoutParams2.AddRule(LayoutRules.CenterVertical);
            info1_eeprom_txt.LayoutParameters = layoutParams2;

            info1_eeprom_info = infoView1_2.FindViewById<TextView>(Resource.Id.info);
            info1_eeprom_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            // Gone rather than Invisible, so the hidden line takes no space and the centered name
            // sits in the middle of the row.
            info1_eeprom_info.Visibility = ViewStates.Gone;

            // Order of insertion is the on-screen order from top to bottom.
            Lay1info_ll.AddView(header1);
            Lay1info_ll.AddView(infoView1_1);
            Lay1info_ll.AddView(header3_4);
            Lay1info_ll.AddView(infoView1_2);
        }
        /// <summary>
        /// Builds the current-values section: a header and two read-only rows that show
        /// temperatures from the status bytes. It returns early without a container.
        /// </summary>
        private void CreateInfo2()
        {
            Lay2info_ll = (LinearLayout)this.Activity.FindViewById(Resource.Id.ll2_2_2_info);
            if (Lay2info_ll != null)
            {
                Lay2info_ll.RemoveAllViews();
                while (Lay2info_ll.ChildCount != 0) { }// ждем очистки информации в Android меню
            }
            else return;

            TextView header2 = new TextView(activity);
            LinearLayout.LayoutParams layoutParams4 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            layoutParams4.SetMargins(5, 5, 5, 5);
            header2.LayoutParameters = layoutParams4;
            header2.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.background_box1)));
            header2.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 2);
            header2.Text = Enums.StringNames.service_info2;

            // The icon stays Invisible, keeping its space so that these rows line up with the
            // editable rows below.
            info2_lvl_zero_iv = infoView2_1.FindViewById<ImageView>(Resource.Id.svg_info);
            RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)info2_lvl_zero_iv.LayoutParameters;
            layoutParams.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (float)((int)(MainActivity.TextSize * 2.5)), Resources.DisplayMetrics);
            layoutParams.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (float)((int)(MainActivity.TextSize * 2.5)), Resources.DisplayMetrics);
            info2_lvl_zero_iv.LayoutParameters = layoutParams;
            info2_lvl_zero_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info2_lvl_zero_iv.Visibility = ViewStates.Invisible;

            info2_lvl_zero_txt = infoView2_1.FindViewById<TextView>(Resource.Id.ev_name);
            // The unit suffix is appended to the localized name; the value itself is written into
            // info_ext by UpdateInfo2.
            info2_lvl_zero_txt.Text = Enums.StringNames.Current_lvl_zero + ", °C";
            info2_lvl_zero_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            RelativeLayout.LayoutParams layoutParams2 = (RelativeLayout.LayoutParams)infoView2_1.FindViewById(Resource.Id.ev_name).LayoutParameters;
            layoutParams2.AddRule(LayoutRules.CenterVertical);
            info2_lvl_zero_txt.LayoutParameters = layoutParams2;

            info2_lvl_zero_info = infoView2_1.FindViewById<TextView>(Resource.Id.info);
            info2_lvl_zero_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info2_lvl_zero_info.Visibility = ViewStates.Gone;

            // info_ext holds the live value in bold on the warning background and stays empty
            // until the first UpdateInfo2.
            info2_lvl_zero_txt_ext = infoView2_1.FindViewById<TextView>(Resource.Id.info_ext);
            info2_lvl_zero_txt_ext.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info2_lvl_zero_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
            info2_lvl_zero_txt_ext.SetBackgroundResource(Resource.Drawable.warning);

            LinearLayout.LayoutParams layoutParams3 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
            layoutParams4.SetMargins(5, 5, 5, 5);
            TextView header2_2 = new TextView(activity);
            header2_2.LayoutParameters = layoutParams3;
            header2_2.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.background_box1)));

            info2_lvl_temp_ntc_iv = infoView2_3.FindViewById<ImageView>(Resource.Id.svg_info);
            info2_lvl_temp_ntc_iv.LayoutParameters = layoutParams;
            info2_lvl_temp_ntc_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info2_lvl_temp_ntc_iv.Visibility = ViewStates.Invisible;

            info2_lvl_temp_ntc_txt = infoView2_3.FindViewById<TextView>(Resource.Id.ev_name);
            info2_lvl_temp_ntc_txt.Text = Enums.StringNames.Current_temp_x_tmp + ", °C";
            info2_lvl_temp_ntc_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            RelativeLayout.LayoutParams layoutParams5 = (RelativeLayout.LayoutParams)infoView2_3.FindViewById(Resource.Id.ev_name).LayoutParameters;
            layoutParams5.AddRule(LayoutRules.CenterVertical);
            info2_lvl_temp_ntc_txt.LayoutParameters = layoutParams5;

            info2_lvl_temp_ntc_info = infoView2_3.FindViewById<TextView>(Resource.Id.info);
            info2_lvl_temp_ntc_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info2_lvl_temp_ntc_info.Visibility = ViewStates.Gone;

            info2_lvl_temp_ntc_txt_ext = infoView2_3.FindViewById<TextView>(Resource.Id.info_ext);
            info2_lvl_temp_ntc_txt_ext.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info2_lvl_temp_ntc_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
            info2_lvl_temp_ntc_txt_ext.SetBackgroundResource(Resource.Drawable.warning);

            Lay2info_ll.AddView(header2);
            Lay2info_ll.AddView(infoView2_1);
            Lay2info_ll.AddView(header2_2);
            Lay2info_ll.AddView(infoView2_3);
        }

        /// <summary>
        /// Builds the mode section: four rows, each with a switch and a red save icon. It wires
        /// handlers that keep at most one switch on.
        /// </summary>
        private void CreateInfo3()
        {
            Lay3info_ll = (LinearLayout)this.Activity.FindViewById(Resource.Id.ll2_3_2_info);
            if (Lay3info_ll != null)
            {
                Lay3info_ll.RemoveAllViews();
                while (Lay3info_ll.ChildCount != 0) { }// ждем очистки информации в Android меню
            }
            else return;

            TextView header3 = new TextView(activity);
            LinearLayout.LayoutParams layoutParams1 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            layoutParams1.SetMargins(5, 5, 5, 5);
            header3.LayoutParameters = layoutParams1;
            header3.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.background_box1)));
            header3.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 2);
            header3.Text = Enums.StringNames.Mode_work;

            // Same 2.5 × TextSize sizing as the other sections; the params object is then shared
            // by all four icons.
            info3_ipdota_iv = infoView3_1.FindViewById<ImageView>(Resource.Id.svg_info);
            RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)info3_ipdota_iv.LayoutParameters;
            layoutParams.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (float)((int)(MainActivity.TextSize * 2.5)), Resources.DisplayMetrics);
            layoutParams.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (float)((int)(MainActivity.TextSize * 2.5)), Resources.DisplayMetrics);
            info3_ipdota_iv.LayoutParameters = layoutParams;
            info3_ipdota_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info3_ipdota_iv.Visibility = ViewStates.Invisible;
            info3_ipdota_iv.Clickable = false;
            // Removing before adding keeps exactly one subscription even though the same icon
            // object goes through this method on every rebuild or rotation.
            info3_ipdota_iv.Click -= SaveIconClickable_Click;
            info3_ipdota_iv.Click += SaveIconClickable_Click;

            info3_ipdota_txt = infoView3_1.FindViewById<TextView>(Resource.Id.ev_name);
            info3_ipdota_txt.Text = Enums.StringNames.ipdota;
            info3_ipdota_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            RelativeLayout.LayoutParams layoutParams2 = (RelativeLayout.LayoutParams)infoView3_1.FindViewById(Resource.Id.ev_name).LayoutParameters;
            layoutParams2.AddRule(LayoutRules.CenterVertical);
            info3_ipdota_txt.LayoutParameters = layoutParams2;

            info3_ipdota_info = infoView3_1.FindViewById<TextView>(Resource.Id.info);
            info3_ipdota_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info3_ipdota_info.Visibility = ViewStates.Gone;

            info3_ipdota_switch = infoView3_1.FindViewById<Switch>(Resource.Id.ev_switch);
            info3_ipdota_switch.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info3_ipdota_switch.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
            // Whether the row is editable depends on the hardware flag refreshed in UpdateLayout.
            Menu_service_fr.ElementsEnable(infoView3_1, isFullHardware);

            LinearLayout.LayoutParams layoutParams3 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
            layoutParams1.SetMargins(5, 5, 5, 5);
            TextView header3_2 = new TextView(activity);
            header3_2.LayoutParameters = layoutParams3;
            header3_2.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.background_box1)));

            info3_iptma_iv = infoView3_2.FindViewById<ImageView>(Resource.Id.svg_info);
            info3_iptma_iv.LayoutParameters = layoutParams;
            info3_iptma_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info3_iptma_iv.Visibility = ViewStates.Invisible;
            info3_iptma_iv.Clickable = false;
            info3_iptma_iv.Click -= SaveIconClickable_Click;
            info3_iptma_iv.Click += SaveIconClickable_Click;

            info3_iptma_txt = infoView3_2.FindViewById<TextView>(Resource.Id.ev_name);
            info3_iptma_txt.Text = Enums.StringNames.iptma;
            info3_iptma_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            RelativeLayout.LayoutParams layoutParams4 = (RelativeLayout.LayoutParams)infoView3_2.FindViewById(Resource.Id.ev_name).LayoutParameters;
            layoutParams4.AddRule(LayoutRules.CenterVertical);
            info3_iptma_txt.LayoutParameters = layoutParams4;

            info3_iptma_info = infoView3_2.FindViewById<TextView>(Resource.Id.info);
            info3_iptma_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info3_iptma_info.Visibility = ViewStates.Gone;

            info3_iptma_switch = infoView3_2.FindViewById<Switch>(Resource.Id.ev_switch);
            info3_iptma_switch.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info3_iptma_switch.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
            Menu_service_fr.ElementsEnable(infoView3_2, isFullHardware);

            TextView header3_3 = new TextView(activity);
            header3_3.LayoutParameters = layoutParams3;
            header3_3.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.background_box1)));

            // Unlike the first two rows, the ipra icons call SaveEEPROM_Click, which saves without
            // looking at the icon's Clickable flag.
            info3_ipra_nc_iv = infoView3_3.FindViewById<ImageView>(Resource.Id.svg_info);
            info3_ipra_nc_iv.LayoutParameters = layoutParams;
            info3_ipra_nc_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info3_ipra_nc_iv.Visibility = ViewStates.Invisible;
            info3_ipra_nc_iv.Clickable = false;
            // Same unsubscribe-then-subscribe pattern, so repeated rebuilds never stack click
            // handlers.
            info3_ipra_nc_iv.Click -= SaveEEPROM_Click;
            info3_ipra_nc_iv.Click += SaveEEPROM_Click;

            info3_ipra_nc_txt = infoView3_3.FindViewById<TextView>(Resource.Id.ev_name);
            info3_ipra_nc_txt.Text = Enums.StringNames.ipra_nc;
            info3_ipra_nc_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            RelativeLayout.LayoutParams layoutParams5 = (RelativeLayout.LayoutParams)infoView3_3.FindViewById(Resource.Id.ev_name).LayoutParameters;
            layoutParams5.AddRule(LayoutRules.CenterVertical);
            info3_ipra_nc_txt.LayoutParameters = layoutParams5;

            info3_ipra_nc_info = infoView3_3.FindViewById<TextView>(Resource.Id.info);
            info3_ipra_nc_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info3_ipra_nc_info.Visibility = ViewStates.Gone;

            info3_ipra_nc_switch = infoView3_3.FindViewById<Switch>(Resource.Id.ev_switch);
            info3_ipra_nc_switch.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info3_ipra_nc_switch.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
            Menu_service_fr.ElementsEnable(infoView3_3, isFullHardware);

            TextView header3_4 = new TextView(activity);
            header3_4.LayoutParameters = layoutParams3;
            header3_4.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.background_box1)));

            info3_ipra_no_iv = infoView3_4.FindViewById<ImageView>(Resource.Id.svg_info);
            info3_ipra_no_iv.LayoutParameters = layoutParams;
            info3_ipra_no_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info3_ipra_no_iv.Visibility = ViewStates.Invisible;
            info3_ipra_no_iv.Clickable = false;
            info3_ipra_no_iv.Click -= SaveEEPROM_Click;
            info3_ipra_no_iv.Click += SaveEEPROM_Click;

            info3_ipra_no_txt = infoView3_4.FindViewById<TextView>(Resource.Id.ev_name);
            info3_ipra_no_txt.Text = Enums.StringNames.ipra_no;
            info3_ipra_no_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            RelativeLayout.LayoutParams layoutParams6 = (RelativeLayout.LayoutParams)infoView3_4.FindViewById(Resource.Id.ev_name).LayoutParameters;
            layoutParams6.AddRule(LayoutRules.CenterVertical);
            info3_ipra_no_txt.LayoutParameters = layoutParams6;

            info3_ipra_no_info = infoView3_4.FindViewById<TextView>(Resource.Id.info);
            info3_ipra_no_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info3_ipra_no_info.Visibility = ViewStates.Gone;

            info3_ipra_no_switch = infoView3_4.FindViewById<Switch>(Resource.Id.ev_switch);
            info3_ipra_no_switch.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info3_ipra_no_switch.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
            Menu_service_fr.ElementsEnable(infoView3_4, isFullHardware);

            // Handlers are attached after all four switches exist, because each handler touches
            // the other three switch fields.
            info3_ipdota_switch.CheckedChange -= Info3_ipdota_switch_CheckedChange;
            info3_ipdota_switch.CheckedChange += Info3_ipdota_switch_CheckedChange;

            info3_iptma_switch.CheckedChange -= Info3_iptma_switch_CheckedChange;
            info3_iptma_switch.CheckedChange += Info3_iptma_switch_CheckedChange;

            info3_ipra_nc_switch.CheckedChange -= Info3_ipra_nc_switch_CheckedChange;
            info3_ipra_nc_switch.CheckedChange += Info3_ipra_nc_switch_CheckedChange;

            info3_ipra_no_switch.CheckedChange -= Info3_ipra_no_switch_CheckedChange;
            info3_ipra_no_switch.CheckedChange += Info3_ipra_no_switch_CheckedChange;

            // The section alternates header or separator with row, producing four rows under one
            // header.
            Lay3info_ll.AddView(header3);
            Lay3info_ll.AddView(infoView3_1);
            Lay3info_ll.AddView(header3_2);
            Lay3info_ll.AddView(infoView3_2);
            Lay3info_ll.AddView(header3_3);
            Lay3info_ll.AddView(infoView3_3);
            Lay3info_ll.AddView(header3_4);
            Lay3info_ll.AddView(infoView3_4);
        }

        /// <summary>
        /// Builds the settings section: the alarm-level row, whose value opens an edit dialog, and
        /// the double-scan switch row. It returns early without a container.
        /// </summary>
        private void CreateInfo4()
        {
            Lay4info_ll = (LinearLayout)this.Activity.FindViewById(Resource.Id.ll2_4_2_info);
            if (Lay4info_ll != null)
            {
                Lay4info_ll.RemoveAllViews();
                while (Lay4info_ll.ChildCount != 0) { }// ждем очистки информации в Android меню
            }
            else return;

            TextView header4 = new TextView(activity);
            LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            layoutParams.SetMargins(5, 5, 5, 5);
            header4.LayoutParameters = layoutParams;
            header4.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.background_box1)));
            header4.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 2);
            header4.Text = Enums.StringNames.service_info4;

            LinearLayout.LayoutParams layoutParams3 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
            layoutParams.SetMargins(5, 5, 5, 5);

            // Both icons in this section share layoutParams2, sized as 2.5 × TextSize in dp.
            info4_alarm_ntc_iv = infoView4_1.FindViewById<ImageView>(Resource.Id.svg_info);
            RelativeLayout.LayoutParams layoutParams2 = (RelativeLayout.LayoutParams)info4_alarm_ntc_iv.LayoutParameters;
            layoutParams2.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (float)((int)(MainActivity.TextSize * 2.5)), Resources.DisplayMetrics);
            layoutParams2.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (float)((int)(MainActivity.TextSize * 2.5)), Resources.DisplayMetrics);
            info4_alarm_ntc_iv.LayoutParameters = layoutParams2;
            info4_alarm_ntc_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_alarm_ntc_iv.Visibility = ViewStates.Invisible;
            info4_alarm_ntc_iv.Clickable = false;
            info4_alarm_ntc_iv.Click -= SaveEEPROM_Click;
            info4_alarm_ntc_iv.Click += SaveEEPROM_Click;

            info4_alarm_ntc_txt = infoView4_1.FindViewById<TextView>(Resource.Id.ev_name);
            info4_alarm_ntc_txt.Text = Enums.StringNames.Lvl_alarm_x_tmp + ", °C";
            info4_alarm_ntc_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            RelativeLayout.LayoutParams layoutParams4 = (RelativeLayout.LayoutParams)infoView4_1.FindViewById(Resource.Id.ev_name).LayoutParameters;
            layoutParams4.AddRule(LayoutRules.CenterVertical);
            info4_alarm_ntc_txt.LayoutParameters = layoutParams4;

            info4_alarm_ntc_info = infoView4_1.FindViewById<TextView>(Resource.Id.info);
            info4_alarm_ntc_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info4_alarm_ntc_info.Visibility = ViewStates.Gone;

            info4_alarm_ntc_txt_ext = infoView4_1.FindViewById<TextView>(Resource.Id.info_ext);
            info4_alarm_ntc_txt_ext.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info4_alarm_ntc_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
            info4_alarm_ntc_txt_ext.SetBackgroundResource(Resource.Drawable.pointer_select);
            // Tapping the value opens the level dialog through SendRequest; the -= first prevents
            // duplicate dialogs after rebuilds.
            info4_alarm_ntc_txt_ext.Click -= Info4_alarm_ntc_txt_ext_Click;
            info4_alarm_ntc_txt_ext.Click += Info4_alarm_ntc_txt_ext_Click;
            Menu_service_fr.ElementsEnable(infoView4_1, isFullHardware);

            TextView header3_4 = new TextView(activity);
            header3_4.LayoutParameters = layoutParams3;
            header3_4.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.background_box1)));

            // The save icon stays invisible until UpdateSaveInfo finds that the switch differs
            // from bit 7 of EEPROM byte 3.
            info4_doublescan_iv = infoView4_6.FindViewById<ImageView>(Resource.Id.svg_info);
            info4_doublescan_iv.LayoutParameters = layoutParams2;
            info4_doublescan_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_doublescan_iv.Visibility = ViewStates.Invisible;
            info4_doublescan_iv.Clickable = false;
            info4_doublescan_iv.Click -= SaveEEPROM_Click;
            info4_doublescan_iv.Click += SaveEEPROM_Click;

            info4_doublescan_txt = infoView4_6.FindViewById<TextView>(Resource.Id.ev_name);
            info4_doublescan_txt.Text = Enums.StringNames.double_ask;
            info4_doublescan_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            RelativeLayout.LayoutParams layoutParams9 = (RelativeLayout.LayoutParams)infoView4_6.FindViewById(Resource.Id.ev_name).LayoutParameters;
            layoutParams9.AddRule(LayoutRules.CenterVertical);
            info4_doublescan_txt.LayoutParameters = layoutParams9;

            info4_doublescan_info = infoView4_6.FindViewById<TextView>(Resource.Id.info);
            info4_doublescan_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info4_doublescan_info.Visibility = ViewStates.Gone;

            info4_doublescan_switch = infoView4_6.FindViewById<Switch>(Resource.Id.ev_switch);
            info4_doublescan_switch.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info4_doublescan_switch.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
            Menu_service_fr.ElementsEnable(infoView4_6, isFullHardware);

            Lay4info_ll.AddView(header4);
            Lay4info_ll.AddView(infoView4_1);
            Lay4info_ll.AddView(header3_4);
            Lay4info_ll.AddView(infoView4_6);
        }
        /// <summary>
        /// Clears the pending level so UpdateInfo4 and UpdateSaveInfo show the stored value and
        /// hide its save icon.
        /// </summary>
        private void ResetSaveData()
        {
            alarm_ntc = -1;
        }

        /// <summary>
        /// Saves only when the icon is currently clickable.
        /// </summary>
        private void SaveIconClickable_Click(object sender, System.EventArgs e)
        {
            if (((View)sender).Clickable) parent.SaveEEPROM();
        }

        /// <summary>
        /// Delegates the save to the parent, which presumably collects the image through
        /// GetNewEEPROM.
        /// </summary>
        private void SaveEEPROM_Click(object sender, System.EventArgs e)
        {
            parent.SaveEEPROM();
        }

        /// <summary>
        /// The only dialog this page opens is the alarm level editor.
        /// </summary>
        private void Info4_alarm_ntc_txt_ext_Click(object sender, System.EventArgs e)
        {
            SendRequest(Dialog_request.IPTMA_NTC_TMP);
        }

        /// <summary>
        /// Turning one mode on turns the other three off. Setting Checked = false fires their
        /// handlers, but those act only when their own switch is on, so the change does not
        /// cascade.
        /// </summary>
        private void Info3_ipdota_switch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (info3_ipdota_switch.Checked)
            {
                info3_iptma_switch.Checked = false;
                info3_ipra_nc_switch.Checked = false;
                info3_ipra_no_switch.Checked = false;
            }
        }

        private void Info3_iptma_switch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (info3_iptma_switch.Checked)
            {
                info3_ipdota_switch.Checked = false;
                info3_ipra_nc_switch.Checked = false;
                info3_ipra_no_switch.Checked = false;
            }
        }

        private void Info3_ipra_nc_switch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (info3_ipra_nc_switch.Checked)
            {
                info3_ipdota_switch.Checked = false;
                info3_iptma_switch.Checked = false;
                info3_ipra_no_switch.Checked = false;
            }
        }

        private void Info3_ipra_no_switch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (info3_ipra_no_switch.Checked)
            {
                info3_ipdota_switch.Checked = false;
                info3_iptma_switch.Checked = false;
                info3_ipra_nc_switch.Checked = false;
            }
        }

        /// <summary>
        /// Opens the parent's value dialog only once an EEPROM image is present, and records the
        /// request so the answer can be routed back.
        /// </summary>
        private void SendRequest(Enums.Dialog_request request)
        {
            // Without an image there is no current value to start from, so no dialog is opened and
            // dialog_req stays unchanged.
            if (EEPROM == null) return;
            dialog_req = request;
            // The dialog gets the title, the bounds 0 and 27, the stored byte 2 as current value,
            // the pending alarm_ntc and the NTC conversion table.
            if (dialog_req == Dialog_request.IPTMA_NTC_TMP)
                parent.StartDialog(Enums.StringNames.Lvl_alarm_x_tmp + ", °C", 0, 27, null, EEPROM[2], alarm_ntc, Enums.Convert_Type.IPTMA_NTC_MAP);
        }
        /// <summary>
        /// Callback from the parent's dialog: stores the chosen level as pending, closes the
        /// request and redraws the settings row.
        /// </summary>
        public void GetRequestAnswear(int data)
        {
            // Example: the stored byte 2 is 10 and the user picks 12, so alarm_ntc becomes 12 and
            // UpdateInfo4 shows 12 as a changed value.
            if (dialog_req == Dialog_request.IPTMA_NTC_TMP)
                alarm_ntc = data;
            // Reset whatever the request was, so a later UpdateStID no longer pushes values to a
            // closed dialog.
            dialog_req = Dialog_request.NULL;
            UpdateInfo4();
        }
        /// <summary>
        /// Sends the stored level to an open dialog. dialog_req only becomes IPTMA_NTC_TMP in
        /// SendRequest after EEPROM was checked, so byte 2 can be read here.
        /// </summary>
        public void UpdateDialog()
        {
            if (dialog_req == Dialog_request.IPTMA_NTC_TMP)
            {
                parent.SetDialogCurrent(EEPROM[2]);
                return;
            }
        }

        /// <summary>
        /// Builds the image to write: a clone of EEPROM with the pending level in byte 2 and byte 3
        /// rebuilt from the switches. It returns null before any image has arrived.
        /// </summary>
        internal byte[] GetNewEEPROM()
        {
            if (EEPROM == null) return null;
            // The clone leaves the stored image untouched, so the save icons keep comparing
            // against the values last read from the device.
            byte[] EEPROM0 = (byte[])EEPROM.Clone();
            if (EEPROM0 != null)
            {
                // -1 keeps the stored level; any other value is cast to byte, so only its low 8
                // bits are written (for example 12 becomes 0x0C).
                EEPROM0[2] = (byte)(alarm_ntc != -1 ? alarm_ntc : EEPROM0[2]);
                // The switches are checked in priority order ipdota, ipra_nc, ipra_no, iptma and
                // then none, so only the first one that is on decides byte 3.
                if (info3_ipdota_switch.Checked) // при ipdota 
                {
                    Bit_Operations.SetBitVal_OR(ref EEPROM0[3], 2, 4, 0);

                    Bit_Operations.SetBit(ref EEPROM0[3], 4, false); //si
                    Bit_Operations.SetBit(ref EEPROM0[3], 5, false); //tma double
                    Bit_Operations.SetBit(ref EEPROM0[3], 6, false); //nc
                    Bit_Operations.SetBit(ref EEPROM0[3], 7, info4_doublescan_switch.Checked); //ntc double
                }
                else if (info3_ipra_nc_switch.Checked) // при ipra_nc
                {
                    // Only bits 5 to 7 change here; bits 0 to 4 keep the device's values, so for
                    // example 0x0F becomes 0x6F.
                    Bit_Operations.SetBit(ref EEPROM0[3], 5, true);
                    Bit_Operations.SetBit(ref EEPROM0[3], 6, true);
                    Bit_Operations.SetBit(ref EEPROM0[3], 7, false);
                }
                else if (info3_ipra_no_switch.Checked) // при ipra_no
                {
                    // Same as ipra_nc except bit 5 is cleared, so 0x0F becomes 0x4F.
                    Bit_Operations.SetBit(ref EEPROM0[3], 5, false);
                    Bit_Operations.SetBit(ref EEPROM0[3], 6, true);
                    Bit_Operations.SetBit(ref EEPROM0[3], 7, false);
                }
                else if (info3_iptma_switch.Checked) //при iptma
                {
                    // Every bit is forced, so the old byte does not matter: with double scan on
                    // the result is 0x8F, with it off 0x0F.
                    Bit_Operations.SetBit(ref EEPROM0[3], 0, true);
                    Bit_Operations.SetBit(ref EEPROM0[3], 1, true);
                    Bit_Operations.SetBit(ref EEPROM0[3], 2, true);
                    Bit_Operations.SetBit(ref EEPROM0[3], 3, true);
                    Bit_Operations.SetBit(ref EEPROM0[3], 4, false);//si
                    Bit_Operations.SetBit(ref EEPROM0[3], 5, false);
                    Bit_Operations.SetBit(ref EEPROM0[3], 6, false);
                    Bit_Operations.SetBit(ref EEPROM0[3], 7, info4_doublescan_switch.Checked);
                }
                else
                {
                    // With no mode switch on, byte 3 gets the same pattern as the iptma branch:
                    // 0x0F, or 0x8F with double scan on.
                    Bit_Operations.SetBit(ref EEPROM0[3], 0, true);
                    Bit_Operations.SetBit(ref EEPROM0[3], 1, true);
                    Bit_Operations.SetBit(ref EEPROM0[3], 2, true);
                    Bit_Operations.SetBit(ref EEPROM0[3], 3, true);
                    Bit_Operations.SetBit(ref EEPROM0[3], 4, false);
                    Bit_Operations.SetBit(ref EEPROM0[3], 5, false);
                    Bit_Operations.SetBit(ref EEPROM0[3], 6, false);
                    Bit_Operations.SetBit(ref EEPROM0[3], 7, info4_doublescan_switch.Checked);
                }

                return EEPROM0;
            }
            else return null;
        }

        /// <summary>
        /// Entry point for fresh status bytes from the parent. The order matters: rows first, then
        /// an open dialog, then save icons, and finally a one-time request for the image.
        /// </summary>
        public void UpdateStID(byte[] _id)
        {
            StID = _id;
            UpdateInfo1();
            UpdateInfo2();
            // Keeps an open dialog's current value in step with the device while the user edits
            // it.
            if (this.dialog_req != Dialog_request.NULL) UpdateDialog();
            // Returns early until an EEPROM image has also arrived.
            UpdateSaveInfo();
            // The image is asked for only while none is stored; after that, status updates no
            // longer trigger a request.
            if (EEPROM == null) parent.UpdateEEPROM(); //делаем запрос EEPROM
        }

        /// <summary>
        /// Stores a new image and refreshes the mode and settings rows. It returns 1 and keeps the
        /// old image when the page is not built or its window lacks focus, and returns 0 on
        /// success.
        /// </summary>
        public int UpdateEEPROM(byte[] _eeprom)
        {
            // rootView is checked first so that the null test short-circuits before any focus
            // query.
            if (rootView == null || !rootView.HasWindowFocus || !Lay3info_ll.HasWindowFocus) return 1;
            EEPROM = _eeprom;

            // UpdateInfo3 runs before UpdateInfo4, and neither one recomputes the save icons; that
            // happens on the next UpdateStID.
            UpdateInfo3();
            UpdateInfo4();
            return 0;
        }

        /// <summary>
        /// Fills the alarm and EEPROM rows from status byte 1 and from the parent's device error
        /// word; it needs at least two status bytes.
        /// </summary>
        public void UpdateInfo1()
        {
            // Returns early both before the section is built and before any status has arrived.
            if (Lay1info_ll == null || StID == null) return;
            // With a single byte, byte 1 does not exist and the rows keep their previous content.
            if (StID.Length > 1)
            {
                int i = Menu_service_fr.GetDeviceError();
                Menu_service_fr.GetDeviceExtError(false);
                Menu_service_fr.GetDeviceExtError(true);
                // Bit 0 of byte 1 selects the state: for example 0x02 shows icon 1 and "not
                // confirmed", while 0x03 shows icon 2 and "confirmed".
                if ((StID[1] & 1) == 0)
                {
                    info1_comp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                    info1_comp_info.Text = Enums.StringNames.Alarm_not_confirmed;
                }
                else
                {
                    info1_comp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                    info1_comp_info.Text = Enums.StringNames.Alarm_confirmed;
                }

                // Bits 2 and 3 of the error word (masks 4 and 8) mark the two EEPROM errors: 12
                // reports both, 4 reports only the first and 8 only the second.
                if ((i & 4) != 0 || (i & 8) != 0)
                {
                    info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                    info1_eeprom_info.Text = "";

                    // The text was cleared just above, so exactly one of these three branches
                    // always sets it because at least one bit is known to be set.
                    if ((i & 4) != 0 && (i & 8) != 0)
                        info1_eeprom_info.Text = Enums.StringNames.eeprom1 + ", 2: " + Enums.StringNames.Mistake;
                    else if ((i & 4) != 0)
                        info1_eeprom_info.Text = Enums.StringNames.eeprom1 + ": " + Enums.StringNames.Mistake;
                    else if ((i & 8) != 0)
                        info1_eeprom_info.Text = Enums.StringNames.eeprom2 + ": " + Enums.StringNames.Mistake;
                }
                else
                {
                    info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                    info1_eeprom_info.Text = Enums.StringNames.Norma;
                }

                // Once the info line is visible, the name no longer has to be centered in the row.
                info1_eeprom_info.Visibility = ViewStates.Visible;
                {
                    RelativeLayout.LayoutParams layoutParams2 = (RelativeLayout.LayoutParams)info1_eeprom_txt.LayoutParameters;
                    // A subject of 0 removes the CenterVertical rule added in CreateInfo1, so the
                    // name moves up above the newly shown info line.
                    layoutParams2.AddRule(LayoutRules.CenterVertical, 0);
                    info1_eeprom_txt.LayoutParameters = layoutParams2;
                }
            }
        }
        /// <summary>
        /// Resets the mode switches once an image is present; it does not read the image bytes.
        /// </summary>
        public void UpdateInfo3()
        {
            if (Lay3info_ll == null || EEPROM == null) return;

            // Each assignment fires the CheckedChange handlers, which leave only the iptma switch
            // on.
            info3_ipdota_switch.Checked = false;
            info3_iptma_switch.Checked = true;
            info3_ipra_nc_switch.Checked = false;
            info3_ipra_no_switch.Checked = false;
        }

        /// <summary>
        /// Shows the two live temperatures from status bytes 2 and 3; at least four bytes are
        /// required, otherwise the values stay as they are.
        /// </summary>
        public void UpdateInfo2()
        {
            if (Lay2info_ll == null || StID == null) return;

            if (StID.Length > 3)
            {
                // Byte 2 uses the default conversion, while byte 3 below uses the NTC table that
                // the alarm-level dialog also uses.
                info2_lvl_zero_txt_ext.TextFormatted = activity.GetConvertValue(StID[2], 0, false, true);
                info2_lvl_temp_ntc_txt_ext.TextFormatted = activity.GetConvertValue(StID[3], 0, false, true, Convert_Type.IPTMA_NTC_MAP);
            }
        }

        /// <summary>
        /// Shows the stored or pending alarm level and sets the double-scan switch from bit 7
        /// (0x80) of byte 3; at least four image bytes are required.
        /// </summary>
        public void UpdateInfo4()
        {
            if (Lay4info_ll == null || EEPROM == null) return;

            if (EEPROM.Length > 3)
            {
                // A pending level is shown only when it differs from the stored byte: for example
                // pending 12 against stored 10 shows 12, while pending 10 against stored 10 shows
                // the stored value.
                info4_alarm_ntc_txt_ext.TextFormatted = alarm_ntc != -1 && alarm_ntc != EEPROM[2] ? activity.GetConvertValue(alarm_ntc, 0, true, true, Convert_Type.IPTMA_NTC_MAP) : activity.GetConvertValue(EEPROM[2], 0, false, true, Convert_Type.IPTMA_NTC_MAP);
                // Setting the switch from the image here discards a double-scan change the user
                // had not saved.
                info4_doublescan_switch.Checked = (EEPROM[3] & 0x80) != 0;
            }
        }

        /// <summary>
        /// Shows or hides the red save icons by comparing the edited state with the stored image;
        /// it needs both status and image and both sections built.
        /// </summary>
        public void UpdateSaveInfo()
        {
            if (EEPROM == null || StID == null || Lay3info_ll == null || Lay4info_ll == null) return;
            byte Status = StID[0];
            // Visible and clickable only when a pending level exists and differs from byte 2, the
            // same test UpdateInfo4 uses to highlight the value.
            info4_alarm_ntc_iv.Visibility = alarm_ntc != -1 && alarm_ntc != EEPROM[2] ? ViewStates.Visible : ViewStates.Invisible;
            info4_doublescan_iv.Visibility = info4_doublescan_switch.Checked != ((EEPROM[3] & 0x80) != 0) ? ViewStates.Visible : ViewStates.Invisible;

            info4_alarm_ntc_iv.Clickable = alarm_ntc != -1 && alarm_ntc != EEPROM[2];
            info4_doublescan_iv.Clickable = info4_doublescan_switch.Checked != ((EEPROM[3] & 0x80) != 0);

            // The mode icons follow the switches and not the image: each of the first three is
            // shown when its switch is on.
            info3_ipdota_iv.Visibility = info3_ipdota_switch.Checked ? ViewStates.Visible : ViewStates.Invisible;
            info3_ipra_nc_iv.Visibility = info3_ipra_nc_switch.Checked ? ViewStates.Visible : ViewStates.Invisible;
            info3_ipra_no_iv.Visibility = info3_ipra_no_switch.Checked ? ViewStates.Visible : ViewStates.Invisible;
            // The iptma icon is inverted: it is shown when the iptma switch is off, which is the
            // state UpdateInfo3 does not set.
            info3_iptma_iv.Visibility = !info3_iptma_switch.Checked ? ViewStates.Visible : ViewStates.Invisible;

        }
    }
}
