/*
 * Shows a service screen for one device: a status section built from a status byte array (StID),
 * and settings sections whose switches mirror bits of an EEPROM image. OnCreateView inflates the
 * row templates once, and UpdateLayout rebuilds all four sections into containers looked up in the
 * activity; CheckRotate repeats the rebuild whenever orientation changes. The owning
 * Menu_service_fr pushes data in through UpdateStID and UpdateEEPROM, and those refresh the icons,
 * texts and switches. GetNewEEPROM turns the current switch states back into an EEPROM copy, and a
 * red save icon next to a switch becomes visible and clickable whenever that switch differs from
 * the stored bit.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace IXBENEX.Droid
{
    /// <summary>
    /// Fragment for the device service screen; all row views are built in code inside containers
    /// found through the host activity rather than through rootView.
    /// </summary>
    public class service_ipra_0x09_0x0A : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Static, so every construction overwrites it and all instances of this fragment share the
        /// last activity passed in; used as the context for views created in code and for value
        /// conversion.
        /// </summary>
        static MainActivity activity;
        /// <summary>
        /// Owner that receives save requests and EEPROM fetch requests and supplies the device
        /// error flags.
        /// </summary>
        Menu_service_fr parent;
        View rootView;
        LinearLayout parentView;

        LinearLayout LayOut_ll1;
        LinearLayout LayOut_ll2;

        /// <summary>
        /// Latest status bytes from UpdateStID; index 0 low nibble, index 1 bit 7 and index 6 are
        /// read by the status sections.
        /// </summary>
        byte[] StID;
        /// <summary>
        /// Last EEPROM image accepted by UpdateEEPROM; stays null until then, and every
        /// EEPROM-based refresh returns early while it is null.
        /// </summary>
        byte[] EEPROM;
        /// <summary>
        /// Copy of Menu_service_fr.full_hardware, re-read before each rebuild and passed to
        /// ElementsEnable for the settings rows.
        /// </summary>
        bool isFullHardware;

        public service_ipra_0x09_0x0A(MainActivity _activity, Menu_service_fr _parent)
        {
            activity = _activity;
            parent = _parent;
            // The flag is read here and again in OnActivityCreated and UpdateLayout, so a value
            // changed later by the owner takes effect on the next rebuild.
            isFullHardware = Menu_service_fr.full_hardware;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Keeps this fragment object across configuration changes, so StID, EEPROM and the
            // inflated row templates survive a rotation and only the layout is rebuilt.
            RetainInstance = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated without attaching (false); it is added to the wrapper LinearLayout below
            // instead of directly to the container.
            rootView = inflater.Inflate(Resource.Layout.service_ipra_0x09_0x0A, container, false);

            // The row templates are inflated only here, once per view creation, and the CreateInfo
            // methods reuse these same objects on every rebuild. The first four use the info row
            // layout and the last four the variant that holds a switch.
            infoView1_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_fr_info, container, false);
            infoView1_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_fr_info, container, false);
            infoView1_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_fr_info, container, false);
            infoView2_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_fr_info, container, false);
            infoView3_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_fr_info_1, container, false);
            infoView3_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_fr_info_1, container, false);
            infoView3_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_fr_info_1, container, false);
            infoView4_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_fr_info_1, container, false);

            parentView = new LinearLayout(Activity);
            parentView.AddView(rootView);
            return parentView;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            // Builds the sections once; CheckRotate then sets orientation and rebuilds them a
            // second time with the refreshed hardware flag.
            UpdateLayout();
            isFullHardware = Menu_service_fr.full_hardware;
            CheckRotate();
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            CheckRotate();
        }

        /// <summary>
        /// Picks the orientation of the two outer info containers from the display size, then
        /// rebuilds every section. Example: 1920 by 1080 counts as landscape and gives horizontal
        /// containers; a square display (width equal to height) takes the vertical branch.
        /// </summary>
        private void CheckRotate()
        {
            // Looked up through the activity each time, because the views may have been recreated;
            // either result can be null and is then left alone.
            LayOut_ll1 = (LinearLayout)Activity.FindViewById(Resource.Id.infoLayout_all_ll1);
            LayOut_ll2 = (LinearLayout)Activity.FindViewById(Resource.Id.infoLayout_all_ll2);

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
        /// Rebuilds sections 1 to 4 in order; each CreateInfo method returns early if its container
        /// cannot be found, so a partly present layout is tolerated.
        /// </summary>
        private void UpdateLayout()
        {
            isFullHardware = Menu_service_fr.full_hardware;
            CreateInfo1();
            CreateInfo2();
            CreateInfo3();
            CreateInfo4();
        }

        #region Info

        /// <summary>
        /// The Lay*info_ll containers are set by the CreateInfo methods and double as a built flag:
        /// the Update methods do nothing while the matching one is null.
        /// </summary>
        LinearLayout Lay1info_ll;
        RelativeLayout infoView1_1;
        RelativeLayout infoView1_2;
        RelativeLayout infoView1_3;
        TextView info1_comp_txt;
        TextView info1_comp_info;
        ImageView info1_comp_iv;
        TextView info1_eeprom_txt;
        TextView info1_eeprom_info;
        ImageView info1_eeprom_iv;
        TextView info1_st_btn_txt;
        TextView info1_st_btn_info;
        ImageView info1_st_btn_iv;

        LinearLayout Lay2info_ll;
        RelativeLayout infoView2_1;
        TextView info2_temp_txt;
        TextView info2_temp_txt_ext;
        TextView info2_temp_info;
        ImageView info2_temp_iv;

        LinearLayout Lay3info_ll;
        RelativeLayout infoView3_1;
        RelativeLayout infoView3_2;
        RelativeLayout infoView3_3;
        TextView info3_flash_txt;
        Switch info3_flash_switch;
        TextView info3_flash_info;
        ImageView info3_flash_iv;
        TextView info3_iso_txt;
        Switch info3_iso_switch;
        TextView info3_iso_info;
        ImageView info3_iso_iv;
        TextView info3_rg_txt;
        Switch info3_rg_switch;
        TextView info3_rg_info;
        ImageView info3_rg_iv;

        LinearLayout Lay4info_ll;
        RelativeLayout infoView4_1;
        TextView info4_type_txt;
        Switch info4_type_switch;
        TextView info4_type_info;
        ImageView info4_type_iv;

        /// <summary>
        /// Shared handler for every red save icon; it asks the owner to save only when
        /// UpdateSaveInfo has made the icon clickable, so a tap on an icon hidden with Invisible
        /// does nothing.
        /// </summary>
        private void SaveIcon_Click(object sender, EventArgs e)
        {
            if (((View)sender).Clickable) parent.SaveEEPROM();
        }

        /// <summary>
        /// Builds the status section: a heading, then three rows for the alarm signal, EEPROM state
        /// and switch state, separated by 2-pixel lines. Values are filled in later by UpdateInfo1.
        /// </summary>
        private void CreateInfo1()
        {
            Lay1info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.infoLayout_ll1_ll);

            if (Lay1info_ll != null)
            {
                // The reused row templates still belong to this container from the previous build,
                // and Android lets a view have only one parent, so they must be removed before
                // AddView below.
                Lay1info_ll.RemoveAllViews();
                while (Lay1info_ll.ChildCount != 0) { }
            }
            else
            {
                return;
            }

            TextView infoViewText_1 = new TextView(activity);
            // Heading fills the container width, with a 5-pixel margin on every side.
            LinearLayout.LayoutParams Parameters_text = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.FillParent, LinearLayout.LayoutParams.WrapContent);
            Parameters_text.SetMargins(5, 5, 5, 5);
            infoViewText_1.LayoutParameters = Parameters_text;
            infoViewText_1.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.fon_status)));
            infoViewText_1.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 2);
            infoViewText_1.Text = Enums.StringNames.service_info1;

            info1_comp_iv = (ImageView)infoView1_1.FindViewById(Resource.Id.service_fr_info_image);
            RelativeLayout.LayoutParams parametersImage = (RelativeLayout.LayoutParams)info1_comp_iv.LayoutParameters;
            // Icon size follows the text size: TextSize times 2.5 is truncated to whole dip, then
            // converted to pixels. Example: TextSize 16 gives 40 dip, which becomes 80 pixels at a
            // density of 2.0.
            parametersImage.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            parametersImage.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            // This single LayoutParams object is also assigned to the EEPROM and switch-state
            // icons below, so all three icons share one size.
            info1_comp_iv.LayoutParameters = parametersImage;
            info1_comp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));// 1 - true

            info1_comp_txt = (TextView)infoView1_1.FindViewById(Resource.Id.service_fr_info_text);
            info1_comp_txt.Text = Enums.StringNames.Alarm_signal;
            info1_comp_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info1_comp_info = (TextView)infoView1_1.FindViewById(Resource.Id.service_fr_info_info);
            info1_comp_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);

            //----------------LINE-------------
            LinearLayout.LayoutParams Parameters_line = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.FillParent, 2);
            Parameters_text.SetMargins(5, 5, 5, 5);
            TextView infoViewLine_1 = new TextView(activity);
            infoViewLine_1.LayoutParameters = Parameters_line;
            infoViewLine_1.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.fon_status)));

            info1_eeprom_iv = (ImageView)infoView1_2.FindViewById(Resource.Id.service_fr_info_image);
            info1_eeprom_iv.LayoutParameters = parametersImage;
            info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));// 1 - true
            info1_eeprom_txt = (TextView)infoView1_2.FindViewById(Resource.Id.service_fr_info_text);
            info1_eeprom_txt.Text = Enums.StringNames.eeprom;
            info1_eeprom_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            // Centres the EEPROM title vertically while its info text is hidden; UpdateInfo1
            // removes this rule once the info text is shown.
            RelativeLayout.LayoutParams parametersTextEEPROM = (RelativeLayout.LayoutParams)infoView1_2.FindViewById(Resource.Id.service_fr_info_text).LayoutParameters;
            parametersTextEEPROM.AddRule(LayoutRules.CenterVertical);
            info1_eeprom_txt.LayoutParameters = parametersTextEEPROM;
            info1_eeprom_info = (TextView)infoView1_2.FindViewById(Resource.Id.service_fr_info_info);
            info1_eeprom_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info1_eeprom_info.Visibility = ViewStates.Gone;


            //----------------LINE-------------
            TextView infoViewLine_2 = new TextView(activity);
            infoViewLine_2.LayoutParameters = Parameters_line;
            infoViewLine_2.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.fon_status)));

            // The switch-state row starts fully hidden; UpdateInfo1 shows it only when StID
            // reports a low nibble of 10 or more in its first byte.
            info1_st_btn_iv = (ImageView)infoView1_3.FindViewById(Resource.Id.service_fr_info_image);
            info1_st_btn_iv.LayoutParameters = parametersImage;
            info1_st_btn_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));// 1 - true
            info1_st_btn_iv.Visibility = ViewStates.Gone;
            info1_st_btn_txt = (TextView)infoView1_3.FindViewById(Resource.Id.service_fr_info_text);
            info1_st_btn_txt.Text = Enums.StringNames.State_full + " " + Enums.StringNames.switches_full;
            info1_st_btn_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info1_st_btn_txt.Visibility = ViewStates.Gone;
            RelativeLayout.LayoutParams parametersST_btn_txt = (RelativeLayout.LayoutParams)infoView1_3.FindViewById(Resource.Id.service_fr_info_text).LayoutParameters;
            parametersST_btn_txt.AddRule(LayoutRules.CenterVertical);
            info1_st_btn_txt.LayoutParameters = parametersST_btn_txt;
            info1_st_btn_info = (TextView)infoView1_3.FindViewById(Resource.Id.service_fr_info_info);
            info1_st_btn_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info1_st_btn_info.Visibility = ViewStates.Gone;

            // Order of AddView calls sets the top-to-bottom order: heading, alarm row, line,
            // EEPROM row, line, switch-state row.
            Lay1info_ll.AddView(infoViewText_1);
            Lay1info_ll.AddView(infoView1_1);
            Lay1info_ll.AddView(infoViewLine_1);
            Lay1info_ll.AddView(infoView1_2);
            Lay1info_ll.AddView(infoViewLine_2);
            Lay1info_ll.AddView(infoView1_3);
        }

        /// <summary>
        /// Builds the temperature section: a heading and one row whose value is shown as bold text
        /// inside the row's image-text view, filled later by UpdateInfo2.
        /// </summary>
        private void CreateInfo2()
        {
            Lay2info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.infoLayout_ll2_ll);

            if (Lay2info_ll != null)
            {
                Lay2info_ll.RemoveAllViews();
                while (Lay2info_ll.ChildCount != 0) { }
            }
            else
            {
                return;
            }

            TextView infoViewText_1 = new TextView(activity);
            LinearLayout.LayoutParams Parameters_text = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.FillParent, LinearLayout.LayoutParams.WrapContent);
            Parameters_text.SetMargins(5, 5, 5, 5);
            infoViewText_1.LayoutParameters = Parameters_text;
            infoViewText_1.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.fon_status)));
            infoViewText_1.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 2);
            infoViewText_1.Text = Enums.StringNames.service_info2;

            info2_temp_iv = (ImageView)infoView2_1.FindViewById(Resource.Id.service_fr_info_image);
            RelativeLayout.LayoutParams parametersImage = (RelativeLayout.LayoutParams)info2_temp_iv.LayoutParameters;
            parametersImage.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            parametersImage.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info2_temp_iv.LayoutParameters = parametersImage;
            info2_temp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));// 1 - true
            // Invisible rather than Gone, so the icon still takes its space and the row layout
            // keeps its shape while the temperature text is shown instead.
            info2_temp_iv.Visibility = ViewStates.Invisible;

            info2_temp_txt = (TextView)infoView2_1.FindViewById(Resource.Id.service_fr_info_text);
            info2_temp_txt.Text = Enums.StringNames.Temperature_full;
            info2_temp_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            RelativeLayout.LayoutParams parametersText = (RelativeLayout.LayoutParams)info2_temp_txt.LayoutParameters;
            parametersText.AddRule(LayoutRules.CenterVertical);
            info2_temp_txt.LayoutParameters = parametersText;
            info2_temp_info = (TextView)infoView2_1.FindViewById(Resource.Id.service_fr_info_info);
            info2_temp_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info2_temp_info.Visibility = ViewStates.Gone;

            info2_temp_txt_ext = (TextView)infoView2_1.FindViewById(Resource.Id.service_fr_info_image_txt);
            info2_temp_txt_ext.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info2_temp_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
            info2_temp_txt_ext.SetBackgroundResource(Resource.Drawable.tab_btn_white);

            Lay2info_ll.AddView(infoViewText_1);
            Lay2info_ll.AddView(infoView2_1);
        }

        /// <summary>
        /// Builds the operating-mode section with three switch rows for flash, ISO and red-green
        /// LED bits of EEPROM byte 4; each row has a red save icon that starts invisible and not
        /// clickable.
        /// </summary>
        private void CreateInfo3()
        {
            Lay3info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.infoLayout_ll3_ll);

            if (Lay3info_ll != null)
            {
                Lay3info_ll.RemoveAllViews();
                while (Lay3info_ll.ChildCount != 0) { }
            }
            else
            {
                return;
            }

            TextView infoViewText_1 = new TextView(activity);
            LinearLayout.LayoutParams Parameters_text = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.FillParent, LinearLayout.LayoutParams.WrapContent);
            Parameters_text.SetMargins(5, 5, 5, 5);
            infoViewText_1.LayoutParameters = Parameters_text;
            infoViewText_1.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.fon_status)));
            infoViewText_1.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 2);
            infoViewText_1.Text = Enums.StringNames.Mode_work;
            //---------------------------------- Flash -------------------------------
            info3_flash_iv = (ImageView)infoView3_1.FindViewById(Resource.Id.service_fr_info_image);
            RelativeLayout.LayoutParams info3_flash_ive_parameters = (RelativeLayout.LayoutParams)info3_flash_iv.LayoutParameters;
            info3_flash_ive_parameters.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info3_flash_ive_parameters.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info3_flash_iv.LayoutParameters = info3_flash_ive_parameters;
            info3_flash_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            // All save icons start invisible and not clickable; UpdateSaveInfo turns one on when
            // its switch differs from the stored EEPROM bit.
            info3_flash_iv.Visibility = ViewStates.Invisible;
            info3_flash_iv.Clickable = false;
            // Removing before adding keeps exactly one subscription, since this method runs on
            // every rebuild against the same reused icon; without it one tap would call SaveEEPROM
            // several times.
            info3_flash_iv.Click -= SaveIcon_Click;
            info3_flash_iv.Click += SaveIcon_Click;

            RelativeLayout.LayoutParams parametersTextFlash = (RelativeLayout.LayoutParams)infoView3_1.FindViewById(Resource.Id.service_fr_info_text).LayoutParameters;
            parametersTextFlash.AddRule(LayoutRules.CenterVertical);
            info3_flash_txt = (TextView)infoView3_1.FindViewById(Resource.Id.service_fr_info_text);
            info3_flash_txt.Text = Enums.StringNames.Flash_in_d;
            info3_flash_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info3_flash_txt.LayoutParameters = parametersTextFlash;
            info3_flash_info = (TextView)infoView3_1.FindViewById(Resource.Id.service_fr_info_info);
            info3_flash_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info3_flash_info.Visibility = ViewStates.Gone;

            info3_flash_switch = (Switch)infoView3_1.FindViewById(Resource.Id.service_fr_info_1_switch);
            info3_flash_switch.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info3_flash_switch.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);

            // Passes the whole row and the hardware flag to the owner, which decides how the row's
            // controls are enabled.
            Menu_service_fr.ElementsEnable(infoView3_1, isFullHardware);
            //----------------LINE-------------
            LinearLayout.LayoutParams Parameters_line2 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.FillParent, 2);
            Parameters_text.SetMargins(5, 5, 5, 5);
            TextView infoViewLine_2 = new TextView(activity);
            infoViewLine_2.LayoutParameters = Parameters_line2;
            infoViewLine_2.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.fon_status)));
            //---------------------------------- ISO -------------------------------
            info3_iso_iv = (ImageView)infoView3_2.FindViewById(Resource.Id.service_fr_info_image);
            // ISO and red-green icons reuse the flash icon's LayoutParams object, so they get the
            // same computed size.
            info3_iso_iv.LayoutParameters = info3_flash_ive_parameters;
            info3_iso_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info3_iso_iv.Visibility = ViewStates.Invisible;
            info3_iso_iv.Clickable = false;
            info3_iso_iv.Click -= SaveIcon_Click;
            info3_iso_iv.Click += SaveIcon_Click;

            RelativeLayout.LayoutParams parametersTextISO = (RelativeLayout.LayoutParams)infoView3_2.FindViewById(Resource.Id.service_fr_info_text).LayoutParameters;
            parametersTextISO.AddRule(LayoutRules.CenterVertical);
            info3_iso_txt = (TextView)infoView3_2.FindViewById(Resource.Id.service_fr_info_text);
            info3_iso_txt.Text = Enums.StringNames.iso0a;
            info3_iso_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info3_iso_txt.LayoutParameters = parametersTextISO;
            info3_iso_info = (TextView)infoView3_2.FindViewById(Resource.Id.service_fr_info_info);
            info3_iso_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info3_iso_info.Visibility = ViewStates.Gone;

            info3_iso_switch = (Switch)infoView3_2.FindViewById(Resource.Id.service_fr_info_1_switch);
            info3_iso_switch.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info3_iso_switch.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);

            Menu_service_fr.ElementsEnable(infoView3_2, isFullHardware);
            //----------------LINE-------------
            TextView infoViewLine_3 = new TextView(activity);
            infoViewLine_3.LayoutParameters = Parameters_line2;
            infoViewLine_3.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.fon_status)));
            //---------------------------------- RedGreen -------------------------------
            info3_rg_iv = (ImageView)infoView3_3.FindViewById(Resource.Id.service_fr_info_image);
            info3_rg_iv.LayoutParameters = info3_flash_ive_parameters;
            info3_rg_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info3_rg_iv.Visibility = ViewStates.Invisible;
            info3_rg_iv.Clickable = false;
            info3_rg_iv.Click -= SaveIcon_Click;
            info3_rg_iv.Click += SaveIcon_Click;

            RelativeLayout.LayoutParams parametersTextRG = (RelativeLayout.LayoutParams)infoView3_3.FindViewById(Resource.Id.service_fr_info_text).LayoutParameters;
            parametersTextRG.AddRule(LayoutRules.CenterVertical);
            info3_rg_txt = (TextView)infoView3_3.FindViewById(Resource.Id.service_fr_info_text);
            info3_rg_txt.Text = Enums.StringNames.rg_led;
            info3_rg_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info3_rg_txt.LayoutParameters = parametersTextRG;
            info3_rg_info = (TextView)infoView3_3.FindViewById(Resource.Id.service_fr_info_info);
            info3_rg_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info3_rg_info.Visibility = ViewStates.Gone;

            info3_rg_switch = (Switch)infoView3_3.FindViewById(Resource.Id.service_fr_info_1_switch);
            info3_rg_switch.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info3_rg_switch.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);

            Menu_service_fr.ElementsEnable(infoView3_3, isFullHardware);

            Lay3info_ll.AddView(infoViewText_1);
            Lay3info_ll.AddView(infoView3_1);
            Lay3info_ll.AddView(infoViewLine_2);
            Lay3info_ll.AddView(infoView3_2);
            Lay3info_ll.AddView(infoViewLine_3);
            Lay3info_ll.AddView(infoView3_3);
        }

        /// <summary>
        /// Builds the contact-type section: a heading and one switch row with a save icon, mapped
        /// to a two-bit field of EEPROM byte 3.
        /// </summary>
        private void CreateInfo4()
        {
            Lay4info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.infoLayout_ll4_ll);

            if (Lay4info_ll != null)
            {
                Lay4info_ll.RemoveAllViews();
                while (Lay4info_ll.ChildCount != 0) { }
            }
            else
            {
                return;
            }

            TextView infoViewText_1 = new TextView(activity);
            LinearLayout.LayoutParams Parameters_text = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.FillParent, LinearLayout.LayoutParams.WrapContent);
            Parameters_text.SetMargins(5, 5, 5, 5);
            infoViewText_1.LayoutParameters = Parameters_text;
            infoViewText_1.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.fon_status)));
            infoViewText_1.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 2);
            infoViewText_1.Text = Enums.StringNames.service_info4;
            //---------------------------------- Type contact -------------------------------
            info4_type_iv = (ImageView)infoView4_1.FindViewById(Resource.Id.service_fr_info_image);
            RelativeLayout.LayoutParams info4_type_ive_parameters = (RelativeLayout.LayoutParams)info4_type_iv.LayoutParameters;
            info4_type_ive_parameters.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info4_type_ive_parameters.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info4_type_iv.LayoutParameters = info4_type_ive_parameters;
            info4_type_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_type_iv.Visibility = ViewStates.Invisible;
            info4_type_iv.Clickable = false;
            info4_type_iv.Click -= SaveIcon_Click;
            info4_type_iv.Click += SaveIcon_Click;

            info4_type_txt = (TextView)infoView4_1.FindViewById(Resource.Id.service_fr_info_text);
            info4_type_txt.Text = Enums.StringNames.Type_contact;
            info4_type_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            RelativeLayout.LayoutParams parametersTextType = (RelativeLayout.LayoutParams)infoView4_1.FindViewById(Resource.Id.service_fr_info_text).LayoutParameters;
            parametersTextType.AddRule(LayoutRules.CenterVertical);
            info4_type_txt.LayoutParameters = parametersTextType;
            info4_type_info = (TextView)infoView4_1.FindViewById(Resource.Id.service_fr_info_info);
            info4_type_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info4_type_info.Visibility = ViewStates.Gone;

            info4_type_switch = (Switch)infoView4_1.FindViewById(Resource.Id.service_fr_info_1_switch);
            // The switch reads NO when checked and NC when unchecked; UpdateInfo4 leaves it
            // unchecked only when the byte-3 field equals 3.
            info4_type_switch.TextOn = Enums.StringNames.NO;
            info4_type_switch.TextOff = Enums.StringNames.NC;
            info4_type_switch.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info4_type_switch.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);

            Menu_service_fr.ElementsEnable(infoView4_1, isFullHardware);

            Lay4info_ll.AddView(infoViewText_1);
            Lay4info_ll.AddView(infoView4_1);
        }
        #endregion

        #region Обработка EEPROM
        /// <summary>
        /// Returns a modified clone of the stored EEPROM, so the stored image stays as received and
        /// UpdateSaveInfo can still compare against it. Returns null when no EEPROM has been
        /// received.
        /// </summary>
        internal byte[] GetNewEEPROM()
        {
            byte[] new_eeprom = (byte[])EEPROM?.Clone();
            if (EEPROM != null)
            {
                //4-й байт
                new_eeprom[4] = 0;
                new_eeprom[4] |= (byte)(info3_flash_switch.Checked ? 0x04 : 0);
                new_eeprom[4] |= (byte)(info3_iso_switch.Checked ? 0x08 : 0);
                new_eeprom[4] |= (byte)(info3_rg_switch.Checked ? 0x10 : 0);
                //3 байт
                if (info4_type_switch.Checked)
                {
                    Enums.Bit_Operations.SetBitVal_OR(ref new_eeprom[3], 2, 2, 5);
                }
                else
                {
                    Enums.Bit_Operations.SetBitVal_OR(ref new_eeprom[3], 3, 2, 5);
                }
            }

            return new_eeprom;
        }
        #endregion

        #region Обновление данных с IXBENEX
        /// <summary>
        /// Entry point for fresh status data: stores it, refreshes the status and temperature
        /// sections and the save icons, and asks the owner for EEPROM if none has arrived yet.
        /// UpdateSaveInfo does nothing on that first call while EEPROM is still null.
        /// </summary>
        public void UpdateStID(byte[] _id)
        {
            StID = _id;
            
            UpdateInfo1();
            UpdateInfo2();

            UpdateSaveInfo();

            if (EEPROM == null)
            {
                parent.UpdateEEPROM();
            }
        }

        /// <summary>
        /// Accepts a new EEPROM image only while the screen window has focus; returns 1 without
        /// storing anything when it does not, and 0 after storing and refreshing the switches of
        /// sections 3 and 4.
        /// </summary>
        public int UpdateEEPROM(byte[] _eeprom)
        {
            if (rootView == null || !rootView.HasWindowFocus || !Lay3info_ll.HasWindowFocus)
            {
                return 1;
            }

            // The array is stored by reference, not copied.
            EEPROM = _eeprom;
            UpdateInfo3();
            UpdateInfo4();
            return 0;
        }

        /// <summary>
        /// Fills the status section from the owner's error flags and from StID; does nothing until
        /// CreateInfo1 has found its container.
        /// </summary>
        public void UpdateInfo1()
        {
            if (Lay1info_ll == null)
            {
                return;
            }

            // devError bit 2 (0x04) marks an EEPROM error; devExtError bit 0 (0x01) selects
            // confirmed versus not confirmed for the alarm row.
            int devError = Menu_service_fr.GetDeviceError();
            int devExtError = Menu_service_fr.GetDeviceExtError(false);
            Menu_service_fr.GetDeviceExtError(true);

            // Example: devExtError 0x02 has bit 0 clear, so the alarm row gets icon 1 and the
            // not-confirmed text; 0x03 gives icon 2 and the confirmed text.
            if ((devExtError & 0x01) == 0)
            {
                info1_comp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                info1_comp_info.Text = Enums.StringNames.Alarm_not_confirmed;
            }
            else
            {
                info1_comp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                info1_comp_info.Text = Enums.StringNames.Alarm_confirmed;
            }

            if ((devError & 0x04) != 0)
            {
                info1_eeprom_info.SetText(Resource.String.Error);
                info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
            }
            else
            {
                info1_eeprom_info.Text = Enums.StringNames.Norma;
                info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
            }
            // The EEPROM info text is shown from the first refresh on, and the vertical-centring
            // rule on its title is removed because the title no longer stands alone in the row.
            info1_eeprom_info.Visibility = ViewStates.Visible;
            RelativeLayout.LayoutParams parametersST_eeprom_txt = (RelativeLayout.LayoutParams)info1_eeprom_txt.LayoutParameters;
            parametersST_eeprom_txt.AddRule(LayoutRules.CenterVertical, 0);
            info1_eeprom_txt.LayoutParameters = parametersST_eeprom_txt;

            // A null StID or one with three or fewer bytes leaves the switch-state row as it was.
            if (StID != null && StID.Length > 2)
            {
                // Example: StID[0] of 0x2B has low nibble 11, so the row is shown; bit 7 of
                // StID[1] then chooses the text, so 0x80 gives the alarm text with icon 2 and 0x00
                // gives the normal text with icon 1.
                if ((StID[0] & 0x0f) >= 10)
                {
                    if (((StID[1] >> 7) & 1) == 0)
                    {
                        info1_st_btn_info.Text = Enums.StringNames.Norma;
                        info1_st_btn_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                    }
                    else
                    {
                        info1_st_btn_info.Text = Enums.StringNames.Alarm;
                        info1_st_btn_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                    }
                    info1_st_btn_iv.Visibility = ViewStates.Visible;
                    info1_st_btn_txt.Visibility = ViewStates.Visible;
                    info1_st_btn_info.Visibility = ViewStates.Visible;

                    RelativeLayout.LayoutParams parametersST_btn_txt = (RelativeLayout.LayoutParams)info1_eeprom_txt.LayoutParameters;
                    parametersST_btn_txt.AddRule(LayoutRules.CenterVertical, 0);
                    info1_st_btn_txt.LayoutParameters = parametersST_btn_txt;
                }
                else
                {
                    // For low nibbles 0 to 9 the whole switch-state row is collapsed with Gone, so
                    // it takes no space.
                    info1_st_btn_iv.Visibility = ViewStates.Gone;
                    info1_st_btn_txt.Visibility = ViewStates.Gone;
                    info1_st_btn_info.Visibility = ViewStates.Gone;
                }
            }            
        }

        /// <summary>
        /// Sets the three mode switches from bits 2, 3 and 4 of EEPROM byte 4; an EEPROM of five
        /// bytes or fewer leaves them untouched. Example: 0x0C turns flash and ISO on and red-green
        /// off.
        /// </summary>
        public void UpdateInfo3()
        {
            if (Lay3info_ll == null || EEPROM == null)
            {
                return;
            }

            if(EEPROM.Length > 4)
            {
                info3_flash_switch.Checked = ((EEPROM[4] & 0x04) == 0) ? false : true;
                info3_iso_switch.Checked = ((EEPROM[4] & 0x08) == 0) ? false : true;
                info3_rg_switch.Checked = ((EEPROM[4] & 0x10) == 0) ? false : true;                
            }            
        }

        /// <summary>
        /// Shows StID[6] as the temperature text, converted through the activity with the Celsius
        /// convert type; needs at least seven bytes, otherwise the previous text stays.
        /// </summary>
        public void UpdateInfo2()
        {
            if (Lay2info_ll == null || StID == null)
            {
                return;
            }

            if (StID.Length > 6)
            {
                info2_temp_txt_ext.TextFormatted=
                    activity.GetConvertValue(StID[6], 0d, false, true, Enums.Convert_Type.CELCIY);
            }            
        }

        /// <summary>
        /// Reads bits 5 and 6 of EEPROM byte 3; the value 3 leaves the switch unchecked and 0, 1 or
        /// 2 check it. Example: 0x60 gives 3, unchecked; 0x40 gives 2, checked.
        /// </summary>
        public void UpdateInfo4()
        {
            if (Lay4info_ll == null || EEPROM == null)
            {
                return;
            }

            if (EEPROM.Length > 3)
            {
                info4_type_switch.Checked = (((EEPROM[3] >> 5) & 0x03) == 0x03) ? false : true;
            }            
        }

        /// <summary>
        /// Shows and enables each save icon exactly when its switch state differs from the stored
        /// EEPROM; within this class it runs only from UpdateStID, so icons follow switch changes
        /// on the next status update.
        /// </summary>
        public void UpdateSaveInfo()
        {
            if (EEPROM == null || Lay3info_ll == null || Lay4info_ll == null)
            {
                return;
            }

            if (EEPROM.Length > 4)
            {
                // A switch matches the EEPROM when Checked equals the bit being set, so Checked
                // equal to bit-is-clear means a difference. Example: byte 4 of 0x04 with flash
                // unchecked gives false equals false, so the flash icon shows.
                info3_flash_iv.Visibility = (info3_flash_switch.Checked == ((EEPROM[4] & 0x04) == 0)) ? ViewStates.Visible : ViewStates.Invisible;
                info3_iso_iv.Visibility = (info3_iso_switch.Checked == ((EEPROM[4] & 0x08) == 0)) ? ViewStates.Visible : ViewStates.Invisible;
                info3_rg_iv.Visibility = (info3_rg_switch.Checked == ((EEPROM[4] & 0x10) == 0)) ? ViewStates.Visible : ViewStates.Invisible;             

                // Clickable follows the same comparison as visibility, so SaveIcon_Click can only
                // start a save from an icon that is showing.
                info3_flash_iv.Clickable = (info3_flash_switch.Checked == ((EEPROM[4] & 0x04) == 0)) ? true : false;
                info3_iso_iv.Clickable = (info3_iso_switch.Checked == ((EEPROM[4] & 0x08) == 0)) ? true : false;
                info3_rg_iv.Clickable = (info3_rg_switch.Checked == ((EEPROM[4] & 0x10) == 0)) ? true : false;

                // Same test for the contact type: UpdateInfo4 sets Checked to field not equal to
                // 3, so Checked equal to field-is-3 means the switch was changed away from the
                // stored value.
                info4_type_iv.Visibility = (info4_type_switch.Checked == ((EEPROM[3] >> 5 & 0x03) == 0x03)) ? ViewStates.Visible : ViewStates.Invisible;                
                info4_type_iv.Clickable = (info4_type_switch.Checked == ((EEPROM[3] >> 5 & 0x03) == 0x03)) ? true : false;
            }            
        }
        #endregion
    }
}
