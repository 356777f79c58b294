/*
 * Shows a service screen as four stacked groups of status rows and fills them from device bytes
 * that the parent menu pushes in. OnCreateView inflates a base layout and six reusable row views,
 * which are kept in fields. OnActivityCreated and OnConfigurationChanged go through CheckRotate to
 * UpdateLayout, and CreateInfo1–4 each clear their container and re-add header, rows and dividers.
 * UpdateStID refreshes the alarm, EEPROM and channel rows, and UpdateEEPROM refreshes the three
 * level rows. The Update methods bail out while their container or data field is null, so they
 * only show values after a layout pass has run.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.Preferences;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using Enums;
using static Android.Views.ViewGroup;

namespace IXBENEX.Droid
{
    /// <summary>
    /// Fragment whose row views are built once and re-attached on every rebuild, while the text and
    /// icons are overwritten by the Update methods.
    /// </summary>
    public class service_bsa_0x0B : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Static, so it is shared by every instance and set again by each constructor; it is the
        /// context used to create views and to convert raw bytes into display text.
        /// </summary>
        static MainActivity activity;
        View rootView;
        Menu_service_fr parent;
        LinearLayout parentView;
        LinearLayout LayOut_ll1;
        LinearLayout LayOut_ll2;
        /// <summary>
        /// Status bytes from the last UpdateStID call; byte 0 and byte 1 are decoded by UpdateInfo1
        /// and UpdateInfo2.
        /// </summary>
        byte[] StID;
        /// <summary>
        /// Bytes from the last UpdateEEPROM call; only indices 1, 2 and 4 are read, by UpdateInfo4.
        /// </summary>
        byte[] EEPROM;
        
        
        /// <summary>
        /// Snapshot of Menu_service_fr.full_hardware, refreshed at each UpdateLayout and passed to
        /// ElementsEnable for the level rows.
        /// </summary>
        bool isFullHardware;
        
        RelativeLayout infoView1_1;
        RelativeLayout infoView1_2;
        RelativeLayout infoView2_1;
        RelativeLayout infoView4_5;
        RelativeLayout infoView4_6;
        RelativeLayout infoView4_7;

        LinearLayout Lay1info_ll;
        TextView info1_alarm_txt;
        TextView info1_alarm_info;
        ImageView info1_alarm_iv;
        TextView info1_eeprom_txt;
        TextView info1_eeprom_info;
        ImageView info1_eeprom_iv;
        LinearLayout Lay2info_ll;
        TextView info2_ch_txt;
        TextView info2_ch_txt_ext;
        TextView info2_ch_info;
        ImageView info2_ch_iv;
        LinearLayout Lay3info_ll;
        LinearLayout Lay4info_ll;
        TextView info4_cc_txt;
        TextView info4_cc_txt_ext;
        TextView info4_cc_info;
        ImageView info4_cc_iv;
        TextView info4_oc_txt;
        TextView info4_oc_txt_ext;
        TextView info4_oc_info;
        ImageView info4_oc_iv;
        TextView info4_kz_txt;
        TextView info4_kz_txt_ext;
        TextView info4_kz_info;
        ImageView info4_kz_iv;

        /// <summary>
        /// Only stores references; no views exist until OnCreateView runs.
        /// </summary>
        public service_bsa_0x0B(MainActivity _activity, Menu_service_fr _parent)
        {
            activity = _activity;
            parent = _parent;
            this.isFullHardware = Menu_service_fr.full_hardware;


        }

        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // A retained fragment survives configuration changes, so the row fields and the stored
            // StID/EEPROM bytes outlive the activity being recreated.
            this.RetainInstance = true;
        }



        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // All inflations use attachToRoot false, so the six row views have no parent yet and
            // can be added by the CreateInfo methods.
            rootView = inflater.Inflate(Resource.Layout.service_fr, container, false);
            infoView1_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info, container, false);
            infoView1_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info, container, false);
            infoView2_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info, container, false);
            infoView4_5 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info, container, false);
            infoView4_6 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info, container, false);
            infoView4_7 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info, container, false);
            // The base layout is wrapped in a fresh LinearLayout, and that wrapper is the
            // fragment's view.
            parentView = new LinearLayout(this.Activity);
            parentView.AddView(rootView);
            return parentView;
        }

        public override void OnActivityCreated(Android.OS.Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            // The groups must exist before any Update call can fill them, because each Update
            // method returns early while its container field is null.
            UpdateLayout();
            ResetSaveData();
            isFullHardware = Menu_service_fr.full_hardware;

            // Sets the orientation of the first two groups and rebuilds all groups again with that
            // orientation in place.
            CheckRotate();
        }

        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            CheckRotate();
        }

        /// <summary>
        /// Chooses horizontal or vertical stacking for the containers of groups 1 and 2 from the
        /// stored display size, then rebuilds. A missing container is skipped.
        /// </summary>
        void CheckRotate()
        {
            LayOut_ll1 = (LinearLayout)Activity.FindViewById(Resource.Id.info_ll1);
            LayOut_ll2 = (LinearLayout)Activity.FindViewById(Resource.Id.info_ll2);

            // Landscape only when width is strictly greater than height; a square display (for
            // example 1080 by 1080) takes the vertical branch.
            if(MainActivity.DisplayWidth > MainActivity.DisplayHeight)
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
                return;
            }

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

        /// <summary>
        /// Rebuild order is fixed at groups 1 to 4, and each group reads the hardware flag captured
        /// on the previous line.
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
        /// Builds group 1: a grey header, the alarm row, a 2-pixel divider and the EEPROM row.
        /// Nothing is built if the container is absent.
        /// </summary>
        void CreateInfo1()
        {
            Lay1info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.info_ll1);
            if (Lay1info_ll != null)
            {
                // The row views are fields that may still be attached from the previous pass;
                // Android refuses to add a view that already has a parent, so the container is
                // emptied first.
                Lay1info_ll.RemoveAllViews();
                while (Lay1info_ll.ChildCount != 0);
            }
            else return;

            TextView tv_Service_info1 = new TextView(activity);
            LinearLayout.LayoutParams lp_tv_Service_info1 = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
            lp_tv_Service_info1.SetMargins(5, 5, 5, 5);
            tv_Service_info1.LayoutParameters = lp_tv_Service_info1;
            tv_Service_info1.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.light_Grey)));
            // Headers use a text size 2 below the base size and the row labels use the base size,
            // so the header reads as a smaller caption.
            tv_Service_info1.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 2);
            tv_Service_info1.Text = StringNames.service_info1;

            info1_alarm_iv = (ImageView)infoView1_1.FindViewById(Resource.Id.info_icon);
            // This params object is resized here and then also assigned to the EEPROM icon, so
            // both icons share one size.
            RelativeLayout.LayoutParams ivLparams = (RelativeLayout.LayoutParams)info1_alarm_iv.LayoutParameters;
            // Icon side is TextSize times 2.5, truncated to whole dp and then converted to pixels;
            // for example TextSize 18 gives 45 dp, which is 90 px at density 2.
            ivLparams.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            ivLparams.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info1_alarm_iv.LayoutParameters = ivLparams;
            // Starts with icon 0; UpdateInfo1 replaces it with icon 1 or 2 once status bytes
            // arrive.
            info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info1_alarm_txt = (TextView)infoView1_1.FindViewById(Resource.Id.info_txt);
            info1_alarm_txt.Text = StringNames.Alarm_signal;
            info1_alarm_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info1_alarm_info = (TextView)infoView1_1.FindViewById(Resource.Id.info_info);
            info1_alarm_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);

            // Divider is a full-width view 2 pixels high whose grey background forms the line.
            LinearLayout.LayoutParams lp_tv_Service_info1_devider = new LinearLayout.LayoutParams(LayoutParams.MatchParent, 2);
            lp_tv_Service_info1.SetMargins(5, 5, 5, 5);
            TextView tv_Service_info1_devider_1 = new TextView(activity)
            {
                LayoutParameters = lp_tv_Service_info1_devider
            };
            tv_Service_info1_devider_1.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.light_Grey)));

            info1_eeprom_iv = (ImageView)infoView1_2.FindViewById(Resource.Id.info_icon);
            info1_eeprom_iv.LayoutParameters = ivLparams;
            info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info1_eeprom_txt = (TextView)infoView1_2.FindViewById(Resource.Id.info_txt);
            info1_eeprom_txt.Text = StringNames.eeprom;
            info1_eeprom_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            // Centering the label works while the info line below it is Gone; UpdateInfo1 removes
            // this rule when it makes that line visible.
            RelativeLayout.LayoutParams txtLparams = (RelativeLayout.LayoutParams)infoView1_2.FindViewById(Resource.Id.info_txt).LayoutParameters;
            txtLparams.AddRule(LayoutRules.CenterVertical);
            info1_eeprom_txt.LayoutParameters = txtLparams;
            info1_eeprom_info = (TextView)infoView1_2.FindViewById(Resource.Id.info_info);
            info1_eeprom_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            // Gone rather than Invisible, so the row takes no space for the line until a status is
            // known.
            info1_eeprom_info.Visibility = Android.Views.ViewStates.Gone;

            // Order of AddView calls is the on-screen order: header, alarm row, divider, EEPROM
            // row.
            Lay1info_ll.AddView(tv_Service_info1);
            Lay1info_ll.AddView(infoView1_1);
            Lay1info_ll.AddView(tv_Service_info1_devider_1);
            Lay1info_ll.AddView(infoView1_2);
        }

        /// <summary>
        /// Builds group 2, a header and the single channel row, which also has a rounded value chip
        /// to the right of the label.
        /// </summary>
        void CreateInfo2()
        {
            Lay2info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.info_ll2);
            if (Lay2info_ll != null)
            {
                Lay2info_ll.RemoveAllViews();
                while (Lay2info_ll.ChildCount != 0);
            }
            else return;
            

            TextView tv_Service_info3 = new TextView(activity);
            LinearLayout.LayoutParams lp_tv_Service_info3 = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
            lp_tv_Service_info3.SetMargins(5, 5, 5, 5);
            tv_Service_info3.LayoutParameters = lp_tv_Service_info3;
            tv_Service_info3.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.light_Grey)));
            tv_Service_info3.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 2);
            tv_Service_info3.Text = StringNames.service_info2;

            info2_ch_iv = (ImageView)infoView2_1.FindViewById(Resource.Id.info_icon);
            RelativeLayout.LayoutParams ivLparams = (RelativeLayout.LayoutParams)info2_ch_iv.LayoutParameters;
            ivLparams.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            ivLparams.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info2_ch_iv.LayoutParameters = ivLparams;
            info2_ch_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

            // Same centering approach as the EEPROM row: the label is centered while the info line
            // is Gone.
            RelativeLayout.LayoutParams txtLparams = (RelativeLayout.LayoutParams)infoView2_1.FindViewById(Resource.Id.info_txt).LayoutParameters;
            txtLparams.AddRule(LayoutRules.CenterVertical);
            info2_ch_txt = (TextView)infoView2_1.FindViewById(Resource.Id.info_txt);
            info2_ch_txt.Text = StringNames.Out0_full;
            info2_ch_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info2_ch_txt.LayoutParameters = txtLparams;

            info2_ch_info = (TextView)infoView2_1.FindViewById(Resource.Id.info_info);
            info2_ch_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info2_ch_info.Visibility = Android.Views.ViewStates.Gone;

            info2_ch_txt_ext = (TextView)infoView2_1.FindViewById(Resource.Id.info_txt_unit);
            info2_ch_txt_ext.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info2_ch_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info2_ch_txt_ext.SetBackgroundResource(Resource.Drawable.roundChip);
            // Invisible keeps the chip's space reserved; UpdateInfo2 makes it visible only when it
            // gets a converted value.
            info2_ch_txt_ext.Visibility = Android.Views.ViewStates.Invisible;

            Lay2info_ll.AddView(tv_Service_info3);
            Lay2info_ll.AddView(infoView2_1);
        }

        /// <summary>
        /// Group 3 is only cleared, so its container stays empty after each rebuild.
        /// </summary>
        void CreateInfo3()
        {
            Lay3info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.info_ll3);
            if (Lay3info_ll != null)
            {
                Lay3info_ll.RemoveAllViews();
                while (Lay3info_ll.ChildCount != 0) ;
            }
            else return;
        }

        /// <summary>
        /// Builds group 4: a header and three level rows split by two dividers, each row with a
        /// hidden save icon and a value chip filled by UpdateInfo4.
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

            TextView tv_Service_info4 = new TextView(activity);
            LinearLayout.LayoutParams lp_tv_Service_info4 = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
            lp_tv_Service_info4.SetMargins(5, 5, 5, 5);
            tv_Service_info4.LayoutParameters = lp_tv_Service_info4;
            tv_Service_info4.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.light_Grey)));
            tv_Service_info4.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 2);
            tv_Service_info4.Text = StringNames.service_info4;

            LinearLayout.LayoutParams lp_tv_Service_info4_devider = new LinearLayout.LayoutParams(LayoutParams.MatchParent, 2);
            lp_tv_Service_info4.SetMargins(5, 5, 5, 5);

            info4_cc_iv = (ImageView)infoView4_5.FindViewById(Resource.Id.info_icon);
            // One params object is sized here and then shared by all three save icons in this
            // group.
            RelativeLayout.LayoutParams ivLparams = (RelativeLayout.LayoutParams)info4_cc_iv.LayoutParameters;
            ivLparams.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            ivLparams.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info4_cc_iv.LayoutParameters = ivLparams;
            info4_cc_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            // Save icons are created Invisible so they hold their space without being shown.
            info4_cc_iv.Visibility = ViewStates.Invisible;

            RelativeLayout.LayoutParams txtLparams = (RelativeLayout.LayoutParams)infoView4_5.FindViewById(Resource.Id.info_txt).LayoutParameters;
            txtLparams.AddRule(LayoutRules.CenterVertical);
            info4_cc_txt = (TextView)infoView4_5.FindViewById(Resource.Id.info_txt);
            info4_cc_txt.Text = StringNames.Lvl_cc;
            info4_cc_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info4_cc_txt.LayoutParameters = txtLparams;
            info4_cc_info = (TextView)infoView4_5.FindViewById(Resource.Id.info_info);
            info4_cc_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info4_cc_info.Visibility = ViewStates.Gone;
            info4_cc_txt_ext = (TextView)infoView4_5.FindViewById(Resource.Id.info_txt_unit);
            info4_cc_txt_ext.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info4_cc_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_cc_txt_ext.SetBackgroundResource(Resource.Drawable.roundChip1);
            
            // Each level row is passed to the parent's ElementsEnable helper with the hardware
            // flag read during UpdateLayout.
            Menu_service_fr.ElementsEnable(infoView4_5, isFullHardware);
            
            

            TextView tv_Service_info4_devider_1 = new TextView(activity)
            {
                LayoutParameters = lp_tv_Service_info4_devider
            };
            tv_Service_info4_devider_1.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.light_Grey)));

            info4_oc_iv = (ImageView)infoView4_6.FindViewById(Resource.Id.info_icon);
            info4_oc_iv.LayoutParameters = ivLparams;
            info4_oc_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_oc_iv.Visibility = ViewStates.Invisible;

            // Each row gets its own text params object, fetched from that row's label, and is
            // centered because its info line is Gone.
            RelativeLayout.LayoutParams txt39Lparams = (RelativeLayout.LayoutParams)infoView4_6.FindViewById(Resource.Id.info_txt).LayoutParameters;
            txt39Lparams.AddRule(LayoutRules.CenterVertical);
            info4_oc_txt = (TextView)infoView4_6.FindViewById(Resource.Id.info_txt);
            info4_oc_txt.Text = StringNames.Lvl_oc;
            info4_oc_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info4_oc_txt.LayoutParameters = txt39Lparams;
            info4_oc_info = (TextView)infoView4_6.FindViewById(Resource.Id.info_info);
            info4_oc_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info4_oc_info.Visibility = ViewStates.Gone;
            info4_oc_txt_ext = (TextView)infoView4_6.FindViewById(Resource.Id.info_txt_unit);
            info4_oc_txt_ext.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info4_oc_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_oc_txt_ext.SetBackgroundResource(Resource.Drawable.roundChip1);
            Menu_service_fr.ElementsEnable(infoView4_6, isFullHardware);

            TextView tv_Service_info4_devider_2 = new TextView(activity)
            {
                LayoutParameters = lp_tv_Service_info4_devider
            };
            tv_Service_info4_devider_2.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.light_Grey)));

            info4_kz_iv = (ImageView)infoView4_7.FindViewById(Resource.Id.info_icon);
            info4_kz_iv.LayoutParameters = ivLparams;
            info4_kz_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_kz_iv.Visibility = ViewStates.Invisible;

            RelativeLayout.LayoutParams txt40Lparams = (RelativeLayout.LayoutParams)infoView4_7.FindViewById(Resource.Id.info_txt).LayoutParameters;
            txt40Lparams.AddRule(LayoutRules.CenterVertical);
            info4_kz_txt = (TextView)infoView4_7.FindViewById(Resource.Id.info_txt);
            info4_kz_txt.Text = StringNames.Lvl_kz;
            info4_kz_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info4_kz_txt.LayoutParameters = txt40Lparams;
            info4_kz_info = (TextView)infoView4_7.FindViewById(Resource.Id.info_info);
            info4_kz_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info4_kz_info.Visibility = ViewStates.Gone;
            info4_kz_txt_ext = (TextView)infoView4_7.FindViewById(Resource.Id.info_txt_unit);
            info4_kz_txt_ext.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info4_kz_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_kz_txt_ext.SetBackgroundResource(Resource.Drawable.roundChip1);
            Menu_service_fr.ElementsEnable(infoView4_7, isFullHardware);

            // These come after the ElementsEnable calls, so the three row containers end up
            // disabled whatever those calls set on them.
            infoView4_5.Enabled = false;
            infoView4_6.Enabled = false;
            infoView4_7.Enabled = false;

            // Order of AddView calls is the on-screen order: header, then the three rows with a
            // divider between each pair.
            Lay4info_ll.AddView(tv_Service_info4);
            Lay4info_ll.AddView(infoView4_5);
            Lay4info_ll.AddView(tv_Service_info4_devider_1);
            Lay4info_ll.AddView(infoView4_6);
            Lay4info_ll.AddView(tv_Service_info4_devider_2);
            Lay4info_ll.AddView(infoView4_7);
        }

        #region Accses to Service Global Variable
        void ResetSaveData()
        {
        }
        /// <summary>
        /// Returns null; this screen hands back no EEPROM image.
        /// </summary>
        internal byte[] GetNewEEPROM()
        {
            return null;
        }
        /// <summary>
        /// Stores the status bytes and redraws groups 1 and 2 straight away. UpdateInfo1 reads
        /// StID[1], so the array must hold at least 2 bytes.
        /// </summary>
        public void UpdateStID(byte[] _id)
        {
            StID = _id;
            UpdateInfo1();
            UpdateInfo2();
        }
        /// <summary>
        /// Returns 1 and keeps nothing while the fragment has no view; otherwise stores the bytes,
        /// refreshes group 4 and returns 0.
        /// </summary>
        public int UpdateEEPROM(byte[] _eeprom)
        {
            if (rootView == null) return 1;
            EEPROM = _eeprom;

            UpdateInfo4();

            return 0;
        }
        /// <summary>
        /// Sets the alarm row from status byte 1 and the extended error bits, and the EEPROM row
        /// from bit 2 of the device error. Nothing happens until group 1 has been built.
        /// </summary>
        public void UpdateInfo1()
        {
            if (Lay1info_ll == null) return;
            int error = Menu_service_fr.GetDeviceError();
            int exterror = Menu_service_fr.GetDeviceExtError(false);
            int ext1error = Menu_service_fr.GetDeviceExtError(true);
            int state11 = (int)Menu_service_fr.GetStateDevice();
            
            // Bit 0 of status byte 1 picks the icon; for example 0x40 has it clear and gets icon
            // 1, while 0x41 has it set and gets icon 2.
            if ((StID[1] & 1) == 0)
            {
                info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
            }
            else
            {
                info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
            }

            // Checked in a fixed order (bit 18, then bit 20, then bit 19), and the first set bit
            // wins. For example 0x180000 has bits 19 and 20 set, so the text with the Break_
            // suffix is shown.
            if ((exterror & 262144) != 0)
            {
                info1_alarm_info.Text = StringNames.Alarm_confirmed;
            }else if ((exterror & 1048576) != 0)
            {
                info1_alarm_info.Text = StringNames.Alarm_confirmed + " (" + StringNames.Break_ + ")";
            }else if ((exterror & 524288) != 0)
            {
                info1_alarm_info.Text = StringNames.Alarm_confirmed + " (" + StringNames.kz + ")";
            }
            else
            {
                info1_alarm_info.Text = StringNames.Alarm_not_confirmed;
            }

            // Bit 2 of the error value decides; for example error 6 has it set and shows the fault
            // text with icon 2, while error 3 shows Norma with icon 1.
            if ((error & 4) != 0)
            {
                info1_eeprom_info.SetText(Resource.String.fault);
                info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
            }
            else
            {                
                info1_eeprom_info.Text = StringNames.Norma;
                info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
            }
            info1_eeprom_info.Visibility = Android.Views.ViewStates.Visible;
            RelativeLayout.LayoutParams txtLparams = (RelativeLayout.LayoutParams)info1_eeprom_txt.LayoutParameters;
            // Passing 0 as the subject removes the centering added in CreateInfo1, so the label
            // and the now-visible info line stack instead of overlapping.
            txtLparams.AddRule(LayoutRules.CenterVertical, 0);
            info1_eeprom_txt.LayoutParameters = txtLparams;
        }

        /// <summary>
        /// Fills the channel row from the extended error bits and, for one device type, shows a
        /// voltage taken from the base device's status bytes. Needs group 2 built and StID set, and
        /// does nothing for a 1-byte StID.
        /// </summary>
        public void UpdateInfo2()
        {
            if (Lay2info_ll == null || StID == null) return;
            if (StID.Length > 1)
            {
                int state11 = (int)Menu_service_fr.GetStateDevice();
                int exterror = Menu_service_fr.GetDeviceExtError(false);

                info2_ch_info.Visibility = Android.Views.ViewStates.Visible;
                // Done right after the info line becomes visible, so that the label's alignment
                // matches the two-line row.
                parent.SetVerticalAlign(info2_ch_txt, false);

                // Uses the same bit priority as the alarm row; here bit 18 alone gets icon 2, and
                // bits 20 and 19 get icon 3.
                if ((exterror & 262144) != 0)
                {
                    info2_ch_info.Text = StringNames.Alarm;
                    info2_ch_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                }
                else if ((exterror & 1048576) != 0)
                {
                    info2_ch_info.Text = StringNames.Break_;
                    info2_ch_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
                }
                else if ((exterror & 524288) != 0)
                {
                    info2_ch_info.Text = StringNames.kz;
                    info2_ch_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
                }
                else
                {
                    info2_ch_info.Text = StringNames.Norma;
                    info2_ch_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                }

                // Only the low nibble of status byte 0 is compared; for example 0x3B and 0x0B both
                // give 11 and take this branch.
                if ((StID[0] & 15) == 11)
                {
                    // A base address of -1 is skipped, which leaves the chip as it was.
                    int baseNum = Menu_service_fr.GetBaseAddressDevice();
                    if (baseNum != -1)
                    {
                        byte[] base_StID = Menu_service_fr.GetStIDDevice((byte)baseNum);
                        // The top two bits of status byte 1 pick which base byte to show; for
                        // example 0x80 gives 2, which reads base_StID[6].
                        int lvl = (StID[1] >> 6) & 3;
                        // Cleared first so the check after the switch can tell whether any case
                        // wrote a value.
                        info2_ch_txt_ext.Text = "";
                        switch (lvl)
                        {
                            
                            case 1:
                                // Each case checks the array length before reading; a base array
                                // too short for its index writes nothing and falls through to the
                                // placeholder.
                                if (base_StID.Length >= 5) info2_ch_txt_ext.TextFormatted = activity.GetConvertValue(base_StID[4], 0, false, true, Convert_Type.VOLT);
                                break;
                            case 2:
                                if (base_StID.Length >= 7) info2_ch_txt_ext.TextFormatted = activity.GetConvertValue(base_StID[6], 0, false, true, Convert_Type.VOLT);
                                break;
                            case 3:
                                if (base_StID.Length >= 8) info2_ch_txt_ext.TextFormatted = activity.GetConvertValue(base_StID[7], 0, false, true, Convert_Type.VOLT);
                                break;
                            case 4:
                                if (base_StID.Length >= 9) info2_ch_txt_ext.TextFormatted = activity.GetConvertValue(base_StID[8], 0, false, true, Convert_Type.VOLT);
                                break;
                        }
                        // When no value was written, for example because the level is 0 or the
                        // base array is short, the chip shows "---" and is disabled; otherwise it
                        // is made visible.
                        if (info2_ch_txt_ext.Text == "")
                        {
                            info2_ch_txt_ext.Text = "---";
                            info2_ch_txt_ext.Enabled = false;
                        }
                        else info2_ch_txt_ext.Visibility = Android.Views.ViewStates.Visible;
                    }
                    
                }
                else
                {
                    // Device types other than 11 always get the disabled "---" placeholder.
                    info2_ch_txt_ext.Text = "---";
                    info2_ch_txt_ext.Enabled = false;
                }
                
            }
            
        }
        /// <summary>
        /// Writes three converted EEPROM bytes into the level chips. Needs group 4 built and EEPROM
        /// set.
        /// </summary>
        public void UpdateInfo4()
        {
            if (Lay4info_ll == null || EEPROM == null) return;
            // A length of at least 5 makes index 4 valid, and that also covers the reads at
            // indices 2 and 1.
            if (EEPROM.Length > 4)
            {                
                // Byte 4 fills the first row, byte 2 the second and byte 1 the third, all
                // converted with the same RANGE_0_27 type.
                info4_cc_txt_ext.TextFormatted = activity.GetConvertValue(EEPROM[4], 0, false, true, Convert_Type.RANGE_0_27);
                info4_oc_txt_ext.TextFormatted = activity.GetConvertValue(EEPROM[2], 0, false, true, Convert_Type.RANGE_0_27);
                info4_kz_txt_ext.TextFormatted = activity.GetConvertValue(EEPROM[1], 0, false, true, Convert_Type.RANGE_0_27);                
            }
        }
        #endregion

    }
}
