/*
 * Renders a four-section status and settings page from three inputs: status bits read through
 * Menu_service_fr, an identification array passed to UpdateStID, and a settings byte array passed
 * to UpdateEEPROM. OnCreateView inflates reusable row templates. OnActivityCreated and
 * configuration changes run UpdateLayout, whose CreateInfo1 to CreateInfo4 attach those rows to
 * containers looked up in the activity; the UpdateInfo methods then fill in icons, texts and
 * switches. Tapping a value opens a dialog through the parent, GetRequestAnswear keeps the chosen
 * number as pending, and GetNewEEPROM merges pending numbers and switch states into a copy of the
 * settings array. The layout must be built before any update shows anything, because each update
 * returns early while its container field is null.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Widget;

using static Android.Views.View;
using static Android.Widget.RelativeLayout;

using Enums;
using static Enums.Bit_Operations;
using static Enums.Convert_Type;
using static Enums.Dialog_request;
using static Enums.StateDevice;

using Switch = Android.Widget.Switch;

namespace IXBENEX.Droid
{
    public class service_bpkpa_0x0x : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Static, so one activity reference is shared by every instance of this fragment type and
        /// replaced by each constructor call. It is used to create the header and separator views
        /// and to format values in UpdateInfo4.
        /// </summary>
        static MainActivity activity;
        /// <summary>
        /// Owning menu fragment, the target of the StartDialog, SaveEEPROM, UpdateEEPROM and
        /// SetVerticalAlign calls made from this class.
        /// </summary>
        Menu_service_fr parent;
        /// <summary>
        /// Inflated deviceInfo layout. UpdateEEPROM refuses data while this is null, that is,
        /// before OnCreateView has run.
        /// </summary>
        View rootView;
        /// <summary>
        /// Wrapper that OnCreateView returns as the fragment view, with rootView as its only child.
        /// </summary>
        LinearLayout parentView;

        /// <summary>
        /// Outer containers whose orientation OnConfigurationChanged switches. They are looked up
        /// again on each change, and a null one is skipped.
        /// </summary>
        LinearLayout LayOut_ll1, LayOut_ll2;

        /// <summary>
        /// StID holds the last array passed to UpdateStID and only gates UpdateInfo2; its bytes are
        /// not read here. EEPROM holds the stored settings, read at cells 1 to 5. It stays null
        /// until UpdateEEPROM accepts an array, and while it is null dialogs, GetNewEEPROM and the
        /// settings sections do nothing.
        /// </summary>
        byte[] StID = null, EEPROM = null;
        /// <summary>
        /// Copy of Menu_service_fr.full_hardware, re-read before every rebuild; it is passed to
        /// ElementsEnable and sets Clickable on the value texts of the fourth section.
        /// </summary>
        bool isFullHardware;
        //==============================================
        RelativeLayout infoView1_1, infoView1_2, infoView1_3, infoView1_4;
        /// <summary>
        /// First section's container, found in the activity by id on each rebuild. Null means the
        /// id is not in the current view hierarchy, and UpdateInfo1 then returns at once.
        /// </summary>
        LinearLayout Lay1info_ll;
        /// <summary>
        /// Each row keeps a title text, a secondary info text and an icon, all found inside one
        /// inflated info template.
        /// </summary>
        TextView info1_alarm_txt, info1_alarm_info;
        ImageView info1_alarm_iv;
        TextView info1_eeprom_txt, info1_eeprom_info;
        ImageView info1_eeprom_iv;
        TextView info1_notification_txt, info1_notification_info;
        ImageView info1_notification_iv;
        TextView info1_power_txt, info1_power_info;
        ImageView info1_power_iv;
        //==============================================
        RelativeLayout infoView2_1, infoView2_2, infoView2_3, infoView2_4, infoView2_5, infoView2_6;
        /// <summary>
        /// Second section's container; UpdateInfo2 needs both this and StID to be non-null before
        /// it touches any row.
        /// </summary>
        LinearLayout Lay2info_ll;
        TextView info2_out1_txt, info2_out1_info;
        ImageView info2_out1_iv;
        TextView info2_out2_txt, info2_out2_info;
        ImageView info2_out2_iv;
        TextView info2_save_line_txt, info2_save_line_info;
        ImageView info2_save_line_iv;
        TextView info2_overpower_txt, info2_overpower_info;
        ImageView info2_overpower_iv;
        TextView info2_opened_txt, info2_opened_info;
        ImageView info2_opened_iv;
        TextView info2_test_txt, info2_test_info;
        ImageView info2_test_iv;
        //==============================================
        RelativeLayout infoView3_1, infoView3_2;
        /// <summary>
        /// Third section's container, holding two switch rows mirrored from bits 0 and 1 of EEPROM
        /// cell 5. UpdateEEPROM also checks its window focus before accepting data.
        /// </summary>
        LinearLayout Lay3info_ll;
        TextView info3_adr_ext_txt;
        Switch info3_adr_ext_switch;
        TextView info3_adr_ext_info;
        /// <summary>
        /// Icons in sections three and four start invisible and act as save buttons; UpdateSaveInfo
        /// shows one when the row on screen differs from the stored array.
        /// </summary>
        ImageView info3_adr_ext_iv;
        TextView info3_u_txt;
        Switch info3_u_switch;
        TextView info3_u_info;
        ImageView info3_u_iv;
        //==============================================
        LinearLayout Lay4info_ll;
        /// <summary>
        /// Rows 4_1 and 4_2 use the info_exp template with two switches each. Rows 4_3 to 4_5 use
        /// the info template and add a tappable value text taken from info_txt_exp.
        /// </summary>
        RelativeLayout infoView4_1, infoView4_2, infoView4_3, infoView4_4, infoView4_5;
        TextView info4_out1_txt;
        /// <summary>
        /// sw1 is shown checked when its bit in cell 3 is clear (bit 2 for this row, bit 3 for row
        /// 2), and sw2 when its bit is set (bit 6 or bit 7).
        /// </summary>
        Switch info4_out1_sw1, info4_out1_sw2;
        ImageView info4_out1_iv;
        TextView info4_out1_info;

        TextView info4_out2_txt;
        Switch info4_out2_sw1, info4_out2_sw2;
        ImageView info4_out2_iv;
        TextView info4_out2_info;

        TextView info4_break_txt, info4_break_txt_ext;
        ImageView info4_break_iv;
        TextView info4_break_info;
        /// <summary>
        /// Pending number picked in the dialog opened from info4_break_txt_ext, or -1 when none is
        /// pending. Static, so it is shared across instances until ResetSaveData clears it;
        /// GetNewEEPROM writes it into cell 4.
        /// </summary>
        static int br;

        TextView info4_overpower_txt, info4_overpower_txt_ext;
        ImageView info4_overpower_iv;
        TextView info4_overpower_info;
        /// <summary>
        /// Pending number for the dialog opened from info4_overpower_txt_ext, or -1; GetNewEEPROM
        /// writes it into cell 2.
        /// </summary>
        static int op;

        TextView info4_kz_txt, info4_kz_txt_ext;
        ImageView info4_kz_iv;
        TextView info4_kz_info;
        /// <summary>
        /// Pending number for the dialog opened from info4_kz_txt_ext, or -1; GetNewEEPROM writes
        /// it into cell 1.
        /// </summary>
        static int kz;
        //==============================================
        Dialog_request dialog_req;
        #region OSnova
        /// <summary>
        /// Only stores its collaborators and reads the hardware flag; no view exists yet, and views
        /// are built later in OnCreateView and OnActivityCreated.
        /// </summary>
        public service_bpkpa_0x0x (MainActivity _activity, Menu_service_fr _parent)
        {
            activity = _activity;
            parent = _parent;

            isFullHardware = Menu_service_fr.full_hardware;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Keeps this fragment instance across activity re-creation, so fields such as EEPROM,
            // StID and dialog_req survive a rotation instead of being reset.
            RetainInstance = true;
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {           
            // Every template is inflated with attachToRoot false, so the views can be added to
            // containers found later. These row views are created once per OnCreateView and
            // re-attached on every UpdateLayout rather than inflated again.
            rootView = (View)inflater.Inflate(Resource.Layout.deviceInfo, container, false);

            infoView1_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.info, container,false);
            infoView1_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.info, container, false);
            infoView1_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.info, container, false);
            infoView1_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.info, container, false);

            infoView2_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.info, container, false);
            infoView2_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.info, container, false);
            infoView2_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.info, container, false);
            infoView2_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.info, container, false);
            infoView2_5 = (RelativeLayout)inflater.Inflate(Resource.Layout.info, container, false);
            infoView2_6 = (RelativeLayout)inflater.Inflate(Resource.Layout.info, container, false);

            // Third-section rows come from the info_switch template, which supplies the
            // info_switch view that CreateInfo3 reads.
            infoView3_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.info_switch, container, false);
            infoView3_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.info_switch, container, false);

            // Rows 4_1 and 4_2 come from info_exp, which supplies info_switch2. Rows 4_3 to 4_5
            // come from info, whose info_txt_exp view CreateInfo4 uses as the value button.
            infoView4_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.info_exp, container, false);
            infoView4_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.info_exp, container, false);
            infoView4_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.info, container, false);
            infoView4_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.info, container, false);
            infoView4_5 = (RelativeLayout)inflater.Inflate(Resource.Layout.info, container, false);

            // Wraps rootView in a new LinearLayout built on the fragment's Activity and returns
            // the wrapper as the fragment view.
            parentView = new LinearLayout(Activity);
            parentView.AddView(rootView);
            return parentView;
        }
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            // The section containers are found through Activity.FindViewById, so the build runs
            // here, after the fragment view has joined the activity's hierarchy. Run from
            // OnCreateView, every lookup would return null and every CreateInfo would return
            // early.
            UpdateLayout();
            // Clears the static pending values to -1, so numbers picked on an earlier showing of
            // this page do not appear as unsaved changes.
            ResetSaveData();

            isFullHardware = Menu_service_fr.full_hardware;
        }
        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            // Looks the containers up afresh because they belong to the current view hierarchy; a
            // missing id gives null, and that container is skipped.
            LayOut_ll1 = (LinearLayout)Activity.FindViewById(Resource.Id.deviceInfoView1_ll);
            LayOut_ll2 = (LinearLayout)Activity.FindViewById(Resource.Id.deviceInfoView2_ll);

            // Landscape is decided from MainActivity's stored display sizes, not from newConfig.
            // For example width 1920 and height 1080 picks horizontal, while equal sizes fall into
            // the vertical branch.
            if (MainActivity.DisplayWidth > MainActivity.DisplayHeight)
            {
                if (LayOut_ll1 != null)
                    LayOut_ll1.Orientation = Orientation.Horizontal;

                if (LayOut_ll2 != null)
                    LayOut_ll2.Orientation = Orientation.Horizontal;

                // Rebuilds every section after the orientation change; UpdateLayout also re-reads
                // the hardware flag.
                UpdateLayout();
                return;
            }
            else
            {
                if (LayOut_ll1 != null)
                    LayOut_ll1.Orientation = Orientation.Vertical;

                if (LayOut_ll2 != null)
                    LayOut_ll2.Orientation = Orientation.Vertical;

                UpdateLayout();
                return;
            }
        }
        #endregion
        #region Layouts
        void UpdateLayout()
        {
            // Re-reads the static flag so that the enable state of switches and value texts built
            // below follows the current hardware mode.
            isFullHardware = Menu_service_fr.full_hardware;
            CreateInfo1();
            CreateInfo2();
            CreateInfo3();
            CreateInfo4();
        }

        void CreateInfo1()
        {
            // RemoveAllViews detaches the rows left from the previous build. The same infoView
            // objects are added again below, and Android refuses to add a view that still has a
            // parent, so this must come before the AddView calls at the end.
            Lay1info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.deviceInfoView1_info_ll);
            if (Lay1info_ll != null)
                Lay1info_ll.RemoveAllViews();
            else return;

            while (Lay1info_ll.ChildCount != 0) { }//ждание окончания процесса

            TextView infoLabel = new TextView(activity);
            // The header spans the container width with a 5-pixel margin on each side; SetMargins
            // takes pixels, not dip.
            LinearLayout.LayoutParams nameLabel_LLP = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            nameLabel_LLP.SetMargins(5, 5, 5, 5);
            infoLabel.LayoutParameters = nameLabel_LLP;
            infoLabel.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.gray)));
            // The header is 2 smaller than MainActivity.TextSize, row titles use TextSize, and
            // info lines use TextSize - 4. For example TextSize 18 gives 16, 18 and 14 dip.
            infoLabel.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 2);


            infoLabel.Text = Enums.StringNames.service_info1;

            info1_alarm_iv = (ImageView)infoView1_1.FindViewById(Resource.Id.info_iv);
            // The icon's RelativeLayout params are resized to TextSize * 2.5 dip, truncated to int
            // before conversion. TextSize 15 gives 37 dip, which at a density of 2 becomes 74
            // pixels.
            LayoutParams info_ivLP = (LayoutParams)info1_alarm_iv.LayoutParameters;           
            info_ivLP.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info_ivLP.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            // This one params object is then assigned to every icon in the section, so all four
            // share one size, and a change to it affects them all.
            info1_alarm_iv.LayoutParameters = info_ivLP;
            // Every icon starts with image index 0 until UpdateInfo1 sets index 1, 2 or 3 from the
            // status bits.
            info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info1_alarm_txt = (TextView)infoView1_1.FindViewById(Resource.Id.info_txt);
            info1_alarm_txt.Text = Enums.StringNames.Alarm_signal;
            info1_alarm_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info1_alarm_info = (TextView)infoView1_1.FindViewById(Resource.Id.info_txt_info);
            // The alarm info line is not hidden and its title gets no centering rule, unlike the
            // other three rows, whose info lines stay Gone until the first update.
            info1_alarm_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);


            // Each separator is a 2-pixel-tall TextView with a gray background, and one params
            // object serves every separator in the section.
            LinearLayout.LayoutParams lineLP = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 2);
            nameLabel_LLP.SetMargins(5, 5, 5, 5);

            TextView line1 = new TextView(activity);
            line1.LayoutParameters = lineLP;
            line1.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.gray)));


            //====================================


            info1_eeprom_iv = (ImageView)infoView1_2.FindViewById(Resource.Id.info_iv);
            info1_eeprom_iv.LayoutParameters = info_ivLP;
            info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info1_eeprom_txt = (TextView)infoView1_2.FindViewById(Resource.Id.info_txt);
            info1_eeprom_txt.Text = Enums.StringNames.eeprom;
            info1_eeprom_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            // The title starts vertically centered while its info line is Gone; UpdateInfo1
            // removes this rule when it shows the info line.
            LayoutParams infoView2_1_LP = (LayoutParams)infoView1_2.FindViewById(Resource.Id.info_txt).LayoutParameters;
            infoView2_1_LP.AddRule(LayoutRules.CenterVertical);
            info1_eeprom_txt.LayoutParameters = infoView2_1_LP;

            info1_eeprom_info = (TextView)infoView1_2.FindViewById(Resource.Id.info_txt_info);
            info1_eeprom_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info1_eeprom_info.Visibility = ViewStates.Gone;


            //====================================

            TextView line2 = new TextView(activity);
            line2.LayoutParameters = lineLP;
            line2.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.gray)));


            info1_notification_iv = (ImageView)infoView1_3.FindViewById(Resource.Id.info_iv);
            info1_notification_iv.LayoutParameters = info_ivLP;
            info1_notification_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info1_notification_txt = (TextView)infoView1_3.FindViewById(Resource.Id.info_txt);
            info1_notification_txt.Text = Enums.StringNames.Notification;
            info1_notification_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            LayoutParams infoView2_2_LP = (LayoutParams)infoView1_3.FindViewById(Resource.Id.info_txt).LayoutParameters;
            infoView2_2_LP.AddRule(LayoutRules.CenterVertical);
            info1_notification_txt.LayoutParameters = infoView2_2_LP;

            info1_notification_info = (TextView)infoView1_3.FindViewById(Resource.Id.info_txt_info);
            info1_notification_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info1_notification_info.Visibility = ViewStates.Gone;


            //====================================

            TextView line3 = new TextView(activity);
            line3.LayoutParameters = lineLP;
            line3.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.gray)));


            info1_power_iv = (ImageView)infoView1_4.FindViewById(Resource.Id.info_iv);
            info1_power_iv.LayoutParameters = info_ivLP;
            info1_power_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info1_power_txt = (TextView)infoView1_4.FindViewById(Resource.Id.info_txt);
            info1_power_txt.Text = Enums.StringNames.power;
            info1_power_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            LayoutParams infoView2_3_LP = (LayoutParams)infoView1_4.FindViewById(Resource.Id.info_txt).LayoutParameters;
            infoView2_3_LP.AddRule(LayoutRules.CenterVertical);
            info1_power_txt.LayoutParameters = infoView2_3_LP;

            info1_power_info = (TextView)infoView1_4.FindViewById(Resource.Id.info_txt_info);
            info1_power_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info1_power_info.Visibility = ViewStates.Gone;

            //====================================

            Lay1info_ll.AddView(infoLabel);

            // AddView order sets the on-screen order: header, then the rows with a gray line
            // between each pair.
            Lay1info_ll.AddView(infoView1_1);
            Lay1info_ll.AddView(line1);
            Lay1info_ll.AddView(infoView1_2);
            Lay1info_ll.AddView(line2);
            Lay1info_ll.AddView(infoView1_3);
            Lay1info_ll.AddView(line3);
            Lay1info_ll.AddView(infoView1_4);
        }

        void CreateInfo2()
        {
            // Second section, rebuilt with the same pattern as CreateInfo1: detach, create the
            // header, size the six icons with one shared params object, center the titles and hide
            // the info lines.
            Lay2info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.deviceInfoView2_info_ll);
            if (Lay2info_ll != null)
                Lay2info_ll.RemoveAllViews();
            else return;

            while (Lay2info_ll.ChildCount != 0) { }

            TextView infoLabel = new TextView(activity);
            LinearLayout.LayoutParams nameLabel_LLP = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            nameLabel_LLP.SetMargins(5, 5, 5, 5);
            infoLabel.LayoutParameters = nameLabel_LLP;
            infoLabel.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.gray)));
            infoLabel.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 2);
            infoLabel.Text = Enums.StringNames.service_info2;

            info2_out1_iv = (ImageView)infoView2_1.FindViewById(Resource.Id.info_iv);
            // The params resized from the first icon are assigned to all six icons below, so they
            // all share one size.
            LayoutParams info_ivLP = (LayoutParams)info2_out1_iv.LayoutParameters;
            info_ivLP.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info_ivLP.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info2_out1_iv.LayoutParameters = info_ivLP;
            info2_out1_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            // Here the centering rule is added before the title field is assigned. The order makes
            // no difference, because both statements refer to the same info_txt view.
            LayoutParams infoView2_1_LP = (LayoutParams)infoView2_1.FindViewById(Resource.Id.info_txt).LayoutParameters;
            infoView2_1_LP.AddRule(LayoutRules.CenterVertical);
            info2_out1_txt = (TextView)infoView2_1.FindViewById(Resource.Id.info_txt);
            info2_out1_txt.Text = Enums.StringNames.Out1;
            info2_out1_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info2_out1_txt.LayoutParameters = infoView2_1_LP;

            info2_out1_info = (TextView)infoView2_1.FindViewById(Resource.Id.info_txt_info);
            info2_out1_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            // Info lines begin Gone; UpdateInfo2 makes them visible, and it runs only once StID
            // has been set.
            info2_out1_info.Visibility = ViewStates.Gone;


            LinearLayout.LayoutParams lineLP = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 2);
            nameLabel_LLP.SetMargins(5, 5, 5, 5);              

            TextView line2 = new TextView(activity);
            line2.LayoutParameters = lineLP;
            line2.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.gray)));


            info2_out2_iv = (ImageView)infoView2_2.FindViewById(Resource.Id.info_iv);
            info2_out2_iv.LayoutParameters = info_ivLP;
            info2_out2_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            LayoutParams infoView2_2_LP = (LayoutParams)infoView2_2.FindViewById(Resource.Id.info_txt).LayoutParameters;
            infoView2_2_LP.AddRule(LayoutRules.CenterVertical);

            info2_out2_txt = (TextView)infoView2_2.FindViewById(Resource.Id.info_txt);
            info2_out2_txt.Text = Enums.StringNames.Out2;
            info2_out2_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info2_out2_txt.LayoutParameters = infoView2_2_LP;

            info2_out2_info = (TextView)infoView2_2.FindViewById(Resource.Id.info_txt_info);
            info2_out2_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info2_out2_info.Visibility = ViewStates.Gone;

            //====================================

            TextView line3 = new TextView(activity);
            line3.LayoutParameters = lineLP;
            line3.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.gray)));


            info2_save_line_iv = (ImageView)infoView2_3.FindViewById(Resource.Id.info_iv);
            info2_save_line_iv.LayoutParameters = info_ivLP;
            info2_save_line_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            LayoutParams infoView2_3_LP = (LayoutParams)infoView2_3.FindViewById(Resource.Id.info_txt).LayoutParameters;
            infoView2_3_LP.AddRule(LayoutRules.CenterVertical);
            info2_save_line_txt = (TextView)infoView2_3.FindViewById(Resource.Id.info_txt);
            info2_save_line_txt.Text = Enums.StringNames.Save_line;
            info2_save_line_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info2_save_line_txt.LayoutParameters = infoView2_3_LP;

            info2_save_line_info = (TextView)infoView2_3.FindViewById(Resource.Id.info_txt_info);
            info2_save_line_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info2_save_line_info.Visibility = ViewStates.Gone;

            //====================================

            TextView line4 = new TextView(activity);
            line4.LayoutParameters = lineLP;
            line4.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.gray)));


            info2_overpower_iv = (ImageView)infoView2_4.FindViewById(Resource.Id.info_iv);
            info2_overpower_iv.LayoutParameters = info_ivLP;
            info2_overpower_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info2_overpower_txt = (TextView)infoView2_4.FindViewById(Resource.Id.info_txt);
            info2_overpower_txt.Text = Enums.StringNames.Overpower;
            info2_overpower_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            LayoutParams infoView2_4_LP = (LayoutParams)infoView2_4.FindViewById(Resource.Id.info_txt).LayoutParameters;
            infoView2_4_LP.AddRule(LayoutRules.CenterVertical);
            info2_overpower_txt.LayoutParameters = infoView2_4_LP;

            info2_overpower_info = (TextView)infoView2_4.FindViewById(Resource.Id.info_txt_info);
            info2_overpower_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info2_overpower_info.Visibility = ViewStates.Gone;

            //====================================

            TextView line5 = new TextView(activity);
            line5.LayoutParameters = lineLP;
            line5.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.gray)));


            info2_opened_iv = (ImageView)infoView2_5.FindViewById(Resource.Id.info_iv);
            info2_opened_iv.LayoutParameters = info_ivLP;
            info2_opened_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info2_opened_txt = (TextView)infoView2_5.FindViewById(Resource.Id.info_txt);
            info2_opened_txt.Text = Enums.StringNames.State_btn_open;
            info2_opened_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            LayoutParams infoView2_5_LP = (LayoutParams)infoView2_5.FindViewById(Resource.Id.info_txt).LayoutParameters;
            infoView2_5_LP.AddRule(LayoutRules.CenterVertical);
            info2_opened_txt.LayoutParameters = infoView2_5_LP;

            info2_opened_info = (TextView)infoView2_5.FindViewById(Resource.Id.info_txt_info);
            info2_opened_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info2_opened_info.Visibility = ViewStates.Gone;

            //====================================

            TextView line6 = new TextView(activity);
            line6.LayoutParameters = lineLP;
            line6.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.gray)));


            info2_test_iv = (ImageView)infoView2_6.FindViewById(Resource.Id.info_iv);
            info2_test_iv.LayoutParameters = info_ivLP;
            info2_test_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info2_test_txt = (TextView)infoView2_6.FindViewById(Resource.Id.info_txt);
            info2_test_txt.Text = Enums.StringNames.State_btn_test;
            info2_test_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            LayoutParams infoView2_6_LP = (LayoutParams)infoView2_6.FindViewById(Resource.Id.info_txt).LayoutParameters;
            infoView2_6_LP.AddRule(LayoutRules.CenterVertical);
            info2_test_txt.LayoutParameters = infoView2_6_LP;

            info2_test_info = (TextView)infoView2_6.FindViewById(Resource.Id.info_txt_info);
            info2_test_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info2_test_info.Visibility = ViewStates.Gone;

            //====================================

            Lay2info_ll.AddView(infoLabel);

            Lay2info_ll.AddView(infoView2_1);
            Lay2info_ll.AddView(line2);
            Lay2info_ll.AddView(infoView2_2);
            Lay2info_ll.AddView(line3);
            Lay2info_ll.AddView(infoView2_3);
            Lay2info_ll.AddView(line4);
            Lay2info_ll.AddView(infoView2_4);
            Lay2info_ll.AddView(line5);
            Lay2info_ll.AddView(infoView2_5);
            Lay2info_ll.AddView(line6);
            Lay2info_ll.AddView(infoView2_6);

        }

        void CreateInfo3()
        {
            // Third section: two rows, each with a switch, an info line and a save icon. The
            // switches get their checked state later from UpdateInfo3, not here.
            Lay3info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.deviceInfoView3_ll);
            if (Lay3info_ll != null)
                Lay3info_ll.RemoveAllViews();
            else return;

            while (Lay3info_ll.ChildCount != 0) { }

            TextView infoLabel = new TextView(activity);
            LinearLayout.LayoutParams infoLabel_LLP = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            infoLabel_LLP.SetMargins(5, 5, 5, 5);
            infoLabel.LayoutParameters = infoLabel_LLP;
            infoLabel.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.gray)));
            infoLabel.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 2);
            infoLabel.Text = Enums.StringNames.Mode_work;

            info3_adr_ext_iv = (ImageView)infoView3_1.FindViewById(Resource.Id.info_iv);
            LayoutParams info_ivLP = (LayoutParams)info3_adr_ext_iv.LayoutParameters;           
            info_ivLP.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info_ivLP.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info3_adr_ext_iv.LayoutParameters = info_ivLP;
            // The save icon starts invisible. The -= before += keeps exactly one SaveEEPROM_Click
            // subscription, even though the same ImageView is set up again on every rebuild.
            info3_adr_ext_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info3_adr_ext_iv.Click -= SaveEEPROM_Click;
            info3_adr_ext_iv.Click += SaveEEPROM_Click;
            info3_adr_ext_iv.Visibility = ViewStates.Invisible;

            LayoutParams infoView3_1_LP = (LayoutParams)infoView3_1.FindViewById(Resource.Id.info_txt).LayoutParameters;
            infoView3_1_LP.AddRule(LayoutRules.CenterVertical);
            info3_adr_ext_txt = (TextView)infoView3_1.FindViewById(Resource.Id.info_txt);
            info3_adr_ext_txt.Text = Enums.StringNames.Adr_exp;
            info3_adr_ext_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info3_adr_ext_txt.LayoutParameters = infoView3_1_LP;

            info3_adr_ext_info = (TextView)infoView3_1.FindViewById(Resource.Id.info_txt_info);
            info3_adr_ext_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info3_adr_ext_info.Visibility = ViewStates.Gone;

            info3_adr_ext_switch = (Switch)infoView3_1.FindViewById(Resource.Id.info_switch);
            info3_adr_ext_switch.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info3_adr_ext_switch.SetTypeface(null, TypefaceStyle.Bold);
            // Enabling the row's controls is handed to Menu_service_fr.ElementsEnable with the
            // whole row and the flag read in UpdateLayout.
            Menu_service_fr.ElementsEnable(infoView3_1, isFullHardware);

            //====================================

            LinearLayout.LayoutParams lineLP = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 2);
            infoLabel_LLP.SetMargins(5, 5, 5, 5);

            TextView line2 = new TextView(activity);
            line2.LayoutParameters = lineLP;
            line2.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.gray)));


            info3_u_iv = (ImageView)infoView3_2.FindViewById(Resource.Id.info_iv);
            info3_u_iv.LayoutParameters = info_ivLP;
            info3_u_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info3_u_iv.Click -= SaveEEPROM_Click;
            info3_u_iv.Click += SaveEEPROM_Click;
            info3_u_iv.Visibility = ViewStates.Invisible;
            LayoutParams infoView3_2_LP = (LayoutParams)infoView3_2.FindViewById(Resource.Id.info_txt).LayoutParameters;
            infoView3_2_LP.AddRule(LayoutRules.CenterVertical);           

            info3_u_txt = (TextView)infoView3_2.FindViewById(Resource.Id.info_txt);
            info3_u_txt.Text = Enums.StringNames.u_full;
            info3_u_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info3_u_txt.LayoutParameters = infoView3_2_LP;

            info3_u_info = (TextView)infoView3_2.FindViewById(Resource.Id.info_txt_info);
            info3_u_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info3_u_info.Visibility = ViewStates.Gone;

            info3_u_switch = (Switch)infoView3_2.FindViewById(Resource.Id.info_switch);
            info3_u_switch.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info3_u_switch.SetTypeface(null, TypefaceStyle.Bold);
            Menu_service_fr.ElementsEnable(infoView3_2, isFullHardware);

            //====================================

            Lay3info_ll.AddView(infoLabel);

            Lay3info_ll.AddView(infoView3_1);
            Lay3info_ll.AddView(line2);
            Lay3info_ll.AddView(infoView3_2);
        }

        void CreateInfo4()
        {
            // Fourth section: two rows with a pair of switches each, then three rows whose value
            // text opens a numeric dialog. Each row also has a save icon wired like those in
            // CreateInfo3.
            Lay4info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.deviceInfoView4_ll);
            if (Lay4info_ll != null)
                Lay4info_ll.RemoveAllViews();
            else return;

            while (Lay4info_ll.ChildCount != 0) { }

            TextView infoLabel = new TextView(activity);
            LinearLayout.LayoutParams infoLabel_LLP = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            infoLabel_LLP.SetMargins(5, 5, 5, 5);
            infoLabel.LayoutParameters = infoLabel_LLP;
            infoLabel.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.gray)));
            infoLabel.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 2);
            infoLabel.Text = Enums.StringNames.service_info4;

            info4_out1_iv = (ImageView)infoView4_1.FindViewById(Resource.Id.info_iv);
            LayoutParams info_ivLP = (LayoutParams)info4_out1_iv.LayoutParameters;
            info_ivLP.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info_ivLP.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info4_out1_iv.LayoutParameters = info_ivLP;
            info4_out1_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_out1_iv.Click -= SaveEEPROM_Click;
            info4_out1_iv.Click += SaveEEPROM_Click;
            info4_out1_iv.Visibility = ViewStates.Invisible;

            LayoutParams infoView4_1_LP = (LayoutParams)(infoView4_1.FindViewById(Resource.Id.info_txt).LayoutParameters);
            infoView4_1_LP.AddRule(LayoutRules.CenterVertical);
            info4_out1_txt = (TextView)infoView4_1.FindViewById(Resource.Id.info_txt);
            info4_out1_txt.Text = Enums.StringNames.Out1;
            info4_out1_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info4_out1_txt.LayoutParameters = infoView4_1_LP;

            info4_out1_info = (TextView)infoView4_1.FindViewById(Resource.Id.info_txt_info);
            info4_out1_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info4_out1_info.Visibility = ViewStates.Gone;

            // info_switch and info_switch2 become sw1 and sw2. GetNewEEPROM writes sw1 inverted
            // and sw2 unchanged into cell 3.
            info4_out1_sw1 = (Switch)infoView4_1.FindViewById(Resource.Id.info_switch);
            info4_out1_sw1.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info4_out1_sw1.SetTypeface(null, TypefaceStyle.Bold);

            info4_out1_sw2 = (Switch)infoView4_1.FindViewById(Resource.Id.info_switch2);
            info4_out1_sw2.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info4_out1_sw2.SetTypeface(null, TypefaceStyle.Bold);
            Menu_service_fr.ElementsEnable(infoView4_1, isFullHardware);

            //====================================

            LinearLayout.LayoutParams lineLP = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 2);
            infoLabel_LLP.SetMargins(5, 5, 5, 5);

            TextView line2 = new TextView(activity);
            line2.LayoutParameters = lineLP;
            line2.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.gray)));


            info4_out2_iv = (ImageView)infoView4_2.FindViewById(Resource.Id.info_iv);
            info4_out2_iv.LayoutParameters = info_ivLP;
            info4_out2_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_out2_iv.Click -= SaveEEPROM_Click;
            info4_out2_iv.Click += SaveEEPROM_Click;
            info4_out2_iv.Visibility = ViewStates.Invisible;

            LayoutParams infoView4_2_LP = (LayoutParams)(infoView4_2.FindViewById(Resource.Id.info_txt).LayoutParameters);
            infoView4_2_LP.AddRule(LayoutRules.CenterVertical);
            info4_out2_txt = (TextView)infoView4_2.FindViewById(Resource.Id.info_txt);
            info4_out2_txt.Text = Enums.StringNames.Out2;
            info4_out2_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info4_out2_txt.LayoutParameters = infoView4_2_LP;

            info4_out2_info = (TextView)infoView4_2.FindViewById(Resource.Id.info_txt_info);
            info4_out2_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info4_out2_info.Visibility = ViewStates.Gone;

            info4_out2_sw1 = (Switch)infoView4_2.FindViewById(Resource.Id.info_switch);
            info4_out2_sw1.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info4_out2_sw1.SetTypeface(null, TypefaceStyle.Bold);

            info4_out2_sw2 = (Switch)infoView4_2.FindViewById(Resource.Id.info_switch2);
            info4_out2_sw2.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info4_out2_sw2.SetTypeface(null, TypefaceStyle.Bold);
            Menu_service_fr.ElementsEnable(infoView4_2, isFullHardware);

            //====================================

            TextView line3 = new TextView(activity);
            line3.LayoutParameters = lineLP;
            line3.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.gray)));


            info4_break_iv = (ImageView)infoView4_3.FindViewById(Resource.Id.info_iv);
            info4_break_iv.LayoutParameters = info_ivLP;
            info4_break_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_break_iv.Click -= SaveEEPROM_Click;
            info4_break_iv.Click += SaveEEPROM_Click;
            info4_break_iv.Visibility = ViewStates.Invisible;

            LayoutParams infoView4_3_LP = (LayoutParams)infoView4_3.FindViewById(Resource.Id.info_txt).LayoutParameters;
            infoView4_3_LP.AddRule(LayoutRules.CenterVertical);
            info4_break_txt = (TextView)infoView4_3.FindViewById(Resource.Id.info_txt);
            info4_break_txt.Text = Enums.StringNames.Lvl_break;
            info4_break_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info4_break_txt.LayoutParameters = infoView4_3_LP;

            info4_break_info = (TextView)infoView4_3.FindViewById(Resource.Id.info_txt_info);
            info4_break_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info4_break_info.Visibility = ViewStates.Gone;

            // The info_txt_exp view acts as a button. The selector background gives it a pressed
            // look, and UpdateInfo4 fills its text with the stored or pending value.
            info4_break_txt_ext = (TextView)infoView4_3.FindViewById(Resource.Id.info_txt_exp);
            info4_break_txt_ext.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info4_break_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_break_txt_ext.SetBackgroundResource(Resource.Drawable.button_selector);

            info4_break_txt_ext.Clickable = isFullHardware;
            // Unsubscribing first prevents repeated rebuilds on the reused view from stacking
            // Break_Click handlers, which would otherwise open the dialog more than once per tap.
            info4_break_txt_ext.Click -= Break_Click;
            info4_break_txt_ext.Click += Break_Click;
            Menu_service_fr.ElementsEnable(infoView4_3, isFullHardware);

            //====================================

            TextView line4 = new TextView(activity);
            line4.LayoutParameters = lineLP;
            line4.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.gray)));


            info4_overpower_iv = (ImageView)infoView4_4.FindViewById(Resource.Id.info_iv);
            info4_overpower_iv.LayoutParameters = info_ivLP;
            info4_overpower_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_overpower_iv.Click -= SaveEEPROM_Click;
            info4_overpower_iv.Click += SaveEEPROM_Click;
            info4_overpower_iv.Visibility = ViewStates.Invisible;

            LayoutParams infoView4_4_LP = (LayoutParams)infoView4_4.FindViewById(Resource.Id.info_txt).LayoutParameters;
            infoView4_4_LP.AddRule(LayoutRules.CenterVertical);
            info4_overpower_txt = (TextView)infoView4_4.FindViewById(Resource.Id.info_txt);
            info4_overpower_txt.Text = Enums.StringNames.Lvl_overpower;
            info4_overpower_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info4_overpower_txt.LayoutParameters = infoView4_4_LP;

            info4_overpower_info = (TextView)infoView4_4.FindViewById(Resource.Id.info_txt_info);
            info4_overpower_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info4_overpower_info.Visibility = ViewStates.Gone;

            info4_overpower_txt_ext = (TextView)infoView4_4.FindViewById(Resource.Id.info_txt_exp);
            info4_overpower_txt_ext.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info4_overpower_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_overpower_txt_ext.SetBackgroundResource(Resource.Drawable.button_selector);

            info4_overpower_txt_ext.Clickable = isFullHardware;
            info4_overpower_txt_ext.Click -= Overpower_Click;
            info4_overpower_txt_ext.Click += Overpower_Click;
            Menu_service_fr.ElementsEnable(infoView4_4, isFullHardware);

            //====================================

            TextView line5 = new TextView(activity);
            line5.LayoutParameters = lineLP;
            line5.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.gray)));


            info4_kz_iv = (ImageView)infoView4_5.FindViewById(Resource.Id.info_iv);
            info4_kz_iv.LayoutParameters = info_ivLP;
            info4_kz_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_kz_iv.Click -= SaveEEPROM_Click;
            info4_kz_iv.Click += SaveEEPROM_Click;
            info4_kz_iv.Visibility = ViewStates.Invisible;

            LayoutParams infoView4_5_LP = (LayoutParams)(infoView4_5.FindViewById(Resource.Id.info_txt).LayoutParameters);
            infoView4_5_LP.AddRule(LayoutRules.CenterVertical);
            info4_kz_txt = (TextView)infoView4_5.FindViewById(Resource.Id.info_txt);
            info4_kz_txt.Text = Enums.StringNames.Lvl_kz;
            info4_kz_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info4_kz_txt.LayoutParameters = infoView4_5_LP;

            info4_kz_info = (TextView)infoView4_5.FindViewById(Resource.Id.info_txt_info);
            info4_kz_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info4_kz_info.Visibility = ViewStates.Gone;

            info4_kz_txt_ext = (TextView)infoView4_5.FindViewById(Resource.Id.info_txt_exp);
            info4_kz_txt_ext.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info4_kz_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_kz_txt_ext.SetBackgroundResource(Resource.Drawable.button_selector);

            info4_kz_txt_ext.Clickable = isFullHardware;
            info4_kz_txt_ext.Click -= Kz_Click;
            info4_kz_txt_ext.Click += Kz_Click;
            Menu_service_fr.ElementsEnable(infoView4_5, isFullHardware);

            //====================================

            Lay4info_ll.AddView(infoLabel);

            Lay4info_ll.AddView(infoView4_1);
            Lay4info_ll.AddView(line2);
            Lay4info_ll.AddView(infoView4_2);
            Lay4info_ll.AddView(line3);
            Lay4info_ll.AddView(infoView4_3);
            Lay4info_ll.AddView(line4);
            Lay4info_ll.AddView(infoView4_4);
            Lay4info_ll.AddView(line5);
            Lay4info_ll.AddView(infoView4_5);

        }
        #endregion
        #region Dialog
        /// <summary>
        /// Stores which value the dialog edits and opens the dialog through parent.StartDialog. It
        /// passes the title, the literals 0 and 255 (the range a byte cell can hold), the byte
        /// currently stored for that value and the pending value, which is -1 if none. Before any
        /// settings array has arrived it returns without changing dialog_req.
        /// </summary>
        void SendRequest(Dialog_request request)
        {
            if (EEPROM == null)
                return;

            // dialog_req keeps this request until GetRequestAnswear uses it to route the dialog's
            // answer.
            dialog_req = request;
            switch (dialog_req)
            {
                // Each request reads its own cell: BPKPA_BREAK reads cell 4, BPKPA_OVERPOWER cell
                // 2 and BPKPA_KZ cell 1, the same cells GetNewEEPROM writes back.
                case BPKPA_BREAK:
                    parent.StartDialog(StringNames.Lvl_break, 0, 255, null, EEPROM[4], br, VOLT);
                    return;
                case BPKPA_OVERPOWER:
                    parent.StartDialog(StringNames.Lvl_overpower, 0, 255, null, EEPROM[2], op, VOLT);
                    return;
                case BPKPA_KZ:
                    parent.StartDialog(StringNames.Lvl_kz, 0, 255, null, EEPROM[1], kz, VOLT);
                    return;
                default: return;
            }
        }

        /// <summary>
        /// Every save icon in sections three and four calls this same handler, so which icon was
        /// tapped makes no difference; the parent decides what is saved.
        /// </summary>
        private void SaveEEPROM_Click(object sender, System.EventArgs e) { parent.SaveEEPROM(); }
        private void Break_Click(object sender, System.EventArgs e) { SendRequest(BPKPA_BREAK); }
        private void Overpower_Click(object sender, System.EventArgs e) { SendRequest(BPKPA_OVERPOWER); }
        private void Kz_Click(object sender, System.EventArgs e) { SendRequest(BPKPA_KZ); }

        /// <summary>
        /// -1 marks "nothing pending". Dialog values fit a byte (0 to 255), so -1 can never match a
        /// stored cell, and UpdateInfo4 and UpdateSaveInfo test for it separately.
        /// </summary>
        void ResetSaveData()
        {
            br = -1;
            op = -1;
            kz = -1;
        }
        #endregion
        #region GetData
        /// <summary>
        /// Receives the number chosen in the dialog; dialog_req, set by SendRequest, decides which
        /// pending field takes it, and any other request value drops the number. dialog_req is then
        /// reset to NULL so a stray later answer cannot overwrite the same field. UpdateInfo4
        /// redraws the value texts, but the save icons change only when UpdateSaveInfo next runs.
        /// </summary>
        public void GetRequestAnswear(int data)
        {
            switch (dialog_req)
            {
                case BPKPA_BREAK:
                    br = data;
                    break;
                case BPKPA_OVERPOWER:
                    op = data;
                    break;
                case BPKPA_KZ:
                    kz = data;
                    break;
            }

            dialog_req = Dialog_request.NULL;
            UpdateInfo4();
        }
        #endregion
        #region Update
        public void UpdateDialog()
        {
        }

        /// <summary>
        /// Builds the array to save as a clone of EEPROM, so the stored array itself stays
        /// unchanged, and merges in pending numbers and the current switch states. It returns null
        /// before any array has arrived. It indexes cells 1 to 5 and reads switches from sections
        /// three and four, so both sections must have been built.
        /// </summary>
        internal byte[] GetNewEEPROM()
        {
            if (EEPROM == null)
                return null;
            byte[] new_eeprom = (byte[])EEPROM.Clone();

            // A pending value replaces its cell only when one is set. The byte cast keeps the low
            // 8 bits, which is exact for any value from 0 to 255.
            if (kz != -1) new_eeprom[1] = (byte)kz;
            if (op != -1) new_eeprom[2] = (byte)op;

            // sw1 states are written inverted, matching UpdateInfo4, which shows sw1 checked when
            // the bit is clear. For example EEPROM[3] = 0x04 with row 1's sw1 now checked writes
            // bit 2 clear, giving 0x00 if nothing else changes.
            SetBit_State(ref new_eeprom[3], 2, !info4_out1_sw1.Checked);
            SetBit_State(ref new_eeprom[3], 3, !info4_out2_sw1.Checked);

            // sw2 states are written as shown into bits 6 and 7.
            SetBit_State(ref new_eeprom[3], 6, info4_out1_sw2.Checked);
            SetBit_State(ref new_eeprom[3], 7, info4_out2_sw2.Checked);

            if (br != -1) new_eeprom[4] = (byte)br;

            // Bits 0 and 1 of cell 5 take the third section's switches as shown, the same mapping
            // UpdateInfo3 reads.
            SetBit_State(ref new_eeprom[5], 0, info3_adr_ext_switch.Checked);
            SetBit_State(ref new_eeprom[5], 1, info3_u_switch.Checked);
            return new_eeprom;
        }

        /// <summary>
        /// Stores the identification array first, because UpdateInfo2 returns early while StID is
        /// null, and then refreshes sections one and two from the status read through
        /// Menu_service_fr. In this class UpdateSaveInfo is called only from here, so the save
        /// icons follow switch edits each time this method runs.
        /// </summary>
        public void UpdateStID(byte[] _id)
        {
            StID = _id;
            UpdateInfo1();
            UpdateInfo2();
            // dialog_req stays non-NULL from SendRequest until GetRequestAnswear, so UpdateDialog
            // runs on every call made while a dialog answer is pending.
            if (dialog_req != Dialog_request.NULL)
                UpdateDialog();

            UpdateSaveInfo();
            // While no settings array is held, each call asks the parent for one.
            if (EEPROM == null)
                parent.UpdateEEPROM();
        }

        /// <summary>
        /// Accepts a settings array only while rootView exists and both it and the third section's
        /// container have window focus. Otherwise it returns 1 and leaves EEPROM unchanged. On
        /// success it stores the reference, not a copy, reloads the switches and value texts from
        /// it, and returns 0. The reload overwrites switch edits on screen that have not been
        /// saved.
        /// </summary>
        public int UpdateEEPROM(byte[] _eeprom)
        {
            if (rootView == null || !rootView.HasWindowFocus || !Lay3info_ll.HasWindowFocus)
                return 1;

            EEPROM = _eeprom;
            UpdateInfo3();
            UpdateInfo4();

            return 0;
        }

        /// <summary>
        /// Reads the error word and the extended error word once and sets all four rows from single
        /// bits. The normal branch of each row uses icon index 1, and the flagged branches use 2 or
        /// 3.
        /// </summary>
        public void UpdateInfo1()
        {
            if (Lay1info_ll == null)
                return;

            int err = Menu_service_fr.GetDeviceError(), extErr = Menu_service_fr.GetDeviceExtError(false);

            #region Alarm
            // Alarm row: the state st_Alarm from Menu_service_fr.GetStateDevice selects icon 2 and
            // the confirmed text; any other state selects icon 1 and the not-confirmed text.
            if (Menu_service_fr.GetStateDevice() != st_Alarm)
            {
                info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                info1_alarm_info.Text = StringNames.Alarm_not_confirmed;
            }
            else
            {
                info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                info1_alarm_info.Text = StringNames.Alarm_confirmed;
            }
            #endregion

            #region EEPROM
            // Bits 2 and 3 of err are tested separately. err = 12 (binary 1100) sets both and
            // gives the combined text, while err = 4 gives only the first store's text.
            if (((err >> 2) & 1) != 0 || ((err >> 3) & 1) != 0)
            {
                info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                // The text is cleared first, but the three branches below cover every case that
                // passes the outer test, so one of them always sets it.
                info1_eeprom_info.Text = "";
                if (((err >> 2) & 1) != 0 && ((err >> 3) & 1) != 0)
                    info1_eeprom_info.Text = StringNames.eeprom1 + ", 2: " + StringNames.Mistake;
                else if (((err >> 2) & 1) != 0)
                    info1_eeprom_info.Text = StringNames.eeprom1 + ": " + StringNames.Mistake;
                else if (((err >> 3) & 1) != 0)
                    info1_eeprom_info.Text = StringNames.eeprom2 + ": " + StringNames.Mistake;
            }
            else
            {
                info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                info1_eeprom_info.Text = StringNames.Norma;
            }
            // Showing the info line goes together with removing the centering rule added at build
            // time (AddRule with 0), since the title no longer sits alone in the row.
            info1_eeprom_info.Visibility = ViewStates.Visible;
            LayoutParams info1_eeprom_txt_LP = (LayoutParams)info1_eeprom_txt.LayoutParameters;
            info1_eeprom_txt_LP.AddRule(LayoutRules.CenterVertical, 0);
            info1_eeprom_txt.LayoutParameters = info1_eeprom_txt_LP;
            #endregion

            #region Notification
            // Priority is bit 10, then bit 12, then bit 11. For example extErr = 0x1800 (bits 11
            // and 12) shows the Break_ text with icon 3.
            if (((extErr >> 10) & 1) != 0)
            {
                info1_notification_info.Text = StringNames.Activetes_full;
                info1_notification_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
            }
            else if (((extErr >> 12) & 1) != 0)
            {
                info1_notification_info.Text = StringNames.Break_;
                info1_notification_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
            }
            else if (((extErr >> 11) & 1) != 0)
            {
                info1_notification_info.Text = StringNames.Kz_full;
                info1_notification_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
            }
            else
            {
                info1_notification_info.Text = StringNames.Norma;
                info1_notification_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
            }
            info1_notification_info.Visibility = ViewStates.Visible;
            LayoutParams info1_notification_txt_LP = (LayoutParams)info1_notification_txt.LayoutParameters;
            info1_notification_txt_LP.AddRule(LayoutRules.CenterVertical, 0);
            info1_notification_txt.LayoutParameters = info1_notification_txt_LP;
            #endregion

            #region Power
            // The power row tests bit 0 and bit 5 of extErr. extErr = 33 (bits 0 and 5) gives the
            // combined text, and extErr = 1 gives only the first.
            if ((extErr & 1) != 0 || ((extErr >> 5) & 1) != 0)
            {
                info1_power_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                info1_power_info.Text = "";
                if ((extErr & 1) != 0 && ((extErr >> 5) & 1) != 0)
                    info1_power_info.Text = StringNames.power + "1,2: " + StringNames.Error;
                else if ((extErr & 1) != 0)
                    info1_power_info.Text = StringNames.power + " 1: " + StringNames.Error;
                else if (((extErr >> 5) & 1) != 0)
                    info1_power_info.Text = StringNames.power + " 2: " + StringNames.Error;
            }
            else
            {
                info1_power_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                info1_power_info.Text = StringNames.Norma;
            }
            info1_power_info.Visibility = ViewStates.Visible;
            LayoutParams info1_power_txt_LP = (LayoutParams)info1_power_txt.LayoutParameters;
            info1_power_txt_LP.AddRule(LayoutRules.CenterVertical, 0);
            info1_power_txt.LayoutParameters = info1_power_txt_LP;

            #endregion
        }

        /// <summary>
        /// Needs both the second-section container and StID, but reads only the extended error
        /// word. Each of the six rows shows icon 1 and Norma when its bits are clear.
        /// </summary>
        public void UpdateInfo2()
        {
            if (Lay2info_ll == null || StID == null)
                return;

            int _extError = Menu_service_fr.GetDeviceExtError(false);

            // Output row 1 priority: bit 2 (icon 2, Alarm), then bit 4 (icon 3, Break_), then bit
            // 3 (icon 3, kz). For example 0x18 has bits 3 and 4 set and shows Break_.
            if (((_extError >> 2) & 1) != 0)
            {
                info2_out1_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                info2_out1_info.Text = StringNames.Alarm;
            }
            else if (((_extError >> 4) & 1) != 0)
            {
                info2_out1_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
                info2_out1_info.Text = StringNames.Break_;
            }
            else if (((_extError >> 3) & 1) != 0)
            {
                info2_out1_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
                info2_out1_info.Text = StringNames.kz;
            }
            else
            {
                info2_out1_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                info2_out1_info.Text = StringNames.Norma;
            }
            info2_out1_info.Visibility = ViewStates.Visible;
            // Realigning the title once its info line is visible is handed to
            // parent.SetVerticalAlign, unlike UpdateInfo1, which removes the rule inline.
            parent.SetVerticalAlign(info2_out1_txt, false);

            // Output row 2 uses bits 7, 9 and 8 in the same priority pattern that row 1 uses for
            // bits 2, 4 and 3.
            if (((_extError >> 7) & 1) != 0)
            {
                info2_out2_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                info2_out2_info.Text = StringNames.Alarm;
            }
            else if (((_extError >> 9) & 1) != 0)
            {
                info2_out2_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
                info2_out2_info.Text = StringNames.Break_;
            }
            else if (((_extError >> 8) & 1) != 0)
            {
                info2_out2_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
                info2_out2_info.Text = StringNames.kz;
            }
            else
            {
                info2_out2_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                info2_out2_info.Text = StringNames.Norma;
            }
            info2_out2_info.Visibility = ViewStates.Visible;
            parent.SetVerticalAlign(info2_out2_txt, false);

            // The remaining rows each test one bit (15, 14, 16 and 17 in order) and show icon 3
            // when it is set.
            if (((_extError >> 15) & 1) != 0)
            {
                info2_save_line_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
                info2_save_line_info.Text = StringNames.kz;
            }
            else
            {
                info2_save_line_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                info2_save_line_info.Text = StringNames.Norma;
            }
            info2_save_line_info.Visibility = ViewStates.Visible;
            parent.SetVerticalAlign(info2_save_line_txt, false);

            if (((_extError >> 14) & 1) != 0)
            {
                info2_overpower_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
                info2_overpower_info.Text = StringNames.kz;
            }
            else
            {
                info2_overpower_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                info2_overpower_info.Text = StringNames.Norma;
            }
            info2_overpower_info.Visibility = ViewStates.Visible;
            parent.SetVerticalAlign(info2_overpower_txt, false);

            if (((_extError >> 16) & 1) != 0)
            {
                info2_opened_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
                info2_opened_info.Text = StringNames.Open_block;
            }
            else
            {
                info2_opened_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                info2_opened_info.Text = StringNames.Norma;
            }
            info2_opened_info.Visibility = ViewStates.Visible;
            parent.SetVerticalAlign(info2_opened_txt, false);

            if (((_extError >> 17) & 1) != 0)
            {
                info2_test_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
                info2_test_info.Text = StringNames.Activetes_full;
            }
            else
            {
                info2_test_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                info2_test_info.Text = StringNames.Norma;
            }
            info2_test_info.Visibility = ViewStates.Visible;
            parent.SetVerticalAlign(info2_test_txt, false);
        }

        /// <summary>
        /// Loads the two switches from cell 5 and overwrites whatever is on screen. Arrays too
        /// short to hold cell 5 leave the switches as they were.
        /// </summary>
        public void UpdateInfo3()
        {
            if (Lay3info_ll == null || EEPROM == null)
                return;

            if (EEPROM.Length > 5)
            {
                // Bit 0 drives the first switch and bit 1 the second; EEPROM[5] = 2 unchecks the
                // first and checks the second.
                info3_adr_ext_switch.Checked = ((EEPROM[5] >> 0) & 1) != 0;
                info3_u_switch.Checked = ((EEPROM[5] >> 1) & 1) != 0;
            }
        }

        /// <summary>
        /// Loads the fourth section's switches from cell 3 and shows the three values, each as
        /// stored or pending. The length test only guards cells up to 4.
        /// </summary>
        public void UpdateInfo4()
        {
            if (Lay4info_ll == null || EEPROM == null)
                return;

            if (EEPROM.Length > 4)
            {
                // EEPROM[3] = 0x44 (bits 2 and 6) shows row 1's sw1 off and sw2 on, while row 2
                // (bits 3 and 7 clear) shows sw1 on and sw2 off.
                info4_out1_sw1.Checked = ((EEPROM[3] >> 2) & 1) == 0;
                info4_out1_sw2.Checked = ((EEPROM[3] >> 6) & 1) == 1;

                info4_out2_sw1.Checked = ((EEPROM[3] >> 3) & 1) == 0;
                info4_out2_sw2.Checked = ((EEPROM[3] >> 7) & 1) == 1;

                // Shows the stored byte when nothing is pending or the pending number equals it;
                // otherwise shows the pending number, with GetConvertValue's third argument true.
                // For example EEPROM[4] = 120 and br = 120 is shown as the stored value.
                info4_break_txt_ext.TextFormatted = (Java.Lang.ICharSequence)(br == -1 || br == EEPROM[4] ? activity.GetConvertValue(EEPROM[4], 0, false, false, VOLT) : activity.GetConvertValue(br, 0, true, false, VOLT));//строка
                info4_overpower_txt_ext.TextFormatted = (Java.Lang.ICharSequence)(op == -1 || op == EEPROM[2] ? activity.GetConvertValue(EEPROM[2], 0, false, false, VOLT) : activity.GetConvertValue(op, 0, true, false, VOLT));//строка
                info4_kz_txt_ext.TextFormatted = (Java.Lang.ICharSequence)(kz == -1 || kz == EEPROM[1] ? activity.GetConvertValue(EEPROM[1], 0, false, false, VOLT) : activity.GetConvertValue(kz, 0, true, false, VOLT));//строка
            }
        }

        /// <summary>
        /// Shows a save icon on each row whose on-screen state differs from the stored array. It
        /// needs an array of at least six bytes and both settings sections to be built.
        /// </summary>
        public void UpdateSaveInfo()
        {
            if (EEPROM == null || Lay3info_ll == null || Lay4info_ll == null)
                return;

            if (EEPROM.Length > 5)
            {
                // Third-section switches mirror their bits directly, so any mismatch between
                // switch and bit shows the icon.
                info3_adr_ext_iv.Visibility = info3_adr_ext_switch.Checked != (((EEPROM[5] >> 0) & 1) != 0) ? ViewStates.Visible : ViewStates.Invisible;
                info3_u_iv.Visibility = info3_u_switch.Checked != (((EEPROM[5] >> 1) & 1) != 0) ? ViewStates.Visible : ViewStates.Invisible;

                // Because sw1 is loaded inverted, sw1.Checked equal to "bit set" means it has
                // changed, and for sw2, Checked equal to "bit clear" means it has changed. With
                // EEPROM[3] = 0, sw1 loads checked and sw2 unchecked; unchecking sw1 makes false
                // equal "bit set" (false), and the icon appears.
                info4_out1_iv.Visibility = info4_out1_sw1.Checked == (((EEPROM[3] >> 2) & 1) != 0) || info4_out1_sw2.Checked == (((EEPROM[3] >> 6) & 1) != 1) ? ViewStates.Visible : ViewStates.Invisible;
                info4_out2_iv.Visibility = info4_out2_sw1.Checked == (((EEPROM[3] >> 3) & 1) != 0) || info4_out2_sw2.Checked == (((EEPROM[3] >> 7) & 1) != 1) ? ViewStates.Visible : ViewStates.Invisible;

                // Value rows show the icon only for a real pending number that differs from the
                // stored byte, so picking the stored number again hides it.
                info4_break_iv.Visibility = br != -1 && br != EEPROM[4] ? ViewStates.Visible : ViewStates.Invisible;

                info4_overpower_iv.Visibility = op != -1 && op != EEPROM[2] ? ViewStates.Visible : ViewStates.Invisible;

                info4_kz_iv.Visibility = kz != -1 && kz != EEPROM[1] ? ViewStates.Visible : ViewStates.Invisible;
            }
        }
        #endregion
    }
}
