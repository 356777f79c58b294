/*
 * Shows and edits one device's service page as an Android support fragment, in four sections built
 * from pre-inflated row templates: alarm and EEPROM state, channel readings with state icons, five
 * mode switches, and output and level settings. The parent Menu_service_fr feeds it status bytes
 * through UpdateStID and configuration bytes through UpdateEEPROM, and these are decoded into
 * icons, texts and switch states. Numeric settings are edited through dialogs opened by
 * SendRequest, whose result comes back through GetRequestAnswear into static pending fields, where
 * -1 means none. A red save icon appears beside any row whose on-screen state differs from the
 * stored bytes, and clicking it calls parent.SaveEEPROM. GetNewEEPROM packs the switches and
 * pending values into a copy of the stored bytes.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Android.Util;

namespace IXBENEX.Droid
{
	/// <summary>
	/// The section containers are found through Activity.FindViewById, so they stay null until the
	/// view is attached. UpdateInfo1 to UpdateInfo4 and UpdateSaveInfo check their containers first
	/// and return early while those are null.
	/// </summary>
	public class service_bka_0x0D_0x0E : Android.Support.V4.App.Fragment
	{
		/// <summary>
		/// Takes the host activity and the parent menu fragment. The activity goes into a static
		/// field, so constructing another instance replaces it for all instances. The full_hardware
		/// flag is read here and again in UpdateLayout, so a later change is picked up on the next
		/// rebuild.
		/// </summary>
		public service_bka_0x0D_0x0E(MainActivity _activity, Menu_service_fr _parent)
		{
			activity = _activity;
			parent = _parent;
			isFullHardware = Menu_service_fr.full_hardware;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			// RetainInstance keeps this fragment object, and with it EEPROM, StID and dialog_req,
			// when the activity is recreated. Only the view hierarchy is inflated again.
			RetainInstance = true;
		}

		public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// The root layout holds the section containers that CreateInfo1 to CreateInfo4 later
			// look up by id.
			rootView = inflater.Inflate(Resource.Layout.serviceBKA, container, false);

			// Each row is inflated from a shared template with attachToRoot false, so it stays
			// detached until a CreateInfo method adds it to its section. Every copy has the same
			// child ids (service_info_image, service_info_txt and so on), so child lookups are
			// made on the row and not on the activity.
			infoView1_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.serviceInfo, container, false);
			infoView1_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.serviceInfo, container, false);

			infoView2_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.serviceInfo, container, false);
			infoView2_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.serviceInfo, container, false);
			infoView2_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.serviceInfo, container, false);
			infoView2_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.serviceInfo, container, false);

			// The five mode rows use the switch-group template, which adds the service_info_switch
			// child.
			infoView3_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.serviceSwitchGroupInfo, container, false);
			infoView3_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.serviceSwitchGroupInfo, container, false);
			infoView3_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.serviceSwitchGroupInfo, container, false);
			infoView3_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.serviceSwitchGroupInfo, container, false);
			infoView3_5 = (RelativeLayout)inflater.Inflate(Resource.Layout.serviceSwitchGroupInfo, container, false);

			// The first four rows of section 4 use the two-switch template with
			// service_info_switch and service_2text_switch2. The other five use the plain info
			// template with a value field.
			infoView4_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.serviceSetter2TextInfo, container, false);
			infoView4_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.serviceSetter2TextInfo, container, false);
			infoView4_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.serviceSetter2TextInfo, container, false);
			infoView4_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.serviceSetter2TextInfo, container, false);
			infoView4_5 = (RelativeLayout)inflater.Inflate(Resource.Layout.serviceInfo, container, false);
			infoView4_6 = (RelativeLayout)inflater.Inflate(Resource.Layout.serviceInfo, container, false);
			infoView4_7 = (RelativeLayout)inflater.Inflate(Resource.Layout.serviceInfo, container, false);
			infoView4_8 = (RelativeLayout)inflater.Inflate(Resource.Layout.serviceInfo, container, false);
			infoView4_9 = (RelativeLayout)inflater.Inflate(Resource.Layout.serviceInfo, container, false);

			// The root is wrapped in a new LinearLayout, and that wrapper is what the fragment
			// returns as its view.
			parentView = new LinearLayout(Activity);
			parentView.AddView(rootView);

			return parentView;
		}

		public override void OnActivityCreated(Bundle savedInstanceState)
		{
			base.OnActivityCreated(savedInstanceState);

			// The order matters. UpdateLayout builds the sections first, ResetSaveData then drops
			// any pending dialog values, and CheckRotate sets the orientation for the current
			// display and builds the sections again.
			UpdateLayout();
			ResetSaveData();
			CheckRotate();
		}

		public override void OnConfigurationChanged(Configuration newConfig)
		{
			base.OnConfigurationChanged(newConfig);
			// On a configuration change the orientation is reapplied and all sections are rebuilt
			// from the same row views, so their switch states carry over.
			CheckRotate();
		}

		/// <summary>
		/// Chooses side-by-side sections in landscape and stacked sections in portrait by comparing
		/// MainActivity.DisplayWidth with DisplayHeight. A square display, where the two are equal,
		/// counts as portrait. Both branches then rebuild all four sections with UpdateLayout.
		/// </summary>
		private void CheckRotate()
		{
			// Either container may be absent from the inflated layout, so each is null-checked
			// before its orientation is set.
			LayOut_ll1 = (LinearLayout)Activity.FindViewById(Resource.Id.serviceBKA_ll1);
			LayOut_ll2 = (LinearLayout)Activity.FindViewById(Resource.Id.serviceBKA_ll2);

			if (MainActivity.DisplayWidth > MainActivity.DisplayHeight)
			{
				if (LayOut_ll1 != null)
					LayOut_ll1.Orientation = Android.Widget.Orientation.Horizontal;

				if (LayOut_ll2 != null)
					LayOut_ll2.Orientation = Android.Widget.Orientation.Horizontal;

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
		/// Rebuilds every section from scratch. isFullHardware is refreshed first, so the flag
		/// passed to ElementsEnable and the value-field enable state match the parent's current
		/// setting.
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
		/// Builds section 1: a header, the block-state row and the EEPROM row, separated by a
		/// 2-pixel divider. Returns without change when the container is not in the current layout.
		/// </summary>
		private void CreateInfo1()
		{
			Lay1info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.serviceBKA_info);
			if (Lay1info_ll != null)
			{
				// RemoveAllViews detaches the reused row views from the previous build. Android
				// refuses to add a view that already has a parent, so without this step the
				// AddView calls below would fail on every rebuild.
				Lay1info_ll.RemoveAllViews();
				while (Lay1info_ll.ChildCount != 0)
				{

				}
			}
			else
				return;

			TextView txt = new TextView(activity);
			// The header spans the full width with 5-pixel margins. Its text is 2 units smaller
			// than MainActivity.TextSize.
			LinearLayout.LayoutParams param = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
			param.SetMargins(5, 5, 5, 5);
			txt.LayoutParameters = param;
			txt.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.back_list)));

			txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 2);
			txt.Text = Enums.StringNames.service_info1;

			info1_alarm_iv = (ImageView)infoView1_1.FindViewById(Resource.Id.service_info_image);
			RelativeLayout.LayoutParams iconParamPer = (RelativeLayout.LayoutParams)info1_alarm_iv.LayoutParameters;
			// The icon side is TextSize × 2.5 dip, truncated to an int and then converted to
			// pixels for the screen density. For TextSize 16 on a density-2 screen that gives 40
			// dip, or 80 px.
			iconParamPer.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
			iconParamPer.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
			info1_alarm_iv.LayoutParameters = iconParamPer;
			// The icon starts as info icon 0. UpdateInfo1 replaces it once status data arrives.
			info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

			info1_alarm_txt = (TextView)infoView1_1.FindViewById(Resource.Id.service_info_txt);
			info1_alarm_txt.Text = Enums.StringNames.State_block;
			info1_alarm_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);

			info1_alarm_info = (TextView)infoView1_1.FindViewById(Resource.Id.service_info_info);
			// The info line is 4 units smaller than the label and holds the state text that
			// UpdateInfo1 writes.
			info1_alarm_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);

			// The divider is a full-width TextView, 2 pixels high, coloured with back_list.
			LinearLayout.LayoutParams param_line = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 2);
			param.SetMargins(5, 5, 5, 5);
			TextView txt_line = new TextView(activity) { LayoutParameters = param_line };
			txt_line.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.back_list)));

			info1_eeprom_iv = (ImageView)infoView1_2.FindViewById(Resource.Id.service_info_image);
			// The same LayoutParams object is assigned to the second icon, so both icons share one
			// size, and changing its width or height changes both.
			info1_eeprom_iv.LayoutParameters = iconParamPer;

			info1_eeprom_txt = (TextView)infoView1_2.FindViewById(Resource.Id.service_info_txt);
			info1_eeprom_txt.Text = Enums.StringNames.eeprom;
			info1_eeprom_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);

			info1_eeprom_info = (TextView)infoView1_2.FindViewById(Resource.Id.service_info_info);
			info1_eeprom_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);

			// Children are added in display order: header, block-state row, divider, EEPROM row.
			Lay1info_ll.AddView(txt);
			Lay1info_ll.AddView(infoView1_1);
			Lay1info_ll.AddView(txt_line);
			Lay1info_ll.AddView(infoView1_2);
		}

		/// <summary>
		/// Builds section 2 with rows labelled Rele, Out1, Out2 and Temperature_full. The info
		/// lines start out Gone and the labels are centred vertically until UpdateInfo2 writes a
		/// state text.
		/// </summary>
		private void CreateInfo2()
		{
			Lay2info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.serviceBKA_show);
			if (Lay2info_ll != null)
			{
				Lay2info_ll.RemoveAllViews();
				while (Lay2info_ll.ChildCount != 0)
				{

				}
			}
			else
				return;

			TextView txt = new TextView(activity);
			LinearLayout.LayoutParams param = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
			param.SetMargins(5, 5, 5, 5);
			txt.LayoutParameters = param;
			txt.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.back_list)));

			txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 2);
			txt.Text = Enums.StringNames.service_info2;

			info2_ch1_iv = (ImageView)infoView2_1.FindViewById(Resource.Id.service_info_image);
			RelativeLayout.LayoutParams iconParamPer = (RelativeLayout.LayoutParams)info2_ch1_iv.LayoutParameters;
			iconParamPer.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
			iconParamPer.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
			info2_ch1_iv.LayoutParameters = iconParamPer;
			info2_ch1_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

			// CenterVertical is added to the label's existing params, so the label sits mid-row
			// while the info line below it is gone.
			RelativeLayout.LayoutParams param_pos = (RelativeLayout.LayoutParams)infoView2_1.FindViewById(Resource.Id.service_info_txt).LayoutParameters;
			param_pos.AddRule(LayoutRules.CenterVertical);
			info2_ch1_txt = (TextView)infoView2_1.FindViewById(Resource.Id.service_info_txt);
			info2_ch1_txt.Text = Enums.StringNames.Out1;
			info2_ch1_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info2_ch1_txt.LayoutParameters = param_pos;

			info2_ch1_info = (TextView)infoView2_1.FindViewById(Resource.Id.service_info_info);
			info2_ch1_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
			// Gone removes the info line from the layout entirely. UpdateInfo2 makes it visible
			// once a state is known.
			info2_ch1_info.Visibility = ViewStates.Gone;

			// The ext field shows the converted reading from StID that UpdateInfo2 writes. It is
			// bold and framed with border_layout.
			info2_ch1_txt_ext = (TextView)infoView2_1.FindViewById(Resource.Id.service_info_ext);
			info2_ch1_txt_ext.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info2_ch1_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
			info2_ch1_txt_ext.SetBackgroundResource(Resource.Drawable.border_layout);

			LinearLayout.LayoutParams param_line = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 2);
			param.SetMargins(5, 5, 5, 5);
			TextView txt_line = new TextView(activity) { LayoutParameters = param_line };
			txt_line.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.back_list)));

			info2_ch2_iv = (ImageView)infoView2_2.FindViewById(Resource.Id.service_info_image);
			info2_ch2_iv.LayoutParameters = iconParamPer;
			info2_ch2_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

			param_pos = (RelativeLayout.LayoutParams)infoView2_2.FindViewById(Resource.Id.service_info_txt).LayoutParameters;
			param_pos.AddRule(LayoutRules.CenterVertical);
			info2_ch2_txt = (TextView)infoView2_2.FindViewById(Resource.Id.service_info_txt);
			info2_ch2_txt.Text = Enums.StringNames.Out2;
			info2_ch2_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info2_ch2_txt.LayoutParameters = param_pos;

			info2_ch2_info = (TextView)infoView2_2.FindViewById(Resource.Id.service_info_info);
			info2_ch2_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
			info2_ch2_info.Visibility = ViewStates.Gone;

			info2_ch2_txt_ext = (TextView)infoView2_2.FindViewById(Resource.Id.service_info_ext);
			info2_ch2_txt_ext.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info2_ch2_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
			info2_ch2_txt_ext.SetBackgroundResource(Resource.Drawable.border_layout);

			// Each divider is a new TextView, but all of them share the param_line object.
			TextView txt_line2 = new TextView(activity) { LayoutParameters = param_line };
			txt_line2.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.back_list)));

			info2_rele_iv = (ImageView)infoView2_3.FindViewById(Resource.Id.service_info_image);
			info2_rele_iv.LayoutParameters = iconParamPer;
			info2_rele_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

			param_pos = (RelativeLayout.LayoutParams)infoView2_3.FindViewById(Resource.Id.service_info_txt).LayoutParameters;
			param_pos.AddRule(LayoutRules.CenterVertical);
			info2_rele_txt = (TextView)infoView2_3.FindViewById(Resource.Id.service_info_txt);
			info2_rele_txt.Text = Enums.StringNames.Rele;
			info2_rele_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info2_rele_txt.LayoutParameters = param_pos;

			info2_rele_info = (TextView)infoView2_3.FindViewById(Resource.Id.service_info_info);
			info2_rele_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
			info2_rele_info.Visibility = ViewStates.Gone;

			TextView txt_line3 = new TextView(activity) { LayoutParameters = param_line };
			txt_line3.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.back_list)));

			info2_temp_iv = (ImageView)infoView2_4.FindViewById(Resource.Id.service_info_image);
			info2_temp_iv.LayoutParameters = iconParamPer;
			info2_temp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
			// The temperature icon is Invisible rather than Gone, so it still takes its space and
			// the label lines up with the rows above.
			info2_temp_iv.Visibility = ViewStates.Invisible;

			info2_temp_txt = (TextView)infoView2_4.FindViewById(Resource.Id.service_info_txt);
			info2_temp_txt.Text = Enums.StringNames.Temperature_full;
			info2_temp_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);

			param_pos = (RelativeLayout.LayoutParams)infoView2_4.FindViewById(Resource.Id.service_info_txt).LayoutParameters;
			param_pos.AddRule(LayoutRules.CenterVertical);
			info2_temp_txt.LayoutParameters = param_pos;

			info2_temp_info = (TextView)infoView2_4.FindViewById(Resource.Id.service_info_info);
			info2_temp_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
			info2_temp_info.Visibility = ViewStates.Gone;

			info2_temp_txt_ext = (TextView)infoView2_4.FindViewById(Resource.Id.service_info_ext);
			info2_temp_txt_ext.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info2_temp_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
			info2_temp_txt_ext.SetBackgroundResource(Resource.Drawable.border_layout);

			// The Rele row is added first, ahead of the two channel rows, so the display order
			// differs from the order in which the rows are configured above.
			Lay2info_ll.AddView(txt);
			Lay2info_ll.AddView(infoView2_3);
			Lay2info_ll.AddView(txt_line);
			Lay2info_ll.AddView(infoView2_1);
			Lay2info_ll.AddView(txt_line2);
			Lay2info_ll.AddView(infoView2_2);
			Lay2info_ll.AddView(txt_line3);
			Lay2info_ll.AddView(infoView2_4);
		}

		/// <summary>
		/// Builds section 3 with five switch rows: Flash_in_d, iso0a, rg_led, Adr_exp and
		/// Block_manual_control. Each row's icon is the red save drawable, hidden until
		/// UpdateSaveInfo finds that the switch differs from EEPROM, and clicking it saves through
		/// the parent.
		/// </summary>
		private void CreateInfo3()
		{
			Lay3info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.serviceBKA_bt1);
			if (Lay3info_ll != null)
			{
				Lay3info_ll.RemoveAllViews();
				while (Lay3info_ll.ChildCount != 0)
				{

				}
			}
			else
				return;

			TextView txt = new TextView(activity);
			LinearLayout.LayoutParams param = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
			param.SetMargins(5, 5, 5, 5);
			txt.LayoutParameters = param;
			txt.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.back_list)));

			txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 2);
			txt.Text = Enums.StringNames.Mode_work;

			info3_flash_iv = (ImageView)infoView3_1.FindViewById(Resource.Id.service_info_image);
			RelativeLayout.LayoutParams iconParamPer = (RelativeLayout.LayoutParams)info3_flash_iv.LayoutParameters;
			iconParamPer.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
			iconParamPer.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
			info3_flash_iv.LayoutParameters = iconParamPer;
			info3_flash_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			// Removing the handler before adding it keeps exactly one subscription, although
			// UpdateLayout rebuilds this section on every rotation. Otherwise each rebuild would
			// add another SaveEEPROM call per click.
			info3_flash_iv.Click -= OnSaveClick;
			info3_flash_iv.Click += OnSaveClick;
			// Invisible keeps the icon's space, so the rows stay aligned whether or not a save
			// icon is showing.
			info3_flash_iv.Visibility = ViewStates.Invisible;

			RelativeLayout.LayoutParams param_pos = (RelativeLayout.LayoutParams)infoView3_1.FindViewById(Resource.Id.service_info_txt).LayoutParameters;
			param_pos.AddRule(LayoutRules.CenterVertical);
			info3_flash_txt = (TextView)infoView3_1.FindViewById(Resource.Id.service_info_txt);
			info3_flash_txt.Text = Enums.StringNames.Flash_in_d;
			info3_flash_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info3_flash_txt.LayoutParameters = param_pos;

			info3_flash_info = (TextView)infoView3_1.FindViewById(Resource.Id.service_info_info);
			info3_flash_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
			info3_flash_info.Visibility = ViewStates.Gone;

			info3_flash_switch = (Switch)infoView3_1.FindViewById(Resource.Id.service_info_switch);
			info3_flash_switch.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info3_flash_switch.SetTypeface(null, TypefaceStyle.Bold);

			// Called after the switch has been set up, with the whole row and the hardware flag
			// that UpdateLayout refreshed.
			Menu_service_fr.ElementsEnable(infoView3_1, isFullHardware);

			LinearLayout.LayoutParams param_line = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 2);
			param.SetMargins(5, 5, 5, 5);
			TextView txt_line = new TextView(activity) { LayoutParameters = param_line };
			txt_line.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.back_list)));

			info3_iso_iv = (ImageView)infoView3_2.FindViewById(Resource.Id.service_info_image);
			info3_iso_iv.LayoutParameters = iconParamPer;
			info3_iso_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info3_iso_iv.Click -= OnSaveClick;
			info3_iso_iv.Click += OnSaveClick;
			info3_iso_iv.Visibility = ViewStates.Invisible;

			param_pos = (RelativeLayout.LayoutParams)infoView3_2.FindViewById(Resource.Id.service_info_txt).LayoutParameters;
			param_pos.AddRule(LayoutRules.CenterVertical);
			info3_iso_txt = (TextView)infoView3_2.FindViewById(Resource.Id.service_info_txt);
			info3_iso_txt.Text = Enums.StringNames.iso0a;
			info3_iso_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info3_iso_txt.LayoutParameters = param_pos;

			info3_iso_info = (TextView)infoView3_2.FindViewById(Resource.Id.service_info_info);
			info3_iso_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
			info3_iso_info.Visibility = ViewStates.Gone;

			info3_iso_switch = (Switch)infoView3_2.FindViewById(Resource.Id.service_info_switch);
			info3_iso_switch.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info3_iso_switch.SetTypeface(null, TypefaceStyle.Bold);

			Menu_service_fr.ElementsEnable(infoView3_2, isFullHardware);

			TextView txt_line2 = new TextView(activity) { LayoutParameters = param_line };
			txt_line2.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.back_list)));

			info3_rg_iv = (ImageView)infoView3_3.FindViewById(Resource.Id.service_info_image);
			info3_rg_iv.LayoutParameters = iconParamPer;
			info3_rg_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info3_rg_iv.Click -= OnSaveClick;
			info3_rg_iv.Click += OnSaveClick;
			info3_rg_iv.Visibility = ViewStates.Invisible;

			param_pos = (RelativeLayout.LayoutParams)infoView3_3.FindViewById(Resource.Id.service_info_txt).LayoutParameters;
			param_pos.AddRule(LayoutRules.CenterVertical);
			info3_rg_txt = (TextView)infoView3_3.FindViewById(Resource.Id.service_info_txt);
			info3_rg_txt.Text = Enums.StringNames.rg_led;
			info3_rg_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info3_rg_txt.LayoutParameters = param_pos;

			info3_rg_info = (TextView)infoView3_3.FindViewById(Resource.Id.service_info_info);
			info3_rg_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
			info3_rg_info.Visibility = ViewStates.Gone;

			info3_rg_switch = (Switch)infoView3_3.FindViewById(Resource.Id.service_info_switch);
			info3_rg_switch.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info3_rg_switch.SetTypeface(null, TypefaceStyle.Bold);

			Menu_service_fr.ElementsEnable(infoView3_3, isFullHardware);

			TextView txt_line3 = new TextView(activity) { LayoutParameters = param_line };
			txt_line3.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.back_list)));

			info3_adr_exp_iv = (ImageView)infoView3_4.FindViewById(Resource.Id.service_info_image);
			info3_adr_exp_iv.LayoutParameters = iconParamPer;
			info3_adr_exp_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info3_adr_exp_iv.Click -= OnSaveClick;
			info3_adr_exp_iv.Click += OnSaveClick;
			info3_adr_exp_iv.Visibility = ViewStates.Invisible;

			param_pos = (RelativeLayout.LayoutParams)infoView3_4.FindViewById(Resource.Id.service_info_txt).LayoutParameters;
			param_pos.AddRule(LayoutRules.CenterVertical);
			info3_adr_exp_txt = (TextView)infoView3_4.FindViewById(Resource.Id.service_info_txt);
			info3_adr_exp_txt.Text = Enums.StringNames.Adr_exp;
			info3_adr_exp_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info3_adr_exp_txt.LayoutParameters = param_pos;

			info3_adr_exp_info = (TextView)infoView3_4.FindViewById(Resource.Id.service_info_info);
			info3_adr_exp_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
			info3_adr_exp_info.Visibility = ViewStates.Gone;

			info3_adr_exp_switch = (Switch)infoView3_4.FindViewById(Resource.Id.service_info_switch);
			info3_adr_exp_switch.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info3_adr_exp_switch.SetTypeface(null, TypefaceStyle.Bold);

			Menu_service_fr.ElementsEnable(infoView3_4, isFullHardware);

			TextView txt_line4 = new TextView(activity) { LayoutParameters = param_line };
			txt_line4.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.back_list)));

			info3_man_ctrl_iv = (ImageView)infoView3_5.FindViewById(Resource.Id.service_info_image);
			info3_man_ctrl_iv.LayoutParameters = iconParamPer;
			info3_man_ctrl_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info3_man_ctrl_iv.Click -= OnSaveClick;
			info3_man_ctrl_iv.Click += OnSaveClick;
			info3_man_ctrl_iv.Visibility = ViewStates.Invisible;

			param_pos = (RelativeLayout.LayoutParams)infoView3_5.FindViewById(Resource.Id.service_info_txt).LayoutParameters;
			param_pos.AddRule(LayoutRules.CenterVertical);
			info3_man_ctrl_txt = (TextView)infoView3_5.FindViewById(Resource.Id.service_info_txt);
			info3_man_ctrl_txt.Text = Enums.StringNames.Block_manual_control;
			info3_man_ctrl_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info3_man_ctrl_txt.LayoutParameters = param_pos;

			info3_man_ctrl_info = (TextView)infoView3_5.FindViewById(Resource.Id.service_info_info);
			info3_man_ctrl_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
			info3_man_ctrl_info.Visibility = ViewStates.Gone;

			info3_man_ctrl_switch = (Switch)infoView3_5.FindViewById(Resource.Id.service_info_switch);
			info3_man_ctrl_switch.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info3_man_ctrl_switch.SetTypeface(null, TypefaceStyle.Bold);

			Menu_service_fr.ElementsEnable(infoView3_5, isFullHardware);

			Lay3info_ll.AddView(txt);
			Lay3info_ll.AddView(infoView3_1);
			Lay3info_ll.AddView(txt_line);
			Lay3info_ll.AddView(infoView3_2);
			Lay3info_ll.AddView(txt_line2);
			Lay3info_ll.AddView(infoView3_3);
			Lay3info_ll.AddView(txt_line3);
			Lay3info_ll.AddView(infoView3_4);
			Lay3info_ll.AddView(txt_line4);
			Lay3info_ll.AddView(infoView3_5);
		}

		/// <summary>
		/// Builds section 4. Four two-switch rows (Out1, Out2, contrl_control and Rele) come first,
		/// then five value rows (Lvl_cc, Lvl_oc, Lvl_kz, out_start and rele_imp). The cc, oc, start
		/// and imp value fields open an edit dialog on click, and all nine save icons call
		/// OnSaveClick.
		/// </summary>
		private void CreateInfo4()
		{
			Lay4info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.serviceBKA_bt2);
			if (Lay4info_ll != null)
			{
				Lay4info_ll.RemoveAllViews();
				while (Lay4info_ll.ChildCount != 0)
				{

				}
			}
			else
				return;

			TextView txt = new TextView(activity);
			LinearLayout.LayoutParams param = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
			param.SetMargins(5, 5, 5, 5);
			txt.LayoutParameters = param;
			txt.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.back_list)));

			txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 2);
			txt.Text = Enums.StringNames.service_info4;

			info4_out1_iv = (ImageView)infoView4_1.FindViewById(Resource.Id.service_info_image);
			RelativeLayout.LayoutParams iconParamPer = (RelativeLayout.LayoutParams)info4_out1_iv.LayoutParameters;
			iconParamPer.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
			iconParamPer.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
			info4_out1_iv.LayoutParameters = iconParamPer;
			info4_out1_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_out1_iv.Click -= OnSaveClick;
			info4_out1_iv.Click += OnSaveClick;
			info4_out1_iv.Visibility = ViewStates.Invisible;

			RelativeLayout.LayoutParams param_pos = (RelativeLayout.LayoutParams)infoView4_1.FindViewById(Resource.Id.service_info_txt).LayoutParameters;
			param_pos.AddRule(LayoutRules.CenterVertical);
			info4_out1_txt = (TextView)infoView4_1.FindViewById(Resource.Id.service_info_txt);
			info4_out1_txt.Text = Enums.StringNames.Out1;
			info4_out1_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info4_out1_txt.LayoutParameters = param_pos;

			info4_out1_info = (TextView)infoView4_1.FindViewById(Resource.Id.service_info_info);
			info4_out1_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
			info4_out1_info.Visibility = ViewStates.Gone;

			// The first switch of each pair maps to a low bit of EEPROM byte 3 with inverted
			// sense, and the second switch to a high bit with direct sense. UpdateInfo4 and
			// GetNewEEPROM keep that mapping.
			info4_out1_sw1 = (Switch)infoView4_1.FindViewById(Resource.Id.service_info_switch);
			info4_out1_sw1.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info4_out1_sw1.SetTypeface(null, TypefaceStyle.Bold);

			info4_out1_sw2 = (Switch)infoView4_1.FindViewById(Resource.Id.service_2text_switch2);
			info4_out1_sw2.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info4_out1_sw2.SetTypeface(null, TypefaceStyle.Bold);

			Menu_service_fr.ElementsEnable(infoView4_1, isFullHardware);

			LinearLayout.LayoutParams param_line = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 2);
			param.SetMargins(5, 5, 5, 5);
			TextView txt_line = new TextView(activity) { LayoutParameters = param_line };
			txt_line.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.back_list)));

			info4_out2_iv = (ImageView)infoView4_2.FindViewById(Resource.Id.service_info_image);
			info4_out2_iv.LayoutParameters = iconParamPer;
			info4_out2_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_out2_iv.Click -= OnSaveClick;
			info4_out2_iv.Click += OnSaveClick;
			info4_out2_iv.Visibility = ViewStates.Invisible;

			param_pos = (RelativeLayout.LayoutParams)infoView4_2.FindViewById(Resource.Id.service_info_txt).LayoutParameters;
			param_pos.AddRule(LayoutRules.CenterVertical);
			info4_out2_txt = (TextView)infoView4_2.FindViewById(Resource.Id.service_info_txt);
			info4_out2_txt.Text = Enums.StringNames.Out2;
			info4_out2_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info4_out2_txt.LayoutParameters = param_pos;

			info4_out2_info = (TextView)infoView4_2.FindViewById(Resource.Id.service_info_info);
			info4_out2_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
			info4_out2_info.Visibility = ViewStates.Gone;

			info4_out2_sw1 = (Switch)infoView4_2.FindViewById(Resource.Id.service_info_switch);
			info4_out2_sw1.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info4_out2_sw1.SetTypeface(null, TypefaceStyle.Bold);

			info4_out2_sw2 = (Switch)infoView4_2.FindViewById(Resource.Id.service_2text_switch2);
			info4_out2_sw2.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info4_out2_sw2.SetTypeface(null, TypefaceStyle.Bold);

			Menu_service_fr.ElementsEnable(infoView4_2, isFullHardware);

			TextView txt_line2 = new TextView(activity) { LayoutParameters = param_line };
			txt_line2.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.back_list)));

			info4_control_iv = (ImageView)infoView4_3.FindViewById(Resource.Id.service_info_image);
			info4_control_iv.LayoutParameters = iconParamPer;
			info4_control_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_control_iv.Click -= OnSaveClick;
			info4_control_iv.Click += OnSaveClick;
			info4_control_iv.Visibility = ViewStates.Invisible;

			param_pos = (RelativeLayout.LayoutParams)infoView4_3.FindViewById(Resource.Id.service_info_txt).LayoutParameters;
			param_pos.AddRule(LayoutRules.CenterVertical);
			info4_control_txt = (TextView)infoView4_3.FindViewById(Resource.Id.service_info_txt);
			info4_control_txt.Text = Enums.StringNames.contrl_control;
			info4_control_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info4_control_txt.LayoutParameters = param_pos;

			info4_control_info = (TextView)infoView4_3.FindViewById(Resource.Id.service_info_info);
			info4_control_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
			info4_control_info.Visibility = ViewStates.Gone;

			info4_control_sw1 = (Switch)infoView4_3.FindViewById(Resource.Id.service_info_switch);
			info4_control_sw1.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info4_control_sw1.SetTypeface(null, TypefaceStyle.Bold);

			info4_control_sw2 = (Switch)infoView4_3.FindViewById(Resource.Id.service_2text_switch2);
			info4_control_sw2.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info4_control_sw2.SetTypeface(null, TypefaceStyle.Bold);

			Menu_service_fr.ElementsEnable(infoView4_3, isFullHardware);

			TextView txt_line3 = new TextView(activity) { LayoutParameters = param_line };
			txt_line3.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.back_list)));

			info4_rele_iv = (ImageView)infoView4_4.FindViewById(Resource.Id.service_info_image);
			info4_rele_iv.LayoutParameters = iconParamPer;
			info4_rele_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_rele_iv.Click -= OnSaveClick;
			info4_rele_iv.Click += OnSaveClick;
			info4_rele_iv.Visibility = ViewStates.Invisible;

			param_pos = (RelativeLayout.LayoutParams)infoView4_4.FindViewById(Resource.Id.service_info_txt).LayoutParameters;
			param_pos.AddRule(LayoutRules.CenterVertical);
			info4_rele_txt = (TextView)infoView4_4.FindViewById(Resource.Id.service_info_txt);
			info4_rele_txt.Text = Enums.StringNames.Rele;
			info4_rele_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info4_rele_txt.LayoutParameters = param_pos;

			info4_rele_info = (TextView)infoView4_4.FindViewById(Resource.Id.service_info_info);
			info4_rele_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
			info4_rele_info.Visibility = ViewStates.Gone;

			info4_rele_sw1 = (Switch)infoView4_4.FindViewById(Resource.Id.service_info_switch);
			info4_rele_sw1.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info4_rele_sw1.SetTypeface(null, TypefaceStyle.Bold);

			info4_rele_sw2 = (Switch)infoView4_4.FindViewById(Resource.Id.service_2text_switch2);
			info4_rele_sw2.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info4_rele_sw2.SetTypeface(null, TypefaceStyle.Bold);

			Menu_service_fr.ElementsEnable(infoView4_4, isFullHardware);

			TextView txt_line4 = new TextView(activity) { LayoutParameters = param_line };
			txt_line4.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.back_list)));

			info4_cc_iv = (ImageView)infoView4_5.FindViewById(Resource.Id.service_info_image);
			info4_cc_iv.LayoutParameters = iconParamPer;
			info4_cc_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_cc_iv.Click -= OnSaveClick;
			info4_cc_iv.Click += OnSaveClick;
			info4_cc_iv.Visibility = ViewStates.Invisible;

			param_pos = (RelativeLayout.LayoutParams)infoView4_5.FindViewById(Resource.Id.service_info_txt).LayoutParameters;
			param_pos.AddRule(LayoutRules.CenterVertical);
			info4_cc_txt = (TextView)infoView4_5.FindViewById(Resource.Id.service_info_txt);
			info4_cc_txt.Text = Enums.StringNames.Lvl_cc;
			info4_cc_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info4_cc_txt.LayoutParameters = param_pos;

			info4_cc_info = (TextView)infoView4_5.FindViewById(Resource.Id.service_info_info);
			info4_cc_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
			info4_cc_info.Visibility = ViewStates.Gone;

			info4_cc_txt_ext = (TextView)infoView4_5.FindViewById(Resource.Id.service_info_ext);
			info4_cc_txt_ext.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info4_cc_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
			// The clickable border drawable sets these value fields apart from the read-only
			// readings in section 2, which use border_layout.
			info4_cc_txt_ext.SetBackgroundResource(Resource.Drawable.border_layout_clickable);
			// When isFullHardware is false the field is disabled, and Android does not deliver
			// clicks to a disabled view, so the dialog cannot be opened.
			info4_cc_txt_ext.Enabled = isFullHardware;
			info4_cc_txt_ext.Clickable = isFullHardware;

			info4_cc_txt_ext.Click -= OnCcClick;
			info4_cc_txt_ext.Click += OnCcClick;

			Menu_service_fr.ElementsEnable(infoView4_5, isFullHardware);

			TextView txt_line5 = new TextView(activity) { LayoutParameters = param_line };
			txt_line5.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.back_list)));

			info4_oc_iv = (ImageView)infoView4_6.FindViewById(Resource.Id.service_info_image);
			info4_oc_iv.LayoutParameters = iconParamPer;
			info4_oc_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_oc_iv.Click -= OnSaveClick;
			info4_oc_iv.Click += OnSaveClick;
			info4_oc_iv.Visibility = ViewStates.Invisible;

			param_pos = (RelativeLayout.LayoutParams)infoView4_6.FindViewById(Resource.Id.service_info_txt).LayoutParameters;
			param_pos.AddRule(LayoutRules.CenterVertical);
			info4_oc_txt = (TextView)infoView4_6.FindViewById(Resource.Id.service_info_txt);
			info4_oc_txt.Text = Enums.StringNames.Lvl_oc;
			info4_oc_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info4_oc_txt.LayoutParameters = param_pos;

			info4_oc_info = (TextView)infoView4_6.FindViewById(Resource.Id.service_info_info);
			info4_oc_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
			info4_oc_info.Visibility = ViewStates.Gone;

			info4_oc_txt_ext = (TextView)infoView4_6.FindViewById(Resource.Id.service_info_ext);
			info4_oc_txt_ext.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info4_oc_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
			info4_oc_txt_ext.SetBackgroundResource(Resource.Drawable.border_layout_clickable);
			info4_oc_txt_ext.Enabled = isFullHardware;
			info4_oc_txt_ext.Clickable = isFullHardware;

			info4_oc_txt_ext.Click -= OnOcClick;
			info4_oc_txt_ext.Click += OnOcClick;

			Menu_service_fr.ElementsEnable(infoView4_6, isFullHardware);

			TextView txt_line6 = new TextView(activity) { LayoutParameters = param_line };
			txt_line6.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.back_list)));

			info4_kz_iv = (ImageView)infoView4_7.FindViewById(Resource.Id.service_info_image);
			info4_kz_iv.LayoutParameters = iconParamPer;
			info4_kz_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_kz_iv.Click -= OnSaveClick;
			info4_kz_iv.Click += OnSaveClick;
			info4_kz_iv.Visibility = ViewStates.Invisible;

			param_pos = (RelativeLayout.LayoutParams)infoView4_7.FindViewById(Resource.Id.service_info_txt).LayoutParameters;
			param_pos.AddRule(LayoutRules.CenterVertical);
			info4_kz_txt = (TextView)infoView4_7.FindViewById(Resource.Id.service_info_txt);
			info4_kz_txt.Text = Enums.StringNames.Lvl_kz;
			info4_kz_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info4_kz_txt.LayoutParameters = param_pos;

			info4_kz_info = (TextView)infoView4_7.FindViewById(Resource.Id.service_info_info);
			info4_kz_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
			info4_kz_info.Visibility = ViewStates.Gone;

			info4_kz_txt_ext = (TextView)infoView4_7.FindViewById(Resource.Id.service_info_ext);
			info4_kz_txt_ext.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info4_kz_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
			info4_kz_txt_ext.SetBackgroundResource(Resource.Drawable.border_layout_clickable);
			// The Lvl_kz field is disabled and gets no click handler. UpdateInfo4 fills it with a
			// fixed value rather than one read from EEPROM.
			info4_kz_txt_ext.Enabled = false;
			info4_kz_txt_ext.Clickable = isFullHardware;

			Menu_service_fr.ElementsEnable(infoView4_7, isFullHardware);

			TextView txt_line7 = new TextView(activity) { LayoutParameters = param_line };
			txt_line7.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.back_list)));

			info4_start_iv = (ImageView)infoView4_8.FindViewById(Resource.Id.service_info_image);
			info4_start_iv.LayoutParameters = iconParamPer;
			info4_start_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_start_iv.Click -= OnSaveClick;
			info4_start_iv.Click += OnSaveClick;
			info4_start_iv.Visibility = ViewStates.Invisible;

			param_pos = (RelativeLayout.LayoutParams)infoView4_8.FindViewById(Resource.Id.service_info_txt).LayoutParameters;
			param_pos.AddRule(LayoutRules.CenterVertical);
			info4_start_txt = (TextView)infoView4_8.FindViewById(Resource.Id.service_info_txt);
			// This label takes its text from the out_start string resource. SendRequest uses the
			// same resource for the dialog title.
			info4_start_txt.SetText(Resource.String.out_start);
			info4_start_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info4_start_txt.LayoutParameters = param_pos;

			info4_start_info = (TextView)infoView4_8.FindViewById(Resource.Id.service_info_info);
			info4_start_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
			info4_start_info.Visibility = ViewStates.Gone;

			info4_start_txt_ext = (TextView)infoView4_8.FindViewById(Resource.Id.service_info_ext);
			info4_start_txt_ext.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info4_start_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
			info4_start_txt_ext.SetBackgroundResource(Resource.Drawable.border_layout_clickable);
			info4_start_txt_ext.Enabled = isFullHardware;
			info4_start_txt_ext.Clickable = isFullHardware;

			info4_start_txt_ext.Click -= OnStartClick;
			info4_start_txt_ext.Click += OnStartClick;

			Menu_service_fr.ElementsEnable(infoView4_8, isFullHardware);

			TextView txt_line8 = new TextView(activity) { LayoutParameters = param_line };
			txt_line8.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.back_list)));

			info4_imp_iv = (ImageView)infoView4_9.FindViewById(Resource.Id.service_info_image);
			info4_imp_iv.LayoutParameters = iconParamPer;
			info4_imp_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_imp_iv.Click -= OnSaveClick;
			info4_imp_iv.Click += OnSaveClick;
			info4_imp_iv.Visibility = ViewStates.Invisible;

			param_pos = (RelativeLayout.LayoutParams)infoView4_9.FindViewById(Resource.Id.service_info_txt).LayoutParameters;
			param_pos.AddRule(LayoutRules.CenterVertical);
			info4_imp_txt = (TextView)infoView4_9.FindViewById(Resource.Id.service_info_txt);
			info4_imp_txt.Text = Enums.StringNames.rele_imp;
			info4_imp_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info4_imp_txt.LayoutParameters = param_pos;

			info4_imp_info = (TextView)infoView4_9.FindViewById(Resource.Id.service_info_info);
			info4_imp_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
			info4_imp_info.Visibility = ViewStates.Gone;

			info4_imp_txt_ext = (TextView)infoView4_9.FindViewById(Resource.Id.service_info_ext);
			info4_imp_txt_ext.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
			info4_imp_txt_ext.SetTypeface(null, TypefaceStyle.Bold);
			info4_imp_txt_ext.SetBackgroundResource(Resource.Drawable.border_layout_clickable);
			info4_imp_txt_ext.Enabled = isFullHardware;
			info4_imp_txt_ext.Clickable = isFullHardware;

			info4_imp_txt_ext.Click -= OnImpClick;
			info4_imp_txt_ext.Click += OnImpClick;

			Menu_service_fr.ElementsEnable(infoView4_9, isFullHardware);

			// The display order alternates rows with dividers after the header, ending with the
			// rele_imp row.
			Lay4info_ll.AddView(txt);
			Lay4info_ll.AddView(infoView4_1);
			Lay4info_ll.AddView(txt_line);
			Lay4info_ll.AddView(infoView4_2);
			Lay4info_ll.AddView(txt_line2);
			Lay4info_ll.AddView(infoView4_3);
			Lay4info_ll.AddView(txt_line3);
			Lay4info_ll.AddView(infoView4_4);
			Lay4info_ll.AddView(txt_line4);
			Lay4info_ll.AddView(infoView4_5);
			Lay4info_ll.AddView(txt_line5);
			Lay4info_ll.AddView(infoView4_6);
			Lay4info_ll.AddView(txt_line6);
			Lay4info_ll.AddView(infoView4_7);
			Lay4info_ll.AddView(txt_line7);
			Lay4info_ll.AddView(infoView4_8);
			Lay4info_ll.AddView(txt_line8);
			Lay4info_ll.AddView(infoView4_9);
		}

		/// <summary>
		/// Opens the parent's edit dialog for one numeric setting and records which one in
		/// dialog_req, so that GetRequestAnswear knows where to store the answer. Nothing happens
		/// until a first EEPROM has been accepted. Each call passes the title, the allowed range,
		/// the current stored value, the pending value (-1 if none) and the conversion type.
		/// </summary>
		private void SendRequest(Enums.Dialog_request request)
		{
			if (EEPROM == null)
				return;
			dialog_req = request;
			switch (dialog_req)
			{
				case Enums.Dialog_request.BKA_OC:
					// cc and oc each take a whole byte, EEPROM[4] and EEPROM[2], in the range 0 to
					// 27.
					parent.StartDialog(Enums.StringNames.Lvl_oc, 0, 27, null, EEPROM[2], oc, Enums.Convert_Type.RANGE_0_27);
					break;
				case Enums.Dialog_request.BKA_CC:
					parent.StartDialog(Enums.StringNames.Lvl_cc, 0, 27, null, EEPROM[4], cc, Enums.Convert_Type.RANGE_0_27);
					break;
				case Enums.Dialog_request.BKA_IMP:
					// imp and start are 3-bit fields packed into EEPROM[5], at bits 1–3 and bits
					// 4–6, each from 0 to 7. For EEPROM[5] = 0x2C (0010 1100), imp is (0x2C >> 1)
					// & 7 = 6 and start is (0x2C >> 4) & 7 = 2.
					parent.StartDialog(Enums.StringNames.rele_imp, 0, 7, null, (EEPROM[5] >> 1) & 0x7, imp, Enums.Convert_Type.BKA_PW);
					break;
				case Enums.Dialog_request.BKA_START:
					parent.StartDialog(GetString(Resource.String.out_start), 0, 7, null, (EEPROM[5] >> 4) & 0x7, start, Enums.Convert_Type.BKA_ST);
					break;
				// Any other request leaves dialog_req set to it but opens nothing.
				default:
					break;
			}
		}

		/// <summary>
		/// Every save icon in sections 3 and 4 routes here, and the write is left to the parent's
		/// SaveEEPROM.
		/// </summary>
		private void OnSaveClick(object a, EventArgs b) { parent.SaveEEPROM(); }
		/// <summary>
		/// Each value field has its own handler, so SendRequest gets the matching request kind.
		/// </summary>
		private void OnCcClick(object a, EventArgs b) { SendRequest(Enums.Dialog_request.BKA_CC); }
		private void OnOcClick(object a, EventArgs b) { SendRequest(Enums.Dialog_request.BKA_OC); }
		private void OnStartClick(object a, EventArgs b) { SendRequest(Enums.Dialog_request.BKA_START); }
		private void OnImpClick(object a, EventArgs b) { SendRequest(Enums.Dialog_request.BKA_IMP); }

		/// <summary>
		/// Sets every pending value to -1, the marker this class uses for "no unsaved edit". The
		/// fields are static, so the values are shared by all instances and outlive a single
		/// fragment until they are reset here.
		/// </summary>
		private void ResetSaveData()
		{
			imp = -1;
			start = -1;
			cc = -1;
			oc = -1;
			kz = -1;
		}

		/// <summary>
		/// Stores the dialog's result in the pending field that dialog_req selects, then shows it
		/// through UpdateInfo4. This method does not call UpdateSaveInfo, so the save icons change
		/// on the next call to it, for example from UpdateStID.
		/// </summary>
		public void GetRequestAnswear(int data)
		{
			switch (dialog_req)
			{
				case Enums.Dialog_request.BKA_IMP:
					imp = data;
					break;
				case Enums.Dialog_request.BKA_START:
					start = data;
					break;
				case Enums.Dialog_request.BKA_CC:
					cc = data;
					break;
				case Enums.Dialog_request.BKA_OC:
					oc = data;
					break;
				default:
					break;
			}
			// dialog_req is cleared whatever the request was, so a second answer to the same
			// dialog falls into the default case and is dropped.
			dialog_req = Enums.Dialog_request.NULL;
			UpdateInfo4();
		}

		public void UpdateDialog()
		{

		}

		/// <summary>
		/// Builds the bytes to write: a copy of EEPROM with the switch states and any pending
		/// values packed in. EEPROM itself stays untouched, so UpdateSaveInfo keeps comparing
		/// against the bytes last received. Writes indexes 1 to 5, the same layout that UpdateInfo3
		/// and UpdateInfo4 decode.
		/// </summary>
		internal byte[] GetNewEEPROM()
		{
			// Clone gives a separate array. The null-conditional operator yields null when EEPROM
			// is null, and that null is returned unchanged.
			byte[] new_eeprom = (byte[])EEPROM?.Clone();
			if (EEPROM != null)
			{
				// Byte 1 is rebuilt from zero: bit 2 from flash, bit 3 from iso and bit 4 from rg,
				// matching masks 4, 8 and 16 in UpdateInfo3.
				new_eeprom[1] = 0;
				Enums.Bit_Operations.SetBit_State(ref new_eeprom[1], 2, info3_flash_switch.Checked);
				Enums.Bit_Operations.SetBit_State(ref new_eeprom[1], 3, info3_iso_switch.Checked);
				Enums.Bit_Operations.SetBit_State(ref new_eeprom[1], 4, info3_rg_switch.Checked);

				// A value of -1 means no dialog result, so the copied byte stays as it was read.
				if (oc != -1)
					new_eeprom[2] = (byte)oc;

				// Bits 0–3 of byte 3 store the first switches of control, rele, out1 and out2
				// inverted, so a checked switch writes 0. Bits 4–7 store the second switches
				// directly. For example, with control sw1 and sw2 both checked, bit 0 becomes 0
				// and bit 4 becomes 1.
				Enums.Bit_Operations.SetBit_State(ref new_eeprom[3], 0, !info4_control_sw1.Checked);
				Enums.Bit_Operations.SetBit_State(ref new_eeprom[3], 1, !info4_rele_sw1.Checked);
				Enums.Bit_Operations.SetBit_State(ref new_eeprom[3], 2, !info4_out1_sw1.Checked);
				Enums.Bit_Operations.SetBit_State(ref new_eeprom[3], 3, !info4_out2_sw1.Checked);
				Enums.Bit_Operations.SetBit_State(ref new_eeprom[3], 4, info4_control_sw2.Checked);
				Enums.Bit_Operations.SetBit_State(ref new_eeprom[3], 5, info4_rele_sw2.Checked);
				Enums.Bit_Operations.SetBit_State(ref new_eeprom[3], 6, info4_out1_sw2.Checked);
				Enums.Bit_Operations.SetBit_State(ref new_eeprom[3], 7, info4_out2_sw2.Checked);

				if (cc != -1)
					new_eeprom[4] = (byte)cc;

				// Byte 5 holds adr_exp in bit 0 and man_ctrl in bit 7. Between them, imp and start
				// go through SetBitVal_OR with arguments 3 and 1 or 3 and 4, the positions
				// SendRequest decodes, and only when a dialog result is pending.
				Enums.Bit_Operations.SetBit_State(ref new_eeprom[5], 0, info3_adr_exp_switch.Checked);
				if (imp != -1)
					Enums.Bit_Operations.SetBitVal_OR(ref new_eeprom[5], (byte)imp, 3, 1);
				if (start != -1)
					Enums.Bit_Operations.SetBitVal_OR(ref new_eeprom[5], (byte)start, 3, 4);
				Enums.Bit_Operations.SetBit_State(ref new_eeprom[5], 7, info3_man_ctrl_switch.Checked);

			}
			return (new_eeprom);
		}

		/// <summary>
		/// Handles each status frame: stores the bytes, redraws sections 1 and 2, and refreshes the
		/// save icons.
		/// </summary>
		public void UpdateStID(byte[] _id)
		{
			// Only the reference is kept. UpdateInfo2 reads it later.
			StID = _id;

			UpdateInfo1();
			UpdateInfo2();

			if (dialog_req != Enums.Dialog_request.NULL)
                UpdateDialog();

			// Save icons are refreshed on every status frame, so switch toggles made since the
			// last frame show up here.
			UpdateSaveInfo();

			// EEPROM stays null until UpdateEEPROM accepts data, so every status frame before that
			// calls parent.UpdateEEPROM again.
			if(EEPROM == null)
                parent.UpdateEEPROM();
		}

		/// <summary>
		/// Accepts new configuration bytes only while the root view exists and both it and section
		/// 3 have window focus. Returns 1 without storing anything otherwise, and 0 after storing
		/// the bytes and redrawing sections 3 and 4. While another window such as a dialog holds
		/// focus, HasWindowFocus is false, so the switches are not overwritten underneath it.
		/// </summary>
		public int UpdateEEPROM(byte[] _eeprom)
		{
			// rootView is tested first, so its focus check never runs on a null reference.
			if (rootView == null || !rootView.HasWindowFocus || !Lay3info_ll.HasWindowFocus)
				return 1;

			// Storing EEPROM and calling UpdateInfo3 resets the mode switches to the stored bits
			// and discards unsaved toggles. Pending dialog values survive because they live in
			// separate fields.
			EEPROM = _eeprom;
			UpdateInfo3();
			UpdateInfo4();
			return 0;
		}

		/// <summary>
		/// Shows the block state and the EEPROM state from the parent's error words. Extended-error
		/// bits are tested in a fixed priority: bit 9 (512), then bit 8 (256), then bit 10 (1024),
		/// else normal. For ext_data = 0x300 both bits 8 and 9 are set, and the bit 9 text wins.
		/// </summary>
		public void UpdateInfo1()
		{
			if (Lay1info_ll == null)
				return;

			// GetDeviceError supplies the plain error word. Only its bit 2 (value 4) is read here.
			int data = Menu_service_fr.GetDeviceError();
			int ext_data = Menu_service_fr.GetDeviceExtError(false);

			if ((ext_data & 512) != 0)
			{
				// Icon 3 is used for bits 9 and 8, icon 2 for bit 10 and icon 1 otherwise.
				// UpdateInfo2 uses the same indexes for its per-row states.
				info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
				info1_alarm_info.Text = Enums.StringNames.Break_control_full;
			}
			else if ((ext_data & 256) != 0)
			{
				info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
				info1_alarm_info.Text = Enums.StringNames.Mistake;
			}
			else if ((ext_data & 1024) != 0)
			{
				info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
				info1_alarm_info.Text = Enums.StringNames.Run;
			}
			else
			{
				info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
				info1_alarm_info.Text = Enums.StringNames.Norma;
			}

			if ((data & 4) != 0)
			{
				info1_eeprom_info.SetText(Resource.String.eeprom_write_fail_info);
				info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
			}
			else
			{
				info1_eeprom_info.Text = Enums.StringNames.Norma;
				info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
			}

			// The EEPROM info line is made visible on every call. The label's vertical-centre rule
			// is set to 0 (false), so the label is no longer centred over the space the info line
			// now uses.
			info1_eeprom_info.Visibility = ViewStates.Visible;
			RelativeLayout.LayoutParams param_pos = (RelativeLayout.LayoutParams)info1_eeprom_txt.LayoutParameters;
			param_pos.AddRule(LayoutRules.CenterVertical, 0);
			info1_eeprom_txt.LayoutParameters = param_pos;
		}

		/// <summary>
		/// Writes the readings and the state of both channels and the Rele row. Needs both the
		/// container and StID. Readings are written only when StID has more than 6 bytes, because
		/// indexes 4, 5 and 6 are read, while the state icons come from the extended-error word
		/// either way.
		/// </summary>
		public void UpdateInfo2()
		{
			if (Lay2info_ll == null || StID == null)
				return;

			if (StID.Length > 6)
			{
				// StID[4] feeds Out1, StID[6] feeds Out2 and StID[5] the temperature. Each
				// converted value is cast to ICharSequence for TextFormatted.
				info2_ch1_txt_ext.TextFormatted = (ICharSequence)activity.GetConvertValue(StID[4], 0, false, true, Enums.Convert_Type.VOLT_NORAW);
				info2_ch2_txt_ext.TextFormatted = (ICharSequence)activity.GetConvertValue(StID[6], 0, false, true, Enums.Convert_Type.VOLT_NORAW);
				// The temperature row gets only its value. Its icon stays invisible and its info
				// line stays gone.
				info2_temp_txt_ext.TextFormatted = (ICharSequence)activity.GetConvertValue(StID[5], 0, false, true, Enums.Convert_Type.CELCIY);
			}

			int data = Menu_service_fr.GetDeviceExtError(false);
			string str;

			// Out1 states are tested as bit 1 (2), then bit 3 (8), then bit 2 (4), else normal.
			// Out2 uses bits 5 (32), 7 (128) and 6 (64) in the same order. A word with bits 1 and
			// 3 set (10) shows the first state.
			if ((data & 2) != 0)
			{
				info2_ch1_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
				info2_ch1_info.Visibility = ViewStates.Visible;
				str = Menu_service_fr.GetFullStringNameParameters(Enums.BKA_Errors.SUBLINE1_ALARM);
				// Only the text after the first colon is kept, so "Name: text" becomes " text"
				// with its leading space. When there is no colon, IndexOf returns -1, Remove(0, 0)
				// removes nothing, and the whole string is shown.
				info2_ch1_info.Text = str.Remove(0, str.IndexOf(":") + 1);
				// With the info line shown, the label is passed to parent.SetVerticalAlign with
				// false.
				parent.SetVerticalAlign(info2_ch1_txt, false);
			}
			else if ((data & 8) != 0)
			{
				info2_ch1_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
				info2_ch1_info.Visibility = ViewStates.Visible;
				str = Menu_service_fr.GetFullStringNameParameters(Enums.BKA_Errors.SUBLINE1_BREAK);
				info2_ch1_info.Text = str.Remove(0, str.IndexOf(":") + 1);
				parent.SetVerticalAlign(info2_ch1_txt, false);
			}
			else if ((data & 4) != 0)
			{
				info2_ch1_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
				info2_ch1_info.Visibility = ViewStates.Visible;
				str = Menu_service_fr.GetFullStringNameParameters(Enums.BKA_Errors.SUBLINE1_SHORT);
				info2_ch1_info.Text = str.Remove(0, str.IndexOf(":") + 1);
				parent.SetVerticalAlign(info2_ch1_txt, false);
			}
			else
			{
				// The normal state also shows the info line, so after the first status frame every
				// channel row has a visible info line.
				info2_ch1_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
				info2_ch1_info.Visibility = ViewStates.Visible;
				str = Menu_service_fr.GetFullStringNameParameters(Enums.BKA_Errors.SUBLINE1_NORMA);
				info2_ch1_info.Text = str.Remove(0, str.IndexOf(":") + 1);
				parent.SetVerticalAlign(info2_ch1_txt, false);
			}

			if ((data & 32) != 0)
			{
				info2_ch2_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
				info2_ch2_info.Visibility = ViewStates.Visible;
				str = Menu_service_fr.GetFullStringNameParameters(Enums.BKA_Errors.SUBLINE2_ALARM);
				info2_ch2_info.Text = str.Remove(0, str.IndexOf(":") + 1);
				parent.SetVerticalAlign(info2_ch2_txt, false);
			}
			else if ((data & 128) != 0)
			{
				info2_ch2_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
				info2_ch2_info.Visibility = ViewStates.Visible;
				str = Menu_service_fr.GetFullStringNameParameters(Enums.BKA_Errors.SUBLINE2_BREAK);
				info2_ch2_info.Text = str.Remove(0, str.IndexOf(":") + 1);
				parent.SetVerticalAlign(info2_ch2_txt, false);
			}
			else if ((data & 64) != 0)
			{
				info2_ch2_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
				info2_ch2_info.Visibility = ViewStates.Visible;
				str = Menu_service_fr.GetFullStringNameParameters(Enums.BKA_Errors.SUBLINE2_SHORT);
				info2_ch2_info.Text = str.Remove(0, str.IndexOf(":") + 1);
				parent.SetVerticalAlign(info2_ch2_txt, false);
			}
			else
			{
				info2_ch2_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
				info2_ch2_info.Visibility = ViewStates.Visible;
				str = Menu_service_fr.GetFullStringNameParameters(Enums.BKA_Errors.SUBLINE2_NORMA);
				info2_ch2_info.Text = str.Remove(0, str.IndexOf(":") + 1);
				parent.SetVerticalAlign(info2_ch2_txt, false);
			}

			// The Rele row tests the same bits as the block state in UpdateInfo1: 512, then 256,
			// then 1024, else normal.
			if ((data & 512) != 0)
			{
				info2_rele_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
				info2_rele_info.Visibility = ViewStates.Visible;
				str = Menu_service_fr.GetFullStringNameParameters(Enums.BKA_Errors.SUBLINE2_BREAK);
				info2_rele_info.Text = str.Remove(0, str.IndexOf(":") + 1);
				parent.SetVerticalAlign(info2_rele_txt, false);
			}
			else if ((data & 256) != 0)
			{
				info2_rele_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
				info2_rele_info.Visibility = ViewStates.Visible;
				str = Menu_service_fr.GetFullStringNameParameters(Enums.BKA_Errors.BKA_ERROR);
				info2_rele_info.Text = str.Remove(0, str.IndexOf(":") + 1);
				parent.SetVerticalAlign(info2_rele_txt, false);
			}
			else if ((data & 1024) != 0)
			{
				info2_rele_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
				info2_rele_info.Visibility = ViewStates.Visible;
				str = Menu_service_fr.GetFullStringNameParameters(Enums.BKA_Errors.BKA_RUN);
				info2_rele_info.Text = str.Remove(0, str.IndexOf(":") + 1);
				parent.SetVerticalAlign(info2_rele_txt, false);
			}
			else
			{
				info2_rele_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
				info2_rele_info.Visibility = ViewStates.Visible;
				str = Menu_service_fr.GetFullStringNameParameters(Enums.BKA_Errors.BKA_NORMA);
				info2_rele_info.Text = str.Remove(0, str.IndexOf(":") + 1);
				parent.SetVerticalAlign(info2_rele_txt, false);
			}
		}

		/// <summary>
		/// Sets the five mode switches from the stored bytes: flash, iso and rg from bits 2, 3 and
		/// 4 of EEPROM[1], adr_exp from bit 0 and man_ctrl from bit 7 of EEPROM[5]. The check for
		/// more than 5 bytes covers every index read, and shorter data leaves the switches
		/// unchanged.
		/// </summary>
		public void UpdateInfo3()
		{
			if (Lay3info_ll == null || EEPROM == null)
				return;

			if (EEPROM.Length > 5)
			{
			    info3_flash_switch.Checked = ((EEPROM[1] & 4) != 0);
                info3_iso_switch.Checked = ((EEPROM[1] & 8) != 0);
                info3_rg_switch.Checked = ((EEPROM[1] & 16) != 0);
                info3_adr_exp_switch.Checked = ((EEPROM[5] & 1) != 0);
				info3_man_ctrl_switch.Checked = ((EEPROM[5] & 128) != 0);
			}
		}

		/// <summary>
		/// Sets the output switches from EEPROM[3] and fills the value fields, preferring a pending
		/// dialog value over the stored one.
		/// </summary>
		public void UpdateInfo4()
		{
			if (Lay4info_ll == null || EEPROM == null)
				return;

			if (EEPROM.Length > 5)
			{
				// The first switch of a pair is checked when its low bit is 0, and the second when
				// its high bit is 1. For EEPROM[3] = 0x44 (bits 2 and 6 set), out1 sw1 is off and
				// out1 sw2 is on, while out2, control and rele have sw1 on and sw2 off.
				info4_out1_sw1.Checked = (((EEPROM[3] >> 2) & 0x1) == 0) ? true : false;
                info4_out1_sw2.Checked = ((EEPROM[3] >> 6) & 0x1) == 0x1 ? true : false;
				info4_out2_sw1.Checked = (((EEPROM[3] >> 3) & 0x1) == 0) ? true : false;
                info4_out2_sw2.Checked = ((EEPROM[3] >> 7) & 0x1) == 0x1 ? true : false;
				info4_control_sw1.Checked = ((EEPROM[3] & 0x1) == 0) ? true : false;
                info4_control_sw2.Checked = ((EEPROM[3] >> 4) & 0x1) == 0x1 ? true : false;
				info4_rele_sw1.Checked = (((EEPROM[3] >> 1) & 0x1) == 0) ? true : false;
                info4_rele_sw2.Checked = ((EEPROM[3] >> 5) & 0x1) == 0x1 ? true : false;

				// A pending value is shown, with the third argument true, only when it is set and
				// differs from the stored one. Otherwise the stored value is shown with false.
				// With cc = 12 and EEPROM[4] = 10 the field shows 12; with cc = 10 or -1 it shows
				// 10.
				info4_cc_txt_ext.TextFormatted = (ICharSequence)((cc != -1) && (cc != EEPROM[4]) ? activity.GetConvertValue(cc, 0, true, true, Enums.Convert_Type.RANGE_0_27) : activity.GetConvertValue(EEPROM[4], 0, false, true, Enums.Convert_Type.RANGE_0_27));
				info4_oc_txt_ext.TextFormatted = (ICharSequence)((oc != -1) && (oc != EEPROM[2]) ? activity.GetConvertValue(oc, 0, true, true, Enums.Convert_Type.RANGE_0_27) : activity.GetConvertValue(EEPROM[2], 0, false, true, Enums.Convert_Type.RANGE_0_27));
				// The Lvl_kz field is filled from the constant 4, not from EEPROM.
				info4_kz_txt_ext.TextFormatted = (ICharSequence)activity.GetConvertValue(4, 0, false, true, Enums.Convert_Type.RANGE_0_27);
				// start and imp are compared with the 3-bit fields at bits 4–6 and bits 1–3 of
				// EEPROM[5], the same fields SendRequest offers for editing.
				info4_start_txt_ext.TextFormatted = (ICharSequence)((start != -1) && (start != ((EEPROM[5] >> 4) & 0x7)) ? activity.GetConvertValue(start, 0, true, true, Enums.Convert_Type.BKA_ST) : activity.GetConvertValue((EEPROM[5] >> 4) & 0x7, 0, false, true, Enums.Convert_Type.BKA_ST));
				info4_imp_txt_ext.TextFormatted = (ICharSequence)((imp != -1) && (imp != ((EEPROM[5] >> 1) & 0x7)) ? activity.GetConvertValue(imp, 0, true, true, Enums.Convert_Type.BKA_PW) : activity.GetConvertValue((EEPROM[5] >> 1) & 0x7, 0, false, true, Enums.Convert_Type.BKA_PW));
			}
		}

		/// <summary>
		/// Shows a save icon beside each row whose on-screen state differs from the stored bytes
		/// and hides it when they agree. Needs EEPROM, both containers, and EEPROM longer than 5
		/// bytes.
		/// </summary>
		public void UpdateSaveInfo()
		{
			if (EEPROM == null || Lay3info_ll == null || Lay4info_ll == null)
				return;

			if (EEPROM.Length > 5)
			{
				// Each test is true exactly when the switch and the stored bit disagree. With bit
				// 2 of EEPROM[1] set, the right side is false, so the icon shows when the switch
				// is off.
				info3_flash_iv.Visibility = (info3_flash_switch.Checked == ((EEPROM[1] & 4) == 0)) ? ViewStates.Visible : ViewStates.Invisible;
                info3_iso_iv.Visibility = (info3_iso_switch.Checked == ((EEPROM[1] & 8) == 0)) ? ViewStates.Visible : ViewStates.Invisible;
                info3_rg_iv.Visibility = (info3_rg_switch.Checked == ((EEPROM[1] & 16) == 0)) ? ViewStates.Visible : ViewStates.Invisible;
				info3_adr_exp_iv.Visibility = (info3_adr_exp_switch.Checked == ((EEPROM[5] & 1) == 0)) ? ViewStates.Visible : ViewStates.Invisible;
				info3_man_ctrl_iv.Visibility = (info3_man_ctrl_switch.Checked == ((EEPROM[5] & 128) == 0)) ? ViewStates.Visible : ViewStates.Invisible;

				// In two-switch rows the icon shows if either switch disagrees. The comparisons
				// are inverted to match UpdateInfo4, where sw1 stands for bit 0 and sw2 for bit 1.
				// With EEPROM[3] = 0x44, turning out1 sw1 on makes its test true and the icon
				// appears.
				info4_out1_iv.Visibility = ((info4_out1_sw1.Checked == (((EEPROM[3] >> 2) & 0x1) != 0)) || (info4_out1_sw2.Checked == (((EEPROM[3] >> 6) & 0x1) != 0x1))) ? ViewStates.Visible : ViewStates.Invisible;
				info4_out2_iv.Visibility = (info4_out2_sw1.Checked == (((EEPROM[3] >> 3) & 0x1) != 0)) || (info4_out2_sw2.Checked == (((EEPROM[3] >> 7) & 0x1) != 0x1)) ? ViewStates.Visible : ViewStates.Invisible;
				info4_control_iv.Visibility = (info4_control_sw1.Checked == ((EEPROM[3] & 0x1) != 0)) || (info4_control_sw2.Checked == (((EEPROM[3] >> 4) & 0x1) != 0x1)) ? ViewStates.Visible : ViewStates.Invisible;
				info4_rele_iv.Visibility = (info4_rele_sw1.Checked == (((EEPROM[3] >> 1) & 0x1) != 0)) || (info4_rele_sw2.Checked == (((EEPROM[3] >> 5) & 0x1) != 0x1)) ? ViewStates.Visible : ViewStates.Invisible;

				// Value rows show the icon only for a pending dialog result that differs from the
				// stored value. A value of -1, or one equal to the stored value, hides it.
				info4_cc_iv.Visibility = ((cc != -1) && (cc != EEPROM[4])) ? ViewStates.Visible : ViewStates.Invisible;
				info4_oc_iv.Visibility = ((oc != -1) && (oc != EEPROM[2])) ? ViewStates.Visible : ViewStates.Invisible;
				info4_kz_iv.Visibility = ((kz != -1) && (kz != EEPROM[1])) ? ViewStates.Visible : ViewStates.Invisible;
				info4_start_iv.Visibility = ((start != -1) && (start != ((EEPROM[5] >> 4) & 0x7))) ? ViewStates.Visible : ViewStates.Invisible;
				info4_imp_iv.Visibility = ((imp != -1) && (imp != ((EEPROM[5] >> 1) & 0x7))) ? ViewStates.Visible : ViewStates.Invisible;
			}
		}

		/// <summary>
		/// Static, so one activity reference is shared by all instances and the most recent
		/// constructor call sets it. It is used to create views and to convert values.
		/// </summary>
		private static MainActivity activity;
		private Menu_service_fr parent;
		private View rootView;
		private LinearLayout parentView;
		/// <summary>
		/// Outer containers whose orientation CheckRotate switches between horizontal and vertical.
		/// </summary>
		private LinearLayout LayOut_ll1;
		private LinearLayout LayOut_ll2;
		/// <summary>
		/// Status bytes from UpdateStID. UpdateInfo2 reads indexes 4 to 6.
		/// </summary>
		private byte[] StID;
		/// <summary>
		/// Configuration bytes accepted by UpdateEEPROM, or null until one is accepted. This class
		/// never writes into the array, so the save icons compare against it as the stored state.
		/// </summary>
		private byte[] EEPROM;
		/// <summary>
		/// Copy of Menu_service_fr.full_hardware, refreshed by each UpdateLayout. It decides
		/// whether the value fields can be clicked.
		/// </summary>
		private bool isFullHardware;

		/// <summary>
		/// Row views are inflated in OnCreateView and reused by every rebuild, so their widgets and
		/// switch states persist across rotations.
		/// </summary>
		private RelativeLayout infoView1_1;
		private RelativeLayout infoView1_2;

		/// <summary>
		/// Section containers come from Activity.FindViewById and are null when the current layout
		/// lacks them.
		/// </summary>
		private LinearLayout Lay1info_ll;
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

		private LinearLayout Lay2info_ll;
		private TextView info2_ch1_txt;
		private TextView info2_ch1_txt_ext;
		private TextView info2_ch1_info;
		private ImageView info2_ch1_iv;
		private TextView info2_ch2_txt;
		private TextView info2_ch2_txt_ext;
		private TextView info2_ch2_info;
		private ImageView info2_ch2_iv;
		private TextView info2_rele_txt;
		private TextView info2_rele_info;
		private ImageView info2_rele_iv;
		private TextView info2_temp_txt;
		private TextView info2_temp_txt_ext;
		private TextView info2_temp_info;
		private ImageView info2_temp_iv;

		private LinearLayout Lay3info_ll;
		private RelativeLayout infoView3_1;
		private RelativeLayout infoView3_2;
		private RelativeLayout infoView3_3;
		private RelativeLayout infoView3_4;
		private RelativeLayout infoView3_5;
		private TextView info3_flash_txt;
		private Switch info3_flash_switch;
		private TextView info3_flash_info;
		private ImageView info3_flash_iv;
		private TextView info3_iso_txt;
		private Switch info3_iso_switch;
		private TextView info3_iso_info;
		private ImageView info3_iso_iv;
		private TextView info3_rg_txt;
		private Switch info3_rg_switch;
		private TextView info3_rg_info;
		private ImageView info3_rg_iv;
		private TextView info3_adr_exp_txt;
		private Switch info3_adr_exp_switch;
		private TextView info3_adr_exp_info;
		private ImageView info3_adr_exp_iv;
		private TextView info3_man_ctrl_txt;
		private Switch info3_man_ctrl_switch;
		private TextView info3_man_ctrl_info;
		private ImageView info3_man_ctrl_iv;

		private LinearLayout Lay4info_ll;
		private RelativeLayout infoView4_1;
		private RelativeLayout infoView4_2;
		private RelativeLayout infoView4_3;
		private RelativeLayout infoView4_4;
		private RelativeLayout infoView4_5;
		private RelativeLayout infoView4_6;
		private RelativeLayout infoView4_7;
		private RelativeLayout infoView4_8;
		private RelativeLayout infoView4_9;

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

		private TextView info4_control_txt;
		private TextView info4_control_info;
		private ImageView info4_control_iv;
		private Switch info4_control_sw1;
		private Switch info4_control_sw2;

		private TextView info4_rele_txt;
		private TextView info4_rele_info;
		private ImageView info4_rele_iv;
		private Switch info4_rele_sw1;
		private Switch info4_rele_sw2;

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

		private TextView info4_imp_txt;
		private TextView info4_imp_txt_ext;
		private TextView info4_imp_info;
		private ImageView info4_imp_iv;

		private TextView info4_start_txt;
		private TextView info4_start_txt_ext;
		private TextView info4_start_info;
		private ImageView info4_start_iv;

		/// <summary>
		/// The dialog currently open, or NULL when none is. SendRequest sets it and
		/// GetRequestAnswear clears it.
		/// </summary>
		private Enums.Dialog_request dialog_req = Enums.Dialog_request.NULL;
		/// <summary>
		/// Pending dialog results, -1 when none. They are static, so all instances of this class
		/// share them and they keep their values until ResetSaveData runs.
		/// </summary>
		private static int imp;
		private static int start;
		private static int cc;
		private static int oc;
		private static int kz;
	}
}
