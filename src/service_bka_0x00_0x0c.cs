/*
 * A support-library fragment that shows one device's status and configuration bytes inside a
 * service menu, and lets the user stage edits to them. OnCreateView inflates reusable row views
 * once; UpdateLayout, run on creation and on each configuration change, puts them into four
 * section containers found in the activity. UpdateStID refreshes the status sections from the
 * parent's error getters, and UpdateEEPROM takes a configuration byte array that drives the
 * switches and value fields. Edits to numeric fields go through parent dialogs into static staged
 * fields, and UpdateSaveInfo compares every control with the stored bytes to show or hide save
 * icons. GetNewEEPROM merges the staged values and switch states into a copy of the array for the
 * parent to write.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content.Res;
using Android.Content;
using Android.App;
using static Android.Views.View;
using Enums;

namespace IXBENEX.Droid
{
  /// <summary>
  /// Rows are inflated once per view creation and reattached on each rebuild, so the info*_ fields
  /// always point at the views currently on screen after a CreateInfoN call.
  /// </summary>
  public class service_bka_0x00_0x0c : Android.Support.V4.App.Fragment
  {
    /// <summary>
    /// Static, so every instance shares it and each constructor overwrites it. It is the context
    /// for new TextViews and the source of GetString and GetConvertValue.
    /// </summary>
    static MainActivity activity;
    /// <summary>
    /// Receives SaveEEPROM, StartDialog, SetVerticalAlign and UpdateEEPROM calls from this
    /// fragment.
    /// </summary>
    Menu_service_fr parent;

    /// <summary>
    /// Null until OnCreateView runs; UpdateEEPROM uses that to refuse data before the view exists.
    /// </summary>
    View rootView;
    LinearLayout parentView;
    /// <summary>
    /// Looked up again in each CheckRotate call, because the activity's view tree can differ after
    /// a rebuild.
    /// </summary>
    LinearLayout LayOut_ll1, LayOut_ll2;

    /// <summary>
    /// EEPROM holds the last configuration array accepted by UpdateEEPROM and stays null until
    /// then; SendRequest, GetNewEEPROM and the Update methods all return early while it is null.
    /// StID holds the last array passed to UpdateStID.
    /// </summary>
    byte[] StID, EEPROM;
    /// <summary>
    /// Copied from Menu_service_fr.full_hardware in the constructor and again in each UpdateLayout.
    /// While false, SendRequest opens no dialogs, and the value is also passed to ElementsEnable
    /// for each editable row.
    /// </summary>
    bool isFullHardware;

    /// <summary>
    /// Section 1 rows: block state and EEPROM state, each built from the Info_error layout.
    /// </summary>
    RelativeLayout infoView1_1;
    RelativeLayout infoView1_2;
    LinearLayout Lay1info_ll;

    TextView info1_alarm_txt;
    TextView info1_alarm_info;
    ImageView info1_alarm_iv;

    TextView info1_eeprom_txt;
    TextView info1_eeprom_info;
    ImageView info1_eeprom_iv;

    /// <summary>
    /// Section 2 rows: relay and the two output channels, read-only status rows.
    /// </summary>
    RelativeLayout infoView2_1;
    RelativeLayout infoView2_2;
    RelativeLayout infoView2_3;
    LinearLayout Lay2info_ll;

    TextView info2_rele_txt;
    TextView info2_rele_info;
    ImageView info2_rele_iv;

    TextView info2_ch1_txt;
    TextView info2_ch1_info;
    ImageView info2_ch1_iv;

    TextView info2_ch2_txt;
    TextView info2_ch2_info;
    ImageView info2_ch2_iv;


    /// <summary>
    /// Section 3 holds two switch rows that mirror bit 7 and bit 0 of EEPROM[5].
    /// </summary>
    LinearLayout Lay3info_ll;

    RelativeLayout infoView3_1;
    RelativeLayout infoView3_2;

    TextView info3_imp_txt;
    Switch info3_imp_switch;
    TextView info3_imp_info;
    ImageView info3_imp_iv;

    TextView info3_adr_exp_txt;
    Switch info3_adr_exp_switch;
    TextView info3_adr_exp_info;
    ImageView info3_adr_exp_iv;

    LinearLayout Lay4info_ll;

    /// <summary>
    /// Section 4 holds nine rows. Rows 1–4 use Info_switches and map to bit pairs of EEPROM[3].
    /// Rows 5–9 use Info_error with an extra clickable text that opens a value dialog.
    /// </summary>
    RelativeLayout infoView4_1;
    RelativeLayout infoView4_2;
    RelativeLayout infoView4_3;
    RelativeLayout infoView4_4;
    RelativeLayout infoView4_5;
    RelativeLayout infoView4_6;
    RelativeLayout infoView4_7;
    RelativeLayout infoView4_8;
    RelativeLayout infoView4_9;

    TextView info4_out1_txt;
    TextView info4_out1_info;
    ImageView info4_out1_iv;
    Switch info4_out1_switch;
    Switch info4_out1_enable;

    TextView info4_out2_txt;
    TextView info4_out2_info;
    ImageView info4_out2_iv;
    Switch info4_out2_switch;
    Switch info4_out2_enable;

    TextView info4_control_txt;
    TextView info4_control_info;
    ImageView info4_control_iv;
    Switch info4_control_switch;
    Switch info4_control_enable;

    TextView info4_rele_txt;
    TextView info4_rele_info;
    ImageView info4_rele_iv;
    Switch info4_rele_switch;
    Switch info4_rele_enable;

    TextView info4_cc_txt;
    TextView info4_cc_txt_ext;
    TextView info4_cc_info;
    ImageView info4_cc_iv;

    TextView info4_oc_txt;
    TextView info4_oc_txt_ext;
    TextView info4_oc_info;
    ImageView info4_oc_iv;

    TextView info4_kz_txt;
    TextView info4_kz_txt_ext;
    TextView info4_kz_info;
    ImageView info4_kz_iv;

    TextView info4_ch1_txt;
    TextView info4_ch1_txt_ext;
    TextView info4_ch1_info;
    ImageView info4_ch1_iv;

    TextView info4_ch2_txt;
    TextView info4_ch2_txt_ext;
    TextView info4_ch2_info;
    ImageView info4_ch2_iv;

    /// <summary>
    /// Records which value dialog is open, so GetRequestAnswear knows which staged field gets the
    /// answer; it goes back to NULL once the answer arrives.
    /// </summary>
    Dialog_request dialog_req = Dialog_request.NULL;

    /// <summary>
    /// Staged values waiting to be saved, where -1 means no change has been entered. The fields are
    /// static, so they outlive a single instance, and OnActivityCreated clears them through
    /// ResetSaveData.
    /// </summary>
    static int ch1, ch2, cc, oc, kz;

    /// <summary>
    /// Only stores the references and the hardware flag. All view work waits for OnCreateView and
    /// OnActivityCreated.
    /// </summary>
    public service_bka_0x00_0x0c(MainActivity _activity, Menu_service_fr _parent)
    :base()
    {
      activity = _activity;
      parent = _parent;

      isFullHardware = Menu_service_fr.full_hardware;
    }

    public override void OnCreate(Bundle savedInstanceState)
    {
      base.OnCreate(savedInstanceState);      
      // Keeps this fragment instance across activity recreation. Its fields, including EEPROM and
      // dialog_req, therefore survive a rotation, and the views are rebuilt through
      // OnConfigurationChanged or OnCreateView.
      RetainInstance = true;
    }

    /// <summary>
    /// Inflates the page layout plus one detached row per info line. The rows are not attached
    /// here; the CreateInfoN methods add them to containers inside the page once it is part of the
    /// activity.
    /// </summary>
    public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {

      // Inflated with attachToRoot false, so it is added by hand to parentView below.
      rootView = inflater.Inflate(Resource.Layout.Service_0_info, container, false);
      // Rows 1_1 to 2_3 and 4_5 to 4_9 use Info_error, rows 3_x use Info_switch and rows 4_1 to
      // 4_4 use Info_switches. The CreateInfoN lookups for info_switch, info_switch1 and
      // info_edit_text depend on this mapping.
      infoView1_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_error, container, false);
      infoView1_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_error, container, false);
      infoView2_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_error, container, false);
      infoView2_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_error, container, false);
      infoView2_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_error, container, false);
      infoView3_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_switch, container, false);
      infoView3_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_switch, container, false);
      infoView4_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_switches, container, false);
      infoView4_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_switches, container, false);
      infoView4_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_switches, container, false);
      infoView4_4 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_switches, container, false);
      infoView4_5 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_error, container, false);
      infoView4_6 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_error, container, false);
      infoView4_7 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_error, container, false);
      infoView4_8 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_error, container, false);
      infoView4_9 = (RelativeLayout)inflater.Inflate(Resource.Layout.Info_error, container, false);

      // A plain LinearLayout wrapper is what the framework receives as this fragment's view.
      parentView = new LinearLayout(Activity);

      parentView.AddView(rootView);      

      return parentView;
    }

    /// <summary>
    /// Runs after the view is in the activity, which matters because the CreateInfoN methods find
    /// their containers through Activity.FindViewById.
    /// </summary>
    public override void OnActivityCreated(Bundle savedInstanceState)
    {
      base.OnActivityCreated(savedInstanceState);

      // This builds the sections once, clears any staged values left in the static fields, and
      // CheckRotate then builds them a second time with the orientation set.
      UpdateLayout();
      ResetSaveData();
      CheckRotate();
    }

    /// <summary>
    /// Needed because RetainInstance is set and the fragment is told of rotations here; the rebuild
    /// re-reads DisplayWidth and DisplayHeight.
    /// </summary>
    public override void OnConfigurationChanged(Configuration newConfig)
    {
      base.OnConfigurationChanged(newConfig); 

      CheckRotate();
    }

    /// <summary>
    /// Chooses horizontal when the display is wider than tall, for example 1920 by 1080, and
    /// vertical otherwise, including when width equals height. Both branches then rebuild all four
    /// sections through UpdateLayout.
    /// </summary>
    void CheckRotate()
    {
      LayOut_ll1 = (LinearLayout)Activity.FindViewById(Resource.Id.Lay3info_ll1);
      LayOut_ll2 = (LinearLayout)Activity.FindViewById(Resource.Id.Lay3info_ll2);

      if (MainActivity.DisplayWidth > MainActivity.DisplayHeight)
      {
        // The null checks let the method run when these containers are absent from the current
        // layout.
        if (LayOut_ll1 != null) LayOut_ll1.Orientation = Android.Widget.Orientation.Horizontal;
        if (LayOut_ll2 != null) LayOut_ll2.Orientation = Android.Widget.Orientation.Horizontal;
        UpdateLayout();
      }
      else
      {
        if (LayOut_ll1 != null) LayOut_ll1.Orientation = Android.Widget.Orientation.Vertical;
        if (LayOut_ll2 != null) LayOut_ll2.Orientation = Android.Widget.Orientation.Vertical;
        UpdateLayout();
      }
    }

    /// <summary>
    /// Re-reads the hardware flag first, so rows built below pass the current value to
    /// ElementsEnable. It then rebuilds sections 1 to 4 in order.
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
    /// Builds section 1: a header, the block-state row, a divider and the EEPROM row. Status text
    /// and icons are filled in later by UpdateInfo1.
    /// </summary>
    void CreateInfo1()
    {
      // When the container is missing from the activity, the method returns, the row fields keep
      // their old values, and UpdateInfo1 skips its work because Lay1info_ll is null.
      Lay1info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.Lay1info_ll);

      if (Lay1info_ll != null)
      {
        // The rows are reused from OnCreateView, and Android refuses to add a view that still has
        // a parent, so the container is emptied before anything is re-added.
        Lay1info_ll?.RemoveAllViews();

        while (Lay1info_ll.ChildCount != 0) ;
      }
      else
      {
        return;
      }

      // The header is created anew on each rebuild with the activity as context, a margin of 5
      // pixels on every side, and a text size two sp below MainActivity.TextSize.
      TextView info_name = new TextView(activity);
      Android.Widget.LinearLayout.LayoutParams Lay_name = new Android.Widget.LinearLayout.LayoutParams(
                  Android.Widget.LinearLayout.LayoutParams.MatchParent, Android.Widget.LinearLayout.LayoutParams.WrapContent);
      Lay_name.SetMargins(5, 5, 5, 5);
      info_name.LayoutParameters = Lay_name;
      info_name.SetBackgroundColor(Android.Graphics.Color.ParseColor(activity.GetString(Resource.Color.allert_back)));
      info_name.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 2);
      info_name.Text = StringNames.service_info1;

      info1_alarm_iv = infoView1_1.FindViewById<ImageView>(Resource.Id.info_img);
      // This LayoutParams object is taken from the first row's icon, resized, and then assigned to
      // the second row's icon as well, so both icons share one params object.
      Android.Widget.RelativeLayout.LayoutParams Lay_img = (RelativeLayout.LayoutParams)info1_alarm_iv.LayoutParameters;

      // The icon side is TextSize times 2.5, truncated to an int and read as dp. For example,
      // TextSize 18 gives 45 dp, which is 90 px at a display density of 2.0.
      Lay_img.Width = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
      Lay_img.Height = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
      info1_alarm_iv.LayoutParameters = Lay_img;
      // Every section starts with placeholder icon 0; the UpdateInfo methods swap in icons 1 to 3
      // based on status bits.
      info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

      info1_alarm_txt = infoView1_1.FindViewById<TextView>(Resource.Id.info_txt);
      info1_alarm_txt.Text = StringNames.State_block;
      info1_alarm_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);

      info1_alarm_info = infoView1_1.FindViewById<TextView>(Resource.Id.info_txt_ext);
      // The secondary line is four sp smaller than the title and stays empty until UpdateInfo1
      // fills it.
      info1_alarm_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);

      // A 2 px high, full-width strip with the alert background color serves as the divider
      // between rows.
      Android.Widget.LinearLayout.LayoutParams Lay_line = new Android.Widget.LinearLayout.LayoutParams(
                  Android.Widget.LinearLayout.LayoutParams.MatchParent, 2);
      Lay_name.SetMargins(5, 5, 5, 5);

      TextView info_line = new TextView(activity)
      {
        LayoutParameters = Lay_line              
      };
      info_line.SetBackgroundColor(Android.Graphics.Color.ParseColor(activity.GetString(Resource.Color.allert_back)));

      info1_eeprom_iv = infoView1_2.FindViewById<ImageView>(Resource.Id.info_img);
      info1_eeprom_iv.LayoutParameters = Lay_img;
      info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

      // The title is centred vertically while its detail line is hidden; UpdateInfo1 removes this
      // rule once the detail line becomes visible.
      RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)infoView1_2.FindViewById<TextView>(Resource.Id.info_txt).LayoutParameters;
      layoutParams.AddRule(LayoutRules.CenterVertical);

      info1_eeprom_txt = infoView1_2.FindViewById<TextView>(Resource.Id.info_txt);
      info1_eeprom_txt.Text = StringNames.eeprom;
      info1_eeprom_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
      info1_eeprom_txt.LayoutParameters = layoutParams;

      info1_eeprom_info = infoView1_2.FindViewById<TextView>(Resource.Id.info_txt_ext);
      info1_eeprom_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
      // The detail line stays hidden until UpdateInfo1 has status data to show.
      info1_eeprom_info.Visibility = ViewStates.Gone;

      // The order here sets the on-screen order: header, block row, divider, EEPROM row.
      Lay1info_ll.AddView(info_name);
      Lay1info_ll.AddView(infoView1_1);
      Lay1info_ll.AddView(info_line);
      Lay1info_ll.AddView(infoView1_2);                  
    }

    /// <summary>
    /// Builds section 2 the same way as section 1, with three rows (relay, output 1, output 2) and
    /// a divider between each pair. UpdateInfo2 fills them later.
    /// </summary>
    void CreateInfo2()
    {
      Lay2info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.Lay2info_ll);

      if (Lay2info_ll != null)
      {
        Lay2info_ll?.RemoveAllViews();

        while (Lay2info_ll.ChildCount != 0) ;
      }
      else
      {
        return;
      }

      TextView info_name = new TextView(activity);
      Android.Widget.LinearLayout.LayoutParams Lay_name = new Android.Widget.LinearLayout.LayoutParams(
                  Android.Widget.LinearLayout.LayoutParams.MatchParent, Android.Widget.LinearLayout.LayoutParams.WrapContent);
      Lay_name.SetMargins(5, 5, 5, 5);
      info_name.LayoutParameters = Lay_name;
      info_name.SetBackgroundColor(Android.Graphics.Color.ParseColor(activity.GetString(Resource.Color.allert_back)));
      info_name.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 2);
      info_name.Text = StringNames.service_info2;

      info2_rele_iv = infoView2_1.FindViewById<ImageView>(Resource.Id.info_img);
      // As in section 1, this one resized params object is shared by all three icons in the
      // section.
      Android.Widget.RelativeLayout.LayoutParams Lay_img = (RelativeLayout.LayoutParams)info2_rele_iv.LayoutParameters;

      Lay_img.Width = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
      Lay_img.Height = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
      info2_rele_iv.LayoutParameters = Lay_img;
      info2_rele_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

      // Each row's title gets CenterVertical while its detail line is Gone. UpdateInfo2 later
      // makes the detail visible and hands the alignment change to parent.SetVerticalAlign.
      RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)infoView2_1.FindViewById<TextView>(Resource.Id.info_txt).LayoutParameters;
      layoutParams.AddRule(LayoutRules.CenterVertical);

      info2_rele_txt = infoView2_1.FindViewById<TextView>(Resource.Id.info_txt);
      info2_rele_txt.Text = StringNames.Rele;
      info2_rele_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
      info2_rele_txt.LayoutParameters = layoutParams;

      info2_rele_info = infoView2_1.FindViewById<TextView>(Resource.Id.info_txt_ext);
      info2_rele_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
      info2_rele_info.Visibility = ViewStates.Gone;

      Android.Widget.LinearLayout.LayoutParams Lay_line = new Android.Widget.LinearLayout.LayoutParams(
                  Android.Widget.LinearLayout.LayoutParams.MatchParent, 2);
      Lay_name.SetMargins(5, 5, 5, 5);

      TextView info_line = new TextView(activity)
      {
        LayoutParameters = Lay_line        
      };
      info_line.SetBackgroundColor(Android.Graphics.Color.ParseColor(activity.GetString(Resource.Color.allert_back)));

      info2_ch1_iv = infoView2_2.FindViewById<ImageView>(Resource.Id.info_img);
      info2_ch1_iv.LayoutParameters = Lay_img;
      info2_ch1_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

      RelativeLayout.LayoutParams layoutParams1 = (RelativeLayout.LayoutParams)infoView2_2.FindViewById<TextView>(Resource.Id.info_txt).LayoutParameters;
      layoutParams1.AddRule(LayoutRules.CenterVertical);

      info2_ch1_txt = infoView2_2.FindViewById<TextView>(Resource.Id.info_txt);
      info2_ch1_txt.Text = StringNames.Out1;
      info2_ch1_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
      info2_ch1_txt.LayoutParameters = layoutParams1;

      info2_ch1_info = infoView2_2.FindViewById<TextView>(Resource.Id.info_txt_ext);
      info2_ch1_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
      info2_ch1_info.Visibility = ViewStates.Gone;

      // A second divider is needed because a view can only be added to one parent position.
      TextView info_line1 = new TextView(activity)
      {
        LayoutParameters = Lay_line        
      };
      info_line1.SetBackgroundColor(Android.Graphics.Color.ParseColor(activity.GetString(Resource.Color.allert_back)));

      info2_ch2_iv = infoView2_3.FindViewById<ImageView>(Resource.Id.info_img);
      info2_ch2_iv.LayoutParameters = Lay_img;
      info2_ch2_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

      RelativeLayout.LayoutParams layoutParams2 = (RelativeLayout.LayoutParams)infoView2_3.FindViewById<TextView>(Resource.Id.info_txt).LayoutParameters;
      layoutParams2.AddRule(LayoutRules.CenterVertical);

      info2_ch2_txt = infoView2_3.FindViewById<TextView>(Resource.Id.info_txt);
      info2_ch2_txt.Text = StringNames.Out2;
      info2_ch2_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
      info2_ch2_txt.LayoutParameters = layoutParams2;

      info2_ch2_info = infoView2_3.FindViewById<TextView>(Resource.Id.info_txt_ext);
      info2_ch2_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
      info2_ch2_info.Visibility = ViewStates.Gone;

      // The six children alternate between rows and dividers, starting with the header.
      Lay2info_ll.AddView(info_name);
      Lay2info_ll.AddView(infoView2_1);
      Lay2info_ll.AddView(info_line);
      Lay2info_ll.AddView(infoView2_2);
      Lay2info_ll.AddView(info_line1);
      Lay2info_ll.AddView(infoView2_3);
    }

    /// <summary>
    /// Builds section 3: two switch rows whose states come from EEPROM[5] through UpdateInfo3, each
    /// with a save icon that UpdateSaveInfo shows when the switch differs from the stored bit.
    /// </summary>
    void CreateInfo3()
    {
      Lay3info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.Lay3info_ll);

      if (Lay3info_ll != null)
      {
        Lay3info_ll?.RemoveAllViews();

        while (Lay3info_ll.ChildCount != 0) ;
      }
      else
      {
        return;
      }

      TextView info_name = new TextView(activity);
      Android.Widget.LinearLayout.LayoutParams Lay_name = new Android.Widget.LinearLayout.LayoutParams(
                  Android.Widget.LinearLayout.LayoutParams.MatchParent, Android.Widget.LinearLayout.LayoutParams.WrapContent);
      Lay_name.SetMargins(5, 5, 5, 5);
      info_name.LayoutParameters = Lay_name;
      info_name.SetBackgroundColor(Android.Graphics.Color.ParseColor(activity.GetString(Resource.Color.allert_back)));
      info_name.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 2);
      info_name.Text = StringNames.Mode_work;

      info3_imp_iv = infoView3_1.FindViewById<ImageView>(Resource.Id.info_img);
      Android.Widget.RelativeLayout.LayoutParams Lay_img = (RelativeLayout.LayoutParams)info3_imp_iv.LayoutParameters;

      Lay_img.Width = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
      Lay_img.Height = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
      info3_imp_iv.LayoutParameters = Lay_img;
      // The save icon starts invisible and not clickable; UpdateSaveInfo turns both on when the
      // switch differs from the stored bit.
      info3_imp_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
      info3_imp_iv.Visibility = ViewStates.Invisible;
      info3_imp_iv.Clickable = false;
      // Removing before adding keeps exactly one subscription, because this method runs again on
      // each rebuild with the same row views. Without the removal, one tap would call SaveEEPROM
      // several times.
      info3_imp_iv.Click -= SaveEEPROM_Click;
      info3_imp_iv.Click += SaveEEPROM_Click;

      RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)infoView3_1.FindViewById<TextView>(Resource.Id.info_txt).LayoutParameters;
      layoutParams.AddRule(LayoutRules.CenterVertical);

      info3_imp_txt = infoView3_1.FindViewById<TextView>(Resource.Id.info_txt);
      info3_imp_txt.Text = StringNames.imp_type;
      info3_imp_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
      info3_imp_txt.LayoutParameters = layoutParams;

      info3_imp_info = infoView3_1.FindViewById<TextView>(Resource.Id.info_txt_ext);
      info3_imp_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
      info3_imp_info.Visibility = ViewStates.Gone;

      // The switch states are not set here; UpdateInfo3 sets them from EEPROM, and GetNewEEPROM
      // reads them back when building the array to save.
      info3_imp_switch = infoView3_1.FindViewById<Switch>(Resource.Id.info_switch);
      info3_imp_switch.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
      info3_imp_switch.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);

      // Passes the hardware flag that UpdateLayout read just before this method ran.
      Menu_service_fr.ElementsEnable(infoView3_1, isFullHardware);

      Android.Widget.LinearLayout.LayoutParams Lay_line = new Android.Widget.LinearLayout.LayoutParams(
                  Android.Widget.LinearLayout.LayoutParams.MatchParent, 2);
      Lay_name.SetMargins(5, 5, 5, 5);

      TextView info_line = new TextView(activity)
      {
        LayoutParameters = Lay_line        
      };
      info_line.SetBackgroundColor(Android.Graphics.Color.ParseColor(activity.GetString(Resource.Color.allert_back)));

      info3_adr_exp_iv = infoView3_2.FindViewById<ImageView>(Resource.Id.info_img);
      info3_adr_exp_iv.LayoutParameters = Lay_img;
      info3_adr_exp_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
      info3_adr_exp_iv.Visibility = ViewStates.Invisible;
      info3_adr_exp_iv.Clickable = false;
      info3_adr_exp_iv.Click -= SaveEEPROM_Click;
      info3_adr_exp_iv.Click += SaveEEPROM_Click;

      RelativeLayout.LayoutParams layoutParams1 = (RelativeLayout.LayoutParams)infoView3_2.FindViewById<TextView>(Resource.Id.info_txt).LayoutParameters;
      layoutParams1.AddRule(LayoutRules.CenterVertical);

      info3_adr_exp_txt = infoView3_2.FindViewById<TextView>(Resource.Id.info_txt);
      info3_adr_exp_txt.Text = StringNames.Adr_exp;
      info3_adr_exp_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
      info3_adr_exp_txt.LayoutParameters = layoutParams1;

      info3_adr_exp_info = infoView3_2.FindViewById<TextView>(Resource.Id.info_txt_ext);
      info3_adr_exp_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
      info3_adr_exp_info.Visibility = ViewStates.Gone;

      info3_adr_exp_switch = infoView3_2.FindViewById<Switch>(Resource.Id.info_switch);
      info3_adr_exp_switch.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
      info3_adr_exp_switch.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);

      Menu_service_fr.ElementsEnable(infoView3_2, isFullHardware);

      Lay3info_ll.AddView(info_name);
      Lay3info_ll.AddView(infoView3_1);
      Lay3info_ll.AddView(info_line);
      Lay3info_ll.AddView(infoView3_2);
    }

    /// <summary>
    /// Builds section 4. Rows 1–4 pair a state switch with an enable switch stored in EEPROM[3].
    /// Rows 5–9 show a value that opens a dialog on tap, backed by EEPROM bytes 4, 2 and 1 and the
    /// two three-bit fields of EEPROM[5].
    /// </summary>
    void CreateInfo4()
    {
      Lay4info_ll = (LinearLayout)Activity.FindViewById(Resource.Id.Lay4info_ll);

      if (Lay4info_ll != null)
      {
        Lay4info_ll?.RemoveAllViews();

        while (Lay4info_ll.ChildCount != 0) ;
      }
      else
      {
        return;
      }

      TextView info_name = new TextView(activity);
      Android.Widget.LinearLayout.LayoutParams Lay_name = new Android.Widget.LinearLayout.LayoutParams(
                  Android.Widget.LinearLayout.LayoutParams.MatchParent, Android.Widget.LinearLayout.LayoutParams.WrapContent);
      Lay_name.SetMargins(5, 5, 5, 5);
      info_name.LayoutParameters = Lay_name;
      info_name.SetBackgroundColor(Android.Graphics.Color.ParseColor(activity.GetString(Resource.Color.allert_back)));
      info_name.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 2);
      info_name.Text = StringNames.service_info4;

      info4_out1_iv = infoView4_1.FindViewById<ImageView>(Resource.Id.info_img);
      Android.Widget.RelativeLayout.LayoutParams Lay_img = (RelativeLayout.LayoutParams)info4_out1_iv.LayoutParameters;

      Lay_img.Width = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
      Lay_img.Height = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
      info4_out1_iv.LayoutParameters = Lay_img;
      // Unlike the other section 4 icons, the out1 and out2 icons start visible with icon 0.
      // UpdateSaveInfo changes their image rather than their visibility.
      info4_out1_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
      info4_out1_iv.Clickable = false;
      info4_out1_iv.Click -= SaveEEPROM_Click;
      info4_out1_iv.Click += SaveEEPROM_Click;

      RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)infoView4_1.FindViewById<TextView>(Resource.Id.info_txt).LayoutParameters;
      layoutParams.AddRule(LayoutRules.CenterVertical);

      info4_out1_txt = infoView4_1.FindViewById<TextView>(Resource.Id.info_txt);
      info4_out1_txt.Text = StringNames.Out1;
      info4_out1_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
      info4_out1_txt.LayoutParameters = layoutParams;

      info4_out1_info = infoView4_1.FindViewById<TextView>(Resource.Id.info_txt_ext);
      info4_out1_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
      info4_out1_info.Visibility = ViewStates.Gone;

      // info_switch holds the state bit and info_switch1 the enable bit. GetNewEEPROM writes the
      // first one inverted into the low nibble of EEPROM[3] and the second one as-is into the high
      // nibble.
      info4_out1_switch = infoView4_1.FindViewById<Switch>(Resource.Id.info_switch);
      info4_out1_switch.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
      info4_out1_switch.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);

      info4_out1_enable = infoView4_1.FindViewById<Switch>(Resource.Id.info_switch1);
      info4_out1_enable.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
      info4_out1_enable.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
      // Enabling for this row depends only on the hardware flag, as with every other row.
      Menu_service_fr.ElementsEnable(infoView4_1, isFullHardware);

      Android.Widget.LinearLayout.LayoutParams Lay_line = new Android.Widget.LinearLayout.LayoutParams(
                  Android.Widget.LinearLayout.LayoutParams.MatchParent, 2);
      Lay_name.SetMargins(5, 5, 5, 5);

      TextView info_line = new TextView(activity)
      {
        LayoutParameters = Lay_line        
      };
      info_line.SetBackgroundColor(Android.Graphics.Color.ParseColor(activity.GetString(Resource.Color.allert_back)));

      info4_out2_iv = infoView4_2.FindViewById<ImageView>(Resource.Id.info_img);
      info4_out2_iv.LayoutParameters = Lay_img;
      info4_out2_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
      info4_out2_iv.Clickable = false;
      info4_out2_iv.Click -= SaveEEPROM_Click;
      info4_out2_iv.Click += SaveEEPROM_Click;

      RelativeLayout.LayoutParams layoutParams1 = (RelativeLayout.LayoutParams)infoView4_2.FindViewById<TextView>(Resource.Id.info_txt).LayoutParameters;
      layoutParams1.AddRule(LayoutRules.CenterVertical);

      info4_out2_txt = infoView4_2.FindViewById<TextView>(Resource.Id.info_txt);
      info4_out2_txt.Text = StringNames.Out2;
      info4_out2_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
      info4_out2_txt.LayoutParameters = layoutParams1;

      info4_out2_info = infoView4_2.FindViewById<TextView>(Resource.Id.info_txt_ext);
      info4_out2_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
      info4_out2_info.Visibility = ViewStates.Gone;

      info4_out2_switch = infoView4_2.FindViewById<Switch>(Resource.Id.info_switch);
      info4_out2_switch.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
      info4_out2_switch.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);

      info4_out2_enable = infoView4_2.FindViewById<Switch>(Resource.Id.info_switch1);
      info4_out2_enable.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
      info4_out2_enable.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
      Menu_service_fr.ElementsEnable(infoView4_2, isFullHardware);

      TextView info_line1 = new TextView(activity)
      {
        LayoutParameters = Lay_line        
      };
      info_line1.SetBackgroundColor(Android.Graphics.Color.ParseColor(activity.GetString(Resource.Color.allert_back)));

      info4_control_iv = infoView4_3.FindViewById<ImageView>(Resource.Id.info_img);
      info4_control_iv.LayoutParameters = Lay_img;
      // The control and relay rows hide their save icon at first and show it from UpdateSaveInfo,
      // the same scheme as section 3.
      info4_control_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
      info4_control_iv.Visibility = ViewStates.Invisible;
      info4_control_iv.Clickable = false;
      info4_control_iv.Click -= SaveEEPROM_Click;
      info4_control_iv.Click += SaveEEPROM_Click;

      RelativeLayout.LayoutParams layoutParams2 = (RelativeLayout.LayoutParams)infoView4_3.FindViewById<TextView>(Resource.Id.info_txt).LayoutParameters;
      layoutParams2.AddRule(LayoutRules.CenterVertical);

      info4_control_txt = infoView4_3.FindViewById<TextView>(Resource.Id.info_txt);
      info4_control_txt.Text = StringNames.pwr_control;
      info4_control_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
      info4_control_txt.LayoutParameters = layoutParams2;

      info4_control_info = infoView4_3.FindViewById<TextView>(Resource.Id.info_txt_ext);
      info4_control_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
      info4_control_info.Visibility = ViewStates.Gone;

      info4_control_switch = infoView4_3.FindViewById<Switch>(Resource.Id.info_switch);
      info4_control_switch.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
      info4_control_switch.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);

      info4_control_enable = infoView4_3.FindViewById<Switch>(Resource.Id.info_switch1);
      info4_control_enable.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
      info4_control_enable.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);

      Menu_service_fr.ElementsEnable(infoView4_3, isFullHardware);

      TextView info_line2 = new TextView(activity)
      {
        LayoutParameters = Lay_line        
      };
      info_line2.SetBackgroundColor(Android.Graphics.Color.ParseColor(activity.GetString(Resource.Color.allert_back)));

      info4_rele_iv = infoView4_4.FindViewById<ImageView>(Resource.Id.info_img);
      info4_rele_iv.LayoutParameters = Lay_img;
      info4_rele_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
      info4_rele_iv.Visibility = ViewStates.Invisible;
      info4_rele_iv.Clickable = false;
      info4_rele_iv.Click -= SaveEEPROM_Click;
      info4_rele_iv.Click += SaveEEPROM_Click;

      RelativeLayout.LayoutParams layoutParams3 = (RelativeLayout.LayoutParams)infoView4_4.FindViewById<TextView>(Resource.Id.info_txt).LayoutParameters;
      layoutParams3.AddRule(LayoutRules.CenterVertical);

      info4_rele_txt = infoView4_4.FindViewById<TextView>(Resource.Id.info_txt);
      info4_rele_txt.Text = StringNames.Rele;
      info4_rele_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
      info4_rele_txt.LayoutParameters = layoutParams3;

      info4_rele_info = infoView4_4.FindViewById<TextView>(Resource.Id.info_txt_ext);
      info4_rele_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
      info4_rele_info.Visibility = ViewStates.Gone;

      info4_rele_switch = infoView4_4.FindViewById<Switch>(Resource.Id.info_switch);
      info4_rele_switch.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
      info4_rele_switch.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);

      info4_rele_enable = infoView4_4.FindViewById<Switch>(Resource.Id.info_switch1);
      info4_rele_enable.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
      info4_rele_enable.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);

      Menu_service_fr.ElementsEnable(infoView4_4, isFullHardware);

      TextView info_line3 = new TextView(activity)
      {
        LayoutParameters = Lay_line        
      };
      info_line3.SetBackgroundColor(Android.Graphics.Color.ParseColor(activity.GetString(Resource.Color.allert_back)));

      info4_cc_iv = infoView4_5.FindViewById<ImageView>(Resource.Id.info_img);
      info4_cc_iv.LayoutParameters = Lay_img;
      info4_cc_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
      info4_cc_iv.Visibility = ViewStates.Invisible;
      info4_cc_iv.Clickable = false;
      info4_cc_iv.Click -= SaveEEPROM_Click;
      info4_cc_iv.Click += SaveEEPROM_Click;

      RelativeLayout.LayoutParams layoutParams4 = (RelativeLayout.LayoutParams)infoView4_5.FindViewById<TextView>(Resource.Id.info_txt).LayoutParameters;
      layoutParams4.AddRule(LayoutRules.CenterVertical);

      info4_cc_txt = infoView4_5.FindViewById<TextView>(Resource.Id.info_txt);
      info4_cc_txt.Text = StringNames.Lvl_cc;
      info4_cc_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
      info4_cc_txt.LayoutParameters = layoutParams4;

      info4_cc_info = infoView4_5.FindViewById<TextView>(Resource.Id.info_txt_ext);
      info4_cc_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
      info4_cc_info.Visibility = ViewStates.Gone;

      // The value text comes from the info_edit_text view and is filled by UpdateInfo4 with the
      // staged value or the stored byte.
      info4_cc_txt_ext = infoView4_5.FindViewById<TextView>(Resource.Id.info_edit_text);
      info4_cc_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
      info4_cc_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
      info4_cc_txt_ext.SetBackgroundResource(Resource.Drawable.alert);

      // Tapping the value opens the dialog through SendRequest; detach-then-attach keeps one
      // handler across rebuilds.
      info4_cc_txt_ext.Click -= Cc_Click;
      info4_cc_txt_ext.Click += Cc_Click;

      Menu_service_fr.ElementsEnable(infoView4_5, isFullHardware);

      TextView info_line4 = new TextView(activity)
      {
        LayoutParameters = Lay_line        
      };
      info_line4.SetBackgroundColor(Android.Graphics.Color.ParseColor(activity.GetString(Resource.Color.allert_back)));

      info4_oc_iv = infoView4_6.FindViewById<ImageView>(Resource.Id.info_img);
      info4_oc_iv.LayoutParameters = Lay_img;
      info4_oc_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
      info4_oc_iv.Visibility = ViewStates.Invisible;
      info4_oc_iv.Clickable = false;
      info4_oc_iv.Click -= SaveEEPROM_Click;
      info4_oc_iv.Click += SaveEEPROM_Click;

      RelativeLayout.LayoutParams layoutParams5 = (RelativeLayout.LayoutParams)infoView4_6.FindViewById<TextView>(Resource.Id.info_txt).LayoutParameters;
      layoutParams5.AddRule(LayoutRules.CenterVertical);

      info4_oc_txt = infoView4_6.FindViewById<TextView>(Resource.Id.info_txt);
      info4_oc_txt.Text = StringNames.Lvl_oc;
      info4_oc_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
      info4_oc_txt.LayoutParameters = layoutParams5;

      info4_oc_info = infoView4_6.FindViewById<TextView>(Resource.Id.info_txt_ext);
      info4_oc_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
      info4_oc_info.Visibility = ViewStates.Gone;

      info4_oc_txt_ext = infoView4_6.FindViewById<TextView>(Resource.Id.info_edit_text);
      info4_oc_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
      info4_oc_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
      info4_oc_txt_ext.SetBackgroundResource(Resource.Drawable.alert);

      info4_oc_txt_ext.Click -= Oc_Click;
      info4_oc_txt_ext.Click += Oc_Click;

      Menu_service_fr.ElementsEnable(infoView4_6, isFullHardware);


      TextView info_line5 = new TextView(activity)
      {
        LayoutParameters = Lay_line        
      };
      info_line5.SetBackgroundColor(Android.Graphics.Color.ParseColor(activity.GetString(Resource.Color.allert_back)));

      info4_kz_iv = infoView4_7.FindViewById<ImageView>(Resource.Id.info_img);
      info4_kz_iv.LayoutParameters = Lay_img;
      info4_kz_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
      info4_kz_iv.Visibility = ViewStates.Invisible;
      info4_kz_iv.Clickable = false;
      info4_kz_iv.Click -= SaveEEPROM_Click;
      info4_kz_iv.Click += SaveEEPROM_Click;

      RelativeLayout.LayoutParams layoutParams6 = (RelativeLayout.LayoutParams)infoView4_7.FindViewById<TextView>(Resource.Id.info_txt).LayoutParameters;
      layoutParams6.AddRule(LayoutRules.CenterVertical);

      info4_kz_txt = infoView4_7.FindViewById<TextView>(Resource.Id.info_txt);
      info4_kz_txt.Text = StringNames.Lvl_kz;
      info4_kz_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
      info4_kz_txt.LayoutParameters = layoutParams6;

      info4_kz_info = infoView4_7.FindViewById<TextView>(Resource.Id.info_txt_ext);
      info4_kz_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
      info4_kz_info.Visibility = ViewStates.Gone;

      info4_kz_txt_ext = infoView4_7.FindViewById<TextView>(Resource.Id.info_edit_text);
      info4_kz_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
      info4_kz_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
      info4_kz_txt_ext.SetBackgroundResource(Resource.Drawable.alert);

      info4_kz_txt_ext.Click -= Kz_Click;
      info4_kz_txt_ext.Click += Kz_Click;

      Menu_service_fr.ElementsEnable(infoView4_7, isFullHardware);

      TextView info_line6 = new TextView(activity)
      {
        LayoutParameters = Lay_line        
      };
      info_line6.SetBackgroundColor(Android.Graphics.Color.ParseColor(activity.GetString(Resource.Color.allert_back)));

      info4_ch1_iv = infoView4_8.FindViewById<ImageView>(Resource.Id.info_img);
      info4_ch1_iv.LayoutParameters = Lay_img;
      info4_ch1_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
      info4_ch1_iv.Visibility = ViewStates.Invisible;
      info4_ch1_iv.Clickable = false;
      info4_ch1_iv.Click -= SaveEEPROM_Click;
      info4_ch1_iv.Click += SaveEEPROM_Click;

      RelativeLayout.LayoutParams layoutParams7 = (RelativeLayout.LayoutParams)infoView4_8.FindViewById<TextView>(Resource.Id.info_txt).LayoutParameters;
      layoutParams7.AddRule(LayoutRules.CenterVertical);

      info4_ch1_txt = infoView4_8.FindViewById<TextView>(Resource.Id.info_txt);
      // Row 4_8 maps to bits 1–3 of EEPROM[5] and row 4_9 to bits 4–6, matching the shifts used in
      // SendRequest, UpdateInfo4 and UpdateSaveInfo.
      info4_ch1_txt.Text = StringNames.ch1_long;
      info4_ch1_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
      info4_ch1_txt.LayoutParameters = layoutParams7;

      info4_ch1_info = infoView4_8.FindViewById<TextView>(Resource.Id.info_txt_ext);
      info4_ch1_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
      info4_ch1_info.Visibility = ViewStates.Gone;

      info4_ch1_txt_ext = infoView4_8.FindViewById<TextView>(Resource.Id.info_edit_text);
      info4_ch1_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
      info4_ch1_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
      info4_ch1_txt_ext.SetBackgroundResource(Resource.Drawable.alert);

      info4_ch1_txt_ext.Click -= Ch1_Click;
      info4_ch1_txt_ext.Click += Ch1_Click;

      Menu_service_fr.ElementsEnable(infoView4_8, isFullHardware);

      TextView info_line7 = new TextView(activity)
      {
        LayoutParameters = Lay_line        
      };
      info_line7.SetBackgroundColor(Android.Graphics.Color.ParseColor(activity.GetString(Resource.Color.allert_back)));

      info4_ch2_iv = infoView4_9.FindViewById<ImageView>(Resource.Id.info_img);
      info4_ch2_iv.LayoutParameters = Lay_img;
      info4_ch2_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
      info4_ch2_iv.Visibility = ViewStates.Invisible;
      info4_ch2_iv.Clickable = false;
      info4_ch2_iv.Click -= SaveEEPROM_Click;
      info4_ch2_iv.Click += SaveEEPROM_Click;

      RelativeLayout.LayoutParams layoutParams8 = (RelativeLayout.LayoutParams)infoView4_9.FindViewById<TextView>(Resource.Id.info_txt).LayoutParameters;
      layoutParams8.AddRule(LayoutRules.CenterVertical);

      info4_ch2_txt = infoView4_9.FindViewById<TextView>(Resource.Id.info_txt);
      info4_ch2_txt.Text = StringNames.ch2_long;
      info4_ch2_txt.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
      info4_ch2_txt.LayoutParameters = layoutParams8;

      info4_ch2_info = infoView4_9.FindViewById<TextView>(Resource.Id.info_txt_ext);
      info4_ch2_info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize - 4);
      info4_ch2_info.Visibility = ViewStates.Gone;

      info4_ch2_txt_ext = infoView4_9.FindViewById<TextView>(Resource.Id.info_edit_text);
      info4_ch2_txt_ext.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
      info4_ch2_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
      info4_ch2_txt_ext.SetBackgroundResource(Resource.Drawable.alert);

      info4_ch2_txt_ext.Click -= Ch2_Click;
      info4_ch2_txt_ext.Click += Ch2_Click;

      Menu_service_fr.ElementsEnable(infoView4_9, isFullHardware);

      // Appends nine rows with eight dividers between them, after the header.
      Lay4info_ll.AddView(info_name);
      Lay4info_ll.AddView(infoView4_1);
      Lay4info_ll.AddView(info_line);
      Lay4info_ll.AddView(infoView4_2);
      Lay4info_ll.AddView(info_line1);
      Lay4info_ll.AddView(infoView4_3);
      Lay4info_ll.AddView(info_line2);
      Lay4info_ll.AddView(infoView4_4);
      Lay4info_ll.AddView(info_line3);
      Lay4info_ll.AddView(infoView4_5);
      Lay4info_ll.AddView(info_line4);
      Lay4info_ll.AddView(infoView4_6);
      Lay4info_ll.AddView(info_line5);
      Lay4info_ll.AddView(infoView4_7);
      Lay4info_ll.AddView(info_line6);
      Lay4info_ll.AddView(infoView4_8);
      Lay4info_ll.AddView(info_line7);
      Lay4info_ll.AddView(infoView4_9);
    }

    /// <summary>
    /// Shared by every save icon. The Clickable check makes a tap act only when UpdateSaveInfo has
    /// marked that icon as having a pending difference. The parent then performs the save, which
    /// can read the new array from GetNewEEPROM.
    /// </summary>
    void SaveEEPROM_Click(object sender, EventArgs e)
    {
      if (((View)sender).Clickable)
        parent.SaveEEPROM();
    }

    /// <summary>
    /// Each value field maps to one Dialog_request, and SendRequest uses it to choose the EEPROM
    /// byte and range.
    /// </summary>
    void Cc_Click(object sender, EventArgs e) { SendRequest(Dialog_request.BKA_CC); }

    void Oc_Click(object sender, EventArgs e) { SendRequest(Dialog_request.BKA_OC); }

    void Kz_Click(object sender, EventArgs e) { SendRequest(Dialog_request.BKA_KZ); }

    void Ch1_Click(object sender, EventArgs e) { SendRequest(Dialog_request.BKA_CH1); }

    void Ch2_Click(object sender, EventArgs e) { SendRequest(Dialog_request.BKA_CH2); }

    /// <summary>
    /// Does nothing while full hardware is off or before an EEPROM array is loaded. Otherwise it
    /// records the request and asks the parent for a dialog, passing the current stored value and
    /// the staged value, which is -1 when nothing is staged.
    /// </summary>
    void SendRequest(Dialog_request request)
    {
      if (!isFullHardware || EEPROM == null) return;

      dialog_req = request;

      switch (dialog_req)
      {
        case Dialog_request.BKA_CC:
          // The three byte-wide values each use the stored byte directly with bounds 0 and 27 and
          // Convert_Type.RANGE_0_27. The cc value uses EEPROM[4], oc uses EEPROM[2] and kz uses
          // EEPROM[1].
          parent.StartDialog(StringNames.Lvl_cc, 0, 27, null, EEPROM[4], cc, Convert_Type.RANGE_0_27);
          break;
        case Dialog_request.BKA_OC:
          parent.StartDialog(StringNames.Lvl_oc, 0, 27, null, EEPROM[2], oc, Convert_Type.RANGE_0_27);
          break;
        case Dialog_request.BKA_KZ:
          parent.StartDialog(StringNames.Lvl_kz, 0, 27, null, EEPROM[1], kz, Convert_Type.RANGE_0_27);
          break;
        case Dialog_request.BKA_CH1:
          // Extracts bits 1–3 of EEPROM[5]. For example, 0xB5 shifted right by 1 is 0x5A, and
          // masking with 0x07 leaves 2, which lies in the 0 to 7 range passed here.
          parent.StartDialog(StringNames.ch1_long, 0, 7, null, (EEPROM[5] >> 1) & 0x07, ch1, Convert_Type.BKA_TIME);
          break;
        case Dialog_request.BKA_CH2:
          // Bits 4–6 of EEPROM[5]. With 0xB5, shifting by 4 gives 0x0B, and masking with 0x07
          // gives 3.
          parent.StartDialog(StringNames.ch2_long, 0, 7, null, (EEPROM[5] >> 4) & 0x07, ch2, Convert_Type.BKA_TIME);
          break;
      }
    }

    /// <summary>
    /// Sets -1, the "nothing staged" marker, in all five static fields. UpdateInfo4, UpdateSaveInfo
    /// and GetNewEEPROM all treat -1 as "keep the stored value".
    /// </summary>
    void ResetSaveData()
    {
      ch1 = -1;
      ch2 = -1;
      cc = -1;
      oc = -1;
      kz = -1;
    }

    /// <summary>
    /// Called with the value chosen in the dialog opened by SendRequest. The value goes into the
    /// staged field for the pending request. If no request is pending (dialog_req is NULL), nothing
    /// is stored.
    /// </summary>
    public void GetRequestAnswear(int data)
    {
      switch (dialog_req)
      {
        case Dialog_request.BKA_CH1:
          ch1 = data;
          break;
        case Dialog_request.BKA_CH2:
          ch2 = data;
          break;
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

      // Cleared so a later answer without a new SendRequest cannot overwrite a field.
      dialog_req = Dialog_request.NULL;

      // Only the displayed values refresh here. The save icons for these fields change on the next
      // UpdateSaveInfo, which runs from UpdateStID.
      UpdateInfo4();
    }

    public void UpdateDialog()
    {
    }

    /// <summary>
    /// Builds the array to write to the device from a copy of EEPROM, so the stored bytes stay
    /// unchanged for later comparisons. It returns null when no array has been loaded, or when ch1
    /// or ch2 equals 0xffffff.
    /// </summary>
    internal byte[] GetNewEEPROM()
    {
      if (EEPROM == null || ch1 == 0xffffff || ch2 == 0xffffff) return null;

      // Array.Clone gives a new array with the same bytes, so the writes below do not touch
      // EEPROM.
      byte[] new_eeprom = (byte[])EEPROM.Clone();

      // Staged byte values overwrite their bytes only when set. For example, cc = 12 puts 12 into
      // byte 4, while cc = -1 keeps the stored byte.
      if (cc != -1) new_eeprom[4] = (byte)cc;
      if (oc != -1) new_eeprom[2] = (byte)oc;
      if (kz != -1) new_eeprom[1] = (byte)kz;

      // Bits 0–3 of byte 3 store the four state switches inverted (checked writes a cleared bit),
      // and bits 4–7 store the enable switches as-is. This matches the reads in UpdateInfo4.
      Bit_Operations.SetBit_State(ref new_eeprom[3], 0, !info4_control_switch.Checked);
      Bit_Operations.SetBit_State(ref new_eeprom[3], 1, !info4_rele_switch.Checked);
      Bit_Operations.SetBit_State(ref new_eeprom[3], 2, !info4_out1_switch.Checked);
      Bit_Operations.SetBit_State(ref new_eeprom[3], 3, !info4_out2_switch.Checked);
      Bit_Operations.SetBit_State(ref new_eeprom[3], 4, info4_control_enable.Checked);
      Bit_Operations.SetBit_State(ref new_eeprom[3], 5, info4_rele_enable.Checked);
      Bit_Operations.SetBit_State(ref new_eeprom[3], 6, info4_out1_enable.Checked);
      Bit_Operations.SetBit_State(ref new_eeprom[3], 7, info4_out2_enable.Checked);

      // Bit 0 of byte 5 takes the adr_exp switch and bit 7 the imp switch, not inverted, matching
      // UpdateInfo3.
      Bit_Operations.SetBit_State(ref new_eeprom[5], 0, info3_adr_exp_switch.Checked);
      Bit_Operations.SetBit_State(ref new_eeprom[5], 7, info3_imp_switch.Checked);

      // The staged three-bit values go in only when set. The arguments 3 and 1 here, and 3 and 4
      // for ch2, pair with the three-bit fields read at shifts 1 and 4 elsewhere in this class.
      if (ch1 != -1) Bit_Operations.SetBitVal_OR(ref new_eeprom[5], Convert.ToByte(ch1), 3, 1);
      if (ch2 != -1) Bit_Operations.SetBitVal_OR(ref new_eeprom[5], Convert.ToByte(ch2), 3, 4);

      return new_eeprom;
    }

    /// <summary>
    /// Refreshes the status-driven parts on each status update: sections 1 and 2, and the save
    /// icons.
    /// </summary>
    public void UpdateStID(byte[] _id)
    {
      StID = _id;

      UpdateInfo1();
      UpdateInfo2();

      if (dialog_req != Dialog_request.NULL) UpdateDialog();

      // Recomputes the save icons here, so staged changes from GetRequestAnswear and switch
      // toggles show up on the next status update.
      UpdateSaveInfo();

      // Asks the parent for configuration data while none is held. Each status update repeats the
      // request until UpdateEEPROM has accepted an array.
      if (EEPROM == null) parent.UpdateEEPROM();
    }

    /// <summary>
    /// Returns 1 to reject the array when the view has not been created or the page lacks window
    /// focus, and 0 after storing it and refreshing sections 3 and 4.
    /// </summary>
    public int UpdateEEPROM(byte[] _eeprom)
    {
      if (rootView == null) return 1;

      if (!rootView.HasWindowFocus || !Lay3info_ll.HasWindowFocus) return 1;

      // The reference is kept, not copied. GetNewEEPROM clones it before making changes.
      EEPROM = _eeprom;

      // Switch states in sections 3 and 4 are reset from the new array, while the staged numeric
      // values stay and appear as changes where they differ.
      UpdateInfo3();
      UpdateInfo4();

      return 0;
    }

    /// <summary>
    /// Sets the block-state and EEPROM rows from the parent's error words. It returns early when
    /// section 1 was never built because its container was missing.
    /// </summary>
    public void UpdateInfo1()
    {
      if (Lay1info_ll == null) return;

      int error = Menu_service_fr.GetDeviceError();
      int error_full = Menu_service_fr.GetDeviceExtError(false);

      // Checked in priority order: the BKA_BROKE_CF bit, then BKA_ERROR, then BKA_RUN, else
      // normal. If both BROKE_CF and RUN are set, only the first branch runs, with icon 3.
      if ((error_full & ((int)BKA_Errors.BKA_BROKE_CF)) != 0)
      {
        info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
        info1_alarm_info.Text = StringNames.Break_control_full;
      }
      else if ((error_full & ((int)BKA_Errors.BKA_ERROR)) != 0)
      {
        info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
        info1_alarm_info.Text = StringNames.Mistake;
      }
      else if ((error_full & ((int)BKA_Errors.BKA_RUN)) != 0)
      {
        info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
        info1_alarm_info.Text = StringNames.Run;
      }
      else
      {
        info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
        info1_alarm_info.Text = StringNames.Norma;
      }

      // This test uses the basic error word from GetDeviceError, not the extended one used above.
      if ((error & ((int)Device.SUBLINE_1_2)) != 0)
      {
        info1_eeprom_info.SetText(Resource.String.broken);
        info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
      }
      else
      {
        info1_eeprom_info.Text = StringNames.Norma;
        info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
      }

      // The detail line is made visible only after text is set, so it never shows empty after this
      // runs.
      info1_eeprom_info.Visibility = ViewStates.Visible;

      RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)info1_eeprom_txt.LayoutParameters;
      // AddRule with 0 removes the CenterVertical rule added in CreateInfo1, so the title moves up
      // to make room for the visible detail line.
      layoutParams.AddRule(LayoutRules.CenterVertical, 0);
      info1_eeprom_txt.LayoutParameters = layoutParams;
    }

    /// <summary>
    /// Sets the two output rows and the relay row from the extended error word. Each row tests its
    /// bits in priority order and shows the text after the first colon of the parent's parameter
    /// string.
    /// </summary>
    public void UpdateInfo2()
    {
      if (Lay2info_ll == null) return;

      int error = Menu_service_fr.GetDeviceExtError(false);

      // For output 1, the order is alarm (icon 2), break (icon 3), short (icon 3), then normal
      // (icon 1). Only the first matching bit is shown.
      if ((error & ((int)BKA_Errors.SUBLINE1_ALARM)) != 0)
      {
        info2_ch1_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
        info2_ch1_info.Visibility = ViewStates.Visible;

        string errstr = Menu_service_fr.GetFullStringNameParameters(BKA_Errors.SUBLINE1_ALARM);
        info2_ch1_info.Text = errstr.Remove(0, errstr.IndexOf(':') + 1);
        parent.SetVerticalAlign(info2_ch1_txt, false);
      }
      else if ((error & ((int)BKA_Errors.SUBLINE1_BREAK)) != 0)
      {
        info2_ch1_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
        info2_ch1_info.Visibility = ViewStates.Visible;

        string errstr = Menu_service_fr.GetFullStringNameParameters(BKA_Errors.SUBLINE1_BREAK);
        info2_ch1_info.Text = errstr.Remove(0, errstr.IndexOf(':') + 1);
        parent.SetVerticalAlign(info2_ch1_txt, false);
      }
      else if ((error & ((int)BKA_Errors.SUBLINE1_SHORT)) != 0)
      {
        info2_ch1_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
        info2_ch1_info.Visibility = ViewStates.Visible;

        string errstr = Menu_service_fr.GetFullStringNameParameters(BKA_Errors.SUBLINE1_SHORT);
        info2_ch1_info.Text = errstr.Remove(0, errstr.IndexOf(':') + 1);
        parent.SetVerticalAlign(info2_ch1_txt, false);
      }
      else
      {
        info2_ch1_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
        info2_ch1_info.Visibility = ViewStates.Visible;

        string errstr = Menu_service_fr.GetFullStringNameParameters(BKA_Errors.SUBLINE1_NORMA);
        info2_ch1_info.Text = errstr.Remove(0, errstr.IndexOf(':') + 1);
        parent.SetVerticalAlign(info2_ch1_txt, false);
      }

      // Output 2 follows the same priority using the SUBLINE2 bits.
      if ((error & ((int)BKA_Errors.SUBLINE2_ALARM)) != 0)
      {
        info2_ch2_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
        info2_ch2_info.Visibility = ViewStates.Visible;

        string errstr = Menu_service_fr.GetFullStringNameParameters(BKA_Errors.SUBLINE2_ALARM);
        info2_ch2_info.Text = errstr.Remove(0, errstr.IndexOf(':') + 1);
        parent.SetVerticalAlign(info2_ch2_txt, false);
      }
      else if ((error & ((int)BKA_Errors.SUBLINE2_BREAK)) != 0)
      {
        info2_ch2_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
        info2_ch2_info.Visibility = ViewStates.Visible;

        string errstr = Menu_service_fr.GetFullStringNameParameters(BKA_Errors.SUBLINE2_BREAK);
        info2_ch2_info.Text = errstr.Remove(0, errstr.IndexOf(':') + 1);
        parent.SetVerticalAlign(info2_ch2_txt, false);
      }
      else if ((error & ((int)BKA_Errors.SUBLINE2_SHORT)) != 0)
      {
        info2_ch2_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
        info2_ch2_info.Visibility = ViewStates.Visible;

        string errstr = Menu_service_fr.GetFullStringNameParameters(BKA_Errors.SUBLINE2_SHORT);
        info2_ch2_info.Text = errstr.Remove(0, errstr.IndexOf(':') + 1);
        parent.SetVerticalAlign(info2_ch2_txt, false);
      }
      else
      {
        info2_ch2_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
        info2_ch2_info.Visibility = ViewStates.Visible;

        string errstr = Menu_service_fr.GetFullStringNameParameters(BKA_Errors.SUBLINE2_NORMA);
        info2_ch2_info.Text = errstr.Remove(0, errstr.IndexOf(':') + 1);
        parent.SetVerticalAlign(info2_ch2_txt, false);
      }

      // The relay row checks BKA_BROKE_CR first, then BKA_ERROR, then BKA_RUN, and otherwise shows
      // the BKA_NORMA text.
      if ((error & ((int)BKA_Errors.BKA_BROKE_CR)) != 0)
      {
        info2_rele_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
        info2_rele_info.Visibility = ViewStates.Visible;

        string errstr = Menu_service_fr.GetFullStringNameParameters(BKA_Errors.SUBLINE2_BREAK);
        info2_rele_info.Text = errstr.Remove(0, errstr.IndexOf(':') + 1);
        parent.SetVerticalAlign(info2_rele_txt, false);
      }
      else if ((error & ((int)BKA_Errors.BKA_ERROR)) != 0)
      {
        info2_rele_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
        info2_rele_info.Visibility = ViewStates.Visible;

        string errstr = Menu_service_fr.GetFullStringNameParameters(BKA_Errors.BKA_ERROR);
        info2_rele_info.Text = errstr.Remove(0, errstr.IndexOf(':') + 1);
        parent.SetVerticalAlign(info2_rele_txt, false);
      }
      else if ((error & ((int)BKA_Errors.BKA_RUN)) != 0)
      {
        info2_rele_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
        info2_rele_info.Visibility = ViewStates.Visible;

        string errstr = Menu_service_fr.GetFullStringNameParameters(BKA_Errors.BKA_RUN);
        info2_rele_info.Text = errstr.Remove(0, errstr.IndexOf(':') + 1);
        parent.SetVerticalAlign(info2_rele_txt, false);
      }
      else
      {
        info2_rele_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
        info2_rele_info.Visibility = ViewStates.Visible;

        string errstr = Menu_service_fr.GetFullStringNameParameters(BKA_Errors.BKA_NORMA);
        info2_rele_info.Text = errstr.Remove(0, errstr.IndexOf(':') + 1);
        parent.SetVerticalAlign(info2_rele_txt, false);
      }
    }

    /// <summary>
    /// Sets the section 3 switches from EEPROM[5]: bit 0 checks adr_exp and bit 7 checks imp. For
    /// example, 0xB5 has both bits set, so both switches end up checked.
    /// </summary>
    public void UpdateInfo3()
    {
      if (Lay3info_ll == null || EEPROM == null) return;

      // Index 5 is read, so shorter arrays leave the switches as they are rather than throwing.
      if(EEPROM.Length > 5)
      {
        info3_adr_exp_switch.Checked = (EEPROM[5] & 0x01) == 0 ? false : true;
        info3_imp_switch.Checked = ((EEPROM[5] >> 7) & 0x01) == 0 ? false : true;
      }
    }

    /// <summary>
    /// Fills section 4 from the stored bytes and the staged values. Calling it replaces any unsaved
    /// switch toggles with the stored bits.
    /// </summary>
    public void UpdateInfo4()
    {
      if (Lay4info_ll == null || EEPROM == null) return;

      if(EEPROM.Length > 5)
      {
        // The state bits are inverted: a cleared bit checks the switch. For EEPROM[3] = 0x5A,
        // control and out1 are checked, while relay and out2 are not.
        info4_control_switch.Checked = (EEPROM[3] & 0x01) == 0 ? true : false;
        info4_rele_switch.Checked = ((EEPROM[3] >> 1) & 0x01) == 0 ? true : false;
        info4_out1_switch.Checked = ((EEPROM[3] >> 2) & 0x01) == 0 ? true : false;
        info4_out2_switch.Checked = ((EEPROM[3] >> 3) & 0x01) == 0 ? true : false;

        // The enable bits are direct. With 0x5A, bits 4 and 6 are set, so control and out1 are
        // enabled, while relay and out2 are not.
        info4_control_enable.Checked = ((((EEPROM[3] >> 4) & 0x01) == 1) ? true : false);
        info4_rele_enable.Checked = ((((EEPROM[3] >> 5) & 0x01) == 1) ? true : false);
        info4_out1_enable.Checked = ((((EEPROM[3] >> 6) & 0x01) == 1) ? true : false);
        info4_out2_enable.Checked = ((((EEPROM[3] >> 7) & 0x01) == 1) ? true : false);

        // Shows the staged value when it is set and differs from the stored one, with the third
        // argument true, and otherwise the stored value with false. For example, cc = 12 against
        // EEPROM[4] = 10 formats 12 with true.
        info4_cc_txt_ext.TextFormatted = cc != -1 && cc != EEPROM[4] ? activity.GetConvertValue(cc, 0, true, true, Convert_Type.RANGE_0_27) : activity.GetConvertValue(EEPROM[4], 0, false, true, Convert_Type.RANGE_0_27);
        info4_oc_txt_ext.TextFormatted = oc != -1 && oc != EEPROM[2] ? activity.GetConvertValue(oc, 0, true, true, Convert_Type.RANGE_0_27) : activity.GetConvertValue(EEPROM[2], 0, false, true, Convert_Type.RANGE_0_27);
        info4_kz_txt_ext.TextFormatted = kz != -1 && kz != EEPROM[1] ? activity.GetConvertValue(kz, 0, true, true, Convert_Type.RANGE_0_27) : activity.GetConvertValue(EEPROM[1], 0, false, true, Convert_Type.RANGE_0_27);
        // The three-bit fields are extracted the same way as in SendRequest, so a staged value
        // equal to the stored field shows as unchanged.
        info4_ch1_txt_ext.TextFormatted = ch1 != -1 && ch1 != ((EEPROM[5] >> 1) & 0x07) ? activity.GetConvertValue(ch1, 0, true, true, Convert_Type.BKA_TIME) : activity.GetConvertValue((EEPROM[5] >> 1) & 0x07, 0, false, true, Convert_Type.BKA_TIME);
        info4_ch2_txt_ext.TextFormatted = ch2 != -1 && ch2 != ((EEPROM[5] >> 4) & 0x07) ? activity.GetConvertValue(ch2, 0, true, true, Convert_Type.BKA_TIME) : activity.GetConvertValue((EEPROM[5] >> 4) & 0x07, 0, false, true, Convert_Type.BKA_TIME);
      }
    }

    /// <summary>
    /// Shows a save icon, and makes it clickable, for each control whose screen state differs from
    /// EEPROM. Clickable is what SaveEEPROM_Click checks before saving. It needs both sections 3
    /// and 4 built and an array loaded.
    /// </summary>
    public void UpdateSaveInfo()
    {
      if (EEPROM == null ||  Lay3info_ll == null || Lay4info_ll == null) return;

      int error = Menu_service_fr.GetDeviceExtError(false);

      // Out1 differs when its enable switch disagrees with bit 6 (0x40) or its state switch
      // disagrees with the inverted bit 2. The save image then replaces the status icon.
      if (info4_out1_enable.Checked != ((EEPROM[3] & 0x40) != 0) || info4_out1_switch.Checked != (((EEPROM[3] >> 2) & 0x01) == 0))
      {
        info4_out1_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
        info4_out1_iv.Clickable = true;
      }
      else
      {
        // With no pending change, the icon shows status: icon 0 while bit 6 is clear, otherwise
        // the SUBLINE1 bits in alarm, break, short order, with icon 1 and a hidden detail line
        // when none of them is set.
        info4_out1_iv.Clickable = false;

        if ((EEPROM[3] & 0x40) == 0)
        {
          info4_out1_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
        }
        else if ((error & ((int)BKA_Errors.SUBLINE1_ALARM)) != 0)
        {
          info4_out1_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
          info4_out1_info.Visibility = ViewStates.Visible;
          info4_out1_info.Text = StringNames.Alarm;
          // Passes false while the detail line is visible and true when it is hidden, the same
          // pairing used in UpdateInfo2.
          parent.SetVerticalAlign(info4_out1_txt, false);
        }
        else if ((error & ((int)BKA_Errors.SUBLINE1_BREAK)) != 0)
        {
          info4_out1_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
          info4_out1_info.Visibility = ViewStates.Visible;
          info4_out1_info.Text = StringNames.Break_control_full;
          parent.SetVerticalAlign(info4_out1_txt, false);
        }
        else if ((error & ((int)BKA_Errors.SUBLINE1_SHORT)) != 0)
        {
          info4_out1_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
          info4_out1_info.Visibility = ViewStates.Visible;
          info4_out1_info.Text = StringNames.kz;
          parent.SetVerticalAlign(info4_out1_txt, false);
        }
        else
        {
          info4_out1_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
          info4_out1_info.Visibility = ViewStates.Gone;
          info4_out1_info.Text = "";
          parent.SetVerticalAlign(info4_out1_txt, true);
        }
      }

      // Out2 follows the out1 logic with enable bit 7 (0x80), state bit 3 and the SUBLINE2 error
      // bits.
      if (info4_out2_enable.Checked != ((EEPROM[3] & 0x80) != 0) || info4_out2_switch.Checked != (((EEPROM[3] >> 3) & 0x01) == 0))
      {
        info4_out2_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
        info4_out2_iv.Clickable = true;
      }
      else
      {
        info4_out2_iv.Clickable = false;

        if ((EEPROM[3] & 0x80) == 0)
        {
          info4_out2_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));
        }
        else if ((error & ((int)BKA_Errors.SUBLINE2_ALARM)) != 0)
        {
          info4_out2_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
          info4_out2_info.Visibility = ViewStates.Visible;
          info4_out2_info.Text = StringNames.Alarm;
          parent.SetVerticalAlign(info4_out2_txt, false);
        }
        else if ((error & ((int)BKA_Errors.SUBLINE2_BREAK)) != 0)
        {
          info4_out2_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
          info4_out2_info.Visibility = ViewStates.Visible;
          info4_out2_info.Text = StringNames.Break_control_full;
          parent.SetVerticalAlign(info4_out2_txt, false);
        }
        else if ((error & ((int)BKA_Errors.SUBLINE2_SHORT)) != 0)
        {
          info4_out2_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(3));
          info4_out2_info.Visibility = ViewStates.Visible;
          info4_out2_info.Text = StringNames.kz;
          parent.SetVerticalAlign(info4_out2_txt, false);
        }
        else
        {
          info4_out2_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
          info4_out2_info.Visibility = ViewStates.Gone;
          info4_out2_info.Text = "";
          parent.SetVerticalAlign(info4_out2_txt, true);
        }
      }

      // For control, the enable switch is compared with bit 4 and the state switch with inverted
      // bit 0. With EEPROM[3] = 0x10 and both switches checked, nothing differs and the icon stays
      // invisible.
      if ((((EEPROM[3] >> 4) & 0x01) == 1) != info4_control_enable.Checked || info4_control_switch.Checked != ((EEPROM[3] & 0x01) == 0))
      {
        info4_control_iv.Visibility = ViewStates.Visible;
      }
      else
      {
        info4_control_iv.Visibility = ViewStates.Invisible;
      }

      // Clickable uses the same test as visibility, so a hidden icon cannot trigger a save.
      info4_control_iv.Clickable = (((EEPROM[3] >> 4) & 0x01) == 1) != info4_control_enable.Checked || info4_control_switch.Checked != ((EEPROM[3] & 0x01) == 0);

      // The relay row compares its enable switch with bit 5 and its state switch with inverted bit
      // 1.
      if ((((EEPROM[3] >> 5) & 0x01) == 1) != info4_rele_enable.Checked || info4_rele_switch.Checked != (((EEPROM[3] >> 1) & 0x01) == 0))
      {
        info4_rele_iv.Visibility = ViewStates.Visible;
      }
      else
      {
        info4_rele_iv.Visibility = ViewStates.Invisible;
      }

      info4_rele_iv.Clickable = (((EEPROM[3] >> 5) & 0x01) == 1) != info4_rele_enable.Checked || info4_rele_switch.Checked != (((EEPROM[3] >> 1) & 0x01) == 0);

      // A value icon appears only for a staged value that differs from its stored counterpart. A
      // value staged back to the stored number, such as cc = 10 with EEPROM[4] = 10, hides it
      // again.
      info4_cc_iv.Visibility = cc != -1  && cc != EEPROM[4] ? ViewStates.Visible : ViewStates.Invisible;
      info4_oc_iv.Visibility = oc != -1 && oc != EEPROM[2] ? ViewStates.Visible : ViewStates.Invisible;
      info4_kz_iv.Visibility = kz != -1 && kz != EEPROM[1] ? ViewStates.Visible : ViewStates.Invisible;
      info4_ch1_iv.Visibility = ch1 != -1 && ch1 != ((EEPROM[5] >> 1) & 0x07) ? ViewStates.Visible : ViewStates.Invisible;
      info4_ch2_iv.Visibility = ch2 != -1 && ch2 != ((EEPROM[5] >> 4) & 0x07) ? ViewStates.Visible : ViewStates.Invisible;

      info4_cc_iv.Clickable = cc != -1 && cc != EEPROM[4];
      info4_oc_iv.Clickable = oc != -1 && oc != EEPROM[2];
      info4_kz_iv.Clickable = kz != -1 && kz != EEPROM[1];
      info4_ch1_iv.Clickable = ch1 != -1 && ch1 != ((EEPROM[5] >> 1) & 0x07);
      info4_ch2_iv.Clickable = ch2 != -1 && ch2 != ((EEPROM[5] >> 4) & 0x07);

      // The adr_exp switch is checked exactly when bit 0 is set, so Checked equal to "bit is
      // clear" means the two disagree. For example, bit 0 = 1 with the switch unchecked shows the
      // icon.
      info3_adr_exp_iv.Visibility = info3_adr_exp_switch.Checked == ((EEPROM[5] & 0x01) == 0) ? ViewStates.Visible : ViewStates.Invisible;
      info3_imp_iv.Visibility = info3_imp_switch.Checked == (((EEPROM[5] >> 7) & 0x01) == 0) ? ViewStates.Visible : ViewStates.Invisible;

      // As with the other rows, clickability follows visibility, so the save handler acts only on
      // an actual difference.
      info3_adr_exp_iv.Clickable = info3_adr_exp_switch.Checked == ((EEPROM[5] & 0x01) == 0);
      info3_imp_iv.Clickable = info3_imp_switch.Checked == (((EEPROM[5] >> 7) & 0x01) == 0);
    }
  }
}
