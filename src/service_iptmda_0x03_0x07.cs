/*
 * Builds and refreshes an Android service screen for one device type. It has four sections: device
 * status read from a status byte array, live readings, an empty control section, and settings that
 * edit a copy of the device's EEPROM image. The parent Menu_service_fr pushes data in through
 * UpdateStID and UpdateEEPROM and opens value dialogs on request; each dialog's answer comes back
 * through GetRequestAnswear. Edits wait in static fields, where -1 means untouched, and are shown
 * next to the device values until GetNewEEPROM folds them into a new byte array. The layout is
 * rebuilt from rows inflated once, on activity creation and on every configuration change, so each
 * rebuild first empties its container.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Graphics;

namespace IXBENEX.Droid
{
	//  Заводские настройки IPTMDA
	public class service_iptmda_0x03_0x07 : Android.Support.V4.App.Fragment
	{
		/// <summary>
		/// Static, so every instance of this fragment shares the activity passed to the most recent
		/// constructor. The row builders create their header and separator views with it, and the
		/// UpdateInfo methods format values through it.
		/// </summary>
		static MainActivity activity;
		/// <summary>
		/// Owner screen that opens value dialogs, saves the EEPROM, and supplies the error words,
		/// device state and hardware flag. Every request from this fragment goes out through it.
		/// </summary>
		Menu_service_fr parent;

		/// <summary>
		/// Inflated service layout; UpdateEEPROM treats a null rootView, or one without window
		/// focus, as not ready yet.
		/// </summary>
		View rootView;
		LinearLayout parentView, LayOut_ll1, LayOut_ll2;
		/// <summary>
		/// StID holds the latest status bytes from UpdateStID and is read by UpdateInfo1 and
		/// UpdateInfo2. EEPROM holds the settings image from UpdateEEPROM and stays null until the
		/// first one arrives. While it is null, dialogs, GetNewEEPROM and the settings refresh all
		/// stop early.
		/// </summary>
		byte[] StID, EEPROM;
		/// <summary>
		/// Copy of Menu_service_fr.full_hardware. It is read again before every layout build, so
		/// the enable state of the settings rows and the title colour in Update_TLong follow the
		/// current value.
		/// </summary>
		bool isFullHardware;

		//--------------
		RelativeLayout infoView1_1, infoView1_2, infoView1_3, infoView1_4, infoView1_5;
		/// <summary>
		/// Section 1 container, plus the icon, title and info text of each of its five status rows.
		/// </summary>
		LinearLayout Lay1info_ll;
		TextView info1_alarm_txt, info1_alarm_info;
		ImageView info1_alarm_iv;
		TextView info1_eeprom_txt, info1_eeprom_info;
		ImageView info1_eeprom_iv;
		TextView info1_smoke_txt, info1_smoke_info;
		ImageView info1_smoke_iv;
		TextView info1_temp_p_txt, info1_temp_p_info;
		ImageView info1_temp_p_iv;
		TextView info1_temp_d_txt, info1_temp_d_info;
		ImageView info1_temp_d_iv;

		//--------------
		RelativeLayout infoView2_1, infoView2_2, infoView2_3, infoView2_4, infoView2_5;
		/// <summary>
		/// Section 2 shows live readings. Each row adds a bold value box, the _ext view, to its
		/// icon, title and info parts.
		/// </summary>
		LinearLayout Lay2info_ll;
		TextView info2_cur_border_smoke_txt, info2_cur_border_smoke_info, info2_cur_border_smoke_txt_ext;
		ImageView info2_cur_border_smoke_iv;
		TextView info2_cur_lvl_smoke_txt, info2_cur_lvl_smoke_info, info2_cur_lvl_smoke_txt_ext;
		ImageView info2_cur_lvl_smoke_iv;
		TextView info2_cur_border_temp_txt, info2_cur_border_temp_txt_ext;
		ImageView info2_cur_border_temp_iv;
		TextView info2_cur_speed_temp_txt, info2_cur_speed_temp_info, info2_cur_speed_temp_txt_ext;
		ImageView info2_cur_speed_temp_iv;
		TextView info2_cur_temp_txt, info2_cur_temp_info, info2_cur_temp_txt_ext;
		ImageView info2_cur_temp_iv;

		//--------------
		LinearLayout Lay3info_ll;

		//--------------
		RelativeLayout infoView4_1, infoView4_2, infoView4_3, infoView4_4, infoView4_5, infoView4_6, infoView4_7, infoView4_8,
						infoView4_9, infoView4_10, infoView4_11, infoView4_12, infoView4_13, infoView4_14, infoView4_15, infoView4_16;
		/// <summary>
		/// Section 4 holds sixteen editable settings rows. Each row's icon doubles as a save
		/// button, and each _ext box opens an edit dialog.
		/// </summary>
		LinearLayout Lay4info_ll;
		TextView info4_border_smoke_txt, info4_border_smoke_txt_ext, info4_border_smoke_info;
		ImageView info4_border_smoke_iv;
		TextView info4_lvl_smoke_txt, info4_lvl_smoke_txt_ext, info4_lvl_smoke_info;
		ImageView info4_lvl_smoke_iv;
		TextView info4_light_smoke_txt, info4_light_smoke_txt_ext, info4_light_smoke_info;
		ImageView info4_light_smoke_iv;
		TextView info4_delay_smoke_txt, info4_delay_smoke_txt_ext, info4_delay_smoke_info;
		ImageView info4_delay_smoke_iv;
		TextView info4_border_temp_txt, info4_border_temp_txt_ext, info4_border_temp_info;
		ImageView info4_border_temp_iv;
		TextView info4_speed_temp_txt, info4_speed_temp_txt_ext, info4_speed_temp_info;
		ImageView info4_speed_temp_iv;
		TextView info4_time_temp_txt, info4_time_temp_txt_ext, info4_time_temp_info;
		ImageView info4_time_temp_iv;
		TextView info4_delay_psens_txt, info4_delay_psens_txt_ext, info4_delay_psens_info;
		ImageView info4_delay_psens_iv;
		TextView info4_delay_dsens_txt, info4_delay_dsens_txt_ext, info4_delay_dsens_info;
		ImageView info4_delay_dsens_iv;
		TextView info4_delay_dtime_txt, info4_delay_dtime_txt_ext, info4_delay_dtime_info;
		ImageView info4_delay_dtime_iv;
		TextView info4_cal25_txt, info4_cal25_txt_ext, info4_cal25_info;
		ImageView info4_cal25_iv;
		TextView info4_cal55_txt, info4_cal55_txt_ext, info4_cal55_info;
		ImageView info4_cal55_iv;
		TextView info4_cal85_txt, info4_cal85_txt_ext, info4_cal85_info;
		ImageView info4_cal85_iv;
		TextView info4_error_filter_txt, info4_error_filter_txt_ext, info4_error_filter_info;
		ImageView info4_error_filter_iv;
		TextView info4_wdt_cal_txt, info4_wdt_cal_txt_ext, info4_wdt_cal_info;
		ImageView info4_wdt_cal_iv;
		TextView info4_time_dif_txt, info4_time_dif_txt_ext, info4_time_dif_info;
		ImageView info4_time_dif_iv;
		/// <summary>
		/// Derived time factor computed by Update_TLong. It starts at 1, so the speed dialog and
		/// display have a usable extra value before any EEPROM arrives.
		/// </summary>
		double tlong = 1;
		/// <summary>
		/// The dialog that is open now. GetRequestAnswear uses it to route the answer into the
		/// right field and then resets it to NULL.
		/// </summary>
		Enums.Dialog_request dialog_req;
		/// <summary>
		/// Pending user edits, one per settings row: -1 means no edit, and any other value is what
		/// the user picked. They are static, so they outlive a fragment instance until
		/// ResetSaveData clears them on the next activity creation.
		/// </summary>
		static int smoke_border, smoke_lvl, smoke_light, smoke_delay, temp_border, temp_speed, temp_time,
				psens, dsens, dtime, cal_25, cal_55, cal_85, error, wdt, diff;

		//-------------- top menu
		public service_iptmda_0x03_0x07(MainActivity _activity, Menu_service_fr _parent)
		{
			// Assigning the static field also replaces the activity that any other instance of
			// this fragment sees.
			activity = _activity;
			parent = _parent;
			// Only a snapshot; OnActivityCreated and UpdateLayout read the flag again before
			// building rows.
			isFullHardware = Menu_service_fr.full_hardware;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			// Keeps this fragment instance, with its fields and pending edits, across activity
			// recreation such as a rotation.
			RetainInstance = true;
		}

		//-------------- init
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// attachToRoot is false for every inflation here. The views are only created now; the
			// CreateInfo methods place them into their section containers later.
			rootView = inflater.Inflate(Resource.Layout.fragment_service, container, false);

			// Each row is inflated once and kept in a field. Every rebuild moves the same row
			// objects back into the containers instead of inflating new ones.
			infoView1_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_item, container, false);
			infoView1_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_item, container, false);
			infoView1_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_item, container, false);
			infoView1_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_item, container, false);
			infoView1_5 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_item, container, false);

			infoView2_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_item, container, false);
			infoView2_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_item, container, false);
			infoView2_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_item, container, false);
			infoView2_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_item, container, false);
			infoView2_5 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_item, container, false);

			infoView4_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_item, container, false);
			infoView4_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_item, container, false);
			infoView4_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_item, container, false);
			infoView4_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_item, container, false);
			infoView4_5 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_item, container, false);
			infoView4_6 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_item, container, false);
			infoView4_7 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_item, container, false);
			infoView4_8 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_item, container, false);
			infoView4_9 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_item, container, false);
			infoView4_10 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_item, container, false);
			infoView4_11 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_item, container, false);
			infoView4_12 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_item, container, false);
			infoView4_13 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_item, container, false);
			infoView4_14 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_item, container, false);
			infoView4_15 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_item, container, false);
			infoView4_16 = (RelativeLayout)inflater.Inflate(Resource.Layout.service_info_item, container, false);

			// Wraps the inflated layout in a plain LinearLayout created on the host activity,
			// which becomes the fragment's view.
			parentView = new LinearLayout(Activity);
			parentView.AddView(rootView);
			return parentView;
		}

		//-------------- выполняется при создании активности
		public override void OnActivityCreated(Bundle savedInstanceState)
		{
			// Rows are attached here rather than in OnCreateView. The CreateInfo methods find
			// their containers through Activity.FindViewById, which only sees the fragment's views
			// once they are in the activity's hierarchy.
			base.OnActivityCreated(savedInstanceState);
			UpdateLayout();
			// Clears pending edits left in the static fields by an earlier instance, so no stale
			// save icon or pending value carries over into this session.
			ResetSaveData();
			isFullHardware = Menu_service_fr.full_hardware;
			// Sets the container orientation from the display size and then rebuilds all sections
			// a second time.
			CheckRotate();
		}

		public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
		{
			// A configuration change such as a rotation can swap width and height, so orientation
			// and rows are redone.
			base.OnConfigurationChanged(newConfig);
			CheckRotate();
		}

		private void CheckRotate()
		{
			// Either container may be absent from the current layout, so each one is null-checked
			// before its orientation is set.
			LayOut_ll1 = (LinearLayout)Activity.FindViewById(Resource.Id.service_main_ll1);
			LayOut_ll2 = (LinearLayout)Activity.FindViewById(Resource.Id.service_main_ll2);

			// When the display is wider than tall, the sections sit side by side; otherwise they
			// stack. Both branches rebuild the rows after changing orientation.
			if (MainActivity.DisplayWidth > MainActivity.DisplayHeight)
			{
				if(LayOut_ll1!=null) LayOut_ll1.Orientation = Orientation.Horizontal;
				if(LayOut_ll2 != null) LayOut_ll2.Orientation = Orientation.Horizontal;
				UpdateLayout();
			}
			else
			{
				if(LayOut_ll1 != null) LayOut_ll1.Orientation = Orientation.Vertical;
				if(LayOut_ll2 != null) LayOut_ll2.Orientation = Orientation.Vertical;
				UpdateLayout();
			}

		}

		private void UpdateLayout()
		{
			// The hardware flag is refreshed first, because CreateInfo4 passes it to
			// Menu_service_fr.ElementsEnable for every settings row.
			isFullHardware = Menu_service_fr.full_hardware;
			// Sections are rebuilt in order 1 to 4. Each one returns early when its container is
			// missing from the current layout.
			CreateInfo1();
			CreateInfo2();
			CreateInfo3();
			CreateInfo4();
		}

		//-------------- инфо 1 
		private void CreateInfo1()
		{
			// Looked up on every build, because the container belongs to the current activity view
			// and may be a different object after recreation.
			Lay1info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.service_Lay1info);
			if(Lay1info_ll != null)
			{
				// Detaches the reused row views from this container. Without this, adding them
				// again would fail, because an Android view can have only one parent at a time.
				Lay1info_ll.RemoveAllViews();
				while (Lay1info_ll.ChildCount > 0) ;
			}
			else return;

			//---------
			TextView InfoUst = new TextView(activity);
			// Section header: full width, 5 px margins, information colour background, and text 2
			// sp smaller than the base size.
			LinearLayout.LayoutParams lp1 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
			lp1.SetMargins(5, 5, 5, 5);
			InfoUst.LayoutParameters = lp1;
			// The colour is stored as a string resource and parsed here; Color.ParseColor throws
			// if the string is not a valid colour.
			InfoUst.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.InformationColor)));
			InfoUst.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 2);
			InfoUst.Text = Enums.StringNames.service_info1;

			//------ инфо дисплей
			info1_alarm_iv = (ImageView)infoView1_1.FindViewById(Resource.Id.service_item_iv);
			// The icon's layout params are taken from the first row and resized. The same object
			// is then assigned to every other icon in the section, so all icons share one size.
			RelativeLayout.LayoutParams lp_p1 = (RelativeLayout.LayoutParams)info1_alarm_iv.LayoutParameters;
			// The icon edge is 2.5 times the text size in dp, truncated to an int before
			// conversion. With TextSize 16 that is 40 dp, which is 80 px on a density 2 screen.
			lp_p1.Width = (int)(TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics));
			lp_p1.Height = (int)(TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics));
			info1_alarm_iv.LayoutParameters = lp_p1;
			// Icon index 0 is shown until UpdateInfo1 replaces it with index 1, 2 or 3 based on
			// the status bytes.
			info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

			info1_alarm_txt = (TextView)infoView1_1.FindViewById(Resource.Id.service_item_txt);
			info1_alarm_txt.Text = Enums.StringNames.Alarm_signal;
			info1_alarm_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);

			// The info line is 4 sp smaller than the title. The alarm row keeps its info line
			// visible from the start; the other rows hide theirs until UpdateInfo1 fills them.
			info1_alarm_info = (TextView)infoView1_1.FindViewById(Resource.Id.service_item_info);
			info1_alarm_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);


			// Separator between rows: a 2 px high, full-width view painted in the information
			// colour.
			LinearLayout.LayoutParams lp_l1 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
			lp1.SetMargins(5, 5, 5, 5);

			TextView Line1 = new TextView(activity);
			Line1.LayoutParameters = lp_l1;
			Line1.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.InformationColor)));

			info1_eeprom_iv = (ImageView)infoView1_2.FindViewById(Resource.Id.service_item_iv);
			info1_eeprom_iv.LayoutParameters = lp_p1;
			info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
			info1_eeprom_txt = (TextView)infoView1_2.FindViewById(Resource.Id.service_item_txt);
			info1_eeprom_txt.Text = Enums.StringNames.eeprom;
			info1_eeprom_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			// Centres the title vertically while its info line is Gone. UpdateInfo1 clears this
			// rule once the info text becomes visible.
			RelativeLayout.LayoutParams lp_eeprom_txt_p1 = (RelativeLayout.LayoutParams)infoView1_2.FindViewById(Resource.Id.service_item_txt).LayoutParameters;
			lp_eeprom_txt_p1.AddRule(LayoutRules.CenterVertical);
			info1_eeprom_txt.LayoutParameters = lp_eeprom_txt_p1;

			info1_eeprom_info = (TextView)infoView1_2.FindViewById(Resource.Id.service_item_info);
			info1_eeprom_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
			// Gone rather than Invisible, so the hidden line takes no space while the title is
			// centred.
			info1_eeprom_info.Visibility = ViewStates.Gone;

			//-------
			TextView Line2 = new TextView(activity);
			Line2.LayoutParameters = lp_l1;
			Line2.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.InformationColor)));

			info1_smoke_iv = (ImageView)infoView1_3.FindViewById(Resource.Id.service_item_iv);
			info1_smoke_iv.LayoutParameters = lp_p1;
			info1_smoke_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
			info1_smoke_txt = (TextView)infoView1_3.FindViewById(Resource.Id.service_item_txt);
			info1_smoke_txt.Text = Enums.StringNames.smoke;
			info1_smoke_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			RelativeLayout.LayoutParams lp_smoke_txt_p1 = (RelativeLayout.LayoutParams)infoView1_3.FindViewById(Resource.Id.service_item_txt).LayoutParameters;
			lp_smoke_txt_p1.AddRule(LayoutRules.CenterVertical);
			info1_smoke_txt.LayoutParameters = lp_smoke_txt_p1;

			info1_smoke_info = (TextView)infoView1_3.FindViewById(Resource.Id.service_item_info);
			info1_smoke_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info1_smoke_info.Visibility = ViewStates.Gone;

			//-------
			TextView Line3 = new TextView(activity);
			Line3.LayoutParameters = lp_l1;
			Line3.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.InformationColor)));

			info1_temp_p_iv = (ImageView)infoView1_4.FindViewById(Resource.Id.service_item_iv);
			info1_temp_p_iv.LayoutParameters = lp_p1;
			info1_temp_p_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
			info1_temp_p_txt = (TextView)infoView1_4.FindViewById(Resource.Id.service_item_txt);
			info1_temp_p_txt.Text = Enums.StringNames.Temp_s_chanel;
			info1_temp_p_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			RelativeLayout.LayoutParams lp_temp_p_txt_p1 = (RelativeLayout.LayoutParams)infoView1_4.FindViewById(Resource.Id.service_item_txt).LayoutParameters;
			lp_temp_p_txt_p1.AddRule(LayoutRules.CenterVertical);
			info1_temp_p_txt.LayoutParameters = lp_temp_p_txt_p1;

			info1_temp_p_info = (TextView)infoView1_4.FindViewById(Resource.Id.service_item_info);
			info1_temp_p_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info1_temp_p_info.Visibility = ViewStates.Gone;

			//-------
			TextView Line4 = new TextView(activity);
			Line4.LayoutParameters = lp_l1;
			Line4.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.InformationColor)));

			info1_temp_d_iv = (ImageView)infoView1_5.FindViewById(Resource.Id.service_item_iv);
			info1_temp_d_iv.LayoutParameters = lp_p1;
			info1_temp_d_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
			info1_temp_d_txt = (TextView)infoView1_5.FindViewById(Resource.Id.service_item_txt);
			info1_temp_d_txt.Text = Enums.StringNames.Temp_r_chanel;
			info1_temp_d_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			RelativeLayout.LayoutParams lp_temp_d_txt_p1 = (RelativeLayout.LayoutParams)infoView1_5.FindViewById(Resource.Id.service_item_txt).LayoutParameters;
			lp_temp_d_txt_p1.AddRule(LayoutRules.CenterVertical);
			info1_temp_d_txt.LayoutParameters = lp_temp_d_txt_p1;

			info1_temp_d_info = (TextView)infoView1_5.FindViewById(Resource.Id.service_item_info);
			info1_temp_d_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info1_temp_d_info.Visibility = ViewStates.Gone;

			//-------
			Lay1info_ll.AddView(InfoUst);
			Lay1info_ll.AddView(infoView1_1);
			Lay1info_ll.AddView(Line1);
			Lay1info_ll.AddView(infoView1_2);
			Lay1info_ll.AddView(Line2);
			Lay1info_ll.AddView(infoView1_3);
			Lay1info_ll.AddView(Line3);
			Lay1info_ll.AddView(infoView1_4);
			Lay1info_ll.AddView(Line4);
			Lay1info_ll.AddView(infoView1_5);
		}

		//-------------- 
		private void CreateInfo2()
		{
			// Same rebuild pattern as section 1: find the container and empty it, or stop when the
			// layout lacks it.
			Lay2info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.service_Lay2info);
			if(Lay2info_ll != null)
			{
				Lay2info_ll.RemoveAllViews();
				while (Lay2info_ll.ChildCount > 0) ;
			}
			else return;

			//-------------- инфо 2
			TextView InfoUst = new TextView(activity);
			LinearLayout.LayoutParams lp1 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
			lp1.SetMargins(5, 5, 5, 5);
			InfoUst.LayoutParameters = lp1;
			InfoUst.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.InformationColor)));
			InfoUst.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 2);
			InfoUst.Text = Enums.StringNames.service_info2;

			info2_cur_border_smoke_iv = (ImageView)infoView2_1.FindViewById(Resource.Id.service_item_iv);
			RelativeLayout.LayoutParams lp_p1 = (RelativeLayout.LayoutParams)info2_cur_border_smoke_iv.LayoutParameters;
			lp_p1.Width = (int)(TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics));
			lp_p1.Height = (int)(TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics));
			info2_cur_border_smoke_iv.LayoutParameters = lp_p1;
			info2_cur_border_smoke_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
			// Icons in this section stay Invisible. They keep their space, so titles line up with
			// the other sections, but they show no state.
			info2_cur_border_smoke_iv.Visibility = ViewStates.Invisible;
			info2_cur_border_smoke_txt = (TextView)infoView2_1.FindViewById(Resource.Id.service_item_txt);
			info2_cur_border_smoke_txt.Text = Enums.StringNames.Step_smoke;
			info2_cur_border_smoke_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			RelativeLayout.LayoutParams lp_border_smoke_txt_p1 = (RelativeLayout.LayoutParams)infoView2_1.FindViewById(Resource.Id.service_item_txt).LayoutParameters;
			lp_border_smoke_txt_p1.AddRule(LayoutRules.CenterVertical);
			info2_cur_border_smoke_txt.LayoutParameters = lp_border_smoke_txt_p1;
			info2_cur_border_smoke_info = (TextView)infoView2_4.FindViewById(Resource.Id.service_item_info);
			info2_cur_border_smoke_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info2_cur_border_smoke_info.Visibility = ViewStates.Gone;
			// The _ext box holds the reading itself; UpdateInfo2 writes formatted values into it
			// from StID.
			info2_cur_border_smoke_txt_ext = (TextView)infoView2_1.FindViewById(Resource.Id.service_item_txt_ex);
			info2_cur_border_smoke_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info2_cur_border_smoke_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			info2_cur_border_smoke_txt_ext.SetBackgroundResource(Resource.Drawable.item_border);

			//------------
			LinearLayout.LayoutParams lp_l1 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
			lp1.SetMargins(5, 5, 5, 5);

			TextView Line1 = new TextView(activity);
			Line1.LayoutParameters = lp_l1;
			Line1.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.InformationColor)));

			info2_cur_lvl_smoke_iv = (ImageView)infoView2_2.FindViewById(Resource.Id.service_item_iv);
			info2_cur_lvl_smoke_iv.LayoutParameters = lp_p1;
			info2_cur_lvl_smoke_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
			info2_cur_lvl_smoke_iv.Visibility = ViewStates.Invisible;
			info2_cur_lvl_smoke_txt = (TextView)infoView2_2.FindViewById(Resource.Id.service_item_txt);
			info2_cur_lvl_smoke_txt.Text = Enums.StringNames.Current_lvl_smoke;
			info2_cur_lvl_smoke_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			RelativeLayout.LayoutParams lp_lvl_smoke_txt_p1 = (RelativeLayout.LayoutParams)infoView2_2.FindViewById(Resource.Id.service_item_txt).LayoutParameters;
			lp_lvl_smoke_txt_p1.AddRule(LayoutRules.CenterVertical);
			info2_cur_lvl_smoke_txt.LayoutParameters = lp_lvl_smoke_txt_p1;
			info2_cur_lvl_smoke_info = (TextView)infoView2_4.FindViewById(Resource.Id.service_item_info);
			info2_cur_lvl_smoke_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info2_cur_lvl_smoke_info.Visibility = ViewStates.Gone;
			info2_cur_lvl_smoke_txt_ext = (TextView)infoView2_2.FindViewById(Resource.Id.service_item_txt_ex);
			info2_cur_lvl_smoke_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info2_cur_lvl_smoke_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			info2_cur_lvl_smoke_txt_ext.SetBackgroundResource(Resource.Drawable.item_border);

			//------------
			TextView Line2 = new TextView(activity);
			Line2.LayoutParameters = lp_l1;
			Line2.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.InformationColor)));

			info2_cur_border_temp_iv = (ImageView)infoView2_3.FindViewById(Resource.Id.service_item_iv);
			info2_cur_border_temp_iv.LayoutParameters = lp_p1;
			info2_cur_border_temp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
			info2_cur_border_temp_iv.Visibility = ViewStates.Invisible;
			info2_cur_border_temp_txt = (TextView)infoView2_3.FindViewById(Resource.Id.service_item_txt);
			// This row carries the current temperature label, and UpdateInfo2 fills its value box
			// from StID[4].
			info2_cur_border_temp_txt.Text = Enums.StringNames.Current_temp;
			info2_cur_border_temp_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			RelativeLayout.LayoutParams lp_border_temp_txt_p1 = (RelativeLayout.LayoutParams)infoView2_3.FindViewById(Resource.Id.service_item_txt).LayoutParameters;
			lp_border_temp_txt_p1.AddRule(LayoutRules.CenterVertical);
			info2_cur_border_temp_txt.LayoutParameters = lp_border_temp_txt_p1;
			info2_cur_border_temp_txt_ext = (TextView)infoView2_3.FindViewById(Resource.Id.service_item_txt_ex);
			info2_cur_border_temp_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info2_cur_border_temp_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			info2_cur_border_temp_txt_ext.SetBackgroundResource(Resource.Drawable.item_border);

			//------------
			TextView Line3 = new TextView(activity);
			Line3.LayoutParameters = lp_l1;
			Line3.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.InformationColor)));

			info2_cur_speed_temp_iv = (ImageView)infoView2_4.FindViewById(Resource.Id.service_item_iv);
			info2_cur_speed_temp_iv.LayoutParameters = lp_p1;
			info2_cur_speed_temp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
			info2_cur_speed_temp_iv.Visibility = ViewStates.Invisible;
			info2_cur_speed_temp_txt = (TextView)infoView2_4.FindViewById(Resource.Id.service_item_txt);
			info2_cur_speed_temp_txt.Text = Enums.StringNames.Speed;
			info2_cur_speed_temp_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			RelativeLayout.LayoutParams lp_speed_temp_txt_p1 = (RelativeLayout.LayoutParams)infoView2_4.FindViewById(Resource.Id.service_item_txt).LayoutParameters;
			lp_speed_temp_txt_p1.AddRule(LayoutRules.CenterVertical);
			info2_cur_speed_temp_txt.LayoutParameters = lp_speed_temp_txt_p1;
			info2_cur_speed_temp_info = (TextView)infoView2_4.FindViewById(Resource.Id.service_item_info);
			info2_cur_speed_temp_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info2_cur_speed_temp_info.Visibility = ViewStates.Gone;
			info2_cur_speed_temp_txt_ext = (TextView)infoView2_4.FindViewById(Resource.Id.service_item_txt_ex);
			info2_cur_speed_temp_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info2_cur_speed_temp_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			info2_cur_speed_temp_txt_ext.SetBackgroundResource(Resource.Drawable.item_border);

			//------------
			TextView Line4 = new TextView(activity);
			Line4.LayoutParameters = lp_l1;
			Line4.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.InformationColor)));

			info2_cur_temp_iv = (ImageView)infoView2_5.FindViewById(Resource.Id.service_item_iv);
			info2_cur_temp_iv.LayoutParameters = lp_p1;
			info2_cur_temp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
			info2_cur_temp_iv.Visibility = ViewStates.Invisible;
			info2_cur_temp_txt = (TextView)infoView2_5.FindViewById(Resource.Id.service_item_txt);
			// The last live row is filled from StID[5] with the same temperature conversion.
			info2_cur_temp_txt.Text = Enums.StringNames.Temp_wo_calib;
			info2_cur_temp_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			RelativeLayout.LayoutParams lp_temp_txt_p1 = (RelativeLayout.LayoutParams)infoView2_5.FindViewById(Resource.Id.service_item_txt).LayoutParameters;
			lp_temp_txt_p1.AddRule(LayoutRules.CenterVertical);
			info2_cur_temp_txt.LayoutParameters = lp_temp_txt_p1;
			info2_cur_temp_info = (TextView)infoView2_5.FindViewById(Resource.Id.service_item_info);
			info2_cur_temp_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info2_cur_temp_info.Visibility = ViewStates.Gone;
			info2_cur_temp_txt_ext = (TextView)infoView2_5.FindViewById(Resource.Id.service_item_txt_ex);
			info2_cur_temp_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info2_cur_temp_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			info2_cur_temp_txt_ext.SetBackgroundResource(Resource.Drawable.item_border);

			//-------------
			Lay2info_ll.AddView(InfoUst);
			Lay2info_ll.AddView(infoView2_1);
			Lay2info_ll.AddView(Line1);
			Lay2info_ll.AddView(infoView2_2);
			Lay2info_ll.AddView(Line2);
			Lay2info_ll.AddView(infoView2_3);
			Lay2info_ll.AddView(Line3);
			Lay2info_ll.AddView(infoView2_4);
			Lay2info_ll.AddView(Line4);
			Lay2info_ll.AddView(infoView2_5);
		}

		//-------------- управление
		private void CreateInfo3()
		{
			// Only empties the control container; no rows are added to it.
			Lay3info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.service_Lay3info);
			if(Lay3info_ll != null)
			{
				Lay3info_ll.RemoveAllViews();
				while (Lay3info_ll.ChildCount > 0) ;
			}
		}

		//-------------- настройки
		private void CreateInfo4()
		{
			// Settings section. Its dialogs and values all read from EEPROM, so the rows only
			// become useful once an EEPROM has arrived.
			Lay4info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.service_Lay4info);
			if(Lay4info_ll != null)
			{
				Lay4info_ll.RemoveAllViews();
				while (Lay4info_ll.ChildCount > 0) ;
			}
			else return;

			//-------------- инфо 3
			TextView InfoUst = new TextView(activity);
			LinearLayout.LayoutParams lp1 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
			lp1.SetMargins(5, 5, 5, 5);
			InfoUst.LayoutParameters = lp1;
			InfoUst.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.InformationColor)));
			InfoUst.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 2);
			// Header for the settings section; each of the sixteen rows below repeats the same
			// setup.
			InfoUst.Text = Enums.StringNames.service_info4;

			//------ инфо дисплей
			info4_border_smoke_iv = (ImageView)infoView4_1.FindViewById(Resource.Id.service_item_iv);
			RelativeLayout.LayoutParams lp_p1 = (RelativeLayout.LayoutParams)info4_border_smoke_iv.LayoutParameters;
			lp_p1.Width = (int)(TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics));
			lp_p1.Height = (int)(TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics));
			info4_border_smoke_iv.LayoutParameters = lp_p1;
			// The icon shows the save picture and starts Invisible. It appears only through
			// UpdateSaveInfo, when the row has a pending edit that differs from the device value.
			info4_border_smoke_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_border_smoke_iv.Visibility = ViewStates.Invisible;
			info4_border_smoke_iv.Clickable = false;
			// Removing the handler before adding it keeps exactly one handler per icon. The rows
			// are rebuilt on every layout pass, and without the removal each rebuild would stack
			// another handler, so one click would call the save several times.
			info4_border_smoke_iv.Click -= SaveEEPROM_Click;
			info4_border_smoke_iv.Click += SaveEEPROM_Click;
			info4_border_smoke_txt = (TextView)infoView4_1.FindViewById(Resource.Id.service_item_txt);
			info4_border_smoke_txt.Text = Enums.StringNames.Step_smoke;
			info4_border_smoke_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			RelativeLayout.LayoutParams lp_border_smoke_txt_p1 = (RelativeLayout.LayoutParams)infoView4_1.FindViewById(Resource.Id.service_item_txt).LayoutParameters;
			lp_border_smoke_txt_p1.AddRule(LayoutRules.CenterVertical);
			info4_border_smoke_txt.LayoutParameters = lp_border_smoke_txt_p1;
			info4_border_smoke_info = (TextView)infoView4_1.FindViewById(Resource.Id.service_item_info); 
			info4_border_smoke_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_border_smoke_info.Visibility = ViewStates.Gone;
			// The value box is drawn as a rectangle and acts as a button; UpdateInfo4 supplies its
			// text.
			info4_border_smoke_txt_ext = (TextView)infoView4_1.FindViewById(Resource.Id.service_item_txt_ex);
			info4_border_smoke_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info4_border_smoke_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			info4_border_smoke_txt_ext.SetBackgroundResource(Resource.Drawable.item_rect);
			// Same remove-then-add guard as the save icon, so one click opens exactly one dialog.
			info4_border_smoke_txt_ext.Click -= Info4_border_smoke_txt_ext_Click;
			info4_border_smoke_txt_ext.Click += Info4_border_smoke_txt_ext_Click;
			// Hands the whole row and the current hardware flag to Menu_service_fr.ElementsEnable
			// on every build, so the row follows the flag's latest value.
			Menu_service_fr.ElementsEnable(infoView4_1, isFullHardware);

			//------------
			LinearLayout.LayoutParams lp_l1 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
			lp1.SetMargins(5, 5, 5, 5);

			TextView Line1 = new TextView(activity);
			Line1.LayoutParameters = lp_l1;
			Line1.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.InformationColor)));

			info4_lvl_smoke_iv = (ImageView)infoView4_2.FindViewById(Resource.Id.service_item_iv);
			info4_lvl_smoke_iv.LayoutParameters = lp_p1;
			info4_lvl_smoke_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_lvl_smoke_iv.Visibility = ViewStates.Invisible;
			info4_lvl_smoke_iv.Clickable = false;
			info4_lvl_smoke_iv.Click -= SaveEEPROM_Click;
			info4_lvl_smoke_iv.Click += SaveEEPROM_Click;
			// The layout params are fetched before the title field is assigned. Both refer to the
			// same view, so the centring rule still lands on the title.
			RelativeLayout.LayoutParams lp_lvl_smoke_txt_p1 = (RelativeLayout.LayoutParams)infoView4_2.FindViewById(Resource.Id.service_item_txt).LayoutParameters;
			lp_lvl_smoke_txt_p1.AddRule(LayoutRules.CenterVertical);
			info4_lvl_smoke_txt = (TextView)infoView4_2.FindViewById(Resource.Id.service_item_txt);
			info4_lvl_smoke_txt.Text = Enums.StringNames.Lvl_fon;
			info4_lvl_smoke_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info4_lvl_smoke_txt.LayoutParameters = lp_lvl_smoke_txt_p1;
			info4_lvl_smoke_info = (TextView)infoView4_2.FindViewById(Resource.Id.service_item_info);
			info4_lvl_smoke_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_lvl_smoke_info.Visibility = ViewStates.Gone;
			info4_lvl_smoke_txt_ext = (TextView)infoView4_2.FindViewById(Resource.Id.service_item_txt_ex);
			info4_lvl_smoke_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info4_lvl_smoke_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			info4_lvl_smoke_txt_ext.SetBackgroundResource(Resource.Drawable.item_rect);
			info4_lvl_smoke_txt_ext.Click -= Info4_lvl_smoke_txt_ext_Click;
			info4_lvl_smoke_txt_ext.Click += Info4_lvl_smoke_txt_ext_Click;
			Menu_service_fr.ElementsEnable(infoView4_2, isFullHardware);

			//-------
			TextView Line2 = new TextView(activity);
			Line2.LayoutParameters = lp_l1;
			Line2.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.InformationColor)));

			info4_light_smoke_iv = (ImageView)infoView4_3.FindViewById(Resource.Id.service_item_iv);
			info4_light_smoke_iv.LayoutParameters = lp_p1;
			info4_light_smoke_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_light_smoke_iv.Visibility = ViewStates.Invisible;
			info4_light_smoke_iv.Clickable = false;
			info4_light_smoke_iv.Click -= SaveEEPROM_Click;
			info4_light_smoke_iv.Click += SaveEEPROM_Click;
			RelativeLayout.LayoutParams lp_light_smoke_txt_p1 = (RelativeLayout.LayoutParams)infoView4_3.FindViewById(Resource.Id.service_item_txt).LayoutParameters;
			lp_light_smoke_txt_p1.AddRule(LayoutRules.CenterVertical);
			info4_light_smoke_txt = (TextView)infoView4_3.FindViewById(Resource.Id.service_item_txt);
			info4_light_smoke_txt.Text = Enums.StringNames.Light;
			info4_light_smoke_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info4_light_smoke_txt.LayoutParameters = lp_light_smoke_txt_p1;
			info4_light_smoke_info = (TextView)infoView4_3.FindViewById(Resource.Id.service_item_info);
			info4_light_smoke_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_light_smoke_info.Visibility = ViewStates.Gone;
			info4_light_smoke_txt_ext = (TextView)infoView4_3.FindViewById(Resource.Id.service_item_txt_ex);
			info4_light_smoke_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info4_light_smoke_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			info4_light_smoke_txt_ext.SetBackgroundResource(Resource.Drawable.item_rect);
			info4_light_smoke_txt_ext.Click -= Info4_light_smoke_txt_ext_Click;
			info4_light_smoke_txt_ext.Click += Info4_light_smoke_txt_ext_Click;
			Menu_service_fr.ElementsEnable(infoView4_3, isFullHardware);

			//-------
			TextView Line3 = new TextView(activity);
			Line3.LayoutParameters = lp_l1;
			Line3.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.InformationColor)));

			info4_delay_smoke_iv = (ImageView)infoView4_4.FindViewById(Resource.Id.service_item_iv);
			info4_delay_smoke_iv.LayoutParameters = lp_p1;
			info4_delay_smoke_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_delay_smoke_iv.Visibility = ViewStates.Invisible;
			info4_delay_smoke_iv.Clickable = false;
			info4_delay_smoke_iv.Click -= SaveEEPROM_Click;
			info4_delay_smoke_iv.Click += SaveEEPROM_Click;
			RelativeLayout.LayoutParams lp_delay_smoke_txt_p1 = (RelativeLayout.LayoutParams)infoView4_4.FindViewById(Resource.Id.service_item_txt).LayoutParameters;
			lp_delay_smoke_txt_p1.AddRule(LayoutRules.CenterVertical);
			info4_delay_smoke_txt = (TextView)infoView4_4.FindViewById(Resource.Id.service_item_txt);
			// The title joins the delay and smoke labels with a space.
			info4_delay_smoke_txt.Text = Enums.StringNames.Delay + " " + Enums.StringNames.smoke;
			info4_delay_smoke_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info4_delay_smoke_txt.LayoutParameters = lp_delay_smoke_txt_p1;
			info4_delay_smoke_info = (TextView)infoView4_4.FindViewById(Resource.Id.service_item_info);
			info4_delay_smoke_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_delay_smoke_info.Visibility = ViewStates.Gone;
			info4_delay_smoke_txt_ext = (TextView)infoView4_4.FindViewById(Resource.Id.service_item_txt_ex);
			info4_delay_smoke_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info4_delay_smoke_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			info4_delay_smoke_txt_ext.SetBackgroundResource(Resource.Drawable.item_rect);
			info4_delay_smoke_txt_ext.Click -= Info4_delay_smoke_txt_ext_Click;
			info4_delay_smoke_txt_ext.Click += Info4_delay_smoke_txt_ext_Click;
			Menu_service_fr.ElementsEnable(infoView4_4, isFullHardware);

			//-------
			TextView Line4 = new TextView(activity);
			Line4.LayoutParameters = lp_l1;
			Line4.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.InformationColor)));

			info4_border_temp_iv = (ImageView)infoView4_5.FindViewById(Resource.Id.service_item_iv);
			info4_border_temp_iv.LayoutParameters = lp_p1;
			info4_border_temp_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_border_temp_iv.Visibility = ViewStates.Invisible;
			info4_border_temp_iv.Clickable = false;
			info4_border_temp_iv.Click -= SaveEEPROM_Click;
			info4_border_temp_iv.Click += SaveEEPROM_Click;
			RelativeLayout.LayoutParams lp_border_temp_txt_p1 = (RelativeLayout.LayoutParams)infoView4_5.FindViewById(Resource.Id.service_item_txt).LayoutParameters;
			lp_border_temp_txt_p1.AddRule(LayoutRules.CenterVertical);
			info4_border_temp_txt = (TextView)infoView4_5.FindViewById(Resource.Id.service_item_txt);
			info4_border_temp_txt.Text = Enums.StringNames.Step_temp;
			info4_border_temp_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info4_border_temp_txt.LayoutParameters = lp_border_temp_txt_p1;
			info4_border_temp_info = (TextView)infoView4_5.FindViewById(Resource.Id.service_item_info);
			info4_border_temp_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_border_temp_info.Visibility = ViewStates.Gone;
			info4_border_temp_txt_ext = (TextView)infoView4_5.FindViewById(Resource.Id.service_item_txt_ex);
			info4_border_temp_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info4_border_temp_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			info4_border_temp_txt_ext.SetBackgroundResource(Resource.Drawable.item_rect);
			info4_border_temp_txt_ext.Click -= Info4_border_temp_txt_ext_Click;
			info4_border_temp_txt_ext.Click += Info4_border_temp_txt_ext_Click;
			Menu_service_fr.ElementsEnable(infoView4_5, isFullHardware);

			//-------
			TextView Line5 = new TextView(activity);
			Line5.LayoutParameters = lp_l1;
			Line5.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.InformationColor)));

			info4_speed_temp_iv = (ImageView)infoView4_6.FindViewById(Resource.Id.service_item_iv);
			info4_speed_temp_iv.LayoutParameters = lp_p1;
			info4_speed_temp_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_speed_temp_iv.Visibility = ViewStates.Invisible;
			info4_speed_temp_iv.Clickable = false;
			info4_speed_temp_iv.Click -= SaveEEPROM_Click;
			info4_speed_temp_iv.Click += SaveEEPROM_Click;
			RelativeLayout.LayoutParams lp_speed_temp_txt_p1 = (RelativeLayout.LayoutParams)infoView4_6.FindViewById(Resource.Id.service_item_txt).LayoutParameters;
			lp_speed_temp_txt_p1.AddRule(LayoutRules.CenterVertical);
			info4_speed_temp_txt = (TextView)infoView4_6.FindViewById(Resource.Id.service_item_txt);
			// Appends a degrees Celsius per minute unit to the speed label.
			info4_speed_temp_txt.Text = Enums.StringNames.Speed + "°C/мин";
			info4_speed_temp_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info4_speed_temp_txt.LayoutParameters = lp_speed_temp_txt_p1;
			info4_speed_temp_info = (TextView)infoView4_6.FindViewById(Resource.Id.service_item_info);
			info4_speed_temp_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_speed_temp_info.Visibility = ViewStates.Gone;
			info4_speed_temp_txt_ext = (TextView)infoView4_6.FindViewById(Resource.Id.service_item_txt_ex);
			info4_speed_temp_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info4_speed_temp_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			info4_speed_temp_txt_ext.SetBackgroundResource(Resource.Drawable.item_rect);
			info4_speed_temp_txt_ext.Click -= Info4_speed_temp_txt_ext_Click;
			info4_speed_temp_txt_ext.Click += Info4_speed_temp_txt_ext_Click;
			Menu_service_fr.ElementsEnable(infoView4_6, isFullHardware);

			//-------
			TextView Line6 = new TextView(activity);
			Line6.LayoutParameters = lp_l1;
			Line6.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.InformationColor)));

			info4_time_temp_iv = (ImageView)infoView4_7.FindViewById(Resource.Id.service_item_iv);
			info4_time_temp_iv.LayoutParameters = lp_p1;
			info4_time_temp_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_time_temp_iv.Visibility = ViewStates.Invisible;
			info4_time_temp_iv.Clickable = false;
			info4_time_temp_iv.Click -= SaveEEPROM_Click;
			info4_time_temp_iv.Click += SaveEEPROM_Click;
			RelativeLayout.LayoutParams lp_time_temp_txt_p1 = (RelativeLayout.LayoutParams)infoView4_7.FindViewById(Resource.Id.service_item_txt).LayoutParameters;
			lp_time_temp_txt_p1.AddRule(LayoutRules.CenterVertical);
			info4_time_temp_txt = (TextView)infoView4_7.FindViewById(Resource.Id.service_item_txt);
			info4_time_temp_txt.Text = Enums.StringNames.Time;
			info4_time_temp_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info4_time_temp_txt.LayoutParameters = lp_time_temp_txt_p1;
			info4_time_temp_info = (TextView)infoView4_7.FindViewById(Resource.Id.service_item_info);
			info4_time_temp_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_time_temp_info.Visibility = ViewStates.Gone;
			info4_time_temp_txt_ext = (TextView)infoView4_7.FindViewById(Resource.Id.service_item_txt_ex);
			info4_time_temp_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info4_time_temp_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			info4_time_temp_txt_ext.SetBackgroundResource(Resource.Drawable.item_rect);
			info4_time_temp_txt_ext.Click -= Info4_time_temp_txt_ext_Click;
			info4_time_temp_txt_ext.Click += Info4_time_temp_txt_ext_Click;
			Menu_service_fr.ElementsEnable(infoView4_7, isFullHardware);

			//-------
			TextView Line7 = new TextView(activity);
			Line7.LayoutParameters = lp_l1;
			Line7.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.InformationColor)));

			info4_delay_psens_iv = (ImageView)infoView4_8.FindViewById(Resource.Id.service_item_iv);
			info4_delay_psens_iv.LayoutParameters = lp_p1;
			info4_delay_psens_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_delay_psens_iv.Visibility = ViewStates.Invisible;
			info4_delay_psens_iv.Clickable = false;
			info4_delay_psens_iv.Click -= SaveEEPROM_Click;
			info4_delay_psens_iv.Click += SaveEEPROM_Click;
			RelativeLayout.LayoutParams lp_delay_psens_txt_p1 = (RelativeLayout.LayoutParams)infoView4_8.FindViewById(Resource.Id.service_item_txt).LayoutParameters;
			lp_delay_psens_txt_p1.AddRule(LayoutRules.CenterVertical);
			info4_delay_psens_txt = (TextView)infoView4_8.FindViewById(Resource.Id.service_item_txt);
			// The two sensor delay rows differ only by their suffix letter. Each edits its own
			// two-bit field of EEPROM[10].
			info4_delay_psens_txt.Text = Enums.StringNames.Delay + " S";
			info4_delay_psens_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info4_delay_psens_txt.LayoutParameters = lp_delay_psens_txt_p1;
			info4_delay_psens_info = (TextView)infoView4_8.FindViewById(Resource.Id.service_item_info);
			info4_delay_psens_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_delay_psens_info.Visibility = ViewStates.Gone;
			info4_delay_psens_txt_ext = (TextView)infoView4_8.FindViewById(Resource.Id.service_item_txt_ex);
			info4_delay_psens_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info4_delay_psens_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			info4_delay_psens_txt_ext.SetBackgroundResource(Resource.Drawable.item_rect);
			info4_delay_psens_txt_ext.Click -= Info4_delay_psens_txt_ext_Click;
			info4_delay_psens_txt_ext.Click += Info4_delay_psens_txt_ext_Click;
			Menu_service_fr.ElementsEnable(infoView4_8, isFullHardware);

			//-------
			TextView Line8 = new TextView(activity);
			Line8.LayoutParameters = lp_l1;
			Line8.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.InformationColor)));

			info4_delay_dsens_iv = (ImageView)infoView4_9.FindViewById(Resource.Id.service_item_iv);
			info4_delay_dsens_iv.LayoutParameters = lp_p1;
			info4_delay_dsens_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_delay_dsens_iv.Visibility = ViewStates.Invisible;
			info4_delay_dsens_iv.Clickable = false;
			info4_delay_dsens_iv.Click -= SaveEEPROM_Click;
			info4_delay_dsens_iv.Click += SaveEEPROM_Click;
			RelativeLayout.LayoutParams lp_delay_dsens_txt_p1 = (RelativeLayout.LayoutParams)infoView4_9.FindViewById(Resource.Id.service_item_txt).LayoutParameters;
			lp_delay_dsens_txt_p1.AddRule(LayoutRules.CenterVertical);
			info4_delay_dsens_txt = (TextView)infoView4_9.FindViewById(Resource.Id.service_item_txt);
			info4_delay_dsens_txt.Text = Enums.StringNames.Delay + " R";
			info4_delay_dsens_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info4_delay_dsens_txt.LayoutParameters = lp_delay_dsens_txt_p1;
			info4_delay_dsens_info = (TextView)infoView4_9.FindViewById(Resource.Id.service_item_info);
			info4_delay_dsens_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_delay_dsens_info.Visibility = ViewStates.Gone;
			info4_delay_dsens_txt_ext = (TextView)infoView4_9.FindViewById(Resource.Id.service_item_txt_ex);
			info4_delay_dsens_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info4_delay_dsens_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			info4_delay_dsens_txt_ext.SetBackgroundResource(Resource.Drawable.item_rect);
			info4_delay_dsens_txt_ext.Click -= Info4_delay_dsens_txt_ext_Click;
			info4_delay_dsens_txt_ext.Click += Info4_delay_dsens_txt_ext_Click;
			Menu_service_fr.ElementsEnable(infoView4_9, isFullHardware);

			//-------
			TextView Line9 = new TextView(activity);
			Line9.LayoutParameters = lp_l1;
			Line9.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.InformationColor)));

			info4_delay_dtime_iv = (ImageView)infoView4_10.FindViewById(Resource.Id.service_item_iv);
			info4_delay_dtime_iv.LayoutParameters = lp_p1;
			info4_delay_dtime_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_delay_dtime_iv.Visibility = ViewStates.Invisible;
			info4_delay_dtime_iv.Clickable = false;
			info4_delay_dtime_iv.Click -= SaveEEPROM_Click;
			info4_delay_dtime_iv.Click += SaveEEPROM_Click;
			RelativeLayout.LayoutParams lp_delay_dtime_txt_p1 = (RelativeLayout.LayoutParams)infoView4_10.FindViewById(Resource.Id.service_item_txt).LayoutParameters;
			lp_delay_dtime_txt_p1.AddRule(LayoutRules.CenterVertical);
			info4_delay_dtime_txt = (TextView)infoView4_10.FindViewById(Resource.Id.service_item_txt);
			// Uses the time label with the R suffix. Its dialog edits the top two bits of
			// EEPROM[10], the same field the time dialog receives as its extra argument.
			info4_delay_dtime_txt.Text = Enums.StringNames.Time + " R";
			info4_delay_dtime_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info4_delay_dtime_txt.LayoutParameters = lp_delay_dtime_txt_p1;
			info4_delay_dtime_info = (TextView)infoView4_10.FindViewById(Resource.Id.service_item_info);
			info4_delay_dtime_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_delay_dtime_info.Visibility = ViewStates.Gone;
			info4_delay_dtime_txt_ext = (TextView)infoView4_10.FindViewById(Resource.Id.service_item_txt_ex);
			info4_delay_dtime_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info4_delay_dtime_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			info4_delay_dtime_txt_ext.SetBackgroundResource(Resource.Drawable.item_rect);
			info4_delay_dtime_txt_ext.Click -= Info4_delay_dtime_txt_ext_Click;
			info4_delay_dtime_txt_ext.Click += Info4_delay_dtime_txt_ext_Click;
			Menu_service_fr.ElementsEnable(infoView4_10, isFullHardware);

			//-------
			TextView Line10 = new TextView(activity);
			Line10.LayoutParameters = lp_l1;
			Line10.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.InformationColor)));

			info4_cal25_iv = (ImageView)infoView4_11.FindViewById(Resource.Id.service_item_iv);
			info4_cal25_iv.LayoutParameters = lp_p1;
			info4_cal25_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_cal25_iv.Visibility = ViewStates.Invisible;
			info4_cal25_iv.Clickable = false;
			info4_cal25_iv.Click -= SaveEEPROM_Click;
			info4_cal25_iv.Click += SaveEEPROM_Click;
			RelativeLayout.LayoutParams lp_cal25_txt_p1 = (RelativeLayout.LayoutParams)infoView4_11.FindViewById(Resource.Id.service_item_txt).LayoutParameters;
			lp_cal25_txt_p1.AddRule(LayoutRules.CenterVertical);
			info4_cal25_txt = (TextView)infoView4_11.FindViewById(Resource.Id.service_item_txt);
			// The three calibration rows, titled with 25, 55 and 85 appended, edit EEPROM bytes 7,
			// 8 and 9.
			info4_cal25_txt.Text = Enums.StringNames.Calib + "25";
			info4_cal25_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info4_cal25_txt.LayoutParameters = lp_cal25_txt_p1;
			info4_cal25_info = (TextView)infoView4_11.FindViewById(Resource.Id.service_item_info);
			info4_cal25_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_cal25_info.Visibility = ViewStates.Gone;
			info4_cal25_txt_ext = (TextView)infoView4_11.FindViewById(Resource.Id.service_item_txt_ex);
			info4_cal25_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info4_cal25_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			info4_cal25_txt_ext.SetBackgroundResource(Resource.Drawable.item_rect);
			info4_cal25_txt_ext.Click -= Info4_cal25_txt_ext_Click;
			info4_cal25_txt_ext.Click += Info4_cal25_txt_ext_Click;
			Menu_service_fr.ElementsEnable(infoView4_11, isFullHardware);

			//-------
			TextView Line11 = new TextView(activity);
			Line11.LayoutParameters = lp_l1;
			Line11.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.InformationColor)));

			info4_cal55_iv = (ImageView)infoView4_12.FindViewById(Resource.Id.service_item_iv);
			info4_cal55_iv.LayoutParameters = lp_p1;
			info4_cal55_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_cal55_iv.Visibility = ViewStates.Invisible;
			info4_cal55_iv.Clickable = false;
			info4_cal55_iv.Click -= SaveEEPROM_Click;
			info4_cal55_iv.Click += SaveEEPROM_Click;
			RelativeLayout.LayoutParams lp_cal55_txt_p1 = (RelativeLayout.LayoutParams)infoView4_12.FindViewById(Resource.Id.service_item_txt).LayoutParameters;
			lp_cal55_txt_p1.AddRule(LayoutRules.CenterVertical);
			info4_cal55_txt = (TextView)infoView4_12.FindViewById(Resource.Id.service_item_txt);
			info4_cal55_txt.Text = Enums.StringNames.Calib + "55";
			info4_cal55_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info4_cal55_txt.LayoutParameters = lp_cal55_txt_p1;
			info4_cal55_info = (TextView)infoView4_12.FindViewById(Resource.Id.service_item_info);
			info4_cal55_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_cal55_info.Visibility = ViewStates.Gone;
			info4_cal55_txt_ext = (TextView)infoView4_12.FindViewById(Resource.Id.service_item_txt_ex);
			info4_cal55_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info4_cal55_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			info4_cal55_txt_ext.SetBackgroundResource(Resource.Drawable.item_rect);
			info4_cal55_txt_ext.Click -= Info4_cal55_txt_ext_Click;
			info4_cal55_txt_ext.Click += Info4_cal55_txt_ext_Click;
			Menu_service_fr.ElementsEnable(infoView4_12, isFullHardware);

			//-------
			TextView Line12 = new TextView(activity);
			Line12.LayoutParameters = lp_l1;
			Line12.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.InformationColor)));

			info4_cal85_iv = (ImageView)infoView4_13.FindViewById(Resource.Id.service_item_iv);
			info4_cal85_iv.LayoutParameters = lp_p1;
			info4_cal85_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_cal85_iv.Visibility = ViewStates.Invisible;
			info4_cal85_iv.Clickable = false;
			info4_cal85_iv.Click -= SaveEEPROM_Click;
			info4_cal85_iv.Click += SaveEEPROM_Click;
			RelativeLayout.LayoutParams lp_cal85_txt_p1 = (RelativeLayout.LayoutParams)infoView4_13.FindViewById(Resource.Id.service_item_txt).LayoutParameters;
			lp_cal85_txt_p1.AddRule(LayoutRules.CenterVertical);
			info4_cal85_txt = (TextView)infoView4_13.FindViewById(Resource.Id.service_item_txt);
			info4_cal85_txt.Text = Enums.StringNames.Calib + "85";
			info4_cal85_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info4_cal85_txt.LayoutParameters = lp_cal85_txt_p1;
			info4_cal85_info = (TextView)infoView4_13.FindViewById(Resource.Id.service_item_info);
			info4_cal85_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_cal85_info.Visibility = ViewStates.Gone;
			info4_cal85_txt_ext = (TextView)infoView4_13.FindViewById(Resource.Id.service_item_txt_ex);
			info4_cal85_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info4_cal85_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			info4_cal85_txt_ext.SetBackgroundResource(Resource.Drawable.item_rect);
			info4_cal85_txt_ext.Click -= Info4_cal85_txt_ext_Click;
			info4_cal85_txt_ext.Click += Info4_cal85_txt_ext_Click;
			Menu_service_fr.ElementsEnable(infoView4_13, isFullHardware);

			//-------
			TextView Line13 = new TextView(activity);
			Line13.LayoutParameters = lp_l1;
			Line13.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.InformationColor)));

			info4_error_filter_iv = (ImageView)infoView4_14.FindViewById(Resource.Id.service_item_iv);
			info4_error_filter_iv.LayoutParameters = lp_p1;
			info4_error_filter_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_error_filter_iv.Visibility = ViewStates.Invisible;
			info4_error_filter_iv.Clickable = false;
			info4_error_filter_iv.Click -= SaveEEPROM_Click;
			info4_error_filter_iv.Click += SaveEEPROM_Click;
			RelativeLayout.LayoutParams lp_error_filter_txt_p1 = (RelativeLayout.LayoutParams)infoView4_14.FindViewById(Resource.Id.service_item_txt).LayoutParameters;
			lp_error_filter_txt_p1.AddRule(LayoutRules.CenterVertical);
			info4_error_filter_txt = (TextView)infoView4_14.FindViewById(Resource.Id.service_item_txt);
			// The filter error row offers the low two bits of EEPROM[11].
			info4_error_filter_txt.Text = Enums.StringNames.Filter_error;
			info4_error_filter_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info4_error_filter_txt.LayoutParameters = lp_error_filter_txt_p1;
			info4_error_filter_info = (TextView)infoView4_14.FindViewById(Resource.Id.service_item_info);
			info4_error_filter_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_error_filter_info.Visibility = ViewStates.Gone;
			info4_error_filter_txt_ext = (TextView)infoView4_14.FindViewById(Resource.Id.service_item_txt_ex);
			info4_error_filter_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info4_error_filter_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			info4_error_filter_txt_ext.SetBackgroundResource(Resource.Drawable.item_rect);
			info4_error_filter_txt_ext.Click -= Info4_error_filter_txt_ext_Click;
			info4_error_filter_txt_ext.Click += Info4_error_filter_txt_ext_Click;
			Menu_service_fr.ElementsEnable(infoView4_14, isFullHardware);

			//-------
			TextView Line14 = new TextView(activity);
			Line14.LayoutParameters = lp_l1;
			Line14.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.InformationColor)));

			info4_wdt_cal_iv = (ImageView)infoView4_15.FindViewById(Resource.Id.service_item_iv);
			info4_wdt_cal_iv.LayoutParameters = lp_p1;
			info4_wdt_cal_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_wdt_cal_iv.Visibility = ViewStates.Invisible;
			info4_wdt_cal_iv.Clickable = false;
			info4_wdt_cal_iv.Click -= SaveEEPROM_Click;
			info4_wdt_cal_iv.Click += SaveEEPROM_Click;
			RelativeLayout.LayoutParams lp_wdt_cal_txt_p1 = (RelativeLayout.LayoutParams)infoView4_15.FindViewById(Resource.Id.service_item_txt).LayoutParameters;
			lp_wdt_cal_txt_p1.AddRule(LayoutRules.CenterVertical);
			info4_wdt_cal_txt = (TextView)infoView4_15.FindViewById(Resource.Id.service_item_txt);
			// WDT calibration edits the low five bits of EEPROM[12]; the next row edits the top
			// three bits of the same byte.
			info4_wdt_cal_txt.Text = Enums.StringNames.wdt_calib;
			info4_wdt_cal_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info4_wdt_cal_txt.LayoutParameters = lp_wdt_cal_txt_p1;
			info4_wdt_cal_info = (TextView)infoView4_15.FindViewById(Resource.Id.service_item_info);
			info4_wdt_cal_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_wdt_cal_info.Visibility = ViewStates.Gone;
			info4_wdt_cal_txt_ext = (TextView)infoView4_15.FindViewById(Resource.Id.service_item_txt_ex);
			info4_wdt_cal_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info4_wdt_cal_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			info4_wdt_cal_txt_ext.SetBackgroundResource(Resource.Drawable.item_rect);
			info4_wdt_cal_txt_ext.Click -= Info4_wdt_cal_txt_ext_Click;
			info4_wdt_cal_txt_ext.Click += Info4_wdt_cal_txt_ext_Click;
			Menu_service_fr.ElementsEnable(infoView4_15, isFullHardware);

			//-------
			TextView Line15 = new TextView(activity);
			Line15.LayoutParameters = lp_l1;
			Line15.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.InformationColor)));

			info4_time_dif_iv = (ImageView)infoView4_16.FindViewById(Resource.Id.service_item_iv);
			info4_time_dif_iv.LayoutParameters = lp_p1;
			info4_time_dif_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_time_dif_iv.Visibility = ViewStates.Invisible;
			info4_time_dif_iv.Clickable = false;
			info4_time_dif_iv.Click -= SaveEEPROM_Click;
			info4_time_dif_iv.Click += SaveEEPROM_Click;
			RelativeLayout.LayoutParams lp_time_dif_txt_p1 = (RelativeLayout.LayoutParams)infoView4_16.FindViewById(Resource.Id.service_item_txt).LayoutParameters;
			lp_time_dif_txt_p1.AddRule(LayoutRules.CenterVertical);
			info4_time_dif_txt = (TextView)infoView4_16.FindViewById(Resource.Id.service_item_txt);
			info4_time_dif_txt.Text = Enums.StringNames.Time_dif;
			info4_time_dif_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info4_time_dif_txt.LayoutParameters = lp_time_dif_txt_p1;
			info4_time_dif_info = (TextView)infoView4_16.FindViewById(Resource.Id.service_item_info);
			info4_time_dif_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_time_dif_info.Visibility = ViewStates.Gone;
			info4_time_dif_txt_ext = (TextView)infoView4_16.FindViewById(Resource.Id.service_item_txt_ex);
			info4_time_dif_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info4_time_dif_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			info4_time_dif_txt_ext.SetBackgroundResource(Resource.Drawable.item_rect);
			info4_time_dif_txt_ext.Click -= Info4_time_dif_txt_ext_Click;
			info4_time_dif_txt_ext.Click += Info4_time_dif_txt_ext_Click;
			Menu_service_fr.ElementsEnable(infoView4_16, isFullHardware);
			//------
			Lay4info_ll.AddView(InfoUst);
			Lay4info_ll.AddView(infoView4_1);
			Lay4info_ll.AddView(Line1);
			Lay4info_ll.AddView(infoView4_2);
			Lay4info_ll.AddView(Line2);
			Lay4info_ll.AddView(infoView4_3);
			Lay4info_ll.AddView(Line3);
			Lay4info_ll.AddView(infoView4_4);
			Lay4info_ll.AddView(Line4);
			Lay4info_ll.AddView(infoView4_5);
			Lay4info_ll.AddView(Line5);
			Lay4info_ll.AddView(infoView4_6);
			Lay4info_ll.AddView(Line6);
			Lay4info_ll.AddView(infoView4_7);
			Lay4info_ll.AddView(Line7);
			Lay4info_ll.AddView(infoView4_8);
			Lay4info_ll.AddView(Line8);
			Lay4info_ll.AddView(infoView4_9);
			Lay4info_ll.AddView(Line9);
			Lay4info_ll.AddView(infoView4_10);
			Lay4info_ll.AddView(Line10);
			Lay4info_ll.AddView(infoView4_11);
			Lay4info_ll.AddView(Line11);
			Lay4info_ll.AddView(infoView4_12);
			Lay4info_ll.AddView(Line12);
			Lay4info_ll.AddView(infoView4_13);
			Lay4info_ll.AddView(Line13);
			Lay4info_ll.AddView(infoView4_14);
			Lay4info_ll.AddView(Line14);
			Lay4info_ll.AddView(infoView4_15);
			Lay4info_ll.AddView(Line15);
			Lay4info_ll.AddView(infoView4_16);
		}

		/// <summary>
		/// All sixteen save icons share this handler, so a click on any visible icon triggers the
		/// same parent save.
		/// </summary>
		void SaveEEPROM_Click(object sender, System.EventArgs e) { parent.SaveEEPROM(); }
		/// <summary>
		/// Each value box maps to its own dialog request; SendRequest turns that request into the
		/// dialog's bounds and starting values.
		/// </summary>
		void Info4_border_smoke_txt_ext_Click(object sender, System.EventArgs e) { SendRequest(Enums.Dialog_request.IPTMDA_S_STEP); }
		void Info4_lvl_smoke_txt_ext_Click(object sender, System.EventArgs e) { SendRequest(Enums.Dialog_request.IPTMDA_S_LVL); }
		void Info4_light_smoke_txt_ext_Click(object sender, System.EventArgs e) { SendRequest(Enums.Dialog_request.IPTMDA_S_LIGHT); }
		void Info4_delay_smoke_txt_ext_Click(object sender, System.EventArgs e) { SendRequest(Enums.Dialog_request.IPTMDA_S_D); }
		void Info4_border_temp_txt_ext_Click(object sender, System.EventArgs e) { SendRequest(Enums.Dialog_request.IPTMDA_T_STEP); }
		void Info4_speed_temp_txt_ext_Click(object sender, System.EventArgs e) { SendRequest(Enums.Dialog_request.IPTMDA_T_SPEED); }
		void Info4_time_temp_txt_ext_Click(object sender, System.EventArgs e) { SendRequest(Enums.Dialog_request.IPTMDA_T_TIME); }
		void Info4_delay_psens_txt_ext_Click(object sender, System.EventArgs e) { SendRequest(Enums.Dialog_request.IPTMDA_PS_D); }
		void Info4_delay_dsens_txt_ext_Click(object sender, System.EventArgs e) { SendRequest(Enums.Dialog_request.IPTMDA_DS_D); }
		void Info4_delay_dtime_txt_ext_Click(object sender, System.EventArgs e) { SendRequest(Enums.Dialog_request.IPTMDA_DT_D); }
		void Info4_cal25_txt_ext_Click(object sender, System.EventArgs e) { SendRequest(Enums.Dialog_request.IPTMDA_CAL25); }
		void Info4_cal55_txt_ext_Click(object sender, System.EventArgs e) { SendRequest(Enums.Dialog_request.IPTMDA_CAL55); }
		void Info4_cal85_txt_ext_Click(object sender, System.EventArgs e) { SendRequest(Enums.Dialog_request.IPTMDA_CAL85); }
		void Info4_error_filter_txt_ext_Click(object sender, System.EventArgs e) { SendRequest(Enums.Dialog_request.IPTMDA_ERROR); }
		void Info4_wdt_cal_txt_ext_Click(object sender, System.EventArgs e) { SendRequest(Enums.Dialog_request.IPTMDA_WDT); }
		void Info4_time_dif_txt_ext_Click(object sender, System.EventArgs e) { SendRequest(Enums.Dialog_request.IPTMDA_DIF); }

		//--------------
		void ResetSaveData()
		{
			// -1 lies outside every range SendRequest opens a dialog with (the widest is 0 to
			// 255), which lets it mean no pending edit. Every comparison in UpdateInfo4,
			// UpdateSaveInfo, Update_TLong and GetNewEEPROM tests for it.
			smoke_border = -1;
			smoke_lvl = -1;
			smoke_light = -1;
			smoke_delay = -1;
			temp_border = -1;
			temp_speed = -1;
			temp_time = -1;
			psens = -1;
			dsens = -1;
			dtime = -1;
			cal_25 = -1;
			cal_55 = -1;
			cal_85 = -1;
			error = -1;
			wdt = -1;
			diff = -1;
		}

		//-------------- открывает диалоговое окно
		void SendRequest(Enums.Dialog_request request)
		{
			// No dialog opens before the first EEPROM arrives, because every case reads its
			// current device value from it.
			if (EEPROM == null) return;
			// Remembered so GetRequestAnswear knows which pending field the answer belongs to;
			// only one dialog is tracked at a time.
			dialog_req = request;
			switch (dialog_req)
			{
				case Enums.Dialog_request.IPTMDA_S_STEP:
					// Arguments are the title, minimum, maximum, a null argument, the current
					// device value, the pending value and the conversion type. Smoke step is byte
					// 1, with range 0 to 255.
					parent.StartDialog(Enums.StringNames.Step_smoke, 0, 255, null, EEPROM[1], smoke_border, Enums.Convert_Type.VOLT);
					break;

				case Enums.Dialog_request.IPTMDA_S_LVL:
					// Background level lives in byte 3 and light in byte 2, the reverse of their
					// row order on screen.
					parent.StartDialog(Enums.StringNames.Lvl_fon, 0, 255, null, EEPROM[3], smoke_lvl, Enums.Convert_Type.VOLT);
					break;

				case Enums.Dialog_request.IPTMDA_S_LIGHT:
					parent.StartDialog(Enums.StringNames.Light, 0, 255, null, EEPROM[2], smoke_light, Enums.Convert_Type.IPTMDA_LIGHT);
					break;

				case Enums.Dialog_request.IPTMDA_S_D:
					// Two-bit fields get range 0 to 3; smoke delay is bits 0 and 1 of EEPROM[10].
					// With EEPROM[10] = 0xE4 (1110 0100), this case gives 0, the psens field gives
					// 1, dsens gives 2 and dtime gives 3.
					parent.StartDialog(Enums.StringNames.Delay, 0, 3, null, EEPROM[10] & 3, smoke_delay, Enums.Convert_Type.NULL);
					break;

				case Enums.Dialog_request.IPTMDA_T_STEP:
					// Temperature step is byte 4 and uses the same conversion as the three
					// calibration bytes.
					parent.StartDialog(Enums.StringNames.Step_temp, 0, 255, null, EEPROM[4], temp_border, Enums.Convert_Type.IPTMDA_CELCIY);
					break;

				case Enums.Dialog_request.IPTMDA_T_SPEED:
					// The speed dialog also receives tlong, which Update_TLong keeps in step with
					// the time and dtime values.
					parent.StartDialog(Enums.StringNames.Speed, 0, 255, null, EEPROM[5], temp_speed, Enums.Convert_Type.IPTMDA_SPEED, tlong);
					break;

				case Enums.Dialog_request.IPTMDA_T_TIME:
					// The time dialog's extra argument is the device's top two bits of EEPROM[10]
					// (the dtime field), not a pending dtime edit.
					parent.StartDialog(Enums.StringNames.Time, 0, 255, null, EEPROM[6], temp_time, Enums.Convert_Type.IPTMDA_TIME, (EEPROM[10] >> 6) & 3);
					break;

				case Enums.Dialog_request.IPTMDA_PS_D:
					// psens is bits 2 and 3 of EEPROM[10]; dsens below uses bits 4 and 5.
					parent.StartDialog(Enums.StringNames.Delay, 0, 3, null, (EEPROM[10] >> 2) & 3, psens, Enums.Convert_Type.NULL);
					break;

				case Enums.Dialog_request.IPTMDA_DS_D:
					parent.StartDialog(Enums.StringNames.Delay, 0, 3, null, (EEPROM[10] >> 4) & 3, dsens, Enums.Convert_Type.NULL);
					break;

				case Enums.Dialog_request.IPTMDA_DT_D:
					// Reads the same two bits that the time dialog gets as its extra argument, but
					// here they are edited and shown with the delay conversion.
					parent.StartDialog(Enums.StringNames.Delay, 0, 3, null, (EEPROM[10] >> 6) & 3, dtime, Enums.Convert_Type.IPTMDA_DELAY);
					break;

				case Enums.Dialog_request.IPTMDA_CAL25:
					// Calibration points 25, 55 and 85 read bytes 7, 8 and 9, each as a full byte.
					parent.StartDialog(Enums.StringNames.Calib + "25", 0, 255, null, EEPROM[7], cal_25, Enums.Convert_Type.IPTMDA_CELCIY);
					break;

				case Enums.Dialog_request.IPTMDA_CAL55:
					parent.StartDialog(Enums.StringNames.Calib + "55", 0, 255, null, EEPROM[8], cal_55, Enums.Convert_Type.IPTMDA_CELCIY);
					break;

				case Enums.Dialog_request.IPTMDA_CAL85:
					parent.StartDialog(Enums.StringNames.Calib + "85", 0, 255, null, EEPROM[9], cal_85, Enums.Convert_Type.IPTMDA_CELCIY);
					break;

				case Enums.Dialog_request.IPTMDA_ERROR:
					// Only the low two bits of EEPROM[11] are offered.
					parent.StartDialog(Enums.StringNames.Filter_error, 0, 3, null, EEPROM[11] & 3, error, Enums.Convert_Type.NULL);
					break;

				case Enums.Dialog_request.IPTMDA_WDT:
					// Five-bit field, 0 to 31. With EEPROM[12] = 0xA3 (1010 0011), this shows 3
					// and the time difference dialog below shows 5.
					parent.StartDialog(Enums.StringNames.wdt_calib, 0, 31, null, EEPROM[12] & 31, wdt, Enums.Convert_Type.IPTMDA_WDT);
					break;

				case Enums.Dialog_request.IPTMDA_DIF:
					// Top three bits of EEPROM[12], range 0 to 7.
					parent.StartDialog(Enums.StringNames.Time_dif, 0, 7, null, (EEPROM[12] >> 5) & 7, diff, Enums.Convert_Type.NULL);
					break;

			}
		}

		//-------------- 
		public void GetRequestAnswear(int data)
		{
			// Stores the dialog result in the pending field chosen by the request SendRequest
			// remembered. When dialog_req is NULL, no field changes.
			switch (dialog_req)
			{
				case Enums.Dialog_request.IPTMDA_S_STEP:
					smoke_border = data;
					break;

				case Enums.Dialog_request.IPTMDA_S_LVL:
					smoke_lvl = data;
					break;

				case Enums.Dialog_request.IPTMDA_S_LIGHT:
					smoke_light = data;
					break;

				case Enums.Dialog_request.IPTMDA_S_D:
					smoke_delay = data;
					break;

				case Enums.Dialog_request.IPTMDA_T_STEP:
					temp_border = data;
					break;

				case Enums.Dialog_request.IPTMDA_T_SPEED:
					temp_speed = data;
					break;

				case Enums.Dialog_request.IPTMDA_T_TIME:
					temp_time = data;
					break;

				case Enums.Dialog_request.IPTMDA_PS_D:
					psens = data;
					break;

				case Enums.Dialog_request.IPTMDA_DS_D:
					dsens = data;
					break;

				case Enums.Dialog_request.IPTMDA_DT_D:
					dtime = data;
					break;

				case Enums.Dialog_request.IPTMDA_CAL25:
					cal_25 = data;
					break;

				case Enums.Dialog_request.IPTMDA_CAL55:
					cal_55 = data;
					break;

				case Enums.Dialog_request.IPTMDA_CAL85:
					cal_85 = data;
					break;

				case Enums.Dialog_request.IPTMDA_ERROR:
					error = data;
					break;

				case Enums.Dialog_request.IPTMDA_WDT:
					wdt = data;
					break;

				case Enums.Dialog_request.IPTMDA_DIF:
					diff = data;
					break;
			}
			// Cleared so a later answer without a new request does not land in the same field, and
			// so UpdateStID sees no open dialog.
			dialog_req = Enums.Dialog_request.NULL;
			// tlong is recomputed before the refresh, because a new time or dtime value changes it
			// and UpdateInfo4 prints the speed and time with it.
			Update_TLong();
			// Only the value texts are refreshed here; the save icons catch up on the next
			// UpdateStID through UpdateSaveInfo.
			UpdateInfo4();
		}

		void UpdateDialog()
		{

		}

		//-------------- формирует новую eeprom
		internal byte[] GetNewEEPROM()
		{
			// Returns null until an EEPROM has arrived. Otherwise it returns a new array of the
			// same length, and the stored EEPROM itself is left as it is.
			if (EEPROM == null) return null;
			// Clone of a byte array is a full independent copy, so bytes this method does not
			// handle carry over unchanged.
			byte[] new_eeprom = (byte[])EEPROM.Clone();

			// old refers to the same array as EEPROM, not a copy; it is only read from.
			byte[] old = EEPROM;

			if(EEPROM!=null)
			{
				// For whole-byte settings, a pending value replaces the byte and -1 keeps the
				// device byte. The (byte) cast keeps only the low eight bits in C#'s default
				// unchecked context, so 300 would become 44.
				new_eeprom[1] = (smoke_border != -1) ? (byte)smoke_border : old[1];
				new_eeprom[2] = (smoke_light != -1) ? (byte)smoke_light : old[2];
				new_eeprom[3] = (smoke_lvl != -1) ? (byte)smoke_lvl : old[3];
				new_eeprom[4] = (temp_border != -1) ? (byte)temp_border : old[4];
				new_eeprom[5] = (temp_speed != -1) ? (byte)temp_speed : old[5];
				new_eeprom[6] = (temp_time != -1) ? (byte)temp_time : old[6];
				new_eeprom[7] = (cal_25 != -1) ? (byte)cal_25 : old[7];
				new_eeprom[8] = (cal_55 != -1) ? (byte)cal_55 : old[8];
				new_eeprom[9] = (cal_85 != -1) ? (byte)cal_85 : old[9];

				// Packed settings are passed by ref into the copy, each with a width and shift.
				// The pairs (2,0), (2,2), (2,4), (2,6), (5,0) and (3,5) line up with the masks
				// SendRequest and UpdateInfo4 read: &3, >>2&3, >>4&3, >>6&3, &31 and >>5&7.
				if (smoke_delay != -1) Enums.Bit_Operations.SetBitVal_OR(ref new_eeprom[10], (byte)smoke_delay, 2, 0);
				if (psens != -1) Enums.Bit_Operations.SetBitVal_OR(ref new_eeprom[10], (byte)psens, 2, 2);
				if (dsens != -1) Enums.Bit_Operations.SetBitVal_OR(ref new_eeprom[10], (byte)dsens, 2, 4);
				if (dtime != -1) Enums.Bit_Operations.SetBitVal_OR(ref new_eeprom[10], (byte)dtime, 2, 6);
				if (error != -1) Enums.Bit_Operations.SetBitVal_OR(ref new_eeprom[11], (byte)(error + 4), 2, 0);
				if (wdt != -1) Enums.Bit_Operations.SetBitVal_OR(ref new_eeprom[12], (byte)wdt, 5, 0);
				if (diff != -1) Enums.Bit_Operations.SetBitVal_OR(ref new_eeprom[12], (byte)diff, 3, 5);

				// Bytes 13 to 15 are set to 0 in every returned image, whatever the device held,
				// so the EEPROM array must have at least 16 bytes.
				new_eeprom[13] = 0;
				new_eeprom[14] = 0;
				new_eeprom[15] = 0;
			}
			return new_eeprom;
		}
		//-------------- обновляет информацию базу для будущей работы методов
		public void UpdateStID(byte[] _id)
		{
			// Entry point for each status update from the parent. StID must be stored before the
			// refreshes, because UpdateInfo1 reads it without a null check.
			StID = _id;
			// The status rows and the live readings are both redrawn from the new bytes.
			UpdateInfo1();
			UpdateInfo2();
			if (dialog_req != Enums.Dialog_request.NULL) UpdateDialog();
			// Save icons are re-evaluated on every status update, which is how they catch up after
			// GetRequestAnswear.
			UpdateSaveInfo();
			// Until an EEPROM arrives, every status update asks the parent for it again; once one
			// is stored, no further requests come from here.
			if (EEPROM == null) parent.UpdateEEPROM();
		}

		//-------------- обновляет eeprom
		//-------------- обновляется только при первом запросе, либо если изменилась сама eeprom
		public int UpdateEEPROM(byte[] _eeprom)
		{
			// Returns 1 without storing while the view is not created or lacks window focus, so
			// the caller can offer the same data again later. A return of 0 means the data was
			// stored and shown.
			if (rootView == null || rootView.HasWindowFocus == false || Lay3info_ll.HasWindowFocus == false) // 1 -- создание активности
				return 1;

			// The array is kept by reference, not copied, so later changes made to it by the
			// caller are seen here.
			EEPROM = _eeprom;
			// When no edit is pending, tlong depends on EEPROM[6] and EEPROM[10], so it is
			// recomputed before the settings rows are redrawn.
			Update_TLong();
			UpdateInfo3();
			UpdateInfo4();

			return 0;
		}

		//-------------- основная информация
		public void UpdateInfo1()
		{
			// Skips when section 1 has no container in the current layout.
			if (Lay1info_ll == null) return;

			// The error words come from the parent. err1 value 4 drives the EEPROM row, and bits
			// of err2 drive the smoke row and both temperature rows.
			int err1 = Menu_service_fr.GetDeviceError();
			int err2 = Menu_service_fr.GetDeviceExtError(false);
			int err3 = Menu_service_fr.GetDeviceExtError(true);
			byte state_act1 = (byte)Menu_service_fr.GetStateDevice();

			//---------- alarm confirmed flag
			if ((StID[1] & 1) == 0)
			{
				// When bit 0 of StID[1] is clear, the row shows icon 1 and the not-confirmed text;
				// when it is set, icon 2 and the confirmed text.
				info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
				info1_alarm_info.Text = Enums.StringNames.Alarm_not_confirmed;
			}
			else
			{
				info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
				info1_alarm_info.Text = Enums.StringNames.Alarm_confirmed;
			}

			//---------- eeprom 
			if ((err1 & 4) != 0)
			{
                // When err1 has bit value 4 set, the row shows the err_okey string resource with
                // icon 2; when it is clear, the norma text with icon 1.
                info1_eeprom_info.SetText(Resource.String.err_okey);
				info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
			}
			else
			{
				info1_eeprom_info.Text = Enums.StringNames.Norma;
				info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
			}
			// From the first update on, the info line is visible, so the title's centring rule is
			// cleared by passing 0 as its subject.
			info1_eeprom_info.Visibility = ViewStates.Visible;
			RelativeLayout.LayoutParams lp_eeprom_txt_p1 = (RelativeLayout.LayoutParams)info1_eeprom_txt.LayoutParameters;
			lp_eeprom_txt_p1.AddRule(LayoutRules.CenterVertical, 0);
			info1_eeprom_txt.LayoutParameters = lp_eeprom_txt_p1;

			//---------- smoke
			if ((err2 & 0x04) != 0)
			{
                // The smoke row tests two bits in order: 0x04 first (icon 2), then 0x08 (icon 3),
                // so 0x04 wins when both are set. For example, err2 = 0x0C shows icon 2.
                info1_smoke_info.SetText(Resource.String.err_okey);
				info1_smoke_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
			}
			else if ((err2 & 0x08) != 0)
			{
                info1_smoke_info.SetText(Resource.String.err_okey);
				info1_smoke_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
			}
			else
			{
				info1_smoke_info.Text = Enums.StringNames.Norma;
				info1_smoke_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
			}
			info1_smoke_info.Visibility = ViewStates.Visible;
			RelativeLayout.LayoutParams lp_smoke_txt_p1 = (RelativeLayout.LayoutParams)info1_smoke_txt.LayoutParameters;
			lp_smoke_txt_p1.AddRule(LayoutRules.CenterVertical, 0);
			info1_smoke_txt.LayoutParameters = lp_smoke_txt_p1;

			//---------- temp1
			if ((err2 & 0x01) != 0)
			{
                // First temperature row: 0x01 gives icon 2, else 0x10 gives icon 3, else the norma
                // text with icon 1.
                info1_temp_p_info.SetText(Resource.String.err_okey);
				info1_temp_p_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
			}
			else if ((err2 & 0x10) != 0)
			{
                info1_temp_p_info.SetText(Resource.String.err_okey);
				info1_temp_p_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
			}
			else
			{
				info1_temp_p_info.Text = Enums.StringNames.Norma;
				info1_temp_p_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
			}
			info1_temp_p_info.Visibility = ViewStates.Visible;
			RelativeLayout.LayoutParams lp_temp_p_txt_p1 = (RelativeLayout.LayoutParams)info1_temp_p_txt.LayoutParameters;
			lp_temp_p_txt_p1.AddRule(LayoutRules.CenterVertical, 0);
			info1_temp_p_txt.LayoutParameters = lp_temp_p_txt_p1;

			//---------- temp2
			if ((err2 & 0x02) != 0)
			{
                // The second temperature row uses 0x02 and 0x20 the same way.
                info1_temp_d_info.SetText(Resource.String.err_okey);
				info1_temp_d_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
			}
			else if ((err2 & 0x20) != 0)
			{
                info1_temp_d_info.SetText(Resource.String.err_okey);
				info1_temp_d_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
			}
			else
			{
				info1_temp_d_info.Text = Enums.StringNames.Norma;
				info1_temp_d_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
			}
			info1_temp_d_info.Visibility = ViewStates.Visible;
			RelativeLayout.LayoutParams lp_temp_d_txt_p1 = (RelativeLayout.LayoutParams)info1_temp_d_txt.LayoutParameters;
			lp_temp_d_txt_p1.AddRule(LayoutRules.CenterVertical, 0);
			info1_temp_d_txt.LayoutParameters = lp_temp_d_txt_p1;
		}

		//-------------- состояние управления
		public void UpdateInfo3()
		{
			_ = Lay3info_ll;
		}

		//-------------- расширенная информация
		public void UpdateInfo2()
		{
			// Needs both the section 2 container and a status array.
			if (Lay2info_ll == null || StID == null) return;

			// At least seven bytes are required, because indices 2 to 6 are read. Shorter arrays
			// leave the previous values on screen.
			if (StID.Length > 6)
			{
				// GetConvertValue receives the byte, an extra value of 0, false as the third
				// argument (the flag UpdateInfo4 uses for device values), true as the fourth, and
				// the conversion type. Temperatures use IPTMDA_CELCIY; the other readings use
				// NULL.
				info2_cur_temp_txt_ext.TextFormatted = activity.GetConvertValue(StID[5], 0, false, true, Enums.Convert_Type.IPTMDA_CELCIY);
				info2_cur_border_smoke_txt_ext.TextFormatted = activity.GetConvertValue(StID[2], 0, false, true, Enums.Convert_Type.NULL);
				info2_cur_lvl_smoke_txt_ext.TextFormatted = activity.GetConvertValue(StID[3], 0, false, true, Enums.Convert_Type.NULL);
				info2_cur_border_temp_txt_ext.TextFormatted = activity.GetConvertValue(StID[4], 0, false, true, Enums.Convert_Type.IPTMDA_CELCIY);
				info2_cur_speed_temp_txt_ext.TextFormatted = activity.GetConvertValue(StID[6], 0, false, true, Enums.Convert_Type.NULL);
			}
		}

		//-------------- основная информация
		public void UpdateInfo4()
		{
			// Nothing is shown before the first EEPROM arrives; pending fields are never displayed
			// on their own.
			if (Lay4info_ll == null || EEPROM == null) return;

			// Thirteen bytes or more are needed, since index 12 is the highest one read.
			if (EEPROM.Length > 12)
			{
				// When an edit exists and differs from the device, the row shows the pending value
				// with the third argument true. Otherwise it shows the device value with false, so
				// picking the device value again displays just like no edit.
				info4_border_smoke_txt_ext.TextFormatted = (smoke_border != -1 && smoke_border != EEPROM[1]) ? 
				                                  activity.GetConvertValue(smoke_border, 0, true, true, Enums.Convert_Type.NULL) : activity.GetConvertValue(EEPROM[1], 0, false, true, Enums.Convert_Type.NULL);
				info4_lvl_smoke_txt_ext.TextFormatted = (smoke_lvl != -1 && smoke_lvl != EEPROM[3]) ?
												  activity.GetConvertValue(smoke_lvl, 0, true, true, Enums.Convert_Type.NULL) : activity.GetConvertValue(EEPROM[3], 0, false, true, Enums.Convert_Type.NULL);
				info4_light_smoke_txt_ext.TextFormatted = (smoke_light != -1 && smoke_light != EEPROM[2]) ?
												  activity.GetConvertValue(smoke_light, 0, true, true, Enums.Convert_Type.IPTMDA_LIGHT) : activity.GetConvertValue(EEPROM[2], 0, false, true, Enums.Convert_Type.IPTMDA_LIGHT);
				info4_delay_smoke_txt_ext.TextFormatted = (smoke_delay != -1 && smoke_delay != (EEPROM[10] & 3)) ?
												  activity.GetConvertValue(smoke_delay, 0, true, true, Enums.Convert_Type.NULL) : activity.GetConvertValue(EEPROM[10] & 3, 0, false, true, Enums.Convert_Type.NULL);
				info4_border_temp_txt_ext.TextFormatted = (temp_border != -1 && temp_border != EEPROM[4]) ?
	                                              activity.GetConvertValue(temp_border, 0, true, true, Enums.Convert_Type.IPTMDA_CELCIY) : activity.GetConvertValue(EEPROM[4], 0, false, true, Enums.Convert_Type.IPTMDA_CELCIY);
				// Speed passes tlong as the extra value in both branches.
				info4_speed_temp_txt_ext.TextFormatted = (temp_speed != -1 && temp_speed != EEPROM[5]) ?
												  activity.GetConvertValue(temp_speed, tlong, true, true, Enums.Convert_Type.IPTMDA_SPEED) : activity.GetConvertValue(EEPROM[5], tlong, false, true, Enums.Convert_Type.IPTMDA_SPEED);
				// For the time row, a differing pending time is shown with the device dtime bits
				// as its extra value. Otherwise tlong itself is shown with an extra of -1, so the
				// unedited row displays the derived value rather than EEPROM[6].
				info4_time_temp_txt_ext.TextFormatted = (temp_time != -1 && temp_time != EEPROM[6]) ?
												  activity.GetConvertValue(temp_time, (EEPROM[10] >> 6) & 3, true, true, Enums.Convert_Type.IPTMDA_TIME) : activity.GetConvertValue(tlong, -1, false, true, Enums.Convert_Type.IPTMDA_TIME);
				info4_delay_psens_txt_ext.TextFormatted = (psens != -1 && psens != ((EEPROM[10] >> 2) & 3)) ?
												  activity.GetConvertValue(psens, 0, true, true, Enums.Convert_Type.NULL) : activity.GetConvertValue((EEPROM[10] >> 2) & 3, 0, false, true, Enums.Convert_Type.NULL);
				info4_delay_dsens_txt_ext.TextFormatted = (dsens != -1 && dsens != ((EEPROM[10] >> 4) & 3)) ?
												  activity.GetConvertValue(dsens, 0, true, true, Enums.Convert_Type.NULL) : activity.GetConvertValue((EEPROM[10] >> 4) & 3, 0, false, true, Enums.Convert_Type.NULL);
				info4_delay_dtime_txt_ext.TextFormatted = (dtime != -1 && dtime != ((EEPROM[10] >> 6) & 3)) ?
												  activity.GetConvertValue(dtime, 0, true, true, Enums.Convert_Type.IPTMDA_DELAY) : activity.GetConvertValue((EEPROM[10] >> 6) & 3, 0, false, true, Enums.Convert_Type.IPTMDA_DELAY);
				info4_cal25_txt_ext.TextFormatted = (cal_25 != -1 && cal_25 != EEPROM[7]) ?
												  activity.GetConvertValue(cal_25, 0, true, true, Enums.Convert_Type.IPTMDA_CELCIY) : activity.GetConvertValue(EEPROM[7], 0, false, true, Enums.Convert_Type.IPTMDA_CELCIY);
				info4_cal55_txt_ext.TextFormatted = (cal_55 != -1 && cal_55 != EEPROM[8]) ?
												  activity.GetConvertValue(cal_55, 0, true, true, Enums.Convert_Type.IPTMDA_CELCIY) : activity.GetConvertValue(EEPROM[8], 0, false, true, Enums.Convert_Type.IPTMDA_CELCIY);
				info4_cal85_txt_ext.TextFormatted = (cal_85 != -1 && cal_85 != EEPROM[9]) ?
												  activity.GetConvertValue(cal_85, 0, true, true, Enums.Convert_Type.IPTMDA_CELCIY) : activity.GetConvertValue(EEPROM[9], 0, false, true, Enums.Convert_Type.IPTMDA_CELCIY);
				// Fields packed into EEPROM[10] to EEPROM[12] are compared against their extracted
				// bits, not the whole byte, so other bits in the same byte never count as a
				// change.
				info4_error_filter_txt_ext.TextFormatted = (error != -1 && error != (EEPROM[11] & 3)) ?
												  activity.GetConvertValue(error, 0, true, true, Enums.Convert_Type.NULL) : activity.GetConvertValue((EEPROM[11] & 3), 0, false, true, Enums.Convert_Type.NULL);
				info4_wdt_cal_txt_ext.TextFormatted = (wdt != -1 && wdt != (EEPROM[12] & 31)) ?
												  activity.GetConvertValue(wdt, 0, true, true, Enums.Convert_Type.IPTMDA_WDT) : activity.GetConvertValue(EEPROM[12] & 31, 0, false, true, Enums.Convert_Type.IPTMDA_WDT);
				info4_time_dif_txt_ext.TextFormatted = (diff != -1 && diff != ((EEPROM[12] >> 5) & 7)) ?
												  activity.GetConvertValue(diff, 0, true, true, Enums.Convert_Type.NULL) : activity.GetConvertValue((EEPROM[12] >> 5) & 7, 0, false, true, Enums.Convert_Type.NULL);
			}
		}

		//-------------- сохранение
		//-------------- отображает была ли попытка внести изменения
		public void UpdateSaveInfo()
		{
			// Returns early before the first EEPROM arrives or when section 4 is missing.
			if (EEPROM == null || Lay4info_ll == null) return;
			// Same test as UpdateInfo4: an icon is Visible only when an edit is pending and
			// differs from the device value. Setting an edit back to the device value therefore
			// hides the icon again.
			info4_border_smoke_iv.Visibility = (smoke_border != -1 && smoke_border != EEPROM[1]) ? ViewStates.Visible : ViewStates.Invisible;
			info4_lvl_smoke_iv.Visibility = (smoke_lvl != -1 && smoke_lvl != EEPROM[3]) ? ViewStates.Visible : ViewStates.Invisible;
			info4_light_smoke_iv.Visibility = (smoke_light != -1 && smoke_light != EEPROM[2]) ? ViewStates.Visible : ViewStates.Invisible;
			info4_delay_smoke_iv.Visibility = (smoke_delay != -1 && smoke_delay != (EEPROM[10] & 3)) ? ViewStates.Visible : ViewStates.Invisible;
			info4_border_temp_iv.Visibility = (temp_border != -1 && temp_border != EEPROM[4]) ? ViewStates.Visible : ViewStates.Invisible;
			info4_speed_temp_iv.Visibility = (temp_speed != -1 && temp_speed != EEPROM[5]) ? ViewStates.Visible : ViewStates.Invisible;
			info4_time_temp_iv.Visibility = (temp_time != -1 && temp_time != EEPROM[6]) ? ViewStates.Visible : ViewStates.Invisible;
			info4_delay_psens_iv.Visibility = (psens != -1 && psens != ((EEPROM[10] >> 2) & 3)) ? ViewStates.Visible : ViewStates.Invisible;
			info4_delay_dsens_iv.Visibility = (dsens != -1 && dsens != ((EEPROM[10] >> 4) & 3)) ? ViewStates.Visible : ViewStates.Invisible;
			info4_delay_dtime_iv.Visibility = (dtime != -1 && dtime != ((EEPROM[10] >> 6) & 3)) ? ViewStates.Visible : ViewStates.Invisible;
			info4_cal25_iv.Visibility = (cal_25 != -1 && cal_25 != EEPROM[7]) ? ViewStates.Visible : ViewStates.Invisible;
			info4_cal55_iv.Visibility = (cal_55 != -1 && cal_55 != EEPROM[8]) ? ViewStates.Visible : ViewStates.Invisible;
			info4_cal85_iv.Visibility = (cal_85 != -1 && cal_85 != EEPROM[9]) ? ViewStates.Visible : ViewStates.Invisible;
			info4_error_filter_iv.Visibility = (error != -1 && error != (EEPROM[11] & 3)) ? ViewStates.Visible : ViewStates.Invisible;
			info4_wdt_cal_iv.Visibility = (wdt != -1 && wdt != (EEPROM[12] & 31)) ? ViewStates.Visible : ViewStates.Invisible;
			info4_time_dif_iv.Visibility = (diff != -1 && diff != ((EEPROM[12] >> 5) & 7)) ? ViewStates.Visible : ViewStates.Invisible;
		}

		private void Update_TLong()
		{
			// A pending edit wins over the device value, both for the time byte and for the
			// two-bit dtime field.
			int temp = temp_time != -1 ? temp_time : EEPROM[6];
			int _dtime = dtime != -1 ? dtime : (EEPROM[10] >> 6) & 3;
			// The top three bits of the time value choose a multiplier of four times their value,
			// with 0 replaced by 1. The low five bits, plus dtime, plus 1, are then multiplied by
			// it.
			tlong = (temp >> 5) * 4;
			if (tlong == 0) tlong = 1;
			// Example: time 0x47 (71) with dtime 1 gives (71 >> 5) * 4 = 8, then (7 + 1 + 1) * 8 =
			// 72. Time 5 with dtime 0 gives a multiplier of 0, which becomes 1, then (5 + 0 + 1) *
			// 1 = 6.
			tlong = ((temp & 31) + _dtime + 1) * tlong;
			// Only on full hardware: the time title turns red when the low five bits of the time
			// value are below 8, and black otherwise.
			if(isFullHardware) if((temp&31)<8 && info4_time_temp_txt!=null)
				{
					info4_time_temp_txt.SetTextColor(Color.ParseColor(Enums.Colors.Red));
				}
				else
				{
					info4_time_temp_txt.SetTextColor(Color.ParseColor(Enums.Colors.Black));
				}
		}
	}
}
