/*
 * Shows a device's status and editable settings in four panels, and turns the user's edits into an
 * updated settings byte array. The owner, Menu_service_fr, pushes a status array through
 * UpdateStID and a settings array through UpdateEEPROM. The UpdateInfo methods turn their bits,
 * plus error words fetched from Menu_service_fr, into icons, texts and switch states. Row views
 * are inflated once in OnCreateView and re-added by the CreateInfo methods, which UpdateLayout
 * runs on creation and on every rotation; this resets the icons and status texts those methods
 * touch. Three level values are edited through a dialog that SendRequest opens and
 * GetRequestAnswear answers, and are held in the static fields cc, oc and kz, where -1 means no
 * pending change. GetNewEEPROM merges pending levels and switch positions into a copy of the
 * stored array, and UpdateSaveInfo shows a save icon beside each row whose value differs from the
 * stored bytes.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Content.Res;
using Android.Util;
using Enums;
using static IXBENEX.Droid.MainActivity;

namespace IXBENEX.Droid
{
    /// <summary>
    /// Takes the activity and the owning Menu_service_fr through its only constructor, so the owner
    /// creates it in code and passes both.
    /// </summary>
    public class service_bsa_0x00_0x0A : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Static, so it is shared by every instance and each construction overwrites it. It is the
        /// context for the TextViews built in the CreateInfo methods and supplies GetConvertValue
        /// for the level labels.
        /// </summary>
        private static MainActivity activity;
        /// <summary>
        /// Owner that receives save, dialog, alignment and settings-reload calls; only the
        /// constructor sets it.
        /// </summary>
        private Menu_service_fr parent;
        /// <summary>
        /// Inflated page layout; UpdateEEPROM treats a null value, meaning no view has been created
        /// yet, as a reason to reject new settings.
        /// </summary>
        private View rootView;
        private LinearLayout parentView;
        private LinearLayout LayOut_ll1;
        private LinearLayout LayOut_ll2;
        /// <summary>
        /// Status bytes from the last UpdateStID call. UpdateInfo1 reads bit 0 of byte 1, and
        /// UpdateInfo2 reads bits 0 to 3 of byte 3.
        /// </summary>
        private byte[] StID;
        /// <summary>
        /// Stored settings bytes, null until UpdateEEPROM first accepts an array. Bytes 1, 2 and 4
        /// hold the levels edited as kz, oc and cc; byte 3 holds two bits per output (bits 0 to 3
        /// and bits 4 to 7); bit 0 of byte 5 holds the panel 3 switch. GetNewEEPROM copies this
        /// array instead of writing into it.
        /// </summary>
        private byte[] EEPROM;
        /// <summary>
        /// Copy of Menu_service_fr.full_hardware, refreshed in the constructor, in
        /// OnActivityCreated and in UpdateLayout. The CreateInfo methods use it to enable editable
        /// rows and to make the level labels clickable.
        /// </summary>
        private bool isFullHardware;
        private bool eeprom_updates;
        /// <summary>
        /// Panel 1 rows. They are inflated once in OnCreateView and re-added to the panel on every
        /// rebuild instead of being inflated again.
        /// </summary>
        private RelativeLayout infoView1_1;
        private RelativeLayout infoView1_2;

        /// <summary>
        /// Panel 1 container and the parts (icon, label, status line) of the alarm row and the
        /// stored-settings row.
        /// </summary>
        private LinearLayout Lay1info_ll;
        private TextView info1_alarm_txt;
        private TextView info1_alarm_info;
        private ImageView info1_alarm_iv;
        private TextView info1_eeprom_txt;
        private TextView info1_eeprom_info;
        private ImageView info1_eeprom_iv;

        /// <summary>
        /// Panel 2 holds one row per output, each with an icon, a label, a status line and an extra
        /// label that stays invisible.
        /// </summary>
        private LinearLayout Lay2info_ll;
        private RelativeLayout infoView2_1;
        private RelativeLayout infoView2_2;
        private RelativeLayout infoView2_3;
        private RelativeLayout infoView2_4;
        private TextView info2_ch1_txt;
        private TextView info2_ch1_txt_ext;
        private TextView info2_ch1_info;
        private ImageView info2_ch1_iv;
        private TextView info2_ch2_txt;
        private TextView info2_ch2_txt_ext;
        private TextView info2_ch2_info;
        private ImageView info2_ch2_iv;
        private TextView info2_ch3_txt;
        private TextView info2_ch3_txt_ext;
        private TextView info2_ch3_info;
        private ImageView info2_ch3_iv;
        private TextView info2_ch4_txt;
        private TextView info2_ch4_txt_ext;
        private TextView info2_ch4_info;
        private ImageView info2_ch4_iv;

        /// <summary>
        /// Panel 3 holds one switch row whose icon doubles as its save button.
        /// </summary>
        private LinearLayout Lay3info_ll;
        private RelativeLayout infoView3_1;
        private TextView info3_adr_exp_txt;
        private Switch info3_adr_exp_switch;
        private TextView info3_adr_exp_info;
        private ImageView info3_adr_exp_iv;

        /// <summary>
        /// Panel 4 holds four output rows with two switches each, then three level rows whose extra
        /// label shows the value and opens the dialog.
        /// </summary>
        private LinearLayout Lay4info_ll;
        private RelativeLayout infoView4_1;
        private RelativeLayout infoView4_2;
        private RelativeLayout infoView4_3;
        private RelativeLayout infoView4_4;
        private RelativeLayout infoView4_5;
        private RelativeLayout infoView4_6;
        private RelativeLayout infoView4_7;
        private TextView info4_out1_txt;
        private TextView info4_out1_info;
        private ImageView info4_out1_iv;
        private Switch info4_out1_sw1;
        private Switch info4_out1_sw2;
        private TextView info4_out2_txt;
        private TextView info4_out2_info;
        private ImageView info4_out2_iv;
        private Switch info4_out2_sw1;
        private Switch info4_out2_sw2;
        private TextView info4_out3_txt;
        private TextView info4_out3_info;
        private ImageView info4_out3_iv;
        private Switch info4_out3_sw1;
        private Switch info4_out3_sw2;
        private TextView info4_out4_txt;
        private TextView info4_out4_info;
        private ImageView info4_out4_iv;
        private Switch info4_out4_sw1;
        private Switch info4_out4_sw2;
        private TextView info4_cc_txt;
        private TextView info4_cc_txt_ext;
        private TextView info4_cc_info;
        private ImageView info4_cc_iv;
        private TextView info4_oc_txt;
        private TextView info4_oc_txt_ext;
        private TextView info4_oc_info;
        private ImageView info4_oc_iv;
        private TextView info4_kz_txt;
        private TextView info4_kz_txt_ext;
        private TextView info4_kz_info;
        private ImageView info4_kz_iv;

        /// <summary>
        /// Which level dialog is open. SendRequest sets it, and GetRequestAnswear clears it to
        /// Dialog_request.NULL, so an answer that arrives with no dialog open changes no level.
        /// </summary>
        Dialog_request dialog_req;

        /// <summary>
        /// Pending level chosen in the dialog, or -1 when none; it is compared with byte 4 of
        /// EEPROM. All three level fields are static, so instances share them, and ResetSaveData
        /// clears them on every OnActivityCreated.
        /// </summary>
        private static int cc;
        /// <summary>
        /// Pending value for byte 2 of EEPROM, or -1 when unset.
        /// </summary>
        private static int oc;
        /// <summary>
        /// Pending value for byte 1 of EEPROM, or -1 when unset.
        /// </summary>
        private static int kz;

        /// <summary>
        /// Stores the activity in the static field, the owner, and the current hardware flag. No
        /// view work happens here because the views do not exist yet.
        /// </summary>
        public service_bsa_0x00_0x0A(MainActivity _activity, Menu_service_fr _parent)
        {
            activity = _activity;
            parent = _parent;
            isFullHardware = Menu_service_fr.full_hardware;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The fragment manager keeps a retained fragment instance, with fields such as EEPROM
            // and StID, when the activity is recreated for a configuration change.
            RetainInstance = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The page and every row below are inflated with attachToRoot false, so they have no
            // parent until the CreateInfo methods add each row to its panel.
            rootView = inflater.Inflate(Resource.Layout.service_bsa_0x0_0x0A_layout, container, false);

            infoView1_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_infoText_layout, container, false);
            infoView1_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_infoText_layout, container, false);

            infoView2_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_infoText_layout, container, false);
            infoView2_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_infoText_layout, container, false);
            infoView2_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_infoText_layout, container, false);
            infoView2_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_infoText_layout, container, false);

            // The panel 3 row uses the layout that contains a switch.
            infoView3_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_infoText_switch_layout, container, false);

            // The first four panel 4 rows use the two-switch layout; the last three use the plain
            // row layout with an extra label.
            infoView4_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_infoText_radioS_layout, container, false);
            infoView4_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_infoText_radioS_layout, container, false);
            infoView4_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_infoText_radioS_layout, container, false);
            infoView4_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_infoText_radioS_layout, container, false);
            infoView4_5 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_infoText_layout, container, false);
            infoView4_6 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_infoText_layout, container, false);
            infoView4_7 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_infoText_layout, container, false);

            // Wraps the page in a new LinearLayout, which becomes the fragment's view.
            parentView = new LinearLayout(Activity);

            ((ViewGroup)parentView).AddView(rootView);
            return parentView;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            // Panels are built first, then the pending levels are cleared, then CheckRotate sets
            // the orientation. CheckRotate calls UpdateLayout again, so on creation each panel is
            // built twice, the second time after the orientation is set.
            UpdateLayout();
            ResetSaveData();

            isFullHardware = Menu_service_fr.full_hardware;

            CheckRotate();
        }

        /// <summary>
        /// Re-applies the orientation and rebuilds the panels when the activity reports a
        /// configuration change to the fragment.
        /// </summary>
        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            CheckRotate();
        }

        /// <summary>
        /// Picks the orientation of the two top containers from DisplayWidth and DisplayHeight,
        /// which come from the statically imported MainActivity, then rebuilds all panels. Width
        /// greater than height places each container's children side by side; a square or portrait
        /// display stacks them. A container missing from the activity is skipped.
        /// </summary>
        private void CheckRotate()
        {
            LayOut_ll1 = (LinearLayout)Activity.FindViewById(Resource.Id.layout1_ll);
            LayOut_ll2 = (LinearLayout)Activity.FindViewById(Resource.Id.layout2_ll);

            if (DisplayWidth > DisplayHeight)
            {
                if (LayOut_ll1 != null)
                    LayOut_ll1.Orientation = Android.Widget.Orientation.Horizontal;
                if (LayOut_ll2 != null)
                    LayOut_ll2.Orientation = Android.Widget.Orientation.Horizontal;

                // Rebuilding after the orientation change re-adds the rows to containers that may
                // now be laid out differently.
                UpdateLayout();

                return;
            }
            else
            {
                if (LayOut_ll1 != null)
                    LayOut_ll1.Orientation = Android.Widget.Orientation.Vertical;
                if (LayOut_ll2 != null)
                    LayOut_ll2.Orientation = Android.Widget.Orientation.Vertical;

                UpdateLayout();
            }
        }

        /// <summary>
        /// Refreshes the hardware flag, then rebuilds the four panels in display order. Each
        /// CreateInfo method returns early if its container is not in the activity's view tree, and
        /// leaves that panel untouched.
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
        /// Rebuilds panel 1: a title strip, the alarm row, a divider and the stored-settings row.
        /// Containers are found through Activity.FindViewById, so the page must already be in the
        /// activity's hierarchy.
        /// </summary>
        private void CreateInfo1()
        {
            Lay1info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.layout1_2_ll);

            // Detaching everything first is required because the row views are reused, and Android
            // throws when a view that still has a parent is added to another one.
            if (Lay1info_ll != null)
                Lay1info_ll.RemoveAllViews();
            else
                return;

            while (Lay1info_ll.ChildCount != 0) { }

            TextView info_title = new TextView(activity);
            // The title spans the full width with 5-pixel margins; SetMargins takes pixels.
            LinearLayout.LayoutParams tv_params = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            tv_params.SetMargins(5, 5, 5, 5);

            info_title.LayoutParameters = tv_params;
            info_title.SetBackgroundColor(Color.ParseColor(Activity.GetString(Resource.Color.strip)));
            // Text sizes across panels, in dip: titles TextSize - 2, labels TextSize, status lines
            // TextSize - 4.
            info_title.SetTextSize(ComplexUnitType.Dip, (float)(TextSize - 2));
            info_title.Text = StringNames.service_info1;

            info1_alarm_iv = (ImageView)infoView1_1.FindViewById(Resource.Id.status_iv);

            // The first icon's own layout params are resized and then shared by reference with the
            // second icon, so both icons in this panel use one size object.
            RelativeLayout.LayoutParams g_params = (RelativeLayout.LayoutParams)info1_alarm_iv.LayoutParameters;
            // The icon side is TextSize times 2.5, truncated to whole dip, then converted to
            // pixels. With TextSize 15 that gives 37 dip, or 74 px at a density of 2.0.
            g_params.Width = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (int)(TextSize * 2.5), Resources.DisplayMetrics);
            g_params.Height = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (int)(TextSize * 2.5), Resources.DisplayMetrics);
            info1_alarm_iv.LayoutParameters = g_params;
            // GetIconInfo(0) is the starting icon; UpdateInfo1 replaces it with index 1 or 2 once
            // status arrives.
            info1_alarm_iv.SetImageDrawable(my_drawable.GetIconInfo(0));

            info1_alarm_txt = (TextView)infoView1_1.FindViewById(Resource.Id.txt_TV);
            info1_alarm_txt.Text = StringNames.Alarm_signal;
            info1_alarm_txt.SetTextSize(ComplexUnitType.Dip, (float)TextSize);

            info1_alarm_info = (TextView)infoView1_1.FindViewById(Resource.Id.status_TV);
            info1_alarm_info.SetTextSize(ComplexUnitType.Dip, (float)(TextSize - 4));

            // A full-width strip 2 pixels high separates rows and uses the title's colour.
            LinearLayout.LayoutParams divider_params = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
            tv_params.SetMargins(5, 5, 5, 5);

            TextView divider1 = new TextView(activity) { LayoutParameters = divider_params };
            divider1.SetBackgroundColor(Color.ParseColor(Activity.GetString(Resource.Color.strip)));

            info1_eeprom_iv = (ImageView)infoView1_2.FindViewById(Resource.Id.status_iv);
            info1_eeprom_iv.LayoutParameters = g_params;
            info1_eeprom_iv.SetImageDrawable(my_drawable.GetIconInfo(0));

            info1_eeprom_txt = (TextView)infoView1_2.FindViewById(Resource.Id.txt_TV);
            info1_eeprom_txt.Text = StringNames.eeprom;
            info1_eeprom_txt.SetTextSize(ComplexUnitType.Dip, (float)TextSize);

            // The label is centered vertically while its status line is Gone; UpdateInfo1 clears
            // this rule when it shows the status line.
            RelativeLayout.LayoutParams rel_params = (RelativeLayout.LayoutParams)infoView1_2.FindViewById(Resource.Id.txt_TV).LayoutParameters;
            rel_params.AddRule(LayoutRules.CenterVertical);
            info1_eeprom_txt.LayoutParameters = rel_params;

            info1_eeprom_info = (TextView)infoView1_2.FindViewById(Resource.Id.status_TV);
            info1_eeprom_info.SetTextSize(ComplexUnitType.Dip, (float)(TextSize - 4));
            // Stays hidden until UpdateInfo1 fills it and makes it visible.
            info1_eeprom_info.Visibility = ViewStates.Gone;

            // Adding order is display order: title, alarm row, divider, stored-settings row.
            Lay1info_ll.AddView(info_title);
            Lay1info_ll.AddView(infoView1_1);
            Lay1info_ll.AddView(divider1);
            Lay1info_ll.AddView(infoView1_2);
        }

        /// <summary>
        /// Rebuilds panel 2 with one status row per output and a divider between rows. Each row
        /// starts with icon 0, a vertically centered label, a Gone status line and an Invisible
        /// extra label; Invisible keeps the label's space, while Gone does not.
        /// </summary>
        private void CreateInfo2()
        {
            Lay2info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.layout2_2_ll);

            if (Lay2info_ll != null)
                Lay2info_ll.RemoveAllViews();
            else
                return;

            while (Lay2info_ll.ChildCount != 0) { }

            TextView info_title = new TextView(activity);
            LinearLayout.LayoutParams tv_params = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            tv_params.SetMargins(5, 5, 5, 5);

            info_title.LayoutParameters = tv_params;
            info_title.SetBackgroundColor(Color.ParseColor(Activity.GetString(Resource.Color.strip)));
            info_title.SetTextSize(ComplexUnitType.Dip, (float)(TextSize - 2));
            info_title.Text = StringNames.service_info2;

            info2_ch1_iv = (ImageView)infoView2_1.FindViewById(Resource.Id.status_iv);

            // As in panel 1, the first icon's resized params object is reused by the other three
            // icons.
            RelativeLayout.LayoutParams g_params = (RelativeLayout.LayoutParams)info2_ch1_iv.LayoutParameters;
            g_params.Width = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (int)(TextSize * 2.5), Resources.DisplayMetrics);
            g_params.Height = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (int)(TextSize * 2.5), Resources.DisplayMetrics);
            info2_ch1_iv.LayoutParameters = g_params;
            info2_ch1_iv.SetImageDrawable(my_drawable.GetIconInfo(0));

            // The params come from the same txt_TV view that the next lines look up, and stay
            // centered until UpdateInfo2 runs.
            RelativeLayout.LayoutParams rel_params = (RelativeLayout.LayoutParams)infoView2_1.FindViewById(Resource.Id.txt_TV).LayoutParameters;
            rel_params.AddRule(LayoutRules.CenterVertical);

            info2_ch1_txt = (TextView)infoView2_1.FindViewById(Resource.Id.txt_TV);
            info2_ch1_txt.Text = StringNames.Out1_full;
            info2_ch1_txt.SetTextSize(ComplexUnitType.Dip, (float)TextSize);
            info2_ch1_txt.LayoutParameters = rel_params;

            info2_ch1_info = (TextView)infoView2_1.FindViewById(Resource.Id.status_TV);
            info2_ch1_info.SetTextSize(ComplexUnitType.Dip, (float)(TextSize - 4));
            info2_ch1_info.Visibility = ViewStates.Gone;

            info2_ch1_txt_ext = (TextView)infoView2_1.FindViewById(Resource.Id.status_ext_TV);
            info2_ch1_txt_ext.SetTextSize(ComplexUnitType.Dip, (float)TextSize);
            info2_ch1_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info2_ch1_txt_ext.SetBackgroundResource(Resource.Drawable.bg_border_button6);
            info2_ch1_txt_ext.Visibility = ViewStates.Invisible;

            // One params object is shared by all three dividers.
            LinearLayout.LayoutParams divider_params = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
            tv_params.SetMargins(5, 5, 5, 5);

            TextView divider1 = new TextView(activity) { LayoutParameters = divider_params };
            divider1.SetBackgroundColor(Color.ParseColor(Activity.GetString(Resource.Color.strip)));

            info2_ch2_iv = (ImageView)infoView2_2.FindViewById(Resource.Id.status_iv);
            info2_ch2_iv.LayoutParameters = g_params;
            info2_ch2_iv.SetImageDrawable(my_drawable.GetIconInfo(0));

            rel_params = (RelativeLayout.LayoutParams)infoView2_2.FindViewById(Resource.Id.txt_TV).LayoutParameters;
            rel_params.AddRule(LayoutRules.CenterVertical);

            info2_ch2_txt = (TextView)infoView2_2.FindViewById(Resource.Id.txt_TV);
            info2_ch2_txt.Text = StringNames.Out2_full;
            info2_ch2_txt.SetTextSize(ComplexUnitType.Dip, (float)TextSize);
            info2_ch2_txt.LayoutParameters = rel_params;

            info2_ch2_info = (TextView)infoView2_2.FindViewById(Resource.Id.status_TV);
            info2_ch2_info.SetTextSize(ComplexUnitType.Dip, (float)(TextSize - 4));
            info2_ch2_info.Visibility = ViewStates.Gone;

            info2_ch2_txt_ext = (TextView)infoView2_2.FindViewById(Resource.Id.status_ext_TV);
            info2_ch2_txt_ext.SetTextSize(ComplexUnitType.Dip, (float)TextSize);
            info2_ch2_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info2_ch2_txt_ext.SetBackgroundResource(Resource.Drawable.bg_border_button6);
            info2_ch2_txt_ext.Visibility = ViewStates.Invisible;

            TextView divider2 = new TextView(activity) { LayoutParameters = divider_params };
            divider2.SetBackgroundColor(Color.ParseColor(Activity.GetString(Resource.Color.strip)));

            info2_ch3_iv = (ImageView)infoView2_3.FindViewById(Resource.Id.status_iv);
            info2_ch3_iv.LayoutParameters = g_params;
            info2_ch3_iv.SetImageDrawable(my_drawable.GetIconInfo(0));

            rel_params = (RelativeLayout.LayoutParams)infoView2_3.FindViewById(Resource.Id.txt_TV).LayoutParameters;
            rel_params.AddRule(LayoutRules.CenterVertical);

            info2_ch3_txt = (TextView)infoView2_3.FindViewById(Resource.Id.txt_TV);
            info2_ch3_txt.Text = StringNames.Out3_full;
            info2_ch3_txt.SetTextSize(ComplexUnitType.Dip, (float)TextSize);
            info2_ch3_txt.LayoutParameters = rel_params;

            info2_ch3_info = (TextView)infoView2_3.FindViewById(Resource.Id.status_TV);
            info2_ch3_info.SetTextSize(ComplexUnitType.Dip, (float)(TextSize - 4));
            info2_ch3_info.Visibility = ViewStates.Gone;

            info2_ch3_txt_ext = (TextView)infoView2_3.FindViewById(Resource.Id.status_ext_TV);
            info2_ch3_txt_ext.SetTextSize(ComplexUnitType.Dip, (float)TextSize);
            info2_ch3_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info2_ch3_txt_ext.SetBackgroundResource(Resource.Drawable.bg_border_button6);
            info2_ch3_txt_ext.Visibility = ViewStates.Invisible;

            TextView divider3 = new TextView(activity) { LayoutParameters = divider_params };
            divider3.SetBackgroundColor(Color.ParseColor(Activity.GetString(Resource.Color.strip)));

            info2_ch4_iv = (ImageView)infoView2_4.FindViewById(Resource.Id.status_iv);
            info2_ch4_iv.LayoutParameters = g_params;
            info2_ch4_iv.SetImageDrawable(my_drawable.GetIconInfo(0));

            rel_params = (RelativeLayout.LayoutParams)infoView2_4.FindViewById(Resource.Id.txt_TV).LayoutParameters;
            rel_params.AddRule(LayoutRules.CenterVertical);

            info2_ch4_txt = (TextView)infoView2_4.FindViewById(Resource.Id.txt_TV);
            info2_ch4_txt.Text = StringNames.Out4_full;
            info2_ch4_txt.SetTextSize(ComplexUnitType.Dip, (float)TextSize);
            info2_ch4_txt.LayoutParameters = rel_params;

            info2_ch4_info = (TextView)infoView2_4.FindViewById(Resource.Id.status_TV);
            info2_ch4_info.SetTextSize(ComplexUnitType.Dip, (float)(TextSize - 4));
            info2_ch4_info.Visibility = ViewStates.Gone;

            info2_ch4_txt_ext = (TextView)infoView2_4.FindViewById(Resource.Id.status_ext_TV);
            info2_ch4_txt_ext.SetTextSize(ComplexUnitType.Dip, (float)TextSize);
            info2_ch4_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info2_ch4_txt_ext.SetBackgroundResource(Resource.Drawable.bg_border_button6);
            info2_ch4_txt_ext.Visibility = ViewStates.Invisible;

            // Rows alternate with dividers: title, row 1, divider, row 2, divider, row 3, divider,
            // row 4.
            Lay2info_ll.AddView(info_title);
            Lay2info_ll.AddView(infoView2_1);
            Lay2info_ll.AddView(divider1);
            Lay2info_ll.AddView(infoView2_2);
            Lay2info_ll.AddView(divider2);
            Lay2info_ll.AddView(infoView2_3);
            Lay2info_ll.AddView(divider3);
            Lay2info_ll.AddView(infoView2_4);

        }

        /// <summary>
        /// Rebuilds panel 3: a title and a single switch row. The row's icon is a red save button
        /// that stays invisible until UpdateSaveInfo finds that the switch differs from bit 0 of
        /// EEPROM byte 5.
        /// </summary>
        private void CreateInfo3()
        {
            Lay3info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.layout3_2_ll);

            if (Lay3info_ll != null)
                Lay3info_ll.RemoveAllViews();
            else
                return;

            while (Lay3info_ll.ChildCount != 0) { }

            TextView info_title = new TextView(activity);
            LinearLayout.LayoutParams tv_params = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            tv_params.SetMargins(5, 5, 5, 5);

            info_title.LayoutParameters = tv_params;
            info_title.SetBackgroundColor(Color.ParseColor(Activity.GetString(Resource.Color.strip)));
            info_title.SetTextSize(ComplexUnitType.Dip, (float)(TextSize - 2));
            info_title.Text = StringNames.Mode_work;

            info3_adr_exp_iv = (ImageView)infoView3_1.FindViewById(Resource.Id.status_iv);

            RelativeLayout.LayoutParams g_params = (RelativeLayout.LayoutParams)info3_adr_exp_iv.LayoutParameters;
            g_params.Width = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (int)(TextSize * 2.5), Resources.DisplayMetrics);
            g_params.Height = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (int)(TextSize * 2.5), Resources.DisplayMetrics);
            info3_adr_exp_iv.LayoutParameters = g_params;
            info3_adr_exp_iv.SetImageDrawable(my_drawable.GetSaveRed());
            // Removing the handler before adding it keeps exactly one subscription, because this
            // same ImageView is reconfigured on every rebuild.
            info3_adr_exp_iv.Click -= SaveEEPROM_Click;
            info3_adr_exp_iv.Click += SaveEEPROM_Click;
            info3_adr_exp_iv.Visibility = ViewStates.Invisible;

            RelativeLayout.LayoutParams rel_params = (RelativeLayout.LayoutParams)infoView3_1.FindViewById(Resource.Id.txt_TV).LayoutParameters;
            rel_params.AddRule(LayoutRules.CenterVertical);

            info3_adr_exp_txt = (TextView)infoView3_1.FindViewById(Resource.Id.txt_TV);
            info3_adr_exp_txt.Text = StringNames.Adr_exp;
            info3_adr_exp_txt.SetTextSize(ComplexUnitType.Dip, (float)TextSize);
            info3_adr_exp_txt.LayoutParameters = rel_params;

            info3_adr_exp_info = (TextView)infoView3_1.FindViewById(Resource.Id.status_TV);
            info3_adr_exp_info.SetTextSize(ComplexUnitType.Dip, (float)(TextSize - 4));
            info3_adr_exp_info.Visibility = ViewStates.Gone;

            // The switch's checked state is not set here. UpdateInfo3 sets it from EEPROM, so the
            // switch keeps its previous state across rebuilds.
            info3_adr_exp_switch = (Switch)infoView3_1.FindViewById(Resource.Id.bt_r1);
            info3_adr_exp_switch.SetTextSize(ComplexUnitType.Dip, (float)TextSize);
            info3_adr_exp_switch.SetTypeface(null, TypefaceStyle.Bold);

            // Hands the row and the hardware flag to the owner's helper, which decides whether the
            // row's controls are enabled.
            Menu_service_fr.ElementsEnable(infoView3_1, isFullHardware);

            Lay3info_ll.AddView(info_title);
            Lay3info_ll.AddView(infoView3_1);
        }

        /// <summary>
        /// Rebuilds panel 4 with seven rows separated by dividers: four output rows with two
        /// switches each, then three level rows. Every row's icon is a hidden save button wired to
        /// SaveEEPROM_Click, and each level row's extra label is wired to its own dialog handler.
        /// </summary>
        private void CreateInfo4()
        {
            // Panel 4's container is the layout3_3_ll id.
            Lay4info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.layout3_3_ll);

            if (Lay4info_ll != null)
                Lay4info_ll.RemoveAllViews();
            else
                return;

            while (Lay4info_ll.ChildCount != 0) { }

            TextView info_title = new TextView(activity);
            LinearLayout.LayoutParams tv_params = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            tv_params.SetMargins(5, 5, 5, 5);

            info_title.LayoutParameters = tv_params;
            info_title.SetBackgroundColor(Color.ParseColor(Activity.GetString(Resource.Color.strip)));
            info_title.SetTextSize(ComplexUnitType.Dip, (float)(TextSize - 2));
            info_title.Text = StringNames.service_info4;

            info4_out1_iv = (ImageView)infoView4_1.FindViewById(Resource.Id.status_iv);

            RelativeLayout.LayoutParams g_params = (RelativeLayout.LayoutParams)info4_out1_iv.LayoutParameters;
            g_params.Width = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (int)(TextSize * 2.5), Resources.DisplayMetrics);
            g_params.Height = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (int)(TextSize * 2.5), Resources.DisplayMetrics);
            info4_out1_iv.LayoutParameters = g_params;
            info4_out1_iv.SetImageDrawable(my_drawable.GetSaveRed());
            info4_out1_iv.Click -= SaveEEPROM_Click;
            info4_out1_iv.Click += SaveEEPROM_Click;
            info4_out1_iv.Visibility = ViewStates.Invisible;

            RelativeLayout.LayoutParams rel_params = (RelativeLayout.LayoutParams)infoView4_1.FindViewById(Resource.Id.txt_TV).LayoutParameters;
            rel_params.AddRule(LayoutRules.CenterVertical);

            info4_out1_txt = (TextView)infoView4_1.FindViewById(Resource.Id.txt_TV);
            info4_out1_txt.Text = StringNames.Out1_full;
            info4_out1_txt.SetTextSize(ComplexUnitType.Dip, (float)TextSize);
            info4_out1_txt.LayoutParameters = rel_params;

            info4_out1_info = (TextView)infoView4_1.FindViewById(Resource.Id.status_TV);
            info4_out1_info.SetTextSize(ComplexUnitType.Dip, (float)(TextSize - 4));
            info4_out1_info.Visibility = ViewStates.Gone;

            // sw1 is stored inverted in bits 0 to 3 of EEPROM byte 3, and sw2 directly in bits 4
            // to 7; UpdateInfo4 and GetNewEEPROM both rely on this mapping.
            info4_out1_sw1 = (Switch)infoView4_1.FindViewById(Resource.Id.bt_r1);
            info4_out1_sw1.SetTextSize(ComplexUnitType.Dip, (float)TextSize);
            info4_out1_sw1.SetTypeface(null, TypefaceStyle.Bold);
            info4_out1_sw2 = (Switch)infoView4_1.FindViewById(Resource.Id.bt_r2);
            info4_out1_sw2.SetTextSize(ComplexUnitType.Dip, (float)TextSize);
            info4_out1_sw2.SetTypeface(null, TypefaceStyle.Bold);
            Menu_service_fr.ElementsEnable(infoView4_1, isFullHardware);

            LinearLayout.LayoutParams divider_params = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
            tv_params.SetMargins(5, 5, 5, 5);

            TextView divider1 = new TextView(activity) { LayoutParameters = divider_params };
            divider1.SetBackgroundColor(Color.ParseColor(Activity.GetString(Resource.Color.strip)));

            info4_out2_iv = (ImageView)infoView4_2.FindViewById(Resource.Id.status_iv);
            info4_out2_iv.LayoutParameters = g_params;
            info4_out2_iv.SetImageDrawable(my_drawable.GetSaveRed());
            info4_out2_iv.Click -= SaveEEPROM_Click;
            info4_out2_iv.Click += SaveEEPROM_Click;
            info4_out2_iv.Visibility = ViewStates.Invisible;

            rel_params = (RelativeLayout.LayoutParams)infoView4_2.FindViewById(Resource.Id.txt_TV).LayoutParameters;
            rel_params.AddRule(LayoutRules.CenterVertical);

            info4_out2_txt = (TextView)infoView4_2.FindViewById(Resource.Id.txt_TV);
            info4_out2_txt.Text = StringNames.Out2_full;
            info4_out2_txt.SetTextSize(ComplexUnitType.Dip, (float)TextSize);
            info4_out2_txt.LayoutParameters = rel_params;

            info4_out2_info = (TextView)infoView4_2.FindViewById(Resource.Id.status_TV);
            info4_out2_info.SetTextSize(ComplexUnitType.Dip, (float)(TextSize - 4));
            info4_out2_info.Visibility = ViewStates.Gone;

            info4_out2_sw1 = (Switch)infoView4_2.FindViewById(Resource.Id.bt_r1);
            info4_out2_sw1.SetTextSize(ComplexUnitType.Dip, (float)TextSize);
            info4_out2_sw1.SetTypeface(null, TypefaceStyle.Bold);
            info4_out2_sw2 = (Switch)infoView4_2.FindViewById(Resource.Id.bt_r2);
            info4_out2_sw2.SetTextSize(ComplexUnitType.Dip, (float)TextSize);
            info4_out2_sw2.SetTypeface(null, TypefaceStyle.Bold);
            Menu_service_fr.ElementsEnable(infoView4_2, isFullHardware);

            TextView divider2 = new TextView(activity) { LayoutParameters = divider_params };
            divider2.SetBackgroundColor(Color.ParseColor(Activity.GetString(Resource.Color.strip)));

            info4_out3_iv = (ImageView)infoView4_3.FindViewById(Resource.Id.status_iv);
            info4_out3_iv.LayoutParameters = g_params;
            info4_out3_iv.SetImageDrawable(my_drawable.GetSaveRed());
            info4_out3_iv.Click -= SaveEEPROM_Click;
            info4_out3_iv.Click += SaveEEPROM_Click;
            info4_out3_iv.Visibility = ViewStates.Invisible;

            rel_params = (RelativeLayout.LayoutParams)infoView4_3.FindViewById(Resource.Id.txt_TV).LayoutParameters;
            rel_params.AddRule(LayoutRules.CenterVertical);

            info4_out3_txt = (TextView)infoView4_3.FindViewById(Resource.Id.txt_TV);
            info4_out3_txt.Text = StringNames.Out3_full;
            info4_out3_txt.SetTextSize(ComplexUnitType.Dip, (float)TextSize);
            info4_out3_txt.LayoutParameters = rel_params;

            info4_out3_info = (TextView)infoView4_3.FindViewById(Resource.Id.status_TV);
            info4_out3_info.SetTextSize(ComplexUnitType.Dip, (float)(TextSize - 4));
            info4_out3_info.Visibility = ViewStates.Gone;

            info4_out3_sw1 = (Switch)infoView4_3.FindViewById(Resource.Id.bt_r1);
            info4_out3_sw1.SetTextSize(ComplexUnitType.Dip, (float)TextSize);
            info4_out3_sw1.SetTypeface(null, TypefaceStyle.Bold);
            info4_out3_sw2 = (Switch)infoView4_3.FindViewById(Resource.Id.bt_r2);
            info4_out3_sw2.SetTextSize(ComplexUnitType.Dip, (float)TextSize);
            info4_out3_sw2.SetTypeface(null, TypefaceStyle.Bold);
            Menu_service_fr.ElementsEnable(infoView4_3, isFullHardware);

            TextView divider3 = new TextView(activity) { LayoutParameters = divider_params };
            divider3.SetBackgroundColor(Color.ParseColor(Activity.GetString(Resource.Color.strip)));

            info4_out4_iv = (ImageView)infoView4_4.FindViewById(Resource.Id.status_iv);
            info4_out4_iv.LayoutParameters = g_params;
            info4_out4_iv.SetImageDrawable(my_drawable.GetSaveRed());
            info4_out4_iv.Click -= SaveEEPROM_Click;
            info4_out4_iv.Click += SaveEEPROM_Click;
            info4_out4_iv.Visibility = ViewStates.Invisible;

            rel_params = (RelativeLayout.LayoutParams)infoView4_4.FindViewById(Resource.Id.txt_TV).LayoutParameters;
            rel_params.AddRule(LayoutRules.CenterVertical);

            info4_out4_txt = (TextView)infoView4_4.FindViewById(Resource.Id.txt_TV);
            info4_out4_txt.Text = StringNames.Out4_full;
            info4_out4_txt.SetTextSize(ComplexUnitType.Dip, (float)TextSize);
            info4_out4_txt.LayoutParameters = rel_params;

            info4_out4_info = (TextView)infoView4_4.FindViewById(Resource.Id.status_TV);
            info4_out4_info.SetTextSize(ComplexUnitType.Dip, (float)(TextSize - 4));
            info4_out4_info.Visibility = ViewStates.Gone;

            info4_out4_sw1 = (Switch)infoView4_4.FindViewById(Resource.Id.bt_r1);
            info4_out4_sw1.SetTextSize(ComplexUnitType.Dip, (float)TextSize);
            info4_out4_sw1.SetTypeface(null, TypefaceStyle.Bold);
            info4_out4_sw2 = (Switch)infoView4_4.FindViewById(Resource.Id.bt_r2);
            info4_out4_sw2.SetTextSize(ComplexUnitType.Dip, (float)TextSize);
            info4_out4_sw2.SetTypeface(null, TypefaceStyle.Bold);
            Menu_service_fr.ElementsEnable(infoView4_4, isFullHardware);

            TextView divider4 = new TextView(activity) { LayoutParameters = divider_params };
            divider4.SetBackgroundColor(Color.ParseColor(Activity.GetString(Resource.Color.strip)));

            info4_cc_iv = (ImageView)infoView4_5.FindViewById(Resource.Id.status_iv);
            info4_cc_iv.LayoutParameters = g_params;
            info4_cc_iv.SetImageDrawable(my_drawable.GetSaveRed());
            info4_cc_iv.Click -= SaveEEPROM_Click;
            info4_cc_iv.Click += SaveEEPROM_Click;
            info4_cc_iv.Visibility = ViewStates.Invisible;

            rel_params = (RelativeLayout.LayoutParams)infoView4_5.FindViewById(Resource.Id.txt_TV).LayoutParameters;
            rel_params.AddRule(LayoutRules.CenterVertical);

            info4_cc_txt = (TextView)infoView4_5.FindViewById(Resource.Id.txt_TV);
            info4_cc_txt.Text = StringNames.Lvl_cc;
            info4_cc_txt.SetTextSize(ComplexUnitType.Dip, (float)TextSize);
            info4_cc_txt.LayoutParameters = rel_params;

            info4_cc_info = (TextView)infoView4_5.FindViewById(Resource.Id.status_TV);
            info4_cc_info.SetTextSize(ComplexUnitType.Dip, (float)(TextSize - 4));
            info4_cc_info.Visibility = ViewStates.Gone;

            // The extra label shows the level value that UpdateInfo4 sets, and acts as the button
            // that opens the dialog; it takes clicks only when the hardware flag is set.
            info4_cc_txt_ext = (TextView)infoView4_5.FindViewById(Resource.Id.status_ext_TV);
            info4_cc_txt_ext.SetTextSize(ComplexUnitType.Dip, (float)TextSize);
            info4_cc_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_cc_txt_ext.SetBackgroundResource(Resource.Drawable.bg_border_button3);
            info4_cc_txt_ext.Clickable = isFullHardware;
            // Uses the same single-subscription pattern as the save icons.
            info4_cc_txt_ext.Click -= Cc_Click;
            info4_cc_txt_ext.Click += Cc_Click;

            Menu_service_fr.ElementsEnable(infoView4_5, isFullHardware);

            TextView divider5 = new TextView(activity) { LayoutParameters = divider_params };
            divider5.SetBackgroundColor(Color.ParseColor(Activity.GetString(Resource.Color.strip)));

            info4_oc_iv = (ImageView)infoView4_6.FindViewById(Resource.Id.status_iv);
            info4_oc_iv.LayoutParameters = g_params;
            info4_oc_iv.SetImageDrawable(my_drawable.GetSaveRed());
            info4_oc_iv.Click -= SaveEEPROM_Click;
            info4_oc_iv.Click += SaveEEPROM_Click;
            info4_oc_iv.Visibility = ViewStates.Invisible;

            rel_params = (RelativeLayout.LayoutParams)infoView4_6.FindViewById(Resource.Id.txt_TV).LayoutParameters;
            rel_params.AddRule(LayoutRules.CenterVertical);

            info4_oc_txt = (TextView)infoView4_6.FindViewById(Resource.Id.txt_TV);
            info4_oc_txt.Text = StringNames.Lvl_oc;
            info4_oc_txt.SetTextSize(ComplexUnitType.Dip, (float)TextSize);
            info4_oc_txt.LayoutParameters = rel_params;

            info4_oc_info = (TextView)infoView4_6.FindViewById(Resource.Id.status_TV);
            info4_oc_info.SetTextSize(ComplexUnitType.Dip, (float)(TextSize - 4));
            info4_oc_info.Visibility = ViewStates.Gone;

            info4_oc_txt_ext = (TextView)infoView4_6.FindViewById(Resource.Id.status_ext_TV);
            info4_oc_txt_ext.SetTextSize(ComplexUnitType.Dip, (float)TextSize);
            info4_oc_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_oc_txt_ext.SetBackgroundResource(Resource.Drawable.bg_border_button3);
            info4_oc_txt_ext.Clickable = isFullHardware;
            info4_oc_txt_ext.Click -= Oc_Click;
            info4_oc_txt_ext.Click += Oc_Click;

            Menu_service_fr.ElementsEnable(infoView4_6, isFullHardware);

            TextView divider6 = new TextView(activity) { LayoutParameters = divider_params };
            divider6.SetBackgroundColor(Color.ParseColor(Activity.GetString(Resource.Color.strip)));

            info4_kz_iv = (ImageView)infoView4_7.FindViewById(Resource.Id.status_iv);
            info4_kz_iv.LayoutParameters = g_params;
            info4_kz_iv.SetImageDrawable(my_drawable.GetSaveRed());
            info4_kz_iv.Click -= SaveEEPROM_Click;
            info4_kz_iv.Click += SaveEEPROM_Click;
            info4_kz_iv.Visibility = ViewStates.Invisible;

            rel_params = (RelativeLayout.LayoutParams)infoView4_7.FindViewById(Resource.Id.txt_TV).LayoutParameters;
            rel_params.AddRule(LayoutRules.CenterVertical);

            info4_kz_txt = (TextView)infoView4_7.FindViewById(Resource.Id.txt_TV);
            info4_kz_txt.Text = StringNames.Lvl_kz;
            info4_kz_txt.SetTextSize(ComplexUnitType.Dip, (float)TextSize);
            info4_kz_txt.LayoutParameters = rel_params;

            info4_kz_info = (TextView)infoView4_7.FindViewById(Resource.Id.status_TV);
            info4_kz_info.SetTextSize(ComplexUnitType.Dip, (float)(TextSize - 4));
            info4_kz_info.Visibility = ViewStates.Gone;

            info4_kz_txt_ext = (TextView)infoView4_7.FindViewById(Resource.Id.status_ext_TV);
            info4_kz_txt_ext.SetTextSize(ComplexUnitType.Dip, (float)TextSize);
            info4_kz_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_kz_txt_ext.SetBackgroundResource(Resource.Drawable.bg_border_button3);
            info4_kz_txt_ext.Clickable = isFullHardware;
            info4_kz_txt_ext.Click -= Kz_Click;
            info4_kz_txt_ext.Click += Kz_Click;

            Menu_service_fr.ElementsEnable(infoView4_7, isFullHardware);

            // Display order: title, output rows 1 to 4, then the levels read from bytes 4, 2 and 1
            // of EEPROM, with a divider between each pair of rows.
            Lay4info_ll.AddView(info_title);
            Lay4info_ll.AddView(infoView4_1);
            Lay4info_ll.AddView(divider1);
            Lay4info_ll.AddView(infoView4_2);
            Lay4info_ll.AddView(divider2);
            Lay4info_ll.AddView(infoView4_3);
            Lay4info_ll.AddView(divider3);
            Lay4info_ll.AddView(infoView4_4);
            Lay4info_ll.AddView(divider4);
            Lay4info_ll.AddView(infoView4_5);
            Lay4info_ll.AddView(divider5);
            Lay4info_ll.AddView(infoView4_6);
            Lay4info_ll.AddView(divider6);
            Lay4info_ll.AddView(infoView4_7);
        }

        /// <summary>
        /// Marks all three levels as having no pending value. -1 lies outside the 0 to 27 range the
        /// dialog offers, so it cannot be mistaken for a choice.
        /// </summary>
        private void ResetSaveData()
        {
            cc = -1;
            oc = -1;
            kz = -1;
        }

        /// <summary>
        /// Shared by every save icon: whichever row is tapped, the owner saves the whole settings
        /// array.
        /// </summary>
        private void SaveEEPROM_Click(object sender, System.EventArgs e) { parent.SaveEEPROM(); }

        /// <summary>
        /// Each level label maps to one Dialog_request value, and SendRequest turns that value into
        /// the matching EEPROM byte.
        /// </summary>
        private void Cc_Click(object sender, System.EventArgs e) { SendRequest(Dialog_request.BKA_CC); }

        private void Oc_Click(object sender, System.EventArgs e) { SendRequest(Dialog_request.BKA_OC); }

        private void Kz_Click(object sender, System.EventArgs e) { SendRequest(Dialog_request.BKA_KZ); }

        /// <summary>
        /// Opens the owner's value dialog for one level, and does nothing until EEPROM has arrived
        /// because the dialog's stored value comes from it. The request is stored first so
        /// GetRequestAnswear knows which field the answer belongs to. cc uses byte 4, oc byte 2 and
        /// kz byte 1, the same indices GetNewEEPROM and UpdateInfo4 use, so all three must change
        /// together.
        /// </summary>
        private void SendRequest(Dialog_request request)
        {
            if (EEPROM == null)
                return;

            dialog_req = request;

            switch(dialog_req) 
            {
                default:
                    return;
                case Dialog_request.BKA_CC:
                    // Passes the title, 0 and 27 (the same range named by
                    // Convert_Type.RANGE_0_27), null, the stored byte, the pending value (-1 when
                    // none) and the conversion type.
                    parent.StartDialog(StringNames.Lvl_cc, 0, 27, null, EEPROM[4], cc, Convert_Type.RANGE_0_27);
                    break;
                case Dialog_request.BKA_OC:
                    parent.StartDialog(StringNames.Lvl_oc, 0, 27, null, EEPROM[2], oc, Convert_Type.RANGE_0_27);
                    break;
                case Dialog_request.BKA_KZ:
                    parent.StartDialog(StringNames.Lvl_kz, 0, 27, null, EEPROM[1], kz, Convert_Type.RANGE_0_27);
                    break;
            }
        }

        /// <summary>
        /// Called with the value the user picked. It stores the value in the level matching the
        /// open request, clears the request, and refreshes panel 4. When no request is open (NULL),
        /// no case matches and only the refresh happens.
        /// </summary>
        public void GetRequestAnswear(int data)
        {
            switch (dialog_req)
            {
                case Dialog_request.BKA_CC:
                    cc = data;
                    break;
                case Dialog_request.BKA_OC:
                    oc = data;
                    break;
                case Dialog_request.BKA_KZ:
                    kz = data;
                    break;
            }

            dialog_req = Dialog_request.NULL;

            // UpdateInfo4 also sets every switch from EEPROM, so switch positions that have not
            // been saved are replaced by the stored bits when a level is answered.
            UpdateInfo4();
        }

        /// <summary>
        /// Builds the array to save: a copy of EEPROM with pending levels and the current switch
        /// positions merged in. It returns null when EEPROM is null. It writes bytes 1 to 5, so it
        /// needs an array of at least six bytes, and it leaves byte 0 and any bytes after byte 5 as
        /// stored.
        /// </summary>
        internal byte[] GetNewEEPROM()
        {
            // Clone yields a separate array, so the writes below leave EEPROM unchanged; the save
            // icons keep comparing against the old bytes until the owner supplies a new array.
            byte[] new_eeprom = (byte[])EEPROM?.Clone();
            byte[] old_eeprom = EEPROM;

            if (EEPROM != null)
            {
                // Uses the pending value if one was chosen, otherwise the stored byte. Values come
                // from a 0 to 27 dialog, so the cast to byte keeps them exact.
                new_eeprom[1] = (kz != -1) ? (byte)kz : old_eeprom[1];
                new_eeprom[2] = (oc != -1) ? (byte)oc : old_eeprom[2];
                // sw1 switches are passed inverted for bits 0 to 3, and sw2 switches as they are
                // for bits 4 to 7, mirroring how UpdateInfo4 reads the byte: a checked sw1 goes
                // with a 0 bit and a checked sw2 with a 1 bit. With every switch checked,
                // UpdateInfo4 reads 0xF0 back as the same positions.
                Bit_Operations.SetBit_State(ref new_eeprom[3], 0, !info4_out1_sw1.Checked);
                Bit_Operations.SetBit_State(ref new_eeprom[3], 1, !info4_out2_sw1.Checked);
                Bit_Operations.SetBit_State(ref new_eeprom[3], 2, !info4_out3_sw1.Checked);
                Bit_Operations.SetBit_State(ref new_eeprom[3], 3, !info4_out4_sw1.Checked);
                Bit_Operations.SetBit_State(ref new_eeprom[3], 4, info4_out1_sw2.Checked);
                Bit_Operations.SetBit_State(ref new_eeprom[3], 5, info4_out2_sw2.Checked);
                Bit_Operations.SetBit_State(ref new_eeprom[3], 6, info4_out3_sw2.Checked);
                Bit_Operations.SetBit_State(ref new_eeprom[3], 7, info4_out4_sw2.Checked);
                new_eeprom[4] = (cc != -1) ? (byte)cc : old_eeprom[4];
                // Only bit 0 of byte 5 is taken from the panel 3 switch; the byte's other bits
                // stay as cloned.
                Bit_Operations.SetBit_State(ref new_eeprom[5], 0, info3_adr_exp_switch.Checked);
            }

            return new_eeprom;
        }

        /// <summary>
        /// Takes a new status array and refreshes panels 1 and 2 and the save icons. A status
        /// update that finds no settings array asks the owner to load one, so the arrival of status
        /// drives the first settings request.
        /// </summary>
        public void UpdateStID(byte[] _id)
        {
            StID = _id;

            // UpdateInfo1 indexes this array without a null check, so _id must hold at least two
            // bytes whenever panel 1 exists.
            UpdateInfo1();

            UpdateInfo2();

            UpdateSaveInfo();

            if (EEPROM == null)
                parent.UpdateEEPROM();
        }

        /// <summary>
        /// Accepts a settings array only when the page exists and both the page and panel 3's
        /// container have window focus. Otherwise it returns 1 and keeps the old array; on success
        /// it returns 0 after storing the array and refreshing panels 3 and 4.
        /// </summary>
        public int UpdateEEPROM(byte[] _eeprom)
        {
            if (rootView == null || !rootView.HasWindowFocus || !Lay3info_ll.HasWindowFocus)
                return 1;

            EEPROM = _eeprom;

            UpdateInfo3();

            // Panel 2 and the save icons are not refreshed here; they pick up the new array on the
            // next UpdateStID.
            UpdateInfo4();
            
            return 0;
        }

        /// <summary>
        /// Sets the alarm row from status byte 1 and the stored-settings row from the owner's
        /// device error word, then shows the stored-settings row's status line.
        /// </summary>
        public void UpdateInfo1()
        {
            if (Lay1info_ll == null)
                return;

            int _eeprom = Menu_service_fr.GetDeviceError();
            int _dev_err = Menu_service_fr.GetDeviceExtError(false);
            int _dev_err2 = Menu_service_fr.GetDeviceExtError(true);
            int _dev_state = (int)Menu_service_fr.GetStateDevice();

            // Bit 0 clear gives icon 1 and the not-confirmed text; bit 0 set gives icon 2 and the
            // confirmed text. Example: StID[1] = 0x03 has bit 0 set, so the row reads confirmed.
            if ((StID[1] & 1) == 0)
            {
                info1_alarm_iv.SetImageDrawable(my_drawable.GetIconInfo(1));
                info1_alarm_info.Text = StringNames.Alarm_not_confirmed;
            }
            else
            {
                info1_alarm_iv.SetImageDrawable(my_drawable.GetIconInfo(2));
                info1_alarm_info.Text = StringNames.Alarm_confirmed;
            }

            // Only bit 2 (value 4) of the error word matters here. Set shows the failure string
            // resource with icon 2; clear shows Norma with icon 1.
            if ((_eeprom & 4) != 0)
            {
                info1_eeprom_info.SetText(Resource.String.some_fails_eeprom);
                info1_eeprom_iv.SetImageDrawable(my_drawable.GetIconInfo(2));
            }
            else
            {
                info1_eeprom_info.Text = StringNames.Norma;
                info1_eeprom_iv.SetImageDrawable(my_drawable.GetIconInfo(1));
            }

            // Once the status line is visible the label no longer needs centering, so re-adding
            // CenterVertical with 0 clears the rule set in CreateInfo1.
            info1_eeprom_info.Visibility = ViewStates.Visible;
            RelativeLayout.LayoutParams rel_params = (RelativeLayout.LayoutParams)info1_eeprom_txt.LayoutParameters;
            rel_params.AddRule(LayoutRules.CenterVertical, 0);
            info1_eeprom_txt.LayoutParameters = rel_params;
        }

        /// <summary>
        /// Fills the four output rows from the owner's extended error word, EEPROM byte 3 and
        /// status byte 3. Nothing happens until both arrays exist and each has more than three
        /// bytes.
        /// </summary>
        public void UpdateInfo2()
        {
            if (Lay2info_ll == null || StID == null || EEPROM == null)
                return;

            if (StID.Length > 3 && EEPROM.Length > 3)
            {
                // Each output uses three bits of this word, and each output's group sits four bits
                // above the previous one: output 1 checks 0x04, 0x10 and 0x08; output 2 checks
                // 0x40, 0x100 and 0x80; output 3 checks 0x400, 0x1000 and 0x800; output 4 checks
                // 0x4000, 0x10000 and 0x8000.
                int _dev_err = Menu_service_fr.GetDeviceExtError(false);

                // The checks run in a fixed priority: Alarm with icon 2, then Break_ with icon 3,
                // then kz with icon 3. Example: 0x14 has both 0x04 and 0x10 set, and output 1
                // shows Alarm because that test comes first.
                if ((_dev_err & 0x04) != 0)
                {
                    info2_ch1_iv.SetImageDrawable(my_drawable.GetIconInfo(2));
                    info2_ch1_info.Visibility = ViewStates.Visible;
                    info2_ch1_info.Text = StringNames.Alarm;
                    parent.SetVerticalAlign(info2_ch1_txt, false);
                }
                else if ((_dev_err & 0x10) != 0)
                {
                    info2_ch1_iv.SetImageDrawable(my_drawable.GetIconInfo(3));
                    info2_ch1_info.Visibility = ViewStates.Visible;
                    info2_ch1_info.Text = StringNames.Break_;                    
                    parent.SetVerticalAlign(info2_ch1_txt, false);
                }
                else if ((_dev_err & 0x08) != 0)
                {
                    info2_ch1_iv.SetImageDrawable(my_drawable.GetIconInfo(3));
                    info2_ch1_info.Visibility = ViewStates.Visible;
                    info2_ch1_info.Text = StringNames.kz;
                    parent.SetVerticalAlign(info2_ch1_txt, false);
                }
                else
                {
                    // With no error bit set, the icon is 1 and the text follows bit 4 of EEPROM
                    // byte 3 (bits 5, 6 and 7 for outputs 2 to 4): 1 gives Norma and 0 gives off.
                    info2_ch1_iv.SetImageDrawable(my_drawable.GetIconInfo(1));
                    info2_ch1_info.Visibility = ViewStates.Visible;

                    if (((EEPROM[3] >> 4) & 1) == 1)
                        info2_ch1_info.Text = StringNames.Norma;
                    else
                        info2_ch1_info.Text = StringNames.off;

                    parent.SetVerticalAlign(info2_ch1_txt, false);
                }

                // A fixed suffix is appended when bit n of status byte 3 is 0 and bit n of EEPROM
                // byte 3 is 1, where n is 0 to 3 for outputs 1 to 4. Example: StID[3] = 0x00 and
                // EEPROM[3] = 0x01 marks only output 1.
                if (((StID[3] & 1) != 1) && ((StID[3] & 1) != (EEPROM[3] & 1)))
                    info2_ch1_info.Text += "(НР - свич)";

                if ((_dev_err & 0x40) != 0)
                {
                    info2_ch2_iv.SetImageDrawable(my_drawable.GetIconInfo(2));
                    info2_ch2_info.Visibility = ViewStates.Visible;
                    info2_ch2_info.Text = StringNames.Alarm;
                    parent.SetVerticalAlign(info2_ch2_txt, false);
                }
                else if ((_dev_err & 0x100) != 0)
                {
                    info2_ch2_iv.SetImageDrawable(my_drawable.GetIconInfo(3));
                    info2_ch2_info.Visibility = ViewStates.Visible;
                    info2_ch2_info.Text = StringNames.Break_;
                    parent.SetVerticalAlign(info2_ch2_txt, false);
                }
                else if ((_dev_err & 0x80) != 0)
                {
                    info2_ch2_iv.SetImageDrawable(my_drawable.GetIconInfo(3));
                    info2_ch2_info.Visibility = ViewStates.Visible;
                    info2_ch2_info.Text = StringNames.kz;
                    parent.SetVerticalAlign(info2_ch2_txt, false);
                }
                else
                {
                    info2_ch2_iv.SetImageDrawable(my_drawable.GetIconInfo(1));
                    info2_ch2_info.Visibility = ViewStates.Visible;

                    if (((EEPROM[3] >> 5) & 1) == 1)
                        info2_ch2_info.Text = StringNames.Norma;
                    else
                        info2_ch2_info.Text = StringNames.off;

                    parent.SetVerticalAlign(info2_ch2_txt, false);
                }

                // Same suffix test on bit 1 for output 2; StID[3] = 0x00 with EEPROM[3] = 0x02
                // marks it.
                if (((StID[3] >> 1) & 1) != 1 && ((StID[3] >> 1) & 1) != ((EEPROM[3] >> 1) & 1))
                    info2_ch2_info.Text += "(НР - свич)";

                if ((_dev_err & 0x400) != 0)
                {
                    info2_ch3_iv.SetImageDrawable(my_drawable.GetIconInfo(2));
                    info2_ch3_info.Visibility = ViewStates.Visible;
                    info2_ch3_info.Text = StringNames.Alarm;
                    parent.SetVerticalAlign(info2_ch3_txt, false);
                }
                else if ((_dev_err & 0x1000) != 0)
                {
                    info2_ch3_iv.SetImageDrawable(my_drawable.GetIconInfo(3));
                    info2_ch3_info.Visibility = ViewStates.Visible;
                    info2_ch3_info.Text = StringNames.Break_;
                    parent.SetVerticalAlign(info2_ch3_txt, false);
                }
                else if ((_dev_err & 0x800) != 0)
                {
                    info2_ch3_iv.SetImageDrawable(my_drawable.GetIconInfo(3));
                    info2_ch3_info.Visibility = ViewStates.Visible;
                    info2_ch3_info.Text = StringNames.kz;
                    parent.SetVerticalAlign(info2_ch3_txt, false);
                }
                else
                {
                    info2_ch3_iv.SetImageDrawable(my_drawable.GetIconInfo(1));
                    info2_ch3_info.Visibility = ViewStates.Visible;

                    if (((EEPROM[3] >> 6) & 1) == 1)
                        info2_ch3_info.Text = StringNames.Norma;
                    else
                        info2_ch3_info.Text = StringNames.off;

                    parent.SetVerticalAlign(info2_ch3_txt, false);
                }

                // Same suffix test on bit 2 for output 3.
                if (((StID[3] >> 2) & 1) != 1 && ((StID[3] >> 2) & 1) != ((EEPROM[3] >> 2) & 1))
                    info2_ch3_info.Text += "(НР - свич)";

                if ((_dev_err & 0x4000) != 0)
                {
                    info2_ch4_iv.SetImageDrawable(my_drawable.GetIconInfo(2));
                    info2_ch4_info.Visibility = ViewStates.Visible;
                    info2_ch4_info.Text = StringNames.Alarm;
                    parent.SetVerticalAlign(info2_ch4_txt, false);
                }
                else if ((_dev_err & 0x10000) != 0)
                {
                    info2_ch4_iv.SetImageDrawable(my_drawable.GetIconInfo(3));
                    info2_ch4_info.Visibility = ViewStates.Visible;
                    info2_ch4_info.Text = StringNames.Break_;
                    parent.SetVerticalAlign(info2_ch4_txt, false);
                }
                else if ((_dev_err & 0x8000) != 0)
                {
                    info2_ch4_iv.SetImageDrawable(my_drawable.GetIconInfo(3));
                    info2_ch4_info.Visibility = ViewStates.Visible;
                    info2_ch4_info.Text = StringNames.kz;
                    parent.SetVerticalAlign(info2_ch4_txt, false);
                }
                else
                {
                    info2_ch4_iv.SetImageDrawable(my_drawable.GetIconInfo(1));
                    info2_ch4_info.Visibility = ViewStates.Visible;

                    if (((EEPROM[3] >> 7) & 1) == 1)
                        info2_ch4_info.Text = StringNames.Norma;
                    else
                        info2_ch4_info.Text = StringNames.off;

                    parent.SetVerticalAlign(info2_ch4_txt, false);
                }

                // Same suffix test on bit 3 for output 4.
                if (((StID[3] >> 3) & 1) != 1 && ((StID[3] >> 3) & 1) != ((EEPROM[3] >> 3) & 1))
                    info2_ch4_info.Text += "(НР - свич)";
            }
        }

        /// <summary>
        /// Sets panel 3's switch from bit 0 of EEPROM byte 5 once the panel exists and the array
        /// has at least six bytes. Byte values 0x01 and 0xFF both check the switch; 0xFE leaves it
        /// unchecked.
        /// </summary>
        public void UpdateInfo3()
        {
            if (Lay3info_ll == null || EEPROM == null)
                return;

            if (EEPROM.Length > 5)
                info3_adr_exp_switch.Checked = ((EEPROM[5] & 1) == 1) ? true : false;
        }

        /// <summary>
        /// Shows each level as either the pending value or the stored byte, and sets all eight
        /// switches from EEPROM byte 3. Needs at least five bytes.
        /// </summary>
        public void UpdateInfo4()
        {
            if (Lay4info_ll == null || EEPROM == null)
                return;

            if (EEPROM.Length > 4)
            {
                // A pending value that differs from the stored byte is shown with the third
                // argument true; otherwise the stored byte is shown with false. Example: cc = 12
                // and EEPROM[4] = 12 shows the stored 12 with false, while cc = 15 shows 15 with
                // true.
                info4_cc_txt_ext.TextFormatted = (Java.Lang.ICharSequence)((cc != -1 && cc != EEPROM[4]) ? activity.GetConvertValue(cc, 0, true, true, Convert_Type.RANGE_0_27) : activity.GetConvertValue(EEPROM[4], 0, false, true, Convert_Type.RANGE_0_27));
                info4_oc_txt_ext.TextFormatted = (Java.Lang.ICharSequence)((oc != -1 && oc != EEPROM[2]) ? activity.GetConvertValue(oc, 0, true, true, Convert_Type.RANGE_0_27) : activity.GetConvertValue(EEPROM[2], 0, false, true, Convert_Type.RANGE_0_27));
                info4_kz_txt_ext.TextFormatted = (Java.Lang.ICharSequence)((kz != -1 && kz != EEPROM[1]) ? activity.GetConvertValue(kz, 0, true, true, Convert_Type.RANGE_0_27) : activity.GetConvertValue(EEPROM[1], 0, false, true, Convert_Type.RANGE_0_27));

                // sw1 is checked when its bit among bits 0 to 3 is clear. EEPROM[3] = 0x05 leaves
                // outputs 1 and 3 unchecked and checks outputs 2 and 4.
                info4_out1_sw1.Checked = ((EEPROM[3] & 1) != 0) ? false : true;
                info4_out2_sw1.Checked = (((EEPROM[3] >> 1) & 1) != 0) ? false : true;
                info4_out3_sw1.Checked = (((EEPROM[3] >> 2) & 1) != 0) ? false : true;
                info4_out4_sw1.Checked = (((EEPROM[3] >> 3) & 1) != 0) ? false : true;

                // sw2 follows bits 4 to 7 directly: 0x30 checks sw2 for outputs 1 and 2 only.
                info4_out1_sw2.Checked = (((EEPROM[3] >> 4) & 1) == 1) ? true : false;
                info4_out2_sw2.Checked = (((EEPROM[3] >> 5) & 1) == 1) ? true : false;
                info4_out3_sw2.Checked = (((EEPROM[3] >> 6) & 1) == 1) ? true : false;
                info4_out4_sw2.Checked = (((EEPROM[3] >> 7) & 1) == 1) ? true : false;
            }
        }

        /// <summary>
        /// Shows the save icon of each row whose value differs from the stored EEPROM, so unsaved
        /// edits are visible. Requires EEPROM, both panels 3 and 4, and an array of at least six
        /// bytes.
        /// </summary>
        public void UpdateSaveInfo()
        {
            if (EEPROM == null || Lay3info_ll == null || Lay4info_ll == null)
                return;

            if (EEPROM.Length > 5)
            {
                // Checked being equal to "bit 0 clear" means the switch and the stored bit
                // disagree. Checked with bit 0 clear, or unchecked with bit 0 set, shows the icon.
                info3_adr_exp_iv.Visibility = (info3_adr_exp_switch.Checked == ((EEPROM[5] & 1) == 0)) ? ViewStates.Visible : ViewStates.Invisible;
                
                // Each output's icon shows when either switch disagrees with its bit, using the
                // same inverted sw1 and direct sw2 rules as UpdateInfo4. Example: EEPROM[3] = 0x10
                // with output 1's sw1 and sw2 both checked matches, so the icon stays hidden;
                // unchecking sw2 makes it visible.
                info4_out1_iv.Visibility = (info4_out1_sw1.Checked == ((EEPROM[3] & 1) != 0) || info4_out1_sw2.Checked == (((EEPROM[3] >> 4) & 1) != 1)) ? ViewStates.Visible : ViewStates.Invisible;
                info4_out2_iv.Visibility = (info4_out2_sw1.Checked == (((EEPROM[3] >> 1) & 1) != 0) || info4_out2_sw2.Checked == (((EEPROM[3] >> 5) & 1) != 1)) ? ViewStates.Visible : ViewStates.Invisible;
                info4_out3_iv.Visibility = (info4_out3_sw1.Checked == (((EEPROM[3] >> 2) & 1) != 0) || info4_out3_sw2.Checked == (((EEPROM[3] >> 6) & 1) != 1)) ? ViewStates.Visible : ViewStates.Invisible;
                info4_out4_iv.Visibility = (info4_out4_sw1.Checked == (((EEPROM[3] >> 3) & 1) != 0) || info4_out4_sw2.Checked == (((EEPROM[3] >> 7) & 1) != 1)) ? ViewStates.Visible : ViewStates.Invisible;

                // A level's icon shows only when a pending value exists and differs from its
                // stored byte, so picking the stored value again hides it.
                info4_cc_iv.Visibility = (cc != -1 && cc != EEPROM[4]) ? ViewStates.Visible : ViewStates.Invisible;
                info4_oc_iv.Visibility = (oc != -1 && oc != EEPROM[2]) ? ViewStates.Visible : ViewStates.Invisible;
                info4_kz_iv.Visibility = (kz != -1 && kz != EEPROM[1]) ? ViewStates.Visible : ViewStates.Invisible;
            }
        }

    }
}
