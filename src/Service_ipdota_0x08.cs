/*
 * Builds and refreshes a device service screen made of four stacked info panels inside a retained
 * support-library fragment. Status bytes passed to UpdateStID fill panels 1 and 2. EEPROM bytes
 * passed to UpdateEEPROM fill panel 4, whose value rows are editable. Tapping a value calls
 * SendRequest, which asks the parent to open a dialog; the parent hands the chosen number back
 * through GetRequestAnswear, and it is kept in a static pending field where -1 means "unchanged".
 * UpdateSaveInfo shows a clickable save icon on each row whose pending value differs from the
 * device byte, and GetNewEEPROM merges all pending values into a copy of the EEPROM. The
 * CreateInfoN methods must run before the matching UpdateInfoN methods, because the update methods
 * write into controls that only the create methods look up.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Enums;

namespace IXBENEX.Droid
{
    /// <summary>
    /// The fragment is constructed with its activity and parent screen, rather than through a
    /// parameterless constructor. The parent receives dialog requests and save clicks, and it feeds
    /// status and EEPROM bytes back through the public Update methods.
    /// </summary>
    public class Service_ipdota_0x08 : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// This field is static, so it is shared by every instance, and each construction
        /// overwrites it. CreateInfo methods use it as the context for new separator views, and the
        /// Update methods use it for value formatting.
        /// </summary>
        static MainActivity activity;
        Menu_service_fr parent;

        Android.Views.View rootView;
        LinearLayout parentView;

        /// <summary>
        /// These are the two containers whose orientation CheckRotate switches. Both are looked up
        /// again on every rotation check.
        /// </summary>
        LinearLayout LayOut_ll1, LayOut_ll2;
        /// <summary>
        /// The row views are inflated once in OnCreateView and reused on every rebuild. Each
        /// CreateInfo call detaches them from their container and adds them again.
        /// </summary>
        RelativeLayout infoView1_1, infoView1_2, infoView1_3, infoView1_4, infoView1_5;
        RelativeLayout infoView2_1, infoView2_2, infoView2_3;
        RelativeLayout infoView4_1,  infoView4_3, infoView4_4, infoView4_5, infoView4_6;
        LinearLayout Lay1info_ll;
        TextView info1_comp_txt, info1_comp_info;
        ImageView info1_comp_iv;
        TextView info1_eeprom_txt, info1_eeprom_info;
        ImageView info1_eeprom_iv;
        TextView info1_senslvl_txt, info1_senslvl_info;
        ImageView info1_senslvl_iv;
        TextView info1_zerolvl_txt, info1_zerolvl_info;
        ImageView info1_zerolvl_iv;
        TextView info1_fonlvl_txt, info1_fonlvl_info;
        ImageView info1_fonlvl_iv;
        LinearLayout Lay2info_ll;
        TextView info2_lvl_zero_txt, info2_lvl_zero_txt_ext, info2_lvl_zero_info;
        ImageView info2_lvl_zero_iv;
        TextView info2_lvl_fon_txt, info2_lvl_fon_txt_ext, info2_lvl_fon_info;
        ImageView info2_lvl_fon_iv;
        LinearLayout Lay3info_ll;
        LinearLayout Lay4info_ll;
        /// <summary>
        /// The *_txt fields hold row labels, the *_info fields hold the small status line under a
        /// label, and the *_txt_ext fields hold the bold value box that opens a dialog.
        /// </summary>
        TextView info4_alarm_txt, info4_alarm_txt_ext, info4_alarm_info, info4_fon0dbm_txt, info4_fon0dbm_txt_ext, info4_fon0dbm_info, info4_time_txt, info4_time_txt_ext, info4_time_info;
        TextView info4_i_led_txt, info4_i_led_txt_ext, info4_i_led_info;
        TextView info4_doublescan_txt, info4_doublescan_info; Switch info4_doublescan_switch;
        ImageView info4_alarm_iv, info4_fon0dbm_iv, info4_time_iv, info4_doublescan_iv, info4_i_led_iv;

        /// <summary>
        /// Records which dialog is open. SendRequest sets it, and GetRequestAnswear resets it to
        /// NULL. UpdateStID checks it, and UpdateDialog uses it to push fresh device values into
        /// the open dialog.
        /// </summary>
        private Enums.Dialog_request dialog_req;

        /// <summary>
        /// Status bytes from the last UpdateStID call. Indexes 0 to 3 are read; UpdateInfo2 checks
        /// Length &gt; 3, and the other readers assume those indexes exist.
        /// </summary>
        byte[] StID;
        /// <summary>
        /// Last EEPROM image accepted by UpdateEEPROM. Indexes 1 to 5 are read, and panel 4 and the
        /// save icons are only touched when Length &gt; 5.
        /// </summary>
        byte[] EEPROM;

        /// <summary>
        /// Pending values chosen in dialogs; -1 means nothing was chosen for that byte. Because the
        /// fields are static, they survive a new fragment instance, and ResetSaveData is what
        /// clears them, on every OnActivityCreated.
        /// </summary>
        static int alarm = -1, atten1 = -1, i_led = -1, fon0dbm = -1, time = -1;
        /// <summary>
        /// Copied from Menu_service_fr.full_hardware at construction, at activity creation and in
        /// every UpdateLayout. It is handed to ElementsEnable for each panel 4 row.
        /// </summary>
        bool isFullHardware;

        public Service_ipdota_0x08(MainActivity _activity, Menu_service_fr _parent)
        {
            activity = _activity;
            parent = _parent; isFullHardware = Menu_service_fr.full_hardware;
        }

        #region Override
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // A retained instance keeps StID, EEPROM and the inflated rows across activity
            // recreation, so a rotation does not lose the last device data.
            RetainInstance = true;
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The root is inflated without attaching it (false), because it is added to parentView
            // below instead of to the container.
            rootView = inflater.Inflate(Resource.Layout.dito_0x08_service, container, false);
            // Twelve rows come from the same row layout, and each must be its own instance, since
            // an Android view can have only one parent at a time.
            infoView1_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.dito_0x08_service_info, container, false);
            infoView1_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.dito_0x08_service_info, container, false);
            infoView1_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.dito_0x08_service_info, container, false);
            infoView1_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.dito_0x08_service_info, container, false);
            infoView1_5 = (RelativeLayout)inflater.Inflate(Resource.Layout.dito_0x08_service_info, container, false);
            infoView2_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.dito_0x08_service_info, container, false);
            infoView2_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.dito_0x08_service_info, container, false);
            infoView2_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.dito_0x08_service_info, container, false);
            infoView4_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.dito_0x08_service_info, container, false);
            infoView4_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.dito_0x08_service_info, container, false);
            infoView4_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.dito_0x08_service_info, container, false);
            infoView4_5 = (RelativeLayout)inflater.Inflate(Resource.Layout.dito_0x08_service_info, container, false);
            // Only this row uses the _test layout, which carries the s_service Switch that
            // CreateInfo4 looks up for the double-scan option.
            infoView4_6 = (RelativeLayout)inflater.Inflate(Resource.Layout.dito_0x08_service_info_test, container, false);

            // The root is wrapped in a plain LinearLayout, and that wrapper is what the fragment
            // returns as its view.
            parentView = new LinearLayout(Activity);
            parentView.AddView(rootView);
            return parentView;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            // UpdateLayout builds the panels, then the pending values are cleared. CheckRotate
            // then sets orientation and runs UpdateLayout a second time, so the panels are built
            // twice on creation.
            UpdateLayout();
            ResetSaveData();
            isFullHardware = Menu_service_fr.full_hardware;
            CheckRotate();
        }

        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            // Each configuration change re-reads the display size and rebuilds all panels. The
            // rows are recreated empty until the next UpdateStID or UpdateEEPROM fills them.
            CheckRotate();
        }
        #endregion

        /// <summary>
        /// Chooses horizontal panels when the display is wider than it is tall, and vertical
        /// otherwise; equal sizes count as vertical. The containers come from
        /// Activity.FindViewById, so a missing one is skipped, but the rebuild still runs in both
        /// branches.
        /// </summary>
        void CheckRotate()
        {
            LayOut_ll1 = (LinearLayout)Activity.FindViewById(Resource.Id.infoLayout_ll);
            LayOut_ll2 = (LinearLayout)Activity.FindViewById(Resource.Id.infoLayout_ll2);
            if (MainActivity.DisplayHeight < MainActivity.DisplayWidth)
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

        void UpdateLayout()
        {
            // The flag is re-read on each rebuild so that ElementsEnable in CreateInfo4 sees the
            // current hardware state.
            isFullHardware = Menu_service_fr.full_hardware;
            CreateInfo1();
            CreateInfo2();
            CreateInfo3();
            CreateInfo4();
        }

        /// <summary>
        /// Builds panel 1, which holds a header plus five status rows (alarm, EEPROM, level status,
        /// zero level, background level), with 2-pixel separators between rows. If the container is
        /// not in the activity's layout, it returns before touching any row, and UpdateInfo1 then
        /// also returns early because Lay1info_ll is null.
        /// </summary>
        void CreateInfo1()
        {
            Lay1info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.info_ll);
            if (Lay1info_ll != null)
            {
                // RemoveAllViews detaches the reused rows from the previous build. Android throws
                // if a view that still has a parent is added again.
                Lay1info_ll.RemoveAllViews();
                while (Lay1info_ll.ChildCount != 0) ;
            }
            else return;

            // Header strip with the panel title, drawn in the system color, two sp smaller than
            // the normal text.
            TextView infoMask = new TextView(activity);
            LinearLayout.LayoutParams infoMask_lp = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            infoMask_lp.SetMargins(5, 5, 5, 5);
            infoMask.LayoutParameters = infoMask_lp;
            infoMask.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.systemColor)));
            infoMask.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 2);
            infoMask.Text = Enums.StringNames.service_info1;


            info1_comp_iv = infoView1_1.FindViewById<ImageView>(Resource.Id.iv_service);
            RelativeLayout.LayoutParams list_item_icon1_lp = (RelativeLayout.LayoutParams)info1_comp_iv.LayoutParameters;
            // The icon edge is TextSize * 2.5, truncated to an int, read as sp and converted to
            // pixels. For example, TextSize 18 gives 45 sp, which is 90 px at a scaled density of
            // 2.
            list_item_icon1_lp.Width = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            list_item_icon1_lp.Height = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            // This one LayoutParams object is then reused for the other four icons in the panel,
            // so all five icons share the same size.
            info1_comp_iv.LayoutParameters = list_item_icon1_lp;
            // Icon index 0 is the neutral starting icon. UpdateInfo1 replaces it once status bytes
            // arrive.
            info1_comp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

            info1_comp_txt = infoView1_1.FindViewById<TextView>(Resource.Id.tv_infoservice_text);
            info1_comp_txt.Text = Enums.StringNames.Alarm_signal;
            info1_comp_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);

            info1_comp_info = infoView1_1.FindViewById<TextView>(Resource.Id.tv_infoservice_info);
            info1_comp_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);

            // Separator params: full width and a fixed height of 2 pixels. These params are shared
            // by every separator in this panel.
            LinearLayout.LayoutParams lp = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
            infoMask_lp.SetMargins(5, 5, 5, 5);

            TextView infoMask1 = new TextView(activity) { LayoutParameters = lp };
            infoMask1.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.systemColor)));

            info1_eeprom_iv = infoView1_2.FindViewById<ImageView>(Resource.Id.iv_service);
            info1_eeprom_iv.LayoutParameters = list_item_icon1_lp;
            info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info1_eeprom_txt = infoView1_2.FindViewById<TextView>(Resource.Id.tv_infoservice_text);
            info1_eeprom_txt.Text = Enums.StringNames.eeprom;
            info1_eeprom_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            // The params are taken from the label itself, so CenterVertical centres the label in
            // the row while the info line below it is Gone. UpdateInfo1 clears this rule once it
            // makes the info line visible.
            RelativeLayout.LayoutParams Ilp = (RelativeLayout.LayoutParams)infoView1_2.FindViewById<TextView>(Resource.Id.tv_infoservice_text).LayoutParameters;
            Ilp.AddRule(LayoutRules.CenterVertical);
            info1_eeprom_txt.LayoutParameters = Ilp;

            info1_eeprom_info = infoView1_2.FindViewById<TextView>(Resource.Id.tv_infoservice_info);
            info1_eeprom_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            // The status line stays hidden until UpdateInfo1 has real data to show.
            info1_eeprom_info.Visibility = ViewStates.Gone;

            TextView infoMask2 = new TextView(activity) { LayoutParameters = lp };
            infoMask2.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.systemColor)));

            info1_senslvl_iv = infoView1_3.FindViewById<ImageView>(Resource.Id.iv_service);
            info1_senslvl_iv.LayoutParameters = list_item_icon1_lp;
            info1_senslvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info1_senslvl_txt = infoView1_3.FindViewById<TextView>(Resource.Id.tv_infoservice_text);
            // This label comes from an Android string resource, while the other labels in the
            // panel use StringNames.
            info1_senslvl_txt.SetText(Resource.String.Lvl);
            info1_senslvl_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            RelativeLayout.LayoutParams Ilp1 = (RelativeLayout.LayoutParams)infoView1_3.FindViewById<TextView>(Resource.Id.tv_infoservice_text).LayoutParameters;
            Ilp1.AddRule(LayoutRules.CenterVertical);
            info1_senslvl_txt.LayoutParameters = Ilp1;

            info1_senslvl_info = infoView1_3.FindViewById<TextView>(Resource.Id.tv_infoservice_info);
            info1_senslvl_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info1_senslvl_info.Visibility = ViewStates.Gone;

            TextView infoMask3 = new TextView(activity) { LayoutParameters = lp };
            infoMask3.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.systemColor)));

            info1_zerolvl_iv = infoView1_4.FindViewById<ImageView>(Resource.Id.iv_service);
            info1_zerolvl_iv.LayoutParameters = list_item_icon1_lp;
            info1_zerolvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info1_zerolvl_txt = infoView1_4.FindViewById<TextView>(Resource.Id.tv_infoservice_text);
            info1_zerolvl_txt.Text = Enums.StringNames.range_zero;
            info1_zerolvl_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            RelativeLayout.LayoutParams Ilp2 = (RelativeLayout.LayoutParams)infoView1_4.FindViewById<TextView>(Resource.Id.tv_infoservice_text).LayoutParameters;
            Ilp2.AddRule(LayoutRules.CenterVertical);
            info1_zerolvl_txt.LayoutParameters = Ilp2;

            info1_zerolvl_info = infoView1_4.FindViewById<TextView>(Resource.Id.tv_infoservice_info);
            info1_zerolvl_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info1_zerolvl_info.Visibility = ViewStates.Gone;

            TextView infoMask4 = new TextView(activity) { LayoutParameters = lp };
            infoMask4.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.systemColor)));

            info1_fonlvl_iv = infoView1_5.FindViewById<ImageView>(Resource.Id.iv_service);
            info1_fonlvl_iv.LayoutParameters = list_item_icon1_lp;
            info1_fonlvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info1_fonlvl_txt = infoView1_5.FindViewById<TextView>(Resource.Id.tv_infoservice_text);
            info1_fonlvl_txt.Text = Enums.StringNames.range_fon;
            info1_fonlvl_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            RelativeLayout.LayoutParams Ilp3 = (RelativeLayout.LayoutParams)infoView1_5.FindViewById<TextView>(Resource.Id.tv_infoservice_text).LayoutParameters;
            Ilp3.AddRule(LayoutRules.CenterVertical);
            info1_fonlvl_txt.LayoutParameters = Ilp3;

            info1_fonlvl_info = infoView1_5.FindViewById<TextView>(Resource.Id.tv_infoservice_info);
            info1_fonlvl_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info1_fonlvl_info.Visibility = ViewStates.Gone;

            // The children are added in display order: the header, then each row preceded by a
            // separator, with the first row placed directly under the header.
            Lay1info_ll.AddView(infoMask);
            Lay1info_ll.AddView(infoView1_1);
            Lay1info_ll.AddView(infoMask1);
            Lay1info_ll.AddView(infoView1_2);
            Lay1info_ll.AddView(infoMask2);
            Lay1info_ll.AddView(infoView1_3);
            Lay1info_ll.AddView(infoMask3);
            Lay1info_ll.AddView(infoView1_4);
            Lay1info_ll.AddView(infoMask4);
            Lay1info_ll.AddView(infoView1_5);
        }
        /// <summary>
        /// Builds panel 2, which has a header and two read-only value rows showing StID[2] and
        /// StID[3]. Its icons are hidden, and it returns early when the container is absent.
        /// </summary>
        void CreateInfo2()
        {
            Lay2info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.info_ll2);
            if (Lay2info_ll != null)
            {
                Lay2info_ll.RemoveAllViews();
                while (Lay2info_ll.ChildCount != 0) ;
            }
            else return;

            TextView infoMask = new TextView(activity);
            LinearLayout.LayoutParams infoMask_lp = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            infoMask_lp.SetMargins(5, 5, 5, 5);
            infoMask.LayoutParameters = infoMask_lp;
            infoMask.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.systemColor)));
            infoMask.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 2);
            infoMask.Text = Enums.StringNames.service_info2;

            #region Infolayout1
            info2_lvl_zero_iv = infoView2_1.FindViewById<ImageView>(Resource.Id.iv_service);
            RelativeLayout.LayoutParams list_item_icon2_lp = (RelativeLayout.LayoutParams)info2_lvl_zero_iv.LayoutParameters;
            list_item_icon2_lp.Width = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            list_item_icon2_lp.Height = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info2_lvl_zero_iv.LayoutParameters = list_item_icon2_lp;
            info2_lvl_zero_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            // Invisible rather than Gone keeps the icon's space, so the labels here line up with
            // the rows that do show icons.
            info2_lvl_zero_iv.Visibility = ViewStates.Invisible;
            info2_lvl_zero_txt = infoView2_1.FindViewById<TextView>(Resource.Id.tv_infoservice_text);
            info2_lvl_zero_txt.Text = Enums.StringNames.Lvl_zero;
            info2_lvl_zero_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            RelativeLayout.LayoutParams IIlp = (RelativeLayout.LayoutParams)infoView2_1.FindViewById<TextView>(Resource.Id.tv_infoservice_text).LayoutParameters;
            IIlp.AddRule(LayoutRules.CenterVertical);
            info2_lvl_zero_txt.LayoutParameters = IIlp;
            info2_lvl_zero_info = infoView2_1.FindViewById<TextView>(Resource.Id.tv_infoservice_info);
            info2_lvl_zero_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info2_lvl_zero_info.Visibility = ViewStates.Gone;
            // The ext box holds the bold formatted value. UpdateInfo2 fills it, and no click
            // handler is attached in this panel.
            info2_lvl_zero_txt_ext = infoView2_1.FindViewById<TextView>(Resource.Id.tv_infoservice_info_ext);
            info2_lvl_zero_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info2_lvl_zero_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info2_lvl_zero_txt_ext.SetBackgroundResource(Resource.Drawable.button_light_shape_setting_ext);
            #endregion
            LinearLayout.LayoutParams lp1 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
            infoMask_lp.SetMargins(5, 5, 5, 5);
            TextView infoMask0 = new TextView(activity) { LayoutParameters = lp1 };
            infoMask0.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.systemColor)));
            #region Infolayout2
            info2_lvl_fon_iv = infoView2_2.FindViewById<ImageView>(Resource.Id.iv_service);
            info2_lvl_fon_iv.LayoutParameters = list_item_icon2_lp;
            info2_lvl_fon_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info2_lvl_fon_iv.Visibility = ViewStates.Invisible;
            info2_lvl_fon_txt = infoView2_2.FindViewById<TextView>(Resource.Id.tv_infoservice_text);
            info2_lvl_fon_txt.Text = Enums.StringNames.Lvl_fon;
            info2_lvl_fon_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            RelativeLayout.LayoutParams IVlp = (RelativeLayout.LayoutParams)infoView2_2.FindViewById<TextView>(Resource.Id.tv_infoservice_text).LayoutParameters;
            IVlp.AddRule(LayoutRules.CenterVertical);
            info2_lvl_fon_txt.LayoutParameters = IVlp;
            info2_lvl_fon_info = infoView2_2.FindViewById<TextView>(Resource.Id.tv_infoservice_info);
            info2_lvl_fon_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info2_lvl_fon_info.Visibility = ViewStates.Gone;
            info2_lvl_fon_txt_ext = infoView2_2.FindViewById<TextView>(Resource.Id.tv_infoservice_info_ext);
            info2_lvl_fon_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info2_lvl_fon_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info2_lvl_fon_txt_ext.SetBackgroundResource(Resource.Drawable.button_light_shape_setting_ext);
            #endregion

            Lay2info_ll.AddView(infoMask);
            Lay2info_ll.AddView(infoView2_1);
            Lay2info_ll.AddView(infoMask0);
            Lay2info_ll.AddView(infoView2_2);
        }

        /// <summary>
        /// Clears panel 3 and adds nothing to it. The lookup still matters, because UpdateEEPROM
        /// reads Lay3info_ll.HasWindowFocus.
        /// </summary>
        void CreateInfo3()
        {
            Lay3info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.info_ll3);
            if (Lay3info_ll != null)
            {
                Lay3info_ll.RemoveAllViews();
                while (Lay3info_ll.ChildCount != 0) ;
                return;
            }
        }
        /// <summary>
        /// Builds panel 4, which holds the editable EEPROM rows for alarm, LED current, background
        /// at 0 dBm, pulse time and the double-scan switch. Each row gets a hidden save icon and a
        /// value box that opens a dialog.
        /// </summary>
        void CreateInfo4()
        {
            Lay4info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.info_ll4);
            if (Lay4info_ll != null)
            {
                Lay4info_ll.RemoveAllViews();
                while (Lay4info_ll.ChildCount != 0) ;
            }
            else return;

            TextView infoMask = new TextView(activity);
            LinearLayout.LayoutParams infoMask_lp = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            infoMask_lp.SetMargins(5, 5, 5, 5);
            infoMask.LayoutParameters = infoMask_lp;
            infoMask.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.systemColor)));
            infoMask.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 2);
            infoMask.Text = Enums.StringNames.service_info4;

            // Separator params for this panel: full width and 2 pixels high.
            LinearLayout.LayoutParams lp1 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
            infoMask_lp.SetMargins(5, 5, 5, 5);

            info4_alarm_iv = infoView4_1.FindViewById<ImageView>(Resource.Id.iv_service);
            RelativeLayout.LayoutParams list_item_icon4_lp = (RelativeLayout.LayoutParams)info4_alarm_iv.LayoutParameters;
            list_item_icon4_lp.Width = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            list_item_icon4_lp.Height = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info4_alarm_iv.LayoutParameters = list_item_icon4_lp;
            // The save icon starts invisible and unclickable. Only UpdateSaveInfo turns it on,
            // once a pending value differs from the device byte.
            info4_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_alarm_iv.Visibility = ViewStates.Invisible;
            info4_alarm_iv.Clickable = false;
            // Removing the handler before adding it keeps repeated rebuilds from stacking several
            // handlers on the same reused view. Removing a handler that is not attached does
            // nothing.
            info4_alarm_iv.Click -= SaveEEPROM_Click;
            info4_alarm_iv.Click += SaveEEPROM_Click;
            RelativeLayout.LayoutParams Ilp = (RelativeLayout.LayoutParams)infoView4_1.FindViewById<TextView>(Resource.Id.tv_infoservice_text).LayoutParameters;
            Ilp.AddRule(LayoutRules.CenterVertical);
            info4_alarm_txt = infoView4_1.FindViewById<TextView>(Resource.Id.tv_infoservice_text);
            info4_alarm_txt.Text = Enums.StringNames.Alarm;
            info4_alarm_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_alarm_txt.LayoutParameters = Ilp;
            
            info4_alarm_info = infoView4_1.FindViewById<TextView>(Resource.Id.tv_infoservice_info);
            info4_alarm_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info4_alarm_info.Visibility = ViewStates.Gone;
            info4_alarm_txt_ext = infoView4_1.FindViewById<TextView>(Resource.Id.tv_infoservice_info_ext);
            info4_alarm_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_alarm_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            // The value box gets the clickable button shape, unlike the _ext shape used for the
            // read-only boxes in panel 2.
            info4_alarm_txt_ext.SetBackgroundResource(Resource.Drawable.button_light_shape_setting);
            info4_alarm_txt_ext.Click -= Alarm_Click;
            // Tapping the value box opens the alarm dialog, but only when SendRequest finds an
            // EEPROM image.
            info4_alarm_txt_ext.Click += Alarm_Click;
            // The hardware flag is applied after the handlers are attached.
            Menu_service_fr.ElementsEnable(infoView4_1, isFullHardware);
            TextView infoMask2 = new TextView(activity) { LayoutParameters = lp1 };
            infoMask2.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.systemColor)));

            info4_i_led_iv = infoView4_3.FindViewById<ImageView>(Resource.Id.iv_service);
            info4_i_led_iv.LayoutParameters = list_item_icon4_lp;
            info4_i_led_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_i_led_iv.Visibility = ViewStates.Invisible;
            info4_i_led_iv.Clickable = false;
            info4_i_led_iv.Click -= SaveEEPROM_Click;
            info4_i_led_iv.Click += SaveEEPROM_Click;
            RelativeLayout.LayoutParams Ilp3 = (RelativeLayout.LayoutParams)infoView4_3.FindViewById<TextView>(Resource.Id.tv_infoservice_text).LayoutParameters;
            Ilp3.AddRule(LayoutRules.CenterVertical);
            info4_i_led_txt = infoView4_3.FindViewById<TextView>(Resource.Id.tv_infoservice_text);
            info4_i_led_txt.Text = Enums.StringNames.I_led;
            info4_i_led_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_i_led_txt.LayoutParameters = Ilp3;

            info4_i_led_info = infoView4_3.FindViewById<TextView>(Resource.Id.tv_infoservice_info);
            info4_i_led_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info4_i_led_info.Visibility = ViewStates.Gone;
            info4_i_led_txt_ext = infoView4_3.FindViewById<TextView>(Resource.Id.tv_infoservice_info_ext);
            info4_i_led_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_i_led_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_i_led_txt_ext.SetBackgroundResource(Resource.Drawable.button_light_shape_setting);
            info4_i_led_txt_ext.Click -= ILed_Click;
            // Opens the LED current dialog, which allows the full 0 to 255 byte range.
            info4_i_led_txt_ext.Click += ILed_Click;
            Menu_service_fr.ElementsEnable(infoView4_3, isFullHardware);

            TextView infoMask4 = new TextView(activity) { LayoutParameters = lp1 };
            infoMask4.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.systemColor)));

            info4_fon0dbm_iv = infoView4_4.FindViewById<ImageView>(Resource.Id.iv_service);
            info4_fon0dbm_iv.LayoutParameters = list_item_icon4_lp;
            info4_fon0dbm_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_fon0dbm_iv.Visibility = ViewStates.Invisible;
            info4_fon0dbm_iv.Clickable = false;
            info4_fon0dbm_iv.Click -= SaveEEPROM_Click;
            info4_fon0dbm_iv.Click += SaveEEPROM_Click;
            info4_fon0dbm_txt = infoView4_4.FindViewById<TextView>(Resource.Id.tv_infoservice_text);
            info4_fon0dbm_txt.Text = Enums.StringNames.fon0dbm;
            info4_fon0dbm_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            RelativeLayout.LayoutParams Ilp5 = (RelativeLayout.LayoutParams)infoView4_4.FindViewById<TextView>(Resource.Id.tv_infoservice_text).LayoutParameters;
            Ilp5.AddRule(LayoutRules.CenterVertical);
            info4_fon0dbm_txt.LayoutParameters = Ilp5;

            info4_fon0dbm_info = infoView4_4.FindViewById<TextView>(Resource.Id.tv_infoservice_info);
            info4_fon0dbm_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info4_fon0dbm_info.Visibility = ViewStates.Gone;
            info4_fon0dbm_txt_ext = infoView4_4.FindViewById<TextView>(Resource.Id.tv_infoservice_info_ext);
            info4_fon0dbm_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_fon0dbm_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_fon0dbm_txt_ext.SetBackgroundResource(Resource.Drawable.button_light_shape_setting);
            info4_fon0dbm_txt_ext.Click -= Fon_Click;
            // Opens the background dialog. SendRequest also requires status bytes for this row,
            // not only the EEPROM image.
            info4_fon0dbm_txt_ext.Click += Fon_Click;
            Menu_service_fr.ElementsEnable(infoView4_4, isFullHardware);

            TextView infoMask5 = new TextView(activity) { LayoutParameters = lp1 };
            infoMask5.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.systemColor)));

            info4_time_iv = infoView4_5.FindViewById<ImageView>(Resource.Id.iv_service);
            info4_time_iv.LayoutParameters = list_item_icon4_lp;
            info4_time_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_time_iv.Visibility = ViewStates.Invisible;
            info4_time_iv.Clickable = false;
            info4_time_iv.Click -= SaveEEPROM_Click;
            info4_time_iv.Click += SaveEEPROM_Click;
            RelativeLayout.LayoutParams Ilp6 = (RelativeLayout.LayoutParams)infoView4_5.FindViewById<TextView>(Resource.Id.tv_infoservice_text).LayoutParameters;
            Ilp6.AddRule(LayoutRules.CenterVertical);
            info4_time_txt = infoView4_5.FindViewById<TextView>(Resource.Id.tv_infoservice_text);
            info4_time_txt.Text = Enums.StringNames.Duration_full;
            info4_time_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_time_txt.LayoutParameters = Ilp6;

            info4_time_info = infoView4_5.FindViewById<TextView>(Resource.Id.tv_infoservice_info);
            info4_time_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info4_time_info.Visibility = ViewStates.Gone;
            info4_time_txt_ext = infoView4_5.FindViewById<TextView>(Resource.Id.tv_infoservice_info_ext);
            info4_time_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_time_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_time_txt_ext.SetBackgroundResource(Resource.Drawable.button_light_shape_setting);
            info4_time_txt_ext.Click -= ImpTime_Click;
            // Opens the pulse time dialog, which works on the low four bits of EEPROM[3].
            info4_time_txt_ext.Click += ImpTime_Click;
            Menu_service_fr.ElementsEnable(infoView4_5, isFullHardware);

            TextView infoMask7 = new TextView(activity) { LayoutParameters = lp1 };
            infoMask7.SetBackgroundColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.systemColor)));
            info4_doublescan_iv = infoView4_6.FindViewById<ImageView>(Resource.Id.iv_service);
            info4_doublescan_iv.LayoutParameters = list_item_icon4_lp;
            info4_doublescan_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_doublescan_iv.Visibility = ViewStates.Invisible;
            info4_doublescan_iv.Clickable = false;
            info4_doublescan_iv.Click -= SaveEEPROM_Click;
            info4_doublescan_iv.Click += SaveEEPROM_Click;
            RelativeLayout.LayoutParams Ilp8 = (RelativeLayout.LayoutParams)infoView4_6.FindViewById<TextView>(Resource.Id.tv_infoservice_text).LayoutParameters;
            Ilp8.AddRule(LayoutRules.CenterVertical);
            info4_doublescan_txt = infoView4_6.FindViewById<TextView>(Resource.Id.tv_infoservice_text);
            info4_doublescan_txt.Text = Enums.StringNames.double_ask;
            info4_doublescan_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_doublescan_txt.LayoutParameters = Ilp8;
            info4_doublescan_info = infoView4_6.FindViewById<TextView>(Resource.Id.tv_infoservice_info);
            info4_doublescan_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info4_doublescan_info.Visibility = ViewStates.Gone;
            // The switch has no change handler. UpdateInfo4 sets it from bit 7 of EEPROM[3], and
            // UpdateSaveInfo and GetNewEEPROM read it back.
            info4_doublescan_switch = infoView4_6.FindViewById<Switch>(Resource.Id.s_service);
            info4_doublescan_switch.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_doublescan_switch.SetTypeface(null, TypefaceStyle.Bold);
            Menu_service_fr.ElementsEnable(infoView4_6, isFullHardware);

            // The display order differs from the build order: background first, then alarm, LED
            // current, time and double scan.
            Lay4info_ll.AddView(infoMask);
            Lay4info_ll.AddView(infoView4_4);
            Lay4info_ll.AddView(infoMask7);
            Lay4info_ll.AddView(infoView4_1);
            Lay4info_ll.AddView(infoMask2);
            Lay4info_ll.AddView(infoView4_3);
            Lay4info_ll.AddView(infoMask4);
            Lay4info_ll.AddView(infoView4_5);
            Lay4info_ll.AddView(infoMask5);
            Lay4info_ll.AddView(infoView4_6);
        }
        /// <summary>
        /// Marks every pending value as unchanged, so GetNewEEPROM keeps the device bytes and no
        /// save icon shows.
        /// </summary>
        void ResetSaveData()
        {
            alarm = atten1 = i_led = fon0dbm = time = -1;
        }
        /// <summary>
        /// Every save icon in panel 4 triggers the same parent save. The parent is expected to
        /// collect the merged bytes through GetNewEEPROM.
        /// </summary>
        void SaveEEPROM_Click(object sender, EventArgs e) { parent.SaveEEPROM(); }
        void Alarm_Click(object sender, EventArgs e) { SendRequest(Enums.Dialog_request.IPDOTA_ALARM); }
        void ILed_Click(object sender, EventArgs e) { SendRequest(Enums.Dialog_request.IPDOTA_ILED); }
        void Fon_Click(object sender, EventArgs e) { SendRequest(Enums.Dialog_request.IPDOTA_FON); }
        void ImpTime_Click(object sender, EventArgs e) { SendRequest(Enums.Dialog_request.IPDOTA_IMP_TIME); }

        #region Dialog
        /// <summary>
        /// Opens the parent's dialog for one EEPROM field. It does nothing without an EEPROM image,
        /// and for the background field it also needs status bytes. Each call passes a title, the
        /// numbers 0 and an upper value, an optional extra byte, the device's current value, the
        /// pending value and a conversion type.
        /// </summary>
        void SendRequest(Dialog_request request)
        {
            // The order matters: EEPROM is checked first, so the background request can safely
            // index StID only when StID exists.
            if (EEPROM == null || (request == Dialog_request.IPDOTA_FON && StID == null)) return;
            dialog_req = request;

            switch (dialog_req)
            {
                case Dialog_request.IPDOTA_ALARM:
                    // The current alarm value is EEPROM[2], and the already pending alarm value is
                    // passed along with it.
                    parent.StartDialog(StringNames.Lvl_alarm, 0, 27, null, EEPROM[2], alarm, Convert_Type.RANGE_0_27);
                    break;
                case Dialog_request.IPDOTA_FON:
                    // The low nibble of StID[0] picks the source byte. For example, StID[0] = 0x12
                    // has nibble 2, which is below 3, so EEPROM[1] is used; 0x15 has nibble 5, so
                    // EEPROM[5] is used. StID[3] is passed as the extra byte.
                    parent.StartDialog(StringNames.fon0dbm, 0, 27, StID[3], ((StID[0] & 0x0F) < 3) ? EEPROM[1] : EEPROM[5], fon0dbm, Convert_Type.RANGE_0_27);
                    break;
                case Dialog_request.IPDOTA_IMP_TIME:
                    // Only the low four bits of EEPROM[3] are the time, so 0x8A yields 10 and the
                    // upper bits, including the double-scan bit 7, are left out. The upper value
                    // here is 15, matching that 4-bit field.
                    parent.StartDialog(StringNames.Duration_full, 0, 15, null, EEPROM[3]& 0x0f, time, Convert_Type.IPDOTA_TIME);
                    break;
                case Dialog_request.IPDOTA_ILED:
                    // The LED current uses the full byte range, 0 to 255, but it is passed the
                    // RANGE_0_27 conversion type.
                    parent.StartDialog(StringNames.I_led, 0, 255, null, EEPROM[4], i_led, Convert_Type.RANGE_0_27);
                    break;
            }
        }
        /// <summary>
        /// Stores a dialog result in the pending field that matches the open dialog, clears the
        /// request and redraws panel 4 with the new value. If no dialog is recorded, the value is
        /// dropped. Save icons are not refreshed here; they update on the next UpdateStID.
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
                case Dialog_request.IPDOTA_ALARM:
                    alarm = data;
                    break;
            }
            // Resetting to NULL stops UpdateStID from pushing device values into a dialog that has
            // already closed.
            dialog_req = Dialog_request.NULL;
            UpdateInfo4();
        }
        /// <summary>
        /// While a dialog is open, this passes the latest device value to it through the parent.
        /// The bytes used match the ones the panels display: StID[3] for background, EEPROM[4], the
        /// low nibble of EEPROM[3], and EEPROM[2].
        /// </summary>
        public void UpdateDialog()
        {
            switch (dialog_req)
            {
                case Dialog_request.IPDOTA_FON:
                    parent.SetDialogCurrent(StID[3]);
                    break;
                case Dialog_request.IPDOTA_ILED:
                    parent.SetDialogCurrent(EEPROM[4]);
                    break;
                case Dialog_request.IPDOTA_IMP_TIME:
                    parent.SetDialogCurrent(EEPROM[3] & 0x0f);
                    break;
                case Dialog_request.IPDOTA_ALARM:
                    parent.SetDialogCurrent(EEPROM[2]);
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Returns a copy of the EEPROM image with every pending value written in, or null when no
        /// image has arrived. Because it works on a clone, the cached EEPROM stays as the device
        /// reported it until the next UpdateEEPROM.
        /// </summary>
        internal byte[] GetNewEEPROM()
        {
            if (EEPROM == null) return null;
            byte[] _eeprom = (byte[])EEPROM.Clone();

            if (_eeprom != null)
            {
                // Each byte takes the pending value when one is set, and otherwise keeps its own
                // value. Casting to byte keeps only the low 8 bits of the int.
                _eeprom[1] = (byte)((atten1 != -1) ? atten1 : _eeprom[1]);
                _eeprom[2] = (byte)((alarm != -1) ? alarm : _eeprom[2]);

                // Bit 7 of byte 3 always follows the switch, so this needs CreateInfo4 to have run
                // at least once.
                Enums.Bit_Operations.SetBit(ref _eeprom[3], 7, info4_doublescan_switch.Checked);
                // The low four bits of byte 3 come from time, or from the byte's own low nibble
                // when time is -1. For example, time 6 with a byte of 0x8A passes 6 to
                // SetBitVal_OR.
                Enums.Bit_Operations.SetBitVal_OR(ref _eeprom[3], (byte)((time != -1) ? time : _eeprom[3] & 0x0F), 4, 0);
                _eeprom[4] = (byte)((i_led != -1) ? i_led : _eeprom[4]);
                _eeprom[5] = (byte)((fon0dbm != -1) ? fon0dbm : _eeprom[5]);
            }
            return _eeprom;
        }
        #region Update
        /// <summary>
        /// Accepts new status bytes, refreshes panels 1 and 2, updates any open dialog and then the
        /// save icons. If no EEPROM image is cached yet, it asks the parent for one, so the first
        /// status update also starts the EEPROM load.
        /// </summary>
        public void UpdateStID(byte[] _id)
        {
            StID = _id;
            UpdateInfo1(); UpdateInfo2();
            // UpdateDialog indexes StID, so it runs only after the new array has been stored.
            if (dialog_req != Enums.Dialog_request.NULL) UpdateDialog();
            UpdateSaveInfo();
            if (EEPROM == null) parent.UpdateEEPROM();
        }

        /// <summary>
        /// Accepts an EEPROM image only while the fragment's view and the panel 3 container have
        /// window focus, and returns 1 otherwise, leaving the old image in place. On success it
        /// stores the array by reference, redraws panels 3 and 4 and returns 0. Save icons are left
        /// for the next UpdateStID.
        /// </summary>
        public int UpdateEEPROM(byte[] _eeprom)
        {
            // rootView is checked before Lay3info_ll is used. Lay3info_ll is only set once
            // CreateInfo3 has run.
            if (rootView == null || !rootView.HasWindowFocus || !Lay3info_ll.HasWindowFocus) return 1;
            EEPROM = _eeprom;

            UpdateInfo3();
            UpdateInfo4();
            return 0;
        }
        /// <summary>
        /// Decodes StID[1] and the parent's device error into icons and short texts for panel 1.
        /// Icon index 1 goes with the normal text, index 2 with the alarm or fault text, and index
        /// 3 with level states 1 and 2. It returns early when panel 1 was never built or no status
        /// bytes have arrived.
        /// </summary>
        public void UpdateInfo1()
        {
            if (Lay1info_ll == null || StID == null) return;
            int Error = Menu_service_fr.GetDeviceError();
            int ExtError = Menu_service_fr.GetDeviceExtError(false);
            int ExtError2 = Menu_service_fr.GetDeviceExtError(true);
            // Bit 0 of StID[1] chooses between the confirmed and not-confirmed alarm text.
            if ((StID[1] & 1) > 0)
            {
                info1_comp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                info1_comp_info.Text = Enums.StringNames.Alarm_confirmed;
            }
            else
            {
                info1_comp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                info1_comp_info.Text = Enums.StringNames.Alarm_not_confirmed;
            }

            // "EEPROM"
            if ((Error & 0x04) > 0)// Test EEPROM
            {
                info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                info1_eeprom_info.Text = Enums.StringNames.eeprom + ": " + StringNames.Mistake;
            }
            else
            {
                info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                info1_eeprom_info.Text = StringNames.Norma;
            }

            info1_eeprom_info.Visibility = ViewStates.Visible;
            RelativeLayout.LayoutParams Ilpp = (RelativeLayout.LayoutParams)info1_eeprom_txt.LayoutParameters;
            // Adding the rule with 0 removes the CenterVertical rule set in CreateInfo1, because
            // the label now shares the row with the visible status line.
            Ilpp.AddRule(LayoutRules.CenterVertical, 0);
            info1_eeprom_txt.LayoutParameters = Ilpp;

            // "Status lvl"
            int Status = (StID[1] >> 2) & 0x03;
            switch (Status)
            {
                case 0:
                    info1_senslvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                    break;
                case 1: case 2:
                    info1_senslvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
                    break;
                case 3:
                    info1_senslvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                    break;
                default:
                    info1_senslvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
                    break;
            }
            // Levels 0 to 2 show the UnknownItem text followed by the number, and level 3 shows
            // the alarm text with the level in brackets.
            if (Status < 3) info1_senslvl_info.Text = GetString(Resource.String.UnknownItem) + " " + Status;
            else info1_senslvl_info.Text = StringNames.Alarm + " [" + Status + "]";

            info1_senslvl_info.Visibility = ViewStates.Visible;
            RelativeLayout.LayoutParams Ilpp1 = (RelativeLayout.LayoutParams)info1_senslvl_txt.LayoutParameters;
            Ilpp1.AddRule(LayoutRules.CenterVertical, 0);
            info1_senslvl_txt.LayoutParameters = Ilpp1;

            // "Zero lvl"
            if (((StID[1] >> 6) & 0x01) == 0)
            {
                info1_zerolvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                info1_zerolvl_info.Text = StringNames.Norma;
            }
            else
            {
                info1_zerolvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                info1_zerolvl_info.Text = StringNames.Exit_from_range;
            }
            info1_zerolvl_info.Visibility = ViewStates.Visible;
            RelativeLayout.LayoutParams Ilpp2 = (RelativeLayout.LayoutParams)info1_zerolvl_txt.LayoutParameters;
            Ilpp2.AddRule(LayoutRules.CenterVertical, 0);
            info1_zerolvl_txt.LayoutParameters = Ilpp2;

            // "Fon lvl"
            if (((StID[1] >> 7) & 0x01) == 0)
            {
                info1_fonlvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                info1_fonlvl_info.Text = StringNames.Norma;
            }
            else
            {
                info1_fonlvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                info1_fonlvl_info.Text = StringNames.Exit_from_range;
            }
            info1_fonlvl_info.Visibility = ViewStates.Visible;
            RelativeLayout.LayoutParams Ilpp3 = (RelativeLayout.LayoutParams)info1_fonlvl_txt.LayoutParameters;
            Ilpp3.AddRule(LayoutRules.CenterVertical, 0);
            info1_fonlvl_txt.LayoutParameters = Ilpp3;
        }


        public void UpdateInfo3()
        {
            if (Lay3info_ll == null) return;
        }
        /// <summary>
        /// Fills the two read-only values of panel 2 from StID[2] and StID[3], formatted by the
        /// activity. Arrays of four bytes or fewer leave the previous text in place.
        /// </summary>
        public void UpdateInfo2()
        {
            if (Lay2info_ll == null || StID == null) return;

            if (StID.Length > 3)
            {
                info2_lvl_zero_txt_ext.TextFormatted = (ICharSequence)activity.GetConvertValue(StID[2], 0, false, true);
                info2_lvl_fon_txt_ext.TextFormatted = (ICharSequence)activity.GetConvertValue(StID[3], 0, false, true);
            }
        }
        /// <summary>
        /// Redraws the panel 4 values. A row shows its pending value, formatted with the third flag
        /// set to true, only when that value is set and differs from the device byte; otherwise it
        /// shows the device byte. For example, alarm = 12 with EEPROM[2] = 10 shows 12, while alarm
        /// = 10 shows the device's 10.
        /// </summary>
        public void UpdateInfo4()
        {
            if (Lay4info_ll == null || EEPROM == null) return;

            if (EEPROM.Length > 5)
            {
                info4_alarm_txt_ext.TextFormatted = (ICharSequence)((alarm != -1 && alarm != EEPROM[2]) ? activity.GetConvertValue(alarm, 0, true, true) : activity.GetConvertValue(EEPROM[2], 0, false, true));
                info4_i_led_txt_ext.TextFormatted = (ICharSequence)((i_led != -1 && i_led != EEPROM[4]) ? activity.GetConvertValue(i_led, 0, true, true) : activity.GetConvertValue(EEPROM[4], 0, false, true));
                info4_fon0dbm_txt_ext.TextFormatted = (ICharSequence)((fon0dbm != -1 && fon0dbm != EEPROM[5]) ? activity.GetConvertValue(fon0dbm, 0, true, true) : activity.GetConvertValue(EEPROM[5], 0, false, true));
                // The time row compares and shows only the low nibble of EEPROM[3], and formats it
                // with the IPDOTA_TIME conversion.
                info4_time_txt_ext.TextFormatted = (ICharSequence)((time != -1 && time != (EEPROM[3]&0x0f)) ? activity.GetConvertValue(time, 0, true, true, Convert_Type.IPDOTA_TIME) : activity.GetConvertValue(EEPROM[3]&0x0f, 0, false, true, Convert_Type.IPDOTA_TIME));
                // The switch is set from bit 7 on every redraw, so a change that has not been
                // saved is overwritten when GetRequestAnswear or UpdateEEPROM redraws the panel.
                info4_doublescan_switch.Checked = ((EEPROM[3] & 0x80) > 0) ? true : false;
            }
        }

        /// <summary>
        /// Shows and enables each row's save icon only when its pending value is set and differs
        /// from the device byte. Needs both an EEPROM image of at least six bytes and a built panel
        /// 4.
        /// </summary>
        public void UpdateSaveInfo()
        {
            if (EEPROM == null || Lay4info_ll == null) return;
            if (EEPROM.Length > 5)
            {
                // The background row compares against the same byte that SendRequest offered:
                // EEPROM[1] when the low nibble of StID[0] is below 3, and EEPROM[5] otherwise.
                info4_fon0dbm_iv.Visibility = ((fon0dbm != -1) && (fon0dbm != ((StID[0] & 0x0F) < 3 ? EEPROM[1] : EEPROM[5]))) ? ViewStates.Visible : ViewStates.Invisible;
                // A pending value equal to the device byte hides the icon. GetNewEEPROM still
                // writes it, which leaves the byte unchanged.
                info4_alarm_iv.Visibility = ((alarm != -1) && (alarm != EEPROM[2])) ? ViewStates.Visible : ViewStates.Invisible;
                info4_i_led_iv.Visibility = ((i_led != -1) && (i_led != EEPROM[4])) ? ViewStates.Visible : ViewStates.Invisible;
                info4_time_iv.Visibility = ((time != -1) && (time != (EEPROM[3]&0x0f))) ? ViewStates.Visible : ViewStates.Invisible;
                // The double-scan icon appears when the switch differs from bit 7 of EEPROM[3].
                // For example, with 0x8A the bit is set, so a checked switch hides the icon and an
                // unchecked switch shows it.
                info4_doublescan_iv.Visibility = (info4_doublescan_switch.Checked != ((EEPROM[3] & 0x80) > 0)) ? ViewStates.Visible : ViewStates.Invisible;
                // Clickability repeats the visibility tests exactly, so a hidden save icon never
                // reacts to taps.
                info4_fon0dbm_iv.Clickable = ((fon0dbm != -1) && (fon0dbm != ((StID[0] & 0x0F) < 3 ? EEPROM[1] : EEPROM[5]))) ? true : false;
                info4_alarm_iv.Clickable = ((alarm != -1) && (alarm != EEPROM[2])) ? true : false;
                info4_i_led_iv.Clickable = ((i_led != -1) && (i_led != EEPROM[4])) ? true : false;
                info4_time_iv.Clickable = ((time != -1) && (time != (EEPROM[3] & 0x0f))) ? true : false;
                info4_doublescan_iv.Clickable = (info4_doublescan_switch.Checked != ((EEPROM[3] & 0x80) > 0)) ? true : false;
            }
        }
        #endregion
    }
}
