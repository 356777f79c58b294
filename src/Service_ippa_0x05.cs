/*
 * Shows a device's status bits and five editable configuration bytes in four stacked panels, and
 * keeps any edits pending until the parent menu saves them. OnCreateView inflates one reusable
 * template row for every item shown. OnActivityCreated, and every orientation change, then rebuild
 * the panels: they clear the activity's four containers and re-add those same rows between fresh
 * separators. The parent feeds data in through UpdateStID (status bytes, panels 1 and 2) and
 * UpdateEEPROM (configuration bytes, panel 4). A value tap opens the parent's dialog,
 * GetRequestAnswear stores the answer in a static pending field where -1 means no edit, and
 * GetNewEEPROM lays those fields over a copy of the stored bytes.
 */
using System;
using System.Timers;
using System.Runtime;

using Android.App;
using Android.Widget;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Content;
using Android.Views;
using Android.Graphics;
using Android.Content.Res;
using Android.Util;
using static Android.Graphics.ColorMatrixColorFilter;
namespace IXBENEX.Droid
{
    /// <summary>
    /// The public entry points are UpdateStID, UpdateEEPROM, GetRequestAnswear, GetNewEEPROM and
    /// the UpdateInfo methods. Everything private builds rows, wires clicks or routes dialog
    /// requests.
    /// </summary>
    public class Service_ippa_0x05 : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Static, so every instance shares it and each constructor call overwrites it. It is the
        /// context for the separator TextViews and the formatter behind every displayed value
        /// through GetConvertValue.
        /// </summary>
        private static MainActivity activity;
        /// <summary>
        /// The menu fragment that opens value dialogs (StartDialog), saves (SaveEEPROM) and is
        /// asked for configuration bytes (UpdateEEPROM) while none have been accepted.
        /// </summary>
        private Menu_service_fr parent;
        /// <summary>
        /// Set in OnCreateView. UpdateEEPROM refuses data while it is still null.
        /// </summary>
        private View rootView;
        /// <summary>
        /// Wrapper returned to the framework in place of the inflated layout itself.
        /// </summary>
        private LinearLayout parentView;

        /// <summary>
        /// Found again through the activity on every CheckRotate and flipped between horizontal and
        /// vertical. Both are null-checked because the lookup can find nothing.
        /// </summary>
        private LinearLayout LayOut_ll1;
        private LinearLayout LayOut_ll2;

        /// <summary>
        /// Status bytes from the parent. Byte 1 is read bit by bit (bits 0 and 2), byte 2 as a
        /// value and byte 3 as eight flags. Null until the first UpdateStID, and the status panels
        /// stay untouched while it is null.
        /// </summary>
        byte[] StID;
        /// <summary>
        /// Stored configuration bytes; indices 1 to 5 pair with mode, sens, sens2, rez and rez2.
        /// While null, taps open no dialog, GetNewEEPROM returns null and UpdateStID keeps asking
        /// the parent for it.
        /// </summary>
        byte[] EEPROM;
        /// <summary>
        /// Snapshot of Menu_service_fr.full_hardware, refreshed at construction, in
        /// OnActivityCreated and before each rebuild. CreateInfo4 hands it to ElementsEnable for
        /// each editable row.
        /// </summary>
        bool isFullHardware;

        /// <summary>
        /// The two panel 1 rows. Each holds an icon, a caption and a secondary line that
        /// UpdateInfo1 fills.
        /// </summary>
        private RelativeLayout infoView1_1, infoView1_2;
        private LinearLayout Lay1info_ll;
        private TextView info1_alarm_txt, info1_alarm_info;
        private ImageView info1_alarm_iv;
        private TextView info1_eeprom_txt, info1_eeprom_info;
        private ImageView info1_eeprom_iv;

        /// <summary>
        /// The ten panel 2 rows: pre-alarm, flash and eight rows driven one bit each by StID[3].
        /// </summary>
        private RelativeLayout infoView2_1, infoView2_2, infoView2_3, infoView2_4, infoView2_5, infoView2_6, infoView2_7, infoView2_8, infoView2_9, infoView2_10;
        private LinearLayout Lay2info_ll;
        private TextView info2_pre_alarm_txt, info2_pre_alarm_txt_ext, info2_pre_alarm_info;
        private ImageView info2_pre_alarm_iv;
        private TextView info2_flash_txt, info2_flash_txt_ext, info2_flash_info;
        private ImageView info2_flash_iv;
        private TextView info2_edge_max_txt, info2_edge_max_txt_ext, info2_edge_max_info;
        private ImageView info2_edge_max_iv;
        private TextView info2_edge_min_txt, info2_edge_min_txt_ext, info2_edge_min_info;
        private ImageView info2_edge_min_iv;
        private TextView info2_edge_total_txt, info2_edge_total_txt_ext, info2_edge_total_info;
        private ImageView info2_edge_total_iv;
        private TextView info2_edge_size_copy_txt, info2_edge_size_copy_txt_ext, info2_edge_size_copy_info;
        private ImageView info2_edge_size_copy_iv;
        private TextView info2_edge_ident_txt, info2_edge_ident_txt_ext, info2_edge_ident_info;
        private ImageView info2_edge_ident_iv;
        private TextView info2_edge_copy_txt, info2_edge_copy_txt_ext, info2_edge_copy_info;
        private ImageView info2_edge_copy_iv;
        private TextView info2_edge_size_txt, info2_edge_size_txt_ext, info2_edge_size_info;
        private ImageView info2_edge_size_iv;
        private TextView info2_edge_lr_ident_txt, info2_edge_lr_ident_txt_ext, info2_edge_lr_ident_info;
        private ImageView info2_edge_lr_ident_iv;

        /// <summary>
        /// Panel 3 container. It is only cleared and never filled, but UpdateEEPROM checks its
        /// window focus before it takes data.
        /// </summary>
        private LinearLayout Lay3info_ll;

        private LinearLayout Lay4info_ll;
        /// <summary>
        /// The five editable panel 4 rows. Each has a value box that opens a dialog and a hidden
        /// save icon.
        /// </summary>
        private RelativeLayout infoView4_1, infoView4_2, infoView4_3, infoView4_4, infoView4_5;
        private TextView info4_mode_work_txt, info4_mode_work_txt_ext, info4_mode_work_info;
        private ImageView info4_mode_work_iv;

        private TextView info4_sensivity_txt, info4_sensivity_txt_ext, info4_sensivity_info;
        private ImageView info4_sensivity_iv;

        private TextView info4_sensivity_2_txt, info4_sensivity_2_txt_ext, info4_sensivity_2_info;
        private ImageView info4_sensivity_2_iv;

        private TextView info4_rezerv_txt, info4_rezerv_txt_ext, info4_rezerv_info;
        private ImageView info4_rezerv_iv;

        private TextView info4_rezerv_2_txt, info4_rezerv_2_txt_ext, info4_rezerv_2_info;
        private ImageView info4_rezerv_2_iv;

        /// <summary>
        /// Remembers which byte the open dialog edits, so GetRequestAnswear knows where to store
        /// the answer. Each tap overwrites it, and it returns to NULL once an answer arrives.
        /// </summary>
        private Enums.Dialog_request dialog_req;

        /// <summary>
        /// Pending edits for EEPROM bytes 1 to 5, where -1 means no edit. Static, so they are
        /// shared by all instances until ResetSaveData clears them in OnActivityCreated.
        /// </summary>
        private static int mode;
        private static int sens;
        private static int sens2;
        private static int rez;
        private static int rez2;
        /// <summary>
        /// Takes the activity and the parent menu directly rather than through a Bundle, and
        /// snapshots the hardware flag.
        /// </summary>
        public Service_ippa_0x05(MainActivity _activity, Menu_service_fr _parent)
        {
            activity = _activity;
            parent = _parent;
            isFullHardware = Menu_service_fr.full_hardware;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Keeps this fragment instance across configuration changes, so EEPROM, StID, the
            // inflated rows and dialog_req survive a rotation. Only the containers are looked up
            // again.
            RetainInstance = true;
        }

        /// <summary>
        /// Inflates the main layout and seventeen template rows: two for panel 1, ten for panel 2
        /// and five for panel 4. attachToRoot is false, so each row stays parentless until a
        /// CreateInfo method adds it to its container.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Use this to return your custom view for this Fragment
            rootView = inflater.Inflate(Resource.Layout.service_ippa_fr, container, false);

            // Every row comes from the same service_info_elem template, and its parts are later
            // found by the ids info_IV, info_txt, info_txt_ext and info_txt_ext_VAR. Because each
            // row is a separate inflation, those lookups return views that belong to that row
            // alone.
            infoView1_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_elem, container, false);
            infoView1_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_elem, container, false);

            infoView2_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_elem, container, false);
            infoView2_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_elem, container, false);
            infoView2_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_elem, container, false);
            infoView2_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_elem, container, false);
            infoView2_5 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_elem, container, false);
            infoView2_6 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_elem, container, false);
            infoView2_7 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_elem, container, false);
            infoView2_8 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_elem, container, false);
            infoView2_9 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_elem, container, false);
            infoView2_10 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_elem, container, false);

            infoView4_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_elem, container, false);
            infoView4_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_elem, container, false);
            infoView4_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_elem, container, false);
            infoView4_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_elem, container, false);
            infoView4_5 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_elem, container, false);
            // The returned view is a fresh LinearLayout holding rootView. The containers inside
            // rootView are found later through Activity.FindViewById, once the hierarchy is
            // attached.
            parentView = new LinearLayout(Activity);
            parentView.AddView(rootView);
            return parentView;
        }
        /// <summary>
        /// Runs after the view is attached to the activity, so the FindViewById lookups in the
        /// CreateInfo methods can succeed. The panels are built once by UpdateLayout and a second
        /// time through CheckRotate, after the orientation is set.
        /// </summary>
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            UpdateLayout();
            // Discards every pending edit. Since the pending fields are static, this also clears
            // values left by an earlier instance.
            ResetSaveData();
            isFullHardware = Menu_service_fr.full_hardware;
            CheckRotate();
        }
        /// <summary>
        /// With RetainInstance set, a rotation reaches here. CheckRotate re-flows the two outer
        /// containers and rebuilds all panels.
        /// </summary>
        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            CheckRotate();
        }
        /// <summary>
        /// Chooses the orientation from MainActivity.DisplayWidth against DisplayHeight. A 1920 by
        /// 1080 report gives horizontal, while 1080 by 1920 and equal sides give vertical. It then
        /// rebuilds the panels so the rows are re-added to whatever containers the activity now
        /// holds.
        /// </summary>
        private void CheckRotate()
        {
            // Looked up through the activity rather than rootView, so whichever view with this id
            // is in the activity hierarchy is the one changed.
            LayOut_ll1 = (LinearLayout)Activity.FindViewById(Resource.Id.service_Lay_ll1);
            LayOut_ll2 = (LinearLayout)Activity.FindViewById(Resource.Id.service_Lay_ll2);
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
            }
            UpdateLayout();
        }
        //Перерисовка View    
        private void UpdateLayout()
        {
            // Refreshes the hardware flag before CreateInfo4 reads it. The rebuild resets the
            // icons to their initial drawables and hides the save icons, so status and save marks
            // show defaults until the next UpdateStID.
            isFullHardware = Menu_service_fr.full_hardware;
            CreateInfo1();
            CreateInfo2();
            CreateInfo3();
            CreateInfo4();
        }
        /// <summary>
        /// Returns at once when the container is absent. Otherwise it clears the container and
        /// re-adds a header, the alarm row, a line and the EEPROM row.
        /// </summary>
        private void CreateInfo1()
        {
            Lay1info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.service_Lay1_ll);
            if (Lay1info_ll == null)
            {
                return;
            }
            // The rows are reused across rebuilds, and an Android view can have only one parent.
            // Clearing the container first detaches them, so the AddView calls below do not fail
            // on a row that is still attached.
            Lay1info_ll.RemoveAllViews();
            while (Lay1info_ll.ChildCount > 0) ;

            // Despite its name this is a titled header (service_info1) with 5-pixel margins on
            // every side, not a plain line.
            TextView separate = new TextView(activity);
            LinearLayout.LayoutParams layoutParams1 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            layoutParams1.SetMargins(5, 5, 5, 5);
            separate.LayoutParameters = layoutParams1;
            separate.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.standart_2_txt)));
            separate.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 2);
            separate.Text = Enums.StringNames.service_info1;

            info1_alarm_iv = (ImageView)infoView1_1.FindViewById(Resource.Id.info_IV);
            // This one LayoutParams object also goes to the EEPROM icon below, so both icons share
            // one width and height.
            RelativeLayout.LayoutParams paramsV1 = (RelativeLayout.LayoutParams)info1_alarm_iv.LayoutParameters;
            // The size scales with the app text size: TextSize times 2.5 is truncated to an
            // integer in sp, then converted to pixels. With TextSize 16 that is 40 sp, or 80
            // pixels at a scaled density of 2.0.
            paramsV1.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            paramsV1.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info1_alarm_iv.LayoutParameters = paramsV1;
            // Index 0 is the placeholder icon shown until UpdateInfo1 picks 1 or 2 from the status
            // bytes.
            info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

            info1_alarm_txt = (TextView)infoView1_1.FindViewById(Resource.Id.info_txt);
            info1_alarm_txt.Text = Enums.StringNames.Alarm_signal;
            info1_alarm_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);

            // The alarm's secondary line stays visible from the start, unlike the EEPROM one
            // below, and it is smaller than the caption by 4 sp.
            info1_alarm_info = (TextView)infoView1_1.FindViewById(Resource.Id.info_txt_ext);
            info1_alarm_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);

            //Линия разделения
            LinearLayout.LayoutParams layoutParams2 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
            layoutParams1.SetMargins(5, 5, 5, 5);
            // A 2-pixel-high full-width line; the LayoutParams height is in pixels, not dp.
            TextView separate2 = new TextView(activity) { LayoutParameters = layoutParams2 };
            separate2.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.standart_2_txt)));

            info1_eeprom_iv = (ImageView)infoView1_2.FindViewById(Resource.Id.info_IV);
            info1_eeprom_iv.LayoutParameters = paramsV1;
            info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

            info1_eeprom_txt = (TextView)infoView1_2.FindViewById(Resource.Id.info_txt);
            info1_eeprom_txt.Text = Enums.StringNames.eeprom;
            info1_eeprom_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            // Centring the caption vertically keeps it level with the icon while the secondary
            // line is hidden. UpdateInfo1 removes the rule once that line is shown.
            RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)infoView1_2.FindViewById(Resource.Id.info_txt).LayoutParameters;
            layoutParams.AddRule(LayoutRules.CenterVertical);
            info1_eeprom_txt.LayoutParameters = layoutParams;

            info1_eeprom_info = (TextView)infoView1_2.FindViewById(Resource.Id.info_txt_ext);
            info1_eeprom_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
            // Hidden until UpdateInfo1 has status data to report.
            info1_eeprom_info.Visibility = ViewStates.Gone;

            Lay1info_ll.AddView(separate);
            Lay1info_ll.AddView(infoView1_1);
            Lay1info_ll.AddView(separate2);
            Lay1info_ll.AddView(infoView1_2);
        }
        /// <summary>
        /// Builds panel 2 with the same row pattern as panel 1, but each row also styles its value
        /// box (info_txt_ext_VAR) bold with the Text_view_border_1 background and wires no click.
        /// Only the pre-alarm and flash rows get value text from UpdateInfo2; the eight edge rows
        /// show state through their icons alone.
        /// </summary>
        private void CreateInfo2()
        {
            Lay2info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.service_Lay2_ll);
            if (Lay2info_ll == null)
            {
                return;
            }
            Lay2info_ll.RemoveAllViews();
            while (Lay2info_ll.ChildCount > 0) ;

            TextView separate = new TextView(activity);
            LinearLayout.LayoutParams layoutParams1 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            layoutParams1.SetMargins(5, 5, 5, 5);
            separate.LayoutParameters = layoutParams1;
            separate.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.standart_2_txt)));
            separate.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 2);
            separate.Text = Enums.StringNames.service_info2;

            info2_pre_alarm_iv = (ImageView)infoView2_1.FindViewById(Resource.Id.info_IV);
            // Shared by all ten icons in this panel, as in panel 1.
            RelativeLayout.LayoutParams paramsV1 = (RelativeLayout.LayoutParams)info2_pre_alarm_iv.LayoutParameters;
            paramsV1.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            paramsV1.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info2_pre_alarm_iv.LayoutParameters = paramsV1;
            info2_pre_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));


            // The params object is taken from the row before the caption field is assigned, and is
            // written back after the text is set.
            RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)infoView2_1.FindViewById(Resource.Id.info_txt).LayoutParameters;
            layoutParams.AddRule(LayoutRules.CenterVertical);
            info2_pre_alarm_txt = (TextView)infoView2_1.FindViewById(Resource.Id.info_txt);
            info2_pre_alarm_txt.Text = Enums.StringNames.Pre_alarm;
            info2_pre_alarm_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info2_pre_alarm_txt.LayoutParameters = layoutParams;

            info2_pre_alarm_info = (TextView)infoView2_1.FindViewById(Resource.Id.info_txt_ext);
            info2_pre_alarm_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
            // Panel 2 rows never show their secondary line. Nothing here or in UpdateInfo2 makes
            // it visible again.
            info2_pre_alarm_info.Visibility = ViewStates.Gone;

            // The value box that UpdateInfo2 fills. Starting with TextSize, the same as the
            // caption, keeps the two on one baseline height.
            info2_pre_alarm_txt_ext = (TextView)infoView2_1.FindViewById(Resource.Id.info_txt_ext_VAR);
            info2_pre_alarm_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info2_pre_alarm_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info2_pre_alarm_txt_ext.SetBackgroundResource(Resource.Drawable.Text_view_border_1);

            //Линия разделения
            LinearLayout.LayoutParams layoutParams2 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
            layoutParams1.SetMargins(5, 5, 5, 5);
            TextView separate2 = new TextView(activity) { LayoutParameters = layoutParams2 };
            separate2.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.standart_2_txt)));

            info2_flash_iv = (ImageView)infoView2_2.FindViewById(Resource.Id.info_IV);
            info2_flash_iv.LayoutParameters = paramsV1;
            info2_flash_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));


            layoutParams = (RelativeLayout.LayoutParams)infoView2_2.FindViewById(Resource.Id.info_txt).LayoutParameters;
            layoutParams.AddRule(LayoutRules.CenterVertical);
            info2_flash_txt = (TextView)infoView2_2.FindViewById(Resource.Id.info_txt);
            info2_flash_txt.Text = Enums.StringNames.Num_flash;
            info2_flash_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info2_flash_txt.LayoutParameters = layoutParams;

            info2_flash_info = (TextView)infoView2_2.FindViewById(Resource.Id.info_txt_ext);
            info2_flash_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info2_flash_info.Visibility = ViewStates.Gone;

            info2_flash_txt_ext = (TextView)infoView2_2.FindViewById(Resource.Id.info_txt_ext_VAR);
            info2_flash_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info2_flash_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info2_flash_txt_ext.SetBackgroundResource(Resource.Drawable.Text_view_border_1);

            // Each separator gets the same layoutParams2 object, so all the lines in the panel
            // share one 2-pixel height.
            TextView separate3 = new TextView(activity) { LayoutParameters = layoutParams2 };
            separate3.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.standart_2_txt)));

            info2_edge_max_iv = (ImageView)infoView2_3.FindViewById(Resource.Id.info_IV);
            info2_edge_max_iv.LayoutParameters = paramsV1;
            info2_edge_max_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

            layoutParams = (RelativeLayout.LayoutParams)infoView2_3.FindViewById(Resource.Id.info_txt).LayoutParameters;
            layoutParams.AddRule(LayoutRules.CenterVertical);
            info2_edge_max_txt = (TextView)infoView2_3.FindViewById(Resource.Id.info_txt);
            info2_edge_max_txt.Text = Enums.StringNames.edge_max;
            info2_edge_max_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info2_edge_max_txt.LayoutParameters = layoutParams;

            info2_edge_max_info = (TextView)infoView2_3.FindViewById(Resource.Id.info_txt_ext);
            info2_edge_max_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info2_edge_max_info.Visibility = ViewStates.Gone;

            info2_edge_max_txt_ext = (TextView)infoView2_3.FindViewById(Resource.Id.info_txt_ext_VAR);
            info2_edge_max_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info2_edge_max_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info2_edge_max_txt_ext.SetBackgroundResource(Resource.Drawable.Text_view_border_1);

            TextView separate4 = new TextView(activity) { LayoutParameters = layoutParams2 };
            separate4.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.standart_2_txt)));

            info2_edge_min_iv = (ImageView)infoView2_4.FindViewById(Resource.Id.info_IV);
            info2_edge_min_iv.LayoutParameters = paramsV1;
            info2_edge_min_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

            layoutParams = (RelativeLayout.LayoutParams)infoView2_4.FindViewById(Resource.Id.info_txt).LayoutParameters;
            layoutParams.AddRule(LayoutRules.CenterVertical);
            info2_edge_min_txt = (TextView)infoView2_4.FindViewById(Resource.Id.info_txt);
            info2_edge_min_txt.Text = Enums.StringNames.edge_min;
            info2_edge_min_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info2_edge_min_txt.LayoutParameters = layoutParams;

            info2_edge_min_info = (TextView)infoView2_4.FindViewById(Resource.Id.info_txt_ext);
            info2_edge_min_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info2_edge_min_info.Visibility = ViewStates.Gone;

            info2_edge_min_txt_ext = (TextView)infoView2_4.FindViewById(Resource.Id.info_txt_ext_VAR);
            info2_edge_min_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info2_edge_min_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info2_edge_min_txt_ext.SetBackgroundResource(Resource.Drawable.Text_view_border_1);

            TextView separate5 = new TextView(activity) { LayoutParameters = layoutParams2 };
            separate5.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.standart_2_txt)));

            info2_edge_total_iv = (ImageView)infoView2_5.FindViewById(Resource.Id.info_IV);
            info2_edge_total_iv.LayoutParameters = paramsV1;
            info2_edge_total_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

            layoutParams = (RelativeLayout.LayoutParams)infoView2_5.FindViewById(Resource.Id.info_txt).LayoutParameters;
            layoutParams.AddRule(LayoutRules.CenterVertical);
            info2_edge_total_txt = (TextView)infoView2_5.FindViewById(Resource.Id.info_txt);
            info2_edge_total_txt.Text = Enums.StringNames.edge_total;
            info2_edge_total_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info2_edge_total_txt.LayoutParameters = layoutParams;

            info2_edge_total_info = (TextView)infoView2_5.FindViewById(Resource.Id.info_txt_ext);
            info2_edge_total_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info2_edge_total_info.Visibility = ViewStates.Gone;

            info2_edge_total_txt_ext = (TextView)infoView2_5.FindViewById(Resource.Id.info_txt_ext_VAR);
            info2_edge_total_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info2_edge_total_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info2_edge_total_txt_ext.SetBackgroundResource(Resource.Drawable.Text_view_border_1);

            TextView separate6 = new TextView(activity) { LayoutParameters = layoutParams2 };
            separate6.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.standart_2_txt)));

            info2_edge_size_copy_iv = (ImageView)infoView2_6.FindViewById(Resource.Id.info_IV);
            info2_edge_size_copy_iv.LayoutParameters = paramsV1;
            info2_edge_size_copy_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

            layoutParams = (RelativeLayout.LayoutParams)infoView2_6.FindViewById(Resource.Id.info_txt).LayoutParameters;
            layoutParams.AddRule(LayoutRules.CenterVertical);
            info2_edge_size_copy_txt = (TextView)infoView2_6.FindViewById(Resource.Id.info_txt);
            info2_edge_size_copy_txt.Text = Enums.StringNames.edge_size_copy;
            info2_edge_size_copy_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info2_edge_size_copy_txt.LayoutParameters = layoutParams;

            info2_edge_size_copy_info = (TextView)infoView2_6.FindViewById(Resource.Id.info_txt_ext);
            info2_edge_size_copy_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info2_edge_size_copy_info.Visibility = ViewStates.Gone;

            info2_edge_size_copy_txt_ext = (TextView)infoView2_6.FindViewById(Resource.Id.info_txt_ext_VAR);
            info2_edge_size_copy_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info2_edge_size_copy_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info2_edge_size_copy_txt_ext.SetBackgroundResource(Resource.Drawable.Text_view_border_1);
            TextView separate7 = new TextView(activity) { LayoutParameters = layoutParams2 };
            separate7.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.standart_2_txt)));

            info2_edge_ident_iv = (ImageView)infoView2_7.FindViewById(Resource.Id.info_IV);
            info2_edge_ident_iv.LayoutParameters = paramsV1;
            info2_edge_ident_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

            layoutParams = (RelativeLayout.LayoutParams)infoView2_7.FindViewById(Resource.Id.info_txt).LayoutParameters;
            layoutParams.AddRule(LayoutRules.CenterVertical);
            info2_edge_ident_txt = (TextView)infoView2_7.FindViewById(Resource.Id.info_txt);
            info2_edge_ident_txt.Text = Enums.StringNames.edge_ident;
            info2_edge_ident_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info2_edge_ident_txt.LayoutParameters = layoutParams;

            info2_edge_ident_info = (TextView)infoView2_7.FindViewById(Resource.Id.info_txt_ext);
            info2_edge_ident_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info2_edge_ident_info.Visibility = ViewStates.Gone;

            info2_edge_ident_txt_ext = (TextView)infoView2_7.FindViewById(Resource.Id.info_txt_ext_VAR);
            info2_edge_ident_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info2_edge_ident_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info2_edge_ident_txt_ext.SetBackgroundResource(Resource.Drawable.Text_view_border_1);

            TextView separate8 = new TextView(activity) { LayoutParameters = layoutParams2 };
            separate8.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.standart_2_txt)));

            info2_edge_copy_iv = (ImageView)infoView2_8.FindViewById(Resource.Id.info_IV);
            info2_edge_copy_iv.LayoutParameters = paramsV1;
            info2_edge_copy_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

            layoutParams = (RelativeLayout.LayoutParams)infoView2_8.FindViewById(Resource.Id.info_txt).LayoutParameters;
            layoutParams.AddRule(LayoutRules.CenterVertical);
            info2_edge_copy_txt = (TextView)infoView2_8.FindViewById(Resource.Id.info_txt);
            info2_edge_copy_txt.Text = Enums.StringNames.edge_copy;
            info2_edge_copy_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info2_edge_copy_txt.LayoutParameters = layoutParams;

            info2_edge_copy_info = (TextView)infoView2_8.FindViewById(Resource.Id.info_txt_ext);
            info2_edge_copy_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info2_edge_copy_info.Visibility = ViewStates.Gone;

            info2_edge_copy_txt_ext = (TextView)infoView2_8.FindViewById(Resource.Id.info_txt_ext_VAR);
            info2_edge_copy_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info2_edge_copy_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info2_edge_copy_txt_ext.SetBackgroundResource(Resource.Drawable.Text_view_border_1);

            TextView separate9 = new TextView(activity) { LayoutParameters = layoutParams2 };
            separate9.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.standart_2_txt)));

            info2_edge_size_iv = (ImageView)infoView2_9.FindViewById(Resource.Id.info_IV);
            info2_edge_size_iv.LayoutParameters = paramsV1;
            info2_edge_size_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

            layoutParams = (RelativeLayout.LayoutParams)infoView2_9.FindViewById(Resource.Id.info_txt).LayoutParameters;
            layoutParams.AddRule(LayoutRules.CenterVertical);
            info2_edge_size_txt = (TextView)infoView2_9.FindViewById(Resource.Id.info_txt);
            info2_edge_size_txt.Text = Enums.StringNames.edge_size;
            info2_edge_size_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info2_edge_size_txt.LayoutParameters = layoutParams;

            info2_edge_size_info = (TextView)infoView2_9.FindViewById(Resource.Id.info_txt_ext);
            info2_edge_size_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info2_edge_size_info.Visibility = ViewStates.Gone;

            info2_edge_size_txt_ext = (TextView)infoView2_9.FindViewById(Resource.Id.info_txt_ext_VAR);
            info2_edge_size_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info2_edge_size_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info2_edge_size_txt_ext.SetBackgroundResource(Resource.Drawable.Text_view_border_1);

            TextView separate10 = new TextView(activity) { LayoutParameters = layoutParams2 };
            separate10.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.standart_2_txt)));

            info2_edge_lr_ident_iv = (ImageView)infoView2_10.FindViewById(Resource.Id.info_IV);
            info2_edge_lr_ident_iv.LayoutParameters = paramsV1;
            info2_edge_lr_ident_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

            layoutParams = (RelativeLayout.LayoutParams)infoView2_10.FindViewById(Resource.Id.info_txt).LayoutParameters;
            layoutParams.AddRule(LayoutRules.CenterVertical);
            info2_edge_lr_ident_txt = (TextView)infoView2_10.FindViewById(Resource.Id.info_txt);
            info2_edge_lr_ident_txt.Text = Enums.StringNames.edge_lr_ident;
            info2_edge_lr_ident_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info2_edge_lr_ident_txt.LayoutParameters = layoutParams;

            info2_edge_lr_ident_info = (TextView)infoView2_10.FindViewById(Resource.Id.info_txt_ext);
            info2_edge_lr_ident_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info2_edge_lr_ident_info.Visibility = ViewStates.Gone;

            info2_edge_lr_ident_txt_ext = (TextView)infoView2_10.FindViewById(Resource.Id.info_txt_ext_VAR);
            info2_edge_lr_ident_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info2_edge_lr_ident_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info2_edge_lr_ident_txt_ext.SetBackgroundResource(Resource.Drawable.Text_view_border_1);

            // The header comes first, then rows alternating with lines in field order, from
            // pre-alarm to the left/right edge row.
            Lay2info_ll.AddView(separate);
            Lay2info_ll.AddView(infoView2_1);
            Lay2info_ll.AddView(separate2);
            Lay2info_ll.AddView(infoView2_2);

            Lay2info_ll.AddView(separate3);
            Lay2info_ll.AddView(infoView2_3);
            Lay2info_ll.AddView(separate4);
            Lay2info_ll.AddView(infoView2_4);
            Lay2info_ll.AddView(separate5);
            Lay2info_ll.AddView(infoView2_5);
            Lay2info_ll.AddView(separate6);
            Lay2info_ll.AddView(infoView2_6);
            Lay2info_ll.AddView(separate7);
            Lay2info_ll.AddView(infoView2_7);
            Lay2info_ll.AddView(separate8);
            Lay2info_ll.AddView(infoView2_8);
            Lay2info_ll.AddView(separate9);
            Lay2info_ll.AddView(infoView2_9);
            Lay2info_ll.AddView(separate10);
            Lay2info_ll.AddView(infoView2_10);
        }
        /// <summary>
        /// Only clears panel 3 so that no stale children remain after a rebuild. Nothing is added,
        /// and UpdateInfo3 draws nothing into it.
        /// </summary>
        private void CreateInfo3()
        {
            Lay3info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.service_Lay3_ll);
            if (Lay3info_ll == null)
            {
                return;
            }
            Lay3info_ll.RemoveAllViews();
            while (Lay3info_ll.ChildCount > 0) ;
        }
        /// <summary>
        /// Builds panel 4, whose rows are editable. Each value box opens a dialog on tap, and each
        /// icon is a save button, hidden at first, that UpdateSaveInfo reveals when the row has a
        /// pending edit.
        /// </summary>
        private void CreateInfo4()
        {
            Lay4info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.service_Lay4_ll);
            if (Lay4info_ll == null)
            {
                return;
            }
            Lay4info_ll.RemoveAllViews();
            while (Lay4info_ll.ChildCount > 0) ;

            TextView separate = new TextView(activity);
            LinearLayout.LayoutParams layoutParams1 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            layoutParams1.SetMargins(5, 5, 5, 5);
            separate.LayoutParameters = layoutParams1;
            separate.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.standart_2_txt)));
            separate.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 2);
            separate.Text = Enums.StringNames.service_info4;

            //Линия разделения
            LinearLayout.LayoutParams layoutParams2 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
            layoutParams1.SetMargins(5, 5, 5, 5);

            info4_mode_work_iv = (ImageView)infoView4_1.FindViewById(Resource.Id.info_IV);
            // Shared by all five save icons, sized in the same way as in the other panels.
            RelativeLayout.LayoutParams paramsV1 = (RelativeLayout.LayoutParams)info4_mode_work_iv.LayoutParameters;
            paramsV1.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            paramsV1.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info4_mode_work_iv.LayoutParameters = paramsV1;
            info4_mode_work_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            // Every rebuild hides the save icon, so a pending edit goes unmarked until
            // UpdateSaveInfo runs again from UpdateStID.
            info4_mode_work_iv.Visibility = ViewStates.Invisible;
            info4_mode_work_iv.Clickable = false;
            // Removing the handler before adding it keeps one subscription per reused view.
            // Without it, each rotation would add another and one tap would call SaveEEPROM
            // several times.
            info4_mode_work_iv.Click -= SaveEEPROM_Click;
            info4_mode_work_iv.Click += SaveEEPROM_Click;

            RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)infoView4_1.FindViewById(Resource.Id.info_txt).LayoutParameters;
            layoutParams.AddRule(LayoutRules.CenterVertical);
            info4_mode_work_txt = (TextView)infoView4_1.FindViewById(Resource.Id.info_txt);
            info4_mode_work_txt.Text = Enums.StringNames.Mode_work;
            info4_mode_work_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info4_mode_work_txt.LayoutParameters = layoutParams;

            info4_mode_work_info = (TextView)infoView4_1.FindViewById(Resource.Id.info_txt_ext);
            info4_mode_work_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info4_mode_work_info.Visibility = ViewStates.Gone;

            info4_mode_work_txt_ext = (TextView)infoView4_1.FindViewById(Resource.Id.info_txt_ext_VAR);
            info4_mode_work_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info4_mode_work_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            // Uses Text_view_border rather than the Text_view_border_1 of the read-only panel 2
            // boxes, marking these values as tappable.
            info4_mode_work_txt_ext.SetBackgroundResource(Resource.Drawable.Text_view_border);
            // The same remove-then-add guard as on the save icon, so a rebuild never makes one tap
            // open two dialogs.
            info4_mode_work_txt_ext.Click -= Info4_mode_work_txt_ext_Click;
            info4_mode_work_txt_ext.Click += Info4_mode_work_txt_ext_Click;
            // Hands the whole row and the current hardware flag to the parent class's helper; each
            // of the five rows gets the same call.
            Menu_service_fr.ElementsEnable(infoView4_1, isFullHardware);


            // Линия разделения
            TextView separate3 = new TextView(activity) { LayoutParameters = layoutParams2 };
            separate3.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.standart_2_txt)));

            info4_sensivity_iv = (ImageView)infoView4_2.FindViewById(Resource.Id.info_IV);
            info4_sensivity_iv.LayoutParameters = paramsV1;
            info4_sensivity_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_sensivity_iv.Visibility = ViewStates.Invisible;
            info4_sensivity_iv.Clickable = false;
            info4_sensivity_iv.Click -= SaveEEPROM_Click;
            info4_sensivity_iv.Click += SaveEEPROM_Click;

            layoutParams = (RelativeLayout.LayoutParams)infoView4_2.FindViewById(Resource.Id.info_txt).LayoutParameters;
            layoutParams.AddRule(LayoutRules.CenterVertical);
            info4_sensivity_txt = (TextView)infoView4_2.FindViewById(Resource.Id.info_txt);
            info4_sensivity_txt.Text = Enums.StringNames.Sensivity;
            info4_sensivity_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info4_sensivity_txt.LayoutParameters = layoutParams;

            info4_sensivity_info = (TextView)infoView4_2.FindViewById(Resource.Id.info_txt_ext);
            info4_sensivity_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info4_sensivity_info.Visibility = ViewStates.Gone;

            info4_sensivity_txt_ext = (TextView)infoView4_2.FindViewById(Resource.Id.info_txt_ext_VAR);
            info4_sensivity_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info4_sensivity_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_sensivity_txt_ext.SetBackgroundResource(Resource.Drawable.Text_view_border);
            info4_sensivity_txt_ext.Click -= Info4_sensivity_txt_ext_Click;
            info4_sensivity_txt_ext.Click += Info4_sensivity_txt_ext_Click;
            Menu_service_fr.ElementsEnable(infoView4_2, isFullHardware);

            // Линия разделения
            TextView separate4 = new TextView(activity) { LayoutParameters = layoutParams2 };
            separate4.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.standart_2_txt)));

            info4_sensivity_2_iv = (ImageView)infoView4_3.FindViewById(Resource.Id.info_IV);
            info4_sensivity_2_iv.LayoutParameters = paramsV1;
            info4_sensivity_2_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_sensivity_2_iv.Visibility = ViewStates.Invisible;
            info4_sensivity_2_iv.Clickable = false;
            info4_sensivity_2_iv.Click -= SaveEEPROM_Click;
            info4_sensivity_2_iv.Click += SaveEEPROM_Click;

            layoutParams = (RelativeLayout.LayoutParams)infoView4_3.FindViewById(Resource.Id.info_txt).LayoutParameters;
            layoutParams.AddRule(LayoutRules.CenterVertical);
            info4_sensivity_2_txt = (TextView)infoView4_3.FindViewById(Resource.Id.info_txt);
            // Same caption as the first sensitivity row with "2" appended, so the two can be told
            // apart.
            info4_sensivity_2_txt.Text = Enums.StringNames.Sensivity + "2";
            info4_sensivity_2_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info4_sensivity_2_txt.LayoutParameters = layoutParams;

            info4_sensivity_2_info = (TextView)infoView4_3.FindViewById(Resource.Id.info_txt_ext);
            info4_sensivity_2_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info4_sensivity_2_info.Visibility = ViewStates.Gone;

            info4_sensivity_2_txt_ext = (TextView)infoView4_3.FindViewById(Resource.Id.info_txt_ext_VAR);
            info4_sensivity_2_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info4_sensivity_2_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_sensivity_2_txt_ext.SetBackgroundResource(Resource.Drawable.Text_view_border);
            info4_sensivity_2_txt_ext.Click -= Info4_sensivity_2_txt_ext_Click;
            info4_sensivity_2_txt_ext.Click += Info4_sensivity_2_txt_ext_Click;
            Menu_service_fr.ElementsEnable(infoView4_3, isFullHardware);

            TextView separate5 = new TextView(activity) { LayoutParameters = layoutParams2 };
            separate5.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.standart_2_txt)));

            info4_rezerv_iv = (ImageView)infoView4_4.FindViewById(Resource.Id.info_IV);
            info4_rezerv_iv.LayoutParameters = paramsV1;
            info4_rezerv_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_rezerv_iv.Visibility = ViewStates.Invisible;
            info4_rezerv_iv.Clickable = false;
            info4_rezerv_iv.Click -= SaveEEPROM_Click;
            info4_rezerv_iv.Click += SaveEEPROM_Click;

            layoutParams = (RelativeLayout.LayoutParams)infoView4_4.FindViewById(Resource.Id.info_txt).LayoutParameters;
            layoutParams.AddRule(LayoutRules.CenterVertical);
            info4_rezerv_txt = (TextView)infoView4_4.FindViewById(Resource.Id.info_txt);
            info4_rezerv_txt.Text = Enums.StringNames.Rezerv;
            info4_rezerv_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info4_rezerv_txt.LayoutParameters = layoutParams;

            info4_rezerv_info = (TextView)infoView4_4.FindViewById(Resource.Id.info_txt_ext);
            info4_rezerv_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info4_rezerv_info.Visibility = ViewStates.Gone;

            info4_rezerv_txt_ext = (TextView)infoView4_4.FindViewById(Resource.Id.info_txt_ext_VAR);
            info4_rezerv_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info4_rezerv_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_rezerv_txt_ext.SetBackgroundResource(Resource.Drawable.Text_view_border);
            info4_rezerv_txt_ext.Click -= Info4_rezerv_txt_ext_Click;
            info4_rezerv_txt_ext.Click += Info4_rezerv_txt_ext_Click;
            Menu_service_fr.ElementsEnable(infoView4_4, isFullHardware);

            TextView separate6 = new TextView(activity) { LayoutParameters = layoutParams2 };
            separate6.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.standart_2_txt)));

            info4_rezerv_2_iv = (ImageView)infoView4_5.FindViewById(Resource.Id.info_IV);
            info4_rezerv_2_iv.LayoutParameters = paramsV1;
            info4_rezerv_2_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_rezerv_2_iv.Visibility = ViewStates.Invisible;
            info4_rezerv_2_iv.Clickable = false;
            info4_rezerv_2_iv.Click -= SaveEEPROM_Click;
            info4_rezerv_2_iv.Click += SaveEEPROM_Click;

            layoutParams = (RelativeLayout.LayoutParams)infoView4_5.FindViewById(Resource.Id.info_txt).LayoutParameters;
            layoutParams.AddRule(LayoutRules.CenterVertical);
            info4_rezerv_2_txt = (TextView)infoView4_5.FindViewById(Resource.Id.info_txt);
            // Caption is the reserve label plus " 2".
            info4_rezerv_2_txt.Text = Enums.StringNames.Rezerv + " 2";
            info4_rezerv_2_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info4_rezerv_2_txt.LayoutParameters = layoutParams;

            info4_rezerv_2_info = (TextView)infoView4_5.FindViewById(Resource.Id.info_txt_ext);
            info4_rezerv_2_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info4_rezerv_2_info.Visibility = ViewStates.Gone;

            info4_rezerv_2_txt_ext = (TextView)infoView4_5.FindViewById(Resource.Id.info_txt_ext_VAR);
            info4_rezerv_2_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info4_rezerv_2_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_rezerv_2_txt_ext.SetBackgroundResource(Resource.Drawable.Text_view_border);
            info4_rezerv_2_txt_ext.Click -= Info4_rezerv_2_txt_ext_Click;
            info4_rezerv_2_txt_ext.Click += Info4_rezerv_2_txt_ext_Click;
            Menu_service_fr.ElementsEnable(infoView4_5, isFullHardware);

            // The display order differs from the field order: the sensitivity row comes first and
            // the mode row second, then sensitivity 2 and the two reserve rows.
            Lay4info_ll.AddView(separate);
            Lay4info_ll.AddView(infoView4_2);
            Lay4info_ll.AddView(separate3);
            Lay4info_ll.AddView(infoView4_1);
            Lay4info_ll.AddView(separate4);
            Lay4info_ll.AddView(infoView4_3);
            Lay4info_ll.AddView(separate5);
            Lay4info_ll.AddView(infoView4_4);
            Lay4info_ll.AddView(separate6);
            Lay4info_ll.AddView(infoView4_5);
        }


        /// <summary>
        /// Sets every pending edit to -1, so UpdateInfo4 and UpdateSaveInfo show the stored bytes
        /// and GetNewEEPROM copies them unchanged.
        /// </summary>
        private void ResetSaveData()
        {
            mode = -1;
            sens = -1;
            sens2 = -1;
            rez = -1;
            rez2 = -1;
        }
        /// <summary>
        /// All five save icons share this handler. Saving is left entirely to the parent, which is
        /// what calls GetNewEEPROM to collect the edits.
        /// </summary>
        private void SaveEEPROM_Click(object sender, EventArgs e)
        {
            parent.SaveEEPROM();
        }
        /// <summary>
        /// Each of the five value-box handlers only names its request kind; SendRequest does the
        /// rest.
        /// </summary>
        private void Info4_mode_work_txt_ext_Click(object sender, EventArgs e)
        {
            SendRequest(Enums.Dialog_request.IPPA_BACK);
        }
        private void Info4_sensivity_txt_ext_Click(object sender, EventArgs e)
        {
            SendRequest(Enums.Dialog_request.IPPA_SENS);
        }
        private void Info4_sensivity_2_txt_ext_Click(object sender, EventArgs e)
        {
            SendRequest(Enums.Dialog_request.IPPA_SENS2);
        }
        private void Info4_rezerv_txt_ext_Click(object sender, EventArgs e)
        {
            SendRequest(Enums.Dialog_request.IPPA_REZ);
        }
        private void Info4_rezerv_2_txt_ext_Click(object sender, EventArgs e)
        {
            SendRequest(Enums.Dialog_request.IPPA_REZ2);
        }
        /// <summary>
        /// Does nothing until configuration bytes have been accepted, because the dialog needs the
        /// stored byte. Otherwise it records the request and opens the parent's dialog with the
        /// title, 0 and 255 (the span of a byte), the stored byte and the pending value. Tapping
        /// sensitivity with EEPROM[2] = 40 and no edit passes 40 and -1.
        /// </summary>
        private void SendRequest(Enums.Dialog_request request)
        {
            if (EEPROM == null)
            {
                return;
            }
            // Recorded before the dialog opens, so the answer can be routed to the right pending
            // field. A second tap before an answer redirects it.
            dialog_req = request;
            switch (dialog_req)
            {
                case Enums.Dialog_request.IPPA_BACK:
                    {
                        // Mode edits EEPROM byte 1, and its dialog is titled with the mode
                        // caption.
                        parent.StartDialog(Enums.StringNames.Mode_work, 0, 255, null, EEPROM[1], mode, Enums.Convert_Type.NULL);
                        break;
                    }
                case Enums.Dialog_request.IPPA_SENS:
                    {
                        parent.StartDialog(Enums.StringNames.Sensivity_full, 0, 255, null, EEPROM[2], sens, Enums.Convert_Type.NULL);
                        break;
                    }
                case Enums.Dialog_request.IPPA_SENS2:
                    {
                        parent.StartDialog(Enums.StringNames.Sensivity_full + " 2", 0, 255, null, EEPROM[3], sens2, Enums.Convert_Type.NULL);
                        break;
                    }
                case Enums.Dialog_request.IPPA_REZ:
                    {
                        // Both reserve requests reuse the full sensitivity title; only the byte
                        // index and the pending field differ.
                        parent.StartDialog(Enums.StringNames.Sensivity_full, 0, 255, null, EEPROM[4], rez, Enums.Convert_Type.NULL);
                        break;
                    }
                case Enums.Dialog_request.IPPA_REZ2:
                    {
                        parent.StartDialog(Enums.StringNames.Sensivity_full, 0, 255, null, EEPROM[5], rez2, Enums.Convert_Type.NULL);
                        break;
                    }
            }
        }
        /// <summary>
        /// Stores the dialog's answer in the pending field picked by dialog_req, then redraws the
        /// panel 4 values. When no request is open the switch matches nothing and only the redraw
        /// happens. With sens answered as 55 and EEPROM[2] = 40, the sensitivity box then shows 55
        /// formatted as pending.
        /// </summary>
        public void GetRequestAnswear(int data)
        {
            switch (dialog_req)
            {
                case Enums.Dialog_request.IPPA_BACK:
                    {
                        mode = data;
                        break;
                    }
                case Enums.Dialog_request.IPPA_SENS:
                    {
                        sens = data;
                        break;
                    }
                case Enums.Dialog_request.IPPA_SENS2:
                    {
                        sens2 = data;
                        break;
                    }
                case Enums.Dialog_request.IPPA_REZ:
                    {
                        rez = data;
                        break;
                    }
                case Enums.Dialog_request.IPPA_REZ2:
                    {
                        rez2 = data;
                        break;
                    }
            }
            // Cleared so that a stray second answer changes nothing and UpdateStID stops treating
            // a dialog as open. The save icons are not refreshed here; UpdateSaveInfo runs on the
            // next UpdateStID.
            dialog_req = Enums.Dialog_request.NULL;
            UpdateInfo4();
        }
        public void UpdateDialog()
        {
        }
        /// <summary>
        /// Builds the bytes to save. It clones EEPROM so the stored copy stays unchanged, then
        /// overwrites bytes 1 to 5 with each pending value that is not -1. With EEPROM[2] = 40 and
        /// sens = 55, the result has 55 at index 2 and every other byte copied. The pending fields
        /// are not reset here.
        /// </summary>
        internal byte[] GetNewEEPROM()
        {
            if (EEPROM == null)
            {
                return null;
            }
            byte[] new_eeprom = (byte[])EEPROM.Clone();
            byte[] old_parms = EEPROM;
            if (EEPROM != null)
            {
                // The byte cast keeps the low 8 bits, which is lossless for the 0 to 255 range
                // passed to the dialog.
                new_eeprom[1] = mode != -1 ? (byte)mode : old_parms[1];
                new_eeprom[2] = sens != -1 ? (byte)sens : old_parms[2];
                new_eeprom[3] = sens2 != -1 ? (byte)sens2 : old_parms[3];
                new_eeprom[4] = rez != -1 ? (byte)rez : old_parms[4];
                new_eeprom[5] = rez2 != -1 ? (byte)rez2 : old_parms[5];
            }
            return new_eeprom;
        }

        /// <summary>
        /// Each status packet redraws panels 1 and 2 and refreshes the save icons. While no
        /// configuration bytes have been accepted, it also asks the parent for them, so a rejected
        /// UpdateEEPROM is retried on the next packet.
        /// </summary>
        public void UpdateStID(byte[] _id)
        {
            StID = _id;
            UpdateInfo1();
            UpdateInfo2();
            if (dialog_req != Enums.Dialog_request.NULL)
            {
                UpdateDialog();
            }
            // Returns early while EEPROM is null, so the save icons stay hidden until the first
            // configuration bytes arrive.
            UpdateSaveInfo();
            if (EEPROM == null)
                parent.UpdateEEPROM();
        }
        /// <summary>
        /// Returns 1 and stores nothing while the view is missing or it and panel 3 lack window
        /// focus; otherwise it keeps the new bytes, redraws panel 4 and returns 0. Pending edits
        /// survive the replacement and are now compared against the new bytes.
        /// </summary>
        public int UpdateEEPROM(byte[] _eeprom)
        {
            if (rootView == null || !(rootView.HasWindowFocus && Lay3info_ll.HasWindowFocus))
            {
                return 1;
            }
            // The array reference is kept as given, not copied. GetNewEEPROM clones it before
            // changing anything.
            EEPROM = _eeprom;
            UpdateInfo3();
            UpdateInfo4();
            return 0;
        }


        /// <summary>
        /// Redraws panel 1 from StID byte 1 and the parent's device error word. It returns early
        /// until both the container and the status bytes exist.
        /// </summary>
        public void UpdateInfo1()
        {
            if (Lay1info_ll == null || StID == null)
            {
                return;
            }
            // dev_err is the only error value this method reads, and only its bits 2 and 3 (values
            // 4 and 8) are tested.
            Int16 dev_err = (Int16)Menu_service_fr.GetDeviceError();
            double arg1 = Menu_service_fr.GetDeviceExtError(false);
            double arg2 = Menu_service_fr.GetDeviceExtError(true);
            Int16 state = (Int16)Menu_service_fr.GetStateDevice();

            //Состояние кнопки (сигнал тревоги?)
            if ((StID[1] & 1) == 0)
            {
                // Bit 0 of StID[1] clear gives icon 1 and the not-confirmed text, while set gives
                // icon 2 and the confirmed text.
                info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                info1_alarm_info.Text = Enums.StringNames.Alarm_not_confirmed;
            }
            else
            {
                info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                info1_alarm_info.Text = Enums.StringNames.Alarm_confirmed;
            }
            // Either EEPROM error bit selects icon 2. For example, dev_err = 12 sets both bits and
            // gives the combined message, while dev_err = 4 names only the first EEPROM.
            if (((dev_err & 4) != 0) || ((dev_err & 8) != 0)) // Ошибка EEPROM1 и EEPROM2
            {
                info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                // Cleared first. The outer test guarantees at least one bit is set, so one of the
                // three branches below always writes the final text.
                info1_eeprom_info.Text = "";
                if (((dev_err & 4) != 0) && ((dev_err & 8) != 0))
                {
                    info1_eeprom_info.Text = Enums.StringNames.eeprom1 + ", 2: " + Enums.StringNames.Mistake;
                }
                else if ((dev_err & 4) != 0)
                {
                    info1_eeprom_info.Text = Enums.StringNames.eeprom1 + ": " + Enums.StringNames.Mistake;
                }
                else if ((dev_err & 8) != 0)
                {
                    info1_eeprom_info.Text = Enums.StringNames.eeprom2 + ": " + Enums.StringNames.Mistake;
                }
            }
            else
            {
                // With neither bit set, the row shows icon 1 and the normal-state text.
                info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                info1_eeprom_info.Text = Enums.StringNames.Norma;
            }
            // Shown from the first status update on, to stay; CreateInfo1 hides it again only on a
            // rebuild.
            info1_eeprom_info.Visibility = ViewStates.Visible;
            RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)info1_eeprom_txt.LayoutParameters;
            // AddRule with 0 turns CenterVertical off. This lets the caption move up to make room
            // for the secondary line that is now visible.
            layoutParams.AddRule(LayoutRules.CenterVertical, 0);
            info1_eeprom_txt.LayoutParameters = layoutParams;
        }
        public void UpdateInfo3()
        {
            if (Lay3info_ll == null)
            {
                return;
            }
        }
        /// <summary>
        /// Redraws panel 2 from StID. Nothing changes unless the array has at least four bytes, and
        /// a shorter packet leaves the panel as last drawn.
        /// </summary>
        public void UpdateInfo2()
        {
            if (Lay2info_ll == null || StID == null)
            {
                return;
            }
            if (StID.Length > 3)
            {
                // Byte 2 is shown as a value through the activity's formatter, with the third
                // argument false, as for stored values elsewhere.
                info2_flash_txt_ext.TextFormatted = activity.GetConvertValue(StID[2], 0, false, true);
                // Bit 2 of byte 1 selects the yes text with icon 2, or the no text with icon 1.
                if (((StID[1] >> 2) & 1) == 1)
                {
                    info2_pre_alarm_txt_ext.Text = "Да";
                    info2_pre_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                }
                else
                {
                    info2_pre_alarm_txt_ext.Text = "Нет";
                    info2_pre_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                }
                // Byte 3 drives the eight edge rows, bit 0 to bit 7, in the order max, min, total,
                // size copy, ident, copy, size and left/right ident. Only bit 0 uses icons 2 and
                // 1; the other bits use 1 when set and 0 when clear. For example, a value of 5
                // sets bits 0 and 2: icon 2 for max, icon 1 for total and icon 0 for the other
                // six.
                if ((StID[3] & 1) == 1)
                {
                    info2_edge_max_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                }
                else
                {
                    info2_edge_max_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                }
                if (((StID[3] >> 1) & 1) == 1)
                {
                    info2_edge_min_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                }
                else
                {
                    info2_edge_min_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
                }
                if (((StID[3] >> 2) & 1) == 1)
                {
                    info2_edge_total_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                }
                else
                {
                    info2_edge_total_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
                }
                if (((StID[3] >> 3) & 1) == 1)
                {
                    info2_edge_size_copy_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                }
                else
                {
                    info2_edge_size_copy_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
                }
                if (((StID[3] >> 4) & 1) == 1)
                {
                    info2_edge_ident_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                }
                else
                {
                    info2_edge_ident_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
                }
                if (((StID[3] >> 5) & 1) == 1)
                {
                    info2_edge_copy_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                }
                else
                {
                    info2_edge_copy_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
                }
                if (((StID[3] >> 6) & 1) == 1)
                {
                    info2_edge_size_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                }
                else
                {
                    info2_edge_size_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
                }
                if (((StID[3] >> 7) & 1) == 1)
                {
                    info2_edge_lr_ident_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                }
                else
                {
                    info2_edge_lr_ident_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
                }
            }
        }
        /// <summary>
        /// Redraws the five panel 4 value boxes. Each box shows its pending value with the third
        /// formatter argument true only when an edit exists and differs from the stored byte;
        /// otherwise it shows the stored byte with false. So mode = 7 against EEPROM[1] = 7
        /// displays as not pending.
        /// </summary>
        public void UpdateInfo4()
        {
            if (Lay4info_ll == null || EEPROM == null)
            {
                return;
            }
            if (EEPROM.Length > 3)
            {
                info4_mode_work_txt_ext.TextFormatted = ((mode != -1) && (mode != EEPROM[1])) ?
                    activity.GetConvertValue(mode, 0, true, true) :
                    activity.GetConvertValue(EEPROM[1], 0, false, true);
                info4_sensivity_txt_ext.TextFormatted = ((sens != -1) && (sens != EEPROM[2])) ?
                    activity.GetConvertValue(sens, 0, true, true) :
                    activity.GetConvertValue(EEPROM[2], 0, false, true);
                info4_sensivity_2_txt_ext.TextFormatted = ((sens2 != -1) && (sens2 != EEPROM[3])) ?
                    activity.GetConvertValue(sens2, 0, true, true) :
                    activity.GetConvertValue(EEPROM[3], 0, false, true);
                info4_rezerv_txt_ext.TextFormatted = ((rez != -1) && (rez != EEPROM[4])) ?
                    activity.GetConvertValue(rez, 0, true, true) :
                    activity.GetConvertValue(EEPROM[4], 0, false, true);
                info4_rezerv_2_txt_ext.TextFormatted = ((rez2 != -1) && (rez2 != EEPROM[5])) ?
                    activity.GetConvertValue(rez2, 0, true, true) :
                    activity.GetConvertValue(EEPROM[5], 0, false, true);
            }
        }
        /// <summary>
        /// Uses the same test as UpdateInfo4, so a save icon is visible exactly when its box shows
        /// a pending value. Needs at least six bytes for indices 1 to 5. In this class it runs from
        /// UpdateStID, so a new answer is marked on the next status packet.
        /// </summary>
        public void UpdateSaveInfo()
        {
            if (EEPROM == null || Lay4info_ll == null)
            {
                return;
            }
            if (EEPROM.Length > 5)
            {
                info4_mode_work_iv.Visibility = ((mode != -1) && (mode != EEPROM[1])) ? ViewStates.Visible : ViewStates.Invisible;
                info4_sensivity_iv.Visibility = ((sens != -1) && (sens != EEPROM[2])) ? ViewStates.Visible : ViewStates.Invisible;
                info4_sensivity_2_iv.Visibility = ((sens2 != -1) && (sens2 != EEPROM[3])) ? ViewStates.Visible : ViewStates.Invisible;
                info4_rezerv_iv.Visibility = ((rez != -1) && (rez != EEPROM[4])) ? ViewStates.Visible : ViewStates.Invisible;
                info4_rezerv_2_iv.Visibility = ((rez2 != -1) && (rez2 != EEPROM[5])) ? ViewStates.Visible : ViewStates.Invisible;
            }
        }
    }
}
