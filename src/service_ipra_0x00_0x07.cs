/*
 * Builds and refreshes a service page fragment that shows status rows and mode switches for one
 * device, and turns the switch choices into a new EEPROM image. OnCreateView inflates the page and
 * the reusable row views once. OnActivityCreated and rotation call CheckRotate, which sets the
 * layout direction and rebuilds every group through UpdateLayout. The parent Menu_service_fr
 * pushes data in through UpdateStID and UpdateEEPROM, and reads the result back through
 * GetNewEEPROM. Bits 5 and 6 of EEPROM byte 3 are shared between the read-side updates, the
 * save-icon logic and the write-side builder.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using static Android.Views.ViewGroup;


namespace IXBENEX.Droid
{
	/// <summary>
	/// Fragment for one service page, owned by a Menu_service_fr that feeds it device data and
	/// performs the saves.
	/// </summary>
	public class service_ipra_0x00_0x07 : Android.Support.V4.App.Fragment
	{
		//private
		private static MainActivity activity;
		/// <summary>
		/// Supplies hardware and error state and does the EEPROM read and write. UpdateStID and the
		/// save icons call back into it.
		/// </summary>
		private Menu_service_fr parent;

		private View rootView;
		private LinearLayout parentView;

		private LinearLayout LayOut_ll1;
		private LinearLayout LayOut_ll2;

		//Info
		private byte[] StID;
		/// <summary>
		/// Last image accepted by UpdateEEPROM, null until the first one arrives. UpdateInfo3,
		/// UpdateInfo4 and UpdateSaveInfo do nothing while it is null, and skip byte 3 when it has
		/// four bytes or fewer.
		/// </summary>
		private byte[] EEPROM;

		/// <summary>
		/// Copy of Menu_service_fr.full_hardware. It is re-read in the constructor,
		/// OnActivityCreated and UpdateLayout, so each rebuild passes the current value to
		/// ElementsEnable.
		/// </summary>
		private bool isFullHardware;

		/// <summary>
		/// Row views are inflated once in OnCreateView and re-added to their group on every
		/// rebuild, so the same objects and their handlers persist across rotations.
		/// </summary>
		private RelativeLayout infoView1_1;
		private RelativeLayout infoView1_2;
		private LinearLayout Lay1info_ll;
		private TextView info1_comp_txt;
		private TextView info1_comp_info;
		private ImageView info1_comp_iv;
		private TextView info1_eeprom_txt;
		private TextView info1_eeprom_info;
		private ImageView info1_eeprom_iv;

		private LinearLayout Lay2info_ll;

		private LinearLayout Lay3info_ll;

		/// <summary>
		/// Four rows from the same layout, one per mode switch. The CheckedChange handlers below
		/// make their switches mutually exclusive.
		/// </summary>
		private RelativeLayout infoView3_1;
		private RelativeLayout infoView3_2;
		private RelativeLayout infoView3_3;
		private RelativeLayout infoView3_4;

		private TextView info3_ipdota_txt;
		private Switch info3_ipdota_switch;
		private TextView info3_ipdota_info;
		private ImageView info3_ipdota_iv;

		private TextView info3_iptma_txt;
		private Switch info3_iptma_switch;
		private TextView info3_iptma_info;
		private ImageView info3_iptma_iv;

		private TextView info3_ipra_nc_txt;
		private Switch info3_ipra_nc_switch;
		private TextView info3_ipra_nc_info;
		private ImageView info3_ipra_nc_iv;

		private TextView info3_ipra_no_txt;
		private Switch info3_ipra_no_switch;
		private TextView info3_ipra_no_info;
		private ImageView info3_ipra_no_iv;

		private LinearLayout Lay4info_ll;

		private RelativeLayout infoView4_1;

		private TextView info4_type_txt;
		private Switch info4_type_switch;
		private TextView info4_type_info;
		private ImageView info4_type_iv;



		//public

		public service_ipra_0x00_0x07(MainActivity _activity, Menu_service_fr _parent)
		{
			activity = _activity;
			parent = _parent;
			isFullHardware = Menu_service_fr.full_hardware;
		}


		//!!!!!ПЕРЕХВАТЫ!!!!!
		//-----------------------------------------------------
		//-----------------------------------------------------
		//создали. хрень вызывается единожды
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			// Keeps this object and its fields, including EEPROM and the inflated rows, when the
			// activity is recreated.
			RetainInstance = true;
		}

		//создаем view этого фрагмента
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Rows are inflated with attachToRoot false and attached only later by the CreateInfo
			// methods, once the group containers are reachable through the activity.
			rootView = inflater.Inflate(Resource.Layout.service_ipra_0x00_0x07_fr, container, false);
			infoView1_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.info_ipra_lay1, container, false);
			infoView1_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.info_ipra_lay1, container, false);

			infoView3_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.info_ipra_lay2, container, false);
			infoView3_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.info_ipra_lay2, container, false);
			infoView3_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.info_ipra_lay2, container, false);
			infoView3_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.info_ipra_lay2, container, false);

			infoView4_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.info_ipra_lay2, container, false);

			// The inflated page is wrapped in a plain LinearLayout, which becomes the fragment's
			// view.
			parentView = new LinearLayout(Activity);
			parentView.AddView(rootView);
			return parentView;
		}

		//может вызываться сразу за OnCreateView. вызывается когда ВСЕ view готовы
		public override void OnActivityCreated(Bundle savedInstanceState)
		{
			base.OnActivityCreated(savedInstanceState);

			// UpdateLayout runs here and again inside CheckRotate, so the groups are built twice
			// on first display. Each build clears its container before adding, so rows are not
			// duplicated.
			UpdateLayout();
			isFullHardware = Menu_service_fr.full_hardware;
			CheckRotate();
		}


		//поворот экрана (прибивается манифестом)
		public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
		{
			base.OnConfigurationChanged(newConfig);
			// Re-applies the orientation and rebuilds the groups for the new screen size.
			CheckRotate();
		}




		//Проверка ориентации
		private void CheckRotate()
		{
			// The containers are looked up through the activity each time and may be null, so each
			// one is checked before use.
			LayOut_ll1 = (LinearLayout)Activity.FindViewById(Resource.Id.service_ipra_fr_ll1);
			LayOut_ll2 = (LinearLayout)Activity.FindViewById(Resource.Id.service_ipra_fr_ll2);
			// Landscape is chosen only when DisplayWidth exceeds DisplayHeight. For example, 1920
			// by 1080 gives horizontal, while a square or portrait screen gives vertical.
			if (MainActivity.DisplayWidth > MainActivity.DisplayHeight)
			{
				if (LayOut_ll1 != null)
				{
					LayOut_ll1.Orientation = Orientation.Horizontal;
				}

				if (LayOut_ll2 != null)
				{
					LayOut_ll2.Orientation = Orientation.Horizontal;
				}

				UpdateLayout()
;				return;
			}
			else
			{
				if (LayOut_ll1 != null)
				{
					LayOut_ll1.Orientation = Orientation.Vertical;
				}

				if (LayOut_ll2 != null)
				{
					LayOut_ll2.Orientation = Orientation.Vertical;
				}

				UpdateLayout();
			}
		}

		//!Обновление Layout
		private void UpdateLayout()
		{
			// The hardware flag is refreshed first, so all four groups built below use the same
			// value.
			isFullHardware = Menu_service_fr.full_hardware;
			CreateInfo1();
			CreateInfo2();
			CreateInfo3();
			CreateInfo4();
		}

		//!Создание Info1
		private void CreateInfo1()
		{
			TextView link;
			LinearLayout.LayoutParams params_txt;

			// If the container is missing the group stays empty. UpdateInfo1 checks the same field
			// before touching the row views.
			Lay1info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.service_ipra_fr_lay1info_ll);
			if (Lay1info_ll != null)
			{
				Lay1info_ll.RemoveAllViews();
				while (Lay1info_ll.ChildCount != 0)
				{
				}
			}
			else return;

			//подпись группы
			link = new TextView(activity);
			// Group header: full width, 5 px margins, text two units smaller than the base size.
			params_txt = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
			params_txt.SetMargins(5, 5, 5, 5);
			link.LayoutParameters = params_txt;
			link.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.DarkRed)));
			link.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 2);
			link.Text = Enums.StringNames.service_info1;

			info1_comp_iv = (ImageView)infoView1_1.FindViewById(Resource.Id.info_ipra_lay1_iv);
			RelativeLayout.LayoutParams rl = (RelativeLayout.LayoutParams)info1_comp_iv.LayoutParameters;
			// Icon side is TextSize times 2.5, truncated to an int and then converted from sp to
			// pixels. For example, TextSize 16 gives 40 sp, which is 80 px at a scaled density of
			// 2.
			rl.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
			rl.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
			info1_comp_iv.LayoutParameters = rl;
			info1_comp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

			//-1
			info1_comp_txt = (TextView)infoView1_1.FindViewById(Resource.Id.info_ipra_lay1_txt);
			info1_comp_txt.Text = Enums.StringNames.Alarm_signal;
			info1_comp_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info1_comp_info = (TextView)infoView1_1.FindViewById(Resource.Id.info_ipra_lay1_info);
			info1_comp_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);

			//линия

			LinearLayout.LayoutParams params_line = new LinearLayout.LayoutParams(LayoutParams.MatchParent, 2);
			params_txt.SetMargins(5, 5, 5, 5);
			// A full-width TextView 2 px high and filled with colour serves as the separator
			// between rows.
			TextView link4 = new TextView(activity);
			link4.LayoutParameters = params_line;
			link4.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.DarkRed)));

			//-2
			info1_eeprom_iv = (ImageView)infoView1_2.FindViewById(Resource.Id.info_ipra_lay1_iv);
			// The second icon reuses the same LayoutParams object, so both icons share the size
			// computed above.
			info1_eeprom_iv.LayoutParameters = rl;
			info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

			info1_eeprom_txt = (TextView)infoView1_2.FindViewById(Resource.Id.info_ipra_lay1_txt);
			info1_eeprom_txt.Text = Enums.StringNames.eeprom;
			info1_eeprom_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			// The title is centred vertically while the info line is hidden. UpdateInfo1 removes
			// this rule when it shows the info text.
			rl = (RelativeLayout.LayoutParams)infoView1_2.FindViewById(Resource.Id.info_ipra_lay1_txt).LayoutParameters;
			rl.AddRule(LayoutRules.CenterVertical);
			info1_eeprom_txt.LayoutParameters = rl;

			info1_eeprom_info = (TextView)infoView1_2.FindViewById(Resource.Id.info_ipra_lay1_info);
			info1_eeprom_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info1_eeprom_info.Visibility = ViewStates.Gone;

			// The order of AddView calls is the on-screen order: header, alarm row, separator,
			// memory row.
			Lay1info_ll.AddView(link);
			Lay1info_ll.AddView(infoView1_1);
			Lay1info_ll.AddView(link4);
			Lay1info_ll.AddView(infoView1_2);

		}
		//!Создание Info2
		private void CreateInfo2()
		{
			// Group 2 is only cleared and gets no content. UpdateInfo2 goes no further than its
			// null check.
			Lay2info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.service_ipra_fr_lay2info_ll);
			if (Lay2info_ll != null)
			{
				Lay2info_ll.RemoveAllViews();
				while (Lay2info_ll.ChildCount != 0)
				{
				}

			}
		}
		//!Создание Info3
		private void CreateInfo3()
		{
			Lay3info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.service_ipra_fr_lay3info_ll);
			if (Lay3info_ll != null)
			{
				Lay3info_ll.RemoveAllViews();
				while (Lay3info_ll.ChildCount != 0)
				{
				}
			}
			else return;

			TextView link;
			LinearLayout.LayoutParams params_txt;

			//подпись группы
			link = new TextView(activity);
			params_txt = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
			params_txt.SetMargins(5, 5, 5, 5);
			link.LayoutParameters = params_txt;
			link.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.DarkRed)));
			link.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 2);
			link.Text = Enums.StringNames.Mode_work;

			//-1
			info3_ipdota_iv = (ImageView)infoView3_1.FindViewById(Resource.Id.info_ipra_lay1_iv);
			RelativeLayout.LayoutParams rl = (RelativeLayout.LayoutParams)info3_ipdota_iv.LayoutParameters;
			rl.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
			rl.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
			info3_ipdota_iv.LayoutParameters = rl;
			// Each mode row starts with its save icon hidden and not clickable. UpdateSaveInfo
			// decides when it appears.
			info3_ipdota_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info3_ipdota_iv.Visibility = ViewStates.Invisible;
			info3_ipdota_iv.Clickable = false;
			// Removing the handler before adding it keeps a single subscription, because the same
			// row views are reused on every rebuild.
			info3_ipdota_iv.Click -= SaveIconClickable_Click;
			info3_ipdota_iv.Click += SaveIconClickable_Click;
			RelativeLayout.LayoutParams rl_txt = (RelativeLayout.LayoutParams)infoView3_1.FindViewById(Resource.Id.info_ipra_lay1_txt).LayoutParameters;
			rl_txt.AddRule(LayoutRules.CenterVertical);
			info3_ipdota_txt = (TextView)infoView3_1.FindViewById(Resource.Id.info_ipra_lay1_txt);
			info3_ipdota_txt.Text = Enums.StringNames.ipdota;
			info3_ipdota_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info3_ipdota_txt.LayoutParameters = rl_txt;
			info3_ipdota_info = (TextView)infoView3_1.FindViewById(Resource.Id.info_ipra_lay1_info);
			info3_ipdota_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info3_ipdota_info.Visibility = ViewStates.Gone;
			info3_ipdota_switch = (Switch)infoView3_1.FindViewById(Resource.Id.info_ipra_lay1_switch);
			info3_ipdota_switch.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info3_ipdota_switch.SetTypeface(null, TypefaceStyle.Bold);
			// Enabling of the row is handed to Menu_service_fr.ElementsEnable together with the
			// hardware flag.
			Menu_service_fr.ElementsEnable(infoView3_1, isFullHardware);

			//линия
			LinearLayout.LayoutParams params_line = new LinearLayout.LayoutParams(LayoutParams.MatchParent, 2);
			params_txt.SetMargins(5, 5, 5, 5);
			TextView link2 = new TextView(activity);
			link2.LayoutParameters = params_line;
			link2.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.DarkRed)));

			//-2
			info3_iptma_iv = (ImageView)infoView3_2.FindViewById(Resource.Id.info_ipra_lay1_iv);
			// Rows 2 to 4 share the icon LayoutParams of row 1.
			info3_iptma_iv.LayoutParameters = rl;
			info3_iptma_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info3_iptma_iv.Visibility = ViewStates.Invisible;
			info3_iptma_iv.Clickable = false;
			info3_iptma_iv.Click -= SaveIconClickable_Click;
			info3_iptma_iv.Click += SaveIconClickable_Click;
			info3_iptma_txt = (TextView)infoView3_2.FindViewById(Resource.Id.info_ipra_lay1_txt);
			info3_iptma_txt.Text = Enums.StringNames.iptma;
			info3_iptma_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			rl_txt = (RelativeLayout.LayoutParams)infoView3_2.FindViewById(Resource.Id.info_ipra_lay1_txt).LayoutParameters;
			rl_txt.AddRule(LayoutRules.CenterVertical);
			info3_iptma_txt.LayoutParameters = rl_txt;
			info3_iptma_info = (TextView)infoView3_2.FindViewById(Resource.Id.info_ipra_lay1_info);
			info3_iptma_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info3_iptma_info.Visibility = ViewStates.Gone;
			info3_iptma_switch = (Switch)infoView3_2.FindViewById(Resource.Id.info_ipra_lay1_switch);
			info3_iptma_switch.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info3_iptma_switch.SetTypeface(null, TypefaceStyle.Bold);
			Menu_service_fr.ElementsEnable(infoView3_2, isFullHardware);

			//линия
			TextView link3 = new TextView(activity);
			link3.LayoutParameters = params_line;
			link3.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.DarkRed)));

			//-3
			info3_ipra_nc_iv = (ImageView)infoView3_3.FindViewById(Resource.Id.info_ipra_lay1_iv);
			info3_ipra_nc_iv.LayoutParameters = rl;
			info3_ipra_nc_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info3_ipra_nc_iv.Visibility = ViewStates.Invisible;
			info3_ipra_nc_iv.Clickable = false;
			// The ipra_nc and ipra_no rows use SaveEEPROM_Click, which saves without looking at
			// the icon's Clickable flag.
			info3_ipra_nc_iv.Click -= SaveEEPROM_Click;
			info3_ipra_nc_iv.Click += SaveEEPROM_Click;
			rl_txt = (RelativeLayout.LayoutParams)infoView3_3.FindViewById(Resource.Id.info_ipra_lay1_txt).LayoutParameters;
			rl_txt.AddRule(LayoutRules.CenterVertical);
			info3_ipra_nc_txt = (TextView)infoView3_3.FindViewById(Resource.Id.info_ipra_lay1_txt);
			info3_ipra_nc_txt.Text = Enums.StringNames.ipra_nc;
			info3_ipra_nc_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info3_ipra_nc_txt.LayoutParameters = rl_txt;
			info3_ipra_nc_info = (TextView)infoView3_3.FindViewById(Resource.Id.info_ipra_lay1_info);
			info3_ipra_nc_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info3_ipra_nc_info.Visibility = ViewStates.Gone;
			info3_ipra_nc_switch = (Switch)infoView3_3.FindViewById(Resource.Id.info_ipra_lay1_switch);
			info3_ipra_nc_switch.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info3_ipra_nc_switch.SetTypeface(null, TypefaceStyle.Bold);
			Menu_service_fr.ElementsEnable(infoView3_3, isFullHardware);

			//линия
			TextView link4 = new TextView(activity);
			link4.LayoutParameters = params_line;
			link4.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.DarkRed)));

			//-4
			info3_ipra_no_iv = (ImageView)infoView3_4.FindViewById(Resource.Id.info_ipra_lay1_iv);
			info3_ipra_no_iv.LayoutParameters = rl;
			info3_ipra_no_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info3_ipra_no_iv.Visibility = ViewStates.Invisible;
			info3_ipra_no_iv.Clickable = false;
			info3_ipra_no_iv.Click -= SaveEEPROM_Click;
			info3_ipra_no_iv.Click += SaveEEPROM_Click;
			rl_txt = (RelativeLayout.LayoutParams)infoView3_4.FindViewById(Resource.Id.info_ipra_lay1_txt).LayoutParameters;
			rl_txt.AddRule(LayoutRules.CenterVertical);
			info3_ipra_no_txt = (TextView)infoView3_4.FindViewById(Resource.Id.info_ipra_lay1_txt);
			info3_ipra_no_txt.Text = Enums.StringNames.ipra_no;
			info3_ipra_no_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info3_ipra_no_txt.LayoutParameters = rl_txt;
			info3_ipra_no_info = (TextView)infoView3_4.FindViewById(Resource.Id.info_ipra_lay1_info);
			info3_ipra_no_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info3_ipra_no_info.Visibility = ViewStates.Gone;
			info3_ipra_no_switch = (Switch)infoView3_4.FindViewById(Resource.Id.info_ipra_lay1_switch);
			info3_ipra_no_switch.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info3_ipra_no_switch.SetTypeface(null, TypefaceStyle.Bold);
			Menu_service_fr.ElementsEnable(infoView3_4, isFullHardware);

			//------
			info3_ipdota_switch.CheckedChange -= Info3_ipdota_switch_CheckedChange;
			info3_ipdota_switch.CheckedChange += Info3_ipdota_switch_CheckedChange;

			info3_iptma_switch.CheckedChange -= Info3_iptma_switch_CheckedChange;
			info3_iptma_switch.CheckedChange += Info3_iptma_switch_CheckedChange;

			info3_ipra_nc_switch.CheckedChange -= Info3_ipra_nc_switch_CheckedChange;
			info3_ipra_nc_switch.CheckedChange += Info3_ipra_nc_switch_CheckedChange;

			info3_ipra_no_switch.CheckedChange -= Info3_ipra_no_switch_CheckedChange;
			info3_ipra_no_switch.CheckedChange += Info3_ipra_no_switch_CheckedChange;

			// Header first, then rows alternating with separators.
			Lay3info_ll.AddView(link);

			Lay3info_ll.AddView(infoView3_1);
			Lay3info_ll.AddView(link2);

			Lay3info_ll.AddView(infoView3_2);
			Lay3info_ll.AddView(link3);

			Lay3info_ll.AddView(infoView3_3);
			Lay3info_ll.AddView(link4);

			Lay3info_ll.AddView(infoView3_4);
		}
		//!Создание Info4
		private void CreateInfo4()
		{
			TextView link;
			LinearLayout.LayoutParams params_txt;

			Lay4info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.service_ipra_fr_lay4info_ll);
			if (Lay4info_ll != null)
			{
				Lay4info_ll.RemoveAllViews();
				while (Lay4info_ll.ChildCount != 0)
				{
				}
			}
			else return;

			//подпись группы
			link = new TextView(activity);
			params_txt = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
			params_txt.SetMargins(5, 5, 5, 5);
			link.LayoutParameters = params_txt;
			link.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.DarkRed)));
			link.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 2);
			link.Text = Enums.StringNames.service_info4;


			RelativeLayout.LayoutParams rl;

			//-1
			info4_type_iv = (ImageView)infoView4_1.FindViewById(Resource.Id.info_ipra_lay1_iv);
			rl = (RelativeLayout.LayoutParams)info4_type_iv.LayoutParameters;
			rl.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
			rl.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
			info4_type_iv.LayoutParameters = rl;
			info4_type_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
			info4_type_iv.Visibility = ViewStates.Invisible;
			info4_type_iv.Clickable = false;
			info4_type_iv.Click -= SaveIconClickable_Click;
			info4_type_iv.Click += SaveIconClickable_Click;
			info4_type_txt = (TextView)infoView4_1.FindViewById(Resource.Id.info_ipra_lay1_txt);
			info4_type_txt.Text = Enums.StringNames.Type_contact;
			info4_type_txt.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			rl = (RelativeLayout.LayoutParams)infoView4_1.FindViewById(Resource.Id.info_ipra_lay1_txt).LayoutParameters;
			rl.AddRule(LayoutRules.CenterVertical);
			info4_type_txt.LayoutParameters = rl;
			info4_type_info = (TextView)infoView4_1.FindViewById(Resource.Id.info_ipra_lay1_info);
			info4_type_info.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 4);
			info4_type_info.Visibility = ViewStates.Gone;
			info4_type_switch = (Switch)infoView4_1.FindViewById(Resource.Id.info_ipra_lay1_switch);
			// The type switch reads NO when on and NC when off. UpdateInfo4 derives its state from
			// bits 5 and 6 of byte 3.
			info4_type_switch.TextOn = Enums.StringNames.NO;
			info4_type_switch.TextOff = Enums.StringNames.NC;
			info4_type_switch.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
			info4_type_switch.SetTypeface(null, TypefaceStyle.Bold);

			Menu_service_fr.ElementsEnable(infoView4_1, isFullHardware);

			Lay4info_ll.AddView(link);
			Lay4info_ll.AddView(infoView4_1);

		}
		//-------------------------------------------------------
		//Список параметров для записи в EEPROM
		internal byte[] GetNewEEPROM()
		{
			// With no stored image there is nothing to modify, so the caller gets null.
			if (EEPROM == null) return null;
			// Works on a copy, so the stored EEPROM keeps the values from the device until
			// UpdateEEPROM stores a new image. Only byte 3 is changed. GetNewEEPROM itself does
			// not check that the image is long enough.
			byte[] new_eeprom = (byte[])EEPROM.Clone();

			if (new_eeprom != null)
			{
				// Only the first checked switch in this order counts: ipdota, ipra_nc, ipra_no,
				// iptma, then the type switch. The final else runs when none is checked.
				if (info3_ipdota_switch.Checked)
				{
					// Passes the ipdota setting through SetBitVal_OR, then passes false for bits
					// 4, 5 and 6.
					Enums.Bit_Operations.SetBitVal_OR(ref new_eeprom[3], 2, 4, 0);
					Enums.Bit_Operations.SetBit(ref new_eeprom[3], 4, false);
					Enums.Bit_Operations.SetBit(ref new_eeprom[3], 5, false);
					Enums.Bit_Operations.SetBit(ref new_eeprom[3], 6, false);
				}
				else if(info3_ipra_nc_switch.Checked)
				{
					// Passes true for bits 5 and 6 and false for bit 7, the pattern that
					// UpdateInfo3 reads as pair value 3.
					Enums.Bit_Operations.SetBit(ref new_eeprom[3], 5, true);
					Enums.Bit_Operations.SetBit(ref new_eeprom[3], 6, true);
					Enums.Bit_Operations.SetBit(ref new_eeprom[3], 7, false);
				}
				else if (info3_ipra_no_switch.Checked)
				{
					// Passes false for bit 5 and true for bit 6, a pattern that UpdateInfo3 does
					// not read as 3.
					Enums.Bit_Operations.SetBit(ref new_eeprom[3], 5, false);
					Enums.Bit_Operations.SetBit(ref new_eeprom[3], 6, true);
					Enums.Bit_Operations.SetBit(ref new_eeprom[3], 7, false);
				}
				else if (info3_iptma_switch.Checked)
				{
					// Passes true for bits 0 to 3 and false for bits 4 to 6.
					Enums.Bit_Operations.SetBit(ref new_eeprom[3], 0, true);
					Enums.Bit_Operations.SetBit(ref new_eeprom[3], 1, true);
					Enums.Bit_Operations.SetBit(ref new_eeprom[3], 2, true);
					Enums.Bit_Operations.SetBit(ref new_eeprom[3], 3, true);
					Enums.Bit_Operations.SetBit(ref new_eeprom[3], 4, false);
					Enums.Bit_Operations.SetBit(ref new_eeprom[3], 5, false);
					Enums.Bit_Operations.SetBit(ref new_eeprom[3], 6, false);
				}
				else if(info4_type_switch.Checked)
				{
					// Same bit values as the ipra_no branch.
					Enums.Bit_Operations.SetBit(ref new_eeprom[3], 5, false);
					Enums.Bit_Operations.SetBit(ref new_eeprom[3], 6, true);
					Enums.Bit_Operations.SetBit(ref new_eeprom[3], 7, false);
				}
				else
				{
					// Same bit values as the ipra_nc branch.
					Enums.Bit_Operations.SetBit(ref new_eeprom[3], 5, true);
					Enums.Bit_Operations.SetBit(ref new_eeprom[3], 6, true);
					Enums.Bit_Operations.SetBit(ref new_eeprom[3], 7, false);
				}
			}//-----
			return new_eeprom;
		}
		//-------------------------------------------------------
		public void UpdateStID(byte[] _id)
		{
			// Stores the identification bytes and refreshes the alarm, memory and save-icon state.
			// The parent is asked for the EEPROM only while none is held, so later ID updates do
			// not request it again.
			StID = _id;
			UpdateInfo1();
			UpdateInfo2();
			UpdateSaveInfo();
			if (EEPROM == null)
				parent.UpdateEEPROM();

		}
		public int UpdateEEPROM(byte[] _eeprom)
		{
			// Returns 1 and drops the image when the page is not built or its window lacks focus.
			// Returns 0 once the image is stored and the mode and type rows are refreshed.
			if (rootView == null || rootView.HasWindowFocus == false ||
				Lay3info_ll.HasWindowFocus == false)
				return 1;

			EEPROM = _eeprom;
			UpdateInfo3();
			UpdateInfo4();
			return 0;
		}

		//--------
		public void UpdateInfo1()
		{
			if (Lay1info_ll == null) return;
			int error_dev = Menu_service_fr.GetDeviceError() ;		// старший байт
			int error_ext2 = Menu_service_fr.GetDeviceExtError(false);		// младший байт, флаги +24 Lo
			int error_ext1 = Menu_service_fr.GetDeviceExtError(true);     // старший байт, флаги +24 Hi

			// Bit 0 of StID[1] selects the alarm row: 0 shows icon 1 with Alarm_not_confirmed, 1
			// shows icon 2 with Alarm_confirmed. StID must hold at least two bytes.
			if ((StID[1] & 1) == 0)       // 1 бит минус флаг сброса
			{
				info1_comp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
				info1_comp_info.Text = Enums.StringNames.Alarm_not_confirmed;
			}
			else
			{
				info1_comp_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
				info1_comp_info.Text = Enums.StringNames.Alarm_confirmed;
			}


			// Bits 2 and 3 of error_dev mark the two memory errors. For example, 0x0C sets both
			// and the two messages are joined with no separator, while 0x04 shows only the first.
			if ((error_dev & 0x0C) != 0x00)            //Ошибка памяти 
			{
				info1_eeprom_info.Text = ((error_dev & 0x04) != 0x00 ? "EEPROM1: Ошибка" : "") +
										 ((error_dev & 0x08) != 0x00 ? "EEPROM2: Ошибка" : "");
				info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
			}
			else
			{
				// Icon 1 marks the normal state and icon 2 an error, matching the alarm row.
				info1_eeprom_info.Text = Enums.StringNames.Norma;
				info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
			}
			// Now that there is text, the info line is shown and the centring rule from
			// CreateInfo1 is removed, so title and info stack.
			info1_eeprom_info.Visibility = ViewStates.Visible;
			RelativeLayout.LayoutParams rl = (RelativeLayout.LayoutParams)info1_eeprom_txt.LayoutParameters;
			rl.AddRule(LayoutRules.CenterVertical, 0);
			info1_eeprom_txt.LayoutParameters = rl;

		}
		public void UpdateInfo2()
		{

			if (Lay2info_ll == null) return;
		}
		public void UpdateInfo3()
		{
			// The expression (EEPROM[3] >> 5) & 3 extracts bits 5 and 6, because shift binds
			// tighter than &. For example, 0x60 gives 3 and checks ipra_nc, while 0x20 gives 1 and
			// checks ipra_no.
			if (Lay3info_ll == null || EEPROM == null) return;
			if (EEPROM.Length > 3)
			{
				// Each assignment that changes a value fires the handlers below. Setting iptma
				// clears the others, then whichever of ipra_nc or ipra_no is set true clears iptma
				// again. The ipra_no case also turns the type switch on.
				info3_ipdota_switch.Checked = false;
				info3_iptma_switch.Checked = true;
				info3_ipra_nc_switch.Checked = ((EEPROM[3] >> 5 & 0x0003) == 0x0003 ? true : false);
				info3_ipra_no_switch.Checked = ((EEPROM[3] >> 5 & 0x0003) == 0x0003 ? false : true);
			}
		}
		public void UpdateInfo4()
		{
			if (Lay4info_ll == null || EEPROM == null) return;
			if (EEPROM.Length > 3)
			{
				// The type switch is on (NO) whenever the pair is anything but 3.
				info4_type_switch.Checked = ((EEPROM[3] >> 5 & 0x0003) == 0x0003 ? false : true);
			}
		}

		public void UpdateSaveInfo()
		{
			// All three guards are needed, because this touches rows of groups 3 and 4 and reads
			// byte 3.
			if (EEPROM == null || Lay3info_ll == null || Lay4info_ll == null) return;

			if (EEPROM.Length > 3)
			{
				// The icon shows, and becomes clickable, when the switch disagrees with the stored
				// pair. For example, pair 3 stored with the switch turned on (NO) shows it.
				info4_type_iv.Visibility = info4_type_switch.Checked == ((EEPROM[3] >> 5 & 0x0003) == 0x0003 ? true : false) ? ViewStates.Visible : ViewStates.Invisible;
				info4_type_iv.Clickable = info4_type_switch.Checked == ((EEPROM[3] >> 5 & 0x0003) == 0x0003 ? true : false) ? true : false;

				info3_ipdota_iv.Visibility = info3_ipdota_switch.Checked ? ViewStates.Visible : ViewStates.Invisible;
				// The ipra_nc and ipra_no icons likewise show only when the checked option differs
				// from the stored pair. The ipdota and iptma icons show whenever their switch is
				// on.
				info3_ipra_nc_iv.Visibility = info3_ipra_nc_switch.Checked && ((EEPROM[3] >> 5 & 0x0003) != 0x0003) ? ViewStates.Visible : ViewStates.Invisible;
				info3_ipra_no_iv.Visibility = info3_ipra_no_switch.Checked && ((EEPROM[3] >> 5 & 0x0003) == 0x0003) ? ViewStates.Visible : ViewStates.Invisible;
				info3_iptma_iv.Visibility = info3_iptma_switch.Checked ? ViewStates.Visible : ViewStates.Invisible;
			}
		}

		private void SaveIconClickable_Click(object sender, EventArgs e)
		{
			// Saves only while the icon is marked clickable, a flag UpdateSaveInfo sets for the
			// type row.
			if (((View)sender).Clickable) parent.SaveEEPROM();
		}

		private void SaveEEPROM_Click(object sender, EventArgs e)
		{
			parent.SaveEEPROM();
		}

		/// <summary>
		/// The four mode switches act as a radio group: turning one on turns the others off.
		/// Turning a switch off does nothing in its handler, so the cascade stops after one level.
		/// </summary>
		private void Info3_ipdota_switch_CheckedChange(object sender, Android.Widget.CompoundButton.CheckedChangeEventArgs e)
		{
			if (info3_ipdota_switch.Checked)
			{
				info3_iptma_switch.Checked = false;
				info3_ipra_nc_switch.Checked = false;
				info3_ipra_no_switch.Checked = false;
			}
		}

		private void Info3_iptma_switch_CheckedChange(object sender, Android.Widget.CompoundButton.CheckedChangeEventArgs e)
		{
			if (info3_iptma_switch.Checked)
			{
				info3_ipdota_switch.Checked = false;
				info3_ipra_nc_switch.Checked = false;
				info3_ipra_no_switch.Checked = false;
			}
		}

		private void Info3_ipra_nc_switch_CheckedChange(object sender, Android.Widget.CompoundButton.CheckedChangeEventArgs e)
		{
			if (info3_ipra_nc_switch.Checked)
			{
				info3_ipdota_switch.Checked = false;
				info3_iptma_switch.Checked = false;
				info3_ipra_no_switch.Checked = false;
				// Choosing ipra_nc also sets the type switch off (NC), and choosing ipra_no sets
				// it on (NO), keeping the type consistent with the mode.
				info4_type_switch.Checked = false;
			}
		}

		private void Info3_ipra_no_switch_CheckedChange(object sender, Android.Widget.CompoundButton.CheckedChangeEventArgs e)
		{
			if (info3_ipra_no_switch.Checked)
			{
				info3_ipdota_switch.Checked = false;
				info3_iptma_switch.Checked = false;
				info3_ipra_nc_switch.Checked = false;
				info4_type_switch.Checked = true;
			}
		}
	}
}
