/*
 * Builds and refreshes a service screen fragment that shows a device's status bytes and lets the
 * user stage changes to its settings bytes before they are saved. The parent service menu pushes
 * status through UpdateStID and settings through UpdateEEPROM. The four CreateInfo methods rebuild
 * the views, the UpdateInfo methods fill them from StID and EEPROM, and UpdateSaveInfo shows a
 * save icon beside each staged value that differs from the stored one. Tapping a value in the
 * fourth block opens a dialog through the parent via SendRequest, and the chosen number comes back
 * through GetRequestAnswear into static pending fields that hold -1 when nothing is staged.
 * GetNewEEPROM merges those pending values and the switch states into a copy of EEPROM, and each
 * UpdateInfo method returns early until its container has been built.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Bluetooth;
using Android.Media;
using Android.Util;
using Android.Hardware;
using Android.Hardware.Usb;
using String = System.String;
using Android.Text;
using IXBENEX.Droid;
using Enums;
using Android.InputMethodServices;
using Android.Support.V4.App;
using static Android.Views.View;
using static Android.Net.Wifi.WifiManager;
using System;


namespace IXBENEX.Droid
{
    /// <summary>
    /// All its data comes from the parent: StID and EEPROM arrive through UpdateStID and
    /// UpdateEEPROM, and staged values leave through GetNewEEPROM and the parent's SaveEEPROM.
    /// </summary>
    public class Service_ipdota_0x02_0x07 : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Static, so every instance of this fragment shares the activity from the most recent
        /// constructor call. It is the context for the title and divider views and the formatter
        /// for every value through GetConvertValue.
        /// </summary>
        private static MainActivity activity;
        /// <summary>
        /// Parent service menu. It opens value dialogs (StartDialog, SetDialogCurrent), receives
        /// SaveEEPROM calls from the save icons, and gets asked for settings by UpdateStID while
        /// EEPROM is still null.
        /// </summary>
        private Menu_service_fr parent;

        /// <summary>
        /// Inflated service_0x02_0x07 layout. UpdateEEPROM treats a null rootView, or one without
        /// window focus, as not ready and refuses the new settings.
        /// </summary>
        private View rootView;
        /// <summary>
        /// Wrapper returned from OnCreateView; rootView is its only child.
        /// </summary>
        private LinearLayout parentView;

        /// <summary>
        /// Containers looked up from the activity in CheckRotate; their orientation is switched
        /// between horizontal and vertical to follow the display's proportions.
        /// </summary>
        LinearLayout LayOut_ll1;
        LinearLayout LayOut_ll2;

        /// <summary>
        /// Replaced as a whole by UpdateStID and null until the first call. The low nibble of index
        /// 0 selects which EEPROM byte holds the fon0dbm value, index 1 carries the status bits for
        /// block 1, and indexes 2 and 3 are shown in block 2.
        /// </summary>
        private byte[] StID;                                    //св-е изделия
        /// <summary>
        /// Set only by UpdateEEPROM. While it is null, SendRequest, UpdateInfo3, UpdateInfo4 and
        /// UpdateSaveInfo do nothing and GetNewEEPROM returns null. Bytes 1, 2, 3 and 5 are the
        /// ones read and staged here.
        /// </summary>
        private byte[] EEPROM;                                  //настройки пользователя
        /// <summary>
        /// Copy of Menu_service_fr.full_hardware, re-read in the constructor, in OnActivityCreated
        /// and in every UpdateLayout, then passed to ElementsEnable for each editable row.
        /// </summary>
        bool isFullHardware;

        /// <summary>
        /// Block 1 rows, each a separate inflation of infoview2_1, so the same child IDs resolve to
        /// different widgets in each row.
        /// </summary>
        RelativeLayout infoView1_1, infoView1_2, infoView1_3, infoView1_4, infoView1_5;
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

        /// <summary>
        /// Block 2 rows, inflated from infoview2_1; the two that are added show StID[2] and
        /// StID[3].
        /// </summary>
        RelativeLayout infoView2_1, infoView2_2, infoView2_3;
        private LinearLayout Lay2info_ll;
        private TextView info2_lvl_zero_txt, info2_lvl_zero_txt_ext, info2_lvl_zero_info;
        private ImageView info2_lvl_zero_iv;
        private TextView info2_lvl_fon_txt, info2_lvl_fon_txt_ext, info2_lvl_fon_info;
        private ImageView info2_lvl_fon_iv;

        /// <summary>
        /// Block 3 rows, inflated from infoview2_2, which adds a switch. The four switches behave
        /// as an exclusive group through their CheckedChange handlers.
        /// </summary>
        RelativeLayout infoView3_1, infoView3_2, infoView3_3, infoView3_4;
        private LinearLayout Lay3info_ll;
        private TextView info3_ipdota_txt, info3_iptma_txt, info3_ipra_nc_txt, info3_ipra_no_txt;
        private Switch info3_ipdota_switch, info3_iptma_switch, info3_ipra_nc_switch, info3_ipra_no_switch;
        private TextView info3_ipdota_info, info3_iptma_info, info3_ipra_nc_info, info3_ipra_no_info;
        private ImageView info3_ipdota_iv, info3_iptma_iv, info3_ipra_nc_iv, info3_ipra_no_iv;

        /// <summary>
        /// Block 4 rows. infoView4_6 uses the switch layout infoview2_2 for double scan, and the
        /// others use infoview2_1 with a tappable value field.
        /// </summary>
        RelativeLayout infoView4_1, infoView4_2, infoView4_4, infoView4_5, infoView4_6;
        private LinearLayout Lay4info_ll;
        private TextView info4_alarm_txt, info4_alarm_txt_ext, info4_alarm_info;
        private ImageView info4_alarm_iv;
        private TextView info4_atten1_txt, info4_atten1_txt_ext, info4_atten1_info;
        private ImageView info4_atten1_iv;
        private TextView info4_fon0dbm_txt, info4_fon0dbm_txt_ext, info4_fon0dbm_info;
        private ImageView info4_fon0dbm_iv;
        private TextView info4_time_txt, info4_time_txt_ext, info4_time_info;
        private ImageView info4_time_iv;
        private TextView info4_doublescan_txt;
        private Switch info4_doublescan_switch;
        private TextView info4_doublescan_info;
        private ImageView info4_doublescan_iv;


        /// <summary>
        /// Which dialog is open through the parent, or NULL when none is. SendRequest sets it,
        /// UpdateDialog and GetRequestAnswear read it, and GetRequestAnswear clears it once an
        /// answer arrives.
        /// </summary>
        Dialog_request dialog_req = Dialog_request.NULL;

        /// <summary>
        /// Staged dialog values, where -1 means nothing is staged. They are static, so they outlive
        /// a single fragment instance until ResetSaveData runs in OnActivityCreated. A staged value
        /// equal to the stored byte counts as unchanged in the display and save-icon checks.
        /// </summary>
        static int alarm, atten1, fon0dbm, time;
        //************************************************************************  OnCreate  *******************************************************

        public Service_ipdota_0x02_0x07(MainActivity _activity, Menu_service_fr _parent)
        {
            // Assigns the static field, so creating a second instance changes the activity seen by
            // the first.
            activity = _activity;
            parent = _parent;
            // Also read in OnActivityCreated and UpdateLayout, so a later change of the menu flag
            // is picked up on the next rebuild.
            isFullHardware = Menu_service_fr.full_hardware;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Keeps this fragment object across activity recreation, together with rootView, the
            // row views and the staged fields, instead of constructing a new instance.
            RetainInstance = true;
        }

        /// <summary>
        /// Creates the views but fills none of them; the containers are populated later by
        /// UpdateLayout, starting from OnActivityCreated.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated with attachToRoot false and attached only through parentView below. The
            // Lay*info_ll containers inside it are found later through Activity.FindViewById,
            // which finds them only once this layout is in the activity's hierarchy.
            rootView = inflater.Inflate(Resource.Layout.service_0x02_0x07, container, false);
            // Each row is inflated once per view creation and reused by every later CreateInfo
            // call. CreateInfo clears its container first, so a row that already has a parent can
            // be added again.
            infoView1_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.infoview2_1, container, false);
            infoView1_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.infoview2_1, container, false);
            infoView1_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.infoview2_1, container, false);
            infoView1_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.infoview2_1, container, false);
            infoView1_5 = (RelativeLayout)inflater.Inflate(Resource.Layout.infoview2_1, container, false);

            infoView2_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.infoview2_1, container, false);
            infoView2_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.infoview2_1, container, false);
            infoView2_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.infoview2_1, container, false);

            // Block 3 rows use infoview2_2, which holds infoview2_2_switch as well as the icon,
            // text and info views.
            infoView3_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.infoview2_2, container, false);
            infoView3_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.infoview2_2, container, false);
            infoView3_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.infoview2_2, container, false);
            infoView3_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.infoview2_2, container, false);
            
            infoView4_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.infoview2_1, container, false);
            infoView4_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.infoview2_1, container, false);

            infoView4_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.infoview2_1, container, false);
            infoView4_5 = (RelativeLayout)inflater.Inflate(Resource.Layout.infoview2_1, container, false);

            infoView4_6 = (RelativeLayout)inflater.Inflate(Resource.Layout.infoview2_2, container, false);

            // Plain LinearLayout created with the fragment's Activity as context; returning it
            // makes it the fragment's view.
            parentView = new LinearLayout(Activity);
            parentView.AddView(rootView);
            return parentView;
        }
        //************************************************

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            // Builds all four blocks once the activity exists, because CreateInfo reaches the
            // containers through Activity.
            UpdateLayout();

            // Clears staged values left in the static fields by an earlier instance. CheckRotate
            // then rebuilds the layout a second time with the orientation applied.
            ResetSaveData();
            isFullHardware = Menu_service_fr.full_hardware;
            CheckRotate();
        }
        /// <summary>
        /// Runs on configuration changes delivered to this fragment; it re-applies orientation and
        /// rebuilds all four blocks with the current text size.
        /// </summary>
        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            CheckRotate();
        }

        //***************************************************** создание изображение элементов формы ************************************************

        /// <summary>
        /// определение ориентации дисплея, развертывание сообщений информации 
        /// </summary>
        private void CheckRotate()
        {
            // Looked up on each call because the hierarchy may have been recreated. Either lookup
            // may return null, which is why each is checked below.
            LayOut_ll1 = (LinearLayout)Activity.FindViewById(Resource.Id.LayOut_ll1);
            LayOut_ll2 = (LinearLayout)Activity.FindViewById(Resource.Id.LayOut_ll2);
            // Width greater than height counts as landscape, and a square display takes the
            // vertical branch. Example: 1920 by 1080 gives horizontal containers, and 1080 by 1920
            // gives vertical ones.
            if (MainActivity.DisplayWidth > MainActivity.DisplayHeight)
            {//при горизонтальной ориентации
                if (LayOut_ll1 != null) LayOut_ll1.Orientation = Android.Widget.Orientation.Horizontal;
                if (LayOut_ll2 != null) LayOut_ll2.Orientation = Android.Widget.Orientation.Horizontal;
                // Both branches rebuild after changing orientation, so every CheckRotate ends with
                // a full UpdateLayout.
                UpdateLayout();
            }
            else
            {//при вертикальной
                if (LayOut_ll1 != null) LayOut_ll1.Orientation = Android.Widget.Orientation.Vertical;
                if (LayOut_ll2 != null) LayOut_ll2.Orientation = Android.Widget.Orientation.Vertical;
                UpdateLayout();
            }
        }

        /// <summary>
        /// Rebuilds the four blocks in order. Each CreateInfo stops on its own when its container
        /// is missing, so some blocks can be built while others are not.
        /// </summary>
        private void UpdateLayout()
        {
            // Refreshed before the CreateInfo calls because CreateInfo3 and CreateInfo4 pass it to
            // ElementsEnable.
            isFullHardware = Menu_service_fr.full_hardware;
            // A rebuild resets the block 1 status icons, hides the info lines and hides the save
            // icons until UpdateInfo1 and UpdateSaveInfo run again. Value fields and switches keep
            // their contents because the same row views are reused.
            CreateInfo1();
            CreateInfo2();
            CreateInfo3();
            CreateInfo4();
        }

        /// <summary>
        /// заполнение блока 1, определение текстовых строк
        /// </summary>
        private void CreateInfo1()
        {
            // If the container is not in the activity's hierarchy, this returns without building
            // and leaves Lay1info_ll null, so UpdateInfo1 skips as well.
            Lay1info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.Lay1info_ll);
            if (Lay1info_ll != null)
            {
                // Detaches the title, dividers and rows of the previous build so the reused rows
                // can be added again.
                Lay1info_ll.RemoveAllViews();
                while (Lay1info_ll.ChildCount != 0) { }
            }
            else
            {
                return;
            }

            // Title strip: full width, 5 px margins, blue background, and text two sp smaller than
            // MainActivity.TextSize.
            TextView DevElementsTitle1 = new TextView(activity);            //верхний заголовок
            LinearLayout.LayoutParams DevElementsInfoItem1 = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            DevElementsInfoItem1.SetMargins(5, 5, 5, 5);
            DevElementsTitle1.LayoutParameters = DevElementsInfoItem1;
            DevElementsTitle1.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.Blue_Text)));
            DevElementsTitle1.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 2);
            DevElementsTitle1.Text = StringNames.service_info1;

            // Icon side is TextSize times 2.5, truncated to an int and converted from sp to
            // pixels. For TextSize 16 that is 40 sp, or 80 px at a scaled density of 2.
            info1_comp_iv = (ImageView)infoView1_1.FindViewById(Resource.Id.infoview2_1_iv);
            // This LayoutParams object is then given to all five block 1 icons. The size set here
            // applies to each of them, and a later change to the object changes them all.
            RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)info1_comp_iv.LayoutParameters;
            layoutParams.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            layoutParams.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info1_comp_iv.LayoutParameters = layoutParams;
            // GetIconInfo(0) is the icon shown before any status arrives; UpdateInfo1 replaces it
            // with index 1, 2 or 3 from the status bits.
            info1_comp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info1_comp_txt = (TextView)infoView1_1.FindViewById(Resource.Id.infoview2_1_txt);
            info1_comp_txt.Text = StringNames.Alarm_signal;
            info1_comp_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            // This info line is not hidden, and its title gets no centering rule, so UpdateInfo1
            // only has to fill its text.
            info1_comp_info = (TextView)infoView1_1.FindViewById(Resource.Id.infoview2_1_info);
            info1_comp_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);

            // Divider params: full width and 2 px high. One object is shared by all dividers of
            // the block.
            LinearLayout.LayoutParams layoutParams4 = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 2);
            DevElementsInfoItem1.SetMargins(5, 5, 5, 5);
            TextView divider4 = new TextView(activity) { LayoutParameters = layoutParams4 };
            divider4.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.Blue_Text)));

            info1_eeprom_iv = (ImageView)infoView1_2.FindViewById(Resource.Id.infoview2_1_iv);
            info1_eeprom_iv.LayoutParameters = layoutParams;
            info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info1_eeprom_txt = (TextView)infoView1_2.FindViewById(Resource.Id.infoview2_1_txt);
            info1_eeprom_txt.Text = StringNames.eeprom;
            info1_eeprom_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            // While the info line is Gone, the title is centered vertically in its row.
            // UpdateInfo1 removes this rule when it makes the info line visible, so the title
            // stops centering once the info shows.
            RelativeLayout.LayoutParams layoutParams1 = (RelativeLayout.LayoutParams)infoView1_2.FindViewById(Resource.Id.infoview2_1_txt).LayoutParameters;
            layoutParams1.AddRule(LayoutRules.CenterVertical);
            info1_eeprom_txt.LayoutParameters = layoutParams1;
            info1_eeprom_info = (TextView)infoView1_2.FindViewById(Resource.Id.infoview2_1_info);
            info1_eeprom_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info1_eeprom_info.Visibility = ViewStates.Gone;

            TextView divider5 = new TextView(activity) { LayoutParameters = layoutParams4 };
            divider5.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.Blue_Text)));

            info1_senslvl_iv = (ImageView)infoView1_3.FindViewById(Resource.Id.infoview2_1_iv);
            info1_senslvl_iv.LayoutParameters = layoutParams;
            info1_senslvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info1_senslvl_txt = (TextView)infoView1_3.FindViewById(Resource.Id.infoview2_1_txt);
            info1_senslvl_txt.SetText(Resource.String.lvl_signal);
            info1_senslvl_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            RelativeLayout.LayoutParams layoutParams2 = (RelativeLayout.LayoutParams)infoView1_3.FindViewById(Resource.Id.infoview2_1_txt).LayoutParameters;
            layoutParams2.AddRule(LayoutRules.CenterVertical);
            info1_senslvl_txt.LayoutParameters = layoutParams2;
            info1_senslvl_info = (TextView)infoView1_3.FindViewById(Resource.Id.infoview2_1_info);
            info1_senslvl_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info1_senslvl_info.Visibility = ViewStates.Gone;

            TextView divider6 = new TextView(activity) { LayoutParameters = layoutParams4 };
            divider6.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.Blue_Text)));

            info1_zerolvl_iv = (ImageView)infoView1_4.FindViewById(Resource.Id.infoview2_1_iv);
            info1_zerolvl_iv.LayoutParameters = layoutParams;
            info1_zerolvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info1_zerolvl_txt = (TextView)infoView1_4.FindViewById(Resource.Id.infoview2_1_txt);
            info1_zerolvl_txt.Text = StringNames.range_zero;
            info1_zerolvl_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            RelativeLayout.LayoutParams layoutParams3 = (RelativeLayout.LayoutParams)infoView1_4.FindViewById(Resource.Id.infoview2_1_txt).LayoutParameters;
            layoutParams3.AddRule(LayoutRules.CenterVertical);
            info1_zerolvl_txt.LayoutParameters = layoutParams3;
            info1_zerolvl_info = (TextView)infoView1_4.FindViewById(Resource.Id.infoview2_1_info);
            info1_zerolvl_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info1_zerolvl_info.Visibility = ViewStates.Gone;

            TextView divider7 = new TextView(activity) { LayoutParameters = layoutParams4 };
            divider7.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.Blue_Text)));

            info1_fonlvl_iv = (ImageView)infoView1_5.FindViewById(Resource.Id.infoview2_1_iv);
            info1_fonlvl_iv.LayoutParameters = layoutParams;
            info1_fonlvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info1_fonlvl_txt = (TextView)infoView1_5.FindViewById(Resource.Id.infoview2_1_txt);
            info1_fonlvl_txt.Text = StringNames.range_fon;
            info1_fonlvl_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            RelativeLayout.LayoutParams layoutParams5 = (RelativeLayout.LayoutParams)infoView1_5.FindViewById(Resource.Id.infoview2_1_txt).LayoutParameters;
            layoutParams5.AddRule(LayoutRules.CenterVertical);
            info1_fonlvl_txt.LayoutParameters = layoutParams5;
            info1_fonlvl_info = (TextView)infoView1_5.FindViewById(Resource.Id.infoview2_1_info);
            info1_fonlvl_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info1_fonlvl_info.Visibility = ViewStates.Gone;

            // AddView order is the on-screen order: the title, then the five rows with a divider
            // between each pair.
            Lay1info_ll.AddView(DevElementsTitle1);
            Lay1info_ll.AddView(infoView1_1);
            Lay1info_ll.AddView(divider4);
            Lay1info_ll.AddView(infoView1_2);
            Lay1info_ll.AddView(divider5);
            Lay1info_ll.AddView(infoView1_3);
            Lay1info_ll.AddView(divider6);
            Lay1info_ll.AddView(infoView1_4);
            Lay1info_ll.AddView(divider7);
            Lay1info_ll.AddView(infoView1_5);
        }

        /// <summary>
        /// заполнение блока 2, определение текстовых строк
        /// </summary>
        private void CreateInfo2()
        {
            // Same rebuild pattern as block 1. The container is found and cleared; if it is
            // missing, Lay2info_ll stays null and UpdateInfo2 does nothing.
            Lay2info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.Lay2info_ll);
            if (Lay2info_ll != null)
            {
                Lay2info_ll.RemoveAllViews();
                while (Lay2info_ll.ChildCount != 0) { }
            }
            else
            {
                return;
            }
            //************************************************************ Информация блока2
            TextView DevElementsTitle1 = new TextView(activity);
            LinearLayout.LayoutParams DevElementsInfoItem1 = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            DevElementsInfoItem1.SetMargins(5, 5, 5, 5);
            DevElementsTitle1.LayoutParameters = DevElementsInfoItem1;
            DevElementsTitle1.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.Blue_Text)));
            DevElementsTitle1.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 2);
            DevElementsTitle1.Text = StringNames.service_info2;

            //***************** порог 0
            info2_lvl_zero_iv = (ImageView)infoView2_1.FindViewById(Resource.Id.infoview2_1_iv);
            RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)info2_lvl_zero_iv.LayoutParameters;
            layoutParams.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            layoutParams.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info2_lvl_zero_iv.LayoutParameters = layoutParams;
            info2_lvl_zero_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            // Invisible rather than Gone, so the icon still reserves its space in the row.
            info2_lvl_zero_iv.Visibility = ViewStates.Invisible;
            info2_lvl_zero_txt = (TextView)infoView2_1.FindViewById(Resource.Id.infoview2_1_txt);
            info2_lvl_zero_txt.Text = StringNames.Lvl_zero;
            info2_lvl_zero_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            RelativeLayout.LayoutParams layoutParams1 = (RelativeLayout.LayoutParams)infoView2_1.FindViewById(Resource.Id.infoview2_1_txt).LayoutParameters;
            layoutParams1.AddRule(LayoutRules.CenterVertical);
            info2_lvl_zero_txt.LayoutParameters = layoutParams1;
            info2_lvl_zero_info = (TextView)infoView2_1.FindViewById(Resource.Id.infoview2_1_info);
            info2_lvl_zero_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info2_lvl_zero_info.Visibility = ViewStates.Gone;

            // The txt_ext field shows the value itself, filled by UpdateInfo2 from StID[2]. No
            // click handler is attached, so the value here is display only.
            info2_lvl_zero_txt_ext = (TextView)infoView2_1.FindViewById(Resource.Id.infoview2_1_txt_ext);
            info2_lvl_zero_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info2_lvl_zero_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            // Block 2 uses shape_border, and the tappable value fields of block 4 use
            // shape_border1.
            info2_lvl_zero_txt_ext.SetBackgroundResource(Resource.Drawable.shape_border);

            //divider
            LinearLayout.LayoutParams layoutParams4 = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 2);
            DevElementsInfoItem1.SetMargins(5, 5, 5, 5);
            TextView divider4 = new TextView(activity) { LayoutParameters = layoutParams4 };
            divider4.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.Blue_Text)));

            //***************** порог фон
            info2_lvl_fon_iv = (ImageView)infoView2_2.FindViewById(Resource.Id.infoview2_1_iv);
            info2_lvl_fon_iv.LayoutParameters = layoutParams;
            info2_lvl_fon_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            info2_lvl_fon_iv.Visibility = ViewStates.Invisible;
            info2_lvl_fon_txt = (TextView)infoView2_2.FindViewById(Resource.Id.infoview2_1_txt);
            info2_lvl_fon_txt.Text = StringNames.Lvl_fon;
            info2_lvl_fon_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            RelativeLayout.LayoutParams layoutParams2 = (RelativeLayout.LayoutParams)infoView2_2.FindViewById(Resource.Id.infoview2_1_txt).LayoutParameters;
            layoutParams2.AddRule(LayoutRules.CenterVertical);
            info2_lvl_fon_txt.LayoutParameters = layoutParams2;
            info2_lvl_fon_info = (TextView)infoView2_2.FindViewById(Resource.Id.infoview2_1_info);
            info2_lvl_fon_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info2_lvl_fon_info.Visibility = ViewStates.Gone;

            info2_lvl_fon_txt_ext = (TextView)infoView2_2.FindViewById(Resource.Id.infoview2_1_txt_ext);
            info2_lvl_fon_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info2_lvl_fon_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info2_lvl_fon_txt_ext.SetBackgroundResource(Resource.Drawable.shape_border);

            // Block 2 shows the title and two value rows separated by one divider.
            Lay2info_ll.AddView(DevElementsTitle1);
            Lay2info_ll.AddView(infoView2_1);
            Lay2info_ll.AddView(divider4);
            Lay2info_ll.AddView(infoView2_2);
        }

        /// <summary>
        /// заполнение блока 3, определение текстовых строк
        /// </summary>
        private void CreateInfo3()
        {
            // Same rebuild pattern; a missing container leaves Lay3info_ll null, which also stops
            // UpdateInfo3, UpdateSaveInfo and UpdateEEPROM's refresh path.
            Lay3info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.Lay3info_ll);
            if (Lay3info_ll != null)
            {
                Lay3info_ll.RemoveAllViews();
                while (Lay3info_ll.ChildCount != 0) { }
            }
            else
            {
                return;
            }
            //************************************************************ Информация блока3
            TextView DevElementsTitle1 = new TextView(activity);
            LinearLayout.LayoutParams DevElementsInfoItem1 = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            DevElementsInfoItem1.SetMargins(5, 5, 5, 5);
            DevElementsTitle1.LayoutParameters = DevElementsInfoItem1;
            DevElementsTitle1.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.Blue_Text)));
            DevElementsTitle1.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 2);
            DevElementsTitle1.Text = StringNames.Mode_work;

            LinearLayout.LayoutParams layoutParams4 = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 2);
            DevElementsInfoItem1.SetMargins(5, 5, 5, 5);

            //***************** Режим работы: по длительности / по току светодиода / по импульсной мощности
            info3_ipdota_iv = (ImageView)infoView3_1.FindViewById(Resource.Id.infoview2_1_iv);
            // layoutParams0 sizes every block 3 icon with the same TextSize times 2.5 rule as the
            // other blocks.
            RelativeLayout.LayoutParams layoutParams0 = (RelativeLayout.LayoutParams)info3_ipdota_iv.LayoutParameters;
            layoutParams0.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            layoutParams0.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info3_ipdota_iv.LayoutParameters = layoutParams0;
            // The red save icon starts non-clickable; UpdateSaveInfo later sets its visibility
            // from the switch state.
            info3_ipdota_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info3_ipdota_iv.Visibility = ViewStates.Invisible;               //скроем до появления изменений struct_desk
            info3_ipdota_iv.Clickable = false;
            // Removing the handler before adding it keeps exactly one subscription, because
            // CreateInfo3 runs on every UpdateLayout against the same reused ImageView.
            info3_ipdota_iv.Click -= SaveIcon_Click;
            info3_ipdota_iv.Click += SaveIcon_Click;

            RelativeLayout.LayoutParams layoutParams2 = (RelativeLayout.LayoutParams)infoView3_1.FindViewById(Resource.Id.infoview2_1_txt).LayoutParameters;
            layoutParams2.AddRule(LayoutRules.CenterVertical);
            info3_ipdota_txt = (TextView)infoView3_1.FindViewById(Resource.Id.infoview2_1_txt);
            info3_ipdota_txt.Text = StringNames.ipdota;
            info3_ipdota_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info3_ipdota_txt.LayoutParameters = layoutParams2;

            info3_ipdota_info = (TextView)infoView3_1.FindViewById(Resource.Id.infoview2_1_info);
            info3_ipdota_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info3_ipdota_info.Visibility = ViewStates.Gone;

            // The switch state is read by GetNewEEPROM and UpdateSaveInfo and reset by UpdateInfo3
            // whenever new settings arrive.
            info3_ipdota_switch = (Switch)infoView3_1.FindViewById(Resource.Id.infoview2_2_switch);
            info3_ipdota_switch.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info3_ipdota_switch.SetTypeface(null, TypefaceStyle.Bold);
            // Passes the whole row and isFullHardware to Menu_service_fr.ElementsEnable; each
            // editable row in blocks 3 and 4 gets this call.
            Menu_service_fr.ElementsEnable(infoView3_1, isFullHardware);

            //divider
            TextView divider4 = new TextView(activity) { LayoutParameters = layoutParams4 };
            divider4.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.Blue_Text)));

            //***************** Режим импульса: по переднему фронту / по вершине / по уровню амплитуды
            info3_iptma_iv = (ImageView)infoView3_2.FindViewById(Resource.Id.infoview2_1_iv);
            info3_iptma_iv.LayoutParameters = layoutParams0;
            info3_iptma_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info3_iptma_iv.Visibility = ViewStates.Invisible;               //скроем до появления изменений struct_desk
            info3_iptma_iv.Clickable = false;
            // iptma shares SaveIcon_Click with ipdota. The ipra rows and all of block 4 use
            // SaveEEPROM_Click, which does not look at Clickable.
            info3_iptma_iv.Click -= SaveIcon_Click;
            info3_iptma_iv.Click += SaveIcon_Click;

            info3_iptma_txt = (TextView)infoView3_2.FindViewById(Resource.Id.infoview2_1_txt);
            info3_iptma_txt.Text = StringNames.iptma;
            info3_iptma_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            RelativeLayout.LayoutParams layoutParams5 = (RelativeLayout.LayoutParams)infoView3_2.FindViewById(Resource.Id.infoview2_1_txt).LayoutParameters;
            layoutParams5.AddRule(LayoutRules.CenterVertical);
            info3_iptma_txt.LayoutParameters = layoutParams5;
            info3_iptma_info = (TextView)infoView3_2.FindViewById(Resource.Id.infoview2_1_info);
            info3_iptma_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info3_iptma_info.Visibility = ViewStates.Gone;

            info3_iptma_switch = (Switch)infoView3_2.FindViewById(Resource.Id.infoview2_2_switch);
            info3_iptma_switch.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info3_iptma_switch.SetTypeface(null, TypefaceStyle.Bold);
            Menu_service_fr.ElementsEnable(infoView3_2, isFullHardware);

            //divider
            TextView divider5 = new TextView(activity) { LayoutParameters = layoutParams4 };
            divider5.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.Blue_Text)));

            //***************** Алгоритм по уровню выброса в допусковом поле: нормально закрытый / нормально открытый
            info3_ipra_nc_iv = (ImageView)infoView3_3.FindViewById(Resource.Id.infoview2_1_iv);
            info3_ipra_nc_iv.LayoutParameters = layoutParams0;
            info3_ipra_nc_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info3_ipra_nc_iv.Visibility = ViewStates.Invisible;               //скроем до появления изменений struct_desk
            info3_ipra_nc_iv.Clickable = false;
            // Any tap on this icon goes straight to parent.SaveEEPROM, and a tap is possible only
            // while UpdateSaveInfo keeps the icon visible.
            info3_ipra_nc_iv.Click -= SaveEEPROM_Click;
            info3_ipra_nc_iv.Click += SaveEEPROM_Click;

            RelativeLayout.LayoutParams layoutParams1 = (RelativeLayout.LayoutParams)infoView3_3.FindViewById(Resource.Id.infoview2_1_txt).LayoutParameters;
            layoutParams1.AddRule(LayoutRules.CenterVertical);
            info3_ipra_nc_txt = (TextView)infoView3_3.FindViewById(Resource.Id.infoview2_1_txt);
            info3_ipra_nc_txt.Text = StringNames.ipra_nc;
            info3_ipra_nc_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info3_ipra_nc_txt.LayoutParameters = layoutParams1;
            info3_ipra_nc_info = (TextView)infoView3_3.FindViewById(Resource.Id.infoview2_1_info);
            info3_ipra_nc_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info3_ipra_nc_info.Visibility = ViewStates.Gone;

            info3_ipra_nc_switch = (Switch)infoView3_3.FindViewById(Resource.Id.infoview2_2_switch);
            info3_ipra_nc_switch.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info3_ipra_nc_switch.SetTypeface(null, TypefaceStyle.Bold);
            Menu_service_fr.ElementsEnable(infoView3_3, isFullHardware);

            //divider
            TextView divider6 = new TextView(activity) { LayoutParameters = layoutParams4 };
            divider6.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.Blue_Text)));

            //***************** Алгоритм по уровню фона в допусковом поле: нормально закрытый / нормально открытый
            info3_ipra_no_iv = (ImageView)infoView3_4.FindViewById(Resource.Id.infoview2_1_iv);
            info3_ipra_no_iv.LayoutParameters = layoutParams0;
            info3_ipra_no_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info3_ipra_no_iv.Visibility = ViewStates.Invisible;               //скроем до появления изменений struct_desk
            info3_ipra_no_iv.Clickable = false;
            info3_ipra_no_iv.Click -= SaveEEPROM_Click;
            info3_ipra_no_iv.Click += SaveEEPROM_Click;

            RelativeLayout.LayoutParams layoutParams3 = (RelativeLayout.LayoutParams)infoView3_4.FindViewById(Resource.Id.infoview2_1_txt).LayoutParameters;
            layoutParams3.AddRule(LayoutRules.CenterVertical);
            info3_ipra_no_txt = (TextView)infoView3_4.FindViewById(Resource.Id.infoview2_1_txt);
            info3_ipra_no_txt.Text = StringNames.ipra_no;
            info3_ipra_no_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info3_ipra_no_txt.LayoutParameters = layoutParams3;
            info3_ipra_no_info = (TextView)infoView3_4.FindViewById(Resource.Id.infoview2_1_info);
            info3_ipra_no_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info3_ipra_no_info.Visibility = ViewStates.Gone;

            info3_ipra_no_switch = (Switch)infoView3_4.FindViewById(Resource.Id.infoview2_2_switch);
            info3_ipra_no_switch.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info3_ipra_no_switch.SetTypeface(null, TypefaceStyle.Bold);
            Menu_service_fr.ElementsEnable(infoView3_4, isFullHardware);

            //***************** Отработка переключателей
            info3_ipdota_switch.CheckedChange -= Info3_ipdota_switch_CheckedChange;
            info3_ipdota_switch.CheckedChange += Info3_ipdota_switch_CheckedChange;
            info3_iptma_switch.CheckedChange -= Info3_iptma_switch_CheckedChange;
            info3_iptma_switch.CheckedChange += Info3_iptma_switch_CheckedChange;
            info3_ipra_nc_switch.CheckedChange -= Info3_ipra_nc_switch_CheckedChange;
            info3_ipra_nc_switch.CheckedChange += Info3_ipra_nc_switch_CheckedChange;
            info3_ipra_no_switch.CheckedChange -= Info3_ipra_no_switch_CheckedChange;
            info3_ipra_no_switch.CheckedChange += Info3_ipra_no_switch_CheckedChange;
            //*****************

            Lay3info_ll.AddView(DevElementsTitle1);

            // Block 3 shows the four mode rows in creation order, separated by dividers.
            Lay3info_ll.AddView(infoView3_1);
            Lay3info_ll.AddView(divider4);
            Lay3info_ll.AddView(infoView3_2);
            Lay3info_ll.AddView(divider5);
            Lay3info_ll.AddView(infoView3_3);
            Lay3info_ll.AddView(divider6);
            Lay3info_ll.AddView(infoView3_4);
        }

        /// <summary>
        /// заполнение блока 4, определение текстовых строк
        /// </summary>
        private void CreateInfo4()
        {
            // Same rebuild pattern; if the container is missing, Lay4info_ll stays null and
            // UpdateInfo4 and UpdateSaveInfo do nothing.
            Lay4info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.Lay4info_ll);
            if (Lay4info_ll != null)
            {
                Lay4info_ll.RemoveAllViews();
                while (Lay4info_ll.ChildCount != 0) { }
            }
            else
            {
                return;
            }
            
            TextView DevElementsTitle1 = new TextView(activity);                //верхний заголовок Режим имитации
            LinearLayout.LayoutParams DevElementsInfoItem1 = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            DevElementsInfoItem1.SetMargins(5, 5, 5, 5);
            DevElementsTitle1.LayoutParameters = DevElementsInfoItem1;
            DevElementsTitle1.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.Blue_Text)));
            DevElementsTitle1.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 2);
            DevElementsTitle1.Text = StringNames.service_info4;

            // Divider params for block 4: full width, 2 px high, shared by its four dividers.
            LinearLayout.LayoutParams layoutParams5 = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 2);
            DevElementsInfoItem1.SetMargins(5, 5, 5, 5);

            //********************* значение_порога_ALARM
            info4_alarm_iv = (ImageView)infoView4_1.FindViewById(Resource.Id.infoview2_1_iv);
            // layoutParams1 is shared by all five block 4 icons, so they all get the same size.
            RelativeLayout.LayoutParams layoutParams1 = (RelativeLayout.LayoutParams)info4_alarm_iv.LayoutParameters;
            layoutParams1.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            layoutParams1.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info4_alarm_iv.LayoutParameters = layoutParams1;
            info4_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_alarm_iv.Visibility = ViewStates.Invisible;               //скроем до появления изменений struct_desk
            info4_alarm_iv.Clickable = false;
            // Staged block 4 changes are saved through SaveEEPROM_Click, which calls the parent
            // without checking Clickable.
            info4_alarm_iv.Click -= SaveEEPROM_Click;
            info4_alarm_iv.Click += SaveEEPROM_Click;

            RelativeLayout.LayoutParams layoutParams2 = (RelativeLayout.LayoutParams)infoView4_1.FindViewById(Resource.Id.infoview2_1_txt).LayoutParameters;
            layoutParams2.AddRule(LayoutRules.CenterVertical);
            info4_alarm_txt = (TextView)infoView4_1.FindViewById(Resource.Id.infoview2_1_txt);
            info4_alarm_txt.Text = StringNames.Alarm;
            info4_alarm_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info4_alarm_txt.LayoutParameters = layoutParams2;

            info4_alarm_info = (TextView)infoView4_1.FindViewById(Resource.Id.infoview2_1_info);
            info4_alarm_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info4_alarm_info.Visibility = ViewStates.Gone;

            info4_alarm_txt_ext = (TextView)infoView4_1.FindViewById(Resource.Id.infoview2_1_txt_ext);
            info4_alarm_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info4_alarm_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_alarm_txt_ext.SetBackgroundResource(Resource.Drawable.shape_border1);
            // Tapping the value opens the alarm dialog through SendRequest with IPDOTA_ALARM;
            // remove-then-add keeps a single handler across rebuilds.
            info4_alarm_txt_ext.Click -= Info4_alarm_txt_ext_Click;
            info4_alarm_txt_ext.Click += Info4_alarm_txt_ext_Click;
            Menu_service_fr.ElementsEnable(infoView4_1, isFullHardware);

            //divider
            TextView divider4 = new TextView(activity) { LayoutParameters = layoutParams5 };
            divider4.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.Blue_Text)));

            //********************* Аттенюатор 1
            info4_atten1_iv = (ImageView)infoView4_2.FindViewById(Resource.Id.infoview2_1_iv);
            info4_atten1_iv.LayoutParameters = layoutParams1;
            info4_atten1_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_atten1_iv.Visibility = ViewStates.Invisible;               //скроем до появления изменений struct_desk
            info4_atten1_iv.Clickable = false;
            info4_atten1_iv.Click -= SaveEEPROM_Click;
            info4_atten1_iv.Click += SaveEEPROM_Click;

            RelativeLayout.LayoutParams layoutParams3 = (RelativeLayout.LayoutParams)infoView4_2.FindViewById(Resource.Id.infoview2_1_txt).LayoutParameters;
            layoutParams3.AddRule(LayoutRules.CenterVertical);
            info4_atten1_txt = (TextView)infoView4_2.FindViewById(Resource.Id.infoview2_1_txt);
            info4_atten1_txt.SetText(Resource.String.lvl_atten1);
            info4_atten1_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info4_atten1_txt.LayoutParameters = layoutParams3;

            info4_atten1_info = (TextView)infoView4_2.FindViewById(Resource.Id.infoview2_1_info);
            info4_atten1_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info4_atten1_info.Visibility = ViewStates.Gone;

            info4_atten1_txt_ext = (TextView)infoView4_2.FindViewById(Resource.Id.infoview2_1_txt_ext);
            info4_atten1_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info4_atten1_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_atten1_txt_ext.SetBackgroundResource(Resource.Drawable.shape_border1);
            // Opens the atten1 dialog, whose current value is EEPROM[1].
            info4_atten1_txt_ext.Click -= Info4_atten1_txt_ext_Click;
            info4_atten1_txt_ext.Click += Info4_atten1_txt_ext_Click;
            Menu_service_fr.ElementsEnable(infoView4_2, isFullHardware);

            //divider
            TextView divider5 = new TextView(activity) { LayoutParameters = layoutParams5 };
            divider5.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.Blue_Text)));

            //********************* Фон 0 dBm
            info4_fon0dbm_iv = (ImageView)infoView4_4.FindViewById(Resource.Id.infoview2_1_iv);
            info4_fon0dbm_iv.LayoutParameters = layoutParams1;
            info4_fon0dbm_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_fon0dbm_iv.Visibility = ViewStates.Invisible;               //скроем до появления изменений struct_desk
            info4_fon0dbm_iv.Clickable = false;
            info4_fon0dbm_iv.Click -= SaveEEPROM_Click;
            info4_fon0dbm_iv.Click += SaveEEPROM_Click;

            info4_fon0dbm_txt = (TextView)infoView4_4.FindViewById(Resource.Id.infoview2_1_txt);
            info4_fon0dbm_txt.Text = StringNames.fon0dbm;
            info4_fon0dbm_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            RelativeLayout.LayoutParams layoutParams4 = (RelativeLayout.LayoutParams)infoView4_4.FindViewById(Resource.Id.infoview2_1_txt).LayoutParameters;
            layoutParams4.AddRule(LayoutRules.CenterVertical);
            info4_fon0dbm_txt.LayoutParameters = layoutParams4;
            info4_fon0dbm_info = (TextView)infoView4_4.FindViewById(Resource.Id.infoview2_1_info);
            info4_fon0dbm_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info4_fon0dbm_info.Visibility = ViewStates.Gone;

            info4_fon0dbm_txt_ext = (TextView)infoView4_4.FindViewById(Resource.Id.infoview2_1_txt_ext);
            info4_fon0dbm_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info4_fon0dbm_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_fon0dbm_txt_ext.SetBackgroundResource(Resource.Drawable.shape_border1);
            // Opens the fon0dbm dialog, whose stored value comes from EEPROM[1] or EEPROM[5]
            // depending on the StID[0] low nibble.
            info4_fon0dbm_txt_ext.Click -= Info4_fon0dbm_txt_ext_Click;
            info4_fon0dbm_txt_ext.Click += Info4_fon0dbm_txt_ext_Click;
            Menu_service_fr.ElementsEnable(infoView4_4, isFullHardware);

            //divider
            TextView divider6 = new TextView(activity) { LayoutParameters = layoutParams5 };
            divider6.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.Blue_Text)));

            //********************* Время импульса
            info4_time_iv = (ImageView)infoView4_5.FindViewById(Resource.Id.infoview2_1_iv);
            info4_time_iv.LayoutParameters = layoutParams1;
            info4_time_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_time_iv.Visibility = ViewStates.Invisible;               //скроем до появления изменений struct_desk
            info4_time_iv.Clickable = false;
            info4_time_iv.Click -= SaveEEPROM_Click;
            info4_time_iv.Click += SaveEEPROM_Click;

            RelativeLayout.LayoutParams layoutParams6 = (RelativeLayout.LayoutParams)infoView4_5.FindViewById(Resource.Id.infoview2_1_txt).LayoutParameters;
            layoutParams6.AddRule(LayoutRules.CenterVertical);
            info4_time_txt = (TextView)infoView4_5.FindViewById(Resource.Id.infoview2_1_txt);
            info4_time_txt.Text = StringNames.Duration_full;
            info4_time_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info4_time_txt.LayoutParameters = layoutParams6;

            info4_time_info = (TextView)infoView4_5.FindViewById(Resource.Id.infoview2_1_info);
            info4_time_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info4_time_info.Visibility = ViewStates.Gone;

            info4_time_txt_ext = (TextView)infoView4_5.FindViewById(Resource.Id.infoview2_1_txt_ext);
            info4_time_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info4_time_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_time_txt_ext.SetBackgroundResource(Resource.Drawable.shape_border1);
            // Opens the time dialog, limited to 0 to 15 because the value occupies the low four
            // bits of EEPROM[3].
            info4_time_txt_ext.Click -= Info4_time_txt_ext_Click;
            info4_time_txt_ext.Click += Info4_time_txt_ext_Click;
            Menu_service_fr.ElementsEnable(infoView4_5, isFullHardware);

            //divider
            TextView divider7 = new TextView(activity) { LayoutParameters = layoutParams5 };
            divider7.SetBackgroundColor(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.Color.Blue_Text)));

            //***************** 2-х кратное сканирование
            info4_doublescan_iv = (ImageView)infoView4_6.FindViewById(Resource.Id.infoview2_1_iv);
            info4_doublescan_iv.LayoutParameters = layoutParams1;
            info4_doublescan_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_doublescan_iv.Visibility = ViewStates.Invisible;               //скроем до появления изменений struct_desk
            info4_doublescan_iv.Clickable = false;
            info4_doublescan_iv.Click -= SaveEEPROM_Click;
            info4_doublescan_iv.Click += SaveEEPROM_Click;

            RelativeLayout.LayoutParams layoutParams3a = (RelativeLayout.LayoutParams)infoView4_6.FindViewById(Resource.Id.infoview2_1_txt).LayoutParameters;
            layoutParams3a.AddRule(LayoutRules.CenterVertical);
            info4_doublescan_txt = (TextView)infoView4_6.FindViewById(Resource.Id.infoview2_1_txt);
            info4_doublescan_txt.Text = StringNames.double_ask;
            info4_doublescan_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info4_doublescan_txt.LayoutParameters = layoutParams3a;

            info4_doublescan_info = (TextView)infoView4_6.FindViewById(Resource.Id.infoview2_1_info);
            info4_doublescan_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info4_doublescan_info.Visibility = ViewStates.Gone;

            // No CheckedChange handler is attached. The state is compared with bit 7 of EEPROM[3]
            // in UpdateSaveInfo and passed to SetBit for bit 7 in GetNewEEPROM.
            info4_doublescan_switch = (Switch)infoView4_6.FindViewById(Resource.Id.infoview2_2_switch);
            info4_doublescan_switch.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
            info4_doublescan_switch.SetTypeface(null, TypefaceStyle.Bold);
            Menu_service_fr.ElementsEnable(infoView4_6, isFullHardware);

            //*****************

            Lay4info_ll.AddView(DevElementsTitle1);

            // Rows are added in a different order from their creation: the fon0dbm row first, then
            // alarm, atten1, time and double scan.
            Lay4info_ll.AddView(infoView4_4);
            Lay4info_ll.AddView(divider6);
            Lay4info_ll.AddView(infoView4_1);
            Lay4info_ll.AddView(divider4);
            Lay4info_ll.AddView(infoView4_2);
            Lay4info_ll.AddView(divider5);
            Lay4info_ll.AddView(infoView4_5);
            Lay4info_ll.AddView(divider7);
            Lay4info_ll.AddView(infoView4_6);
        }

        private void ResetSaveData()
        {
            // -1 cannot be a byte value, so it marks a field as not staged. Every comparison with
            // EEPROM and every merge in GetNewEEPROM tests for it first.
            alarm = -1;
            atten1 = -1;
            fon0dbm = -1; 
            time = -1;
        }

        /// <summary>
        /// Guarded by the sender's Clickable flag, so a tap on an ipdota or iptma icon reaches
        /// SaveEEPROM only while that view reports itself clickable.
        /// </summary>
        private void SaveIcon_Click(object sender, EventArgs e) { if (((View)sender).Clickable == true) parent.SaveEEPROM(); }
        private void SaveEEPROM_Click(object sender, EventArgs e) { parent.SaveEEPROM(); }
        /// <summary>
        /// Each block 4 value field maps to one Dialog_request, from which SendRequest picks the
        /// dialog's title, range and values.
        /// </summary>
        private void Info4_alarm_txt_ext_Click(object sender, EventArgs e) { SendRequest(Dialog_request.IPDOTA_ALARM); }
        private void Info4_atten1_txt_ext_Click(object sender, EventArgs e) { SendRequest(Dialog_request.IPDOTA_ATTEN); }
        private void Info4_fon0dbm_txt_ext_Click(object sender, EventArgs e) { SendRequest(Dialog_request.IPDOTA_FON); }
        private void Info4_time_txt_ext_Click(object sender, EventArgs e) { SendRequest(Dialog_request.IPDOTA_IMP_TIME); }
        /// <summary>
        /// Makes the four mode switches act like a radio group: checking one clears the other
        /// three. Clearing them raises their own CheckedChange, but those handlers act only when
        /// their switch is checked, so the chain stops after one step. Unchecking never checks
        /// another, so all four can end up off.
        /// </summary>
        private void Info3_ipdota_switch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if(info3_ipdota_switch.Checked == true)
            {
                info3_iptma_switch.Checked = false;
                info3_ipra_nc_switch.Checked = false;
                info3_ipra_no_switch.Checked = false;
            }
        }
        /// <summary>
        /// Same exclusion rule, with iptma as the chosen switch.
        /// </summary>
        private void Info3_iptma_switch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (info3_iptma_switch.Checked == true)
            {
                info3_ipdota_switch.Checked = false;
                info3_ipra_nc_switch.Checked = false;
                info3_ipra_no_switch.Checked = false;
            }
        }
        private void Info3_ipra_nc_switch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (info3_ipra_nc_switch.Checked == true)
            {
                info3_ipdota_switch.Checked = false;
                info3_iptma_switch.Checked = false;
                info3_ipra_no_switch.Checked = false;
            }
        }
        private void Info3_ipra_no_switch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (info3_ipra_no_switch.Checked == true)
            {
                info3_ipdota_switch.Checked = false;
                info3_iptma_switch.Checked = false;
                info3_ipra_nc_switch.Checked = false;
            }
        }

        // ***************************************** SendRequest ************************************************
        private void SendRequest(Dialog_request request)
        {
            // Nothing opens before settings have arrived, because each dialog's stored value comes
            // from EEPROM; in that case dialog_req stays as it was.
            if (EEPROM == null) return;
            // Recorded before the dialog starts, so UpdateDialog and GetRequestAnswear know which
            // field the dialog belongs to.
            dialog_req = request;
            switch (dialog_req)
            {
                case Dialog_request.IPDOTA_ALARM:
                    // Passes 0 and 27, matching RANGE_0_27, no live reading, the stored byte
                    // EEPROM[2], and the staged alarm value, which is -1 when none is staged.
                    parent.StartDialog(StringNames.Lvl_alarm, 0, 27,
                        null, EEPROM[2], alarm, Convert_Type.RANGE_0_27);
                    return;
                case Dialog_request.IPDOTA_FON:
                    // Also passes StID[3], the live value shown in block 2. The stored value is
                    // EEPROM[1] when the low nibble of StID[0] is below 3, otherwise EEPROM[5].
                    // Example: StID[0] = 0x12 gives 2 and EEPROM[1]; 0x14 gives 4 and EEPROM[5].
                    parent.StartDialog(StringNames.fon0dbm, 0, 27, StID[3],
                        (StID[0] & 0x0F) < 3 ? EEPROM[1] : EEPROM[5], fon0dbm, Convert_Type.RANGE_0_27);
                    return;
                case Dialog_request.IPDOTA_ATTEN:
                    // GetString needs the fragment to be attached. The stored value is EEPROM[1],
                    // the same byte fon0dbm uses when the StID[0] nibble is below 3.
                    parent.StartDialog(GetString(Resource.String.lvl_atten1), 0, 27,
                        null, EEPROM[1], atten1, Convert_Type.RANGE_0_27);
                    return;
                case Dialog_request.IPDOTA_IMP_TIME:
                    // Time occupies the low four bits of EEPROM[3], hence the range 0 to 15.
                    // Example: EEPROM[3] = 0x9A gives 10.
                    parent.StartDialog(StringNames.Duration_full, 0, 15, null, 
                        EEPROM[3] & 0x0F, time, Convert_Type.IPDOTA_TIME);
                    return;
                // *** ipdota
                case Dialog_request.IPDOTA_ILED:
                    // These requests open nothing and return at once, but dialog_req keeps the
                    // value assigned above.
                    return;
                case Dialog_request.IPDOTA_IMP_PWR:
                    return;
            }
        }

        /// <summary>
        /// получение значения от запроса диалога
        /// </summary>
        /// <param name="data"></param>
        public void GetRequestAnswear(int data)
        {
            // Stores the dialog's answer in the staged field that matches dialog_req. With NULL or
            // any other request, the value is dropped.
            switch (dialog_req)
            {
                case Dialog_request.IPDOTA_FON:
                    fon0dbm = data;
                    break;
                case Dialog_request.IPDOTA_IMP_TIME:
                    time = data;
                    break;
                case Dialog_request.IPDOTA_ATTEN:
                    atten1 = data;
                    break;
                case Dialog_request.IPDOTA_ALARM:
                    alarm = data;
                    break;
            }
            // Cleared after storing, so UpdateStID stops pushing readings to a dialog that has
            // closed.
            dialog_req = Dialog_request.NULL;
            // Shows the staged value in block 4. The save icons change only when UpdateSaveInfo
            // runs, which in this class happens from UpdateStID.
            UpdateInfo4();
        }

        /// <summary>
        /// подключение к родительскому диалогу
        /// </summary>
        public void UpdateDialog()
        {
            // Called from UpdateStID while a dialog is open, to give it the newest value. The
            // fon0dbm dialog receives the live StID[3]; the others receive their stored EEPROM
            // byte, which changes only when new settings arrive.
            switch (dialog_req)
            {
                case Dialog_request.IPDOTA_FON:
                    parent.SetDialogCurrent(StID[3]);
                    return;
                case Dialog_request.IPDOTA_IMP_TIME:
                    parent.SetDialogCurrent(EEPROM[3] & 0x0F);
                    return;
                case Dialog_request.IPDOTA_ATTEN:
                    parent.SetDialogCurrent(EEPROM[1]);
                    return;
                case Dialog_request.IPDOTA_ALARM:
                    parent.SetDialogCurrent(EEPROM[2]);
                    return;
                // *** ipdota
                case Dialog_request.IPDOTA_ILED:
                    return;
                case Dialog_request.IPDOTA_IMP_PWR:
                    return;

            }
        }

        /// <summary>
        /// получить сохраненные настройки
        /// </summary>
        /// <returns>Информация о настройках</returns>
        internal byte[] GetNewEEPROM()
        {
            // With no settings there is nothing to merge, and the caller gets null.
            if (EEPROM == null) return null;
            // Works on a copy, so EEPROM keeps the last received settings until UpdateEEPROM
            // replaces it; _eeprom is the unmodified source for fallbacks.
            byte[] new_eeprom = (byte[])EEPROM.Clone();
            byte[] _eeprom = EEPROM;

            // The StID[0] low nibble chooses the byte layout. Below 3, byte 1 takes fon0dbm and
            // atten1 is not written; from 3 up, byte 1 takes atten1 and byte 5 takes fon0dbm.
            // Example: par 2, fon0dbm 10, atten1 5 gives byte 1 = 10; par 4 gives byte 1 = 5 and
            // byte 5 = 10.
            int par = StID[0] & 0x0F;
            if (par < 3)
            {
                new_eeprom[1] = (byte)((fon0dbm != -1) ? fon0dbm : _eeprom[1]);
            }
            else
            {
                new_eeprom[1] = (byte)((atten1 != -1) ? atten1 : _eeprom[1]);
            }
            // Each unstaged field falls back to its stored byte. Byte 3 is handled by the mode
            // branches below, each of which writes some of its bits.
            new_eeprom[2] = (byte)((alarm != -1) ? alarm : _eeprom[2]);
            if (par >= 3)
            {
                new_eeprom[5] = (byte)((fon0dbm != -1) ? fon0dbm : _eeprom[5]);
            }

            // Mode switches are tested in a fixed order: ipra_nc, ipra_no, iptma, then everything
            // else. The ipra branches write bits 5 to 7, clear bit 7 whatever the double scan
            // switch says, and do not apply the staged time.
            if (info3_ipra_nc_switch.Checked == true)
            {
                Bit_Operations.SetBit(ref new_eeprom[3], 5, true);
                Bit_Operations.SetBit(ref new_eeprom[3], 6, true);
                Bit_Operations.SetBit(ref new_eeprom[3], 7, false);
            }
            else if (info3_ipra_no_switch.Checked == true)
            {
                Bit_Operations.SetBit(ref new_eeprom[3], 5, false);
                Bit_Operations.SetBit(ref new_eeprom[3], 6, true);
                Bit_Operations.SetBit(ref new_eeprom[3], 7, false);
            }
            else if (info3_iptma_switch.Checked == true)
            {
                // iptma sets bits 0 to 3, clears bits 4 to 6, and copies the double scan switch
                // into bit 7; the staged time is not applied here.
                Bit_Operations.SetBit(ref new_eeprom[3], 0, true);
                Bit_Operations.SetBit(ref new_eeprom[3], 1, true);
                Bit_Operations.SetBit(ref new_eeprom[3], 2, true);
                Bit_Operations.SetBit(ref new_eeprom[3], 3, true);
                Bit_Operations.SetBit(ref new_eeprom[3], 4, false);
                Bit_Operations.SetBit(ref new_eeprom[3], 5, false);
                Bit_Operations.SetBit(ref new_eeprom[3], 6, false);
                Bit_Operations.SetBit(ref new_eeprom[3], 7, info4_doublescan_switch.Checked);
            }
            else
            {
                // Reached when ipdota is checked or no mode switch is. The staged time, or the
                // current low nibble when none is staged, goes to SetBitVal_OR with the arguments
                // 4 and 0. Bit 7 then follows the double scan switch.
                Bit_Operations.SetBitVal_OR(ref new_eeprom[3], (byte)((time != -1) ? time : new_eeprom[3] & 0x0F), 4, 0);
                Bit_Operations.SetBit(ref new_eeprom[3], 7, info4_doublescan_switch.Checked);
            }
            return new_eeprom;
        }

        /// <summary>
        /// обновление статуса изделия 
        /// </summary>
        /// <param name="_id"></param>
        public void UpdateStID(byte[] _id)
        {
            // Stores the reference. The calls below then refresh both status blocks, then an open
            // dialog, then the save icons, and finally ask the parent for settings if none have
            // arrived.
            StID = _id;

            UpdateInfo1();
            UpdateInfo2();
            if (dialog_req != Dialog_request.NULL) UpdateDialog();      //обновление отображения в диалоге
            UpdateSaveInfo();
            // Repeated on every status update until UpdateEEPROM has stored an array.
            if (EEPROM == null) parent.UpdateEEPROM();
        }

        /// <summary>
        /// Обновление eeprom
        /// </summary>
        /// <param name="_eeprom"></param>
        public int UpdateEEPROM(byte[] _eeprom)
        {
            //если объекты не созданы - обновление не требуется
            if ((rootView == null) || (rootView.HasWindowFocus == false) ||
                (Lay3info_ll.HasWindowFocus == false)) return 1;
            // A return of 1 tells the caller the array was not taken because the fragment has no
            // view or its windows lack focus; EEPROM is left unchanged. A return of 0 confirms the
            // array was stored and blocks 3 and 4 were refreshed.
            EEPROM = _eeprom;
            // UpdateInfo3 resets the mode switches, so new settings discard any unsaved mode
            // choice.
            UpdateInfo3();
            UpdateInfo4();
            return 0;
        }

        // *************************************************************************************************************
        /// <summary>
        /// обновление информации №1
        /// </summary>
        public void UpdateInfo1()
        {
            //если объекты не созданы - обновление не требуется
            if ((Lay1info_ll == null) || (StID == null)) return;

            //ошибки, состояние изделия
            if (StID.Length > 1)
            {
                // deverr bits 0x04 and 0x08 drive the EEPROM row, and either bit gives icon 2.
                // Example: 0x0C shows eeprom1 followed by ", 2: " and Mistake; 0x04 alone shows
                // eeprom1: Mistake; neither bit shows Norma with icon 1.
                int deverr = Menu_service_fr.GetDeviceError();
                int exterr0 = Menu_service_fr.GetDeviceExtError(false);
                int exterr1 = Menu_service_fr.GetDeviceExtError(true);

                // Bit 0 of StID[1] decides the first row: clear gives icon 1 and
                // Alarm_not_confirmed, set gives icon 2 and Alarm_confirmed.
                if ((StID[1] & 0x01) == 0x00)
                {
                    info1_comp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                    info1_comp_info.Text = StringNames.Alarm_not_confirmed;
                }
                else
                {
                    info1_comp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                    info1_comp_info.Text = StringNames.Alarm_confirmed;
                }
                // EEPROM
                if (((deverr & 0x04) != 0) || ((deverr & 0x08) != 0))
                {
                    info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                    info1_eeprom_info.Text = "";
                    if (((deverr & 0x04) != 0) && ((deverr & 0x08) != 0)) info1_eeprom_info.Text = StringNames.eeprom1 + ", 2: " + StringNames.Mistake;
                    else if ((deverr & 0x04) != 0) info1_eeprom_info.Text = StringNames.eeprom1 + ": " + StringNames.Mistake;
                    else if ((deverr & 0x08) != 0) info1_eeprom_info.Text = StringNames.eeprom2 + ": " + StringNames.Mistake;
                }
                else
                {
                    info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                    info1_eeprom_info.Text = StringNames.Norma;
                }
                // The info line is shown and the title's centering rule removed, so both lay out
                // together. CreateInfo1 restores the hidden, centered state on each rebuild.
                info1_eeprom_info.Visibility = ViewStates.Visible;
                RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)info1_eeprom_txt.LayoutParameters;
                layoutParams.RemoveRule(LayoutRules.CenterVertical);
                info1_eeprom_txt.LayoutParameters = layoutParams;

                //поправка уровня сигнала
                int val = (byte)((StID[1] >> 2) & 0x03);
                // Bits 2 and 3 of StID[1] give val from 0 to 3: 0 gives icon 1, 1 or 2 give icon
                // 3, and 3 gives icon 2. Example: StID[1] = 0xC5 shifts to 0x31, which masks to 1,
                // so icon 3 and the atten1 text followed by 1.
                switch (val)
                {
                    case 0x00:
                        info1_senslvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                        break;
                    case 0x01:
                    case 0x02:
                        info1_senslvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
                        break;
                    case 0x03:
                        info1_senslvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                        break;
                    default:
                        info1_senslvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
                        break;
                }
                // GetString needs the fragment attached. If anything here throws, the exception is
                // dropped and the text and visibility keep their previous state.
                try
                {
                    // Values 0 to 2 are shown with the atten1 string and the number; value 3 is
                    // shown with Alarm and the number in brackets.
                    if (val < 3) info1_senslvl_info.Text = GetString(Resource.String.atten1) + " " + val.ToString();
                    else info1_senslvl_info.Text = StringNames.Alarm + " [" + val.ToString() + "]";
                    info1_senslvl_info.Visibility = ViewStates.Visible;
                }
                catch { }


                RelativeLayout.LayoutParams layoutParams1 = (RelativeLayout.LayoutParams)info1_senslvl_txt.LayoutParameters;
                layoutParams1.RemoveRule(LayoutRules.CenterVertical);
                info1_senslvl_txt.LayoutParameters = layoutParams1;

                //состояние порога
                if (((StID[1] >> 6) & 0x01) == 0x00)
                {
                    // Bit 6 of StID[1] drives the zerolvl row: clear shows Norma with icon 1, set
                    // shows Exit_from_range with icon 2. For 0xC5 it is set.
                    info1_zerolvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                    info1_zerolvl_info.Text = StringNames.Norma;
                }
                else
                {
                    info1_zerolvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                    info1_zerolvl_info.Text = StringNames.Exit_from_range;
                }
                info1_zerolvl_info.Visibility = ViewStates.Visible;
                RelativeLayout.LayoutParams layoutParams2 = (RelativeLayout.LayoutParams)info1_zerolvl_txt.LayoutParameters;
                layoutParams2.RemoveRule(LayoutRules.CenterVertical);
                info1_zerolvl_txt.LayoutParameters = layoutParams2;

                //состояние уровня сигнала фона
                if (((StID[1] >> 7) & 0x01) == 0x00)
                {
                    // Bit 7 drives the fonlvl row the same way; 0xC5 has it set, giving icon 2 and
                    // Exit_from_range.
                    info1_fonlvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                    info1_fonlvl_info.Text = StringNames.Norma;
                }
                else
                {
                    info1_fonlvl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                    info1_fonlvl_info.Text = StringNames.Exit_from_range;
                }
                info1_fonlvl_info.Visibility = ViewStates.Visible;
                RelativeLayout.LayoutParams layoutParams3 = (RelativeLayout.LayoutParams)info1_fonlvl_txt.LayoutParameters;
                layoutParams3.RemoveRule(LayoutRules.CenterVertical);
                info1_fonlvl_txt.LayoutParameters = layoutParams3;
            }
        }

        /// <summary>
        /// обновление информации №3
        /// </summary>
        public void UpdateInfo3()
        {
            //если объекты не созданы - обновление не требуется
            if ((Lay3info_ll == null) || (EEPROM == null)) return;

            // EEPROM is checked only for null; this always turns ipdota on and the other three
            // off. These assignments fire the CheckedChange handlers, which add nothing because
            // ipdota's handler only clears the switches already cleared here.
            info3_ipdota_switch.Checked = true;
            info3_iptma_switch.Checked = false;
            info3_ipra_nc_switch.Checked = false;
            info3_ipra_no_switch.Checked = false;

        }

        /// <summary>
        /// обновление информации №2
        /// </summary>
        public void UpdateInfo2()
        {
            //если объекты не созданы - обновление не требуется
            if ((Lay2info_ll == null) || (StID == null)) return;

            // Needs indexes 2 and 3; with a shorter status array the previous text stays. Both
            // values use the same false arguments that UpdateInfo4 uses for stored values.
            if (StID.Length > 3)
            {
                info2_lvl_zero_txt_ext.TextFormatted =
                    activity.GetConvertValue(StID[2], 0, false, false, Convert_Type.NULL);
                info2_lvl_fon_txt_ext.TextFormatted =
                    activity.GetConvertValue(StID[3], 0, false, false, Convert_Type.NULL);
            }

        }

        /// <summary>
        /// обновление информации №4
        /// </summary>
        public void UpdateInfo4()
        {
            //если объекты не созданы - обновление не требуется
            if ((Lay4info_ll == null) || (EEPROM == null)) return;
            // Each field shows its staged value, formatted with the third argument true, only when
            // it is staged and differs from the stored byte; otherwise it shows the stored byte
            // with false. Example: alarm 12 with EEPROM[2] = 9 shows 12 marked, while alarm 9
            // shows the stored 9.
            if (EEPROM.Length > 3)
            {
                info4_alarm_txt_ext.TextFormatted =
                    (alarm != -1 && alarm != EEPROM[2]) ? 
                    activity.GetConvertValue(alarm, 0, true, false, Convert_Type.NULL) : 
                    activity.GetConvertValue(EEPROM[2], 0, false, false, Convert_Type.NULL);
                info4_atten1_txt_ext.TextFormatted =
                    (atten1 != -1 && atten1 != EEPROM[1]) ? 
                    activity.GetConvertValue(atten1, 0, true, false, Convert_Type.NULL) : 
                    activity.GetConvertValue(EEPROM[1], 0, false, false, Convert_Type.NULL);
                info4_time_txt_ext.TextFormatted =
                    (time != -1 && time != (EEPROM[3] & 0x0F)) ?
                    activity.GetConvertValue(time, 0, true, false, Convert_Type.IPDOTA_TIME) :
                    activity.GetConvertValue((EEPROM[3] & 0x0F), 0, false, false, Convert_Type.IPDOTA_TIME);
                // The double scan switch is set from bit 7 of EEPROM[3] on each update, which
                // drops an unsaved toggle. Example: 0x9A has bit 7 set, so the switch is checked.
                info4_doublescan_switch.Checked = ((EEPROM[3] & 0x80) == 0x00) ? false : true;

                // Same StID[0] low-nibble rule as GetNewEEPROM, choosing byte 1 or byte 5 as the
                // stored fon0dbm value.
                int par = StID[0] & 0x0F;
                info4_fon0dbm_txt_ext.TextFormatted =
                    (fon0dbm != -1 && fon0dbm != ((par < 3) ? EEPROM[1] : EEPROM[5])) ? 
                    activity.GetConvertValue(fon0dbm, 0, true, false, Convert_Type.NULL) :
                    activity.GetConvertValue((par < 3) ? EEPROM[1] : EEPROM[5], 0, false, false, Convert_Type.NULL);
            }
        }

        /// <summary>
        /// обновление информации о состоянии сохранения
        /// </summary>
        public void UpdateSaveInfo()
        {
            //если объекты не созданы - обновление не требуется
            if ((!((EEPROM != null && StID != null))) || (EEPROM == null) || (Lay3info_ll == null) || (Lay4info_ll == null)) return;
            // StID[0] is read only after the null checks above, so both arrays must have arrived
            // before any save icon can appear.
            int par = StID[0] & 0x0F;

            if (EEPROM.Length > 3)
            {
                // A block 4 save icon is visible and clickable exactly when its field is staged
                // and differs from the stored byte, the same rule that picks the marked text in
                // UpdateInfo4. Example: atten1 5 with EEPROM[1] = 5 stays hidden; atten1 6 shows
                // it.
                info4_fon0dbm_iv.Visibility =
                    (fon0dbm != -1 && fon0dbm != ((par < 3) ? EEPROM[1] : EEPROM[5])) ? ViewStates.Visible : ViewStates.Invisible;
                info4_atten1_iv.Visibility =
                    (atten1 != -1 && atten1 != EEPROM[1]) ? ViewStates.Visible : ViewStates.Invisible;
                info4_alarm_iv.Visibility =
                    (alarm != -1 && alarm != EEPROM[2]) ? 
                    ViewStates.Visible : ViewStates.Invisible;
                info4_time_iv.Visibility =
                    (time != -1 && time != (EEPROM[3] & 0x0F)) ?
                    ViewStates.Visible : ViewStates.Invisible;
                // Double scan has no staged field; its icon appears when the switch disagrees with
                // bit 7 of EEPROM[3]. Example: EEPROM[3] = 0x1A with the switch on shows the icon.
                info4_doublescan_iv.Visibility =
                    (info4_doublescan_switch.Checked == ((EEPROM[3] & 0x80) != 0x00)) ? ViewStates.Invisible : ViewStates.Visible;

                info4_fon0dbm_iv.Clickable =
                    (fon0dbm != -1 && fon0dbm != ((par < 3) ? EEPROM[1] : EEPROM[5])) ? true : false;
                info4_atten1_iv.Clickable =
                    (atten1 != -1 && atten1 != EEPROM[1]) ? true : false;
                info4_alarm_iv.Clickable =
                    (alarm != -1 && alarm != EEPROM[2]) ?
                    true : false;
                info4_time_iv.Clickable =
                    (time != -1 && time != (EEPROM[3] & 0x0F)) ? true : false;
                info4_doublescan_iv.Clickable =
                    (info4_doublescan_switch.Checked == ((EEPROM[3] & 0x80) != 0x00)) ? false : true;

                // ipdota's icon appears when its switch is off, while the other three appear when
                // their switch is on. Only visibility changes here; Clickable stays as CreateInfo3
                // left it.
                info3_ipdota_iv.Visibility = (info3_ipdota_switch.Checked == true) ? ViewStates.Invisible : ViewStates.Visible;
                info3_ipra_nc_iv.Visibility = (info3_ipra_nc_switch.Checked == true) ? ViewStates.Visible : ViewStates.Invisible;
                info3_ipra_no_iv.Visibility = (info3_ipra_no_switch.Checked == true) ? ViewStates.Visible : ViewStates.Invisible;
                info3_iptma_iv.Visibility = (info3_iptma_switch.Checked == true) ? ViewStates.Visible : ViewStates.Invisible;
            }
        }
    }
}
