/*
 * Shows a service page for one device model as an Android support fragment, built inside four
 * column containers of the layout: a status block and a flag block driven by the StID byte array,
 * and an editable settings block driven by an EEPROM byte array. OnActivityCreated and every
 * configuration change rebuild all rows through UpdateLayout, reusing row views inflated once in
 * OnCreateView. The parent page pushes data in through UpdateStID and UpdateEEPROM, opens numeric
 * dialogs for SendRequest and hands answers back through GetRequestAnswear. Edited numbers wait in
 * static pending fields until GetNewEEPROM merges them, together with the switch states, into a
 * copy of the stored EEPROM bytes.
 */
using System;


using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Hardware.Usb;
using Android.Graphics.Drawables;
using Android.Views.InputMethods;
using Android.Net;
using Android.Support.V4.App;
using Android.Text;
using Android.Text.Style;
using Android.Support.V4.Content;
using Android.Speech;

namespace IXBENEX.Droid
{
	/// <summary>
	/// Страница устройства ИППА-06
	/// <para>Если границы между разделами исчезли - не трогать параметры "горизонтального" LinearLayout во вью</para>
	/// </summary>
	public class Service_ippa_0x06: Android.Support.V4.App.Fragment
	{
		/// <summary>
		/// Static, so every instance of this page shares one activity reference and each
		/// constructor call replaces it; the CreateInfo methods use it as the context for new title
		/// and separator views and to read the blue color resource.
		/// </summary>
		static MainActivity activity;
        /// <summary>
        /// Owning service menu page; this fragment calls its SaveEEPROM from save icons, its
        /// StartDialog from SendRequest and its UpdateEEPROM from UpdateStID while no EEPROM is
        /// loaded.
        /// </summary>
        Menu_service_fr parent;
		/// <summary>
		/// Inflated page layout; UpdateEEPROM also requires it to be non-null and to have window
		/// focus before accepting new bytes.
		/// </summary>
		View rootView;
        /// <summary>
        /// Plain LinearLayout wrapper returned from OnCreateView, holding rootView as its only
        /// child.
        /// </summary>
        LinearLayout parentView;
		
		/// <summary>
		/// Row containers looked up again on every CheckRotate; their orientation decides whether
		/// the left and right halves of each line sit side by side or stacked.
		/// </summary>
		LinearLayout LayOut_ll1;
		LinearLayout LayOut_ll2;

        /// <summary>
        /// Latest status bytes from the parent. UpdateInfo1 reads byte 1, UpdateInfo2 byte 2 and
        /// UpdateSaveInfo byte 3, the last two behind length checks; null until the first
        /// UpdateStID, and each of these readers returns early while it is null.
        /// </summary>
        byte[] StID = null;
        /// <summary>
        /// Stored configuration bytes as last accepted by UpdateEEPROM; indexes 1 to 5 are read.
        /// Null until the first accepted update, and SendRequest, GetNewEEPROM, UpdateInfo4 and
        /// UpdateSaveInfo do nothing while it is null. GetNewEEPROM edits a clone, so this array
        /// keeps the stored values that pending edits are compared against.
        /// </summary>
        byte[] EEPROM = null;
        /// <summary>
        /// Copy of Menu_service_fr.full_hardware, refreshed in the constructor, in
        /// OnActivityCreated and at the start of every UpdateLayout; each editable row is passed to
        /// Menu_service_fr.ElementsEnable together with it.
        /// </summary>
        bool isFullHardware = false;

        /// <summary>
        /// Rows of the status section, inflated once from the plain info item layout and reattached
        /// on every rebuild.
        /// </summary>
        RelativeLayout infoView1_1, infoView1_2, infoView1_3;

        /// <summary>
        /// Left container of the first horizontal line; when the current layout lacks that id it is
        /// null, CreateInfo1 builds nothing and UpdateInfo1 returns early.
        /// </summary>
        LinearLayout Lay1info_ll;

        #region Lay1
        /// <summary>
        /// Icon, title and value views of each status row, looked up from the cached rows in
        /// CreateInfo1 and filled by UpdateInfo1.
        /// </summary>
        TextView info1_alarm_txt, info1_alarm_info;
        ImageView info1_alarm_iv;

        TextView info1_pre_alarm_txt, info1_pre_alarm_info;
        ImageView info1_pre_alarm_iv;

        TextView info1_eeprom_txt, info1_eeprom_info;
        ImageView info1_eeprom_iv;
        #endregion

        #region Lay2
        /// <summary>
        /// Rows of the second section. The numbering skips 2 and 3; row 1 shows StID byte 2 and
        /// rows 4 to 12 show one flag bit each.
        /// </summary>
        RelativeLayout infoView2_1, infoView2_4, infoView2_5, infoView2_6, infoView2_7, infoView2_8, infoView2_9, infoView2_10, infoView2_11, infoView2_12;
        /// <summary>
        /// Left container of the second horizontal line; UpdateInfo2 and UpdateSaveInfo skip their
        /// work while it is null.
        /// </summary>
        LinearLayout Lay2info_ll;

        /// <summary>
        /// The _ext view of the first row carries the number from StID byte 2, while its value line
        /// is set Gone.
        /// </summary>
        TextView info2_flash_txt, info2_flash_txt_ext, info2_flash_info;
        ImageView info2_flash_iv;

        /// <summary>
        /// In the rows from here on the icon shows one StID bit once UpdateSaveInfo runs and is
        /// wired to SaveEEPROM_Click, while the value line stays hidden.
        /// </summary>
        TextView info2_step_txt, info2_step_info;
        ImageView info2_step_iv;

        TextView info2_min_freq_txt, info2_min_freq_info;
        ImageView info2_min_freq_iv;

        TextView info2_max_freq_txt, info2_max_freq_info;
        ImageView info2_max_freq_iv;

        TextView info2_offset_txt, info2_offset_info;
        ImageView info2_offset_iv;

        TextView info2_meandr_copy_txt, info2_meandr_copy_info;
        ImageView info2_meandr_copy_iv;

        TextView info2_deviation_txt, info2_deviation_info;
        ImageView info2_deviation_iv;

        TextView info2_modulation_txt, info2_modulation_info;
        ImageView info2_modulation_iv;

        TextView info2_mean_dev_txt, info2_mean_dev_info;
        ImageView info2_mean_dev_iv;

        TextView info2_error_txt, info2_error_info;
        ImageView info2_error_iv;
        #endregion

        #region Lay3

        /// <summary>
        /// Right container of the first horizontal line. CreateInfo3 only empties it; UpdateEEPROM,
        /// UpdateInfo3 and UpdateInfo4 test this field, not Lay4info_ll, before touching the
        /// settings rows.
        /// </summary>
        LinearLayout Lay3info_ll;

        #endregion

        #region Lay4
        /// <summary>
        /// Settings rows. Rows 2, 5, 7, 8, 9, 10 and 11 use the switch item, rows 4, 6 and 12 the
        /// switch item with an extra text, and rows 1, 3, 13 and 14 the plain info item, as
        /// inflated in OnCreateView.
        /// </summary>
        RelativeLayout infoView4_1, infoView4_2, infoView4_3, infoView4_4, infoView4_5, infoView4_6, infoView4_7, infoView4_8, infoView4_9, infoView4_10, infoView4_11, infoView4_12, infoView4_13, infoView4_14;
        /// <summary>
        /// Right container of the second horizontal line, holding the settings rows; UpdateSaveInfo
        /// returns early while it is null.
        /// </summary>
        LinearLayout Lay4info_ll;

        /// <summary>
        /// Each settings row has a save icon that stays invisible until UpdateSaveInfo finds a
        /// difference from EEPROM; the tappable _ext texts show numeric fields and open the
        /// dialogs.
        /// </summary>
        TextView info4_pre_alarm_step_txt, info4_pre_alarm_step_txt_ext, info4_pre_alarm_step_info;
        ImageView info4_pre_alarm_step_iv;

        TextView info4_pre_alarm_indicator_txt;
        ImageView info4_pre_alarm_indicator_iv;
        /// <summary>
        /// Switch for bit 7 of EEPROM byte 4, the one flag switch that is not inverted: checked
        /// means the bit is set.
        /// </summary>
        Switch info4_pre_alarm_indicator_sw;
        TextView info4_pre_alarm_indicator_info;

        TextView info4_time_alarm_txt, info4_time_alarm_txt_ext, info4_time_alarm_info;
        ImageView info4_time_alarm_iv;

        /// <summary>
        /// The flag switches from here to modulation map to EEPROM byte 1 inverted, so checked
        /// means the bit is clear. Bits 0 to 7 belong to max frequency, min frequency, step, mean
        /// deviation, offset, meander copy, deviation and modulation.
        /// </summary>
        TextView info4_step_txt, info4_step_txt_ext, info4_step_info;
        ImageView info4_step_iv;
        Switch info4_step_sw;

        TextView info4_min_freq_txt;
        ImageView info4_min_freq_iv;
        Switch info4_min_freq_sw;
        TextView info4_min_freq_info;

        TextView info4_max_freq_txt, info4_max_freq_txt_ext, info4_max_freq_info;
        ImageView info4_max_freq_iv;
        Switch info4_max_freq_sw;

        TextView info4_offset_txt;
        Switch info4_offset_sw;
        TextView info4_offset_info;
        ImageView info4_offset_iv;

        TextView info4_meandr_copy_txt;
        Switch info4_meandr_copy_sw;
        TextView info4_meandr_copy_info;
        ImageView info4_meandr_copy_iv;

        TextView info4_deviation_txt;
        Switch info4_deviation_sw;
        TextView info4_deviation_info;
        ImageView info4_deviation_iv;

        TextView info4_modulation_txt;
        Switch info4_modulation_sw;
        TextView info4_modulation_info;
        ImageView info4_modulation_iv;

        TextView info4_mean_dev_txt;
        Switch info4_mean_dev_sw;
        TextView info4_mean_dev_info;
        ImageView info4_mean_dev_iv;

        TextView info4_error_txt, info4_error_txt_ext, info4_error_info;
        ImageView info4_error_iv;
        /// <summary>
        /// Error switch: UpdateInfo3 checks it when the two-bit field in the top of EEPROM byte 3
        /// is non-zero; GetNewEEPROM does not write it back, so it only affects the save icon.
        /// </summary>
        Switch info4_error_sw;

        TextView info4_max_txt, info4_max_txt_ext, info4_max_info;
        ImageView info4_max_iv;

        TextView info4_min_txt, info4_min_txt_ext, info4_min_info;
        ImageView info4_min_iv;
        #endregion
        #region Saved info

        /// <summary>
        /// Which numeric field the open dialog belongs to; set in SendRequest, read and reset to
        /// NULL in GetRequestAnswear, and tested in UpdateStID.
        /// </summary>
        Enums.Dialog_request dialog_req = Enums.Dialog_request.NULL;

        /// <summary>
        /// Pending edits from the dialogs, with -1 meaning none. Being static, they are shared by
        /// every instance of this page; OnActivityCreated clears them through ResetSaveData. A
        /// pending value equal to the stored field is treated as no change everywhere it is
        /// compared.
        /// </summary>
        static int step_pre = -1, time = -1, step = -1, freq = -1, error = -1, min = -1, max = -1;

        #endregion

        /// <summary>
        /// Конструктор фрагмента
        /// </summary>
        /// <param name="_activity">Активность родителя</param>
        /// <param name="_parent">Страница устройств родитель</param>
        public Service_ippa_0x06(MainActivity _activity, Menu_service_fr _parent)
        {
            activity = _activity;
            parent = _parent;

            // Reads the hardware flag so it has a value before the first layout; UpdateLayout
            // reads it again on every rebuild.
            isFullHardware = Menu_service_fr.full_hardware;
        }
                
        /// <summary>
        /// Создание фрагмента
        /// </summary>
        /// <param name="savedInstanceState"></param>
        public override void OnCreate(Bundle savedInstanceState)
        {
          base.OnCreate(savedInstanceState);
          // Keeps this fragment object across configuration changes, so values such as EEPROM,
          // StID and dialog_req survive while the view hierarchy is created again through
          // OnCreateView.
          RetainInstance = true;
        }

        /// <summary>
        /// Показываемое во фрагменте вью
        /// </summary>
        /// <param name="inflater"></param>
        /// <param name="container"></param>
        /// <param name="savedInstanceState"></param>
        /// <returns></returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {   
            // Inflated with attachToRoot false: the container only supplies layout parameters, and
            // the view is added to parentView below.
            rootView = inflater.Inflate(Resource.Layout.Fragment_Service_ippa_0x06, container, false);

            // Each row is inflated once here and kept in a field, so later rebuilds reuse the same
            // view objects instead of inflating new ones; attachToRoot false leaves them
            // parentless until a CreateInfo method adds them.
            infoView1_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.item_service_info, container, false);
            infoView1_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.item_service_info, container, false);
            infoView1_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.item_service_info, container, false);

            infoView2_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.item_service_info, container, false);
            infoView2_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.item_service_info, container, false);
            infoView2_5 = (RelativeLayout)inflater.Inflate(Resource.Layout.item_service_info, container, false);
            infoView2_6 = (RelativeLayout)inflater.Inflate(Resource.Layout.item_service_info, container, false);
            infoView2_7 = (RelativeLayout)inflater.Inflate(Resource.Layout.item_service_info, container, false);
            infoView2_8 = (RelativeLayout)inflater.Inflate(Resource.Layout.item_service_info, container, false);
            infoView2_9 = (RelativeLayout)inflater.Inflate(Resource.Layout.item_service_info, container, false);
            infoView2_10 = (RelativeLayout)inflater.Inflate(Resource.Layout.item_service_info, container, false);
            infoView2_11 = (RelativeLayout)inflater.Inflate(Resource.Layout.item_service_info, container, false);
            infoView2_12 = (RelativeLayout)inflater.Inflate(Resource.Layout.item_service_info, container, false);

            // The settings rows mix three item layouts. CreateInfo4 looks up a switch only in rows
            // made from a switch item, item_service_info_txt_ext_2 only in the switch_ext rows and
            // item_service_info_txt_ext only in plain info rows, so changing a layout choice here
            // means changing those lookups too.
            infoView4_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.item_service_info, container, false);
            infoView4_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.item_service_switch, container, false);
            infoView4_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.item_service_info, container, false);
            infoView4_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.item_service_switch_ext, container, false);
            infoView4_5 = (RelativeLayout)inflater.Inflate(Resource.Layout.item_service_switch, container, false);
            infoView4_6 = (RelativeLayout)inflater.Inflate(Resource.Layout.item_service_switch_ext, container, false);
            infoView4_7 = (RelativeLayout)inflater.Inflate(Resource.Layout.item_service_switch, container, false);
            infoView4_8 = (RelativeLayout)inflater.Inflate(Resource.Layout.item_service_switch, container, false);
            infoView4_9 = (RelativeLayout)inflater.Inflate(Resource.Layout.item_service_switch, container, false);
            infoView4_10 = (RelativeLayout)inflater.Inflate(Resource.Layout.item_service_switch, container, false);
            infoView4_11 = (RelativeLayout)inflater.Inflate(Resource.Layout.item_service_switch, container, false);
            infoView4_12 = (RelativeLayout)inflater.Inflate(Resource.Layout.item_service_switch_ext, container, false);
            infoView4_13 = (RelativeLayout)inflater.Inflate(Resource.Layout.item_service_info, container, false);
            infoView4_14 = (RelativeLayout)inflater.Inflate(Resource.Layout.item_service_info, container, false);

            // The fragment returns this wrapper, not rootView itself.
            parentView = new LinearLayout(Activity);
            parentView.AddView(rootView);
            return parentView;
        }

        /// <summary>
        /// Действия при создании фрагмента
        /// </summary>
        /// <param name="savedInstanceState"></param>
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            // The CreateInfo methods find their containers through Activity.FindViewById, so the
            // rows are built here, after the view has been created, rather than inside
            // OnCreateView.
            UpdateLayout();
            // Clears pending edits left in the static fields by any earlier instance of this page.
            ResetSaveData();

            isFullHardware = Menu_service_fr.full_hardware;

            // Sets the row orientation and rebuilds all sections a second time with it.
            CheckRotate();
        }

        /// <summary>
        /// Действия при смене ориентации экрана
        /// </summary>
        /// <param name="newConfig"></param>
        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            // Reapplies orientation and rebuilds every section on each configuration change
            // delivered to this fragment.
            CheckRotate();
        }

        /// <summary>
        /// Chooses orientation from MainActivity.DisplayWidth and DisplayHeight: wider than tall,
        /// such as 1920 by 1080, lays the halves of each line out horizontally; otherwise, such as
        /// 1080 by 1920 or a square display, vertically. A container missing from the current
        /// layout is skipped. Both branches end in a full UpdateLayout, which clears and rebuilds
        /// all four sections and their listeners.
        /// </summary>
        void CheckRotate()
        {
            LayOut_ll1 = (LinearLayout)Activity.FindViewById(Resource.Id.ippa_0x06_H_Line_1_ll);
            LayOut_ll2 = (LinearLayout)Activity.FindViewById(Resource.Id.ippa_0x06_H_Line_2_ll);

            if (MainActivity.DisplayWidth > MainActivity.DisplayHeight)
            {
                if (LayOut_ll1 != null)
                    LayOut_ll1.Orientation = Orientation.Horizontal;
                if (LayOut_ll2 != null)
                    LayOut_ll2.Orientation = Orientation.Horizontal;

                UpdateLayout();
            }
            else
            {
                if (LayOut_ll1 != null)
                    LayOut_ll1.Orientation = Orientation.Vertical;
                if (LayOut_ll2 != null)
                    LayOut_ll2.Orientation = Orientation.Vertical;

                UpdateLayout();
            }
        }

        /// <summary>
        /// Rebuilds the sections in order; each CreateInfo clears its own container and returns
        /// early if it is missing, so one absent column does not stop the others. This does not
        /// call the Update methods, so status icons and value lines return to their initial state
        /// until the parent next calls UpdateStID or UpdateEEPROM.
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
        /// Builds the status section: a blue title, then the alarm, pre-alarm and EEPROM rows with
        /// two-pixel blue separators between them.
        /// </summary>
        void CreateInfo1()
        {
            Lay1info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.ippa_0x06_H_Line_1_Left_ll);
            if (Lay1info_ll != null)
            {
                // The cached rows must be detached before they are added again, because Android
                // refuses to add a view that still has a parent.
                Lay1info_ll.RemoveAllViews();
                while(Lay1info_ll.ChildCount != 0) { }
            }
            else
                return;

            TextView title_txt = new TextView(activity);
            LinearLayout.LayoutParams linLayParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            linLayParams.SetMargins(5, 5, 5, 5);
            title_txt.LayoutParameters = linLayParams;
            title_txt.SetBackgroundColor(Color.ParseColor(activity.Resources.GetString(Resource.String.color_1_blue)));
            title_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 2);
            title_txt.Text = Enums.StringNames.service_info1;

            info1_alarm_iv = (ImageView)infoView1_1.FindViewById(Resource.Id.item_service_info_iv);
            // Icon size follows the text size: TextSize times 2.5, truncated to an int, taken as
            // dp and converted to pixels, so TextSize 16 gives 40 dp, which is 80 px at a display
            // density of 2. The same params object is then assigned to every icon in this section,
            // so all three match.
            RelativeLayout.LayoutParams iconLayParams = (RelativeLayout.LayoutParams)info1_alarm_iv.LayoutParameters;
            iconLayParams.Width = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            iconLayParams.Height = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info1_alarm_iv.LayoutParameters = iconLayParams;
            // Icon index 0 is the state before any data arrives; UpdateInfo1 replaces it with 1 or
            // 2.
            info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            
            info1_alarm_txt = (TextView)infoView1_1.FindViewById(Resource.Id.item_service_info_txt);
            info1_alarm_txt.Text = Enums.StringNames.Alarm_signal;
            info1_alarm_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);

            info1_alarm_info = (TextView)infoView1_1.FindViewById(Resource.Id.item_service_info_values);
            // Value text is four sp smaller than the title. The pre-alarm and EEPROM rows hide
            // theirs until UpdateInfo1 fills them; the alarm row's visibility is left as the item
            // layout sets it.
            info1_alarm_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);

            // Separators are full-width views two pixels high, all sharing this one params object.
            LinearLayout.LayoutParams separatorLayParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
            linLayParams.SetMargins(5, 5, 5, 5);

            TextView separator = new TextView(activity);
            separator.LayoutParameters = separatorLayParams;
            separator.SetBackgroundColor(Color.ParseColor(activity.Resources.GetString(Resource.String.color_1_blue)));

            info1_pre_alarm_iv = (ImageView)infoView1_2.FindViewById(Resource.Id.item_service_info_iv);
            info1_pre_alarm_iv.LayoutParameters = iconLayParams;
            info1_pre_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

            info1_pre_alarm_txt = (TextView)infoView1_2.FindViewById(Resource.Id.item_service_info_txt);
            info1_pre_alarm_txt.Text = Enums.StringNames.Pre_alarm;
            info1_pre_alarm_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);

            // Centering the title vertically keeps it aligned while the value line below it is
            // Gone; UpdateInfo1 removes the rule once it shows the value.
            RelativeLayout.LayoutParams layPars = (RelativeLayout.LayoutParams)infoView1_2.FindViewById(Resource.Id.item_service_info_txt).LayoutParameters;
            layPars.AddRule(LayoutRules.CenterVertical);
            info1_pre_alarm_txt.LayoutParameters = layPars;

            info1_pre_alarm_info = (TextView)infoView1_2.FindViewById(Resource.Id.item_service_info_values);
            info1_pre_alarm_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info1_pre_alarm_info.Visibility = ViewStates.Gone;

            TextView separator_ = new TextView(activity);
            separator_.LayoutParameters = separatorLayParams;
            separator_.SetBackgroundColor(Color.ParseColor(activity.Resources.GetString(Resource.String.color_1_blue)));

            info1_eeprom_iv = (ImageView)infoView1_3.FindViewById(Resource.Id.item_service_info_iv);
            info1_eeprom_iv.LayoutParameters = iconLayParams;
            info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

            info1_eeprom_txt = (TextView)infoView1_3.FindViewById(Resource.Id.item_service_info_txt);
            info1_eeprom_txt.Text = Enums.StringNames.eeprom;
            info1_eeprom_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);

            layPars = (RelativeLayout.LayoutParams)infoView1_3.FindViewById(Resource.Id.item_service_info_txt).LayoutParameters;
            layPars.AddRule(LayoutRules.CenterVertical);
            info1_eeprom_txt.LayoutParameters = layPars;

            info1_eeprom_info = (TextView)infoView1_3.FindViewById(Resource.Id.item_service_info_values);
            info1_eeprom_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info1_eeprom_info.Visibility = ViewStates.Gone;

            // The order of AddView calls is the display order, with a separator between each pair
            // of rows.
            Lay1info_ll.AddView(title_txt);

            Lay1info_ll.AddView(infoView1_1);
            Lay1info_ll.AddView(separator);
            Lay1info_ll.AddView(infoView1_2);

            //show eeprom parametrs
            Lay1info_ll.AddView(separator_);
            Lay1info_ll.AddView(infoView1_3);
        }

        /// <summary>
        /// Builds the flag section driven by StID: a title, the flash row and nine flag rows, each
        /// editable row passed to ElementsEnable with the hardware flag. Icons start as the save
        /// drawable and UpdateSaveInfo replaces them with status icons.
        /// </summary>
        void CreateInfo2()
        {
            Lay2info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.ippa_0x06_H_Line_2_Left_ll);
            
            if (Lay2info_ll != null)
            {
                Lay2info_ll.RemoveAllViews();
                while (Lay2info_ll.ChildCount != 0) { }
            }
            else
                return;
            
            TextView title_txt = new TextView(activity);
            LinearLayout.LayoutParams linLayParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            linLayParams.SetMargins(5, 5, 5, 5);
            title_txt.LayoutParameters = linLayParams;
            title_txt.SetBackgroundColor(Color.ParseColor(activity.Resources.GetString(Resource.String.color_1_blue)));
            title_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 2);
            title_txt.Text = Enums.StringNames.service_info2;

            info2_flash_iv = (ImageView)infoView2_1.FindViewById(Resource.Id.item_service_info_iv);
            RelativeLayout.LayoutParams iconLayParams = (RelativeLayout.LayoutParams)info2_flash_iv.LayoutParameters;
            iconLayParams.Width = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            iconLayParams.Height = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info2_flash_iv.LayoutParameters = iconLayParams;
            info2_flash_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
            // The first row's icon is Invisible, not Gone, so it keeps its space and the title
            // lines up with the rows below.
            info2_flash_iv.Visibility = ViewStates.Invisible;

            info2_flash_txt = (TextView)infoView2_1.FindViewById(Resource.Id.item_service_info_txt);
            info2_flash_txt.Text = Enums.StringNames.Num_flash;
            info2_flash_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);

            RelativeLayout.LayoutParams layPars = (RelativeLayout.LayoutParams)infoView2_1.FindViewById(Resource.Id.item_service_info_txt).LayoutParameters;
            layPars.AddRule(LayoutRules.CenterVertical);
            info2_flash_txt.LayoutParameters = layPars;

            info2_flash_info = (TextView)infoView2_1.FindViewById(Resource.Id.item_service_info_values);
            info2_flash_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info2_flash_info.Visibility = ViewStates.Gone;

            // This bold framed text receives StID byte 2 in UpdateInfo2; it has no click handler.
            info2_flash_txt_ext = (TextView)infoView2_1.FindViewById(Resource.Id.item_service_info_txt_ext);
            info2_flash_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info2_flash_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info2_flash_txt_ext.SetBackgroundResource(Resource.Drawable.borders_08_1);

            LinearLayout.LayoutParams separatorLayParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
            linLayParams.SetMargins(5, 5, 5, 5);

            TextView separator = new TextView(activity);
            separator.LayoutParameters = separatorLayParams;
            separator.SetBackgroundColor(Color.ParseColor(activity.Resources.GetString(Resource.String.color_1_blue)));

            info2_step_iv = (ImageView)infoView2_4.FindViewById(Resource.Id.item_service_info_iv);
            info2_step_iv.LayoutParameters = iconLayParams;
            info2_step_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info2_step_iv.Clickable = false;
            // Removing the handler before adding it keeps one subscription per view, because every
            // rebuild runs this code again on the same cached row; the same pattern repeats for
            // every clickable view below.
            info2_step_iv.Click -= SaveEEPROM_Click;
            info2_step_iv.Click += SaveEEPROM_Click;

            layPars = (RelativeLayout.LayoutParams)infoView2_4.FindViewById(Resource.Id.item_service_info_txt).LayoutParameters;
            layPars.AddRule(LayoutRules.CenterVertical);
            info2_step_txt = (TextView)infoView2_4.FindViewById(Resource.Id.item_service_info_txt);
            info2_step_txt.Text = Enums.StringNames.Step;
            info2_step_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info2_step_txt.LayoutParameters = layPars;

            info2_step_info = (TextView)infoView2_4.FindViewById(Resource.Id.item_service_info_values);
            info2_step_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info2_step_info.Visibility = ViewStates.Gone;

            // ElementsEnable receives the whole row, so its enabled state follows full_hardware as
            // read at the start of this rebuild.
            Menu_service_fr.ElementsEnable(infoView2_4, isFullHardware);

            TextView separator_rl = new TextView(activity);
            separator_rl.LayoutParameters = separatorLayParams;
            separator_rl.SetBackgroundColor(Color.ParseColor(activity.Resources.GetString(Resource.String.color_1_blue)));

            info2_min_freq_iv = (ImageView)infoView2_5.FindViewById(Resource.Id.item_service_info_iv);
            info2_min_freq_iv.LayoutParameters = iconLayParams;
            info2_min_freq_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info2_min_freq_iv.Clickable = false;
            info2_min_freq_iv.Click -= SaveEEPROM_Click;
            info2_min_freq_iv.Click += SaveEEPROM_Click;

            layPars = (RelativeLayout.LayoutParams)infoView2_5.FindViewById(Resource.Id.item_service_info_txt).LayoutParameters;
            layPars.AddRule(LayoutRules.CenterVertical);
            info2_min_freq_txt = (TextView)infoView2_5.FindViewById(Resource.Id.item_service_info_txt);
            info2_min_freq_txt.Text = Enums.StringNames.Min_freq;
            info2_min_freq_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info2_min_freq_txt.LayoutParameters = layPars;

            info2_min_freq_info = (TextView)infoView2_5.FindViewById(Resource.Id.item_service_info_values);
            info2_min_freq_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info2_min_freq_info.Visibility = ViewStates.Gone;
            Menu_service_fr.ElementsEnable(infoView2_5, isFullHardware);

            TextView separator__ = new TextView(activity);
            separator__.LayoutParameters = separatorLayParams;
            separator__.SetBackgroundColor(Color.ParseColor(activity.Resources.GetString(Resource.String.color_1_blue)));

            info2_max_freq_iv = (ImageView)infoView2_6.FindViewById(Resource.Id.item_service_info_iv);
            info2_max_freq_iv.LayoutParameters = iconLayParams;
            info2_max_freq_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info2_max_freq_iv.Clickable = false;
            info2_max_freq_iv.Click -= SaveEEPROM_Click;
            info2_max_freq_iv.Click += SaveEEPROM_Click;

            layPars = (RelativeLayout.LayoutParams)infoView2_6.FindViewById(Resource.Id.item_service_info_txt).LayoutParameters;
            layPars.AddRule(LayoutRules.CenterVertical);
            info2_max_freq_txt = (TextView)infoView2_6.FindViewById(Resource.Id.item_service_info_txt);
            info2_max_freq_txt.Text = Enums.StringNames.Max_freq;
            info2_max_freq_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info2_max_freq_txt.LayoutParameters = layPars;

            info2_max_freq_info = (TextView)infoView2_6.FindViewById(Resource.Id.item_service_info_values);
            info2_max_freq_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info2_max_freq_info.Visibility = ViewStates.Gone;
            Menu_service_fr.ElementsEnable(infoView2_6, isFullHardware);

            TextView separator_ = new TextView(activity);
            separator_.LayoutParameters = separatorLayParams;
            separator_.SetBackgroundColor(Color.ParseColor(activity.Resources.GetString(Resource.String.color_1_blue)));

            info2_offset_iv = (ImageView)infoView2_7.FindViewById(Resource.Id.item_service_info_iv);
            info2_offset_iv.LayoutParameters = iconLayParams;
            info2_offset_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info2_offset_iv.Clickable = false;
            info2_offset_iv.Click -= SaveEEPROM_Click;
            info2_offset_iv.Click += SaveEEPROM_Click;

            layPars = (RelativeLayout.LayoutParams)infoView2_7.FindViewById(Resource.Id.item_service_info_txt).LayoutParameters;
            layPars.AddRule(LayoutRules.CenterVertical);
            info2_offset_txt = (TextView)infoView2_7.FindViewById(Resource.Id.item_service_info_txt);
            info2_offset_txt.Text = Enums.StringNames.Offset_base_lvl;
            info2_offset_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info2_offset_txt.LayoutParameters = layPars;

            info2_offset_info = (TextView)infoView2_7.FindViewById(Resource.Id.item_service_info_values);
            info2_offset_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info2_offset_info.Visibility = ViewStates.Gone;
            Menu_service_fr.ElementsEnable(infoView2_7, isFullHardware);

            TextView separator___ = new TextView(activity);
            separator___.LayoutParameters = separatorLayParams;
            separator___.SetBackgroundColor(Color.ParseColor(activity.Resources.GetString(Resource.String.color_1_blue)));

            info2_meandr_copy_iv = (ImageView)infoView2_8.FindViewById(Resource.Id.item_service_info_iv);
            info2_meandr_copy_iv.LayoutParameters = iconLayParams;
            info2_meandr_copy_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info2_meandr_copy_iv.Clickable = false;
            info2_meandr_copy_iv.Click -= SaveEEPROM_Click;
            info2_meandr_copy_iv.Click += SaveEEPROM_Click;

            layPars = (RelativeLayout.LayoutParams)infoView2_8.FindViewById(Resource.Id.item_service_info_txt).LayoutParameters;
            layPars.AddRule(LayoutRules.CenterVertical);
            info2_meandr_copy_txt = (TextView)infoView2_8.FindViewById(Resource.Id.item_service_info_txt);
            info2_meandr_copy_txt.Text = Enums.StringNames.Meandr;
            info2_meandr_copy_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info2_meandr_copy_txt.LayoutParameters = layPars;

            info2_meandr_copy_info = (TextView)infoView2_8.FindViewById(Resource.Id.item_service_info_values);
            info2_meandr_copy_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info2_meandr_copy_info.Visibility = ViewStates.Gone;
            Menu_service_fr.ElementsEnable(infoView2_8, isFullHardware);

            TextView separator____ = new TextView(activity);
            separator____.LayoutParameters = separatorLayParams;
            separator____.SetBackgroundColor(Color.ParseColor(activity.Resources.GetString(Resource.String.color_1_blue)));

            info2_deviation_iv = (ImageView)infoView2_9.FindViewById(Resource.Id.item_service_info_iv);
            info2_deviation_iv.LayoutParameters = iconLayParams;
            info2_deviation_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info2_deviation_iv.Clickable = false;
            info2_deviation_iv.Click -= SaveEEPROM_Click;
            info2_deviation_iv.Click += SaveEEPROM_Click;

            layPars = (RelativeLayout.LayoutParams)infoView2_9.FindViewById(Resource.Id.item_service_info_txt).LayoutParameters;
            layPars.AddRule(LayoutRules.CenterVertical);
            info2_deviation_txt = (TextView)infoView2_9.FindViewById(Resource.Id.item_service_info_txt);
            info2_deviation_txt.Text = Enums.StringNames.No_deviacion;
            info2_deviation_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info2_deviation_txt.LayoutParameters = layPars;

            info2_deviation_info = (TextView)infoView2_9.FindViewById(Resource.Id.item_service_info_values);
            info2_deviation_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info2_deviation_info.Visibility = ViewStates.Gone;
            Menu_service_fr.ElementsEnable(infoView2_9, isFullHardware);

            TextView separator_____ = new TextView(activity);
            separator_____.LayoutParameters = separatorLayParams;
            separator_____.SetBackgroundColor(Color.ParseColor(activity.Resources.GetString(Resource.String.color_1_blue)));

            info2_modulation_iv = (ImageView)infoView2_10.FindViewById(Resource.Id.item_service_info_iv);
            info2_modulation_iv.LayoutParameters = iconLayParams;
            info2_modulation_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info2_modulation_iv.Clickable = false;
            info2_modulation_iv.Click -= SaveEEPROM_Click;
            info2_modulation_iv.Click += SaveEEPROM_Click;

            layPars = (RelativeLayout.LayoutParams)infoView2_10.FindViewById(Resource.Id.item_service_info_txt).LayoutParameters;
            layPars.AddRule(LayoutRules.CenterVertical);
            info2_modulation_txt = (TextView)infoView2_10.FindViewById(Resource.Id.item_service_info_txt);
            // The title appends a fixed " 2x" to the modulation name; the settings row builds the
            // same text.
            info2_modulation_txt.Text = Enums.StringNames.Modulation + " 2x";
            info2_modulation_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info2_modulation_txt.LayoutParameters = layPars;

            info2_modulation_info = (TextView)infoView2_10.FindViewById(Resource.Id.item_service_info_values);
            info2_modulation_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info2_modulation_info.Visibility = ViewStates.Gone;
            Menu_service_fr.ElementsEnable(infoView2_10, isFullHardware);

            TextView separator______ = new TextView(activity);
            separator______.LayoutParameters = separatorLayParams;
            separator______.SetBackgroundColor(Color.ParseColor(activity.Resources.GetString(Resource.String.color_1_blue)));

            info2_mean_dev_iv = (ImageView)infoView2_11.FindViewById(Resource.Id.item_service_info_iv);
            info2_mean_dev_iv.LayoutParameters = iconLayParams;
            info2_mean_dev_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info2_mean_dev_iv.Clickable = false;
            info2_mean_dev_iv.Click -= SaveEEPROM_Click;
            info2_mean_dev_iv.Click += SaveEEPROM_Click;

            layPars = (RelativeLayout.LayoutParams)infoView2_11.FindViewById(Resource.Id.item_service_info_txt).LayoutParameters;
            layPars.AddRule(LayoutRules.CenterVertical);
            info2_mean_dev_txt = (TextView)infoView2_11.FindViewById(Resource.Id.item_service_info_txt);
            info2_mean_dev_txt.Text = Enums.StringNames.Meandr_no_deviacion;
            info2_mean_dev_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info2_mean_dev_txt.LayoutParameters = layPars;

            info2_mean_dev_info = (TextView)infoView2_11.FindViewById(Resource.Id.item_service_info_values);
            info2_mean_dev_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info2_mean_dev_info.Visibility = ViewStates.Gone;
            Menu_service_fr.ElementsEnable(infoView2_11, isFullHardware);

            TextView separator_______ = new TextView(activity);
            separator_______.LayoutParameters = separatorLayParams;
            separator_______.SetBackgroundColor(Color.ParseColor(activity.Resources.GetString(Resource.String.color_1_blue)));

            info2_error_iv = (ImageView)infoView2_12.FindViewById(Resource.Id.item_service_info_iv);
            info2_error_iv.LayoutParameters = iconLayParams;
            info2_error_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info2_error_iv.Clickable = false;
            info2_error_iv.Click -= SaveEEPROM_Click;
            info2_error_iv.Click += SaveEEPROM_Click;

            layPars = (RelativeLayout.LayoutParams)infoView2_12.FindViewById(Resource.Id.item_service_info_txt).LayoutParameters;
            layPars.AddRule(LayoutRules.CenterVertical);
            info2_error_txt = (TextView)infoView2_12.FindViewById(Resource.Id.item_service_info_txt);
            info2_error_txt.Text = Enums.StringNames.Error;
            info2_error_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info2_error_txt.LayoutParameters = layPars;

            info2_error_info = (TextView)infoView2_12.FindViewById(Resource.Id.item_service_info_values);
            info2_error_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info2_error_info.Visibility = ViewStates.Gone;
            Menu_service_fr.ElementsEnable(infoView2_12, isFullHardware);

            // Rows 2 and 3 do not exist; the display order is flash, step, min frequency, max
            // frequency, offset, meander copy, deviation, modulation, mean deviation and error.
            Lay2info_ll.AddView(title_txt);

            Lay2info_ll.AddView(infoView2_1);
            Lay2info_ll.AddView(separator);

            Lay2info_ll.AddView(infoView2_4);
            Lay2info_ll.AddView(separator_rl);
            Lay2info_ll.AddView(infoView2_5);
            Lay2info_ll.AddView(separator__);
            Lay2info_ll.AddView(infoView2_6);
            Lay2info_ll.AddView(separator_);
            Lay2info_ll.AddView(infoView2_7);
            Lay2info_ll.AddView(separator___);
            Lay2info_ll.AddView(infoView2_8);
            Lay2info_ll.AddView(separator____);
            Lay2info_ll.AddView(infoView2_9);
            Lay2info_ll.AddView(separator_____);
            Lay2info_ll.AddView(infoView2_10);
            Lay2info_ll.AddView(separator______);
            Lay2info_ll.AddView(infoView2_11);
            Lay2info_ll.AddView(separator_______);
            Lay2info_ll.AddView(infoView2_12);
        }

        /// <summary>
        /// Only empties the right container of the first line; no rows are added, but whether this
        /// container exists is what the EEPROM update methods test.
        /// </summary>
        void CreateInfo3()
        {
            Lay3info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.ippa_0x06_H_Line_1_Right_ll);
            
            if (Lay3info_ll != null)
            {
                Lay3info_ll.RemoveAllViews();
                while (Lay3info_ll.ChildCount != 0) { }
            }
            else
                return;
        }
        
        /// <summary>
        /// Builds the editable settings section. Every row gets a save icon that stays hidden until
        /// a change is pending; four rows with item_service_info_txt_ext and three with
        /// item_service_info_txt_ext_2 open numeric dialogs, and ten rows expose a switch. Texts
        /// and switch states are filled later by UpdateInfo3, UpdateInfo4 and UpdateSaveInfo.
        /// </summary>
        void CreateInfo4()
        {
            Lay4info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.ippa_0x06_H_Line_2_Right_ll);
            
            if (Lay4info_ll != null)
            {
                Lay4info_ll.RemoveAllViews();
                while (Lay4info_ll.ChildCount != 0) { }
            }
            else
                return;
            
            TextView title_txt = new TextView(activity);
            LinearLayout.LayoutParams linLayParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            linLayParams.SetMargins(5, 5, 5, 5);
            title_txt.LayoutParameters = linLayParams;
            title_txt.SetBackgroundColor(Color.ParseColor(activity.Resources.GetString(Resource.String.color_1_blue)));
            title_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 2);
            title_txt.Text = Enums.StringNames.service_info4;
            
            LinearLayout.LayoutParams separatorLayParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
            linLayParams.SetMargins(5, 5, 5, 5);
            
            info4_pre_alarm_step_iv = (ImageView)infoView4_1.FindViewById(Resource.Id.item_service_info_iv);
            // Same icon size derivation as the other sections, shared by every icon in this
            // section through one params object.
            RelativeLayout.LayoutParams iconLayParams = (RelativeLayout.LayoutParams)info4_pre_alarm_step_iv.LayoutParameters;
            iconLayParams.Width = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            iconLayParams.Height = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info4_pre_alarm_step_iv.LayoutParameters = iconLayParams;
            info4_pre_alarm_step_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            // Invisible rather than Gone, so the row keeps the icon's space and does not shift
            // when UpdateSaveInfo shows it.
            info4_pre_alarm_step_iv.Visibility = ViewStates.Invisible;
            info4_pre_alarm_step_iv.Clickable = false;
            info4_pre_alarm_step_iv.Click -= SaveEEPROM_Click;
            // Tapping a visible save icon hands the save to the parent page; every save icon in
            // this section uses the same handler.
            info4_pre_alarm_step_iv.Click += SaveEEPROM_Click;

            RelativeLayout.LayoutParams layPars = (RelativeLayout.LayoutParams)infoView4_1.FindViewById(Resource.Id.item_service_info_txt).LayoutParameters;
            layPars.AddRule(LayoutRules.CenterVertical);
            info4_pre_alarm_step_txt = (TextView)infoView4_1.FindViewById(Resource.Id.item_service_info_txt);
            info4_pre_alarm_step_txt.Text = Enums.StringNames.Step_pre_alarm;
            info4_pre_alarm_step_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_pre_alarm_step_txt.LayoutParameters = layPars;

            info4_pre_alarm_step_info = (TextView)infoView4_1.FindViewById(Resource.Id.item_service_info_values);
            info4_pre_alarm_step_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info4_pre_alarm_step_info.Visibility = ViewStates.Gone;

            info4_pre_alarm_step_txt_ext = (TextView)infoView4_1.FindViewById(Resource.Id.item_service_info_txt_ext);
            info4_pre_alarm_step_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_pre_alarm_step_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            // borders_08_0 frames each tappable number in this section; the read-only flash number
            // in the second section uses borders_08_1.
            info4_pre_alarm_step_txt_ext.SetBackgroundResource(Resource.Drawable.borders_08_0);
            // Opens the dialog for the low seven bits of EEPROM byte 4.
            info4_pre_alarm_step_txt_ext.Click -= Info4_pre_alarm_step_txt_ext_Click;
            info4_pre_alarm_step_txt_ext.Click += Info4_pre_alarm_step_txt_ext_Click;

            Menu_service_fr.ElementsEnable(infoView4_1, isFullHardware);

            TextView separator_ = new TextView(activity);
            separator_.LayoutParameters = separatorLayParams;
            separator_.SetBackgroundColor(Color.ParseColor(activity.Resources.GetString(Resource.String.color_1_blue)));

            info4_pre_alarm_indicator_iv = (ImageView)infoView4_2.FindViewById(Resource.Id.item_service_info_iv);
            info4_pre_alarm_indicator_iv.LayoutParameters = iconLayParams;
            info4_pre_alarm_indicator_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_pre_alarm_indicator_iv.Visibility = ViewStates.Invisible;
            info4_pre_alarm_indicator_iv.Clickable = false;
            info4_pre_alarm_indicator_iv.Click -= SaveEEPROM_Click;
            info4_pre_alarm_indicator_iv.Click += SaveEEPROM_Click;

            layPars = (RelativeLayout.LayoutParams)infoView4_2.FindViewById(Resource.Id.item_service_info_txt).LayoutParameters;
            layPars.AddRule(LayoutRules.CenterVertical);
            info4_pre_alarm_indicator_txt = (TextView)infoView4_2.FindViewById(Resource.Id.item_service_info_txt);
            info4_pre_alarm_indicator_txt.Text = Enums.StringNames.indicator_pre_alarm;
            info4_pre_alarm_indicator_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_pre_alarm_indicator_txt.LayoutParameters = layPars;

            info4_pre_alarm_indicator_info = (TextView)infoView4_2.FindViewById(Resource.Id.item_service_info_values);
            info4_pre_alarm_indicator_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info4_pre_alarm_indicator_info.Visibility = ViewStates.Gone;

            // This switch reflects bit 7 of EEPROM byte 4 directly, without inversion.
            info4_pre_alarm_indicator_sw = (Switch)infoView4_2.FindViewById(Resource.Id.item_service_switch);
            info4_pre_alarm_indicator_sw.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_pre_alarm_indicator_sw.SetTypeface(null, TypefaceStyle.Bold);

            Menu_service_fr.ElementsEnable(infoView4_2, isFullHardware);
            
            TextView separator__ = new TextView(activity);
            separator__.LayoutParameters = separatorLayParams;
            separator__.SetBackgroundColor(Color.ParseColor(activity.Resources.GetString(Resource.String.color_1_blue)));

            info4_time_alarm_iv = (ImageView)infoView4_3.FindViewById(Resource.Id.item_service_info_iv);
            info4_time_alarm_iv.LayoutParameters = iconLayParams;
            info4_time_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_time_alarm_iv.Visibility = ViewStates.Invisible;
            info4_time_alarm_iv.Clickable = false;
            info4_time_alarm_iv.Click -= SaveEEPROM_Click;
            info4_time_alarm_iv.Click += SaveEEPROM_Click;

            layPars = (RelativeLayout.LayoutParams)infoView4_3.FindViewById(Resource.Id.item_service_info_txt).LayoutParameters;
            layPars.AddRule(LayoutRules.CenterVertical);
            info4_time_alarm_txt = (TextView)infoView4_3.FindViewById(Resource.Id.item_service_info_txt);
            info4_time_alarm_txt.Text = Enums.StringNames.Time_to_alarm;
            info4_time_alarm_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_time_alarm_txt.LayoutParameters = layPars;

            info4_time_alarm_info = (TextView)infoView4_3.FindViewById(Resource.Id.item_service_info_values);
            info4_time_alarm_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info4_time_alarm_info.Visibility = ViewStates.Gone;

            info4_time_alarm_txt_ext = (TextView)infoView4_3.FindViewById(Resource.Id.item_service_info_txt_ext);
            info4_time_alarm_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_time_alarm_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_time_alarm_txt_ext.SetBackgroundResource(Resource.Drawable.borders_08_0);
            // Opens the dialog for the low six bits of EEPROM byte 5.
            info4_time_alarm_txt_ext.Click -= Info4_time_alarm_txt_ext_Click;
            info4_time_alarm_txt_ext.Click += Info4_time_alarm_txt_ext_Click;

            Menu_service_fr.ElementsEnable(infoView4_3, isFullHardware);

            TextView separator___ = new TextView(activity);
            separator___.LayoutParameters = separatorLayParams;
            separator___.SetBackgroundColor(Color.ParseColor(activity.Resources.GetString(Resource.String.color_1_blue)));

            info4_step_iv = (ImageView)infoView4_4.FindViewById(Resource.Id.item_service_info_iv);
            info4_step_iv.LayoutParameters = iconLayParams;
            info4_step_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_step_iv.Visibility = ViewStates.Invisible;
            info4_step_iv.Clickable = false;
            info4_step_iv.Click -= SaveEEPROM_Click;
            info4_step_iv.Click += SaveEEPROM_Click;

            layPars = (RelativeLayout.LayoutParams)infoView4_4.FindViewById(Resource.Id.item_service_info_txt).LayoutParameters;
            layPars.AddRule(LayoutRules.CenterVertical);
            info4_step_txt = (TextView)infoView4_4.FindViewById(Resource.Id.item_service_info_txt);
            info4_step_txt.Text = Enums.StringNames.Step;
            info4_step_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_step_txt.LayoutParameters = layPars;

            info4_step_info = (TextView)infoView4_4.FindViewById(Resource.Id.item_service_info_values);
            info4_step_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info4_step_info.Visibility = ViewStates.Gone;

            info4_step_sw = (Switch)infoView4_4.FindViewById(Resource.Id.item_service_switch);
            info4_step_sw.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_step_sw.SetTypeface(null, TypefaceStyle.Bold);
            
            // In the switch_ext rows the number sits in item_service_info_txt_ext_2 next to the
            // switch; here it opens the dialog for the top two bits of EEPROM byte 5.
            info4_step_txt_ext = (TextView)infoView4_4.FindViewById(Resource.Id.item_service_info_txt_ext_2);
            info4_step_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_step_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_step_txt_ext.SetBackgroundResource(Resource.Drawable.borders_08_0);
            info4_step_txt_ext.Click -= Info4_step_txt_ext_Click;
            info4_step_txt_ext.Click += Info4_step_txt_ext_Click;

            Menu_service_fr.ElementsEnable(infoView4_4, isFullHardware);

            TextView separator____ = new TextView(activity);
            separator____.LayoutParameters = separatorLayParams;
            separator____.SetBackgroundColor(Color.ParseColor(activity.Resources.GetString(Resource.String.color_1_blue)));

            info4_min_freq_iv = (ImageView)infoView4_5.FindViewById(Resource.Id.item_service_info_iv);
            info4_min_freq_iv.LayoutParameters = iconLayParams;
            info4_min_freq_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_min_freq_iv.Visibility = ViewStates.Invisible;
            info4_min_freq_iv.Clickable = false;
            info4_min_freq_iv.Click -= SaveEEPROM_Click;
            info4_min_freq_iv.Click += SaveEEPROM_Click;

            layPars = (RelativeLayout.LayoutParams)infoView4_5.FindViewById(Resource.Id.item_service_info_txt).LayoutParameters;
            layPars.AddRule(LayoutRules.CenterVertical);
            info4_min_freq_txt = (TextView)infoView4_5.FindViewById(Resource.Id.item_service_info_txt);
            info4_min_freq_txt.Text = Enums.StringNames.Min_freq;
            info4_min_freq_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_min_freq_txt.LayoutParameters = layPars;

            info4_min_freq_info = (TextView)infoView4_5.FindViewById(Resource.Id.item_service_info_values);
            info4_min_freq_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info4_min_freq_info.Visibility = ViewStates.Gone;

            info4_min_freq_sw = (Switch)infoView4_5.FindViewById(Resource.Id.item_service_switch);
            info4_min_freq_sw.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_min_freq_sw.SetTypeface(null, TypefaceStyle.Bold);
            
            Menu_service_fr.ElementsEnable(infoView4_5, isFullHardware);

            TextView separator_____ = new TextView(activity);
            separator_____.LayoutParameters = separatorLayParams;
            separator_____.SetBackgroundColor(Color.ParseColor(activity.Resources.GetString(Resource.String.color_1_blue)));

            info4_max_freq_iv = (ImageView)infoView4_6.FindViewById(Resource.Id.item_service_info_iv);
            info4_max_freq_iv.LayoutParameters = iconLayParams;
            info4_max_freq_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_max_freq_iv.Visibility = ViewStates.Invisible;
            info4_max_freq_iv.Clickable = false;
            info4_max_freq_iv.Click -= SaveEEPROM_Click;
            info4_max_freq_iv.Click += SaveEEPROM_Click;

            layPars = (RelativeLayout.LayoutParams)infoView4_6.FindViewById(Resource.Id.item_service_info_txt).LayoutParameters;
            layPars.AddRule(LayoutRules.CenterVertical);
            info4_max_freq_txt = (TextView)infoView4_6.FindViewById(Resource.Id.item_service_info_txt);
            info4_max_freq_txt.Text = Enums.StringNames.Max_freq;
            info4_max_freq_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_max_freq_txt.LayoutParameters = layPars;

            info4_max_freq_info = (TextView)infoView4_6.FindViewById(Resource.Id.item_service_info_values);
            info4_max_freq_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info4_max_freq_info.Visibility = ViewStates.Gone;

            info4_max_freq_sw = (Switch)infoView4_6.FindViewById(Resource.Id.item_service_switch);
            info4_max_freq_sw.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_max_freq_sw.SetTypeface(null, TypefaceStyle.Bold);
            
            // Opens the dialog for the low six bits of EEPROM byte 3.
            info4_max_freq_txt_ext = (TextView)infoView4_6.FindViewById(Resource.Id.item_service_info_txt_ext_2);
            info4_max_freq_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_max_freq_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_max_freq_txt_ext.SetBackgroundResource(Resource.Drawable.borders_08_0);
            info4_max_freq_txt_ext.Click -= Info4_max_freq_txt_ext_Click;
            info4_max_freq_txt_ext.Click += Info4_max_freq_txt_ext_Click;

            Menu_service_fr.ElementsEnable(infoView4_6, isFullHardware);

            TextView separator______ = new TextView(activity);
            separator______.LayoutParameters = separatorLayParams;
            separator______.SetBackgroundColor(Color.ParseColor(activity.Resources.GetString(Resource.String.color_1_blue)));

            info4_offset_iv = (ImageView)infoView4_7.FindViewById(Resource.Id.item_service_info_iv);
            info4_offset_iv.LayoutParameters = iconLayParams;
            info4_offset_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_offset_iv.Visibility = ViewStates.Invisible;
            info4_offset_iv.Clickable = false;
            info4_offset_iv.Click -= SaveEEPROM_Click;
            info4_offset_iv.Click += SaveEEPROM_Click;

            layPars = (RelativeLayout.LayoutParams)infoView4_7.FindViewById(Resource.Id.item_service_info_txt).LayoutParameters;
            layPars.AddRule(LayoutRules.CenterVertical);
            info4_offset_txt = (TextView)infoView4_7.FindViewById(Resource.Id.item_service_info_txt);
            info4_offset_txt.Text = Enums.StringNames.Offset_base_lvl;
            info4_offset_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_offset_txt.LayoutParameters = layPars;

            info4_offset_info = (TextView)infoView4_7.FindViewById(Resource.Id.item_service_info_values);
            info4_offset_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info4_offset_info.Visibility = ViewStates.Gone;

            info4_offset_sw = (Switch)infoView4_7.FindViewById(Resource.Id.item_service_switch);
            info4_offset_sw.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_offset_sw.SetTypeface(null, TypefaceStyle.Bold);
            
            Menu_service_fr.ElementsEnable(infoView4_7, isFullHardware);

            TextView separator_______ = new TextView(activity);
            separator_______.LayoutParameters = separatorLayParams;
            separator_______.SetBackgroundColor(Color.ParseColor(activity.Resources.GetString(Resource.String.color_1_blue)));

            info4_meandr_copy_iv = (ImageView)infoView4_8.FindViewById(Resource.Id.item_service_info_iv);
            info4_meandr_copy_iv.LayoutParameters = iconLayParams;
            info4_meandr_copy_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_meandr_copy_iv.Visibility = ViewStates.Invisible;
            info4_meandr_copy_iv.Clickable = false;
            info4_meandr_copy_iv.Click -= SaveEEPROM_Click;
            info4_meandr_copy_iv.Click += SaveEEPROM_Click;

            layPars = (RelativeLayout.LayoutParams)infoView4_8.FindViewById(Resource.Id.item_service_info_txt).LayoutParameters;
            layPars.AddRule(LayoutRules.CenterVertical);
            info4_meandr_copy_txt = (TextView)infoView4_8.FindViewById(Resource.Id.item_service_info_txt);
            info4_meandr_copy_txt.Text = Enums.StringNames.Meandr;
            info4_meandr_copy_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_meandr_copy_txt.LayoutParameters = layPars;

            info4_meandr_copy_info = (TextView)infoView4_8.FindViewById(Resource.Id.item_service_info_values);
            info4_meandr_copy_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info4_meandr_copy_info.Visibility = ViewStates.Gone;

            info4_meandr_copy_sw = (Switch)infoView4_8.FindViewById(Resource.Id.item_service_switch);
            info4_meandr_copy_sw.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_meandr_copy_sw.SetTypeface(null, TypefaceStyle.Bold);
            
            Menu_service_fr.ElementsEnable(infoView4_8, isFullHardware);

            TextView separator________ = new TextView(activity);
            separator________.LayoutParameters = separatorLayParams;
            separator________.SetBackgroundColor(Color.ParseColor(activity.Resources.GetString(Resource.String.color_1_blue)));

            info4_deviation_iv = (ImageView)infoView4_9.FindViewById(Resource.Id.item_service_info_iv);
            info4_deviation_iv.LayoutParameters = iconLayParams;
            info4_deviation_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_deviation_iv.Visibility = ViewStates.Invisible;
            info4_deviation_iv.Clickable = false;
            info4_deviation_iv.Click -= SaveEEPROM_Click;
            info4_deviation_iv.Click += SaveEEPROM_Click;

            layPars = (RelativeLayout.LayoutParams)infoView4_9.FindViewById(Resource.Id.item_service_info_txt).LayoutParameters;
            layPars.AddRule(LayoutRules.CenterVertical);
            info4_deviation_txt = (TextView)infoView4_9.FindViewById(Resource.Id.item_service_info_txt);
            info4_deviation_txt.Text = Enums.StringNames.No_deviacion;
            info4_deviation_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_deviation_txt.LayoutParameters = layPars;

            info4_deviation_info = (TextView)infoView4_9.FindViewById(Resource.Id.item_service_info_values);
            info4_deviation_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info4_deviation_info.Visibility = ViewStates.Gone;

            info4_deviation_sw = (Switch)infoView4_9.FindViewById(Resource.Id.item_service_switch);
            info4_deviation_sw.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_deviation_sw.SetTypeface(null, TypefaceStyle.Bold);
            
            Menu_service_fr.ElementsEnable(infoView4_9, isFullHardware);

            TextView separator_________ = new TextView(activity);
            separator_________.LayoutParameters = separatorLayParams;
            separator_________.SetBackgroundColor(Color.ParseColor(activity.Resources.GetString(Resource.String.color_1_blue)));

            info4_modulation_iv = (ImageView)infoView4_10.FindViewById(Resource.Id.item_service_info_iv);
            info4_modulation_iv.LayoutParameters = iconLayParams;
            info4_modulation_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_modulation_iv.Visibility = ViewStates.Invisible;
            info4_modulation_iv.Clickable = false;
            info4_modulation_iv.Click -= SaveEEPROM_Click;
            info4_modulation_iv.Click += SaveEEPROM_Click;

            layPars = (RelativeLayout.LayoutParams)infoView4_10.FindViewById(Resource.Id.item_service_info_txt).LayoutParameters;
            layPars.AddRule(LayoutRules.CenterVertical);
            info4_modulation_txt = (TextView)infoView4_10.FindViewById(Resource.Id.item_service_info_txt);
            info4_modulation_txt.Text = Enums.StringNames.Modulation + " 2x";
            info4_modulation_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_modulation_txt.LayoutParameters = layPars;

            info4_modulation_info = (TextView)infoView4_10.FindViewById(Resource.Id.item_service_info_values);
            info4_modulation_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info4_modulation_info.Visibility = ViewStates.Gone;

            info4_modulation_sw = (Switch)infoView4_10.FindViewById(Resource.Id.item_service_switch);
            info4_modulation_sw.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_modulation_sw.SetTypeface(null, TypefaceStyle.Bold);
            
            Menu_service_fr.ElementsEnable(infoView4_10, isFullHardware);

            TextView separator__________ = new TextView(activity);
            separator__________.LayoutParameters = separatorLayParams;
            separator__________.SetBackgroundColor(Color.ParseColor(activity.Resources.GetString(Resource.String.color_1_blue)));

            info4_mean_dev_iv = (ImageView)infoView4_11.FindViewById(Resource.Id.item_service_info_iv);
            info4_mean_dev_iv.LayoutParameters = iconLayParams;
            info4_mean_dev_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_mean_dev_iv.Visibility = ViewStates.Invisible;
            info4_mean_dev_iv.Clickable = false;
            info4_mean_dev_iv.Click -= SaveEEPROM_Click;
            info4_mean_dev_iv.Click += SaveEEPROM_Click;

            layPars = (RelativeLayout.LayoutParams)infoView4_11.FindViewById(Resource.Id.item_service_info_txt).LayoutParameters;
            layPars.AddRule(LayoutRules.CenterVertical);
            info4_mean_dev_txt = (TextView)infoView4_11.FindViewById(Resource.Id.item_service_info_txt);
            info4_mean_dev_txt.Text = Enums.StringNames.Meandr_no_deviacion;
            info4_mean_dev_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_mean_dev_txt.LayoutParameters = layPars;

            info4_mean_dev_info = (TextView)infoView4_11.FindViewById(Resource.Id.item_service_info_values);
            info4_mean_dev_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info4_mean_dev_info.Visibility = ViewStates.Gone;

            info4_mean_dev_sw = (Switch)infoView4_11.FindViewById(Resource.Id.item_service_switch);
            info4_mean_dev_sw.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_mean_dev_sw.SetTypeface(null, TypefaceStyle.Bold);
            
            Menu_service_fr.ElementsEnable(infoView4_11, isFullHardware);

            TextView separator___________ = new TextView(activity);
            separator___________.LayoutParameters = separatorLayParams;
            separator___________.SetBackgroundColor(Color.ParseColor(activity.Resources.GetString(Resource.String.color_1_blue)));

            info4_error_iv = (ImageView)infoView4_12.FindViewById(Resource.Id.item_service_info_iv);
            info4_error_iv.LayoutParameters = iconLayParams;
            info4_error_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_error_iv.Visibility = ViewStates.Invisible;
            info4_error_iv.Clickable = false;
            info4_error_iv.Click -= SaveEEPROM_Click;
            info4_error_iv.Click += SaveEEPROM_Click;

            layPars = (RelativeLayout.LayoutParams)infoView4_12.FindViewById(Resource.Id.item_service_info_txt).LayoutParameters;
            layPars.AddRule(LayoutRules.CenterVertical);
            info4_error_txt = (TextView)infoView4_12.FindViewById(Resource.Id.item_service_info_txt);
            info4_error_txt.Text = Enums.StringNames.Error;
            info4_error_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_error_txt.LayoutParameters = layPars;

            info4_error_info = (TextView)infoView4_12.FindViewById(Resource.Id.item_service_info_values);
            info4_error_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info4_error_info.Visibility = ViewStates.Gone;

            // The error row pairs a switch for whether the two-bit field in the top of byte 3 is
            // non-zero with a number that opens that field's dialog.
            info4_error_sw = (Switch)infoView4_12.FindViewById(Resource.Id.item_service_switch);
            info4_error_sw.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_error_sw.SetTypeface(null, TypefaceStyle.Bold);
            
            info4_error_txt_ext = (TextView)infoView4_12.FindViewById(Resource.Id.item_service_info_txt_ext_2);
            info4_error_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_error_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_error_txt_ext.SetBackgroundResource(Resource.Drawable.borders_08_0);
            info4_error_txt_ext.Click -= Info4_error_txt_ext_Click;
            info4_error_txt_ext.Click += Info4_error_txt_ext_Click;

            Menu_service_fr.ElementsEnable(infoView4_12, isFullHardware);

            TextView separator____________ = new TextView(activity);
            separator____________.LayoutParameters = separatorLayParams;
            separator____________.SetBackgroundColor(Color.ParseColor(activity.Resources.GetString(Resource.String.color_1_blue)));

            // The last two rows use the generic FindViewById<T> in place of casts; they hold the
            // four-bit max and min fields of EEPROM byte 2 and have no switch.
            info4_max_iv = infoView4_13.FindViewById<ImageView>(Resource.Id.item_service_info_iv);
            info4_max_iv.LayoutParameters = iconLayParams;
            info4_max_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_max_iv.Visibility = ViewStates.Invisible;
            info4_max_iv.Clickable = false;
            info4_max_iv.Click -= SaveEEPROM_Click;
            info4_max_iv.Click += SaveEEPROM_Click;

            layPars = (RelativeLayout.LayoutParams)infoView4_13.FindViewById(Resource.Id.item_service_info_txt).LayoutParameters;
            layPars.AddRule(LayoutRules.CenterVertical);
            info4_max_txt = infoView4_13.FindViewById<TextView>(Resource.Id.item_service_info_txt);
            info4_max_txt.Text = Enums.StringNames.Powered + " " + Enums.StringNames.max;
            info4_max_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_max_txt.LayoutParameters = layPars;

            info4_max_info = infoView4_13.FindViewById<TextView>(Resource.Id.item_service_info_values);
            info4_max_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info4_max_info.Visibility = ViewStates.Gone;

            info4_max_txt_ext = infoView4_13.FindViewById<TextView>(Resource.Id.item_service_info_txt_ext);
            info4_max_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_max_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_max_txt_ext.SetBackgroundResource(Resource.Drawable.borders_08_0);
            info4_max_txt_ext.Click -= Info4_max_txt_ext_Click;
            info4_max_txt_ext.Click += Info4_max_txt_ext_Click;

            Menu_service_fr.ElementsEnable(infoView4_13, isFullHardware);

            TextView separator_____________ = new TextView(activity);
            separator_____________.LayoutParameters = separatorLayParams;
            separator_____________.SetBackgroundColor(Color.ParseColor(activity.Resources.GetString(Resource.String.color_1_blue)));

            info4_min_iv = infoView4_14.FindViewById<ImageView>(Resource.Id.item_service_info_iv);
            info4_min_iv.LayoutParameters = iconLayParams;
            info4_min_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_min_iv.Visibility = ViewStates.Invisible;
            info4_min_iv.Clickable = false;
            info4_min_iv.Click -= SaveEEPROM_Click;
            info4_min_iv.Click += SaveEEPROM_Click;

            layPars = (RelativeLayout.LayoutParams)infoView4_14.FindViewById(Resource.Id.item_service_info_txt).LayoutParameters;
            layPars.AddRule(LayoutRules.CenterVertical);
            info4_min_txt = infoView4_14.FindViewById<TextView>(Resource.Id.item_service_info_txt);
            info4_min_txt.Text = Enums.StringNames.Powered + " " + Enums.StringNames.min;
            info4_min_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_min_txt.LayoutParameters = layPars;

            info4_min_info = infoView4_14.FindViewById<TextView>(Resource.Id.item_service_info_values);
            info4_min_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
            info4_min_info.Visibility = ViewStates.Gone;

            info4_min_txt_ext = infoView4_14.FindViewById<TextView>(Resource.Id.item_service_info_txt_ext);
            info4_min_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            info4_min_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
            info4_min_txt_ext.SetBackgroundResource(Resource.Drawable.borders_08_0);
            info4_min_txt_ext.Click -= Info4_min_txt_ext_Click;
            info4_min_txt_ext.Click += Info4_min_txt_ext_Click;

            Menu_service_fr.ElementsEnable(infoView4_14, isFullHardware);


            // Display order matches the row numbering 1 to 14, with a separator between each pair.
            Lay4info_ll.AddView(title_txt);

            Lay4info_ll.AddView(infoView4_1);
            Lay4info_ll.AddView(separator_);
            Lay4info_ll.AddView(infoView4_2);
            Lay4info_ll.AddView(separator__);
            Lay4info_ll.AddView(infoView4_3);
            Lay4info_ll.AddView(separator___);
            Lay4info_ll.AddView(infoView4_4);
            Lay4info_ll.AddView(separator____);
            Lay4info_ll.AddView(infoView4_5);
            Lay4info_ll.AddView(separator_____);
            Lay4info_ll.AddView(infoView4_6);
            Lay4info_ll.AddView(separator______);
            Lay4info_ll.AddView(infoView4_7);
            Lay4info_ll.AddView(separator_______);
            Lay4info_ll.AddView(infoView4_8);
            Lay4info_ll.AddView(separator________);
            Lay4info_ll.AddView(infoView4_9);
            Lay4info_ll.AddView(separator_________);
            Lay4info_ll.AddView(infoView4_10);
            Lay4info_ll.AddView(separator__________);
            Lay4info_ll.AddView(infoView4_11);
            Lay4info_ll.AddView(separator___________);
            Lay4info_ll.AddView(infoView4_12);
            Lay4info_ll.AddView(separator____________);
            Lay4info_ll.AddView(infoView4_13);
            Lay4info_ll.AddView(separator_____________);
            Lay4info_ll.AddView(infoView4_14);
        }

        /// <summary>
        /// Each _ext click handler only names its field; SendRequest does the rest and ignores the
        /// tap while no EEPROM is loaded.
        /// </summary>
        private void Info4_pre_alarm_step_txt_ext_Click(object sender, EventArgs e)
        {
            SendRequest(Enums.Dialog_request.IPPA_PREALARM);
        }

        private void Info4_time_alarm_txt_ext_Click(object sender, EventArgs e)
        {
            SendRequest(Enums.Dialog_request.IPPA_TIME);
        }

        private void Info4_step_txt_ext_Click(object sender, EventArgs e)
        {
            SendRequest(Enums.Dialog_request.IPPA_STEP);
        }

        private void Info4_max_freq_txt_ext_Click(object sender, EventArgs e)
        {
            SendRequest(Enums.Dialog_request.IPPA_FREQ);
        }

        private void Info4_error_txt_ext_Click(object sender, EventArgs e)
        {
            SendRequest(Enums.Dialog_request.IPPA_ERROR);
        }

        private void Info4_max_txt_ext_Click(object sender, EventArgs e)
        {
            SendRequest(Enums.Dialog_request.IPPA_MAX);
        }

        private void Info4_min_txt_ext_Click(object sender, EventArgs e)
        {
            SendRequest(Enums.Dialog_request.IPPA_MIN);
        }

        /// <summary>
        /// Save icons carry no field information; the whole save is delegated to the parent page.
        /// </summary>
        private void SaveEEPROM_Click(object sender, EventArgs e)
        {
            parent.SaveEEPROM();
        }

        /// <summary>
        /// Sets every pending edit back to -1, so the stored EEPROM value is what gets shown and
        /// written.
        /// </summary>
        void ResetSaveData()
        {
            step_pre = -1; time = -1; step = -1; freq = -1; error = -1; min = -1; max = -1;
        }

        /// <summary>
        /// Opens the parent's numeric dialog for one EEPROM field. dialog_req is stored first so
        /// GetRequestAnswear can route the answer. After each title the call passes 0 and the
        /// all-ones value of the field's width, the field as stored, and the pending edit (-1 when
        /// none).
        /// </summary>
        void SendRequest(Enums.Dialog_request request)
        {
            // Without EEPROM there is no current value to show, so the tap is ignored and
            // dialog_req stays as it was.
            if (EEPROM == null) return;

            dialog_req = request;

            switch (dialog_req)
            {
                case Enums.Dialog_request.IPPA_PREALARM:
                    {
                        // Low seven bits of byte 4: a byte of 133 gives 133 & 127 = 5. Bit 7
                        // belongs to the indicator switch and is masked out.
                        parent.StartDialog(Enums.StringNames.Pre_alarm, 0, 127, null, EEPROM[4] & 127, step_pre, Enums.Convert_Type.NULL);
                        break;
                    }
                case Enums.Dialog_request.IPPA_TIME:
                    {
                        // Low six bits of byte 5: a byte of 200 gives 200 & 63 = 8.
                        parent.StartDialog(Enums.StringNames.Time_to_alarm, 0, 63, null, EEPROM[5] & 63, time, Enums.Convert_Type.NULL);
                        break;
                    }
                case Enums.Dialog_request.IPPA_STEP:
                    {
                        // Top two bits of byte 5: 200 & 192 = 192, shifted right by 6 gives 3.
                        parent.StartDialog(Enums.StringNames.Step, 0, 3, null, ((EEPROM[5] & 192) >> 6) & 3, step, Enums.Convert_Type.NULL);
                        break;
                    }
                case Enums.Dialog_request.IPPA_FREQ:
                    {
                        // Low six bits of byte 3: a byte of 130 gives 130 & 63 = 2.
                        parent.StartDialog(Enums.StringNames.Max_freq, 0, 63, null, EEPROM[3] & 63, freq, Enums.Convert_Type.NULL);
                        break;
                    }
                case Enums.Dialog_request.IPPA_ERROR:
                    {
                        // Top two bits of byte 3: 130 & 192 = 128, shifted right by 6 gives 2.
                        parent.StartDialog(Enums.StringNames.Error, 0, 3, null, ((EEPROM[3] & 192) >> 6) & 3, error, Enums.Convert_Type.NULL);
                        break;
                    }
                case Enums.Dialog_request.IPPA_MIN:
                    {
                        // High nibble of byte 2: 90 & 240 = 80, shifted right by 4 gives 5.
                        parent.StartDialog(Enums.StringNames.min, 0, 15, null, ((EEPROM[2] & 240) >> 4) & 15, min, Enums.Convert_Type.NULL);
                        break;
                    }
                case Enums.Dialog_request.IPPA_MAX:
                    {
                        // Low nibble of byte 2: 90 & 15 = 10.
                        parent.StartDialog(Enums.StringNames.max, 0, 15, null, EEPROM[2] & 15, max, Enums.Convert_Type.NULL);
                        break;
                    }
            }
        }

        /// <summary>
        /// Ответ диалога с введённым числом
        /// </summary>
        /// <param name="data"></param>
        public void GetRequestAnswear(int data)
        {
            // The answer is filed under whichever request opened the dialog; with no open request
            // (NULL) nothing is stored, but the refresh below still runs. The value is stored as
            // given, without clamping, so any range limit comes from the dialog.
            switch (dialog_req)
            {
                case Enums.Dialog_request.IPPA_PREALARM:
                    {
                        step_pre = data;
                        break;
                    }
                case Enums.Dialog_request.IPPA_TIME:
                    {
                        time = data;
                        break;
                    }
                case Enums.Dialog_request.IPPA_STEP:
                    {
                        step = data;
                        break;
                    }
                case Enums.Dialog_request.IPPA_FREQ:
                    {
                        freq = data;
                        break;
                    }
                case Enums.Dialog_request.IPPA_ERROR:
                    {
                        error = data;
                        break;
                    }
                case Enums.Dialog_request.IPPA_MIN:
                    {
                        min = data;
                        break;
                    }
                case Enums.Dialog_request.IPPA_MAX:
                    {
                        max = data;
                        break;
                    }
            }

            // Clearing the request stops UpdateStID from treating a dialog as open.
            dialog_req = Enums.Dialog_request.NULL;
            // Only the numeric texts are refreshed here; the save icons follow on the next
            // UpdateSaveInfo, which runs from UpdateStID.
            UpdateInfo4();
        }

        /// <summary>
        /// Обновление информации диалога
        /// </summary>
        public void UpdateDialog()
        {
        
        }

        /// <summary>
        /// Builds the bytes to write: a clone of EEPROM with switch states and pending edits merged
        /// in, leaving EEPROM itself untouched. Returns null when no EEPROM is loaded. Indexes up
        /// to 5 are written, so the array must hold at least six bytes, and the settings switches
        /// must already exist from CreateInfo4.
        /// </summary>
        internal byte[] GetNewEEPROM()
        {
            if (EEPROM == null) return null;
            byte[] new_eeprom = (byte[])EEPROM.Clone();

            if (EEPROM != null)
            {
                // Byte 1 stores each flag inverted, so a checked switch writes 0. With only the
                // step switch unchecked the flags give 4, bit 2 set.
                Enums.Bit_Operations.SetBit(ref new_eeprom[1], 0, !info4_max_freq_sw.Checked);
                Enums.Bit_Operations.SetBit(ref new_eeprom[1], 1, !info4_min_freq_sw.Checked);
                Enums.Bit_Operations.SetBit(ref new_eeprom[1], 2, !info4_step_sw.Checked);
                Enums.Bit_Operations.SetBit(ref new_eeprom[1], 3, !info4_mean_dev_sw.Checked);
                Enums.Bit_Operations.SetBit(ref new_eeprom[1], 4, !info4_offset_sw.Checked);
                Enums.Bit_Operations.SetBit(ref new_eeprom[1], 5, !info4_meandr_copy_sw.Checked);
                Enums.Bit_Operations.SetBit(ref new_eeprom[1], 6, !info4_deviation_sw.Checked);
                Enums.Bit_Operations.SetBit(ref new_eeprom[1], 7, !info4_modulation_sw.Checked);

                // Each numeric field gets the pending value when one exists, otherwise its value
                // as currently stored, so untouched fields keep their content. The trailing pair
                // of numbers matches the width and lowest bit of the mask used to read the field:
                // 4 and 0 for & 15, 4 and 4 for & 240 then >> 4.
                Enums.Bit_Operations.SetBitVal_OR(ref new_eeprom[2], (byte)(max != -1 ? max : (new_eeprom[2] & 15)), 4, 0);
                Enums.Bit_Operations.SetBitVal_OR(ref new_eeprom[2], (byte)(min != -1 ? min : ((new_eeprom[2] & 240) >> 4) & 15), 4, 4);

                // Byte 3 pairs the six-bit field read as & 63 (6, 0) with the two-bit field read
                // as & 192 >> 6 (2, 6); the error switch itself is not written.
                Enums.Bit_Operations.SetBitVal_OR(ref new_eeprom[3], (byte)(freq != -1 ? freq : new_eeprom[3] & 63), 6, 0);
                Enums.Bit_Operations.SetBitVal_OR(ref new_eeprom[3], (byte)(error != -1 ? error : ((new_eeprom[3] & 192) >> 6) & 3), 2, 6);

                // Byte 4 takes the seven-bit field at bit 0, then bit 7 straight from the
                // indicator switch, not inverted.
                Enums.Bit_Operations.SetBitVal_OR(ref new_eeprom[4], (byte)(step_pre != -1 ? step_pre : new_eeprom[4] & 127), 7, 0);
                Enums.Bit_Operations.SetBit(ref new_eeprom[4], 7, info4_pre_alarm_indicator_sw.Checked);

                // Byte 5 holds the six-bit field read as & 63 and the two-bit field read as & 192
                // >> 6, the same split SendRequest uses.
                Enums.Bit_Operations.SetBitVal_OR(ref new_eeprom[5], (byte)(time != -1 ? time : new_eeprom[5] & 63), 6, 0);
                Enums.Bit_Operations.SetBitVal_OR(ref new_eeprom[5], (byte)(step != -1 ? step : ((new_eeprom[5] & 192) >> 6) & 3), 2, 6);
            }

            return new_eeprom;
        }

        /// <summary>
        /// Обновление StID
        /// </summary>
        /// <param name="_id"></param>
        public void UpdateStID(byte[] _id)
        {
             // Stores the caller's array itself; C# array assignment does not copy.
             StID = _id;

             // Refreshes status, flags and save icons; UpdateSaveInfo also needs EEPROM and
             // returns early until one has been accepted.
             UpdateInfo1();
             UpdateInfo2();
             if(dialog_req != Enums.Dialog_request.NULL)
                 UpdateDialog();
             UpdateSaveInfo();
            
            // While no EEPROM has been accepted, every status update asks the parent page for
            // EEPROM data again.
            if(EEPROM == null)
                parent.UpdateEEPROM();
        }

        /// <summary>
        /// Обновление EEPROM
        /// </summary>
        /// <param name="_eeprom"></param>
        public int UpdateEEPROM(byte[] _eeprom)
        {
            // New bytes are accepted only while rootView and the right container of the first line
            // both report window focus; otherwise EEPROM keeps its previous value and 1 is
            // returned, letting the caller see the update was not applied.
            if(rootView != null && rootView.HasWindowFocus && Lay3info_ll.HasWindowFocus)
            {
                // Stores the array reference, then sets the switches before the numeric texts.
                this.EEPROM = _eeprom;
                UpdateInfo3();
                UpdateInfo4();
                // 0 means the bytes were accepted and shown.
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// Обновление блока информации
        /// </summary>
        public void UpdateInfo1()
        {
            // Needs both the status container and StID; before the first UpdateStID, or when the
            // layout lacks the container, it does nothing.
            if (Lay1info_ll == null || StID == null) return;

            // Error flags from the parent page; only the bits valued 4 and 8 are tested below.
            int err = Menu_service_fr.GetDeviceError();
            var extErr1 = Menu_service_fr.GetDeviceExtError(false);
            var extErr2 = Menu_service_fr.GetDeviceExtError(true);

            var state = Menu_service_fr.GetStateDevice();

            // Bit 0 of StID byte 1 selects the alarm state: clear gives icon 1 and the
            // not-confirmed text, set gives icon 2 and the confirmed text. StID[1] is read without
            // a length check, so StID needs at least two bytes.
            if((StID[1] & 1) == 0)
            {
                info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                info1_alarm_info.Text = Enums.StringNames.Alarm_not_confirmed;
            }
            else
            {
                info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                info1_alarm_info.Text = Enums.StringNames.Alarm_confirmed;
            }

            // Bit 2 of byte 1 selects the pre-alarm state; with byte 1 equal to 5, bits 0 and 2
            // are set and both rows take icon 2.
            if(((StID[1] >> 2) & 1) == 0)
            {
                info1_pre_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                info1_pre_alarm_info.Text = Enums.StringNames.Norma;
            }
            else
            {
                info1_pre_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                info1_pre_alarm_info.Text = Enums.StringNames.Active_full;
            }

            // Once a value exists the value line is shown and the centering rule is cleared by
            // passing 0, so title and value stack. The params object read from the alarm title,
            // with the rule cleared, is the one assigned to the pre-alarm title.
            info1_pre_alarm_info.Visibility = ViewStates.Visible;
            RelativeLayout.LayoutParams layPars = (RelativeLayout.LayoutParams)info1_alarm_txt.LayoutParameters;
            layPars.AddRule(LayoutRules.CenterVertical, 0);
            info1_pre_alarm_txt.LayoutParameters = layPars;


            // The bits valued 4 and 8 in err select the EEPROM text: both set names both areas,
            // one set names that one, neither gives icon 1 and the normal text. err = 12 gives the
            // combined text; err = 8 names only the second.
            if ((err & 4) != 0 || (err & 8) != 0)
            {
                info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                info1_eeprom_info.Text = "";

                if ((err & 4) != 0 && (err & 8) != 0)
                {
                    info1_eeprom_info.Text = Enums.StringNames.eeprom1 + ", 2: " + Enums.StringNames.Mistake;
                }
                else if ((err & 4) != 0)
                {
                    info1_eeprom_info.Text = Enums.StringNames.eeprom1 + ": " + Enums.StringNames.Mistake;
                }
                else if ((err & 8) != 0)
                {
                    info1_eeprom_info.Text = Enums.StringNames.eeprom2 + ": " + Enums.StringNames.Mistake;
                }
            }
            else
            {
                info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                info1_eeprom_info.Text = Enums.StringNames.Norma;
            }

            // As for the pre-alarm row, the value is shown and the centering rule cleared.
            info1_eeprom_info.Visibility = ViewStates.Visible;
            layPars = (RelativeLayout.LayoutParams)info1_eeprom_txt.LayoutParameters;
            layPars.AddRule(LayoutRules.CenterVertical, 0);
            info1_eeprom_txt.LayoutParameters = layPars;
        }

        /// <summary>
        /// Обновление блока информации
        /// </summary>
        public void UpdateInfo2()
        {
            // Shows StID byte 2 as a decimal number in the flash row; an array of two bytes or
            // fewer leaves the previous text.
            if (Lay2info_ll == null || StID == null) return;

            if (StID.Length > 2)
                info2_flash_txt_ext.Text = StID[2].ToString();
        }

        /// <summary>
        /// Refreshes the seven numeric texts: each shows the pending edit when it differs from the
        /// stored field, otherwise the stored field. With byte 5 = 200 the stored time is 8, so a
        /// pending 8 shows 8 and a pending 12 shows 12. Unlike UpdateSaveInfo it leaves the save
        /// icons alone and shows the error number without the bracketed product.
        /// </summary>
        public void UpdateInfo4()
        {
            if (Lay3info_ll == null || EEPROM == null) return;

            #region Параметры устройства
            
            // Indexes 2 to 5 are read, so arrays of six bytes or fewer skip the refresh.
            if(EEPROM.Length > 5)
            {
                info4_pre_alarm_step_txt_ext.Text = step_pre != -1 && step_pre != (EEPROM[4] & 127) ? step_pre.ToString() : (EEPROM[4] & 127).ToString();
                info4_time_alarm_txt_ext.Text = time != -1 && time != (EEPROM[5] & 63) ? time.ToString() : (EEPROM[5] & 63).ToString();

                info4_step_txt_ext.Text = step != -1 && step != (((EEPROM[5] & 192) >> 6) & 3) ? step.ToString() : (((EEPROM[5] & 192) >> 6) & 3).ToString();

                info4_max_freq_txt_ext.Text = freq != -1 && freq != (EEPROM[3] & 63) ? freq.ToString() : (EEPROM[3] & 63).ToString();
                info4_error_txt_ext.Text = error != -1 && error != (((EEPROM[3] & 192) >> 6) & 3) ? error.ToString() : (((EEPROM[3] & 192) >> 6) & 3).ToString();

                info4_max_txt_ext.Text = max != -1 && max != (EEPROM[2] & 15) ? max.ToString() : (EEPROM[2] & 15).ToString();
                info4_min_txt_ext.Text = min != -1 && min != (((EEPROM[2] & 240) >> 4) & 15) ? min.ToString() : (((EEPROM[2] & 240) >> 4) & 15).ToString();
            }

            #endregion
        }

        /// <summary>
        /// Обновление блока информации
        /// </summary>
        public void UpdateInfo3()
        {
            // Sets switch states from EEPROM. It checks the container but not EEPROM, so it relies
            // on being called after EEPROM is assigned, as UpdateEEPROM does.
            if (Lay3info_ll == null) return;
            // Byte 1 flags are inverted: a clear bit checks the switch, so byte 1 = 4 leaves only
            // the step switch unchecked.
            info4_max_freq_sw.Checked = (EEPROM[1] & 1) == 0;
            info4_min_freq_sw.Checked = (EEPROM[1] & 2) == 0;
            info4_step_sw.Checked = (EEPROM[1] & 4) == 0;
            info4_mean_dev_sw.Checked = (EEPROM[1] & 8) == 0;
            info4_offset_sw.Checked = (EEPROM[1] & 16) == 0;
            info4_meandr_copy_sw.Checked = (EEPROM[1] & 32) == 0;
            info4_deviation_sw.Checked = (EEPROM[1] & 64) == 0;
            info4_modulation_sw.Checked = (EEPROM[1] & 128) == 0;
            // The error switch is on when bits 6 and 7 of byte 3 are not both clear, as with byte
            // 3 = 130.
            info4_error_sw.Checked = (EEPROM[3] & 192) != 0;
            // Bit 7 of byte 4 maps directly: a byte of 133 checks the indicator switch.
            info4_pre_alarm_indicator_sw.Checked = (EEPROM[4] & 128) != 0;
        }

        /// <summary>
        /// Sets the flag icons of the second section from StID and, in the settings section, shows
        /// a save icon only where the screen differs from EEPROM: a pending edit unequal to the
        /// stored field, or a switch whose state is not what the stored bit gives. It also rewrites
        /// the numeric texts. Needs both arrays and both containers, and is called from UpdateStID.
        /// </summary>
        public void UpdateSaveInfo()
        {
            if (EEPROM == null || StID == null) return;
            if (EEPROM == null) return;

            if (Lay2info_ll == null || Lay4info_ll == null) return;

            // StID byte 3 has one bit per flag in the same order as EEPROM byte 1: bit 0 max
            // frequency, 1 min frequency, 2 step, 3 mean deviation, 4 offset, 5 meander copy, 6
            // deviation, 7 modulation. A clear bit gives icon 1, a set bit icon 2.
            if (StID.Length > 3)
            {
                info2_step_iv.SetImageDrawable(((StID[3] >> 2) & 1) == 0 ? MainActivity.my_drawable.GetIconInfo(1) : MainActivity.my_drawable.GetIconInfo(2));
                info2_min_freq_iv.SetImageDrawable(((StID[3] >> 1) & 1) == 0 ? MainActivity.my_drawable.GetIconInfo(1) : MainActivity.my_drawable.GetIconInfo(2));
                info2_max_freq_iv.SetImageDrawable(((StID[3] & 1) == 0) ? MainActivity.my_drawable.GetIconInfo(1) : MainActivity.my_drawable.GetIconInfo(2));
                info2_offset_iv.SetImageDrawable(((StID[3] >> 4) & 1) == 0 ? MainActivity.my_drawable.GetIconInfo(1) : MainActivity.my_drawable.GetIconInfo(2));
                info2_meandr_copy_iv.SetImageDrawable(((StID[3] >> 5) & 1) == 0 ? MainActivity.my_drawable.GetIconInfo(1) : MainActivity.my_drawable.GetIconInfo(2));
                info2_deviation_iv.SetImageDrawable(((StID[3] >> 6) & 1) == 0 ? MainActivity.my_drawable.GetIconInfo(1) : MainActivity.my_drawable.GetIconInfo(2));
                info2_modulation_iv.SetImageDrawable(((StID[3] >> 7) & 1) == 0 ? MainActivity.my_drawable.GetIconInfo(1) : MainActivity.my_drawable.GetIconInfo(2));
                info2_mean_dev_iv.SetImageDrawable(((StID[3] >> 3) & 1) == 0 ? MainActivity.my_drawable.GetIconInfo(1) : MainActivity.my_drawable.GetIconInfo(2));
                // The error flag comes from bit 3 of StID byte 1 instead.
                info2_error_iv.SetImageDrawable(((StID[1] >> 3) & 1) == 0 ? MainActivity.my_drawable.GetIconInfo(1) : MainActivity.my_drawable.GetIconInfo(2));
            }

            if(EEPROM.Length > 5)
            {
                // A numeric-only row shows its icon only for a pending edit that differs; entering
                // the stored value again, such as 5 when byte 4 & 127 is 5, hides it.
                info4_pre_alarm_step_iv.Visibility = (step_pre != -1 && step_pre != (EEPROM[4] & 127) ? ViewStates.Visible : ViewStates.Invisible);
                info4_pre_alarm_step_txt_ext.Text = step_pre != -1 && step_pre != (EEPROM[4] & 127) ? step_pre.ToString() : (EEPROM[4] & 127).ToString();

                info4_time_alarm_iv.Visibility = (time != -1 && time != (EEPROM[5] & 63) ? ViewStates.Visible : ViewStates.Invisible);
                info4_time_alarm_txt_ext.Text = time != -1 && time != (EEPROM[5] & 63) ? time.ToString() : (EEPROM[5] & 63).ToString();

                info4_step_txt_ext.Text = step != -1 && step != (((EEPROM[5] & 192) >> 6) & 3) ? step.ToString() : (((EEPROM[5] & 192) >> 6) & 3).ToString();
                // Rows with both a number and a switch show the icon for either kind of change.
                // The switch side compares Checked with the state UpdateInfo3 would set: byte 1 =
                // 4 means stored unchecked, so checking the switch shows the icon.
                info4_step_iv.Visibility = (step != -1 && step != (((EEPROM[5] & 192) >> 6) & 3)) || info4_step_sw.Checked != ((EEPROM[1] & 4) >> 2 != 0 ? false : true) ? ViewStates.Visible : ViewStates.Invisible;

                // Switch-only rows compare just the switch with its stored inverted bit.
                info4_min_freq_iv.Visibility = info4_min_freq_sw.Checked != ((EEPROM[1] & 2) >> 1 != 0 ? false : true) ? ViewStates.Visible : ViewStates.Invisible;

                info4_max_freq_txt_ext.Text = freq != -1 && freq != (EEPROM[3] & 63) ? freq.ToString() : (EEPROM[3] & 63).ToString();
                info4_max_freq_iv.Visibility = (freq != -1 && freq != (EEPROM[3] & 63)) || info4_max_freq_sw.Checked != ((EEPROM[1] & 1) != 0 ? false : true) ? ViewStates.Visible : ViewStates.Invisible;

                info4_offset_iv.Visibility = info4_offset_sw.Checked != ((EEPROM[1] & 16)>>4 != 0 ? false : true) ? ViewStates.Visible : ViewStates.Invisible;

                info4_meandr_copy_iv.Visibility = info4_meandr_copy_sw.Checked != ((EEPROM[1] &32)>>5 != 0 ? false : true) ? ViewStates.Visible : ViewStates.Invisible;

                info4_deviation_iv.Visibility = info4_deviation_sw.Checked != ((EEPROM[1] & 64)>>6 != 0 ? false : true) ? ViewStates.Visible : ViewStates.Invisible;

                info4_modulation_iv.Visibility = info4_modulation_sw.Checked != ((EEPROM[1] & 128)>>7 != 0 ? false : true) ? ViewStates.Visible : ViewStates.Invisible;

                info4_mean_dev_iv.Visibility = info4_mean_dev_sw.Checked != ((EEPROM[1] & 8)>>3 != 0 ? false : true) ? ViewStates.Visible : ViewStates.Invisible;

                // The error value is shown with its product by 16 in brackets: 2 gives "2(32)".
                int _err = (error != -1 && error != (((EEPROM[3] & 192) >> 6) & 3) ? error : (((EEPROM[3] & 192) >> 6) & 3));
                info4_error_txt_ext.Text = _err.ToString() + "(" + (_err * 16).ToString() + ")";
                // Error icon: a differing pending value, or a switch that disagrees with whether
                // the stored field is non-zero; with byte 3 = 130 the stored field is 2, so
                // turning the switch off shows the icon.
                info4_error_iv.Visibility = (error != -1 && error != (((EEPROM[3] & 192) >> 6) & 3)) || info4_error_sw.Checked != ((((EEPROM[3] & 192) >> 6) & 3) == 0 ? false : true) ? ViewStates.Visible : ViewStates.Invisible;

                // The four-bit fields of byte 2 are numeric only and use the same masks as
                // SendRequest.
                info4_max_iv.Visibility = max != -1 && max != (EEPROM[2] & 15) ? ViewStates.Visible : ViewStates.Invisible;
                info4_max_txt_ext.Text = max != -1 && max != (EEPROM[2] & 15) ? max.ToString() : (EEPROM[2] & 15).ToString();

                info4_min_iv.Visibility = min != -1 && min != (((EEPROM[2] & 240) >> 4) & 15) ? ViewStates.Visible : ViewStates.Invisible;
                info4_min_txt_ext.Text = min != -1 && min != (((EEPROM[2] & 240) >> 4) & 15) ? min.ToString() : (((EEPROM[2] & 240) >> 4) & 15).ToString();

            }
        }
    }

}
