/*
 * Builds a four-panel Android service screen for one device type and keeps it in step with two
 * byte arrays that the parent menu fragment pushes in: a status array (StID) and a configuration
 * array (EEPROM). The layout rows are inflated once, then rebuilt into their containers on every
 * activity creation and rotation, so the same row objects and their switch states survive each
 * rebuild. Value edits go through the parent's dialogs: a click records which value is being asked
 * for, and the parent's answer comes back through GetRequestAnswear and is held in static pending
 * fields. GetNewEEPROM merges the pending values and the switch states into a copy of EEPROM, and
 * red save icons mark each row whose shown value differs from the stored byte.
 */
using System;

using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.Content;
using Android.Media;

using Android.Text;
using Android.Text.Method;

using Android.Support.V4.Widget;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Support.Design.Widget;

using Java.Lang;
using Java.Util;

namespace IXBENEX.Droid
{
	/// <summary>
	/// Fragment for the service screen: panel 1 shows alarm and memory state, panel 2 shows live
	/// readings from StID, panel 3 holds configuration switches mapped to bits of EEPROM bytes 4
	/// and 5, and panel 4 shows editable values from EEPROM bytes 1 to 3 plus the derived device
	/// type and body type.
	/// </summary>
	public class Service_iptmda_0x08_0x09 : Android.Support.V4.App.Fragment
	{

		/// <summary>
		/// Static, so every instance of this fragment shares the activity given to the most recent
		/// constructor call; it is used as the context for new TextViews and for GetConvertValue
		/// formatting.
		/// </summary>
		private static MainActivity activity;
		/// <summary>
		/// Owner menu fragment; it opens the edit dialogs, performs the save, supplies EEPROM on
		/// request and calls back into the public Update methods here.
		/// </summary>
		private Menu_service_fr parent;

		/// <summary>
		/// Inflated screen layout; UpdateEEPROM treats a null value or a lost window focus as "not
		/// ready" and refuses the data.
		/// </summary>
		private View rootView;
		private LinearLayout parentView;
		private LinearLayout LayOut_ll1;
		private LinearLayout LayOut_ll2;

		/// <summary>
		/// Latest status bytes from the parent; UpdateInfo2 reads indices 2, 3, 4, 6 and 7 and
		/// needs more than 7 bytes, and UpdateInfo1 reads bit 0x01 of index 1.
		/// </summary>
		byte[] StID;
		/// <summary>
		/// Configuration bytes; null until UpdateEEPROM accepts an array, and while it is null
		/// UpdateStID asks the parent for it again on every status update.
		/// </summary>
		byte[] EEPROM;


		/// <summary>
		/// Copied from the parent's static full_hardware flag and handed to ElementsEnable for each
		/// panel 3 and panel 4 row; it is copied again in UpdateLayout so a rebuild uses the
		/// current value.
		/// </summary>
		bool isFullHardware=false;

		private RelativeLayout infoView1_1;
		private RelativeLayout infoView1_2;
		private LinearLayout  Lay1info_ll;

		private TextView info1_alarm_txt;
		private TextView info1_alarm_info;
		private ImageView info1_alarm_iv;

		private TextView info1_eeprom_txt;
		private TextView info1_eeprom_info;
		private ImageView info1_eeprom_iv;

		private RelativeLayout infoView2_1;
		private RelativeLayout infoView2_2;
		private RelativeLayout infoView2_3;
		private RelativeLayout infoView2_4;
		private RelativeLayout infoView2_5;
		private LinearLayout  Lay2info_ll;


		private TextView info2_temp_s_txt;
		private TextView info2_temp_s_info;
		private TextView info2_temp_s_txt_ext;
		private ImageView info2_temp_s_iv;

		private TextView info2_temp_r_txt;
		private TextView info2_temp_r_info;
		private TextView info2_temp_r_txt_ext;
		private ImageView info2_temp_r_iv;

		private TextView info2_temp_i_txt;
		private TextView info2_temp_i_txt_ext;
		private ImageView info2_temp_i_iv;

		private TextView info2_correct_txt;
		private TextView info2_correct_info;
		private TextView info2_correct_txt_ext;
		private ImageView info2_correct_iv;

		private TextView info2_step_avg_txt;
		private TextView info2_step_avg_info;
		private TextView info2_step_avg_txt_ext;
		private ImageView info2_step_avg_iv;

		private LinearLayout  Lay3info_ll;

		private RelativeLayout infoView3_1;
		private RelativeLayout infoView3_2;
		private RelativeLayout infoView3_3;
		private RelativeLayout infoView3_4;
		private RelativeLayout infoView3_5;
		private RelativeLayout infoView3_6;
		private RelativeLayout infoView3_7;


		private TextView info3_r_ch_txt;
		private Switch info3_r_ch_switch;
		private ImageView info3_r_ch_iv;
		private TextView info3_r_ch_info;

		private TextView info3_correct_txt;
		private Switch info3_correct_switch;
		private ImageView info3_correct_iv;
		private TextView info3_correct_info;

		private TextView info3_flash_txt;
		private Switch info3_flash_switch;
		private ImageView info3_flash_iv;
		private TextView info3_flash_info;

		private TextView info3_iso_txt;
		private Switch info3_iso_switch;
		private ImageView info3_iso_iv;
		private TextView info3_iso_info;

		private TextView info3_timeout_txt;
		private Switch info3_timeout_switch;
		private ImageView info3_timeout_iv;
		private TextView info3_timeout_info;

		private TextView info3_rg_txt;
		private Switch info3_rg_switch;
		private ImageView info3_rg_iv;
		private TextView info3_rg_info;

		private TextView info3_01_txt;
		private Switch info3_01_switch;
		private ImageView info3_01_iv;
		private TextView info3_01_info;

		private LinearLayout  Lay4info_ll;

		private RelativeLayout infoView4_1;
		private RelativeLayout infoView4_2;
		private RelativeLayout infoView4_3;
		private RelativeLayout infoView4_4;
		private RelativeLayout infoView4_5;

		private TextView info4_temp_s_txt;
		private TextView info4_temp_s_txt_ext;
		private ImageView info4_temp_s_iv;
		private TextView info4_temp_s_info;

		private TextView info4_temp_r_txt;
		private TextView info4_temp_r_txt_ext;
		private ImageView info4_temp_r_iv;
		private TextView info4_temp_r_info;

		private TextView info4_time_txt;
		private TextView info4_time_txt_ext;
		private ImageView info4_time_iv;
		private TextView info4_time_info;

		private TextView info4_type_txt;
		private TextView info4_type_txt_ext;
		private ImageView info4_type_iv;
		private TextView info4_type_info;

		private TextView info4_type_body_txt;
		private TextView info4_type_body_txt_ext;
		private ImageView info4_type_body_iv;
		private TextView info4_type_body_info;

		/// <summary>
		/// Records which dialog is open so GetRequestAnswear knows which pending field the answer
		/// belongs to; it is set back to NULL once an answer arrives.
		/// </summary>
		Enums.Dialog_request dialog_req;

		/// <summary>
		/// Pending edits as display values, with -1 meaning no edit. temp_s and temp_r are stored
		/// in EEPROM as value plus 55, and time is stored as is. They are static, so they are
		/// shared by all instances and outlive a single view.
		/// </summary>
		static int temp_s;
		static int temp_r;
		static int time;
		static int type;


		//
		public Service_iptmda_0x08_0x09( MainActivity _activity,Menu_service_fr _parent)
		{
			// The activity is stored before any view exists because the CreateInfo methods build
			// TextViews against it.
			activity=_activity;
			parent=_parent;
			// Read here and again at activity creation and on each layout rebuild, so later
			// changes to the parent's flag are picked up.
			isFullHardware =Menu_service_fr.full_hardware;
		}

		//
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			// RetainInstance keeps this fragment object across configuration changes, so EEPROM,
			// StID and the inflated rows survive a rotation; OnConfigurationChanged then rebuilds
			// the panels.
			RetainInstance = true;
		}

		//
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{			
			// Inflated with attachToRoot false; the screen is added to the wrapper below, and each
			// row is attached later by the CreateInfo methods.
			rootView = inflater.Inflate (Resource.Layout.Service_iptmda_0x08_0x09_layout, container, false);

			// Each row is inflated once here and reused on every rebuild. Reusing the same objects
			// keeps the switch states and click handlers across rotations, which is why the
			// CreateInfo methods detach and reattach these rows rather than inflating new ones.
			infoView1_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_layout, container, false);
			infoView1_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_layout, container, false);

			infoView2_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_layout, container, false);
			infoView2_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_layout, container, false);
			infoView2_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_layout, container, false);
			infoView2_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_layout, container, false);
			infoView2_5 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_layout, container, false);

			// Panel 3 rows use the switch variant of the row layout, which provides the
			// info_switch_id view read in CreateInfo3.
			infoView3_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_layout_sw, container, false);
			infoView3_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_layout_sw, container, false);
			infoView3_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_layout_sw, container, false);
			infoView3_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_layout_sw, container, false);
			infoView3_5 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_layout_sw, container, false);
			infoView3_6 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_layout_sw, container, false);
			infoView3_7 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_layout_sw, container, false);

			infoView4_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_layout, container, false);
			infoView4_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_layout, container, false);
			infoView4_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_layout, container, false);
			infoView4_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_layout, container, false);
			infoView4_5 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_layout, container, false);


			// The screen is wrapped in a plain LinearLayout, and the wrapper is returned as the
			// fragment's view.
			parentView = new LinearLayout (Activity);
			parentView.AddView (rootView);
			return parentView;
		}


		//
		public override void OnActivityCreated(Bundle savedInstanceState)
		{
			base.OnActivityCreated(savedInstanceState);

			// Panel containers are looked up through Activity.FindViewById, which only finds them
			// once this fragment's view is part of the activity's hierarchy, so the first build
			// happens here rather than in OnCreateView.
			UpdateLayout();
			// Drops any pending edits left in the static fields, so a new screen starts with
			// stored values only; this runs after the panels are built, because UpdateLayout does
			// not read these fields.
			ResetSaveData();

			isFullHardware=Menu_service_fr.full_hardware;

			// Sets the orientation of the two panel groups for the current screen shape, and this
			// rebuilds the panels a second time.
			CheckRotate();
		}

		//
		public override void OnConfigurationChanged (Android.Content.Res.Configuration newConfig)
		{
			base.OnConfigurationChanged (newConfig);

			// A rotation does not recreate this retained fragment, so this call re-runs the
			// orientation and panel rebuild by hand.
			CheckRotate();
		}

		//
		private void CheckRotate()
		{
			// Either group may be missing from the inflated layout, so each lookup is checked for
			// null before use.
			LayOut_ll1 = (LinearLayout) Activity.FindViewById(Resource.Id.Info_id1_ll);
			LayOut_ll2 = (LinearLayout) Activity.FindViewById(Resource.Id.Info_id2_ll);

			// Landscape is width strictly greater than height; a square display such as 800 by 800
			// takes the vertical branch.
			if (MainActivity.DisplayWidth > MainActivity.DisplayHeight) {
				if (LayOut_ll1!=null) LayOut_ll1.Orientation=Orientation.Horizontal;
				if (LayOut_ll2!=null) LayOut_ll2.Orientation=Orientation.Horizontal;
				UpdateLayout();
			} else {
				if (LayOut_ll1!=null) LayOut_ll1.Orientation=Orientation.Vertical;
				if (LayOut_ll2!=null) LayOut_ll2.Orientation=Orientation.Vertical;
				UpdateLayout();
			}
		}

		//
		private void UpdateLayout()
		{
			// Rebuilds all four panels in order. Each CreateInfo method returns early and leaves
			// its row fields unchanged if its container is not in the current layout.
			isFullHardware=Menu_service_fr.full_hardware;
			CreateInfo1();
			CreateInfo2();
			CreateInfo3();
			CreateInfo4();
		}

		//
		private void CreateInfo1()
		{
			// Detaching the old children first matters: the rows in infoView1_1 and infoView1_2
			// are the same objects on every rebuild, and Android refuses to add a view that still
			// has a parent.
			Lay1info_ll=(LinearLayout) Activity.FindViewById(Resource.Id.Id1_ll);

			if (Lay1info_ll!=null) {
				Lay1info_ll.RemoveAllViews ();
				while(Lay1info_ll.ChildCount!=0);
			} else
				return;

			//
			TextView info_1 = new TextView(activity)
			{
				LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent)
			};
			((LinearLayout.LayoutParams)info_1.LayoutParameters).SetMargins(5, 5, 5, 5);
			// The header's background colour comes from a colour resource read as a string and
			// parsed.
			info_1.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.status_info)));

			info_1.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize-2);	
			info_1.Text=Enums.StringNames.service_info1;


			//**********************
			info1_alarm_iv=(ImageView) infoView1_1.FindViewById(Resource.Id.info_img_id);

			// Icon size is derived from the app text size: TextSize times 2.5, cut to an int, read
			// as sp and converted to pixels. For a TextSize of 15 that gives 37.5, cut to 37 sp,
			// scaled by the display density.
			RelativeLayout.LayoutParams info1_alarm_lp=(RelativeLayout.LayoutParams)info1_alarm_iv.LayoutParameters;
			info1_alarm_lp.Width=(int)Android.Util.TypedValue.ApplyDimension (Android.Util.ComplexUnitType.Sp, (int)(MainActivity.TextSize*2.5),Resources.DisplayMetrics);
			info1_alarm_lp.Height=(int)Android.Util.TypedValue.ApplyDimension (Android.Util.ComplexUnitType.Sp,(int)(MainActivity.TextSize*2.5),Resources.DisplayMetrics);
			info1_alarm_iv.LayoutParameters=info1_alarm_lp;
			// Icon 0 is shown until UpdateInfo1 replaces it with icon 1 or 2 from the alarm bit.
			info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

			info1_alarm_txt=(TextView) infoView1_1.FindViewById(Resource.Id.info_txt_id);
			info1_alarm_txt.Text=Enums.StringNames.Alarm_signal;
			info1_alarm_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);	

			info1_alarm_info=(TextView) infoView1_1.FindViewById(Resource.Id.info_status_id);
			info1_alarm_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize-4);	


			//
			LinearLayout.LayoutParams lp2 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
			((LinearLayout.LayoutParams)info_1.LayoutParameters).SetMargins(5, 5, 5, 5);
			// Separator line: a full-width view 2 pixels tall in the header colour, placed between
			// rows.
			TextView info_2 = new TextView(activity)
			{
				LayoutParameters = lp2
			};
			info_2.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.status_info)));

			//
			info1_eeprom_iv=(ImageView) infoView1_2.FindViewById(Resource.Id.info_img_id);
			// The memory icon reuses the alarm icon's LayoutParams object, so both image views
			// share one size and any later change to that object affects both.
			info1_eeprom_iv.LayoutParameters=info1_alarm_lp;
			info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

			info1_eeprom_txt=(TextView) infoView1_2.FindViewById(Resource.Id.info_txt_id);
			info1_eeprom_txt.Text=Enums.StringNames.eeprom;
			info1_eeprom_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);	

			// The label is centred vertically while its status line is hidden; UpdateInfo1 clears
			// this rule once it shows the status.
			RelativeLayout.LayoutParams eeprom_lp=(RelativeLayout.LayoutParams)infoView1_2.FindViewById(Resource.Id.info_txt_id).LayoutParameters;
			eeprom_lp.AddRule(LayoutRules.CenterVertical);
			info1_eeprom_txt.LayoutParameters=eeprom_lp;

			info1_eeprom_info=(TextView) infoView1_2.FindViewById(Resource.Id.info_status_id);
			info1_eeprom_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize-4);	
			// Kept hidden until UpdateInfo1 has status data to show.
			info1_eeprom_info.Visibility=ViewStates.Gone;

			//
			Lay1info_ll.AddView(info_1 );
			// Panel order is header, alarm row, separator, memory row.
			Lay1info_ll.AddView(infoView1_1);

			Lay1info_ll.AddView(info_2);
			Lay1info_ll.AddView(infoView1_2);
		}

		//
		private void CreateInfo2()
		{
			// Same rebuild pattern as panel 1: the container is cleared so the reused rows can be
			// added again, and a missing container skips the panel.
			Lay2info_ll=(LinearLayout) Activity.FindViewById(Resource.Id.Id2_ll);

			if (Lay2info_ll!=null) {
				Lay2info_ll.RemoveAllViews ();
				while(Lay2info_ll.ChildCount!=0);
			} else
				return;

			//
			TextView info_1 = new TextView(activity)
			{
				LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent)
			};
			((LinearLayout.LayoutParams)info_1.LayoutParameters).SetMargins(5, 5, 5, 5);
			info_1.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.status_info)));

			info_1.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize-2);	
			info_1.Text=Enums.StringNames.service_info2;


			//***********************************
			info2_temp_s_iv=(ImageView) infoView2_1.FindViewById(Resource.Id.info_img_id);

			// All five icons in this panel share this one LayoutParams object and are made
			// invisible; only the extended text fields carry data here.
			RelativeLayout.LayoutParams temp_s_lp=(RelativeLayout.LayoutParams)info2_temp_s_iv.LayoutParameters;
			temp_s_lp.Width=(int)Android.Util.TypedValue.ApplyDimension (Android.Util.ComplexUnitType.Sp, (int)(MainActivity.TextSize*2.5),Resources.DisplayMetrics);
			temp_s_lp.Height=(int)Android.Util.TypedValue.ApplyDimension (Android.Util.ComplexUnitType.Sp,(int)(MainActivity.TextSize*2.5),Resources.DisplayMetrics);
			info2_temp_s_iv.LayoutParameters=temp_s_lp;
			info2_temp_s_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
			info2_temp_s_iv.Visibility=ViewStates.Invisible;

			info2_temp_s_txt=(TextView) infoView2_1.FindViewById(Resource.Id.info_txt_id);
			info2_temp_s_txt.Text=Enums.StringNames.Current_temp_s;
			info2_temp_s_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);	

			RelativeLayout.LayoutParams temp_s_txt_lp=(RelativeLayout.LayoutParams)infoView2_1.FindViewById(Resource.Id.info_txt_id).LayoutParameters;
			temp_s_txt_lp.AddRule(LayoutRules.CenterVertical);
			info2_temp_s_txt.LayoutParameters=temp_s_txt_lp;

			// This status view is looked up in infoView2_4, the correction row, not in
			// infoView2_1; the same view is looked up again below for the temp_r row and for the
			// correction row itself, and each lookup hides it.
			info2_temp_s_info=(TextView) infoView2_4.FindViewById(Resource.Id.info_status_id);
			info2_temp_s_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize-4);	
			info2_temp_s_info.Visibility=ViewStates.Gone;

			info2_temp_s_txt_ext=(TextView) infoView2_1.FindViewById(Resource.Id.extended_txt_id);
			info2_temp_s_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);	
			info2_temp_s_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			// Values in this panel are read-only: the extended fields get an orange border and no
			// click handler, unlike the red, clickable fields in panel 4.
			info2_temp_s_txt_ext.SetBackgroundResource(Resource.Drawable.border_orange_rectangle);

			//
			LinearLayout.LayoutParams lp2 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
			((LinearLayout.LayoutParams)info_1.LayoutParameters).SetMargins(5, 5, 5, 5);
			TextView info_2 = new TextView(activity)
			{
				LayoutParameters = lp2
			};
			info_2.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.status_info)));


			//***********************************
			info2_temp_r_iv=(ImageView) infoView2_2.FindViewById(Resource.Id.info_img_id);
			// The same separator LayoutParams object lp2 is set on every separator in this panel,
			// so they share one size.
			info2_temp_r_iv.LayoutParameters=temp_s_lp;
			info2_temp_r_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
			info2_temp_r_iv.Visibility=ViewStates.Invisible;

			info2_temp_r_txt=(TextView) infoView2_2.FindViewById(Resource.Id.info_txt_id);
			info2_temp_r_txt.Text=Enums.StringNames.Current_temp_r;
			info2_temp_r_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);	

			RelativeLayout.LayoutParams temp_r_txt_lp=(RelativeLayout.LayoutParams)infoView2_2.FindViewById(Resource.Id.info_txt_id).LayoutParameters;
			temp_r_txt_lp.AddRule(LayoutRules.CenterVertical);
			info2_temp_r_txt.LayoutParameters=temp_r_txt_lp;

			info2_temp_r_info=(TextView) infoView2_4.FindViewById(Resource.Id.info_status_id);
			info2_temp_r_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize-4);	
			info2_temp_r_info.Visibility=ViewStates.Gone;

			info2_temp_r_txt_ext=(TextView) infoView2_2.FindViewById(Resource.Id.extended_txt_id);
			info2_temp_r_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);	
			info2_temp_r_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			info2_temp_r_txt_ext.SetBackgroundResource(Resource.Drawable.border_orange_rectangle);

			//
			TextView info_3 = new TextView(activity)
			{
				LayoutParameters = lp2
			};
			info_3.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.status_info)));


			//***********************************
			info2_temp_i_iv=(ImageView) infoView2_3.FindViewById(Resource.Id.info_img_id);
			info2_temp_i_iv.LayoutParameters=temp_s_lp;
			info2_temp_i_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
			info2_temp_i_iv.Visibility=ViewStates.Invisible;

			info2_temp_i_txt=(TextView) infoView2_3.FindViewById(Resource.Id.info_txt_id);
			info2_temp_i_txt.Text=Enums.StringNames.Current_temp_i;
			info2_temp_i_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);	

			RelativeLayout.LayoutParams temp_i_txt_lp=(RelativeLayout.LayoutParams)infoView2_3.FindViewById(Resource.Id.info_txt_id).LayoutParameters;
			temp_i_txt_lp.AddRule(LayoutRules.CenterVertical);
			info2_temp_i_txt.LayoutParameters=temp_i_txt_lp;


			info2_temp_i_txt_ext=(TextView) infoView2_3.FindViewById(Resource.Id.extended_txt_id);
			info2_temp_i_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);	
			info2_temp_i_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			info2_temp_i_txt_ext.SetBackgroundResource(Resource.Drawable.border_orange_rectangle);

			//
			TextView info_4 = new TextView(activity)
			{
				LayoutParameters = lp2
			};
			info_4.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.status_info)));


			//***********************************
			info2_correct_iv=(ImageView) infoView2_4.FindViewById(Resource.Id.info_img_id);
			info2_correct_iv.LayoutParameters=temp_s_lp;
			info2_correct_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
			info2_correct_iv.Visibility=ViewStates.Invisible;

			info2_correct_txt=(TextView) infoView2_4.FindViewById(Resource.Id.info_txt_id);
			info2_correct_txt.Text=Enums.StringNames.Correction;
			info2_correct_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);	

			RelativeLayout.LayoutParams correct_txt_lp=(RelativeLayout.LayoutParams)infoView2_4.FindViewById(Resource.Id.info_txt_id).LayoutParameters;
			correct_txt_lp.AddRule(LayoutRules.CenterVertical);
			info2_correct_txt.LayoutParameters=correct_txt_lp;

			info2_correct_info=(TextView) infoView2_4.FindViewById(Resource.Id.info_status_id);
			info2_correct_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize-4);	
			info2_correct_info.Visibility=ViewStates.Gone;

			info2_correct_txt_ext=(TextView) infoView2_4.FindViewById(Resource.Id.extended_txt_id);
			info2_correct_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);	
			info2_correct_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			info2_correct_txt_ext.SetBackgroundResource(Resource.Drawable.border_orange_rectangle);

			//
			TextView info_5 = new TextView(activity)
			{
				LayoutParameters = lp2
			};
			info_5.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.status_info)));


			//***********************************
			info2_step_avg_iv=(ImageView) infoView2_5.FindViewById(Resource.Id.info_img_id);
			info2_step_avg_iv.LayoutParameters=temp_s_lp;
			info2_step_avg_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
			info2_step_avg_iv.Visibility=ViewStates.Invisible;


			info2_step_avg_txt=(TextView) infoView2_5.FindViewById(Resource.Id.info_txt_id);
			info2_step_avg_txt.Text=Enums.StringNames.Step_avarage;
			info2_step_avg_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);	

			RelativeLayout.LayoutParams step_avg_txt_lp=(RelativeLayout.LayoutParams)infoView2_5.FindViewById(Resource.Id.info_txt_id).LayoutParameters;
			step_avg_txt_lp.AddRule(LayoutRules.CenterVertical);
			info2_step_avg_txt.LayoutParameters=step_avg_txt_lp;

			info2_step_avg_info=(TextView) infoView2_5.FindViewById(Resource.Id.info_status_id);
			info2_step_avg_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize-4);	
			info2_step_avg_info.Visibility=ViewStates.Gone;

			info2_step_avg_txt_ext=(TextView) infoView2_5.FindViewById(Resource.Id.extended_txt_id);
			info2_step_avg_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);	
			info2_step_avg_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			info2_step_avg_txt_ext.SetBackgroundResource(Resource.Drawable.border_orange_rectangle);


			// Five readings, each preceded by the header or a separator, in the same order
			// UpdateInfo2 fills them.
			Lay2info_ll.AddView(info_1);
			Lay2info_ll.AddView(infoView2_1);

			Lay2info_ll.AddView(info_2);
			Lay2info_ll.AddView(infoView2_2);

			Lay2info_ll.AddView(info_3);
			Lay2info_ll.AddView(infoView2_3);

			Lay2info_ll.AddView(info_4);
			Lay2info_ll.AddView(infoView2_4);

			Lay2info_ll.AddView(info_5);
			Lay2info_ll.AddView(infoView2_5);


		}

		//
		private void CreateInfo3()
		{
			// Panel 3 holds seven switch rows. Their checked states are read by GetNewEEPROM and
			// UpdateSaveInfo, so these fields must point at the live switches before either method
			// runs.
			Lay3info_ll=(LinearLayout) Activity.FindViewById(Resource.Id.Id3_ll);

			if (Lay3info_ll!=null) {
				Lay3info_ll.RemoveAllViews ();
				while(Lay3info_ll.ChildCount!=0);
			} else
				return;

			//
			TextView info_1 = new TextView(activity)
			{
				LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent)
			};
			((LinearLayout.LayoutParams)info_1.LayoutParameters).SetMargins(5, 5, 5, 5);
			info_1.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.status_info)));

			info_1.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize-2);	
			info_1.Text=Enums.StringNames.Mode_work;


			//***********************************
			info3_r_ch_iv=(ImageView) infoView3_1.FindViewById(Resource.Id.info_img_id);

			// The shared icon LayoutParams are sized as in panel 1. Each row's icon is the red
			// save icon, and it stays invisible until UpdateSaveInfo finds a difference from the
			// stored bit.
			RelativeLayout.LayoutParams info3_r_ch_iv_lp=(RelativeLayout.LayoutParams)info3_r_ch_iv.LayoutParameters;
			info3_r_ch_iv_lp.Width=(int)Android.Util.TypedValue.ApplyDimension (Android.Util.ComplexUnitType.Sp, (int)(MainActivity.TextSize*2.5),Resources.DisplayMetrics);
			info3_r_ch_iv_lp.Height=(int)Android.Util.TypedValue.ApplyDimension (Android.Util.ComplexUnitType.Sp,(int)(MainActivity.TextSize*2.5),Resources.DisplayMetrics);
			info3_r_ch_iv.LayoutParameters=info3_r_ch_iv_lp;
			// The first two rows use SaveIconClickable_Click, which checks the icon's Clickable
			// state; the other five use SaveIcon_Click, which saves without that check.
			info3_r_ch_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info3_r_ch_iv.Visibility=ViewStates.Invisible;
			info3_r_ch_iv.Clickable=false;
			// Rows are rebuilt on each rotation around the same ImageView, so the handler is
			// removed before it is added; without this, each rebuild would add another
			// subscription and one click would save several times.
			info3_r_ch_iv.Click-=SaveIconClickable_Click;
			info3_r_ch_iv.Click+=SaveIconClickable_Click;

			RelativeLayout.LayoutParams info3_r_ch_txt_lp=(RelativeLayout.LayoutParams)infoView3_1.FindViewById(Resource.Id.info_txt_id).LayoutParameters;
			info3_r_ch_txt_lp.AddRule(LayoutRules.CenterVertical);

			info3_r_ch_txt=(TextView) infoView3_1.FindViewById(Resource.Id.info_txt_id);
			info3_r_ch_txt.Text=Enums.StringNames.On_r_ch;
			info3_r_ch_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);	
			info3_r_ch_txt.LayoutParameters=info3_r_ch_txt_lp;

			info3_r_ch_info=(TextView) infoView3_1.FindViewById(Resource.Id.info_status_id);
			info3_r_ch_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize-4);	
			info3_r_ch_info.Visibility=ViewStates.Gone;

			info3_r_ch_switch=(Switch)infoView3_1.FindViewById(Resource.Id.info_switch_id);
			info3_r_ch_switch.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info3_r_ch_switch.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);

			// Hands the whole row and the full-hardware flag to the parent's shared helper; the
			// same call is made for every row in panels 3 and 4.
			Menu_service_fr.ElementsEnable(infoView3_1,isFullHardware);


			// Separator params: full width, 2 pixels tall, shared by every separator in this
			// panel.
			LinearLayout.LayoutParams lp2 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
			((LinearLayout.LayoutParams)info_1.LayoutParameters).SetMargins(5, 5, 5, 5);
			TextView info_2 = new TextView(activity)
			{
				LayoutParameters = lp2
			};
			info_2.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.status_info)));


			//************************************
			info3_correct_iv=(ImageView) infoView3_2.FindViewById(Resource.Id.info_img_id);
			info3_correct_iv.LayoutParameters=info3_r_ch_iv_lp;
			info3_correct_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info3_correct_iv.Visibility=ViewStates.Invisible;
			info3_correct_iv.Clickable=false;
			info3_correct_iv.Click-=SaveIconClickable_Click;
			info3_correct_iv.Click+=SaveIconClickable_Click;


			info3_correct_txt=(TextView) infoView3_2.FindViewById(Resource.Id.info_txt_id);
			info3_correct_txt.Text=Enums.StringNames.On_correction;
			info3_correct_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);	

			RelativeLayout.LayoutParams info3_correct_txt_lp=(RelativeLayout.LayoutParams)infoView3_2.FindViewById(Resource.Id.info_txt_id).LayoutParameters;
			info3_correct_txt_lp.AddRule(LayoutRules.CenterVertical);
			info3_correct_txt.LayoutParameters=info3_correct_txt_lp;


			info3_correct_info=(TextView) infoView3_2.FindViewById(Resource.Id.info_status_id);
			info3_correct_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize-4);	
			info3_correct_info.Visibility=ViewStates.Gone;

			info3_correct_switch=(Switch)infoView3_2.FindViewById(Resource.Id.info_switch_id);
			info3_correct_switch.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info3_correct_switch.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);

			Menu_service_fr.ElementsEnable(infoView3_2,isFullHardware);


			TextView info_3 = new TextView(activity)
			{
				LayoutParameters = lp2
			};
			info_3.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.status_info)));


			//************************************
			info3_flash_iv=(ImageView) infoView3_3.FindViewById(Resource.Id.info_img_id);
			info3_flash_iv.LayoutParameters=info3_r_ch_iv_lp;
			info3_flash_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info3_flash_iv.Visibility=ViewStates.Invisible;
			info3_flash_iv.Clickable=false;
			// Save-icon handler without the Clickable check; the same pattern is used for the
			// flash, iso, timeout, rg and 01 rows.
			info3_flash_iv.Click-=SaveIcon_Click;
			info3_flash_iv.Click+=SaveIcon_Click;


			info3_flash_txt=(TextView) infoView3_3.FindViewById(Resource.Id.info_txt_id);
			info3_flash_txt.Text=Enums.StringNames.Flash_in_d;
			info3_flash_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);	

			RelativeLayout.LayoutParams info3_flash_txt_lp=(RelativeLayout.LayoutParams)infoView3_3.FindViewById(Resource.Id.info_txt_id).LayoutParameters;
			info3_flash_txt_lp.AddRule(LayoutRules.CenterVertical);
			info3_flash_txt.LayoutParameters=info3_flash_txt_lp;


			info3_flash_info=(TextView) infoView3_3.FindViewById(Resource.Id.info_status_id);
			info3_flash_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize-4);	
			info3_flash_info.Visibility=ViewStates.Gone;

			info3_flash_switch=(Switch)infoView3_3.FindViewById(Resource.Id.info_switch_id);
			info3_flash_switch.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info3_flash_switch.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);

			Menu_service_fr.ElementsEnable(infoView3_3,isFullHardware);


			TextView info_4 = new TextView(activity)
			{
				LayoutParameters = lp2
			};
			info_4.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.status_info)));


			//************************************
			info3_iso_iv=(ImageView) infoView3_4.FindViewById(Resource.Id.info_img_id);
			info3_iso_iv.LayoutParameters=info3_r_ch_iv_lp;
			info3_iso_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info3_iso_iv.Visibility=ViewStates.Invisible;
			info3_iso_iv.Clickable=false;
			info3_iso_iv.Click-=SaveIcon_Click;
			info3_iso_iv.Click+=SaveIcon_Click;


			info3_iso_txt=(TextView) infoView3_4.FindViewById(Resource.Id.info_txt_id);
			info3_iso_txt.Text=Enums.StringNames.iso0a;
			info3_iso_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);	

			RelativeLayout.LayoutParams info3_flash_iso_lp=(RelativeLayout.LayoutParams)infoView3_4.FindViewById(Resource.Id.info_txt_id).LayoutParameters;
			info3_flash_iso_lp.AddRule(LayoutRules.CenterVertical);
			info3_iso_txt.LayoutParameters=info3_flash_iso_lp;


			info3_iso_info=(TextView) infoView3_4.FindViewById(Resource.Id.info_status_id);
			info3_iso_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize-4);	
			info3_iso_info.Visibility=ViewStates.Gone;

			info3_iso_switch=(Switch)infoView3_4.FindViewById(Resource.Id.info_switch_id);
			info3_iso_switch.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info3_iso_switch.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);

			Menu_service_fr.ElementsEnable(infoView3_4,isFullHardware);


			TextView info_5 = new TextView(activity)
			{
				LayoutParameters = lp2
			};
			info_5.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.status_info)));



			//************************************
			info3_timeout_iv=(ImageView) infoView3_5.FindViewById(Resource.Id.info_img_id);
			info3_timeout_iv.LayoutParameters=info3_r_ch_iv_lp;
			info3_timeout_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info3_timeout_iv.Visibility=ViewStates.Invisible;
			info3_timeout_iv.Clickable=false;
			info3_timeout_iv.Click-=SaveIcon_Click;
			info3_timeout_iv.Click+=SaveIcon_Click;


			info3_timeout_txt=(TextView) infoView3_5.FindViewById(Resource.Id.info_txt_id);
			info3_timeout_txt.Text=Enums.StringNames.Off_timeout;
			info3_timeout_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);	

			RelativeLayout.LayoutParams info3_timeout_txt_lp=(RelativeLayout.LayoutParams)infoView3_5.FindViewById(Resource.Id.info_txt_id).LayoutParameters;
			info3_timeout_txt_lp.AddRule(LayoutRules.CenterVertical);
			info3_timeout_txt.LayoutParameters=info3_timeout_txt_lp;


			info3_timeout_info=(TextView) infoView3_5.FindViewById(Resource.Id.info_status_id);
			info3_timeout_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize-4);	
			info3_timeout_info.Visibility=ViewStates.Gone;

			info3_timeout_switch=(Switch)infoView3_5.FindViewById(Resource.Id.info_switch_id);
			info3_timeout_switch.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info3_timeout_switch.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);

			Menu_service_fr.ElementsEnable(infoView3_5,isFullHardware);



			TextView info_6 = new TextView(activity)
			{
				LayoutParameters = lp2
			};
			info_6.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.status_info)));



			//************************************
			info3_rg_iv=(ImageView) infoView3_6.FindViewById(Resource.Id.info_img_id);
			info3_rg_iv.LayoutParameters=info3_r_ch_iv_lp;
			info3_rg_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info3_rg_iv.Visibility=ViewStates.Invisible;
			info3_rg_iv.Clickable=false;
			info3_rg_iv.Click-=SaveIcon_Click;
			info3_rg_iv.Click+=SaveIcon_Click;


			info3_rg_txt=(TextView) infoView3_6.FindViewById(Resource.Id.info_txt_id);
			info3_rg_txt.Text=Enums.StringNames.rg_led;
			info3_rg_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);	

			RelativeLayout.LayoutParams info3_rg_txt_lp=(RelativeLayout.LayoutParams)infoView3_6.FindViewById(Resource.Id.info_txt_id).LayoutParameters;
			info3_rg_txt_lp.AddRule(LayoutRules.CenterVertical);
			info3_rg_txt.LayoutParameters=info3_rg_txt_lp;


			info3_rg_info=(TextView) infoView3_6.FindViewById(Resource.Id.info_status_id);
			info3_rg_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize-4);	
			info3_rg_info.Visibility=ViewStates.Gone;

			info3_rg_switch=(Switch)infoView3_6.FindViewById(Resource.Id.info_switch_id);
			info3_rg_switch.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info3_rg_switch.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);

			Menu_service_fr.ElementsEnable(infoView3_6,isFullHardware);


			TextView info_7 = new TextView(activity)
			{
				LayoutParameters = lp2
			};
			info_7.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.status_info)));


			//************************************
			info3_01_iv=(ImageView) infoView3_7.FindViewById(Resource.Id.info_img_id);
			info3_01_iv.LayoutParameters=info3_r_ch_iv_lp;
			info3_01_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info3_01_iv.Visibility=ViewStates.Invisible;
			info3_01_iv.Clickable=false;
			info3_01_iv.Click-=SaveIcon_Click;
			info3_01_iv.Click+=SaveIcon_Click;


			info3_01_txt=(TextView) infoView3_7.FindViewById(Resource.Id.info_txt_id);
			info3_01_txt.Text=Enums.StringNames.Body_01;
			info3_01_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);	

			RelativeLayout.LayoutParams info3_01_txt_lp=(RelativeLayout.LayoutParams)infoView3_7.FindViewById(Resource.Id.info_txt_id).LayoutParameters;
			info3_01_txt_lp.AddRule(LayoutRules.CenterVertical);
			info3_01_txt.LayoutParameters=info3_01_txt_lp;


			info3_01_info=(TextView) infoView3_7.FindViewById(Resource.Id.info_status_id);
			info3_01_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize-4);	
			info3_01_info.Visibility=ViewStates.Gone;

			info3_01_switch=(Switch)infoView3_7.FindViewById(Resource.Id.info_switch_id);
			info3_01_switch.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			info3_01_switch.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);

			Menu_service_fr.ElementsEnable(infoView3_7,isFullHardware);


			// Seven switch rows, each preceded by the header or a separator; the row order does
			// not follow the bit order used by GetNewEEPROM.
			Lay3info_ll.AddView(info_1 );
			Lay3info_ll.AddView(infoView3_1);

			Lay3info_ll.AddView(info_2);
			Lay3info_ll.AddView(infoView3_2);


			Lay3info_ll.AddView(info_3);
			Lay3info_ll.AddView(infoView3_3);


			Lay3info_ll.AddView(info_4);
			Lay3info_ll.AddView(infoView3_4);


			Lay3info_ll.AddView(info_5);
			Lay3info_ll.AddView(infoView3_5);

			Lay3info_ll.AddView(info_6);
			Lay3info_ll.AddView(infoView3_6);


			Lay3info_ll.AddView(info_7);
			Lay3info_ll.AddView(infoView3_7);


		}

		//
		private void CreateInfo4()
		{
			// Panel 4 shows the stored values from EEPROM bytes 1 to 3 and the type read from
			// bytes 1 to 4; tapping a value field opens the parent's dialog for that value.
			Lay4info_ll=(LinearLayout) Activity.FindViewById(Resource.Id.Id4_ll);

			if (Lay4info_ll!=null) {
				Lay4info_ll.RemoveAllViews ();
				while(Lay4info_ll.ChildCount!=0);
			} else
				return;

			//
			TextView info_1 = new TextView(activity)
			{
				LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent)
			};
			((LinearLayout.LayoutParams)info_1.LayoutParameters).SetMargins(5, 5, 5, 5);
			info_1.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.status_info)));

			info_1.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize-2);	
			info_1.Text=Enums.StringNames.service_info4;



			//*************************
			info4_temp_s_iv=(ImageView) infoView4_1.FindViewById(Resource.Id.info_img_id);

			RelativeLayout.LayoutParams info4_temp_s_iv_lp=(RelativeLayout.LayoutParams)info4_temp_s_iv.LayoutParameters;
			info4_temp_s_iv_lp.Width=(int)Android.Util.TypedValue.ApplyDimension (Android.Util.ComplexUnitType.Sp, (int)(MainActivity.TextSize*2.5),Resources.DisplayMetrics);
			info4_temp_s_iv_lp.Height=(int)Android.Util.TypedValue.ApplyDimension (Android.Util.ComplexUnitType.Sp, (int)(MainActivity.TextSize*2.5),Resources.DisplayMetrics);
			info4_temp_s_iv.LayoutParameters=info4_temp_s_iv_lp;
			info4_temp_s_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_temp_s_iv.Visibility=ViewStates.Invisible;
			info4_temp_s_iv.Clickable=false;
			info4_temp_s_iv.Click-=SaveIcon_Click;
			// Only the icons for temp_s, temp_r and time are made visible by UpdateSaveInfo; the
			// type and body icons stay invisible.
			info4_temp_s_iv.Click+=SaveIcon_Click;


			info4_temp_s_txt=(TextView) infoView4_1.FindViewById(Resource.Id.info_txt_id);
			info4_temp_s_txt.Text=Enums.StringNames.Temp_alarm_s;
			info4_temp_s_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);	

			RelativeLayout.LayoutParams info4_temp_s_txt_lp=(RelativeLayout.LayoutParams)infoView4_1.FindViewById(Resource.Id.info_txt_id).LayoutParameters;
			info4_temp_s_txt_lp.AddRule(LayoutRules.CenterVertical);
			info4_temp_s_txt.LayoutParameters=info4_temp_s_txt_lp;


			info4_temp_s_info=(TextView) infoView4_1.FindViewById(Resource.Id.info_status_id);
			info4_temp_s_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize-4);	
			info4_temp_s_info.Visibility=ViewStates.Gone;

			info4_temp_s_txt_ext=(TextView) infoView4_1.FindViewById(Resource.Id.extended_txt_id);
			info4_temp_s_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);	
			info4_temp_s_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			info4_temp_s_txt_ext.SetBackgroundResource(Resource.Drawable.border_red_rectangle);
			// Tapping the value text, not the icon, starts the edit; the handler is removed before
			// it is added so rebuilds do not stack subscriptions.
			info4_temp_s_txt_ext.Click-=TempS_Click;
			info4_temp_s_txt_ext.Click+=TempS_Click;


			Menu_service_fr.ElementsEnable(infoView4_1,isFullHardware);


			LinearLayout.LayoutParams lp2 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
			((LinearLayout.LayoutParams)info_1.LayoutParameters).SetMargins(5, 5, 5, 5);
			TextView info_2 = new TextView(activity)
			{
				LayoutParameters = lp2
			};
			info_2.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.status_info)));


			//************************************
			info4_temp_r_iv=(ImageView) infoView4_2.FindViewById(Resource.Id.info_img_id);
			info4_temp_r_iv.LayoutParameters=info4_temp_s_iv_lp;
			info4_temp_r_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_temp_r_iv.Visibility=ViewStates.Invisible;
			info4_temp_r_iv.Clickable=false;
			info4_temp_r_iv.Click-=SaveIcon_Click;
			info4_temp_r_iv.Click+=SaveIcon_Click;




			info4_temp_r_txt=(TextView) infoView4_2.FindViewById(Resource.Id.info_txt_id);
			info4_temp_r_txt.Text=Enums.StringNames.Temp_alarm_r;
			info4_temp_r_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);	

			RelativeLayout.LayoutParams info4_temp_r_txt_lp=(RelativeLayout.LayoutParams)infoView4_2.FindViewById(Resource.Id.info_txt_id).LayoutParameters;
			info4_temp_r_txt_lp.AddRule(LayoutRules.CenterVertical);
			info4_temp_r_txt.LayoutParameters=info4_temp_r_txt_lp;


			info4_temp_r_info=(TextView) infoView4_2.FindViewById(Resource.Id.info_status_id);
			info4_temp_r_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize-4);	
			info4_temp_r_info.Visibility=ViewStates.Gone;

			info4_temp_r_txt_ext=(TextView) infoView4_2.FindViewById(Resource.Id.extended_txt_id);
			info4_temp_r_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);	
			info4_temp_r_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			info4_temp_r_txt_ext.SetBackgroundResource(Resource.Drawable.border_red_rectangle);
			info4_temp_r_txt_ext.Click-=TempR_Click;
			info4_temp_r_txt_ext.Click+=TempR_Click;

			Menu_service_fr.ElementsEnable(infoView4_2,isFullHardware);


			TextView info_3 = new TextView(activity)
			{
				LayoutParameters = lp2
			};
			info_3.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.status_info)));



			//************************************
			info4_time_iv=(ImageView) infoView4_3.FindViewById(Resource.Id.info_img_id);
			info4_time_iv.LayoutParameters=info4_temp_s_iv_lp;
			info4_time_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_time_iv.Visibility=ViewStates.Invisible;
			info4_time_iv.Clickable=false;
			info4_time_iv.Click-=SaveIcon_Click;
			info4_time_iv.Click+=SaveIcon_Click;



			info4_time_txt=(TextView) infoView4_3.FindViewById(Resource.Id.info_txt_id);
			info4_time_txt.Text=Enums.StringNames.Time_dif;
			info4_time_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);	

			RelativeLayout.LayoutParams info4_time_txt_lp=(RelativeLayout.LayoutParams)infoView4_3.FindViewById(Resource.Id.info_txt_id).LayoutParameters;
			info4_time_txt_lp.AddRule(LayoutRules.CenterVertical);
			info4_time_txt.LayoutParameters=info4_time_txt_lp;


			info4_time_info=(TextView) infoView4_3.FindViewById(Resource.Id.info_status_id);
			info4_time_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize-4);	
			info4_time_info.Visibility=ViewStates.Gone;

			info4_time_txt_ext=(TextView) infoView4_3.FindViewById(Resource.Id.extended_txt_id);
			info4_time_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);	
			info4_time_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			info4_time_txt_ext.SetBackgroundResource(Resource.Drawable.border_red_rectangle);
			info4_time_txt_ext.Click-=Time_Click;
			info4_time_txt_ext.Click+=Time_Click;

			Menu_service_fr.ElementsEnable(infoView4_3,isFullHardware);


			TextView info_4 = new TextView(activity)
			{
				LayoutParameters = lp2
			};
			info_4.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.status_info)));



			//************************************
			info4_type_iv=(ImageView) infoView4_4.FindViewById(Resource.Id.info_img_id);
			info4_type_iv.LayoutParameters=info4_temp_s_iv_lp;
			info4_type_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_type_iv.Visibility=ViewStates.Invisible;
			info4_type_iv.Clickable=false;
			info4_type_iv.Click-=SaveIcon_Click;
			info4_type_iv.Click+=SaveIcon_Click;



			info4_type_txt=(TextView) infoView4_4.FindViewById(Resource.Id.info_txt_id);
			info4_type_txt.Text=Enums.StringNames.Class_en54;
			info4_type_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);	

			RelativeLayout.LayoutParams info4_type_txt_lp=(RelativeLayout.LayoutParams)infoView4_4.FindViewById(Resource.Id.info_txt_id).LayoutParameters;
			info4_type_txt_lp.AddRule(LayoutRules.CenterVertical);
			info4_type_txt.LayoutParameters=info4_type_txt_lp;


			info4_type_info=(TextView) infoView4_4.FindViewById(Resource.Id.info_status_id);
			info4_type_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize-4);	
			info4_type_info.Visibility=ViewStates.Gone;

			info4_type_txt_ext=(TextView) infoView4_4.FindViewById(Resource.Id.extended_txt_id);
			info4_type_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);	
			info4_type_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			info4_type_txt_ext.SetBackgroundResource(Resource.Drawable.border_red_rectangle);
			info4_type_txt_ext.Click-=Type_Click;
			info4_type_txt_ext.Click+=Type_Click;

			Menu_service_fr.ElementsEnable(infoView4_4,isFullHardware);



			TextView info_5 = new TextView(activity)
			{
				LayoutParameters = lp2
			};
			info_5.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.status_info)));



			//************************************
			info4_type_body_iv=(ImageView) infoView4_5.FindViewById(Resource.Id.info_img_id);
			info4_type_body_iv.LayoutParameters=info4_temp_s_iv_lp;
			info4_type_body_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_type_body_iv.Visibility=ViewStates.Invisible;
			info4_type_body_iv.Clickable=false;
			info4_type_body_iv.Click-=SaveIcon_Click;
			info4_type_body_iv.Click+=SaveIcon_Click;



			info4_type_body_txt=(TextView) infoView4_5.FindViewById(Resource.Id.info_txt_id);
			info4_type_body_txt.Text=Enums.StringNames.Type_body;
			info4_type_body_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);	

			RelativeLayout.LayoutParams info4_body_txt_lp=(RelativeLayout.LayoutParams)infoView4_5.FindViewById(Resource.Id.info_txt_id).LayoutParameters;
			info4_body_txt_lp.AddRule(LayoutRules.CenterVertical);
			info4_type_body_txt.LayoutParameters=info4_body_txt_lp;


			info4_type_body_info=(TextView) infoView4_5.FindViewById(Resource.Id.info_status_id);
			info4_type_body_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize-4);	
			info4_type_body_info.Visibility=ViewStates.Gone;

			info4_type_body_txt_ext=(TextView) infoView4_5.FindViewById(Resource.Id.extended_txt_id);
			info4_type_body_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);	
			info4_type_body_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
			info4_type_body_txt_ext.SetBackgroundResource(Resource.Drawable.border_red_rectangle);
			// The body-type row opens the same type dialog as the type row, because CheckType and
			// UpdateType handle device type and body type together in one value.
			info4_type_body_txt_ext.Click-=Type_Click;
			info4_type_body_txt_ext.Click+=Type_Click;

			Menu_service_fr.ElementsEnable(infoView4_5,isFullHardware);



			//
			Lay4info_ll.AddView(info_1 );
			Lay4info_ll.AddView(infoView4_1);

			Lay4info_ll.AddView(info_2);
			Lay4info_ll.AddView(infoView4_2);

			Lay4info_ll.AddView(info_3);
			Lay4info_ll.AddView(infoView4_3);

			Lay4info_ll.AddView(info_4);
			Lay4info_ll.AddView(infoView4_4);

			Lay4info_ll.AddView(info_5);
			Lay4info_ll.AddView(infoView4_5);

		}

		//
		private void ResetSaveData()
		{
			 // -1 means no pending edit for that value. GetNewEEPROM then keeps the stored byte,
			 // and UpdateInfo4 and UpdateSaveInfo show the stored value with no save icon.
			 temp_s=-1;
			 temp_r=-1;
			 time=-1;
			 type=-1;
		}

		//
		private void SaveIcon_Click(object a, EventArgs b)
		{
			// Saving is done by the parent; this fragment only provides the merged bytes through
			// GetNewEEPROM.
			parent.SaveEEPROM();
		}

		private void SaveIconClickable_Click(object a, EventArgs b)
		{
			// Saves only if the clicked view reports Clickable as true at the moment of the click.
			if (((View)a).Clickable==true)
				parent.SaveEEPROM();
		}

		private void TempS_Click(object a, EventArgs b)
		{
			// Each value click names the dialog to open, and SendRequest turns that name into a
			// parent dialog call.
			SendRequest(Enums.Dialog_request.IPTMDA_S);
		}

		private void TempR_Click(object a, EventArgs b)
		{
			SendRequest(Enums.Dialog_request.IPTMDA_R);
		}

		private void Time_Click(object a, EventArgs b)
		{
			SendRequest(Enums.Dialog_request.IPTMDA_T_TIME);
		}

		private void Type_Click(object a, EventArgs b)
		{
			SendRequest(Enums.Dialog_request.IPTMDA_T);
		}

		//
		private void SendRequest(Enums.Dialog_request request)
		{
			// The value dialogs read the stored byte as their starting value, so without EEPROM
			// there is nothing to edit and the click is ignored. The type dialog reads only the
			// pending type and is allowed through.
			if (EEPROM==null && request!=Enums.Dialog_request.IPTMDA_T) return;

			// Stored before the dialog opens, because the answer comes back later through
			// GetRequestAnswear, which uses this field to decide where to put it.
			dialog_req =request;

			switch(dialog_req)
			{
			case Enums.Dialog_request.IPTMDA_R:
				// Each value dialog is given its label, the numbers 0 and 200, the stored value
				// converted for display and the pending value. For temp_r, a stored byte of 87 is
				// shown as 87 minus 55, which is 32.
				parent.StartDialog (Enums.StringNames.Temp_alarm_r_full,0,200,null,(int)EEPROM[2]-55,temp_r,Enums.Convert_Type.NULL);
				break;
			case Enums.Dialog_request.IPTMDA_S:
				// Same as temp_r but for byte 1: a stored 112 is shown as 57.
				parent.StartDialog (Enums.StringNames.Temp_alarm_s_full,0,200,null,(int)EEPROM[1]-55,temp_s,Enums.Convert_Type.NULL);
				break;
			case Enums.Dialog_request.IPTMDA_T_TIME:
				// Byte 3 is passed unshifted, together with the numbers 0 and 66.
				parent.StartDialog (Enums.StringNames.Time_dif,0,66,null,(int)EEPROM[3],time,Enums.Convert_Type.NULL);
				break;
			case Enums.Dialog_request.IPTMDA_T:
				// The type dialog gets only its label and the current type bit set, which is 0
				// before CheckType has run.
				parent.StartDialogIPTMDA(Enums.StringNames.Type_device,type);
				break;
			}
		}

		///
		public void GetRequestAnswear(int data)
		{
			// Puts the dialog's answer into the pending field for the request saved by
			// SendRequest; with NULL stored, the answer is dropped.
			switch(dialog_req)
			{
			case Enums.Dialog_request.IPTMDA_R:
				temp_r=data;
				break;
			case Enums.Dialog_request.IPTMDA_S:
				temp_s=data;
				break;
			case Enums.Dialog_request.IPTMDA_T_TIME:
				time=data;
				break;
			case Enums.Dialog_request.IPTMDA_T:
				type=data;
				// A type answer also overwrites the pending temperatures, the time and several
				// switches through UpdateType, so picking a type presets every value tied to it.
				UpdateType();
				break;
			}

			// Clearing the request stops a later answer from being filed under this dialog again.
			dialog_req=Enums.Dialog_request.NULL;
			// Redraws panel 4 so a new pending value shows with its changed marking and the type
			// labels are read again from EEPROM.
			UpdateInfo4();
		}
		//
		private void UpdateDialog()
		{
		}

		//
		private void CheckType()
		{
			// Works out the type bits from the stored EEPROM, not from pending edits. Bits 2, 4, 8
			// and 16 name the device type, and bit 32 or 64 names the body type. It also sets the
			// two type labels, and any mix that fits no case shows "---".
			type=0;

			// A type is only recognised when byte 3 is exactly 66.
			if (EEPROM[3]==66)
			{
				// Byte 1 minus 55 picks the family: 57, meaning a stored 112, leads to types 2 and
				// 4; 72, meaning a stored 127, leads to types 8 and 16.
				if (EEPROM[1]-55==57)
				{
					// Both types in a family need byte 2 minus 55 equal to 32, meaning a stored
					// 87, and bit 0x02 of byte 4 set; bit 0x01 then picks between them. For
					// example, byte 4 = 0x03 gives type 4 and byte 4 = 0x02 gives type 2.
					if (EEPROM[2]-55==32 && (EEPROM[4]&0x01)!=0 && (EEPROM[4]&0x02)!=0)
					{
						type=4;
						info4_type_txt_ext.Text=Enums.StringNames.a2r;
					}
					else if (EEPROM[2]-55==32 && (EEPROM[4]&0x01)==0 && (EEPROM[4]&0x02)!=0)
					{
						// Bit 0x01 clear with 0x02 set; byte 4 = 0x01 matches neither case and
						// shows "---".
						type=2;
						info4_type_txt_ext.Text=Enums.StringNames.a2s;
					} else
						info4_type_txt_ext.Text="---";
				}
				else if (EEPROM[1]-55==72)
				{
					// Same checks as the first family, leading to types 16 and 8.
					if (EEPROM[2]-55==32 && (EEPROM[4]&0x01)!=0 && (EEPROM[4]&0x02)!=0)
					{
						type=16;
						info4_type_txt_ext.Text=Enums.StringNames.br;
					}
					else if (EEPROM[2]-55==32 && (EEPROM[4]&0x01)==0 && (EEPROM[4]&0x02)!=0)
					{
						type=8;
						info4_type_txt_ext.Text=Enums.StringNames.bs;
					} else
						info4_type_txt_ext.Text="---";
				} else
					info4_type_txt_ext.Text="---";
			} else
				info4_type_txt_ext.Text="---";

			//
			if((EEPROM[4]&0x10)==0 && (EEPROM[4]&0x20)==0)
			{
				// Body type comes from bits 0x10 and 0x20 of byte 4: both clear adds 32 and shows
				// "IP30", both set adds 64 and shows "IP54", and one alone shows "---". For
				// example, byte 4 = 0x03 gives type 4 | 32 = 36.
				type|=32;
				info4_type_body_txt_ext.Text="IP30";
			} else if ((EEPROM[4]&0x10)!=0 && (EEPROM[4]&0x20)!=0) 
			{
				type|=64;
				info4_type_body_txt_ext.Text="IP54";
			} else
				info4_type_body_txt_ext.Text="---";
		}

		private void UpdateType()
		{
			// Turns a chosen type into pending values that match CheckType's rules. For type 36,
			// the 4 bit sets temp_s 57, temp_r 32, time 66 and turns both switches on, and the 32
			// bit turns the 01 and rg switches off. GetNewEEPROM then writes 112, 87 and 66 to
			// bytes 1 to 3 and 0x03 to the low bits of byte 4, which CheckType reads back as 36.
			if((type&4)!=0)
			{
				temp_s=57;
				temp_r=32;
				time=66;
				info3_r_ch_switch.Checked=true;
				info3_correct_switch.Checked=true;
			}
			else if((type&2)!=0)
			{
				temp_s=57;
				temp_r=32;
				time=66;
				info3_r_ch_switch.Checked=false;
				info3_correct_switch.Checked=true;
			}
			else if((type&16)!=0)
			{
				temp_s=72;
				temp_r=32;
				time=66;
				info3_r_ch_switch.Checked=true;
				info3_correct_switch.Checked=true;
			}
			else if((type&8)!=0)
			{
				temp_s=72;
				temp_r=32;
				time=66;
				info3_r_ch_switch.Checked=false;
				info3_correct_switch.Checked=true;
			}

			// The body-type bit sets the rg and 01 switches, which map to bits 0x10 and 0x20 of
			// byte 4, the same bits CheckType reads for IP30 and IP54. A type with neither bit
			// leaves them as they are.
			if((type&32)!=0)
			{
				info3_01_switch.Checked=false;
				info3_rg_switch.Checked=false;
			}
			else if((type&64)!=0)
			{
				info3_01_switch.Checked=true;
				info3_rg_switch.Checked=true;
			}
		}
		///
		internal byte[] GetNewEEPROM()
		{
			// Without stored bytes there is nothing to merge into, and the caller gets null.
			if (EEPROM==null) return null;

			// The edit goes into a copy, so EEPROM keeps the stored state that UpdateSaveInfo and
			// UpdateInfo4 compare against.
			byte[] new_eeprom=(byte[])EEPROM.Clone();

			if (EEPROM!=null)
			{
				// Pending temperatures are turned back into stored form by adding 55, and -1 keeps
				// the byte. For example, temp_s 57 becomes 112. A value outside 0 to 255 after the
				// shift is cut to its low 8 bits by the byte cast.
				new_eeprom[1]=(byte)(temp_s!=-1?temp_s+55:new_eeprom[1]);
				new_eeprom[2]=(byte)(temp_r!=-1?temp_r+55:new_eeprom[2]);
				new_eeprom[3]=(byte)(time!=-1?time:new_eeprom[3]);
				// Byte 4 is rebuilt only from the six switches: r_ch 0x01, correct 0x02, flash
				// 0x04, iso 0x08, rg 0x10, 01 0x20. Bits 0x40 and 0x80 of the stored byte always
				// come out zero, so r_ch and correct on with the rest off gives 0x03.
				new_eeprom[4]=(byte)((info3_r_ch_switch.Checked? 0x01:0x00)|
					(info3_correct_switch.Checked? 0x02:0x00)|
					(info3_flash_switch.Checked? 0x04:0x00)|
					(info3_iso_switch.Checked? 0x08:0x00)|
					(info3_rg_switch.Checked? 0x10:0x00)|
					(info3_01_switch.Checked? 0x20:0x00));
				// Byte 5 is rebuilt from the timeout switch alone as 0x80 or 0x00, so its other
				// seven bits are always zero in the result.
				new_eeprom[5]=(byte)(info3_timeout_switch.Checked? 0x80:0x00);
			}
			// Bytes 0 and any after 5 come from the clone unchanged.
			return new_eeprom;
		}

		//
		public void UpdateStID(byte[] _id)
		{
			// Stores the new status and redraws panels 1 and 2 from it; UpdateInfo1 reads StID[1]
			// and relies on this array being set first.
			StID=_id;
			UpdateInfo1();
			UpdateInfo2();

			if (dialog_req!=Enums.Dialog_request.NULL) UpdateDialog();

			// The save icons are recomputed on every status update, so they follow switch changes
			// without a change handler on the switches.
			UpdateSaveInfo();

			//EEPROM request
			if (EEPROM==null) 
				parent.UpdateEEPROM();
		}

		//
		public int UpdateEEPROM(byte[] _eeprom)
		{
			// Returns 1 and keeps the old EEPROM when the screen has no window focus; since
			// UpdateStID asks again while EEPROM is null, a refused first array is requested again
			// on the next status update.
			if (rootView==null || !rootView.HasWindowFocus || !Lay3info_ll.HasWindowFocus) return 1;

			// The array is stored as given, not copied, so later changes the caller makes to it
			// are seen here.
			EEPROM=_eeprom;

			UpdateInfo3();
			UpdateInfo4();
			// UpdateInfo4 has already called CheckType when the array has more than 3 bytes; this
			// second call also covers shorter arrays.
			CheckType();

			// 0 tells the parent that the array was accepted.
			return 0;
		}

		//
		public void UpdateInfo1()
		{
			if (Lay1info_ll==null)
				return;

			// The error bits come from the parent's static helpers; bit 0x04 of device_error
			// drives the memory row below.
			int device_error=Menu_service_fr.GetDeviceError();
			int device_error_extH=Menu_service_fr.GetDeviceExtError(false);
			int device_error_extL=Menu_service_fr.GetDeviceExtError(true);
			int device_status=(int)Menu_service_fr.GetStateDevice();

			// Bit 0x01 of status byte 1 picks the alarm row: clear shows icon 1 with the
			// not-confirmed text, set shows icon 2 with the confirmed text.
			if ((StID [1] & 0x01)==0)
			{
				info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
				info1_alarm_info.Text=Enums.StringNames.Alarm_not_confirmed;
			} else
			{
				info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
				info1_alarm_info.Text=Enums.StringNames.Alarm_confirmed;
			}


			// Memory row: bit 0x04 of device_error shows the faulty text with icon 2, otherwise
			// the normal text with icon 1.
			if ((device_error&0x04)!=0) {
				info1_eeprom_info.SetText(Resource.String.Faulty);
				info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
			} else {
				info1_eeprom_info.Text=Enums.StringNames.Norma;
				info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
			}
			info1_eeprom_info.Visibility=ViewStates.Visible;

			RelativeLayout.LayoutParams info1_eeprom_txt_lp=(RelativeLayout.LayoutParams)info1_eeprom_txt.LayoutParameters;
			// Passing 0 clears the CenterVertical rule added in CreateInfo1, now that the status
			// text is visible.
			info1_eeprom_txt_lp.AddRule(LayoutRules.CenterVertical,0);
			info1_eeprom_txt.LayoutParameters=info1_eeprom_txt_lp;
		}

		//
		public void UpdateInfo3()
		{
			// Returns if panel 3 was never built or no EEPROM has arrived.
			if (Lay3info_ll==null || EEPROM==null)
				return;

			// Byte 5 is read for the timeout switch, so at least 6 bytes are needed; a shorter
			// array leaves the switches as they are. Setting the switches here overwrites any
			// switch edits the user had not saved.
			if (EEPROM.Length>5)
			{
				//**************
				info3_r_ch_switch.Checked=(EEPROM[4]&0x01)==0? false:true;
				info3_correct_switch.Checked=(EEPROM[4]&0x02)==0? false:true;

				info3_flash_switch.Checked=(EEPROM[4]&0x04)==0? false:true;
				info3_iso_switch.Checked=(EEPROM[4]&0x08)==0? false:true;

				info3_rg_switch.Checked=(EEPROM[4]&0x10)==0? false:true;
				// Timeout is the only switch read from byte 5, from its 0x80 bit.
				info3_timeout_switch.Checked=(EEPROM[5]&0x80)==0? false:true;

				info3_01_switch.Checked=(EEPROM[4]&0x20)==0? false:true;
			}
		}

		//
		public void UpdateInfo2()
		{
			// Returns if panel 2 was never built or no status has arrived.
			if (Lay2info_ll==null || StID==null)
				return;

			// Index 7 is read, so at least 8 bytes are needed.
			if(StID.Length>7)
			{
				// Bytes 2 and 3 are stored as value plus 55, so a byte of 80 shows as 25; the
				// shown text comes from the activity's converter with the CELCIY type.
				info2_temp_s_txt_ext.TextFormatted=activity.GetConvertValue(StID [2]-55,0,false,true,Enums.Convert_Type.CELCIY);
				info2_temp_r_txt_ext.TextFormatted=activity.GetConvertValue(StID[3]-55,0,false,true,Enums.Convert_Type.CELCIY);

				// Bytes 6 and 4 are passed unshifted and still formatted with the CELCIY type.
				info2_temp_i_txt_ext.TextFormatted=activity.GetConvertValue(StID[6],0,false,true,Enums.Convert_Type.CELCIY);
				info2_correct_txt_ext.TextFormatted=activity.GetConvertValue(StID[4],0,false,true,Enums.Convert_Type.CELCIY);

				// Byte 7 is formatted with the NULL conversion type rather than CELCIY.
				info2_step_avg_txt_ext.TextFormatted=activity.GetConvertValue(StID[7],0,false,true,Enums.Convert_Type.NULL);
			}
		}

		//
		public void UpdateInfo4()
		{
			// Returns if panel 4 was never built or no EEPROM has arrived.
			if (Lay4info_ll==null || EEPROM==null)
				return;

			// Bytes 1 to 3 are read, so at least 4 bytes are needed; the type labels are only
			// refreshed inside this check.
			if (EEPROM.Length>3)
			{
				// A pending value is shown only if it exists and differs from the stored one, and
				// then GetConvertValue is called with true as its third argument; otherwise the
				// stored value is shown with false. For example, temp_s 57 with a stored 112
				// counts as unchanged.
				info4_temp_s_txt_ext.TextFormatted=
					temp_s!=-1 && temp_s!= EEPROM [1]-55?activity.GetConvertValue(temp_s,0,true,true,Enums.Convert_Type.CELCIY):
					activity.GetConvertValue(EEPROM [1]-55,0,false,true,Enums.Convert_Type.CELCIY);

				info4_temp_r_txt_ext.TextFormatted=
					temp_r!=-1 && temp_r!= EEPROM [2]-55?activity.GetConvertValue(temp_r,0,true,true,Enums.Convert_Type.CELCIY):
					activity.GetConvertValue(EEPROM [2]-55,0,false,true,Enums.Convert_Type.CELCIY);

				info4_time_txt_ext.TextFormatted=
					time!=-1 && time != EEPROM [3]?activity.GetConvertValue(time,0,true,true,Enums.Convert_Type.NULL):
					activity.GetConvertValue(EEPROM [3],0,false,true,Enums.Convert_Type.NULL);

				// The type labels are read from the stored bytes, so a pending type choice is not
				// shown here until it has been saved and read back.
				CheckType();
			}

		}

		//
		public void UpdateSaveInfo()
		{
			// Every check below compares with EEPROM and uses switches and icons from panels 3 and
			// 4, so all three must exist.
			if (EEPROM==null || Lay3info_ll==null || Lay4info_ll==null)
				return;

			// Each switch row shows its red save icon when the switch differs from its stored bit,
			// using the same bits that GetNewEEPROM writes.
			if (info3_r_ch_switch.Checked  != ((EEPROM[4] & 0x01)!= 0 ? true : false))
				info3_r_ch_iv.Visibility=ViewStates.Visible;
			else
				info3_r_ch_iv.Visibility=ViewStates.Invisible;


			if (info3_correct_switch.Checked  != ((EEPROM[4] & 0x02)!= 0 ? true : false))
				info3_correct_iv.Visibility=ViewStates.Visible;
			else
				info3_correct_iv.Visibility=ViewStates.Invisible;


			if (info3_flash_switch.Checked  != ((EEPROM[4] & 0x04)!= 0 ? true : false))
				info3_flash_iv.Visibility=ViewStates.Visible;
			else
				info3_flash_iv.Visibility=ViewStates.Invisible;


			if (info3_iso_switch.Checked  != ((EEPROM[4] & 0x08)!= 0 ? true : false))
				info3_iso_iv.Visibility=ViewStates.Visible;
			else
				info3_iso_iv.Visibility=ViewStates.Invisible;

			if (info3_rg_switch.Checked  != ((EEPROM[4] & 0x10)!= 0 ? true : false))
				info3_rg_iv.Visibility=ViewStates.Visible;
			else
				info3_rg_iv.Visibility=ViewStates.Invisible;

			// Timeout is compared with bit 0x80 of byte 5, not byte 4.
			if (info3_timeout_switch.Checked  != ((EEPROM[5] & 0x80)!= 0 ? true : false))
				info3_timeout_iv.Visibility=ViewStates.Visible;
			else
				info3_timeout_iv.Visibility=ViewStates.Invisible;


			if (info3_01_switch.Checked  != ((EEPROM[4] & 0x20)!= 0 ? true : false))
				info3_01_iv.Visibility=ViewStates.Visible;
			else
				info3_01_iv.Visibility=ViewStates.Invisible;


			// Value rows show the icon only for a pending value that differs from the stored one
			// after the shift by 55: temp_s 57 against a stored 112 stays hidden, and 58 shows it.
			if(temp_s!=-1 && temp_s!=EEPROM[1]-55)
				info4_temp_s_iv.Visibility=ViewStates.Visible;
			else
				info4_temp_s_iv.Visibility=ViewStates.Invisible;

			if(temp_r!=-1 && temp_r!=EEPROM[2]-55)
				info4_temp_r_iv.Visibility=ViewStates.Visible;
			else
				info4_temp_r_iv.Visibility=ViewStates.Invisible;

			// Time is compared unshifted, so a pending 66 against a stored 66 keeps the icon
			// hidden.
			if(time!=-1 && time!=EEPROM[3])
				info4_time_iv.Visibility=ViewStates.Visible;
			else
				info4_time_iv.Visibility=ViewStates.Invisible;
		}
	}
}
