/*
 * Runs a service screen as a fragment with four sections of rows. The sections show device status
 * flags, measured values with per-feature state icons taken from the status bytes (StID),
 * operating-mode switches, and numeric settings packed into bit fields of an EEPROM byte array.
 * New data arrives through UpdateStID and UpdateEEPROM, and each refreshes its sections;
 * UpdateStID also calls parent.UpdateEEPROM while no EEPROM is held. Tapping a setting value opens
 * a dialog through the parent. The answer comes back through GetRequestAnswear into static pending
 * fields, and GetNewEEPROM merges those values and the switch states into a copy of the EEPROM. A
 * pending value of -1 means no edit, and the save icons show only where a pending value or a
 * switch differs from the stored bits.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;

using Android.Support.V4.App;
using Android.Support.V4.Content;

using Java.Util.Concurrent;




namespace IXBENEX.Droid
{
	/// <summary>
	/// Hosted by Menu_service_fr, which is passed in as parent. Every save click and every value
	/// dialog is forwarded to that parent, and the parent is expected to call UpdateStID,
	/// UpdateEEPROM and GetRequestAnswear back on this instance.
	/// </summary>
	public class Service_ippa_0x07_0x08 : Android.Support.V4.App.Fragment
	{
		/// <summary>
		/// Static, so every instance shares it; each constructor call replaces it. It is used as
		/// the context for the header and divider TextViews and for GetConvertValue in UpdateInfo2.
		/// </summary>
		static MainActivity activity;
		/// <summary>
		/// Receives SaveEEPROM, StartDialog and UpdateEEPROM calls from the handlers and update
		/// methods below.
		/// </summary>
		Menu_service_fr parent;

		/// <summary>
		/// The inflated screen layout. UpdateEEPROM refuses new data while this is null or lacks
		/// window focus.
		/// </summary>
		View rootView;

		/// <summary>
		/// Plain wrapper created in OnCreateView around rootView; this wrapper, not rootView, is
		/// what the framework receives as the fragment's view.
		/// </summary>
		LinearLayout parentView;

		/// <summary>
		/// Containers whose orientation CheckRotate switches between horizontal (landscape) and
		/// vertical (portrait). They are looked up through the activity and may be null.
		/// </summary>
		LinearLayout LayOut_ll1, LayOut_ll2;

		/// <summary>
		/// Both stay null until the first UpdateStID / UpdateEEPROM. StID is read at indexes 1 to 5
		/// and EEPROM at indexes 1 to 5, each read guarded by a length check.
		/// </summary>
		byte[] StID, EEPROM;

		/// <summary>
		/// Copied from Menu_service_fr.full_hardware in the constructor, OnActivityCreated and
		/// UpdateLayout, then passed to ElementsEnable for every editable row.
		/// </summary>
		bool isFullHardware;

		//info1
		RelativeLayout
						infoView1_1,
						infoView1_2,
						infoView1_3;
		/// <summary>
		/// Container for section 1. Each section has one such container, found through the activity
		/// by its Create method and emptied and refilled on every rebuild.
		/// </summary>
		LinearLayout Lay1info_ll;
		/// <summary>
		/// Naming pattern for all rows: _txt is the row title, _info a secondary line (hidden until
		/// data explains it), _iv the icon, and in some rows _txt_ext a bold value field.
		/// </summary>
		TextView info1_alarm_txt, info1_alarm_info;
		ImageView info1_alarm_iv;
		TextView info1_pre_alarm_txt, info1_pre_alarm_info;
		ImageView info1_pre_alarm_iv;
		TextView info1_eeprom_txt, info1_eeprom_info;
		ImageView info1_eeprom_iv;

		//info2
		RelativeLayout
						infoView2_1,
						infoView2_2,
						infoView2_3,
						infoView2_4,
						infoView2_5,
						infoView2_6,
						infoView2_7,
						infoView2_8,
						infoView2_9,
						infoView2_10,
						infoView2_11,
						infoView2_12;

		/// <summary>
		/// Container for section 2, the read-only measured values and the state icons driven by
		/// StID.
		/// </summary>
		LinearLayout Lay2info_ll;
		
		/// <summary>
		/// The _txt_ext fields in section 2 only display values from StID; no click handler is
		/// attached to them.
		/// </summary>
		TextView info2_flash_txt, info2_flash_txt_ext, info2_flash_info;
		ImageView info2_flash_iv;
		
		TextView info2_ampl_txt, info2_ampl_txt_ext, info2_ampl_info;
		ImageView info2_ampl_iv;
		
		TextView info2_temp_txt, info2_temp_txt_ext, info2_temp_info;
		ImageView info2_temp_iv;
		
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

		//info3
		LinearLayout Lay3info_ll;
		/// <summary>
		/// Section 3 rows use the switch variant of the row layout; each Switch mirrors one bit of
		/// EEPROM byte 1.
		/// </summary>
		RelativeLayout
						infoView3_1,
						infoView3_2,
						infoView3_3,
						infoView3_4;

		/// <summary>
		/// The title, switch, info line and icon of the first mode row; the same four-part pattern
		/// repeats for the iso, rg and comp rows.
		/// </summary>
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

		TextView info3_comp_txt;
		Switch info3_comp_switch;
		TextView info3_comp_info;
		ImageView info3_comp_iv;

		//info4
		RelativeLayout
						infoView4_1,
						infoView4_2,
						infoView4_3,
						infoView4_4,
						infoView4_6,
						infoView4_12,
						infoView4_13,
						infoView4_14;
		
		/// <summary>
		/// Container for section 4, the editable EEPROM settings.
		/// </summary>
		LinearLayout Lay4info_ll;

		/// <summary>
		/// In section 4 the _txt_ext fields are clickable value boxes that open a dialog; their _iv
		/// icons appear only while an unsaved edit differs from the EEPROM.
		/// </summary>
		TextView info4_pre_alarm_step_txt, info4_pre_alarm_step_txt_ext, info4_pre_alarm_step_info;
		ImageView info4_pre_alarm_step_iv;

		/// <summary>
		/// The indicator row is the only section 4 row with a Switch; it mirrors bit 7 of EEPROM
		/// byte 4.
		/// </summary>
		TextView info4_pre_alarm_indicator_txt;
		Switch info4_pre_alarm_indicator_sw;
		TextView info4_pre_alarm_indicator_info;
		ImageView info4_pre_alarm_indicator_iv;

		TextView info4_time_alarm_txt, info4_time_alarm_txt_ext, info4_time_alarm_info;
		ImageView info4_time_alarm_iv;

		TextView info4_step_txt, info4_step_txt_ext, info4_step_info;
		ImageView info4_step_iv;

		TextView info4_max_freq_txt, info4_max_freq_txt_ext, info4_max_freq_info;
		ImageView info4_max_freq_iv;

		TextView info4_error_txt, info4_error_txt_ext, info4_error_info;
		ImageView info4_error_iv;

		TextView info4_max_txt, info4_max_txt_ext, info4_max_info;
		ImageView info4_max_iv;

		TextView info4_min_txt, info4_min_txt_ext, info4_min_info;
		ImageView info4_min_iv;



		

		//****************запрос****************
		private Enums.Dialog_request dialog_req;




		/// <summary>
		/// Pending dialog answers, one per editable setting, with -1 meaning no edit. They are
		/// static, so they are shared across instances and survive re-creation until ResetSaveData
		/// clears them.
		/// </summary>
		static int step_pre;
		static int time;
		static int step;
		static int freq;
		static int error;
		static int min;
		static int max;
		//****************запрос****************














		public Service_ippa_0x07_0x08(MainActivity _activity, Menu_service_fr _parent)
		{
			// Overwrites the shared static activity reference for all instances.
			activity = _activity;
			parent = _parent;

			// Read once here and again before each rebuild, so a change to the global flag takes
			// effect on the next layout pass.
			isFullHardware = Menu_service_fr.full_hardware;
		}
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// Keeps this fragment object across configuration changes, so StID, EEPROM and the
			// dialog state survive a rotation while the views are rebuilt.
			RetainInstance = true;//сохранится при повороте
		}
		/// <summary>
		/// Inflates every row once up front; the Create methods only configure these same objects
		/// and attach them, so references held in fields stay valid across rebuilds.
		/// </summary>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// attachToRoot is false throughout, so nothing is attached here; attachment happens
			// when the Create methods call AddView.
			rootView = inflater.Inflate(Resource.Layout.layout_service_0x07_0x08, container, false);
			infoView1_1 = inflater.Inflate(Resource.Layout.item_service_menu_v2, container, false) as RelativeLayout;
			infoView1_2 = inflater.Inflate(Resource.Layout.item_service_menu_v2, container, false) as RelativeLayout;
			infoView1_3 = inflater.Inflate(Resource.Layout.item_service_menu_v2, container, false) as RelativeLayout;


			infoView2_1 = inflater.Inflate(Resource.Layout.item_service_menu_v2, container, false) as RelativeLayout;
			infoView2_2 = inflater.Inflate(Resource.Layout.item_service_menu_v2, container, false) as RelativeLayout;
			infoView2_3 = inflater.Inflate(Resource.Layout.item_service_menu_v2, container, false) as RelativeLayout;
			infoView2_4 = inflater.Inflate(Resource.Layout.item_service_menu_v2, container, false) as RelativeLayout;
			infoView2_5 = inflater.Inflate(Resource.Layout.item_service_menu_v2, container, false) as RelativeLayout;
			infoView2_6 = inflater.Inflate(Resource.Layout.item_service_menu_v2, container, false) as RelativeLayout;
			infoView2_7 = inflater.Inflate(Resource.Layout.item_service_menu_v2, container, false) as RelativeLayout;
			infoView2_8 = inflater.Inflate(Resource.Layout.item_service_menu_v2, container, false) as RelativeLayout;
			infoView2_9 = inflater.Inflate(Resource.Layout.item_service_menu_v2, container, false) as RelativeLayout;
			infoView2_10 = inflater.Inflate(Resource.Layout.item_service_menu_v2, container, false) as RelativeLayout;
			infoView2_11 = inflater.Inflate(Resource.Layout.item_service_menu_v2, container, false) as RelativeLayout;
			infoView2_12 = inflater.Inflate(Resource.Layout.item_service_menu_v2, container, false) as RelativeLayout;



			// The _sw row layout adds a Switch with id info_switch, which the section 3 rows and
			// infoView4_2 look up.
			infoView3_1 = inflater.Inflate(Resource.Layout.item_service_menu_v2_sw, container, false) as RelativeLayout;
			infoView3_2 = inflater.Inflate(Resource.Layout.item_service_menu_v2_sw, container, false) as RelativeLayout;
			infoView3_3 = inflater.Inflate(Resource.Layout.item_service_menu_v2_sw, container, false) as RelativeLayout;
			infoView3_4 = inflater.Inflate(Resource.Layout.item_service_menu_v2_sw, container, false) as RelativeLayout;



			infoView4_1 = inflater.Inflate(Resource.Layout.item_service_menu_v2, container, false) as RelativeLayout;
			// Only the second row of section 4 uses the switch variant, for the pre-alarm
			// indicator bit.
			infoView4_2 = inflater.Inflate(Resource.Layout.item_service_menu_v2_sw, container, false) as RelativeLayout;
			infoView4_3 = inflater.Inflate(Resource.Layout.item_service_menu_v2, container, false) as RelativeLayout;
			infoView4_4 = inflater.Inflate(Resource.Layout.item_service_menu_v2, container, false) as RelativeLayout;
			infoView4_6 = inflater.Inflate(Resource.Layout.item_service_menu_v2, container, false) as RelativeLayout;
			infoView4_12 = inflater.Inflate(Resource.Layout.item_service_menu_v2, container, false) as RelativeLayout;
			infoView4_13 = inflater.Inflate(Resource.Layout.item_service_menu_v2, container, false) as RelativeLayout;
			infoView4_14 = inflater.Inflate(Resource.Layout.item_service_menu_v2, container, false) as RelativeLayout;

			// Wraps rootView in a fresh LinearLayout built on the hosting activity.
			parentView = new LinearLayout(Activity);
			parentView.AddView(rootView);
			return parentView;
		}
		/// <summary>
		/// Order matters. The first UpdateLayout fills the containers, ResetSaveData discards any
		/// pending edits held in the static fields, and CheckRotate then sets container orientation
		/// and rebuilds again.
		/// </summary>
		public override void OnActivityCreated(Bundle savedInstanceState)
		{
			base.OnActivityCreated(savedInstanceState);

			// The containers are found through the activity rather than rootView, which is why
			// building waits for this callback instead of running in OnCreateView.
			UpdateLayout();

			// Because the pending fields are static, skipping this would carry edits from an
			// earlier screen into this one.
			ResetSaveData();

			isFullHardware = Menu_service_fr.full_hardware;

			CheckRotate();
		}
		/// <summary>
		/// Runs on a configuration change such as a rotation and reapplies orientation plus a full
		/// rebuild.
		/// </summary>
		public override void OnConfigurationChanged(Configuration newConfig)
		{
			base.OnConfigurationChanged(newConfig);
			CheckRotate();
		}

		/// <summary>
		/// Chooses the orientation of the two outer containers from the display size, then rebuilds
		/// every section.
		/// </summary>
		void CheckRotate()
		{
			LayOut_ll1 = Activity.FindViewById<LinearLayout>(Resource.Id.info1_ll);
			LayOut_ll2 = Activity.FindViewById<LinearLayout>(Resource.Id.info2_ll);

			// Width strictly greater than height counts as landscape; a square display takes the
			// vertical branch.
			if (MainActivity.DisplayWidth > MainActivity.DisplayHeight)
			{
				if (LayOut_ll1 != null)
					LayOut_ll1.Orientation = Android.Widget.Orientation.Horizontal;
				if (LayOut_ll2 != null)
					LayOut_ll2.Orientation = Android.Widget.Orientation.Horizontal;

				// Both branches rebuild, so a rotation resets icons to their initial image until
				// the next UpdateStID / UpdateEEPROM.
				UpdateLayout();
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
		/// Rebuilds the four sections in order. Each Create method returns early on its own when
		/// its container is not found, so one missing container does not stop the others.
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
		/// Builds the status section: a header and three rows for alarm, pre-alarm and EEPROM
		/// state, separated by 2-pixel dividers. Their icons start at GetIconInfo(0) until
		/// UpdateInfo1 replaces them.
		/// </summary>
		void CreateInfo1()
		{
			// Returning here leaves Lay1info_ll null, and UpdateInfo1 then does nothing.
			Lay1info_ll = Activity.FindViewById<LinearLayout>(Resource.Id.Lay1info_ll);
			if (Lay1info_ll == null)
				return;
			else
			{
				// The rows from OnCreateView are children of this container after a previous
				// build; removing them first lets AddView accept them again, since Android rejects
				// a view that still has a parent.
				Lay1info_ll.RemoveAllViews();
				while (Lay1info_ll.ChildCount != 0) { }
			}

			// Header text with a margin of 5 on each side, 2 sp smaller than the row titles.
			TextView description = new TextView(activity);
			LinearLayout.LayoutParams paramsTxt = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
			paramsTxt.SetMargins(5, 5, 5, 5);
			description.LayoutParameters = paramsTxt;
			description.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorSafe)));
			description.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 2);
			description.Text = Enums.StringNames.service_info1;


			//настраиваем (И)
			info1_alarm_iv = (ImageView)infoView1_1.FindViewById(Resource.Id.info_iv);
			RelativeLayout.LayoutParams paramsIv = (RelativeLayout.LayoutParams)info1_alarm_iv.LayoutParameters;
			// The icon side is TextSize * 2.5 dip converted to pixels. For example, TextSize 16
			// gives 40 dip, which is 80 px on a display with density 2.
			paramsIv.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
			paramsIv.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
			info1_alarm_iv.LayoutParameters = paramsIv;

			info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));


			info1_alarm_txt = (TextView)infoView1_1.FindViewById(Resource.Id.info_txt_lay);
			info1_alarm_txt.Text = Enums.StringNames.Alarm_signal;
			info1_alarm_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);

			// The info line is 4 sp below TextSize and stays empty until UpdateInfo1 writes alarm
			// text into it.
			info1_alarm_info = (TextView)infoView1_1.FindViewById(Resource.Id.info_info);
			info1_alarm_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);


			// Divider: full width, 2 pixels tall, filled with colorSafe. The same params object is
			// reused for every divider in this section.
			LinearLayout.LayoutParams paramsTxt2 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
			paramsTxt.SetMargins(5, 5, 5, 5);
			TextView txtView2 = new TextView(activity) { LayoutParameters = paramsTxt2 };
			txtView2.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorSafe)));


			//настраиваем (пр. И)
			info1_pre_alarm_iv = (ImageView)infoView1_2.FindViewById(Resource.Id.info_iv);
			// All icons share the one paramsIv object taken from the first row, so resizing it
			// resizes every icon in the section.
			info1_pre_alarm_iv.LayoutParameters = paramsIv;

			info1_pre_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));


			info1_pre_alarm_txt = (TextView)infoView1_2.FindViewById(Resource.Id.info_txt_lay);
			info1_pre_alarm_txt.Text = Enums.StringNames.Pre_alarm;
			info1_pre_alarm_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);

			info1_pre_alarm_info = (TextView)infoView1_2.FindViewById(Resource.Id.info_info);
			info1_pre_alarm_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);





			TextView txtView3 = new TextView(activity);
			txtView3.LayoutParameters = paramsTxt2;
			txtView3.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorSafe)));


			//настраиваем ЕЕПРОМ
			info1_eeprom_iv = (ImageView)infoView1_3.FindViewById(Resource.Id.info_iv);
			info1_eeprom_iv.LayoutParameters = paramsIv;

			info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));



			info1_eeprom_txt = (TextView)infoView1_3.FindViewById(Resource.Id.info_txt_lay);
			info1_eeprom_txt.Text = Enums.StringNames.eeprom;
			info1_eeprom_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			// The EEPROM title is centred vertically while its info line is hidden. UpdateInfo1
			// removes the rule again when it shows the info line.
			RelativeLayout.LayoutParams paramsView3 = (RelativeLayout.LayoutParams)infoView1_3.FindViewById(Resource.Id.info_txt_lay).LayoutParameters;
			paramsView3.AddRule(LayoutRules.CenterVertical);
			info1_eeprom_txt.LayoutParameters = paramsView3;

			info1_eeprom_info = (TextView)infoView1_3.FindViewById(Resource.Id.info_info);
			info1_eeprom_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info1_eeprom_info.Visibility = ViewStates.Gone;



			Lay1info_ll.AddView(description);
			Lay1info_ll.AddView(infoView1_1);
			Lay1info_ll.AddView(txtView2);

			Lay1info_ll.AddView(infoView1_2);
			Lay1info_ll.AddView(txtView3);

			Lay1info_ll.AddView(infoView1_3);
		}
		/// <summary>
		/// Builds the measured-values section: three value rows from StID (count, amplitude,
		/// temperature) and nine rows whose icons UpdateSaveInfo switches between GetIconInfo(1)
		/// and (2) according to StID bits.
		/// </summary>
		void CreateInfo2()
		{
			Lay2info_ll = Activity.FindViewById<LinearLayout>(Resource.Id.Lay2info_ll);
			if (Lay2info_ll == null)
				return;
			else
			{
				Lay2info_ll.RemoveAllViews();
				while (Lay2info_ll.ChildCount != 0) { }
			}

			TextView description = new TextView(activity);
			LinearLayout.LayoutParams paramsTxt = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
			paramsTxt.SetMargins(5, 5, 5, 5);
			description.LayoutParameters = paramsTxt;
			description.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorSafe)));
			description.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 2);
			description.Text = Enums.StringNames.service_info2;


			//настраиваем ФЛЕШ
			info2_flash_iv = (ImageView)infoView2_1.FindViewById(Resource.Id.info_iv);
			RelativeLayout.LayoutParams paramsIv = (RelativeLayout.LayoutParams)info2_flash_iv.LayoutParameters;
			paramsIv.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
			paramsIv.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
			info2_flash_iv.LayoutParameters = paramsIv;
			info2_flash_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
			// The first three icons start invisible; of these, only the amplitude icon is later
			// made visible, by UpdateInfo2.
			info2_flash_iv.Visibility = ViewStates.Invisible;

			info2_flash_txt = (TextView)infoView2_1.FindViewById(Resource.Id.info_txt_lay);
			info2_flash_txt.Text = Enums.StringNames.Num_flash;
			info2_flash_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			RelativeLayout.LayoutParams paramsView2 = (RelativeLayout.LayoutParams)infoView2_1.FindViewById(Resource.Id.info_txt_lay).LayoutParameters;
			paramsView2.AddRule(LayoutRules.CenterVertical);
			info2_flash_txt.LayoutParameters = paramsView2;

			info2_flash_info = (TextView)infoView2_1.FindViewById(Resource.Id.info_info);
			info2_flash_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			// With the info line gone and the title centred vertically, each row shows the title
			// and the value on one line.
			info2_flash_info.Visibility = ViewStates.Gone;

			info2_flash_txt_ext = (TextView)infoView2_1.FindViewById(Resource.Id.info_txt_iv);
			info2_flash_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info2_flash_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
			// Uses the edit_text_null background and gets no click handler, unlike the section 4
			// value boxes, which use edit_text and open dialogs.
			info2_flash_txt_ext.SetBackgroundResource(Resource.Drawable.edit_text_null);




			LinearLayout.LayoutParams paramsTxt2 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
			paramsTxt.SetMargins(5, 5, 5, 5);
			TextView txtView2 = new TextView(activity);
			txtView2.LayoutParameters = paramsTxt2;
			txtView2.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorSafe)));


			//настраиваем АМПЛИТУДА
			info2_ampl_iv = (ImageView)infoView2_2.FindViewById(Resource.Id.info_iv);
			info2_ampl_iv.LayoutParameters = paramsIv;
			info2_ampl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
			info2_ampl_iv.Visibility = ViewStates.Invisible;



			info2_ampl_txt = (TextView)infoView2_2.FindViewById(Resource.Id.info_txt_lay);
			info2_ampl_txt.Text = Enums.StringNames.Ampl_signal;
			info2_ampl_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			RelativeLayout.LayoutParams paramsView5 = (RelativeLayout.LayoutParams)infoView2_2.FindViewById(Resource.Id.info_txt_lay).LayoutParameters;
			paramsView5.AddRule(LayoutRules.CenterVertical);
			info2_ampl_txt.LayoutParameters = paramsView5;


			info2_ampl_info = (TextView)infoView2_2.FindViewById(Resource.Id.info_info);
			info2_ampl_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info2_ampl_info.Visibility = ViewStates.Gone;

			info2_ampl_txt_ext = (TextView)infoView2_2.FindViewById(Resource.Id.info_txt_iv);
			info2_ampl_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info2_ampl_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
			info2_ampl_txt_ext.SetBackgroundResource(Resource.Drawable.edit_text_null);



			TextView txtView1 = new TextView(activity);
			txtView1.LayoutParameters = paramsTxt2;
			txtView1.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorSafe)));


			//настраиваем ТЕМПЕРАТУРА
			info2_temp_iv = (ImageView)infoView2_3.FindViewById(Resource.Id.info_iv);
			info2_temp_iv.LayoutParameters = paramsIv;
			info2_temp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
			info2_temp_iv.Visibility = ViewStates.Invisible;

			info2_temp_txt = (TextView)infoView2_3.FindViewById(Resource.Id.info_txt_lay);
			info2_temp_txt.Text = Enums.StringNames.Temperature_full;
			info2_temp_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			RelativeLayout.LayoutParams paramsView9 = (RelativeLayout.LayoutParams)infoView2_3.FindViewById(Resource.Id.info_txt_lay).LayoutParameters;
			paramsView9.AddRule(LayoutRules.CenterVertical);
			info2_temp_txt.LayoutParameters = paramsView9;

			info2_temp_info = (TextView)infoView2_3.FindViewById(Resource.Id.info_info);
			info2_temp_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info2_temp_info.Visibility = ViewStates.Gone;

			info2_temp_txt_ext = (TextView)infoView2_3.FindViewById(Resource.Id.info_txt_iv);
			info2_temp_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info2_temp_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
			info2_temp_txt_ext.SetBackgroundResource(Resource.Drawable.edit_text_null);



			TextView txtView13 = new TextView(activity);
			txtView13.LayoutParameters = paramsTxt2;
			txtView13.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorSafe)));


			//настраиваем ШАГ
			info2_step_iv = (ImageView)infoView2_4.FindViewById(Resource.Id.info_iv);
			info2_step_iv.LayoutParameters = paramsIv;
			// The save-red image is only an initial image; UpdateSaveInfo replaces it with a state
			// icon once both StID and EEPROM are present.
			info2_step_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info2_step_iv.Clickable = false;
			// Removing the handler before adding it keeps each rebuild from stacking another
			// subscription, so one tap calls SaveEEPROM once.
			info2_step_iv.Click -= SaveEEPROM_Click;
			info2_step_iv.Click += SaveEEPROM_Click;


			RelativeLayout.LayoutParams paramsView14 = (RelativeLayout.LayoutParams)infoView2_4.FindViewById(Resource.Id.info_txt_lay).LayoutParameters;
			paramsView14.AddRule(LayoutRules.CenterVertical);
			info2_step_txt = (TextView)infoView2_4.FindViewById(Resource.Id.info_txt_lay);
			info2_step_txt.Text = Enums.StringNames.Step;
			info2_step_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info2_step_txt.LayoutParameters = paramsView14;

			info2_step_info = (TextView)infoView2_4.FindViewById(Resource.Id.info_info);
			info2_step_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info2_step_info.Visibility = ViewStates.Gone;

			// Enables or disables the row according to isFullHardware; the same call follows every
			// editable or state row in sections 2, 3 and 4.
			Menu_service_fr.ElementsEnable(infoView2_4, isFullHardware);





			TextView txtView20 = new TextView(activity);
			txtView20.LayoutParameters = paramsTxt2;
			txtView20.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorSafe)));


			//настраиваем МIN
			info2_min_freq_iv = (ImageView)infoView2_5.FindViewById(Resource.Id.info_iv);
			info2_min_freq_iv.LayoutParameters = paramsIv;
			info2_min_freq_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info2_min_freq_iv.Clickable = false;
			info2_min_freq_iv.Click -= SaveEEPROM_Click;
			info2_min_freq_iv.Click += SaveEEPROM_Click;


			RelativeLayout.LayoutParams paramsView23 = (RelativeLayout.LayoutParams)infoView2_5.FindViewById(Resource.Id.info_txt_lay).LayoutParameters;
			paramsView23.AddRule(LayoutRules.CenterVertical);
			info2_min_freq_txt = (TextView)infoView2_5.FindViewById(Resource.Id.info_txt_lay);
			info2_min_freq_txt.Text = Enums.StringNames.Min_freq;
			info2_min_freq_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info2_min_freq_txt.LayoutParameters = paramsView23;

			info2_min_freq_info = (TextView)infoView2_5.FindViewById(Resource.Id.info_info);
			info2_min_freq_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info2_min_freq_info.Visibility = ViewStates.Gone;

			Menu_service_fr.ElementsEnable(infoView2_5, isFullHardware);





			TextView txtView29 = new TextView(activity);
			txtView29.LayoutParameters = paramsTxt2;
			txtView29.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorSafe)));


			//настраиваем МАХ
			info2_max_freq_iv = (ImageView)infoView2_6.FindViewById(Resource.Id.info_iv);
			info2_max_freq_iv.LayoutParameters = paramsIv;
			info2_max_freq_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info2_max_freq_iv.Clickable = false;
			info2_max_freq_iv.Click -= SaveEEPROM_Click;
			info2_max_freq_iv.Click += SaveEEPROM_Click;


			RelativeLayout.LayoutParams paramsView27 = (RelativeLayout.LayoutParams)infoView2_6.FindViewById(Resource.Id.info_txt_lay).LayoutParameters;
			paramsView27.AddRule(LayoutRules.CenterVertical);
			info2_max_freq_txt = (TextView)infoView2_6.FindViewById(Resource.Id.info_txt_lay);
			info2_max_freq_txt.Text = Enums.StringNames.Max_freq;
			info2_max_freq_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info2_max_freq_txt.LayoutParameters = paramsView27;

			info2_max_freq_info = (TextView)infoView2_6.FindViewById(Resource.Id.info_info);
			info2_max_freq_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info2_max_freq_info.Visibility = ViewStates.Gone;

			Menu_service_fr.ElementsEnable(infoView2_6, isFullHardware);





			TextView txtView30 = new TextView(activity);
			txtView30.LayoutParameters = paramsTxt2;
			txtView30.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorSafe)));


			//настраиваем OFFSET
			info2_offset_iv = (ImageView)infoView2_7.FindViewById(Resource.Id.info_iv);
			info2_offset_iv.LayoutParameters = paramsIv;
			info2_offset_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info2_offset_iv.Clickable = false;
			info2_offset_iv.Click -= SaveEEPROM_Click;
			info2_offset_iv.Click += SaveEEPROM_Click;


			RelativeLayout.LayoutParams paramsView32 = (RelativeLayout.LayoutParams)infoView2_7.FindViewById(Resource.Id.info_txt_lay).LayoutParameters;
			paramsView32.AddRule(LayoutRules.CenterVertical);
			info2_offset_txt = (TextView)infoView2_7.FindViewById(Resource.Id.info_txt_lay);
			info2_offset_txt.Text = Enums.StringNames.Offset_base_lvl;
			info2_offset_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info2_offset_txt.LayoutParameters = paramsView32;

			info2_offset_info = (TextView)infoView2_7.FindViewById(Resource.Id.info_info);
			info2_offset_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info2_offset_info.Visibility = ViewStates.Gone;

			Menu_service_fr.ElementsEnable(infoView2_7, isFullHardware);





			TextView txtView35 = new TextView(activity);
			txtView35.LayoutParameters = paramsTxt2;
			txtView35.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorSafe)));


			//настраиваем МЕАНДР КОПИРОВАНИЕ
			info2_meandr_copy_iv = (ImageView)infoView2_8.FindViewById(Resource.Id.info_iv);
			info2_meandr_copy_iv.LayoutParameters = paramsIv;
			info2_meandr_copy_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info2_meandr_copy_iv.Clickable = false;
			info2_meandr_copy_iv.Click -= SaveEEPROM_Click;
			info2_meandr_copy_iv.Click += SaveEEPROM_Click;


			RelativeLayout.LayoutParams paramsView36 = (RelativeLayout.LayoutParams)infoView2_8.FindViewById(Resource.Id.info_txt_lay).LayoutParameters;
			paramsView36.AddRule(LayoutRules.CenterVertical);
			info2_meandr_copy_txt = (TextView)infoView2_8.FindViewById(Resource.Id.info_txt_lay);
			info2_meandr_copy_txt.Text = Enums.StringNames.Meandr;
			info2_meandr_copy_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info2_meandr_copy_txt.LayoutParameters = paramsView36;

			info2_meandr_copy_info = (TextView)infoView2_8.FindViewById(Resource.Id.info_info);
			info2_meandr_copy_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info2_meandr_copy_info.Visibility = ViewStates.Gone;

			Menu_service_fr.ElementsEnable(infoView2_8, isFullHardware);



			TextView txtView40 = new TextView(activity);
			txtView40.LayoutParameters = paramsTxt2;
			txtView40.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorSafe)));


			//настраиваем ОТКЛОНЕНИЕ
			info2_deviation_iv = (ImageView)infoView2_9.FindViewById(Resource.Id.info_iv);
			info2_deviation_iv.LayoutParameters = paramsIv;
			info2_deviation_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info2_deviation_iv.Clickable = false;
			info2_deviation_iv.Click -= SaveEEPROM_Click;
			info2_deviation_iv.Click += SaveEEPROM_Click;


			RelativeLayout.LayoutParams paramsView41 = (RelativeLayout.LayoutParams)infoView2_9.FindViewById(Resource.Id.info_txt_lay).LayoutParameters;
			paramsView41.AddRule(LayoutRules.CenterVertical);
			info2_deviation_txt = (TextView)infoView2_9.FindViewById(Resource.Id.info_txt_lay);
			info2_deviation_txt.Text = Enums.StringNames.No_deviacion;
			info2_deviation_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info2_deviation_txt.LayoutParameters = paramsView41;

			info2_deviation_info = (TextView)infoView2_9.FindViewById(Resource.Id.info_info);
			info2_deviation_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info2_deviation_info.Visibility = ViewStates.Gone;

			Menu_service_fr.ElementsEnable(infoView2_9, isFullHardware);






			TextView txtView44 = new TextView(activity);
			txtView44.LayoutParameters = paramsTxt2;
			txtView44.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorSafe)));



			//настраиваем МОДУЛЯЦИЯ
			info2_modulation_iv = (ImageView)infoView2_10.FindViewById(Resource.Id.info_iv);
			info2_modulation_iv.LayoutParameters = paramsIv;
			info2_modulation_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info2_modulation_iv.Clickable = false;
			info2_modulation_iv.Click -= SaveEEPROM_Click;
			info2_modulation_iv.Click += SaveEEPROM_Click;


			RelativeLayout.LayoutParams paramsView45 = (RelativeLayout.LayoutParams)infoView2_10.FindViewById(Resource.Id.info_txt_lay).LayoutParameters;
			paramsView45.AddRule(LayoutRules.CenterVertical);
			info2_modulation_txt = (TextView)infoView2_10.FindViewById(Resource.Id.info_txt_lay);
			// The title is built from Enums.StringNames.Modulation with the literal suffix " 2x"
			// appended.
			info2_modulation_txt.Text = Enums.StringNames.Modulation + " 2x";
			info2_modulation_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info2_modulation_txt.LayoutParameters = paramsView45;

			info2_modulation_info = (TextView)infoView2_10.FindViewById(Resource.Id.info_info);
			info2_modulation_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info2_modulation_info.Visibility = ViewStates.Gone;

			Menu_service_fr.ElementsEnable(infoView2_10, isFullHardware);





			TextView txtView49 = new TextView(activity);
			txtView49.LayoutParameters = paramsTxt2;
			txtView49.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorSafe)));


			//настраиваем СРЕД. ОТКЛОНЕНИЕ
			info2_mean_dev_iv = (ImageView)infoView2_11.FindViewById(Resource.Id.info_iv);
			info2_mean_dev_iv.LayoutParameters = paramsIv;
			info2_mean_dev_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info2_mean_dev_iv.Clickable = false;
			info2_mean_dev_iv.Click -= SaveEEPROM_Click;
			info2_mean_dev_iv.Click += SaveEEPROM_Click;


			RelativeLayout.LayoutParams paramsView50 = (RelativeLayout.LayoutParams)infoView2_11.FindViewById(Resource.Id.info_txt_lay).LayoutParameters;
			paramsView50.AddRule(LayoutRules.CenterVertical);
			info2_mean_dev_txt = (TextView)infoView2_11.FindViewById(Resource.Id.info_txt_lay);
			info2_mean_dev_txt.Text = Enums.StringNames.Meandr_no_deviacion;
			info2_mean_dev_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info2_mean_dev_txt.LayoutParameters = paramsView50;

			info2_mean_dev_info = (TextView)infoView2_11.FindViewById(Resource.Id.info_info);
			info2_mean_dev_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info2_mean_dev_info.Visibility = ViewStates.Gone;

			Menu_service_fr.ElementsEnable(infoView2_11, isFullHardware);





			TextView txtView56 = new TextView(activity);
			txtView56.LayoutParameters = paramsTxt2;
			txtView56.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorSafe)));


			//настраиваем Ошибку
			info2_error_iv = (ImageView)infoView2_12.FindViewById(Resource.Id.info_iv);
			info2_error_iv.LayoutParameters = paramsIv;
			info2_error_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info2_error_iv.Clickable = false;
			info2_error_iv.Click -= SaveEEPROM_Click;
			info2_error_iv.Click += SaveEEPROM_Click;


			RelativeLayout.LayoutParams paramsView57 = (RelativeLayout.LayoutParams)infoView2_12.FindViewById(Resource.Id.info_txt_lay).LayoutParameters;
			paramsView57.AddRule(LayoutRules.CenterVertical);
			info2_error_txt = (TextView)infoView2_12.FindViewById(Resource.Id.info_txt_lay);
			info2_error_txt.Text = Enums.StringNames.Error;
			info2_error_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info2_error_txt.LayoutParameters = paramsView57;

			info2_error_info = (TextView)infoView2_12.FindViewById(Resource.Id.info_info);
			info2_error_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info2_error_info.Visibility = ViewStates.Gone;

			// The icon of this row is driven by bit 6 of StID[1], not by StID[3] like the other
			// state rows.
			Menu_service_fr.ElementsEnable(infoView2_12, isFullHardware);




			// Order of children: header, then each row followed by its divider, with no divider
			// after the last row.
			Lay2info_ll.AddView(description);



			Lay2info_ll.AddView(infoView2_1);
			Lay2info_ll.AddView(txtView2);
			
			Lay2info_ll.AddView(infoView2_2);
			Lay2info_ll.AddView(txtView1);
			
			Lay2info_ll.AddView(infoView2_3);
			Lay2info_ll.AddView(txtView13);
			
			Lay2info_ll.AddView(infoView2_4);
			Lay2info_ll.AddView(txtView20);

			Lay2info_ll.AddView(infoView2_5);
			Lay2info_ll.AddView(txtView29);

			Lay2info_ll.AddView(infoView2_6);
			Lay2info_ll.AddView(txtView30);
			
			Lay2info_ll.AddView(infoView2_7);
			Lay2info_ll.AddView(txtView35);
			
			Lay2info_ll.AddView(infoView2_8);
			Lay2info_ll.AddView(txtView40);
			
			Lay2info_ll.AddView(infoView2_9);
			Lay2info_ll.AddView(txtView44);
			
			Lay2info_ll.AddView(infoView2_10);
			Lay2info_ll.AddView(txtView49);

			Lay2info_ll.AddView(infoView2_11);
			Lay2info_ll.AddView(txtView56);

			Lay2info_ll.AddView(infoView2_12);
		}
		/// <summary>
		/// Builds the mode section: four switch rows mirroring bits 2 to 5 of EEPROM byte 1. Each
		/// has a save icon that UpdateSaveInfo shows when the switch and the stored bit differ.
		/// </summary>
		void CreateInfo3()
		{
			Lay3info_ll = Activity.FindViewById<LinearLayout>(Resource.Id.Lay3info_ll);
			if (Lay3info_ll == null)
				return;
			else
			{
				Lay3info_ll.RemoveAllViews();
				while (Lay3info_ll.ChildCount != 0) { }
			}

			TextView description = new TextView(activity);
			LinearLayout.LayoutParams paramsTxt = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
			paramsTxt.SetMargins(5, 5, 5, 5);
			description.LayoutParameters = paramsTxt;
			description.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorSafe)));
			description.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 2);
			description.Text = Enums.StringNames.Mode_work;

			LinearLayout.LayoutParams paramsTxt2 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
			paramsTxt.SetMargins(5, 5, 5, 5);

			//настраиваем ФЛЕШ
			info3_flash_iv = (ImageView)infoView3_1.FindViewById(Resource.Id.info_iv);
			RelativeLayout.LayoutParams paramsIv = (RelativeLayout.LayoutParams)info3_flash_iv.LayoutParameters;
			paramsIv.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
			paramsIv.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
			info3_flash_iv.LayoutParameters = paramsIv;
			info3_flash_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			// Starts invisible; it becomes visible only when UpdateSaveInfo finds the switch out
			// of step with the EEPROM bit.
			info3_flash_iv.Visibility = ViewStates.Invisible;
			info3_flash_iv.Clickable = false;
			info3_flash_iv.Click -= SaveEEPROM_Click;
			info3_flash_iv.Click += SaveEEPROM_Click;

			RelativeLayout.LayoutParams paramsView2 = (RelativeLayout.LayoutParams)infoView3_1.FindViewById(Resource.Id.info_txt_lay).LayoutParameters;
			paramsView2.AddRule(LayoutRules.CenterVertical);
			info3_flash_txt = (TextView)infoView3_1.FindViewById(Resource.Id.info_txt_lay);
			info3_flash_txt.Text = Enums.StringNames.Flash_in_d;
			info3_flash_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info3_flash_txt.LayoutParameters = paramsView2;

			info3_flash_info = (TextView)infoView3_1.FindViewById(Resource.Id.info_info);
			info3_flash_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info3_flash_info.Visibility = ViewStates.Gone;

			// No change listener is attached to the switch. Toggling it changes nothing until
			// UpdateSaveInfo runs, and GetNewEEPROM reads its Checked state directly.
			info3_flash_switch = (Switch)infoView3_1.FindViewById(Resource.Id.info_switch);
			info3_flash_switch.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info3_flash_switch.SetTypeface(null, TypefaceStyle.Bold);

			Menu_service_fr.ElementsEnable(infoView3_1, isFullHardware);


			TextView txtView5 = new TextView(activity);
			txtView5.LayoutParameters = paramsTxt2;
			txtView5.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorSafe)));


			//настраиваем изоляцию
			info3_iso_iv = (ImageView)infoView3_2.FindViewById(Resource.Id.info_iv);
			info3_iso_iv.LayoutParameters = paramsIv;
			info3_iso_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info3_iso_iv.Visibility = ViewStates.Invisible;
			info3_iso_iv.Clickable = false;
			info3_iso_iv.Click -= SaveEEPROM_Click;
			info3_iso_iv.Click += SaveEEPROM_Click;

			RelativeLayout.LayoutParams paramsView7 = (RelativeLayout.LayoutParams)infoView3_2.FindViewById(Resource.Id.info_txt_lay).LayoutParameters;
			paramsView7.AddRule(LayoutRules.CenterVertical);
			info3_iso_txt = (TextView)infoView3_2.FindViewById(Resource.Id.info_txt_lay);
			info3_iso_txt.Text = Enums.StringNames.iso0a;
			info3_iso_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info3_iso_txt.LayoutParameters = paramsView7;

			info3_iso_info = (TextView)infoView3_2.FindViewById(Resource.Id.info_info);
			info3_iso_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info3_iso_info.Visibility = ViewStates.Gone;

			info3_iso_switch = (Switch)infoView3_2.FindViewById(Resource.Id.info_switch);
			info3_iso_switch.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info3_iso_switch.SetTypeface(null, TypefaceStyle.Bold);

			Menu_service_fr.ElementsEnable(infoView3_2, isFullHardware);





			TextView txtView9 = new TextView(activity);
			txtView9.LayoutParameters = paramsTxt2;
			txtView9.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorSafe)));


			//настраиваем работа без индикации
			info3_rg_iv = (ImageView)infoView3_3.FindViewById(Resource.Id.info_iv);
			info3_rg_iv.LayoutParameters = paramsIv;
			info3_rg_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info3_rg_iv.Visibility = ViewStates.Invisible;
			info3_rg_iv.Clickable = false;
			info3_rg_iv.Click -= SaveEEPROM_Click;
			info3_rg_iv.Click += SaveEEPROM_Click;

			RelativeLayout.LayoutParams paramsView10 = (RelativeLayout.LayoutParams)infoView3_3.FindViewById(Resource.Id.info_txt_lay).LayoutParameters;
			paramsView10.AddRule(LayoutRules.CenterVertical);
			info3_rg_txt = (TextView)infoView3_3.FindViewById(Resource.Id.info_txt_lay);
			info3_rg_txt.Text = Enums.StringNames.rg_led;
			info3_rg_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info3_rg_txt.LayoutParameters = paramsView10;

			info3_rg_info = (TextView)infoView3_3.FindViewById(Resource.Id.info_info);
			info3_rg_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info3_rg_info.Visibility = ViewStates.Gone;

			info3_rg_switch = (Switch)infoView3_3.FindViewById(Resource.Id.info_switch);
			info3_rg_switch.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info3_rg_switch.SetTypeface(null, TypefaceStyle.Bold);

			Menu_service_fr.ElementsEnable(infoView3_3, isFullHardware);





			TextView txtView12 = new TextView(activity);
			txtView12.LayoutParameters = paramsTxt2;
			txtView12.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorSafe)));


			//настраиваем зараженность каб.
			info3_comp_iv = (ImageView)infoView3_4.FindViewById(Resource.Id.info_iv);
			info3_comp_iv.LayoutParameters = paramsIv;
			info3_comp_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info3_comp_iv.Visibility = ViewStates.Invisible;
			info3_comp_iv.Clickable = false;
			// This row uses SaveIconClickable_Click, which forwards only when the tapped view
			// reports Clickable; the other rows use SaveEEPROM_Click, which always forwards.
			info3_comp_iv.Click -= SaveIconClickable_Click;
			info3_comp_iv.Click += SaveIconClickable_Click;

			info3_comp_txt = (TextView)infoView3_4.FindViewById(Resource.Id.info_txt_lay);
			info3_comp_txt.Text = Enums.StringNames.comp_infect;
			info3_comp_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			RelativeLayout.LayoutParams paramsView12 = (RelativeLayout.LayoutParams)infoView3_4.FindViewById(Resource.Id.info_txt_lay).LayoutParameters;
			paramsView12.AddRule(LayoutRules.CenterVertical);
			info3_comp_txt.LayoutParameters = paramsView12;

			info3_comp_info = (TextView)infoView3_4.FindViewById(Resource.Id.info_info);
			info3_comp_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info3_comp_info.Visibility = ViewStates.Gone;

			info3_comp_switch = (Switch)infoView3_4.FindViewById(Resource.Id.info_switch);
			info3_comp_switch.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info3_comp_switch.SetTypeface(null, TypefaceStyle.Bold);

			Menu_service_fr.ElementsEnable(infoView3_4, isFullHardware);


			Lay3info_ll.AddView(description);



			Lay3info_ll.AddView(infoView3_1);
			Lay3info_ll.AddView(txtView5);

			Lay3info_ll.AddView(infoView3_2);
			Lay3info_ll.AddView(txtView9);

			Lay3info_ll.AddView(infoView3_3);
			Lay3info_ll.AddView(txtView12);

			Lay3info_ll.AddView(infoView3_4);

		}



		/// <summary>
		/// Builds the settings section. Seven value boxes each open a range dialog through their
		/// own click handler, and one switch holds the pre-alarm indicator bit.
		/// </summary>
		void CreateInfo4()
		{
			Lay4info_ll = Activity.FindViewById<LinearLayout>(Resource.Id.Lay4info_ll);
			if (Lay4info_ll == null)
				return;
			else
			{
				Lay4info_ll.RemoveAllViews();
				// Same detach-before-reattach rule as in section 1.
				while (Lay4info_ll.ChildCount != 0) { }
			}



			TextView description = new TextView(activity);
			LinearLayout.LayoutParams paramsTxt = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
			paramsTxt.SetMargins(5, 5, 5, 5);
			description.LayoutParameters = paramsTxt;
			description.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorSafe)));
			description.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 2);
			description.Text = Enums.StringNames.service_info4;

			LinearLayout.LayoutParams paramsTxt2 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
			paramsTxt.SetMargins(5, 5, 5, 5);

			//настраиваем шаг предупредительного срабатывания
			info4_pre_alarm_step_iv = (ImageView)infoView4_1.FindViewById(Resource.Id.info_iv);
			RelativeLayout.LayoutParams paramsIv = (RelativeLayout.LayoutParams)info4_pre_alarm_step_iv.LayoutParameters;
			paramsIv.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
			paramsIv.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
			info4_pre_alarm_step_iv.LayoutParameters = paramsIv;
			info4_pre_alarm_step_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_pre_alarm_step_iv.Visibility = ViewStates.Invisible;
			info4_pre_alarm_step_iv.Clickable = false;
			info4_pre_alarm_step_iv.Click -= SaveEEPROM_Click;
			info4_pre_alarm_step_iv.Click += SaveEEPROM_Click;

			RelativeLayout.LayoutParams paramsView2 = (RelativeLayout.LayoutParams)infoView4_1.FindViewById(Resource.Id.info_txt_lay).LayoutParameters;
			paramsView2.AddRule(LayoutRules.CenterVertical);
			info4_pre_alarm_step_txt = (TextView)infoView4_1.FindViewById(Resource.Id.info_txt_lay);
			info4_pre_alarm_step_txt.Text = Enums.StringNames.Step_pre_alarm;
			info4_pre_alarm_step_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_pre_alarm_step_txt.LayoutParameters = paramsView2;

			info4_pre_alarm_step_info = (TextView)infoView4_1.FindViewById(Resource.Id.info_info);
			info4_pre_alarm_step_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_pre_alarm_step_info.Visibility = ViewStates.Gone;

			info4_pre_alarm_step_txt_ext = (TextView)infoView4_1.FindViewById(Resource.Id.info_txt_iv);
			info4_pre_alarm_step_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_pre_alarm_step_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
			// The edit_text background marks this box as tappable. Its handler sends a request
			// that opens a dialog for the low seven bits of EEPROM byte 4.
			info4_pre_alarm_step_txt_ext.SetBackgroundResource(Resource.Drawable.edit_text);
			info4_pre_alarm_step_txt_ext.Click -= PreAlarm_Click;
			info4_pre_alarm_step_txt_ext.Click += PreAlarm_Click;

			Menu_service_fr.ElementsEnable(infoView4_1, isFullHardware);





			TextView txtView5 = new TextView(activity);
			txtView5.LayoutParameters = paramsTxt2;
			txtView5.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorSafe)));


			//настраиваем индикация предупредительного срабатывания
			info4_pre_alarm_indicator_iv = (ImageView)infoView4_2.FindViewById(Resource.Id.info_iv);
			info4_pre_alarm_indicator_iv.LayoutParameters = paramsIv;
			info4_pre_alarm_indicator_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_pre_alarm_indicator_iv.Visibility = ViewStates.Invisible;
			info4_pre_alarm_indicator_iv.Clickable = false;
			info4_pre_alarm_indicator_iv.Click -= SaveEEPROM_Click;
			info4_pre_alarm_indicator_iv.Click += SaveEEPROM_Click;

			RelativeLayout.LayoutParams paramsView7 = (RelativeLayout.LayoutParams)infoView4_2.FindViewById(Resource.Id.info_txt_lay).LayoutParameters;
			paramsView7.AddRule(LayoutRules.CenterVertical);
			info4_pre_alarm_indicator_txt = (TextView)infoView4_2.FindViewById(Resource.Id.info_txt_lay);
			info4_pre_alarm_indicator_txt.Text = Enums.StringNames.indicator_pre_alarm;
			info4_pre_alarm_indicator_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_pre_alarm_indicator_txt.LayoutParameters = paramsView7;

			info4_pre_alarm_indicator_info = (TextView)infoView4_2.FindViewById(Resource.Id.info_info);
			info4_pre_alarm_indicator_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_pre_alarm_indicator_info.Visibility = ViewStates.Gone;

			info4_pre_alarm_indicator_sw = (Switch)infoView4_2.FindViewById(Resource.Id.info_switch);
			info4_pre_alarm_indicator_sw.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_pre_alarm_indicator_sw.SetTypeface(null, TypefaceStyle.Bold);

			// Gates the row on isFullHardware, as in sections 2 and 3.
			Menu_service_fr.ElementsEnable(infoView4_2, isFullHardware);





			TextView txtView9 = new TextView(activity);
			txtView9.LayoutParameters = paramsTxt2;
			txtView9.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorSafe)));


			//настраиваем время срабатывания
			info4_time_alarm_iv = (ImageView)infoView4_3.FindViewById(Resource.Id.info_iv);
			info4_time_alarm_iv.LayoutParameters = paramsIv;
			info4_time_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_time_alarm_iv.Visibility = ViewStates.Invisible;
			info4_time_alarm_iv.Clickable = false;
			info4_time_alarm_iv.Click -= SaveEEPROM_Click;
			info4_time_alarm_iv.Click += SaveEEPROM_Click;

			RelativeLayout.LayoutParams paramsView10 = (RelativeLayout.LayoutParams)infoView4_3.FindViewById(Resource.Id.info_txt_lay).LayoutParameters;
			paramsView10.AddRule(LayoutRules.CenterVertical);
			info4_time_alarm_txt = (TextView)infoView4_3.FindViewById(Resource.Id.info_txt_lay);
			info4_time_alarm_txt.Text = Enums.StringNames.Time_to_alarm;
			info4_time_alarm_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_time_alarm_txt.LayoutParameters = paramsView10;

			info4_time_alarm_info = (TextView)infoView4_3.FindViewById(Resource.Id.info_info);
			info4_time_alarm_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_time_alarm_info.Visibility = ViewStates.Gone;

			info4_time_alarm_txt_ext = (TextView)infoView4_3.FindViewById(Resource.Id.info_txt_iv);
			info4_time_alarm_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_time_alarm_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
			info4_time_alarm_txt_ext.SetBackgroundResource(Resource.Drawable.edit_text);
			info4_time_alarm_txt_ext.Click -= TimeAlarm_Click;
			// Opens the dialog for the low six bits of EEPROM byte 5.
			info4_time_alarm_txt_ext.Click += TimeAlarm_Click;

			Menu_service_fr.ElementsEnable(infoView4_3, isFullHardware);



			TextView txtView14 = new TextView(activity);
			txtView14.LayoutParameters = paramsTxt2;
			txtView14.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorSafe)));


			//настраиваем ставка
			info4_step_iv = (ImageView)infoView4_4.FindViewById(Resource.Id.info_iv);
			info4_step_iv.LayoutParameters = paramsIv;
			info4_step_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_step_iv.Visibility = ViewStates.Invisible;
			info4_step_iv.Clickable = false;
			info4_step_iv.Click -= SaveEEPROM_Click;
			info4_step_iv.Click += SaveEEPROM_Click;

			RelativeLayout.LayoutParams paramsView11 = (RelativeLayout.LayoutParams)infoView4_4.FindViewById(Resource.Id.info_txt_lay).LayoutParameters;
			paramsView11.AddRule(LayoutRules.CenterVertical);
			info4_step_txt = (TextView)infoView4_4.FindViewById(Resource.Id.info_txt_lay);
			info4_step_txt.Text = Enums.StringNames.Step;
			info4_step_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_step_txt.LayoutParameters = paramsView11;

			info4_step_info = (TextView)infoView4_4.FindViewById(Resource.Id.info_info);
			info4_step_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_step_info.Visibility = ViewStates.Gone;

			info4_step_txt_ext = (TextView)infoView4_4.FindViewById(Resource.Id.info_txt_iv);
			info4_step_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_step_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
			info4_step_txt_ext.SetBackgroundResource(Resource.Drawable.edit_text);
			info4_step_txt_ext.Click -= Step_Click;
			// Opens the dialog for the top two bits of EEPROM byte 5.
			info4_step_txt_ext.Click += Step_Click;

			Menu_service_fr.ElementsEnable(infoView4_4, isFullHardware);





			TextView txtView20 = new TextView(activity);
			txtView20.LayoutParameters = paramsTxt2;
			txtView20.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorSafe)));


			//настраиваем Мах Частота контроля
			info4_max_freq_iv = (ImageView)infoView4_6.FindViewById(Resource.Id.info_iv);
			info4_max_freq_iv.LayoutParameters = paramsIv;
			info4_max_freq_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_max_freq_iv.Visibility = ViewStates.Invisible;
			info4_max_freq_iv.Clickable = false;
			info4_max_freq_iv.Click -= SaveEEPROM_Click;
			info4_max_freq_iv.Click += SaveEEPROM_Click;

			RelativeLayout.LayoutParams paramsView21 = (RelativeLayout.LayoutParams)infoView4_6.FindViewById(Resource.Id.info_txt_lay).LayoutParameters;
			paramsView21.AddRule(LayoutRules.CenterVertical);
			info4_max_freq_txt = (TextView)infoView4_6.FindViewById(Resource.Id.info_txt_lay);
			info4_max_freq_txt.Text = Enums.StringNames.Max_freq;
			info4_max_freq_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_max_freq_txt.LayoutParameters = paramsView21;

			info4_max_freq_info = (TextView)infoView4_6.FindViewById(Resource.Id.info_info);
			info4_max_freq_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_max_freq_info.Visibility = ViewStates.Gone;

			info4_max_freq_txt_ext = (TextView)infoView4_6.FindViewById(Resource.Id.info_txt_iv);
			info4_max_freq_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_max_freq_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
			info4_max_freq_txt_ext.SetBackgroundResource(Resource.Drawable.edit_text);
			info4_max_freq_txt_ext.Click -= MaxFreq_Click;
			// Opens the dialog for the low six bits of EEPROM byte 3.
			info4_max_freq_txt_ext.Click += MaxFreq_Click;

			Menu_service_fr.ElementsEnable(infoView4_6, isFullHardware);





			TextView txtView28 = new TextView(activity);
			txtView28.LayoutParameters = paramsTxt2;
			txtView28.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorSafe)));


			//настраиваем Горизонт
			info4_error_iv = (ImageView)infoView4_12.FindViewById(Resource.Id.info_iv);
			info4_error_iv.LayoutParameters = paramsIv;
			info4_error_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_error_iv.Visibility = ViewStates.Invisible;
			info4_error_iv.Clickable = false;
			info4_error_iv.Click -= SaveEEPROM_Click;
			info4_error_iv.Click += SaveEEPROM_Click;

			RelativeLayout.LayoutParams paramsView29 = (RelativeLayout.LayoutParams)infoView4_12.FindViewById(Resource.Id.info_txt_lay).LayoutParameters;
			paramsView29.AddRule(LayoutRules.CenterVertical);
			info4_error_txt = (TextView)infoView4_12.FindViewById(Resource.Id.info_txt_lay);
			info4_error_txt.Text = Enums.StringNames.Error;
			info4_error_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_error_txt.LayoutParameters = paramsView29;

			info4_error_info = (TextView)infoView4_12.FindViewById(Resource.Id.info_info);
			info4_error_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_error_info.Visibility = ViewStates.Gone;

			info4_error_txt_ext = (TextView)infoView4_12.FindViewById(Resource.Id.info_txt_iv);
			info4_error_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_error_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
			info4_error_txt_ext.SetBackgroundResource(Resource.Drawable.edit_text);
			info4_error_txt_ext.Click -= Error_Click;
			// Opens the dialog for the top two bits of EEPROM byte 3. Its value is displayed
			// together with that value times 16 (see UpdateInfo4).
			info4_error_txt_ext.Click += Error_Click;

			Menu_service_fr.ElementsEnable(infoView4_12, isFullHardware);






			TextView txtView33 = new TextView(activity);
			txtView33.LayoutParameters = paramsTxt2;
			txtView33.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorSafe)));


			//настраиваем Максимальная
			info4_max_iv = (ImageView)infoView4_13.FindViewById(Resource.Id.info_iv);
			info4_max_iv.LayoutParameters = paramsIv;
			info4_max_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_max_iv.Visibility = ViewStates.Invisible;
			info4_max_iv.Clickable = false;
			info4_max_iv.Click -= SaveEEPROM_Click;
			info4_max_iv.Click += SaveEEPROM_Click;

			RelativeLayout.LayoutParams paramsView34 = (RelativeLayout.LayoutParams)infoView4_13.FindViewById(Resource.Id.info_txt_lay).LayoutParameters;
			paramsView34.AddRule(LayoutRules.CenterVertical);
			info4_max_txt = (TextView)infoView4_13.FindViewById(Resource.Id.info_txt_lay);
			info4_max_txt.Text = Enums.StringNames.Powered + " " + Enums.StringNames.max;
			info4_max_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_max_txt.LayoutParameters = paramsView34;

			info4_max_info = (TextView)infoView4_13.FindViewById(Resource.Id.info_info);
			info4_max_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_max_info.Visibility = ViewStates.Gone;

			info4_max_txt_ext = (TextView)infoView4_13.FindViewById(Resource.Id.info_txt_iv);
			info4_max_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_max_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
			info4_max_txt_ext.SetBackgroundResource(Resource.Drawable.edit_text);
			info4_max_txt_ext.Click -= Max_Click;
			// Opens the dialog for the low nibble of EEPROM byte 2.
			info4_max_txt_ext.Click += Max_Click;

			Menu_service_fr.ElementsEnable(infoView4_13, isFullHardware);





			TextView txtView35 = new TextView(activity);
			txtView35.LayoutParameters = paramsTxt2;
			txtView35.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorSafe)));


			//настраиваем Минимальная
			info4_min_iv = (ImageView)infoView4_14.FindViewById(Resource.Id.info_iv);
			info4_min_iv.LayoutParameters = paramsIv;
			info4_min_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_min_iv.Visibility = ViewStates.Invisible;
			info4_min_iv.Clickable = false;
			info4_min_iv.Click -= SaveEEPROM_Click;
			info4_min_iv.Click += SaveEEPROM_Click;

			RelativeLayout.LayoutParams paramsView36 = (RelativeLayout.LayoutParams)infoView4_14.FindViewById(Resource.Id.info_txt_lay).LayoutParameters;
			paramsView36.AddRule(LayoutRules.CenterVertical);
			info4_min_txt = (TextView)infoView4_14.FindViewById(Resource.Id.info_txt_lay);
			info4_min_txt.Text = Enums.StringNames.Powered + " " + Enums.StringNames.min;
			info4_min_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_min_txt.LayoutParameters = paramsView36;

			info4_min_info = (TextView)infoView4_14.FindViewById(Resource.Id.info_info);
			info4_min_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_min_info.Visibility = ViewStates.Gone;

			info4_min_txt_ext = (TextView)infoView4_14.FindViewById(Resource.Id.info_txt_iv);
			info4_min_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_min_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
			info4_min_txt_ext.SetBackgroundResource(Resource.Drawable.edit_text);
			info4_min_txt_ext.Click -= Min_Click;
			// Opens the dialog for the high nibble of EEPROM byte 2.
			info4_min_txt_ext.Click += Min_Click;

			Menu_service_fr.ElementsEnable(infoView4_14, isFullHardware);

			// Same header, row and divider order as the other sections, eight rows in total.
			Lay4info_ll.AddView(description);



			Lay4info_ll.AddView(infoView4_1);
			Lay4info_ll.AddView(txtView5);

			Lay4info_ll.AddView(infoView4_2);
			Lay4info_ll.AddView(txtView9);

			Lay4info_ll.AddView(infoView4_3);
			Lay4info_ll.AddView(txtView14);

			Lay4info_ll.AddView(infoView4_4);
			Lay4info_ll.AddView(txtView20);

			Lay4info_ll.AddView(infoView4_6);
			Lay4info_ll.AddView(txtView28);

			Lay4info_ll.AddView(infoView4_12);
			Lay4info_ll.AddView(txtView33);

			Lay4info_ll.AddView(infoView4_13);
			Lay4info_ll.AddView(txtView35);

			Lay4info_ll.AddView(infoView4_14);

		}




		/// <summary>
		/// Marks every pending setting as unedited. With -1 the display and GetNewEEPROM fall back
		/// to the stored EEPROM bits.
		/// </summary>
		void ResetSaveData()
		{
			step_pre = -1;
			time = -1;
			step = -1;
			freq = -1;
			error = -1;
			min = -1;
			max = -1;
		}

		/// <summary>
		/// Forwards any save-icon tap to the parent, which owns the actual write; the parent is
		/// expected to call GetNewEEPROM.
		/// </summary>
		void SaveEEPROM_Click(object sender, EventArgs e)
		{
			parent.SaveEEPROM();
		}

		/// <summary>
		/// Forwards only if the tapped view currently reports Clickable.
		/// </summary>
		void SaveIconClickable_Click(object sender, EventArgs e)
		{
			if (((View)sender).Clickable)
				parent.SaveEEPROM();
		}

		/// <summary>
		/// Each one-line handler records which setting is being edited by passing its request kind
		/// to SendRequest.
		/// </summary>
		void PreAlarm_Click(object sender, EventArgs e) { SendRequest(Enums.Dialog_request.IPPA_PREALARM); }

		void TimeAlarm_Click(object sender, EventArgs e) { SendRequest(Enums.Dialog_request.IPPA_TIME); }

		void Step_Click(object sender, EventArgs e) { SendRequest(Enums.Dialog_request.IPPA_STEP); }

		void MaxFreq_Click(object sender, EventArgs e) { SendRequest(Enums.Dialog_request.IPPA_FREQ); }

		void Error_Click(object sender, EventArgs e) { SendRequest(Enums.Dialog_request.IPPA_ERROR); }

		void Max_Click(object sender, EventArgs e) { SendRequest(Enums.Dialog_request.IPPA_MAX); }

		void Min_Click(object sender, EventArgs e) { SendRequest(Enums.Dialog_request.IPPA_MIN); }



		//****************запрос****************
		void SendRequest(Enums.Dialog_request request)
		{
			// Every case reads up to EEPROM[5], so with no EEPROM or fewer than six bytes the tap
			// is ignored.
			if (EEPROM == null || EEPROM.Length < 6)
				return;

			// Remembered so that GetRequestAnswear knows which pending field the dialog answer
			// belongs to.
			dialog_req = request;

			switch (dialog_req)
			{
				case Enums.Dialog_request.IPPA_PREALARM:
					// Passes the title, 0 and 127, the stored value from the low seven bits of
					// byte 4, and the pending edit (-1 if none). For example, EEPROM[4] = 133
					// gives 133 & 127 = 5.
					parent.StartDialog(Enums.StringNames.Pre_alarm, 0, 127, null, EEPROM[4] & 127, step_pre, Enums.Convert_Type.NULL);
					break;

				case Enums.Dialog_request.IPPA_TIME:
					// For byte 5 = 197 the low six bits give 197 & 63 = 5 here, and the top two
					// bits give (197 >> 6) & 3 = 3 for the step request below.
					parent.StartDialog(Enums.StringNames.Time_to_alarm, 0, 63, null, EEPROM[5] & 63, time, Enums.Convert_Type.NULL);
					break;

				case Enums.Dialog_request.IPPA_STEP:
					parent.StartDialog(Enums.StringNames.Step, 0, 3, null, (EEPROM[5] >> 6) & 3, step, Enums.Convert_Type.NULL);
					break;

				case Enums.Dialog_request.IPPA_FREQ:
					parent.StartDialog(Enums.StringNames.Max_freq, 0, 63, null, EEPROM[3] & 63, freq, Enums.Convert_Type.NULL);
					break;

				case Enums.Dialog_request.IPPA_ERROR:
					parent.StartDialog(Enums.StringNames.Error, 0, 3, null, (EEPROM[3] >> 6) & 3, error, Enums.Convert_Type.NULL);
					break;

				case Enums.Dialog_request.IPPA_MIN:
					// For byte 2 = 58 the high nibble gives (58 >> 4) & 15 = 3 for min, and the
					// low nibble gives 58 & 15 = 10 for the max request below.
					parent.StartDialog(Enums.StringNames.min, 0, 15, null, (EEPROM[2] >> 4) & 15, min, Enums.Convert_Type.NULL);
					break;

				case Enums.Dialog_request.IPPA_MAX:
					parent.StartDialog(Enums.StringNames.max, 0, 15, null, EEPROM[2] & 15, max, Enums.Convert_Type.NULL);
					break;
			}
		}
		/// <summary>
		/// Called with the dialog result. It stores the value in the pending field matching the
		/// last request, clears the request and refreshes the section 4 value texts. If no request
		/// is open, the value is dropped.
		/// </summary>
		public void GetRequestAnswear(int data)
		{
			switch (dialog_req)
			{
				case Enums.Dialog_request.IPPA_PREALARM:
					step_pre = data;
					break;

				case Enums.Dialog_request.IPPA_TIME:
					time = data;
					break;

				case Enums.Dialog_request.IPPA_STEP:
					step = data;
					break;

				case Enums.Dialog_request.IPPA_FREQ:
					freq = data;
					break;

				case Enums.Dialog_request.IPPA_ERROR:
					error = data;
					break;

				case Enums.Dialog_request.IPPA_MIN:
					min = data;
					break;

				case Enums.Dialog_request.IPPA_MAX:
					max = data;
					break;
			}

			// Reset to NULL after the answer, so UpdateStID skips UpdateDialog until a new value
			// box is tapped.
			dialog_req = Enums.Dialog_request.NULL;

			// Only the value texts change here. The save icons of section 4 are recomputed by
			// UpdateSaveInfo, which runs on the next UpdateStID.
			UpdateInfo4();
		}

		//****************запрос****************













		#region отработка
		public void UpdateDialog() 
		{
		}
		#endregion

		#region

		/// <summary>
		/// Builds the bytes to save. It clones the EEPROM and writes switch states and pending
		/// values into their bit fields, keeping the stored bits wherever a pending value is -1. It
		/// returns null while no EEPROM is held, reads indexes 1 to 5, and uses the switch fields
		/// set up by CreateInfo3 and CreateInfo4.
		/// </summary>
		internal byte[] GetNewEEPROM()
		{
			if (EEPROM == null)
				return null;
			// Working on a clone leaves the held EEPROM unchanged, so the save icons keep
			// comparing against the last data received from the device.
			byte[] new_eeprom = (byte[])EEPROM.Clone();

			// Byte 1, bits 2 to 5, take the four mode switches in the same order UpdateInfo3 reads
			// them.
			Enums.Bit_Operations.SetBit(ref new_eeprom[1], 2, info3_flash_switch.Checked);
			Enums.Bit_Operations.SetBit(ref new_eeprom[1], 3, info3_iso_switch.Checked);
			Enums.Bit_Operations.SetBit(ref new_eeprom[1], 4, info3_rg_switch.Checked);
			Enums.Bit_Operations.SetBit(ref new_eeprom[1], 5, info3_comp_switch.Checked);
			// With max = -1 and EEPROM[2] = 58, the value passed is 58 & 15 = 10; with max = 7,
			// the value passed is 7. Both go to the 4-bit field at position 0.
			Enums.Bit_Operations.SetBitVal_OR(ref new_eeprom[2], (byte)(max != -1 ? max : new_eeprom[2] & 15), 4, 0);
			Enums.Bit_Operations.SetBitVal_OR(ref new_eeprom[2], (byte)(min != -1 ? min : (new_eeprom[2] >> 4) & 15), 4, 4);
			Enums.Bit_Operations.SetBitVal_OR(ref new_eeprom[3], (byte)(freq != -1 ? freq : new_eeprom[3] & 63), 6, 0);
			Enums.Bit_Operations.SetBitVal_OR(ref new_eeprom[3], (byte)(error != -1 ? error : (new_eeprom[3] >> 6) & 3), 2, 6);
			Enums.Bit_Operations.SetBitVal_OR(ref new_eeprom[4], (byte)(step_pre != -1 ? step_pre : new_eeprom[4] & 127), 7, 0);
			// Bit 7 of byte 4 comes from the indicator switch; the pre-alarm step occupies bits 0
			// to 6 of the same byte.
			Enums.Bit_Operations.SetBit(ref new_eeprom[4], 7, info4_pre_alarm_indicator_sw.Checked);
			Enums.Bit_Operations.SetBitVal_OR(ref new_eeprom[5], (byte)(time != -1 ? time : new_eeprom[5] & 63), 6, 0);
			Enums.Bit_Operations.SetBitVal_OR(ref new_eeprom[5], (byte)(step != -1 ? step : (new_eeprom[5] >> 6) & 3), 2, 6);

			return new_eeprom;
		}
		
		/// <summary>
		/// Takes a new status block and refreshes the sections that depend on it. It calls the
		/// dialog hook only while a request is open and refreshes the save icons, which also need
		/// the EEPROM. While no EEPROM is held yet, it asks the parent for one.
		/// </summary>
		public void UpdateStID(byte[] _id)
		{
			StID = _id;

			UpdateInfo1();
			UpdateInfo2();

			if (dialog_req != Enums.Dialog_request.NULL)
				UpdateDialog();

			// Returns early while EEPROM is still null, so the state icons of section 2 first
			// appear after UpdateEEPROM succeeds and another UpdateStID arrives.
			UpdateSaveInfo();

			// Repeats on every status update until an EEPROM has been accepted.
			if (EEPROM == null)
				parent.UpdateEEPROM();
		}
		/// <summary>
		/// Returns 1 and discards the data when the fragment view is absent or its window lacks
		/// focus; otherwise it stores the bytes, refreshes sections 3 and 4 and returns 0.
		/// </summary>
		public int UpdateEEPROM(byte[] _eeprom)
		{
			if (rootView == null ||
				!rootView.HasWindowFocus ||
				!Lay3info_ll.HasWindowFocus)
				return 1;

			// Stored by reference, not copied; GetNewEEPROM clones before changing anything.
			EEPROM = _eeprom;

			UpdateInfo3();
			UpdateInfo4();

			return 0;
		}

		/// <summary>
		/// Shows alarm and pre-alarm state from bits 0 and 5 of StID[1], and EEPROM health from
		/// bits 2 and 3 of the device error value. Nothing changes while StID has fewer than two
		/// bytes.
		/// </summary>
		public void UpdateInfo1()
		{
			if (Lay1info_ll == null || StID == null)
				return;

			// This local error shadows the static pending error field inside this method only.
			int error = Menu_service_fr.GetDeviceError();

			int eepromExtError1 = Menu_service_fr.GetDeviceExtError(false);
			int eepromExtError2 = Menu_service_fr.GetDeviceExtError(true);


			if (StID.Length > 1)
			{
				// A clear bit selects GetIconInfo(1) with Alarm_not_confirmed, and a set bit
				// selects GetIconInfo(2) with Alarm_confirmed; bit 5 drives the pre-alarm row in
				// the same way.
				if (((StID[1] >> 0) & 1) == 0)
				{
					info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
					info1_alarm_info.Text = Enums.StringNames.Alarm_not_confirmed;
				}
				else
				{
					info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
					info1_alarm_info.Text = Enums.StringNames.Alarm_confirmed;
				}

				if (((StID[1] >> 5) & 1) == 0)
				{
					info1_pre_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
					info1_pre_alarm_info.Text = Enums.StringNames.Alarm_not_confirmed;
				}
				else
				{
					info1_pre_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
					info1_pre_alarm_info.Text = Enums.StringNames.Alarm_confirmed;
				}




				// For error = 12 both bits are set and the text names both EEPROMs; error = 4
				// names only the first and error = 8 only the second. With error = 0 the row shows
				// Norma.
				if (((error >> 2) & 1) == 1 ||
					((error >> 3) & 1) == 1)
				{
					info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));

					info1_eeprom_info.Text = "";



					if (((error >> 2) & 1) == 1 &&
						((error >> 3) & 1) == 1)
					{
						info1_eeprom_info.Text = Enums.StringNames.eeprom1 + ", 2: " + Enums.StringNames.Mistake;
					}

					else if (((error >> 2) & 1) == 1)
					{
						info1_eeprom_info.Text = Enums.StringNames.eeprom1 + ": " + Enums.StringNames.Mistake;
					}
					else if (((error >> 3) & 1) == 1)
					{
						info1_eeprom_info.Text = Enums.StringNames.eeprom2 + ": " + Enums.StringNames.Mistake;
					}
				}

				else
				{
					info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
					info1_eeprom_info.Text = Enums.StringNames.Norma;
				}


				// Shows the info line and drops the centring rule set in CreateInfo1, so the title
				// sits above the text.
				info1_eeprom_info.Visibility = ViewStates.Visible;
				RelativeLayout.LayoutParams paramsView3 = (RelativeLayout.LayoutParams)info1_eeprom_txt.LayoutParameters;
				paramsView3.AddRule(LayoutRules.CenterVertical, 0);
				info1_eeprom_txt.LayoutParameters = paramsView3;
			}
		}

		/// <summary>
		/// Fills the three value fields of section 2 from StID[2], StID[4] and StID[5]. It does
		/// nothing until StID has at least six bytes.
		/// </summary>
		public void UpdateInfo2()
		{
			if (Lay2info_ll == null || StID == null)
				return;

				if (StID.Length > 5)
				{
					info2_flash_txt_ext.Text = Convert.ToString(StID[2]);
					info2_ampl_txt_ext.TextFormatted = activity.GetConvertValue(StID[4], 0, false, true, Enums.Convert_Type.VOLT);
					info2_ampl_iv.Visibility = ViewStates.Visible;
					// The raw byte is scaled by 3.3 / 255 and checked against 2.0 to 2.2. Byte 160
					// gives about 2.07 and GetIconInfo(2); byte 150 gives about 1.94 and
					// GetIconInfo(1).
					if (((StID[4] * 3.3) / 255) >= 2.0 && ((StID[4] * 3.3) / 255) <= 2.2)
					{
						info2_ampl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
					}
					else
					{
						info2_ampl_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
					}

					// Temperature uses the same converter as amplitude, with the CELCIY conversion
					// type.
					info2_temp_txt_ext.TextFormatted = activity.GetConvertValue(StID[5], 0, false, true, Enums.Convert_Type.CELCIY);
				}
		}
		/// <summary>
		/// Writes the value boxes of section 4, showing the pending edit only when it is set and
		/// differs from the stored bits. The save icons are left alone.
		/// </summary>
		public void UpdateInfo4()
		{
			if (Lay4info_ll == null || EEPROM == null)
				return;

			// Each box shows the stored field unless the pending value is set and different. With
			// EEPROM[4] = 133 and step_pre = -1 the box shows 5; with step_pre = 9 it shows 9.
			if (EEPROM.Length > 5)
			{
				//шаг предупредительного
				info4_pre_alarm_step_txt_ext.Text = (step_pre == -1 || step_pre == ((EEPROM[4] & 127)) ? ((EEPROM[4] & 127)) : step_pre).ToString();

				//время срабатывания
				info4_time_alarm_txt_ext.Text = (time == -1 || time == ((EEPROM[5] & 63)) ? ((EEPROM[5] & 63)) : time).ToString();

				//ставка
				info4_step_txt_ext.Text = (step == -1 || step == ((EEPROM[5] >> 6) & 3) ? ((EEPROM[5] >> 6) & 3) : step).ToString();

				//частота контроля МАХ
				info4_max_freq_txt_ext.Text = (freq == -1 || freq == ((EEPROM[3] & 63)) ? ((EEPROM[3] & 63)) : freq).ToString();

				//горизонт
				int temp = error == -1 || error == ((EEPROM[3] >> 6) & 3) ? ((EEPROM[3] >> 6) & 3) : error;
				// This box shows the value with its product by 16 in brackets; a value of 2
				// appears as "2(32)".
				info4_error_txt_ext.Text = temp.ToString() + "(" + (temp * 16).ToString() + ")";

				//макс
				info4_max_txt_ext.Text = (max == -1 || max == ((EEPROM[2] & 15)) ? ((EEPROM[2] & 15)) : max).ToString();

				//мин
				info4_min_txt_ext.Text = (min == -1 || min == ((EEPROM[2] >> 4) & 15) ? ((EEPROM[2] >> 4) & 15) : min).ToString();
			}
		}

		/// <summary>
		/// Sets the four mode switches from bits 2 to 5 of EEPROM byte 1 and the indicator switch
		/// from bit 7 of byte 4, overwriting any unsaved toggles.
		/// </summary>
		public void UpdateInfo3()
		{
			if (Lay3info_ll == null || EEPROM == null)
				return;

			if (EEPROM.Length > 1)
			{
				//режим работы - фонит в дырку
				info3_flash_switch.Checked = ((EEPROM[1] >> 2) & 1) == 0 ? false : true; 

				//режим работы - изоляция
				info3_iso_switch.Checked = ((EEPROM[1] >> 3) & 1) == 0 ? false : true; 

				//режим работы - работа без индикации
				info3_rg_switch.Checked = ((EEPROM[1] >> 4) & 1) == 0 ? false : true; 

				//режим работы - фонит в каб
				info3_comp_switch.Checked = ((EEPROM[1] >> 5) & 1) == 0 ? false : true; 

				// Bit 7 of byte 4 is the same bit GetNewEEPROM writes back from this switch.
				info4_pre_alarm_indicator_sw.Checked = ((EEPROM[4] >> 7) & 1) == 1;
			}
		}


		/// <summary>
		/// Recomputes every save and state icon. It needs both data blocks and the section 2, 3 and
		/// 4 containers, and returns early otherwise.
		/// </summary>
		public void UpdateSaveInfo()
		{
			if (EEPROM == null || StID == null || Lay2info_ll == null || Lay3info_ll == null || Lay4info_ll == null)//уак или измерения не запрошены
				return;

			// Each state icon shows GetIconInfo(2) when its StID bit is set and GetIconInfo(1)
			// when clear. Bits 0 to 7 of StID[3] map to the rows as the inline labels show, and
			// bit 6 of StID[1] drives the last row.
			if (StID.Length > 3)
			{
				//шаг
				info2_step_iv.SetImageDrawable(((StID[3] >> 2) & 1) == 0 ? MainActivity.my_drawable.GetIconInfo(1) : MainActivity.my_drawable.GetIconInfo(2));

				//минимальная частота контроля
				info2_min_freq_iv.SetImageDrawable(((StID[3] >> 1) & 1) == 0 ? MainActivity.my_drawable.GetIconInfo(1) : MainActivity.my_drawable.GetIconInfo(2));

				//максимальная частота контроля
				info2_max_freq_iv.SetImageDrawable(((StID[3] >> 0) & 1) == 0 ? MainActivity.my_drawable.GetIconInfo(1) : MainActivity.my_drawable.GetIconInfo(2));

				//ослабление уровня 0
				info2_offset_iv.SetImageDrawable(((StID[3] >> 4) & 1) == 0 ? MainActivity.my_drawable.GetIconInfo(1) : MainActivity.my_drawable.GetIconInfo(2));

				//меандр копирование
				info2_meandr_copy_iv.SetImageDrawable(((StID[3] >> 5) & 1) == 0 ? MainActivity.my_drawable.GetIconInfo(1) : MainActivity.my_drawable.GetIconInfo(2));

				//разница отклонение
				info2_deviation_iv.SetImageDrawable(((StID[3] >> 6) & 1) == 0 ? MainActivity.my_drawable.GetIconInfo(1) : MainActivity.my_drawable.GetIconInfo(2));

				//индикация модуляции
				info2_modulation_iv.SetImageDrawable(((StID[3] >> 7) & 1) == 0 ? MainActivity.my_drawable.GetIconInfo(1) : MainActivity.my_drawable.GetIconInfo(2));

				//степень среднего отклонения
				info2_mean_dev_iv.SetImageDrawable(((StID[3] >> 3) & 1) == 0 ? MainActivity.my_drawable.GetIconInfo(1) : MainActivity.my_drawable.GetIconInfo(2));

				//разница ошибка
				info2_error_iv.SetImageDrawable(((StID[1] >> 6) & 1) == 0 ? MainActivity.my_drawable.GetIconInfo(1) : MainActivity.my_drawable.GetIconInfo(2));
			}

			// For each setting the icon is visible only when a pending value exists and differs
			// from the stored field, and the box text follows the same rule as UpdateInfo4. For
			// the indicator, the icon shows when the switch and bit 7 of byte 4 disagree.
			if (EEPROM.Length > 5)
			{
				//шаг предупредительного
				info4_pre_alarm_step_iv.Visibility = (step_pre != -1 && step_pre != ((EEPROM[4] & 127)) ? ViewStates.Visible : ViewStates.Invisible);
				info4_pre_alarm_step_txt_ext.Text = (step_pre == -1 || step_pre == ((EEPROM[4] & 127)) ? ((EEPROM[4] & 127)) : step_pre).ToString();

				//индикация предупредительного
				info4_pre_alarm_indicator_iv.Visibility = (info4_pre_alarm_indicator_sw.Checked ? 1 : 0) == ((EEPROM[4] >> 7) & 1) ? ViewStates.Invisible : ViewStates.Visible;

				//время срабатывания
				info4_time_alarm_iv.Visibility = (time != -1 && time != ((EEPROM[5] & 63)) ? ViewStates.Visible : ViewStates.Invisible);
				info4_time_alarm_txt_ext.Text = (time == -1 || time == ((EEPROM[5] & 63)) ? ((EEPROM[5] & 63)) : time).ToString();

				//ставка
				info4_step_txt_ext.Text = (step == -1 || step == ((EEPROM[5] >> 6) & 3) ? ((EEPROM[5] >> 6) & 3) : step).ToString();
				info4_step_iv.Visibility = (step != -1 && step != ((EEPROM[5] >> 6) & 3) ? ViewStates.Visible : ViewStates.Invisible);

				//частота контроля МАХ
				info4_max_freq_txt_ext.Text = (freq == -1 || freq == ((EEPROM[3] & 63)) ? ((EEPROM[3] & 63)) : freq).ToString();
				info4_max_freq_iv.Visibility = (freq != -1 && freq != ((EEPROM[3] & 63)) ? ViewStates.Visible : ViewStates.Invisible);

				//горизонт
				info4_error_iv.Visibility = ViewStates.Visible;
				int temp = error == -1 || error == ((EEPROM[3] >> 6) & 3) ? ((EEPROM[3] >> 6) & 3) : error;
				info4_error_txt_ext.Text = temp.ToString() + "(" + (temp * 16).ToString() + ")";
				// This last assignment decides the icon. For example, error = 1 with stored bits 3
				// makes it visible, and error = -1 hides it.
				info4_error_iv.Visibility = (error != -1 && error != ((EEPROM[3] >> 6) & 3) ? ViewStates.Visible : ViewStates.Invisible);

				//макс
				info4_max_iv.Visibility = (max != -1 && max != ((EEPROM[2] & 15)) ? ViewStates.Visible : ViewStates.Invisible);
				info4_max_txt_ext.Text = (max == -1 || max == ((EEPROM[2] & 15)) ? ((EEPROM[2] & 15)) : max).ToString();

				//мин
				info4_min_iv.Visibility = (min != -1 && min != ((EEPROM[2] >> 4) & 15) ? ViewStates.Visible : ViewStates.Invisible);
				info4_min_txt_ext.Text = (min == -1 || min == ((EEPROM[2] >> 4) & 15) ? ((EEPROM[2] >> 4) & 15) : min).ToString();
			}

			// The icon of each mode row shows when its switch disagrees with the matching bit of
			// byte 1. A checked switch with EEPROM[1] = 0 gives 1 versus 0, so the icon is
			// visible.
			if (EEPROM.Length > 1)
			{
				//режим работы - фонит в дырку
				info3_flash_iv.Visibility = (info3_flash_switch.Checked ? 1 : 0) == ((EEPROM[1] >> 2) & 1) ? ViewStates.Invisible : ViewStates.Visible;

				//режим работы - изоляция
				info3_iso_iv.Visibility = (info3_iso_switch.Checked ? 1 : 0) == ((EEPROM[1] >> 3) & 1) ? ViewStates.Invisible : ViewStates.Visible;

				//режим работы - работа без индикации
				info3_rg_iv.Visibility = (info3_rg_switch.Checked ? 1 : 0) == ((EEPROM[1] >> 4) & 1) ? ViewStates.Invisible : ViewStates.Visible;

				//режим работы - фонит в каб
				info3_comp_iv.Visibility = (info3_comp_switch.Checked ? 1 : 0) == ((EEPROM[1] >> 5) & 1) ? ViewStates.Invisible : ViewStates.Visible;
			}
		}
		
		#endregion
	}
}
