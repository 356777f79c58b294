/*
 * Builds and refreshes a service screen fragment that shows device status from a status-ID byte
 * array (StID) and editable settings from an EEPROM byte array. OnCreateView inflates the row
 * templates once. CreateInfo1 to CreateInfo4 attach those rows, with dividers, to four containers
 * found in the host activity, and CheckRotate and UpdateLayout rebuild them when the orientation
 * changes. Data comes in through UpdateStID and UpdateEEPROM, which fill the rows through
 * UpdateInfo1 to UpdateInfo4 and UpdateSaveInfo. Edits stay in the switches and in the static cc
 * and oc values until GetNewEEPROM packs them into a copy of the EEPROM bytes, and red save icons
 * that call parent.SaveEEPROM mark rows that differ from the stored bytes.
 */
using System;

using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

using Java.Lang;

using Orientation = Android.Widget.Orientation;
using Math = System.Math;
using Android.Support.V4.Widget;
using Enums;
using Android.App;

namespace IXBENEX.Droid
{
	/// <summary>
	/// Support-library fragment hosted by Menu_service_fr. Every row view is inflated once and kept
	/// in a field, so each rebuild reuses the same view objects instead of inflating new ones.
	/// </summary>
	public class service_bsa_0x0C_0x0D : Android.Support.V4.App.Fragment
	{
		/// <summary>
		/// Static, so every instance of this fragment shares one reference, and the constructor of
		/// the latest instance overwrites it. It is used as the Context for dividers and for the
		/// value conversion calls.
		/// </summary>
		static MainActivity activity;
		View rootView;
		Menu_service_fr parent;
		LinearLayout parentView;
		LinearLayout LayOut_ll1, LayOut_ll2;

		/// <summary>
		/// Copied from Menu_service_fr.full_hardware in the constructor, in OnActivityCreated and
		/// in UpdateLayout. It controls whether rows are passed as enabled to ElementsEnable and
		/// whether the cc and oc values respond to clicks.
		/// </summary>
		bool isFullHardware;

		/// <summary>
		/// Last status array passed to UpdateStID. UpdateInfo2 reads indices 3 to 8 and UpdateInfo1
		/// reads index 1.
		/// </summary>
		byte[] StID = null;
		/// <summary>
		/// Last EEPROM image accepted by UpdateEEPROM. It stays null until then, and while it is
		/// null SendRequest, GetNewEEPROM and the UpdateInfo2 to UpdateInfo4 methods all do
		/// nothing.
		/// </summary>
		byte[] EEPROM = null;

		#region Info1
		/// <summary>
		/// First section: an alarm row and an EEPROM-state row, both built from the icon template.
		/// </summary>
		RelativeLayout infoView1_1;
		RelativeLayout infoView1_2;

		LinearLayout Lay1info_ll;

		TextView info1_alarm_txt, info1_alarm_info;
		TextView info1_eeprom_txt, info1_eeprom_info;

		ImageView info1_alarm_iv;
		ImageView info1_eeprom_iv;
		#endregion

		#region Info2
		/// <summary>
		/// Second section: four channel rows and a temperature row. Each row shows a converted
		/// value in its *_txt_ext view and a state line in its *_info view.
		/// </summary>
		RelativeLayout infoView2_1;
		RelativeLayout infoView2_2;
		RelativeLayout infoView2_3;
		RelativeLayout infoView2_4;
		RelativeLayout infoView2_5;

		LinearLayout Lay2info_ll;

		TextView info2_ch1_txt, info2_ch1_txt_ext, info2_ch1_info;
		ImageView info2_ch1_iv;

		TextView info2_ch2_txt, info2_ch2_txt_ext, info2_ch2_info;
		ImageView info2_ch2_iv;

		TextView info2_ch3_txt, info2_ch3_txt_ext, info2_ch3_info;
		ImageView info2_ch3_iv;

		TextView info2_ch4_txt, info2_ch4_txt_ext, info2_ch4_info;
		ImageView info2_ch4_iv;

		TextView info2_temp_txt, info2_temp_txt_ext, info2_temp_info;
		ImageView info2_temp_iv;
		#endregion

		#region Info3
		/// <summary>
		/// Third section: four single-switch rows mapped to bits of EEPROM[1] and EEPROM[5], each
		/// with a hidden save icon.
		/// </summary>
		LinearLayout Lay3info_ll;
		RelativeLayout infoView3_1;
		RelativeLayout infoView3_2;
		RelativeLayout infoView3_3;
		RelativeLayout infoView3_4;

		TextView info3_adr_exp_txt, info3_adr_exp_info;
		Switch info3_adr_exp_switch;
		ImageView info3_adr_exp_iv;

		TextView info3_flash_txt, info3_flash_info;
		Switch info3_flash_switch;
		ImageView info3_flash_iv;

		TextView info3_iso_txt, info3_iso_info;
		Switch info3_iso_switch;
		ImageView info3_iso_iv;

		TextView info3_rg_txt, info3_rg_info;
		Switch info3_rg_switch;
		ImageView info3_rg_iv;
		#endregion

		#region Info4
		/// <summary>
		/// Fourth section: four two-switch output rows mapped to EEPROM[3], followed by cc, oc and
		/// kz value rows.
		/// </summary>
		LinearLayout Lay4info_ll;
		RelativeLayout infoView4_1;
		RelativeLayout infoView4_2;
		RelativeLayout infoView4_3;
		RelativeLayout infoView4_4;
		RelativeLayout infoView4_5;
		RelativeLayout infoView4_6;
		RelativeLayout infoView4_7;
        
		TextView info4_out1_txt, info4_out1_info;
		Switch info4_out1_sw1, info4_out1_sw2;
		ImageView info4_out1_iv;

		TextView info4_out2_txt, info4_out2_info;
		Switch info4_out2_sw1, info4_out2_sw2;
		ImageView info4_out2_iv;

		TextView info4_out3_txt, info4_out3_info;
		Switch info4_out3_sw1, info4_out3_sw2;
		ImageView info4_out3_iv;

		TextView info4_out4_txt, info4_out4_info;
		Switch info4_out4_sw1, info4_out4_sw2;
		ImageView info4_out4_iv;

		TextView info4_cc_txt, info4_cc_txt_ext, info4_cc_info;
		ImageView info4_cc_iv;

		TextView info4_oc_txt, info4_oc_txt_ext, info4_oc_info;
		ImageView info4_oc_iv;

		TextView info4_kz_txt, info4_kz_txt_ext, info4_kz_info;
		ImageView info4_kz_iv;
		#endregion

		/// <summary>
		/// Remembers which value dialog is open, so that GetRequestAnswear knows which of cc, oc or
		/// kz the answer belongs to.
		/// </summary>
		Dialog_request dialog_req;
		/// <summary>
		/// Pending values picked in dialogs. -1 means no edit is pending. They are static, so all
		/// instances share them, and ResetSaveData clears them.
		/// </summary>
		static int cc, oc, kz;

		/// <summary>
		/// Stores the host activity and the parent menu. The parent is used for dialogs, saving and
		/// EEPROM requests.
		/// </summary>
		public service_bsa_0x0C_0x0D(MainActivity _activity, Menu_service_fr _parent)
		{
			activity = _activity;
			parent = _parent;

			isFullHardware = Menu_service_fr.full_hardware;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// Keeps this fragment instance, and with it StID, EEPROM and the inflated rows, across
			// activity recreation on configuration changes.
			RetainInstance = true;
		}

		/// <summary>
		/// Inflates the screen layout and the row templates. The rows are not attached here;
		/// CreateInfo1 to CreateInfo4 attach them later, once the activity's containers can be
		/// found.
		/// </summary>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			rootView = inflater.Inflate(Resource.Layout.layout_service_settings, container, false);

			// Inflating with attachToRoot false gives each row layout params for the container
			// type but no parent, so the rows can later be added to the section containers.
			infoView1_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.status_view_with_icon, container, false);
			infoView1_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.status_view_with_icon, container, false);

			infoView2_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.status_view_with_icon, container, false);
			infoView2_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.status_view_with_icon, container, false);
			infoView2_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.status_view_with_icon, container, false);
			infoView2_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.status_view_with_icon, container, false);
			infoView2_5 = (RelativeLayout)inflater.Inflate(Resource.Layout.status_view_with_icon, container, false);

			// Single-switch rows for the third section.
			infoView3_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.status_view_with_switch, container, false);
			infoView3_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.status_view_with_switch, container, false);
			infoView3_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.status_view_with_switch, container, false);
			infoView3_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.status_view_with_switch, container, false);

			// Two-switch rows for the four outputs. Rows 4_5 to 4_7 use the icon template because
			// they show a value instead of switches.
			infoView4_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.status_view_with_two_switch, container, false);
			infoView4_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.status_view_with_two_switch, container, false);
			infoView4_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.status_view_with_two_switch, container, false);
			infoView4_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.status_view_with_two_switch, container, false);
			infoView4_5 = (RelativeLayout)inflater.Inflate(Resource.Layout.status_view_with_icon, container, false);
            infoView4_6 = (RelativeLayout)inflater.Inflate(Resource.Layout.status_view_with_icon, container, false);
			infoView4_7 = (RelativeLayout)inflater.Inflate(Resource.Layout.status_view_with_icon, container, false);

			// The inflated layout is wrapped in a fresh LinearLayout, and that wrapper is what the
			// fragment returns as its view.
			parentView = new LinearLayout(Activity);
			parentView.AddView(rootView);

			return parentView;
		}

		/// <summary>
		/// Runs after the activity exists, which the CreateInfo methods need because they look up
		/// their containers through Activity.FindViewById.
		/// </summary>
		public override void OnActivityCreated(Bundle savedInstanceState)
		{
			base.OnActivityCreated(savedInstanceState);

			// The rows are built before ResetSaveData runs, and CheckRotate then builds them a
			// second time with the right orientation.
			UpdateLayout();
			// Clears any pending cc, oc or kz value, including one left by an earlier instance
			// through the static fields.
			ResetSaveData();
			isFullHardware = Menu_service_fr.full_hardware;


			CheckRotate();
		}

		/// <summary>
		/// With the instance retained, a configuration change only re-runs CheckRotate, which sets
		/// the orientation and rebuilds the sections.
		/// </summary>
		public override void OnConfigurationChanged(Configuration newConfig)
		{
			base.OnConfigurationChanged(newConfig);
			CheckRotate();
		}

		/// <summary>
		/// Picks the orientation of the two outer containers from the display size and then
		/// rebuilds all sections. Null checks skip a container that is not in the current layout.
		/// </summary>
		void CheckRotate()
		{
			LayOut_ll1 = (LinearLayout)Activity.FindViewById(Resource.Id.LayOut_ll1);
			LayOut_ll2 = (LinearLayout)Activity.FindViewById(Resource.Id.LayOut_ll2);

			// Width greater than height, for example 1920 by 1080, lays the two containers out
			// side by side. A square or portrait display stacks them vertically.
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
		/// Rebuilds all four sections in order. Each CreateInfo method returns early if its
		/// container is missing, so a section can be skipped without affecting the others.
		/// </summary>
		void UpdateLayout()
		{
			// Refreshed on every rebuild, so a change to full_hardware takes effect at the next
			// layout update.
			isFullHardware = Menu_service_fr.full_hardware;


			CreateInfo1();
			CreateInfo2();
			CreateInfo3();
			CreateInfo4();
		}

		/// <summary>
		/// Attaches the alarm and EEPROM-state rows under a header divider. It returns without
		/// building anything if the activity has no Lay1info_ll.
		/// </summary>
		void CreateInfo1()
		{
			Lay1info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.Lay1info_ll);
			if (Lay1info_ll != null)
			{
				// The same row objects are added on every rebuild, and Android refuses to add a
				// view that already has a parent, so the old children must be removed first.
				Lay1info_ll.RemoveAllViews();
				while (Lay1info_ll.ChildCount != 0)
				{ }
			}
			else
				return;


			// Header divider. It is a TextView with the section title on the accent background,
			// sized two sp below the base text size.
			TextView divider = new TextView(activity);
			LinearLayout.LayoutParams divider_params_mylp = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
			divider_params_mylp.SetMargins(5, 5, 5, 5);
			divider.LayoutParameters = divider_params_mylp;
			divider.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorAccentTrans)));
			divider.SetTextSize(Android.Util.ComplexUnitType.Sp, (float)MainActivity.TextSize - 2);
			divider.Text = StringNames.service_info1;




			info1_alarm_iv = (ImageView)infoView1_1.FindViewById(Resource.Id.icon_iv);
			// This LayoutParams object is later assigned to the EEPROM row's icon as well, so both
			// icons share one size. For example, a TextSize of 15 gives (int)37.5, which is 37 sp
			// converted to pixels.
			RelativeLayout.LayoutParams iv_params = (RelativeLayout.LayoutParams)info1_alarm_iv.LayoutParameters;
			iv_params.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5f), this.Resources.DisplayMetrics);
			iv_params.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5f), this.Resources.DisplayMetrics);
			info1_alarm_iv.LayoutParameters = iv_params;
			info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));


			info1_alarm_txt = (TextView)infoView1_1.FindViewById(Resource.Id.name_tv);
			info1_alarm_txt.Text = StringNames.Alarm_signal;
			info1_alarm_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);


			info1_alarm_info = (TextView)infoView1_1.FindViewById(Resource.Id.info_name_tv);
			info1_alarm_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);


			// Thin separator: full width and 2 pixels high.
			LinearLayout.LayoutParams divider_params = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
			divider_params_mylp.SetMargins(5, 5, 5, 5);
			TextView divider2 = new TextView(activity) { LayoutParameters = divider_params };
			divider2.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorAccentTrans)));


			info1_eeprom_iv = (ImageView)infoView1_2.FindViewById(Resource.Id.icon_iv);
			info1_eeprom_iv.LayoutParameters = iv_params;
			info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));


			info1_eeprom_txt = (TextView)infoView1_2.FindViewById(Resource.Id.name_tv);
			info1_eeprom_txt.Text = StringNames.eeprom;
			info1_eeprom_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);

			// Centers the name vertically while its info line is Gone. UpdateInfo1 removes this
			// rule once the info line is shown.
			RelativeLayout.LayoutParams name_params = (RelativeLayout.LayoutParams)infoView1_2.FindViewById(Resource.Id.name_tv).LayoutParameters;
			name_params.AddRule(LayoutRules.CenterVertical);
			info1_eeprom_txt.LayoutParameters = name_params;

			info1_eeprom_info = (TextView)infoView1_2.FindViewById(Resource.Id.info_name_tv);
			info1_eeprom_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			// Stays hidden until UpdateInfo1 writes a state into it.
			info1_eeprom_info.Visibility = ViewStates.Gone;


			// The order here is the on-screen order: header, alarm row, separator, EEPROM row.
			Lay1info_ll.AddView(divider);
			Lay1info_ll.AddView(infoView1_1);
			Lay1info_ll.AddView(divider2);
			Lay1info_ll.AddView(infoView1_2);
		}

		/// <summary>
		/// Builds the measurement section: four channel rows and a temperature row. Each row has an
		/// icon, a centered name, a hidden state line and a bold value box that UpdateInfo2 fills.
		/// </summary>
		void CreateInfo2()
		{
			Lay2info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.Lay2info_ll);
			if (Lay2info_ll != null)
			{
				Lay2info_ll.RemoveAllViews();
				while (Lay2info_ll.ChildCount != 0)
				{ }
			}
			else
				return;


			TextView divider = new TextView(activity);
			LinearLayout.LayoutParams divider_params_mylp = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
			divider_params_mylp.SetMargins(5, 5, 5, 5);
			divider.LayoutParameters = divider_params_mylp;
			divider.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorAccentTrans)));
			divider.SetTextSize(Android.Util.ComplexUnitType.Sp, (float)MainActivity.TextSize - 2);
			divider.Text = StringNames.service_info2;



			info2_ch1_iv = (ImageView)infoView2_1.FindViewById(Resource.Id.icon_iv);
			RelativeLayout.LayoutParams iv_params = (RelativeLayout.LayoutParams)info2_ch1_iv.LayoutParameters;
			iv_params.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5f), this.Resources.DisplayMetrics);
			iv_params.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5f), this.Resources.DisplayMetrics);
			info2_ch1_iv.LayoutParameters = iv_params;
			info2_ch1_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

			// The name is centered vertically while the state line below it is Gone.
			RelativeLayout.LayoutParams name_params = (RelativeLayout.LayoutParams)infoView2_1.FindViewById(Resource.Id.name_tv).LayoutParameters;
			name_params.AddRule(LayoutRules.CenterVertical);
			info2_ch1_txt = (TextView)infoView2_1.FindViewById(Resource.Id.name_tv);
			info2_ch1_txt.Text = StringNames.Out1_full;
			info2_ch1_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info2_ch1_txt.LayoutParameters = name_params;

			info2_ch1_info = (TextView)infoView2_1.FindViewById(Resource.Id.info_name_tv);
			info2_ch1_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info2_ch1_info.Visibility = ViewStates.Gone;

			// Value box for the converted channel reading. It starts empty until UpdateInfo2 runs
			// with both StID and EEPROM present.
			info2_ch1_txt_ext = (TextView)infoView2_1.FindViewById(Resource.Id.info_tv);
			info2_ch1_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info2_ch1_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
			info2_ch1_txt_ext.SetBackgroundResource(Resource.Color.colorPrimary);


			// The first separator reuses the params pattern of CreateInfo1. Later separators each
			// get their own 2-pixel LayoutParams object.
			LinearLayout.LayoutParams divider_params = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
			divider_params_mylp.SetMargins(5, 5, 5, 5);
			TextView divider2 = new TextView(activity) { LayoutParameters = divider_params };
			divider2.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorAccentTrans)));



			info2_ch2_iv = (ImageView)infoView2_2.FindViewById(Resource.Id.icon_iv);
			info2_ch2_iv.LayoutParameters = iv_params;
			info2_ch2_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

			RelativeLayout.LayoutParams name_params2 = (RelativeLayout.LayoutParams)infoView2_2.FindViewById(Resource.Id.name_tv).LayoutParameters;
			name_params2.AddRule(LayoutRules.CenterVertical);
			info2_ch2_txt = (TextView)infoView2_2.FindViewById(Resource.Id.name_tv);
			info2_ch2_txt.Text = StringNames.Out2_full;
			info2_ch2_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info2_ch2_txt.LayoutParameters = name_params2;

			info2_ch2_info = (TextView)infoView2_2.FindViewById(Resource.Id.info_name_tv);
			info2_ch2_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info2_ch2_info.Visibility = ViewStates.Gone;

			info2_ch2_txt_ext = (TextView)infoView2_2.FindViewById(Resource.Id.info_tv);
			info2_ch2_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info2_ch2_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
			info2_ch2_txt_ext.SetBackgroundResource(Resource.Color.colorPrimary);


			LinearLayout.LayoutParams divider_params2 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
			TextView divider3 = new TextView(activity) { LayoutParameters = divider_params2 };
			divider3.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorAccentTrans)));


			info2_ch3_iv = (ImageView)infoView2_3.FindViewById(Resource.Id.icon_iv);
			info2_ch3_iv.LayoutParameters = iv_params;
			info2_ch3_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

			RelativeLayout.LayoutParams name_params3 = (RelativeLayout.LayoutParams)infoView2_3.FindViewById(Resource.Id.name_tv).LayoutParameters;
			name_params3.AddRule(LayoutRules.CenterVertical);
			info2_ch3_txt = (TextView)infoView2_3.FindViewById(Resource.Id.name_tv);
			info2_ch3_txt.Text = StringNames.Out3_full;
			info2_ch3_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info2_ch3_txt.LayoutParameters = name_params3;

			info2_ch3_info = (TextView)infoView2_3.FindViewById(Resource.Id.info_name_tv);
			info2_ch3_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info2_ch3_info.Visibility = ViewStates.Gone;

			info2_ch3_txt_ext = (TextView)infoView2_3.FindViewById(Resource.Id.info_tv);
			info2_ch3_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info2_ch3_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
			info2_ch3_txt_ext.SetBackgroundResource(Resource.Color.colorPrimary);


			LinearLayout.LayoutParams divider_params3 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
			TextView divider4 = new TextView(activity) { LayoutParameters = divider_params3 };
			divider4.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorAccentTrans)));



			info2_ch4_iv = (ImageView)infoView2_4.FindViewById(Resource.Id.icon_iv);
			info2_ch4_iv.LayoutParameters = iv_params;
			info2_ch4_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

			RelativeLayout.LayoutParams name_params4 = (RelativeLayout.LayoutParams)infoView2_4.FindViewById(Resource.Id.name_tv).LayoutParameters;
			name_params4.AddRule(LayoutRules.CenterVertical);
			info2_ch4_txt = (TextView)infoView2_4.FindViewById(Resource.Id.name_tv);
			info2_ch4_txt.Text = StringNames.Out4_full;
			info2_ch4_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info2_ch4_txt.LayoutParameters = name_params4;

			info2_ch4_info = (TextView)infoView2_4.FindViewById(Resource.Id.info_name_tv);
			info2_ch4_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info2_ch4_info.Visibility = ViewStates.Gone;

			info2_ch4_txt_ext = (TextView)infoView2_4.FindViewById(Resource.Id.info_tv);
			info2_ch4_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info2_ch4_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
			info2_ch4_txt_ext.SetBackgroundResource(Resource.Color.colorPrimary);


			LinearLayout.LayoutParams divider_params4 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
			TextView divider5 = new TextView(activity) { LayoutParameters = divider_params4 };
			divider5.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorAccentTrans)));


			info2_temp_iv = (ImageView)infoView2_5.FindViewById(Resource.Id.icon_iv);
			info2_temp_iv.LayoutParameters = iv_params;
			info2_temp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

			RelativeLayout.LayoutParams name_params5 = (RelativeLayout.LayoutParams)infoView2_5.FindViewById(Resource.Id.name_tv).LayoutParameters;
			name_params5.AddRule(LayoutRules.CenterVertical);
			info2_temp_txt = (TextView)infoView2_5.FindViewById(Resource.Id.name_tv);
			info2_temp_txt.Text = StringNames.Temperature_full;
			info2_temp_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info2_temp_txt.LayoutParameters = name_params5;

			info2_temp_info = (TextView)infoView2_5.FindViewById(Resource.Id.info_name_tv);
			info2_temp_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info2_temp_info.Visibility = ViewStates.Gone;

			info2_temp_txt_ext = (TextView)infoView2_5.FindViewById(Resource.Id.info_tv);
			info2_temp_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info2_temp_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
			info2_temp_txt_ext.SetBackgroundResource(Resource.Color.colorPrimary);


			// Header first, then each row preceded by a separator, giving ten children in this
			// container.
			Lay2info_ll.AddView(divider);
			Lay2info_ll.AddView(infoView2_1);
			Lay2info_ll.AddView(divider2);
			Lay2info_ll.AddView(infoView2_2);
			Lay2info_ll.AddView(divider3);
			Lay2info_ll.AddView(infoView2_3);
			Lay2info_ll.AddView(divider4);
			Lay2info_ll.AddView(infoView2_4);
			Lay2info_ll.AddView(divider5);
			Lay2info_ll.AddView(infoView2_5);
		}

		/// <summary>
		/// Builds the operating-mode section: four switch rows, each with a red save icon that
		/// starts invisible and is wired to SaveClick.
		/// </summary>
		void CreateInfo3()
		{
			Lay3info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.Lay3info_ll);
			if (Lay3info_ll != null)
			{
				Lay3info_ll.RemoveAllViews();
				while (Lay3info_ll.ChildCount != 0)
				{ }
			}
			else
				return;



			TextView divider = new TextView(activity);
			LinearLayout.LayoutParams divider_params_mylp = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
			divider_params_mylp.SetMargins(5, 5, 5, 5);
			divider.LayoutParameters = divider_params_mylp;
			divider.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorAccentTrans)));
			divider.SetTextSize(Android.Util.ComplexUnitType.Sp, (float)MainActivity.TextSize - 2);
			divider.Text = StringNames.Mode_work;



			info3_flash_iv = (ImageView)infoView3_1.FindViewById(Resource.Id.icon_iv);
			RelativeLayout.LayoutParams iv_params = (RelativeLayout.LayoutParams)info3_flash_iv.LayoutParameters;
			iv_params.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5f), this.Resources.DisplayMetrics);
			iv_params.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5f), this.Resources.DisplayMetrics);
			info3_flash_iv.LayoutParameters = iv_params;
			// The save icon stays invisible until UpdateSaveInfo finds that the switch differs
			// from the stored bit.
			info3_flash_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info3_flash_iv.Visibility = ViewStates.Invisible;
			// Unsubscribing before subscribing keeps exactly one SaveClick handler on the icon,
			// even though this method runs again on every rebuild against the same view.
			info3_flash_iv.Click -= SaveClick;
			info3_flash_iv.Click += SaveClick;

			RelativeLayout.LayoutParams name_params = (RelativeLayout.LayoutParams)infoView3_1.FindViewById(Resource.Id.name_tv).LayoutParameters;
			name_params.AddRule(LayoutRules.CenterVertical);
			info3_flash_txt = (TextView)infoView3_1.FindViewById(Resource.Id.name_tv);
			info3_flash_txt.Text = StringNames.Flash_in_d;
			info3_flash_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info3_flash_txt.LayoutParameters = name_params;

			info3_flash_info = (TextView)infoView3_1.FindViewById(Resource.Id.info_name_tv);
			info3_flash_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info3_flash_info.Visibility = ViewStates.Gone;

			info3_flash_switch = (Switch)infoView3_1.FindViewById(Resource.Id.switch_name);
			info3_flash_switch.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info3_flash_switch.SetTypeface(null, TypefaceStyle.Bold);
			// Hands the row and the isFullHardware flag to Menu_service_fr.ElementsEnable, so that
			// the row's state follows the hardware mode.
			Menu_service_fr.ElementsEnable(infoView3_1, isFullHardware);





			LinearLayout.LayoutParams divider_params = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
			divider_params_mylp.SetMargins(5, 5, 5, 5);
			TextView divider2 = new TextView(activity) { LayoutParameters = divider_params };
			divider2.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorAccentTrans)));


			info3_iso_iv = (ImageView)infoView3_2.FindViewById(Resource.Id.icon_iv);
			info3_iso_iv.LayoutParameters = iv_params;
			info3_iso_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info3_iso_iv.Visibility = ViewStates.Invisible;
			info3_iso_iv.Click -= SaveClick;
			info3_iso_iv.Click += SaveClick;

			RelativeLayout.LayoutParams name_params2 = (RelativeLayout.LayoutParams)infoView3_2.FindViewById(Resource.Id.name_tv).LayoutParameters;
			name_params2.AddRule(LayoutRules.CenterVertical);
			info3_iso_txt = (TextView)infoView3_2.FindViewById(Resource.Id.name_tv);
			info3_iso_txt.Text = StringNames.iso0a;
			info3_iso_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info3_iso_txt.LayoutParameters = name_params2;

			info3_iso_info = (TextView)infoView3_2.FindViewById(Resource.Id.info_name_tv);
			info3_iso_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info3_iso_info.Visibility = ViewStates.Gone;

			info3_iso_switch = (Switch)infoView3_2.FindViewById(Resource.Id.switch_name);
			info3_iso_switch.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info3_iso_switch.SetTypeface(null, TypefaceStyle.Bold);
			Menu_service_fr.ElementsEnable(infoView3_2, isFullHardware);



			// Dividers 3 and 4 share the divider_params object of divider2. All three separators
			// have the same size.
			TextView divider3 = new TextView(activity) { LayoutParameters = divider_params };
			divider3.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorAccentTrans)));


			info3_rg_iv = (ImageView)infoView3_3.FindViewById(Resource.Id.icon_iv);
			info3_rg_iv.LayoutParameters = iv_params;
			info3_rg_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info3_rg_iv.Visibility = ViewStates.Invisible;
			info3_rg_iv.Click -= SaveClick;
			info3_rg_iv.Click += SaveClick;

			RelativeLayout.LayoutParams name_params3 = (RelativeLayout.LayoutParams)infoView3_3.FindViewById(Resource.Id.name_tv).LayoutParameters;
			name_params3.AddRule(LayoutRules.CenterVertical);
			info3_rg_txt = (TextView)infoView3_3.FindViewById(Resource.Id.name_tv);
			info3_rg_txt.Text = StringNames.rg_led;
			info3_rg_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info3_rg_txt.LayoutParameters = name_params3;


			info3_rg_info = (TextView)infoView3_3.FindViewById(Resource.Id.info_name_tv);
			info3_rg_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info3_rg_info.Visibility = ViewStates.Gone;


			info3_rg_switch = (Switch)infoView3_3.FindViewById(Resource.Id.switch_name);
			info3_rg_switch.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info3_rg_switch.SetTypeface(null, TypefaceStyle.Bold);
			Menu_service_fr.ElementsEnable(infoView3_3, isFullHardware);

			TextView divider4 = new TextView(activity) { LayoutParameters = divider_params };
			divider4.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorAccentTrans)));


			info3_adr_exp_iv = (ImageView)infoView3_4.FindViewById(Resource.Id.icon_iv);
			info3_adr_exp_iv.LayoutParameters = iv_params;
			info3_adr_exp_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info3_adr_exp_iv.Visibility = ViewStates.Invisible;
			info3_adr_exp_iv.Click -= SaveClick;
			info3_adr_exp_iv.Click += SaveClick;

			RelativeLayout.LayoutParams name_params4 = (RelativeLayout.LayoutParams)infoView3_4.FindViewById(Resource.Id.name_tv).LayoutParameters;
			name_params4.AddRule(LayoutRules.CenterVertical);
			info3_adr_exp_txt = (TextView)infoView3_4.FindViewById(Resource.Id.name_tv);
			info3_adr_exp_txt.Text = StringNames.Adr_exp;
			info3_adr_exp_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info3_adr_exp_txt.LayoutParameters = name_params4;



			info3_adr_exp_info = (TextView)infoView3_4.FindViewById(Resource.Id.info_name_tv);
			info3_adr_exp_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info3_adr_exp_info.Visibility = ViewStates.Gone;



			info3_adr_exp_switch = (Switch)infoView3_4.FindViewById(Resource.Id.switch_name);
			info3_adr_exp_switch.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info3_adr_exp_switch.SetTypeface(null, TypefaceStyle.Bold);
			Menu_service_fr.ElementsEnable(infoView3_4, isFullHardware);




			// Container order: header, flash row, iso row, rg row, adr_exp row. This order does
			// not follow the bit order used in UpdateInfo3.
			Lay3info_ll.AddView(divider);
			Lay3info_ll.AddView(infoView3_1);
			Lay3info_ll.AddView(divider2);
			Lay3info_ll.AddView(infoView3_2);
			Lay3info_ll.AddView(divider3);
			Lay3info_ll.AddView(infoView3_3);
			Lay3info_ll.AddView(divider4);
			Lay3info_ll.AddView(infoView3_4);
		}

		/// <summary>
		/// Builds the output section: four rows with two switches each for EEPROM[3], then the cc
		/// and oc rows, whose values open a dialog on click, and a kz row that only displays a
		/// value.
		/// </summary>
		void CreateInfo4()
		{
			Lay4info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.Lay4info_ll);
			if (Lay4info_ll != null)
			{
				Lay4info_ll.RemoveAllViews();
				while (Lay4info_ll.ChildCount != 0)
				{ }
			}
			else
				return;


			TextView divider = new TextView(activity);
			LinearLayout.LayoutParams divider_params = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
			divider_params.SetMargins(5, 5, 5, 5);
			divider.LayoutParameters = divider_params;
			divider.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorAccentTrans)));
			divider.SetTextSize(Android.Util.ComplexUnitType.Sp, (float)MainActivity.TextSize - 2);
			divider.Text = StringNames.service_info4;

			info4_out1_iv = (ImageView)infoView4_1.FindViewById(Resource.Id.icon_iv);
			RelativeLayout.LayoutParams iv_params = (RelativeLayout.LayoutParams)info4_out1_iv.LayoutParameters;
			iv_params.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5f), this.Resources.DisplayMetrics);
			iv_params.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5f), this.Resources.DisplayMetrics);
			info4_out1_iv.LayoutParameters = iv_params;
			info4_out1_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_out1_iv.Visibility = ViewStates.Invisible;
			info4_out1_iv.Click -= SaveClick;
			info4_out1_iv.Click += SaveClick;

			RelativeLayout.LayoutParams name_params = (RelativeLayout.LayoutParams)infoView4_1.FindViewById(Resource.Id.name_tv).LayoutParameters;
			name_params.AddRule(LayoutRules.CenterVertical);
			info4_out1_txt = (TextView)infoView4_1.FindViewById(Resource.Id.name_tv);
			info4_out1_txt.Text = StringNames.Out1_full;
			info4_out1_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_out1_txt.LayoutParameters = name_params;

			info4_out1_info = (TextView)infoView4_1.FindViewById(Resource.Id.info_name_tv);
			info4_out1_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_out1_info.Visibility = ViewStates.Gone;

			// First switch of output 1. UpdateInfo4 sets it checked when bit 0 of EEPROM[3] is
			// clear, and GetNewEEPROM writes it back inverted.
			info4_out1_sw1 = (Switch)infoView4_1.FindViewById(Resource.Id.switch1_name);
			info4_out1_sw1.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_out1_sw1.SetTypeface(null, TypefaceStyle.Bold);


			// Second switch of output 1. It maps directly to bit 4 of EEPROM[3].
			info4_out1_sw2 = (Switch)infoView4_1.FindViewById(Resource.Id.switch2_name);
			info4_out1_sw2.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_out1_sw2.SetTypeface(null, TypefaceStyle.Bold);


			// The whole row, including both switches, is passed to ElementsEnable with the
			// hardware flag.
			Menu_service_fr.ElementsEnable(infoView4_1, isFullHardware);



			LinearLayout.LayoutParams divider_params1 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
			divider_params.SetMargins(5, 5, 5, 5);
			TextView divider2 = new TextView(activity) { LayoutParameters = divider_params1 };
			divider2.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorAccentTrans)));

			info4_out2_iv = (ImageView)infoView4_2.FindViewById(Resource.Id.icon_iv);
			info4_out2_iv.LayoutParameters = iv_params;
			info4_out2_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_out2_iv.Visibility = ViewStates.Invisible;
			info4_out2_iv.Click -= SaveClick;
			info4_out2_iv.Click += SaveClick;

			RelativeLayout.LayoutParams name_params2 = (RelativeLayout.LayoutParams)infoView4_2.FindViewById(Resource.Id.name_tv).LayoutParameters;
			name_params2.AddRule(LayoutRules.CenterVertical);
			info4_out2_txt = (TextView)infoView4_2.FindViewById(Resource.Id.name_tv);
			info4_out2_txt.Text = StringNames.Out2_full;
			info4_out2_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_out2_txt.LayoutParameters = name_params2;

			info4_out2_info = (TextView)infoView4_2.FindViewById(Resource.Id.info_name_tv);
			info4_out2_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_out2_info.Visibility = ViewStates.Gone;

			info4_out2_sw1 = (Switch)infoView4_2.FindViewById(Resource.Id.switch1_name);
			info4_out2_sw1.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_out2_sw1.SetTypeface(null, TypefaceStyle.Bold);


			info4_out2_sw2 = (Switch)infoView4_2.FindViewById(Resource.Id.switch2_name);
			info4_out2_sw2.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_out2_sw2.SetTypeface(null, TypefaceStyle.Bold);
			Menu_service_fr.ElementsEnable(infoView4_2, isFullHardware);





			LinearLayout.LayoutParams divider_params3 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
			TextView divider3 = new TextView(activity) { LayoutParameters = divider_params3 };
			divider3.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorAccentTrans)));


			info4_out3_iv = (ImageView)infoView4_3.FindViewById(Resource.Id.icon_iv);
			info4_out3_iv.LayoutParameters = iv_params;
			info4_out3_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_out3_iv.Visibility = ViewStates.Invisible;
			info4_out3_iv.Click -= SaveClick;
			info4_out3_iv.Click += SaveClick;

			RelativeLayout.LayoutParams name_params3 = (RelativeLayout.LayoutParams)infoView4_3.FindViewById(Resource.Id.name_tv).LayoutParameters;
			name_params3.AddRule(LayoutRules.CenterVertical);
			info4_out3_txt = (TextView)infoView4_3.FindViewById(Resource.Id.name_tv);
			info4_out3_txt.Text = StringNames.Out3_full;
			info4_out3_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_out3_txt.LayoutParameters = name_params3;

			info4_out3_info = (TextView)infoView4_3.FindViewById(Resource.Id.info_name_tv);
			info4_out3_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_out3_info.Visibility = ViewStates.Gone;

			info4_out3_sw1 = (Switch)infoView4_3.FindViewById(Resource.Id.switch1_name);
			info4_out3_sw1.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_out3_sw1.SetTypeface(null, TypefaceStyle.Bold);


			info4_out3_sw2 = (Switch)infoView4_3.FindViewById(Resource.Id.switch2_name);
			info4_out3_sw2.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_out3_sw2.SetTypeface(null, TypefaceStyle.Bold);
			Menu_service_fr.ElementsEnable(infoView4_3, isFullHardware);





			LinearLayout.LayoutParams divider_params4 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
			TextView divider4 = new TextView(activity) { LayoutParameters = divider_params4 };
			divider4.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorAccentTrans)));


			info4_out4_iv = (ImageView)infoView4_4.FindViewById(Resource.Id.icon_iv);
			info4_out4_iv.LayoutParameters = iv_params;
			info4_out4_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_out4_iv.Visibility = ViewStates.Invisible;
			info4_out4_iv.Click -= SaveClick;
			info4_out4_iv.Click += SaveClick;

			RelativeLayout.LayoutParams name_params4 = (RelativeLayout.LayoutParams)infoView4_4.FindViewById(Resource.Id.name_tv).LayoutParameters;
			name_params4.AddRule(LayoutRules.CenterVertical);
			info4_out4_txt = (TextView)infoView4_4.FindViewById(Resource.Id.name_tv);
			info4_out4_txt.Text = StringNames.Out4_full;
			info4_out4_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_out4_txt.LayoutParameters = name_params4;

			info4_out4_info = (TextView)infoView4_4.FindViewById(Resource.Id.info_name_tv);
			info4_out4_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_out4_info.Visibility = ViewStates.Gone;

			info4_out4_sw1 = (Switch)infoView4_4.FindViewById(Resource.Id.switch1_name);
			info4_out4_sw1.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_out4_sw1.SetTypeface(null, TypefaceStyle.Bold);

			info4_out4_sw2 = (Switch)infoView4_4.FindViewById(Resource.Id.switch2_name);
			info4_out4_sw2.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_out4_sw2.SetTypeface(null, TypefaceStyle.Bold);
			Menu_service_fr.ElementsEnable(infoView4_4, isFullHardware);





			LinearLayout.LayoutParams divider_params5 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
			TextView divider5 = new TextView(activity) { LayoutParameters = divider_params5 };
			divider5.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorAccentTrans)));


			info4_cc_iv = (ImageView)infoView4_5.FindViewById(Resource.Id.icon_iv);
			info4_cc_iv.LayoutParameters = iv_params;
			info4_cc_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			// The save icon for cc becomes visible only when a pending cc value differs from
			// EEPROM[4].
			info4_cc_iv.Visibility = ViewStates.Invisible;
			info4_cc_iv.Click -= SaveClick;
			info4_cc_iv.Click += SaveClick;

			RelativeLayout.LayoutParams name_params5 = (RelativeLayout.LayoutParams)infoView4_5.FindViewById(Resource.Id.name_tv).LayoutParameters;
			name_params5.AddRule(LayoutRules.CenterVertical);
			info4_cc_txt = (TextView)infoView4_5.FindViewById(Resource.Id.name_tv);
			info4_cc_txt.Text = StringNames.Lvl_cc;
			info4_cc_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_cc_txt.LayoutParameters = name_params5;

			info4_cc_info = (TextView)infoView4_5.FindViewById(Resource.Id.info_name_tv);
			info4_cc_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_cc_info.Visibility = ViewStates.Gone;

			info4_cc_txt_ext = (TextView)infoView4_5.FindViewById(Resource.Id.info_tv);
			info4_cc_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_cc_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
			info4_cc_txt_ext.SetBackgroundResource(Resource.Color.even_line);
			// Only with full hardware does a tap on the value reach CcTextClick and open the range
			// dialog.
			info4_cc_txt_ext.Clickable = isFullHardware;

			// The same unsubscribe-then-subscribe step as for SaveClick keeps a single dialog
			// handler across rebuilds.
			info4_cc_txt_ext.Click -= CcTextClick;
			info4_cc_txt_ext.Click += CcTextClick;

			Menu_service_fr.ElementsEnable(infoView4_5, isFullHardware);




			LinearLayout.LayoutParams divider_params6 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
			TextView divider6 = new TextView(activity) { LayoutParameters = divider_params6 };
			divider6.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorAccentTrans)));



			info4_oc_iv = (ImageView)infoView4_6.FindViewById(Resource.Id.icon_iv);
			info4_oc_iv.LayoutParameters = iv_params;
			info4_oc_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_oc_iv.Visibility = ViewStates.Invisible;
			info4_oc_iv.Click -= SaveClick;
			info4_oc_iv.Click += SaveClick;

			RelativeLayout.LayoutParams name_params6 = (RelativeLayout.LayoutParams)infoView4_6.FindViewById(Resource.Id.name_tv).LayoutParameters;
			name_params6.AddRule(LayoutRules.CenterVertical);
			info4_oc_txt = (TextView)infoView4_6.FindViewById(Resource.Id.name_tv);
			info4_oc_txt.Text = StringNames.Lvl_oc;
			info4_oc_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_oc_txt.LayoutParameters = name_params6;

			info4_oc_info = (TextView)infoView4_6.FindViewById(Resource.Id.info_name_tv);
			info4_oc_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_oc_info.Visibility = ViewStates.Gone;

			info4_oc_txt_ext = (TextView)infoView4_6.FindViewById(Resource.Id.info_tv);
			info4_oc_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_oc_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
			info4_oc_txt_ext.SetBackgroundResource(Resource.Color.even_line);
			info4_oc_txt_ext.Clickable = isFullHardware;
			info4_oc_txt_ext.Click -= OcTextClick;
			info4_oc_txt_ext.Click += OcTextClick;

			Menu_service_fr.ElementsEnable(infoView4_6, isFullHardware);





			LinearLayout.LayoutParams divider_params7 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
			TextView divider7 = new TextView(activity) { LayoutParameters = divider_params7 };
			divider7.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.colorAccentTrans)));



			info4_kz_iv = (ImageView)infoView4_7.FindViewById(Resource.Id.icon_iv);
			info4_kz_iv.LayoutParameters = iv_params;
			info4_kz_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			// The kz icon gets no click handler and no code here changes its visibility.
			info4_kz_iv.Visibility = ViewStates.Invisible;
			RelativeLayout.LayoutParams name_params7 = (RelativeLayout.LayoutParams)infoView4_7.FindViewById(Resource.Id.name_tv).LayoutParameters;
			name_params7.AddRule(LayoutRules.CenterVertical);
			info4_kz_txt = (TextView)infoView4_7.FindViewById(Resource.Id.name_tv);
			info4_kz_txt.Text = StringNames.Lvl_kz;
			info4_kz_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_kz_txt.LayoutParameters = name_params7;

			info4_kz_info = (TextView)infoView4_7.FindViewById(Resource.Id.info_name_tv);
			info4_kz_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_kz_info.Visibility = ViewStates.Gone;

			info4_kz_txt_ext = (TextView)infoView4_7.FindViewById(Resource.Id.info_tv);
			info4_kz_txt_ext.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_kz_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
			info4_kz_txt_ext.SetBackgroundResource(Resource.Color.even_line);
			// The kz row is always passed false, whatever the hardware mode, and its value box
			// gets no click handler, so kz has no edit path from this screen.
			Menu_service_fr.ElementsEnable(infoView4_7, false);





			// Header followed by seven rows with separators between them, giving fourteen
			// children.
			Lay4info_ll.AddView(divider);
			Lay4info_ll.AddView(infoView4_1);
			Lay4info_ll.AddView(divider2);
			Lay4info_ll.AddView(infoView4_2);
			Lay4info_ll.AddView(divider3);
			Lay4info_ll.AddView(infoView4_3);
			Lay4info_ll.AddView(divider4);
			Lay4info_ll.AddView(infoView4_4);
			Lay4info_ll.AddView(divider5);
			Lay4info_ll.AddView(infoView4_5);
			Lay4info_ll.AddView(divider6);
			Lay4info_ll.AddView(infoView4_6);
			Lay4info_ll.AddView(divider7);
			Lay4info_ll.AddView(infoView4_7);
		}

		/// <summary>
		/// Sets -1, the no-pending-edit marker that UpdateInfo4, UpdateSaveInfo and GetNewEEPROM
		/// test for.
		/// </summary>
		void ResetSaveData()
		{
			cc = -1;
			oc = -1;
			kz = -1;
		}

		/// <summary>
		/// Shared handler for every red save icon. Which icon was tapped does not matter, because
		/// the parent saves the whole EEPROM image.
		/// </summary>
		private void SaveClick(object a, EventArgs b)
		{
			parent.SaveEEPROM();
		}

		/// <summary>
		/// Opens the cc range dialog through SendRequest.
		/// </summary>
		private void CcTextClick(object a, EventArgs b)
		{
			SendRequest(Dialog_request.BKA_CC);
		}

		private void OcTextClick(object a, EventArgs b)
		{
			SendRequest(Dialog_request.BKA_OC);
		}

		/// <summary>
		/// Opens a parent dialog for one byte value. It passes the bounds 0 and 27 with the
		/// RANGE_0_27 conversion, the stored byte and the pending value, which is -1 when there is
		/// none.
		/// </summary>
		void SendRequest(Dialog_request request)
		{
			// Without an EEPROM image there is no current value to show, so no dialog opens and
			// dialog_req stays as it was.
			if (EEPROM == null) return;
			// Recorded before the dialog starts, so the answer routed back through
			// GetRequestAnswear lands in the right field.
			dialog_req = request;

			switch (dialog_req)
			{
				case Dialog_request.BKA_CC:
					// cc edits EEPROM[4] and oc edits EEPROM[2]. GetNewEEPROM writes them back to
					// those same indices.
					parent.StartDialog(StringNames.Lvl_cc, 0, 27, null, EEPROM[4], cc, Convert_Type.RANGE_0_27);
					break;
				case Dialog_request.BKA_OC:
					parent.StartDialog(StringNames.Lvl_oc, 0, 27, null, EEPROM[2], oc, Convert_Type.RANGE_0_27);
					break;
				case Dialog_request.BKA_KZ:
					// kz reads EEPROM[1], but no handler in this class sends BKA_KZ, and
					// GetNewEEPROM never writes kz back.
					parent.StartDialog(StringNames.Lvl_kz, 0, 27, null, EEPROM[1], kz, Convert_Type.RANGE_0_27);
					break;
			}
		}

		/// <summary>
		/// Receives the value chosen in the dialog and stores it as pending for the request
		/// recorded by SendRequest. It then redraws the value rows.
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

			// Clears the request, so a second answer with no open dialog matches no case and
			// changes nothing.
			dialog_req = Dialog_request.NULL;
			// Only the value boxes are redrawn here. Save icon visibility is recomputed later, in
			// UpdateSaveInfo.
			UpdateInfo4();
		}

		/// <summary>
		/// Packs the current switch states and pending values into a copy of EEPROM. It returns
		/// null when no EEPROM image has been received.
		/// </summary>
		internal byte[] GetNewEEPROM()
		{
			// Clone copies the byte array, so the stored EEPROM keeps the old bytes and
			// UpdateSaveInfo can still compare against them.
			byte[] backup = (byte[])EEPROM?.Clone();

			// All writes below assume the array has at least six bytes (index 5), the same length
			// that UpdateInfo3 requires.
			if (backup != null)
			{
				// Bit indices 2, 3 and 4 pair with the masks 0x04, 0x08 and 0x10 that UpdateInfo3
				// reads for these three switches.
				Bit_Operations.SetBit_State(ref backup[1], 2, info3_flash_switch.Checked);
				Bit_Operations.SetBit_State(ref backup[1], 3, info3_iso_switch.Checked);
				Bit_Operations.SetBit_State(ref backup[1], 4, info3_rg_switch.Checked);
				// A pending oc replaces byte 2; at -1 the byte keeps its stored value. For
				// example, oc = 12 writes 12, while oc = -1 with a stored 20 leaves 20.
				backup[2] = (byte)((oc != -1) ? oc : backup[2]);

			// First switches are written inverted, to match UpdateInfo4, which shows them checked
			// when the bit is 0. An unchecked switch therefore passes true for its bit.
			Bit_Operations.SetBit_State(ref backup[3], 0, !info4_out1_sw1.Checked);
			Bit_Operations.SetBit_State(ref backup[3], 1, !info4_out2_sw1.Checked);
			Bit_Operations.SetBit_State(ref backup[3], 2, !info4_out3_sw1.Checked);
			Bit_Operations.SetBit_State(ref backup[3], 3, !info4_out4_sw1.Checked);

			// Second switches map directly to bits 4 to 7, the same bits UpdateInfo2 reads to
			// choose between Norma and off.
			Bit_Operations.SetBit_State(ref backup[3], 4, info4_out1_sw2.Checked);
			Bit_Operations.SetBit_State(ref backup[3], 5, info4_out2_sw2.Checked);
			Bit_Operations.SetBit_State(ref backup[3], 6, info4_out3_sw2.Checked);
			Bit_Operations.SetBit_State(ref backup[3], 7, info4_out4_sw2.Checked);
			// A pending cc replaces byte 4, using the same -1 rule as oc.
			backup[4] = (byte)((cc != -1) ? cc : backup[4]);

				// Bit 0 of byte 5 pairs with the 0x01 mask that UpdateInfo3 reads for the adr_exp
				// switch.
				Bit_Operations.SetBit_State(ref backup[5], 0, info3_adr_exp_switch.Checked);
			}

			return backup;
		}

		/// <summary>
		/// Entry point for new status data. It stores the array, redraws the status sections and
		/// save icons, and asks the parent for EEPROM data while none has arrived.
		/// </summary>
		public void UpdateStID(byte[] _id)
		{
			StID = _id;

			// UpdateInfo1 reads StID[1] without a null or length check, so the array passed in
			// must have at least two bytes.
			UpdateInfo1();
			UpdateInfo2();
			UpdateSaveInfo();

			// Until the first EEPROM image arrives, every status update sends a new request to the
			// parent.
			if (EEPROM == null)
				parent.UpdateEEPROM();
		}
		/// <summary>
		/// Accepts a new EEPROM image only while the screen has window focus. It returns 1 when the
		/// image is not taken and 0 when it is stored and shown.
		/// </summary>
		public int UpdateEEPROM(byte[] _eeprom)
		{
			// When the image is refused, EEPROM keeps its old value or stays null, so UpdateStID
			// will go on requesting EEPROM data.
			if (rootView == null || !rootView.HasWindowFocus || !Lay3info_ll.HasWindowFocus)
				return 1;


			// The array is stored as passed. GetNewEEPROM works on a clone of it.
			EEPROM = _eeprom;

			// Switch rows are set first, then value rows. Save icon visibility is updated on the
			// next UpdateStID, through UpdateSaveInfo.
			UpdateInfo3();
			UpdateInfo4();

			return 0;
		}

		/// <summary>
		/// Shows the alarm confirmation from bit 0 of StID[1] and the EEPROM state from bit 0x0004
		/// of GetDeviceError.
		/// </summary>
		public void UpdateInfo1()
		{
			// Skips the update while section 1 has not been built, because the row fields would
			// not be set up yet.
			if (Lay1info_ll == null) return;

			int flags = Menu_service_fr.GetDeviceError();
			int ext_flags = Menu_service_fr.GetDeviceExtError(false);
			int ext_flags2 = Menu_service_fr.GetDeviceExtError(true);
			int statedevice = (int)Menu_service_fr.GetStateDevice();

			// A clear bit 0 selects icon 1 and the not-confirmed text, and a set bit 0 selects
			// icon 2. For example, StID[1] = 0x02 gives not confirmed, and 0x03 gives confirmed.
			if ((StID[1] & 0x01) == 0)
			{
				info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
				info1_alarm_info.Text = StringNames.Alarm_not_confirmed;
			}
			else
			{
				info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
				info1_alarm_info.Text = StringNames.Alarm_confirmed;
			}

			// Error bit 0x0004 shows the fault string resource with icon 2. Otherwise the row
			// shows Norma with icon 1.
			if ((flags & 0x0004) != 0)
			{
				info1_eeprom_info.SetText(Resource.String.fault);
				info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
			}
			else
            {
				info1_eeprom_info.Text = StringNames.Norma;
				info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
			}

			// Once the state line is visible, the name no longer needs vertical centering.
			info1_eeprom_info.Visibility = ViewStates.Visible;
			RelativeLayout.LayoutParams name_params = (RelativeLayout.LayoutParams)info1_eeprom_txt.LayoutParameters;
			// A subject of 0 removes the CenterVertical rule. Reassigning the params makes the
			// layout apply the change.
			name_params.AddRule(LayoutRules.CenterVertical, 0);
			info1_eeprom_txt.LayoutParameters = name_params;
		}
		/// <summary>
		/// Fills the channel and temperature rows. Each channel gets a converted value and a state
		/// chosen from the extended error flags, and the off state comes from EEPROM[3].
		/// </summary>
		public void UpdateInfo2()
		{
			// Needs both arrays, because the state text and the suffix check read EEPROM[3].
			if (Lay2info_ll == null || StID == null || EEPROM == null) return;

			// The length checks cover the highest indices read, StID[8] and EEPROM[3]. A shorter
			// array leaves the rows as they were.
			if (StID.Length > 8 && EEPROM.Length > 3)
			{
				// The channels come from StID bytes 4, 6, 7 and 8, converted as voltages. Byte 5
				// is not a channel.
				info2_ch1_txt_ext.TextFormatted = activity.GetConvertValue(StID[4], 0, false, true, Convert_Type.VOLT_NORAW);
				info2_ch2_txt_ext.TextFormatted = activity.GetConvertValue(StID[6], 0, false, true, Convert_Type.VOLT_NORAW);
				info2_ch3_txt_ext.TextFormatted = activity.GetConvertValue(StID[7], 0, false, true, Convert_Type.VOLT_NORAW);
				info2_ch4_txt_ext.TextFormatted = activity.GetConvertValue(StID[8], 0, false, true, Convert_Type.VOLT_NORAW);
				// Temperature comes from StID[5] with the CELCIY conversion, and its icon is
				// always set to state 1.
				info2_temp_txt_ext.TextFormatted = activity.GetConvertValue(StID[5], 0, false, true, Convert_Type.CELCIY);

				info2_temp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));


				// Each channel uses three flag bits, shifted four bits per channel: 0x04, 0x10 and
				// 0x08 for channel 1, up to 0x4000, 0x10000 and 0x8000 for channel 4.
				int flags = Menu_service_fr.GetDeviceExtError(false);
				// The checks run in a fixed priority: Alarm, then Break_, then kz. For example,
				// flags = 0x0014 sets both 0x04 and 0x10, and the row shows Alarm with icon 2.
				if ((flags & 0x0004) != 0)
				{
					info2_ch1_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
					info2_ch1_info.Visibility = ViewStates.Visible;
					info2_ch1_info.Text = StringNames.Alarm;
					parent.SetVerticalAlign(info2_ch1_txt, false);
				}
				else if ((flags & 0x0010) != 0)
				{
					info2_ch1_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
					info2_ch1_info.Visibility = ViewStates.Visible;
					info2_ch1_info.Text = StringNames.Break_;
					parent.SetVerticalAlign(info2_ch1_txt, false);
				}
				else if ((flags & 0x08) != 0)
				{
					info2_ch1_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
					info2_ch1_info.Visibility = ViewStates.Visible;
					info2_ch1_info.Text = StringNames.kz;
					parent.SetVerticalAlign(info2_ch1_txt, false);
				}
				else
				{
					// No flag set: icon 1, and the text depends on the output's second-switch bit
					// in EEPROM[3].
					info2_ch1_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
					info2_ch1_info.Visibility = ViewStates.Visible;
					if (EEPROM != null)
					{
						// Bit 4 of EEPROM[3] set gives Norma, and clear gives off. Channels 2 to 4
						// use bits 5, 6 and 7.
						if (((EEPROM[3] >> 4) & 0x01) == 1)
							info2_ch1_info.Text = StringNames.Norma;
						else
							info2_ch1_info.Text = StringNames.off;
					}
					else
						info2_ch1_info.Text = StringNames.Norma;

					parent.SetVerticalAlign(info2_ch1_txt, false);
				}

				// The suffix is appended only when the StID[3] bit is 0 and the EEPROM[3] bit is
				// 1. For example, StID[3] = 0x00 with EEPROM[3] = 0x01 appends it to channel 1.
				if ((StID[3] & 0x01) != 0x01 && (StID[3] & 0x01) != (EEPROM[3] & 0x01))
					info2_ch1_info.Text += "(НР - свич)";


				// Channel 2 follows the same pattern using bits 0x40, 0x100 and 0x80.
				if ((flags & 0x40) != 0)
				{
					info2_ch2_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
					info2_ch2_info.Visibility = ViewStates.Visible;
					info2_ch2_info.Text = StringNames.Alarm;
					parent.SetVerticalAlign(info2_ch2_txt, false);
				}
				else if ((flags & 0x100) != 0)
				{
					info2_ch2_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
					info2_ch2_info.Visibility = ViewStates.Visible;
					info2_ch2_info.Text = StringNames.Break_;
					parent.SetVerticalAlign(info2_ch2_txt, false);
				}
				else if ((flags & 0x80) != 0)
				{
					info2_ch2_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
					info2_ch2_info.Visibility = ViewStates.Visible;
					info2_ch2_info.Text = StringNames.kz;
					parent.SetVerticalAlign(info2_ch2_txt, false);
				}
				else
				{
					info2_ch2_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
					info2_ch2_info.Visibility = ViewStates.Visible;
					if (EEPROM != null)
					{
						if (((EEPROM[3] >> 5) & 0x01) == 1)
							info2_ch2_info.Text = StringNames.Norma;
						else
							info2_ch2_info.Text = StringNames.off;
					}
					else
						info2_ch2_info.Text = StringNames.Norma;

					parent.SetVerticalAlign(info2_ch2_txt, false);
				}

				// This is the same suffix test as for channel 1, applied to bit 1 of StID[3] and
				// EEPROM[3]. Channels 3 and 4 use bits 2 and 3.
				if (((StID[3] >> 1) & 0x01) != 0x01 && ((StID[3] >> 1) & 0x01) != ((EEPROM[3] >> 1) & 0x01))
					info2_ch2_info.Text += "(НР - свич)";



				// Channel 3 uses bits 0x0400, 0x1000 and 0x0800.
				if ((flags & 0x0400) != 0)
				{
					info2_ch3_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
					info2_ch3_info.Visibility = ViewStates.Visible;
					info2_ch3_info.Text = StringNames.Alarm;
					parent.SetVerticalAlign(info2_ch3_txt, false);
				}
				else if ((flags & 0x1000) != 0)
				{
					info2_ch3_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
					info2_ch3_info.Visibility = ViewStates.Visible;
					info2_ch3_info.Text = StringNames.Break_;
					parent.SetVerticalAlign(info2_ch3_txt, false);
				}
				else if ((flags & 0x0800) != 0)
				{
					info2_ch3_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
					info2_ch3_info.Visibility = ViewStates.Visible;
					info2_ch3_info.Text = StringNames.kz;
					parent.SetVerticalAlign(info2_ch3_txt, false);
				}
				else
				{
					info2_ch3_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
					info2_ch3_info.Visibility = ViewStates.Visible;
					if (EEPROM != null)
					{
						if (((EEPROM[3] >> 6) & 0x01) == 1)
							info2_ch3_info.Text = StringNames.Norma;
						else
							info2_ch3_info.Text = StringNames.off;
					}
					else
						info2_ch3_info.Text = StringNames.Norma;

					parent.SetVerticalAlign(info2_ch3_txt, false);
				}

				if (((StID[3] >> 2) & 0x01) != 0x01 && ((StID[3] >> 2) & 0x01) != ((EEPROM[3] >> 2) & 0x01))
					info2_ch3_info.Text += "(НР - свич)";


				// Channel 4 uses bits 0x4000, 0x10000 and 0x8000. The Break_ bit 0x10000 lies
				// above the low 16 bits of the flag value.
				if ((flags & 0x4000) != 0)
				{
					info2_ch4_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
					info2_ch4_info.Visibility = ViewStates.Visible;
					info2_ch4_info.Text = StringNames.Alarm;
					parent.SetVerticalAlign(info2_ch4_txt, false);
				}
				else if ((flags & 0x10000) != 0)
				{
					info2_ch4_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
					info2_ch4_info.Visibility = ViewStates.Visible;
					info2_ch4_info.Text = StringNames.Break_;
					parent.SetVerticalAlign(info2_ch4_txt, false);
				}
				else if ((flags & 0x8000) != 0)
				{
					info2_ch4_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
					info2_ch4_info.Visibility = ViewStates.Visible;
					info2_ch4_info.Text = StringNames.kz;
					parent.SetVerticalAlign(info2_ch4_txt, false);
				}
				else
				{
					info2_ch4_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
					info2_ch4_info.Visibility = ViewStates.Visible;
					if (EEPROM != null)
					{
						if (((EEPROM[3] >> 7) & 0x01) == 1)
							info2_ch4_info.Text = StringNames.Norma;
						else
							info2_ch4_info.Text = StringNames.off;
					}
					else
						info2_ch4_info.Text = StringNames.Norma;

					parent.SetVerticalAlign(info2_ch4_txt, false);
				}

				if (((StID[3] >> 3) & 0x01) != 0x01 && ((StID[3] >> 3) & 0x01) != ((EEPROM[3] >> 3) & 0x01))
					info2_ch4_info.Text += "(НР - свич)";

			}
		}
		/// <summary>
		/// Sets the four mode switches from stored bits. Because it overwrites the switches, it
		/// discards any unsaved toggles on those rows.
		/// </summary>
		public void UpdateInfo3()
		{
			if (Lay3info_ll == null || EEPROM == null) return;


			// The check requires index 5 to exist. Arrays of five bytes or fewer leave the
			// switches unchanged.
			if (EEPROM.Length > 5)
			{
				// Bits 0x04, 0x08 and 0x10 of EEPROM[1] drive the flash, iso and rg switches. For
				// example, EEPROM[1] = 0x0C checks flash and iso but not rg.
				info3_flash_switch.Checked = (EEPROM[1] & 0x04) == 0 ? false : true;
				info3_iso_switch.Checked = (EEPROM[1] & 0x08) == 0 ? false : true;
				info3_rg_switch.Checked = (EEPROM[1] & 0x10) == 0 ? false : true;
				// The adr_exp switch is driven by bit 0 of EEPROM[5].
				info3_adr_exp_switch.Checked = (EEPROM[5] & 0x01) == 0 ? false : true;
			}
		}
		/// <summary>
		/// Redraws the cc, oc and kz values and sets the eight output switches from EEPROM[3]. It
		/// needs at least five bytes.
		/// </summary>
		public void UpdateInfo4()
		{
			if (Lay4info_ll == null || EEPROM == null) return;


			if (EEPROM.Length > 4)
			{
				// A pending cc that differs from EEPROM[4] is shown with the third argument true.
				// Otherwise the stored byte is shown, so a pending value equal to the stored one
				// looks unedited.
				info4_cc_txt_ext.TextFormatted = (cc != -1 && cc != EEPROM[4]) ? activity.GetConvertValue(cc, 0, true, true, Convert_Type.RANGE_0_27) : activity.GetConvertValue(EEPROM[4], 0, false, true, Convert_Type.RANGE_0_27);
				info4_oc_txt_ext.TextFormatted = (oc != -1 && oc != EEPROM[2]) ? activity.GetConvertValue(oc, 0, true, true, Convert_Type.RANGE_0_27) : activity.GetConvertValue(EEPROM[2], 0, false, true, Convert_Type.RANGE_0_27);
				// The kz box always converts the literal 4. It does not read kz or any EEPROM
				// byte.
				info4_kz_txt_ext.TextFormatted = activity.GetConvertValue(4, 0, false, true, Convert_Type.RANGE_0_27);
				// First switches are inverted. For example, EEPROM[3] = 0x05 unchecks outputs 1
				// and 3 and checks outputs 2 and 4.
				info4_out1_sw1.Checked = ((EEPROM[3] & 0x01) != 0) ? false : true;
				info4_out2_sw1.Checked = ((EEPROM[3] >> 1) & 0x01) != 0 ? false : true;
				info4_out3_sw1.Checked = ((EEPROM[3] >> 2) & 0x01) != 0 ? false : true;
				info4_out4_sw1.Checked = ((EEPROM[3] >> 3) & 0x01) != 0 ? false : true;

				// Second switches follow bits 4 to 7 directly. For example, EEPROM[3] = 0x30
				// checks outputs 1 and 2.
				info4_out1_sw2.Checked = ((EEPROM[3] >> 4) & 0x01) == 1 ? true : false;
				info4_out2_sw2.Checked = ((EEPROM[3] >> 5) & 0x01) == 1 ? true : false;
				info4_out3_sw2.Checked = ((EEPROM[3] >> 6) & 0x01) == 1 ? true : false;
				info4_out4_sw2.Checked = ((EEPROM[3] >> 7) & 0x01) == 1 ? true : false;
			}
		}
		/// <summary>
		/// Shows a save icon on every row whose on-screen state differs from the stored EEPROM
		/// bytes. Icons on matching rows are hidden.
		/// </summary>
		public void UpdateSaveInfo()
		{
			// Both editable sections must be built, because this method touches rows in sections 3
			// and 4.
			if (EEPROM == null || Lay3info_ll == null || Lay4info_ll == null) return;


			if (EEPROM.Length > 5)
			{
				// Each comparison is true when the switch and the stored bit disagree. For
				// example, a checked switch with bit 0x04 clear makes the flash icon visible.
				info3_flash_iv.Visibility = ((info3_flash_switch.Checked == ((EEPROM[1] & 0x04) == 0)) ? ViewStates.Visible : ViewStates.Invisible);
				info3_iso_iv.Visibility = ((info3_iso_switch.Checked == ((EEPROM[1] & 0x08) == 0)) ? ViewStates.Visible : ViewStates.Invisible);
				info3_rg_iv.Visibility = ((info3_rg_switch.Checked == ((EEPROM[1] & 0x10) == 0)) ? ViewStates.Visible : ViewStates.Invisible);
				info3_adr_exp_iv.Visibility = ((info3_adr_exp_switch.Checked == ((EEPROM[5] & 0x01) == 0)) ? ViewStates.Visible : ViewStates.Invisible);



				// An output's icon shows when either of its switches disagrees: sw1 against the
				// inverted low-nibble bit, or sw2 against the bit four places higher.
				info4_out1_iv.Visibility = ((info4_out1_sw1.Checked == ((EEPROM[3] & 0x01) != 0)) || (info4_out1_sw2.Checked == !(((EEPROM[3] >> 4) & 0x01) == 1))) ? ViewStates.Visible : ViewStates.Invisible;
				info4_out2_iv.Visibility = ((info4_out2_sw1.Checked == (((EEPROM[3] >> 1) & 0x01) != 0)) || (info4_out2_sw2.Checked == !(((EEPROM[3] >> 5) & 0x01) == 1))) ? ViewStates.Visible : ViewStates.Invisible;
				info4_out3_iv.Visibility = ((info4_out3_sw1.Checked == (((EEPROM[3] >> 2) & 0x01) != 0)) || (info4_out3_sw2.Checked == !(((EEPROM[3] >> 6) & 0x01) == 1))) ? ViewStates.Visible : ViewStates.Invisible;
				info4_out4_iv.Visibility = ((info4_out4_sw1.Checked == (((EEPROM[3] >> 3) & 0x01) != 0)) || (info4_out4_sw2.Checked == !(((EEPROM[3] >> 7) & 0x01) == 1))) ? ViewStates.Visible : ViewStates.Invisible;

				// The cc and oc icons use the same test as the value display in UpdateInfo4, a
				// pending value that differs from the stored byte.
				info4_cc_iv.Visibility = (cc != -1 && cc != EEPROM[4]) ? ViewStates.Visible : ViewStates.Invisible;
				info4_oc_iv.Visibility = (oc != -1 && oc != EEPROM[2]) ? ViewStates.Visible : ViewStates.Invisible;
			}
		}
	}
}
