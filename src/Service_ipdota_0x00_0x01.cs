/*
 * Builds and refreshes a service screen fragment that shows device status flags, measured levels,
 * operating-mode switches and editable settings in four grouped lists. The row views are inflated
 * once in OnCreateView. UpdateLayout then rebuilds all four lists each time the activity is
 * created or the screen orientation changes. The parent Menu_service_fr pushes device data in
 * through UpdateStID and UpdateEEPROM, and each call refreshes the matching rows. Edits go through
 * parent.StartDialog. The answer comes back in GetRequestAnswear, the pending value is kept in a
 * static field, and GetNewEEPROM merges all pending values into a copy of the stored bytes for the
 * parent to save.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using static Android.Widget.RadioGroup;
using static Android.Widget.RadioButton;
using Android.Graphics.Drawables;
using Android.Provider;
using Android.Media;
using Android.Bluetooth;
using Android.Views.InputMethods;
using Java.IO;
using Android.Net;
using Java.Security;
using static Android.Content.ClipData;
using Android.Preferences;
using Android.Text;
using Android.Support.V4.Widget;
using Android.Support.V4.App;
using Android.Hardware.Usb;
using Debug = System.Diagnostics.Debug;
using Enums;
using Button = Android.Widget.Button;


namespace IXBENEX.Droid
{
    /// <summary>
    /// Fragment whose rows are inflated in OnCreateView and filled by CreateInfo1 to CreateInfo4.
    /// Its values are set by the Update methods that the parent fragment calls.
    /// </summary>
    public class Service_ipdota_0x00_0x01 : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Static, so all instances share it and each constructor call overwrites it. It is the
        /// context for the runtime-created TextViews and the source of GetConvertValue.
        /// </summary>
        static MainActivity activity;
        /// <summary>
        /// Owner fragment that opens the value dialogs, saves the EEPROM and supplies the hardware
        /// flag and device error values.
        /// </summary>
        Menu_service_fr parent;

        View rootView;
        private LinearLayout parentView;
        private LinearLayout LayOut_ll1, LayOut_ll2;
        /// <summary>
        /// Latest status bytes received through UpdateStID; null until the first update. Index 1
        /// holds the error bits read in UpdateInfo1, and indexes 2 and 3 hold the levels shown in
        /// UpdateInfo2.
        /// </summary>
        byte[] StID;
        /// <summary>
        /// Latest settings bytes stored by UpdateEEPROM; null until the first accepted update.
        /// GetNewEEPROM copies it, so the saved result never changes these bytes directly.
        /// </summary>
        byte[] EEPROM;

        /// <summary>
        /// Copied from Menu_service_fr.full_hardware and passed to ElementsEnable for the mode and
        /// settings rows. It is re-read in UpdateLayout and OnActivityCreated, so each rebuild uses
        /// the current value.
        /// </summary>
        bool isFullHardware;

        //view1
        private RelativeLayout infoView1_1, infoView1_2, infoView1_3, infoView1_4, infoView1_5;
        /// <summary>
        /// Container found by id in the activity during CreateInfo1. The Update methods treat null
        /// as "screen not built yet" and return early.
        /// </summary>
        private LinearLayout Lay1info_ll;
        private TextView info1_comp_txt, info1_comp_info;
        private ImageView info1_comp_iv;
        private TextView info1_eeprom_txt, info1_eeprom_info;
        private ImageView info1_eeprom_iv;
        private TextView info1_senslvl_txt, info1_senslvl_info;
        private ImageView info1_senslvl_iv;
        private TextView info1_zerolvl_txt, info1_zerolvl_info;
        private ImageView info1_zerolvl_iv;
        private TextView info1_fonlvl_txt, info1_fonlvl_info;
        private ImageView info1_fonlvl_iv;

        //view2
        private RelativeLayout infoView2_1, infoView2_2, infoView2_3;
        private LinearLayout Lay2info_ll;
        private TextView info2_lvl_zero_txt, info2_lvl_zero_txt_ext, info2_lvl_zero_info;
        private ImageView info2_lvl_zero_iv;
        private TextView info2_lvl_fon_txt, info2_lvl_fon_txt_ext, info2_lvl_fon_info;
        private ImageView info2_lvl_fon_iv;
        private TextView info2_sens_txt, info2_sens_txt_ext, info2_sens_info;
        private ImageView info2_sens_iv;
        //view3   
        private LinearLayout Lay3info_ll;
        private RelativeLayout infoView3_1, infoView3_2, infoView3_3, infoView3_4;
        private TextView info3_ipdota_txt, info3_ipdota_info;
        private Switch info3_ipdota_switch;
        private ImageView info3_ipdota_iv;
        private TextView info3_iptma_txt, info3_iptma_info;
        private Switch info3_iptma_switch;
        private ImageView info3_iptma_iv;
        private TextView info3_ipra_nc_txt, info3_ipra_nc_info;
        private Switch info3_ipra_nc_switch;
        private ImageView info3_ipra_nc_iv;
        private TextView info3_ipra_no_txt, info3_ipra_no_info;
        private Switch info3_ipra_no_switch;
        private ImageView info3_ipra_no_iv;
        //view4       
        private LinearLayout Lay4info_ll;
        private RelativeLayout infoView4_1, infoView4_4, infoView4_5, infoView4_6;
        private TextView info4_alarm_txt, info4_alarm_txt_ext, info4_alarm_info;
        private ImageView info4_alarm_iv;
        private TextView info4_fon0dbm_txt, info4_fon0dbm_txt_ext, info4_fon0dbm_info;
        private ImageView info4_fon0dbm_iv;
        private TextView info4_time_txt, info4_time_txt_ext, info4_time_info;
        private ImageView info4_time_iv;
        private TextView info4_doublescan_txt, info4_doublescan_info;
        private Switch info4_doublescan_switch;
        private ImageView info4_doublescan_iv;

        /// <summary>
        /// Which value dialog is open, so GetRequestAnswear and UpdateDialog know which field the
        /// dialog belongs to; NULL means no dialog is pending.
        /// </summary>
        Dialog_request dialog_req = Dialog_request.NULL;
        /// <summary>
        /// Keeps references to the hosting activity and the parent menu fragment. Every dialog and
        /// save call goes through the parent.
        /// </summary>
        public Service_ipdota_0x00_0x01(MainActivity _activity, Menu_service_fr _parent)
        {
            activity = _activity;
            parent = _parent;
            isFullHardware = Menu_service_fr.full_hardware;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // RetainInstance keeps this fragment object across configuration changes, so StID,
            // EEPROM and the row fields survive rotation while the views are rebuilt.
            RetainInstance = true;
        }
        /// <summary>
        /// Inflates the outer layout and every row view once, with attachToRoot false. The
        /// CreateInfo methods then place these same row objects into the containers on every
        /// rebuild, so the fields bound to their child views stay valid between rebuilds.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Rows in groups 1, 2 and the first three of group 4 use info_item. Group 3 and the
            // last row of group 4 use info_item_switch, which supplies the Switch looked up by
            // info_switch_item.
            rootView = inflater.Inflate(Resource.Layout.advanced_view_ixbenex, container, false);
            //init view1
            infoView1_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.info_item, container, false);
            infoView1_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.info_item, container, false);
            infoView1_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.info_item, container, false);
            infoView1_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.info_item, container, false);
            infoView1_5 = (RelativeLayout)inflater.Inflate(Resource.Layout.info_item, container, false);
            //init view2
            infoView2_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.info_item, container, false);
            infoView2_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.info_item, container, false);
            infoView2_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.info_item, container, false);
            //init view3
            infoView3_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.info_item_switch, container, false);
            infoView3_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.info_item_switch, container, false);
            infoView3_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.info_item_switch, container, false);
            infoView3_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.info_item_switch, container, false);
            //init view4
            infoView4_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.info_item, container, false);
            infoView4_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.info_item, container, false);
            infoView4_5 = (RelativeLayout)inflater.Inflate(Resource.Layout.info_item, container, false);
            infoView4_6 = (RelativeLayout)inflater.Inflate(Resource.Layout.info_item_switch, container, false);

            // The inflated layout is wrapped in a new LinearLayout, and that wrapper is what the
            // fragment returns as its view.
            parentView = new LinearLayout(Activity);
            parentView.AddView(rootView);
            return parentView;
        }
        /// <summary>
        /// Runs after the view hierarchy exists, so Activity.FindViewById can find the group
        /// containers that the CreateInfo methods fill.
        /// </summary>
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            // First build of all four lists. CheckRotate below builds them again after setting the
            // orientation.
            UpdateLayout();

            // Clears every pending edit to -1. Because those fields are static, edits left over
            // from an earlier instance would otherwise reappear as unsaved changes.
            ResetSaveData();
            isFullHardware = Menu_service_fr.full_hardware;
            // Sets the container orientation for the current screen shape and rebuilds the lists
            // to match.
            CheckRotate();
        }
        /// <summary>
        /// Called on rotation while the fragment is retained, so the layout can switch orientation
        /// without the fragment being recreated.
        /// </summary>
        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            CheckRotate();
        }
        /// <summary>
        /// Chooses the orientation of the two outer containers from the display size. Example: 1920
        /// wide by 1080 high gives Horizontal, and 1080 by 1920 gives Vertical. Either branch then
        /// rebuilds the four lists. A container that is not found is skipped.
        /// </summary>
        void CheckRotate()
        {
            LayOut_ll1 = (LinearLayout)Activity.FindViewById(Resource.Id.LayOut_ll1);
            LayOut_ll2 = (LinearLayout)Activity.FindViewById(Resource.Id.LayOut_ll2);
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
                UpdateLayout();
            }
            else
            {
                if (LayOut_ll1 != null)
                {
                    LayOut_ll1.Orientation = Orientation.Vertical;
                }
                if (LayOut_ll2 != null)
                {
                    LayOut_ll2.Orientation = Orientation.Vertical;
                }
                UpdateLayout();
            }
        }       
        /// <summary>
        /// Rebuilds all four groups in order, refreshing isFullHardware first so that the
        /// ElementsEnable calls in groups 3 and 4 use the current hardware flag.
        /// </summary>
        void UpdateLayout()
        {
            // Read again here because the static flag on Menu_service_fr can change after
            // construction.
            isFullHardware = Menu_service_fr.full_hardware;
            CreateInfo1();
            CreateInfo2();
            CreateInfo3();
            CreateInfo4();
        }
        /// <summary>
        /// Rebuilds the status group: a header, then five icon rows separated by 2-pixel gray
        /// lines. Each row starts with the neutral icon GetIconInfo(0) and a hidden info line.
        /// UpdateInfo1 later fills them in from StID. If the container is not in the current layout
        /// the method returns and leaves the rows unchanged.
        /// </summary>
        void CreateInfo1()
        {
            // Looked up in the activity on every rebuild, because the container can be a new
            // object after the layout is recreated.
            Lay1info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.Layout1info_ll);
            if (Lay1info_ll != null)
            {
                // The row views were inflated once and may already sit in this container. Android
                // refuses to add a view that still has a parent, so the container must be emptied
                // before the rows are added again below.
                Lay1info_ll.RemoveAllViews();
                while (Lay1info_ll.ChildCount != 0) { }
            }
            else
            {
                return;
            }
            // Header line with a gray background. Its text is 2 pixels smaller than the row
            // titles.
            TextView tv_head = new TextView(activity);
            LinearLayout.LayoutParams lparams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            lparams.SetMargins(5, 5, 5, 5);
            tv_head.LayoutParameters = lparams;
            tv_head.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.ltgray)));
            tv_head.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize - 2);
            tv_head.Text = StringNames.service_info1;
            //info
            //component
            info1_comp_iv = (ImageView)infoView1_1.FindViewById(Resource.Id.info_item_iv);
            // Icon size is TextSize times 2.5, cast to whole pixels. For example, a TextSize of 40
            // gives 100 by 100. With ComplexUnitType.Px, ApplyDimension returns the value
            // unchanged.
            RelativeLayout.LayoutParams iv_params1 = (RelativeLayout.LayoutParams)info1_comp_iv.LayoutParameters;
            iv_params1.Width = (int)TypedValue.ApplyDimension(
            ComplexUnitType.Px, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            iv_params1.Height = (int)TypedValue.ApplyDimension(
            ComplexUnitType.Px, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info1_comp_iv.LayoutParameters = iv_params1;
            info1_comp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info1_comp_txt = (TextView)infoView1_1.FindViewById(Resource.Id.info_item_txt);
            info1_comp_txt.Text = StringNames.Alarm_signal;
            info1_comp_txt.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize);
            info1_comp_info = (TextView)infoView1_1.FindViewById(Resource.Id.info_item_info);
            info1_comp_info.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize - 4);

            // Separator line: full width and exactly 2 pixels high. The same LayoutParams object
            // is used by every separator in this group.
            LinearLayout.LayoutParams lparams1 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
            lparams.SetMargins(5, 5, 5, 5);

            TextView tv1 = new TextView(activity)
            {
                LayoutParameters = lparams1
            };
            tv1.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.ltgray)));

            //eeprom error
            info1_eeprom_iv = (ImageView)infoView1_2.FindViewById(Resource.Id.info_item_iv);
            // The first icon's LayoutParams object is reused here and for the later icons, so all
            // five icons take the same computed size.
            info1_eeprom_iv.LayoutParameters = iv_params1;
            info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info1_eeprom_txt = (TextView)infoView1_2.FindViewById(Resource.Id.info_item_txt);
            info1_eeprom_txt.Text = StringNames.eeprom;
            info1_eeprom_txt.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize);
            RelativeLayout.LayoutParams rl_info1_eeprom_txt = (RelativeLayout.LayoutParams)infoView1_2.FindViewById(Resource.Id.info_item_txt).LayoutParameters;
            // While the info line is hidden, the title is centered vertically in its row.
            // UpdateInfo1 clears this rule when it shows the info line.
            rl_info1_eeprom_txt.AddRule(LayoutRules.CenterVertical);
            info1_eeprom_txt.LayoutParameters = rl_info1_eeprom_txt;
            info1_eeprom_info = (TextView)infoView1_2.FindViewById(Resource.Id.info_item_info);
            info1_eeprom_info.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize - 4);
            // The info line stays Gone until UpdateInfo1 has status data to show in it.
            info1_eeprom_info.Visibility = Android.Views.ViewStates.Gone;

            TextView tv2 = new TextView(activity)
            {
                LayoutParameters = lparams1
            };
            tv2.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.ltgray)));

            //senslvl error
            info1_senslvl_iv = (ImageView)infoView1_3.FindViewById(Resource.Id.info_item_iv);
            info1_senslvl_iv.LayoutParameters = iv_params1;
            info1_senslvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info1_senslvl_txt = (TextView)infoView1_3.FindViewById(Resource.Id.info_item_txt);
            info1_senslvl_txt.SetText(Resource.String.Sens_lvl);
            info1_senslvl_txt.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize);
            RelativeLayout.LayoutParams rl_info1_senslvl_txt = (RelativeLayout.LayoutParams)infoView1_3.FindViewById(Resource.Id.info_item_txt).LayoutParameters;
            rl_info1_senslvl_txt.AddRule(LayoutRules.CenterVertical);
            info1_senslvl_txt.LayoutParameters = rl_info1_senslvl_txt;
            info1_senslvl_info = (TextView)infoView1_3.FindViewById(Resource.Id.info_item_info);
            info1_senslvl_info.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize - 4);
            info1_senslvl_info.Visibility = Android.Views.ViewStates.Gone;

            TextView tv3 = new TextView(activity)
            {
                LayoutParameters = lparams1
            };
            tv3.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.ltgray)));

            //zerolvl error
            info1_zerolvl_iv = (ImageView)infoView1_4.FindViewById(Resource.Id.info_item_iv);
            info1_zerolvl_iv.LayoutParameters = iv_params1;
            info1_zerolvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info1_zerolvl_txt = (TextView)infoView1_4.FindViewById(Resource.Id.info_item_txt);
            info1_zerolvl_txt.Text = StringNames.range_zero;
            info1_zerolvl_txt.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize);
            RelativeLayout.LayoutParams rl_info1_zerolvl_txt = (RelativeLayout.LayoutParams)infoView1_4.FindViewById(Resource.Id.info_item_txt).LayoutParameters;
            rl_info1_zerolvl_txt.AddRule(LayoutRules.CenterVertical);
            info1_zerolvl_txt.LayoutParameters = rl_info1_zerolvl_txt;
            info1_zerolvl_info = (TextView)infoView1_4.FindViewById(Resource.Id.info_item_info);
            info1_zerolvl_info.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize - 4);
            info1_zerolvl_info.Visibility = Android.Views.ViewStates.Gone;

            TextView tv4 = new TextView(activity)
            {
                LayoutParameters = lparams1
            };
            tv4.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.ltgray)));

            //fonlvl error
            info1_fonlvl_iv = (ImageView)infoView1_5.FindViewById(Resource.Id.info_item_iv);
            info1_fonlvl_iv.LayoutParameters = iv_params1;
            info1_fonlvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info1_fonlvl_txt = (TextView)infoView1_5.FindViewById(Resource.Id.info_item_txt);
            info1_fonlvl_txt.Text = StringNames.range_fon;
            info1_fonlvl_txt.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize);
            RelativeLayout.LayoutParams rl_info1_fonlvl_txt = (RelativeLayout.LayoutParams)infoView1_5.FindViewById(Resource.Id.info_item_txt).LayoutParameters;
            rl_info1_fonlvl_txt.AddRule(LayoutRules.CenterVertical);
            info1_fonlvl_txt.LayoutParameters = rl_info1_fonlvl_txt;
            info1_fonlvl_info = (TextView)infoView1_5.FindViewById(Resource.Id.info_item_info);
            info1_fonlvl_info.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize - 4);
            info1_fonlvl_info.Visibility = Android.Views.ViewStates.Gone;

            // Order of insertion is the display order: header, then row, separator, row, and so
            // on, with no separator after the last row.
            Lay1info_ll.AddView(tv_head);
            Lay1info_ll.AddView(infoView1_1);
            Lay1info_ll.AddView(tv1);
            Lay1info_ll.AddView(infoView1_2);
            Lay1info_ll.AddView(tv2);
            Lay1info_ll.AddView(infoView1_3);
            Lay1info_ll.AddView(tv3);
            Lay1info_ll.AddView(infoView1_4);
            Lay1info_ll.AddView(tv4);
            Lay1info_ll.AddView(infoView1_5);
        }
        /// <summary>
        /// Rebuilds the levels group with three rows. Each row has a bold outlined value box,
        /// txtview_ext, which UpdateInfo2 fills in. The icons are hidden here because these rows
        /// show values only.
        /// </summary>
        void CreateInfo2()
        {
            Lay2info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.Layout2info_ll);
            if (Lay2info_ll != null)
            {
                Lay2info_ll.RemoveAllViews();
                while (Lay2info_ll.ChildCount != 0) { }
            }
            else
            {
                return;
            }
            TextView tv_head = new TextView(activity);
            LinearLayout.LayoutParams lparams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            lparams.SetMargins(5, 5, 5, 5);
            tv_head.LayoutParameters = lparams;
            tv_head.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.ltgray)));
            tv_head.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize - 2);
            tv_head.Text = StringNames.service_info2;
            //info
            //lvlzero
            info2_lvl_zero_iv = (ImageView)infoView2_1.FindViewById(Resource.Id.info_item_iv);
            RelativeLayout.LayoutParams iv_params1 = (RelativeLayout.LayoutParams)info2_lvl_zero_iv.LayoutParameters;
            iv_params1.Width = (int)TypedValue.ApplyDimension(
            ComplexUnitType.Px, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            iv_params1.Height = (int)TypedValue.ApplyDimension(
            ComplexUnitType.Px, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info2_lvl_zero_iv.LayoutParameters = iv_params1;
            info2_lvl_zero_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            // Invisible rather than Gone, so the icon still takes up its space and the three rows
            // stay aligned with the other groups.
            info2_lvl_zero_iv.Visibility = ViewStates.Invisible;
            info2_lvl_zero_txt = (TextView)infoView2_1.FindViewById(Resource.Id.info_item_txt);
            info2_lvl_zero_txt.Text = StringNames.Lvl_zero;
            info2_lvl_zero_txt.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize);
            RelativeLayout.LayoutParams rl_info2_lvl_zero_txt = (RelativeLayout.LayoutParams)infoView2_1.FindViewById(Resource.Id.info_item_txt).LayoutParameters;
            rl_info2_lvl_zero_txt.AddRule(LayoutRules.CenterVertical);
            info2_lvl_zero_txt.LayoutParameters = rl_info2_lvl_zero_txt;
            info2_lvl_zero_info = (TextView)infoView2_1.FindViewById(Resource.Id.info_item_info);
            info2_lvl_zero_info.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize - 4);
            info2_lvl_zero_info.Visibility = Android.Views.ViewStates.Gone;
            // The bold value box on the right of the row. It stays empty until UpdateInfo2 sets it
            // from StID and EEPROM.
            info2_lvl_zero_txt_ext = (TextView)infoView2_1.FindViewById(Resource.Id.txtview_ext);
            info2_lvl_zero_txt_ext.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize);
            info2_lvl_zero_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info2_lvl_zero_txt_ext.SetBackgroundResource(Resource.Drawable.custom_outline);

            LinearLayout.LayoutParams lparams1 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
            lparams.SetMargins(5, 5, 5, 5);

            TextView tv1 = new TextView(activity)
            {
                LayoutParameters = lparams1
            };
            tv1.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.ltgray)));
            //lvlfon
            info2_lvl_fon_iv = (ImageView)infoView2_2.FindViewById(Resource.Id.info_item_iv);
            info2_lvl_fon_iv.LayoutParameters = iv_params1;
            info2_lvl_fon_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info2_lvl_fon_iv.Visibility = ViewStates.Invisible;
            info2_lvl_fon_txt = (TextView)infoView2_2.FindViewById(Resource.Id.info_item_txt);
            info2_lvl_fon_txt.Text = StringNames.Lvl_fon;
            info2_lvl_fon_txt.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize);
            RelativeLayout.LayoutParams rl_info2_lvl_fon_txt = (RelativeLayout.LayoutParams)infoView2_2.FindViewById(Resource.Id.info_item_txt).LayoutParameters;
            rl_info2_lvl_fon_txt.AddRule(LayoutRules.CenterVertical);
            info2_lvl_fon_txt.LayoutParameters = rl_info2_lvl_fon_txt;
            info2_lvl_fon_info = (TextView)infoView2_2.FindViewById(Resource.Id.info_item_info);
            info2_lvl_fon_info.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize - 4);
            info2_lvl_fon_info.Visibility = Android.Views.ViewStates.Gone;
            info2_lvl_fon_txt_ext = (TextView)infoView2_2.FindViewById(Resource.Id.txtview_ext);
            info2_lvl_fon_txt_ext.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize);
            info2_lvl_fon_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info2_lvl_fon_txt_ext.SetBackgroundResource(Resource.Drawable.custom_outline);

            TextView tv2 = new TextView(activity)
            {
                LayoutParameters = lparams1
            };
            tv2.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.ltgray)));

            //sens
            info2_sens_iv = (ImageView)infoView2_3.FindViewById(Resource.Id.info_item_iv);
            info2_sens_iv.LayoutParameters = iv_params1;
            info2_sens_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info2_sens_iv.Visibility = ViewStates.Invisible;
            info2_sens_txt = (TextView)infoView2_3.FindViewById(Resource.Id.info_item_txt);
            info2_sens_txt.Text = StringNames.Sensivity;
            info2_sens_txt.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize);
            RelativeLayout.LayoutParams rl_info2_sens_txt = (RelativeLayout.LayoutParams)infoView2_3.FindViewById(Resource.Id.info_item_txt).LayoutParameters;
            rl_info2_sens_txt.AddRule(LayoutRules.CenterVertical);
            info2_sens_txt.LayoutParameters = rl_info2_sens_txt;
            info2_sens_info = (TextView)infoView2_3.FindViewById(Resource.Id.info_item_info);
            info2_sens_info.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize - 4);
            info2_sens_info.Visibility = Android.Views.ViewStates.Gone;
            info2_sens_txt_ext = (TextView)infoView2_3.FindViewById(Resource.Id.txtview_ext);
            info2_sens_txt_ext.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize);
            info2_sens_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info2_sens_txt_ext.SetBackgroundResource(Resource.Drawable.custom_outline);

            Lay2info_ll.AddView(tv_head);
            Lay2info_ll.AddView(infoView2_1);
            Lay2info_ll.AddView(tv1);
            Lay2info_ll.AddView(infoView2_2);
            Lay2info_ll.AddView(tv2);
            Lay2info_ll.AddView(infoView2_3);
        }
        /// <summary>
        /// Rebuilds the operating-mode group with four switch rows. Each row has a hidden,
        /// non-clickable save icon and an ElementsEnable call driven by isFullHardware. UpdateInfo3
        /// sets the switch states once EEPROM data exists.
        /// </summary>
        void CreateInfo3()
        {
            Lay3info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.Layout3info_ll);
            if (Lay3info_ll != null)
            {
                Lay3info_ll.RemoveAllViews();
                while (Lay3info_ll.ChildCount != 0) { }
            }
            else
            {
                return;
            }
            TextView tv_head = new TextView(activity);
            LinearLayout.LayoutParams lparams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            lparams.SetMargins(5, 5, 5, 5);
            tv_head.LayoutParameters = lparams;
            tv_head.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.ltgray)));
            tv_head.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize - 2);
            tv_head.Text = StringNames.Mode_work;
            //ipdota
            info3_ipdota_iv = (ImageView)infoView3_1.FindViewById(Resource.Id.info_item_iv);
            RelativeLayout.LayoutParams iv_params1 = (RelativeLayout.LayoutParams)info3_ipdota_iv.LayoutParameters;
            iv_params1.Width = (int)TypedValue.ApplyDimension(
            ComplexUnitType.Px, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            iv_params1.Height = (int)TypedValue.ApplyDimension(
            ComplexUnitType.Px, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info3_ipdota_iv.LayoutParameters = iv_params1;
            // Red save icon. It starts hidden and non-clickable, so a tap does not save until
            // something marks the icon clickable.
            info3_ipdota_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info3_ipdota_iv.Visibility = ViewStates.Invisible;
            info3_ipdota_iv.Clickable = false;
            // The handler is removed before it is added because this method runs on every layout
            // rebuild. Without the removal, each rebuild would attach another copy and one tap
            // would call SaveEEPROM several times.
            info3_ipdota_iv.Click -= SaveIcon_Click;
            info3_ipdota_iv.Click += SaveIcon_Click;

            RelativeLayout.LayoutParams rl_info3_ipdota_txt = (RelativeLayout.LayoutParams)infoView3_1.FindViewById(Resource.Id.info_item_txt).LayoutParameters;
            rl_info3_ipdota_txt.AddRule(LayoutRules.CenterVertical);
            info3_ipdota_txt = (TextView)infoView3_1.FindViewById(Resource.Id.info_item_txt);
            info3_ipdota_txt.Text = StringNames.ipdota; 
            info3_ipdota_txt.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize);
            info3_ipdota_txt.LayoutParameters = rl_info3_ipdota_txt;

            info3_ipdota_info = (TextView)infoView3_1.FindViewById(Resource.Id.info_item_info);
            info3_ipdota_info.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize - 4);
            info3_ipdota_info.Visibility = Android.Views.ViewStates.Gone;

            info3_ipdota_switch = (Android.Widget.Switch)infoView3_1.FindViewById(Resource.Id.info_switch_item);
            info3_ipdota_switch.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize);
            info3_ipdota_switch.SetTypeface(null, TypefaceStyle.Bold);
            // Enables or disables the row's elements depending on whether full hardware is
            // reported; the call is made once per row.
            Menu_service_fr.ElementsEnable(infoView3_1, isFullHardware);

            LinearLayout.LayoutParams lparams1 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
            lparams.SetMargins(5, 5, 5, 5);
            TextView tv1 = new TextView(activity)
            {
                LayoutParameters = lparams1
            };
            tv1.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.ltgray)));

            //iptma
            info3_iptma_iv = (ImageView)infoView3_2.FindViewById(Resource.Id.info_item_iv);
            info3_iptma_iv.LayoutParameters = iv_params1;
            info3_iptma_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info3_iptma_iv.Visibility = ViewStates.Invisible;
            info3_iptma_iv.Clickable = false;
            info3_iptma_iv.Click -= SaveIcon_Click;
            info3_iptma_iv.Click += SaveIcon_Click;

            RelativeLayout.LayoutParams rl_info3_iptma_txt = (RelativeLayout.LayoutParams)infoView3_2.FindViewById(Resource.Id.info_item_txt).LayoutParameters;
            rl_info3_iptma_txt.AddRule(LayoutRules.CenterVertical);
            info3_iptma_txt = (TextView)infoView3_2.FindViewById(Resource.Id.info_item_txt);
            info3_iptma_txt.Text = StringNames.iptma;
            info3_iptma_txt.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize);
            info3_iptma_txt.LayoutParameters = rl_info3_iptma_txt;

            info3_iptma_info = (TextView)infoView3_2.FindViewById(Resource.Id.info_item_info);
            info3_iptma_info.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize - 4);
            info3_iptma_info.Visibility = Android.Views.ViewStates.Gone;

            info3_iptma_switch = (Android.Widget.Switch)infoView3_2.FindViewById(Resource.Id.info_switch_item);
            info3_iptma_switch.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize);
            info3_iptma_switch.SetTypeface(null, TypefaceStyle.Bold);
            Menu_service_fr.ElementsEnable(infoView3_2, isFullHardware);

            TextView tv2 = new TextView(activity)
            {
                LayoutParameters = lparams1
            };
            tv2.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.ltgray)));

            //ipra_nc
            info3_ipra_nc_iv = (ImageView)infoView3_3.FindViewById(Resource.Id.info_item_iv);
            info3_ipra_nc_iv.LayoutParameters = iv_params1;
            info3_ipra_nc_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info3_ipra_nc_iv.Visibility = ViewStates.Invisible;
            info3_ipra_nc_iv.Clickable = false;
            // These two mode rows use SaveEEPROM_Click, which does not check Clickable, unlike the
            // first two rows, which use SaveIcon_Click.
            info3_ipra_nc_iv.Click -= SaveEEPROM_Click;
            info3_ipra_nc_iv.Click += SaveEEPROM_Click;

            RelativeLayout.LayoutParams rl_info3_ipra_nc_txt = (RelativeLayout.LayoutParams)infoView3_3.FindViewById(Resource.Id.info_item_txt).LayoutParameters;
            rl_info3_ipra_nc_txt.AddRule(LayoutRules.CenterVertical);
            info3_ipra_nc_txt = (TextView)infoView3_3.FindViewById(Resource.Id.info_item_txt);
            info3_ipra_nc_txt.Text = StringNames.ipra_nc;
            info3_ipra_nc_txt.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize);
            info3_ipra_nc_txt.LayoutParameters = rl_info3_ipra_nc_txt;

            info3_ipra_nc_info = (TextView)infoView3_3.FindViewById(Resource.Id.info_item_info);
            info3_ipra_nc_info.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize - 4);
            info3_ipra_nc_info.Visibility = Android.Views.ViewStates.Gone;

            info3_ipra_nc_switch = (Android.Widget.Switch)infoView3_3.FindViewById(Resource.Id.info_switch_item);
            info3_ipra_nc_switch.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize);
            info3_ipra_nc_switch.SetTypeface(null, TypefaceStyle.Bold);
            Menu_service_fr.ElementsEnable(infoView3_3, isFullHardware);

            TextView tv3 = new TextView(activity)
            {
                LayoutParameters = lparams1
            };
            tv3.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.ltgray)));
            //ipra_no
            info3_ipra_no_iv = (ImageView)infoView3_4.FindViewById(Resource.Id.info_item_iv);
            info3_ipra_no_iv.LayoutParameters = iv_params1;
            info3_ipra_no_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info3_ipra_no_iv.Visibility = ViewStates.Invisible;
            info3_ipra_no_iv.Clickable = false;
            info3_ipra_no_iv.Click -= SaveEEPROM_Click;
            info3_ipra_no_iv.Click += SaveEEPROM_Click;

            RelativeLayout.LayoutParams rl_info3_ipra_no_txt = (RelativeLayout.LayoutParams)infoView3_4.FindViewById(Resource.Id.info_item_txt).LayoutParameters;
            rl_info3_ipra_no_txt.AddRule(LayoutRules.CenterVertical);
            info3_ipra_no_txt = (TextView)infoView3_4.FindViewById(Resource.Id.info_item_txt);
            info3_ipra_no_txt.Text = StringNames.ipra_no;
            info3_ipra_no_txt.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize);
            info3_ipra_no_txt.LayoutParameters = rl_info3_ipra_no_txt;

            info3_ipra_no_info = (TextView)infoView3_4.FindViewById(Resource.Id.info_item_info);
            info3_ipra_no_info.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize - 4);
            info3_ipra_no_info.Visibility = Android.Views.ViewStates.Gone;

            info3_ipra_no_switch = (Android.Widget.Switch)infoView3_4.FindViewById(Resource.Id.info_switch_item);
            info3_ipra_no_switch.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize);
            info3_ipra_no_switch.SetTypeface(null, TypefaceStyle.Bold);
            Menu_service_fr.ElementsEnable(infoView3_4, isFullHardware);

            Lay3info_ll.AddView(tv_head);
            Lay3info_ll.AddView(infoView3_1);
            Lay3info_ll.AddView(tv1);
            Lay3info_ll.AddView(infoView3_2);
            Lay3info_ll.AddView(tv2);
            Lay3info_ll.AddView(infoView3_3);
            Lay3info_ll.AddView(tv3);
            Lay3info_ll.AddView(infoView3_4);
        }
        /// <summary>
        /// Rebuilds the settings group. The alarm, background and time rows have a value box that
        /// opens an edit dialog when tapped, and the last row has the double-scan switch. Each row
        /// has a hidden save icon that UpdateSaveInfo shows when a pending value differs from the
        /// stored EEPROM.
        /// </summary>
        void CreateInfo4()
        {
            Lay4info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.Layout4info_ll);
            if (Lay4info_ll != null)
            {
                Lay4info_ll.RemoveAllViews();
                while (Lay4info_ll.ChildCount != 0) { }
            }
            else
            {
                return;
            }
            TextView tv_head = new TextView(activity);
            LinearLayout.LayoutParams lparams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            lparams.SetMargins(5, 5, 5, 5);
            tv_head.LayoutParameters = lparams;
            tv_head.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.ltgray)));
            tv_head.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize - 2);
            tv_head.Text = StringNames.service_info4;

            LinearLayout.LayoutParams lparams1 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
            lparams.SetMargins(5, 5, 5, 5);

            info4_alarm_iv = (ImageView)infoView4_1.FindViewById(Resource.Id.info_item_iv);
            RelativeLayout.LayoutParams iv_params1 = (RelativeLayout.LayoutParams)info4_alarm_iv.LayoutParameters;
            iv_params1.Width = (int)TypedValue.ApplyDimension(
            ComplexUnitType.Px, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            iv_params1.Height = (int)TypedValue.ApplyDimension(
            ComplexUnitType.Px, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info4_alarm_iv.LayoutParameters = iv_params1;
            // The icon stays Invisible until UpdateSaveInfo finds a pending change for this row.
            info4_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_alarm_iv.Visibility = ViewStates.Invisible;
            info4_alarm_iv.Clickable = false;
            info4_alarm_iv.Click -= SaveEEPROM_Click;
            info4_alarm_iv.Click += SaveEEPROM_Click;
            RelativeLayout.LayoutParams rl__txt = (RelativeLayout.LayoutParams)infoView4_1.FindViewById(Resource.Id.info_item_txt).LayoutParameters;
            rl__txt.AddRule(LayoutRules.CenterVertical);

            info4_alarm_txt = (TextView)infoView4_1.FindViewById(Resource.Id.info_item_txt);
            info4_alarm_txt.Text = StringNames.Alarm;
            info4_alarm_txt.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize);
            info4_alarm_txt.LayoutParameters = rl__txt;

            info4_alarm_info = (TextView)infoView4_1.FindViewById(Resource.Id.info_item_info);
            info4_alarm_info.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize - 4);
            info4_alarm_info.Visibility = Android.Views.ViewStates.Gone;
            info4_alarm_txt_ext = (TextView)infoView4_1.FindViewById(Resource.Id.txtview_ext);
            info4_alarm_txt_ext.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize);
            info4_alarm_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            // This value box uses the custom_outline_down background, unlike the plain outline in
            // group 2, and responds to taps.
            info4_alarm_txt_ext.SetBackgroundResource(Resource.Drawable.custom_outline_down);
            // A tap calls SendRequest with IPDOTA_ALARM. The handler is removed and re-added so
            // that rebuilds never stack duplicate subscriptions.
            info4_alarm_txt_ext.Click -= Info4_alarm_txt_ext_Click;
            info4_alarm_txt_ext.Click += Info4_alarm_txt_ext_Click;
            Menu_service_fr.ElementsEnable(infoView4_1, isFullHardware);

            TextView tv1 = new TextView(activity)
            {
                LayoutParameters = lparams1
            };

            tv1.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.ltgray)));

            info4_fon0dbm_iv = (ImageView)infoView4_4.FindViewById(Resource.Id.info_item_iv);
            info4_fon0dbm_iv.LayoutParameters = iv_params1;
            info4_fon0dbm_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_fon0dbm_iv.Visibility = ViewStates.Invisible;
            info4_fon0dbm_iv.Clickable = false;
            info4_fon0dbm_iv.Click -= SaveEEPROM_Click;
            info4_fon0dbm_iv.Click += SaveEEPROM_Click;

            info4_fon0dbm_txt = (TextView)infoView4_4.FindViewById(Resource.Id.info_item_txt);
            info4_fon0dbm_txt.Text = StringNames.fon0dbm;
            info4_fon0dbm_txt.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize);
            RelativeLayout.LayoutParams rl_info4_fon0dbm_txt = (RelativeLayout.LayoutParams)infoView4_4.FindViewById(Resource.Id.info_item_txt).LayoutParameters;
            rl_info4_fon0dbm_txt.AddRule(LayoutRules.CenterVertical);
            info4_fon0dbm_txt.LayoutParameters = rl_info4_fon0dbm_txt;

            info4_fon0dbm_info = (TextView)infoView4_4.FindViewById(Resource.Id.info_item_info);
            info4_fon0dbm_info.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize - 4);
            info4_fon0dbm_info.Visibility = Android.Views.ViewStates.Gone;
            info4_fon0dbm_txt_ext = (TextView)infoView4_4.FindViewById(Resource.Id.txtview_ext);
            info4_fon0dbm_txt_ext.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize);
            info4_fon0dbm_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_fon0dbm_txt_ext.SetBackgroundResource(Resource.Drawable.custom_outline_down);
            info4_fon0dbm_txt_ext.Click -= Info4_fon0dbm_txt_ext_Click;
            info4_fon0dbm_txt_ext.Click += Info4_fon0dbm_txt_ext_Click;
            Menu_service_fr.ElementsEnable(infoView4_4, isFullHardware);

            TextView tv2 = new TextView(activity)
            {
                LayoutParameters = lparams1
            };

            tv2.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.ltgray)));

            info4_time_iv = (ImageView)infoView4_5.FindViewById(Resource.Id.info_item_iv);
            info4_time_iv.LayoutParameters = iv_params1;
            info4_time_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_time_iv.Visibility = ViewStates.Invisible;
            info4_time_iv.Clickable = false;
            info4_time_iv.Click -= SaveEEPROM_Click;
            info4_time_iv.Click += SaveEEPROM_Click;

            info4_time_txt = (TextView)infoView4_5.FindViewById(Resource.Id.info_item_txt);
            info4_time_txt.Text = StringNames.Duration_full;
            info4_time_txt.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize);
            RelativeLayout.LayoutParams rl_info4_time_txt = (RelativeLayout.LayoutParams)infoView4_5.FindViewById(Resource.Id.info_item_txt).LayoutParameters;
            rl_info4_time_txt.AddRule(LayoutRules.CenterVertical);
            info4_time_txt.LayoutParameters = rl_info4_time_txt;

            info4_time_info = (TextView)infoView4_5.FindViewById(Resource.Id.info_item_info);
            info4_time_info.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize - 4);
            info4_time_info.Visibility = Android.Views.ViewStates.Gone;
            info4_time_txt_ext = (TextView)infoView4_5.FindViewById(Resource.Id.txtview_ext);
            info4_time_txt_ext.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize);
            info4_time_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_time_txt_ext.SetBackgroundResource(Resource.Drawable.custom_outline_down);
            info4_time_txt_ext.Click -= Info4_time_txt_ext_Click;
            info4_time_txt_ext.Click += Info4_time_txt_ext_Click;
            Menu_service_fr.ElementsEnable(infoView4_5, isFullHardware);

            TextView tv3 = new TextView(activity)
            {
                LayoutParameters = lparams1
            };

            tv3.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.ltgray)));

            info4_doublescan_iv = (ImageView)infoView4_6.FindViewById(Resource.Id.info_item_iv);
            info4_doublescan_iv.LayoutParameters = iv_params1;
            info4_doublescan_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_doublescan_iv.Visibility = ViewStates.Invisible;
            info4_doublescan_iv.Clickable = false;
            info4_doublescan_iv.Click -= SaveEEPROM_Click;
            info4_doublescan_iv.Click += SaveEEPROM_Click;

            RelativeLayout.LayoutParams rl_info4_doublescan_txt = (RelativeLayout.LayoutParams)infoView4_6.FindViewById(Resource.Id.info_item_txt).LayoutParameters;
            rl_info4_doublescan_txt.AddRule(LayoutRules.CenterVertical);
            info4_doublescan_txt = (TextView)infoView4_6.FindViewById(Resource.Id.info_item_txt);
            info4_doublescan_txt.Text = StringNames.double_ask;
            info4_doublescan_txt.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize);
            info4_doublescan_txt.LayoutParameters = rl_info4_doublescan_txt;

            info4_doublescan_info = (TextView)infoView4_6.FindViewById(Resource.Id.info_item_info);
            info4_doublescan_info.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize - 4);
            info4_doublescan_info.Visibility = Android.Views.ViewStates.Gone;

            // Double-scan switch. UpdateInfo4 sets it from bit 7 of EEPROM[3], and GetNewEEPROM
            // writes its state back to that bit.
            info4_doublescan_switch = (Android.Widget.Switch)infoView4_6.FindViewById(Resource.Id.info_switch_item);
            info4_doublescan_switch.SetTextSize(ComplexUnitType.Px, MainActivity.TextSize);
            info4_doublescan_switch.SetTypeface(null, TypefaceStyle.Bold);
            Menu_service_fr.ElementsEnable(infoView4_6, isFullHardware);

            // Order of insertion gives header, alarm, background, time, then double-scan, each
            // pair divided by a separator.
            Lay4info_ll.AddView(tv_head);
            Lay4info_ll.AddView(infoView4_1);
            Lay4info_ll.AddView(tv1);
            Lay4info_ll.AddView(infoView4_4);
            Lay4info_ll.AddView(tv2);
            Lay4info_ll.AddView(infoView4_5);
            Lay4info_ll.AddView(tv3);
            Lay4info_ll.AddView(infoView4_6);
        }
        /// <summary>
        /// Opens the alarm-level dialog. The three handlers that follow differ only in the request
        /// they pass.
        /// </summary>
        private void Info4_alarm_txt_ext_Click(object sender, EventArgs e)
        {
            SendRequest(Dialog_request.IPDOTA_ALARM);
        }
        private void Info4_fon0dbm_txt_ext_Click(object sender, EventArgs e)
        {
            SendRequest(Dialog_request.IPDOTA_FON);
        }
        private void Info4_time_txt_ext_Click(object sender, EventArgs e)
        {
            SendRequest(Dialog_request.IPDOTA_IMP_TIME);
        }
        /// <summary>
        /// Saves through the parent on every click, whatever the Clickable flag of the sender.
        /// </summary>
        private void SaveEEPROM_Click(object sender, EventArgs e)
        {
            parent.SaveEEPROM();
        }
        /// <summary>
        /// Saves only when the tapped view is marked clickable. The icons are created
        /// non-clickable, so a tap does nothing until that flag changes.
        /// </summary>
        private void SaveIcon_Click(object sender, EventArgs e)
        {
            if (((View)sender).Clickable)
            {
                parent.SaveEEPROM();
            }
        }
        //data
        private static int alarm, atten1, i_led, fon0dbm, time;
        /// <summary>
        /// alarm, atten1, i_led, fon0dbm and time hold the dialog results not yet saved, and -1
        /// means "no pending value". They are static, so they outlive this instance until reset
        /// here.
        /// </summary>
        void ResetSaveData()
        {
            alarm = -1;
            atten1 = -1;
            i_led = -1;
            fon0dbm = -1;
            time = -1;
        }
        /// <summary>
        /// Opens the parent's value dialog for the given request and records the request so the
        /// answer can be routed. Nothing happens until both StID and EEPROM have arrived, because
        /// every case reads one of them. The arguments are the title, the allowed minimum and
        /// maximum, a measured value (or null), the stored value, the pending value and the unit
        /// conversion.
        /// </summary>
        void SendRequest(Dialog_request request)
        {
            if (StID == null || EEPROM == null)
            {
                return;
            }
            // Stored before the dialog opens, so that GetRequestAnswear and UpdateDialog can tell
            // which field the open dialog edits.
            dialog_req = request;
            switch (dialog_req)
            {
                case Dialog_request.IPDOTA_FON:
                    // Whole-byte range 0 to 255. The measured value comes from StID[3], the stored
                    // value from EEPROM[1], and fon0dbm is the pending value if one exists.
                    parent.StartDialog(StringNames.fon0dbm, 0, 255, StID[3], EEPROM[1], fon0dbm, Convert_Type.VOLT);
                    break;
                case Dialog_request.IPDOTA_ILED:
                    parent.StartDialog(StringNames.I_led, 0, 255, StID[7], EEPROM[3], i_led, Convert_Type.AMPER);
                    break;
                case Dialog_request.IPDOTA_IMP_TIME:
                    // Only the low four bits of EEPROM[3] hold this value, so the range is 0 to
                    // 15. Example: EEPROM[3] = 0x8A gives 0x8A & 15 = 10. There is no measured
                    // value, so null is passed.
                    parent.StartDialog(StringNames.impusle_time, 0, 15, null, EEPROM[3] & 15, time, Convert_Type.US);
                    break;
                case Dialog_request.IPDOTA_IMP_PWR:
                    // The low three bits of EEPROM[5], range 0 to 7. Example: 0x0D & 7 = 5.
                    parent.StartDialog(StringNames.Power_impulse, 0, 7, null, EEPROM[5] & 7, atten1, Convert_Type.PROCENT);
                    break;
                case Dialog_request.IPDOTA_ALARM:
                    parent.StartDialog(StringNames.Lvl_alarm, 0, 255, null, EEPROM[2], alarm, Convert_Type.VOLT);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Receives the dialog result, stores it in the pending field for the request that opened
        /// the dialog, then clears the request and redraws the settings values. A result that
        /// arrives when no request is recorded changes no field.
        /// </summary>
        public void GetRequestAnswear(int data)
        {
            switch (dialog_req)
            {
                case Dialog_request.IPDOTA_FON:
                    fon0dbm = data;
                    break;
                case Dialog_request.IPDOTA_ILED:
                    i_led = data;
                    break;
                case Dialog_request.IPDOTA_IMP_TIME:
                    time = data;
                    break;
                case Dialog_request.IPDOTA_IMP_PWR:
                    atten1 = data;
                    break;
                case Dialog_request.IPDOTA_ALARM:
                    alarm = data;
                    break;
                default:
                    break;
            }
            // Cleared so that later UpdateStID calls stop pushing current values into a dialog
            // that has already closed.
            dialog_req = Dialog_request.NULL;
            // Redraws the value boxes, which now show the pending value whenever it differs from
            // the stored one.
            UpdateInfo4();
        }
        /// <summary>
        /// While a dialog is open, sends it the newest device value for the field being edited,
        /// using the same bytes and masks as SendRequest. StID or EEPROM must be non-null for the
        /// case being handled.
        /// </summary>
        public void UpdateDialog()
        {
            switch (dialog_req)
            {
                case Dialog_request.IPDOTA_FON:
                    parent.SetDialogCurrent(StID[3]);//get fon
                    break;
                case Dialog_request.IPDOTA_ILED:
                    parent.SetDialogCurrent(StID[7]);//get i led
                    break;
                case Dialog_request.IPDOTA_IMP_TIME:
                    parent.SetDialogCurrent(EEPROM[3] & 15);//get time
                    break;
                case Dialog_request.IPDOTA_IMP_PWR:
                    parent.SetDialogCurrent(EEPROM[5] & 7);//get attent
                    break;
                case Dialog_request.IPDOTA_ALARM:
                    parent.SetDialogCurrent(EEPROM[2]);//get alarm
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Builds the bytes to save. It takes a copy of EEPROM and overlays every pending edit, so
        /// the stored EEPROM stays as the device last reported it. It returns null if no EEPROM has
        /// been received.
        /// </summary>
        internal byte[] GetNewEEPROM()
        {
            if (EEPROM == null)
            {
                return null;
            }
            // Working on a clone means a failed or cancelled save leaves EEPROM unchanged, and the
            // save icons still compare against the last reported bytes.
            byte[] new_eeprom = (byte[])EEPROM.Clone();
            // -1 keeps the existing byte. Otherwise the pending value is cast to a byte. Example:
            // fon0dbm = 120 sets byte 1 to 120, and fon0dbm = -1 leaves it as it was.
            new_eeprom[1] = (byte)(fon0dbm != -1 ? fon0dbm : new_eeprom[1]);
            new_eeprom[2] = (byte)(alarm != -1 ? alarm : new_eeprom[2]);
            // The time value belongs in the low four bits of byte 3. The pending time is used if
            // one is set, otherwise the current low four bits are passed back.
            Bit_Operations.SetBitVal_OR(ref new_eeprom[3], (byte)(time != -1 ? time : new_eeprom[3] & 15), 4, 0);
            // Bit 7 of byte 3 always follows the double-scan switch, even when the user never
            // touched it.
            Bit_Operations.SetBit(ref new_eeprom[3], 7, info4_doublescan_switch.Checked);
            return new_eeprom;
        }
        //update methods
        public void UpdateStID(byte[] _id)
        {
            // Stores the new status bytes, then refreshes the status and levels groups. An open
            // dialog gets the new current value, the save icons are re-evaluated, and the EEPROM
            // is requested from the parent if it is still unknown, so the first status update also
            // triggers the first settings read.
            StID = _id;
            UpdateInfo1();
            UpdateInfo2();
            // Only a dialog opened by SendRequest needs live updates. With NULL, UpdateDialog
            // would change nothing.
            if (dialog_req != Dialog_request.NULL)
            {
                UpdateDialog();
            }
            // Re-evaluates the save icons. It returns early while the EEPROM or the containers are
            // missing.
            UpdateSaveInfo();
            // Until the EEPROM arrives, UpdateInfo2 and the settings rows cannot show anything, so
            // each status update asks the parent for it again.
            if (EEPROM == null)
            {
                parent.UpdateEEPROM();
            }
        }
        /// <summary>
        /// Accepts new EEPROM bytes only while this screen has window focus. It returns 1 and keeps
        /// the old bytes otherwise, and returns 0 after storing them and refreshing the mode and
        /// settings groups.
        /// </summary>
        public int UpdateEEPROM(byte[] _eeprom)
        {
            // The checks run left to right, so a null rootView returns 1 before HasWindowFocus is
            // read.
            if (rootView == null || !rootView.HasWindowFocus ||
                !Lay3info_ll.HasWindowFocus)
            {
                return 1;
            }
            // The array is kept by reference, not copied.
            EEPROM = _eeprom;
            UpdateInfo3();
            UpdateInfo4();
            return 0;
        }
        
        /// <summary>
        /// Shows the device status from StID[1] and from the parent's error value. Each row gets
        /// icon 1 for normal or icon 2 for a fault, plus a message. The info line is then made
        /// visible and the title's centering is cleared so both lines fit. The method needs at
        /// least two status bytes.
        /// </summary>
        public void UpdateInfo1()
        {
            if (Lay1info_ll == null || StID == null)
            {
                return;
            }
            // Index 1 is read below, so a single-byte status array is ignored.
            if (StID.Length > 1)
            {
                // The EEPROM row is driven by this value from the parent, not by StID.
                int StID_1 = Menu_service_fr.GetDeviceError();
                bool GetEEPROM = Menu_service_fr.GetDeviceExtError(false) != 0;
                bool GetCodeBar = Menu_service_fr.GetDeviceExtError(true) != 0;
                //error1
                if ((StID[1] & 0b00000001) == 0)
                {
                    // Bit 0 of StID[1] picks the message. Clear gives icon 1 with "not confirmed",
                    // and set gives icon 2 with "confirmed". Example: StID[1] = 0x05 has bit 0
                    // set, so it shows confirmed.
                    info1_comp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                    info1_comp_info.Text = StringNames.Alarm_not_confirmed;
                }
                else
                {
                    info1_comp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                    info1_comp_info.Text = StringNames.Alarm_confirmed;
                }
                //error2
                if ((StID_1 & 0b00000100) != 0 || (StID_1 & 0b00001000) != 0)
                {
                    info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                    info1_eeprom_info.Text = "";
                    // Bits 2 and 3 of the parent's error value each set a message. If both are
                    // set, the second assignment replaces the first, so only the eeprom2 text is
                    // shown.
                    if ((StID_1 & 0b00000100) != 0)
                    {
                        info1_eeprom_info.Text = StringNames.eeprom1 + ": " + StringNames.Mistake;
                    }
                    if ((StID_1 & 0b00001000) != 0)
                    {
                        info1_eeprom_info.Text = StringNames.eeprom2 + ": " + StringNames.Mistake;
                    }
                }
                else
                {
                    info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                    info1_eeprom_info.Text = StringNames.Norma;
                }
                // From the first status update on, the info line is shown whichever branch ran
                // above.
                info1_eeprom_info.Visibility = Android.Views.ViewStates.Visible;
                RelativeLayout.LayoutParams rl_info1_eeprom_txt = (RelativeLayout.LayoutParams)infoView1_2.FindViewById(Resource.Id.info_item_txt).LayoutParameters;
                // An anchor of 0 removes the CenterVertical rule added in CreateInfo1, so the
                // title returns to its layout position above the now-visible info line.
                rl_info1_eeprom_txt.AddRule(LayoutRules.CenterVertical, 0);
                info1_eeprom_txt.LayoutParameters = rl_info1_eeprom_txt;
                //error3
                if (((StID[1] >> 2) & 0b00000001) != 0)
                {
                    // Bit 2 of StID[1] is checked before bit 3, so when both are set the "reached
                    // min" message wins. Example: StID[1] = 0x0C shows reached_min.
                    info1_senslvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                    info1_senslvl_info.Text = StringNames.reached_min;
                }
                else if (((StID[1] >> 3) & 0b00000001) != 0)
                {
                    info1_senslvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                    info1_senslvl_info.Text = StringNames.reached_max;
                }
                else
                {
                    info1_senslvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                    info1_senslvl_info.Text = StringNames.Norma;
                }
                info1_senslvl_info.Visibility = Android.Views.ViewStates.Visible;
                RelativeLayout.LayoutParams rl_info1_senslvl_txt = (RelativeLayout.LayoutParams)infoView1_3.FindViewById(Resource.Id.info_item_txt).LayoutParameters;
                rl_info1_senslvl_txt.AddRule(LayoutRules.CenterVertical, 0);
                info1_senslvl_txt.LayoutParameters = rl_info1_senslvl_txt;
                //error4
                if (((StID[1] >> 6) & 0b00000001) == 0)
                {
                    // Bit 6 of StID[1] decides the first range row. Example: StID[1] = 0x40 gives
                    // icon 2 with Exit_from_range.
                    info1_zerolvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                    info1_zerolvl_info.Text = StringNames.Norma;
                }
                else
                {
                    info1_zerolvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                    info1_zerolvl_info.Text = StringNames.Exit_from_range;
                }
                info1_zerolvl_info.Visibility = Android.Views.ViewStates.Visible;
                RelativeLayout.LayoutParams rl_info1_zerolvl_txt = (RelativeLayout.LayoutParams)infoView1_4.FindViewById(Resource.Id.info_item_txt).LayoutParameters;
                rl_info1_zerolvl_txt.AddRule(LayoutRules.CenterVertical, 0);
                info1_zerolvl_txt.LayoutParameters = rl_info1_zerolvl_txt;
                //error5
                if (((StID[1] >> 7) & 0b00000001) == 0)
                {
                    // Bit 7 of StID[1] decides the second range row in the same way. Example:
                    // StID[1] = 0x80 gives the out-of-range message.
                    info1_fonlvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                    info1_fonlvl_info.Text = StringNames.Norma;
                }
                else
                {
                    info1_fonlvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                    info1_fonlvl_info.Text = StringNames.Exit_from_range;
                }
                info1_fonlvl_info.Visibility = Android.Views.ViewStates.Visible;
                RelativeLayout.LayoutParams rl_info1_fonlvl_txt = (RelativeLayout.LayoutParams)infoView1_5.FindViewById(Resource.Id.info_item_txt).LayoutParameters;
                rl_info1_fonlvl_txt.AddRule(LayoutRules.CenterVertical, 0);
                info1_fonlvl_txt.LayoutParameters = rl_info1_fonlvl_txt;
            }
        }
        /// <summary>
        /// Once EEPROM exists, it sets the four mode switches to a fixed pattern: the first on and
        /// the other three off. No EEPROM byte is read for this.
        /// </summary>
        public void UpdateInfo3()
        {
            if (Lay3info_ll == null || EEPROM == null)
            {
                return;
            }
            //ipdota
            info3_ipdota_switch.Checked = true;
            //iptma
            info3_iptma_switch.Checked = false;
            //ipra_nc
            info3_ipra_nc_switch.Checked = false;
            //ipra_no
            info3_ipra_no_switch.Checked = false;
        }
        /// <summary>
        /// Fills the three value boxes in the levels group: two come from StID and one from EEPROM.
        /// All are formatted by the activity's GetConvertValue with the third argument false.
        /// </summary>
        public void UpdateInfo2()
        {
            if (Lay2info_ll == null || StID == null || EEPROM == null)
            {
                return;
            }
            // Checked because the code reads StID[3] and EEPROM[2]. With StID of length 3, for
            // example, nothing is updated.
            if (StID.Length > 3 && EEPROM.Length > 2)
            {
                // The result of GetConvertValue is cast to ICharSequence so it can be assigned as
                // formatted text.
                info2_lvl_zero_txt_ext.TextFormatted = (Java.Lang.ICharSequence)activity.GetConvertValue(StID[2], 0, false, true);
                info2_lvl_fon_txt_ext.TextFormatted = (Java.Lang.ICharSequence)activity.GetConvertValue(StID[3], 0, false, true);
                info2_sens_txt_ext.TextFormatted = (Java.Lang.ICharSequence)activity.GetConvertValue(EEPROM[2], 0, false, true);
            }
        }
        /// <summary>
        /// Shows the settings values. A pending value that differs from the stored byte is
        /// formatted with the third GetConvertValue argument true. Otherwise the stored byte is
        /// shown with false. The double-scan switch is then set from bit 7 of EEPROM[3]. At least
        /// four EEPROM bytes are needed.
        /// </summary>
        public void UpdateInfo4()
        {
            if (Lay4info_ll == null || EEPROM == null)
            {
                return;
            }
            // Index 3 is the highest index read here, so shorter arrays leave the rows unchanged.
            if (EEPROM.Length > 3)
            {
                // Example: EEPROM[2] = 100 and alarm = 130 show 130 with true. If alarm is -1 or
                // 100, the stored 100 is shown with false.
                info4_alarm_txt_ext.TextFormatted = alarm != -1 && alarm != EEPROM[2] ?
                (Java.Lang.ICharSequence)activity.GetConvertValue(alarm, 0, true, true) :
                (Java.Lang.ICharSequence)activity.GetConvertValue(EEPROM[2], 0, false, true);
                info4_fon0dbm_txt_ext.TextFormatted = fon0dbm != -1 && fon0dbm != EEPROM[1] ?
                (Java.Lang.ICharSequence)activity.GetConvertValue(fon0dbm, 0, true, true) :
                (Java.Lang.ICharSequence)activity.GetConvertValue(EEPROM[1], 0, false, true);
                // The pending time is compared against only the low four bits of byte 3. Example:
                // EEPROM[3] = 0x8A and time = 10 match, so the stored value is shown.
                info4_time_txt_ext.TextFormatted = time != -1 && time != (EEPROM[3] & 15) ?
                (Java.Lang.ICharSequence)activity.GetConvertValue(time, 0, true, true) :
                (Java.Lang.ICharSequence)activity.GetConvertValue(EEPROM[3] & 15, 0, false, true);
                // Example: EEPROM[3] = 0x8A has bit 7 set, so the switch is turned on. Any user
                // change to the switch is overwritten each time this runs.
                info4_doublescan_switch.Checked = ((EEPROM[3] & 0b10000000) == 0) ? false : true;
            }
        }
        /// <summary>
        /// Shows a save icon for each settings row whose pending value differs from the stored
        /// EEPROM, using the same tests as UpdateInfo4. It returns early until the EEPROM and both
        /// containers exist.
        /// </summary>
        public void UpdateSaveInfo()
        {
            if (EEPROM == null || Lay3info_ll == null || Lay4info_ll == null)
            {
                return;
            }
            // A pending value equal to the stored byte counts as no change, so the icon stays
            // hidden. Example: alarm = 100 with EEPROM[2] = 100.
            info4_alarm_iv.Visibility = alarm != -1 && alarm != EEPROM[2] ? ViewStates.Visible : ViewStates.Invisible;
            info4_fon0dbm_iv.Visibility = fon0dbm != -1 && fon0dbm != EEPROM[1] ? ViewStates.Visible : ViewStates.Invisible;
            info4_time_iv.Visibility = time != -1 && time != (EEPROM[3] & 15) ? ViewStates.Visible : ViewStates.Invisible;
            // 0x80 is bit 7 of byte 3. The icon appears when the switch state and that bit
            // disagree, for example the switch on while EEPROM[3] = 0x0A.
            info4_doublescan_iv.Visibility = info4_doublescan_switch.Checked != ((EEPROM[3] & 0x80) != 0) ? ViewStates.Visible : ViewStates.Invisible;
        }
    }

}
