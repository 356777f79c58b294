/*
 * Two support-library fragments for a device service screen, each holding an identification block
 * (StID) and an EEPROM byte image that the parent Menu_service_fr pushes in. The first only stores
 * what it receives. The second builds four info panels into containers found through the hosting
 * activity. It shows alarm and EEPROM status from StID and the device error flags, and lets the
 * user edit EEPROM bytes 1 to 3 through dialogs that the parent opens. Edits wait in static
 * fields, where -1 means unchanged, until GetNewEEPROM merges them into a copy of the last EEPROM;
 * the parent must feed StID and EEPROM in and route dialog results back.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;

using Enums;
using Java.Text;
using Java.Util;

namespace IXBENEX.Droid
{
    /// <summary>
    /// Screen that keeps the received ID and EEPROM without building any UI; OnCreateView defers to
    /// the base class, which supplies no layout of its own.
    /// </summary>
    public class service_ipgta_0x00_0x01 : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Static, so every instance shares it and the most recently constructed fragment's
        /// activity wins.
        /// </summary>
        static MainActivity activity;
        Menu_service_fr parent;

        private byte[] StID;
        private byte[] EEPROM;
        private bool isFullHardware;

        public service_ipgta_0x00_0x01(MainActivity _activity, Menu_service_fr _parent)
        {
            activity = _activity;
            parent = _parent;
            // Read once here; this class never re-reads the flag, so later changes to
            // Menu_service_fr.full_hardware are not seen.
            isFullHardware = Menu_service_fr.full_hardware;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        /// <summary>
        /// Always null, so this screen contributes no edited EEPROM bytes.
        /// </summary>
        internal byte[] GetNewEEPROM()
        {
            return null;
        }

        public void UpdateStID(byte[] _id)
        {
            StID = _id;
        }

        /// <summary>
        /// Keeps the array reference and always reports 0 (accepted), with no view or focus checks.
        /// </summary>
        public int UpdateEEPROM(byte[] _eeprom)
        {
            EEPROM = _eeprom;
            return 0;
        }
    }

    /// <summary>
    /// Service screen with four panels: alarm and EEPROM status (1), two empty panels (2, 3), and
    /// three editable EEPROM parameters (4). UpdateStID and UpdateEEPROM refresh them, and dialog
    /// answers arrive through GetRequestAnswear.
    /// </summary>
    public class Service_ippa_0x00_0x04 : Android.Support.V4.App.Fragment
    {
        static MainActivity activity;
        Menu_service_fr parent;
        /// <summary>
        /// Layout inflated from the fragment's resource; UpdateEEPROM also uses it as a readiness
        /// check.
        /// </summary>
        View rootView;
        LinearLayout parentView;
        LinearLayout LayOut_ll1;
        LinearLayout LayOut_ll2;

        private byte[] StID;
        private byte[] EEPROM;
        private bool isFullHardware;

        /// <summary>
        /// Row views are inflated once per OnCreateView and re-added to their containers on every
        /// layout rebuild.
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

        LinearLayout Lay2info_ll;
        LinearLayout Lay3info_ll;

        LinearLayout Lay4info_ll;
        RelativeLayout infoView4_1;
        RelativeLayout infoView4_2;
        RelativeLayout infoView4_3;
        TextView info4_background_txt;
        TextView info4_background_txt_ext;
        TextView info4_background_info;
        ImageView info4_background_iv;
        TextView info4_sensivity_txt;
        TextView info4_sensivity_txt_ext;
        TextView info4_sensivity_info;
        ImageView info4_sensivity_iv;
        TextView info4_duration_txt;
        TextView info4_duration_txt_ext;
        TextView info4_duration_info;
        ImageView info4_duration_iv;

        /// <summary>
        /// Which parameter the open dialog edits; NULL when no dialog is pending.
        /// </summary>
        Dialog_request dialog_req;


        /// <summary>
        /// Pending edits for EEPROM[1..3]. -1 means no edit, and dialog answers fall within 0..255.
        /// They are static, so they survive fragment re-creation until ResetSaveData runs again.
        /// </summary>
        private static int background;
        private static int sensivity;
        private static int duration;

        public Service_ippa_0x00_0x04(MainActivity _activity, Menu_service_fr _parent)
        {
            activity = _activity;
            parent = _parent;
            isFullHardware = Menu_service_fr.full_hardware;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Keeps this instance, with its fields and inflated rows, across configuration
            // changes; OnConfigurationChanged then only re-applies orientation.
            RetainInstance = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Rows are inflated with attachToRoot false so that CreateInfo1 and CreateInfo4 can
            // add them to containers that are looked up later.
            rootView = inflater.Inflate(Resource.Layout.s0001_0x04_service_ippa, container, false);
            infoView1_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.view_service_info, container, false);
            infoView1_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.view_service_info, container, false);
            infoView4_1 = (RelativeLayout)inflater.Inflate(Resource.Layout.view_service_info, container, false);
            infoView4_2 = (RelativeLayout)inflater.Inflate(Resource.Layout.view_service_info, container, false);
            infoView4_3 = (RelativeLayout)inflater.Inflate(Resource.Layout.view_service_info, container, false);

            // The returned view is a new LinearLayout wrapping rootView, not rootView itself.
            parentView = new LinearLayout(this.Activity);
            parentView.AddView(rootView);

            return parentView;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            // Panels are built first, then pending edits are cleared and the hardware flag is
            // refreshed. CheckRotate then sets orientation and rebuilds the panels a second time.
            UpdateLayout();
            ResetSaveData();
            isFullHardware = Menu_service_fr.full_hardware;

            CheckRotate();
        }

        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            CheckRotate();
        }

        /// <summary>
        /// Treats width greater than height as landscape and lays both containers out horizontally,
        /// otherwise vertically. Containers are looked up through the activity, and a missing one
        /// is skipped. Either branch rebuilds all panels, which hides the info lines and save icons
        /// until the next update call.
        /// </summary>
        void CheckRotate()
        {
            LayOut_ll1 = Activity.FindViewById<LinearLayout>(Resource.Id.ip02_004_LayOut_ll1);
            LayOut_ll2 = Activity.FindViewById<LinearLayout>(Resource.Id.ip02_004_LayOut_ll2);
            if (MainActivity.DisplayWidth > MainActivity.DisplayHeight)
            {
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
        /// Refreshes isFullHardware first because CreateInfo4 hands it to
        /// Menu_service_fr.ElementsEnable for each editable row.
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
        /// Builds panel 1: title, alarm row, separator line and EEPROM row. It returns without
        /// building anything when the container is not in the current hierarchy.
        /// </summary>
        void CreateInfo1()
        {
            Lay1info_ll = Activity.FindViewById<LinearLayout>(Resource.Id.ip02_004_Lay1info_ll);
            if (Lay1info_ll != null)
            {
                // Clearing is needed because infoView1_1 and infoView1_2 are reused; Android
                // throws when a view that already has a parent is added again.
                Lay1info_ll.RemoveAllViews();
                while (Lay1info_ll.ChildCount != 0) ;
            }
            else return;

            TextView TitleView = new TextView(activity);
            LinearLayout.LayoutParams TitleViewLayoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            TitleViewLayoutParams.SetMargins(5, 5, 5, 5);
            TitleView.LayoutParameters = TitleViewLayoutParams;
            TitleView.SetBackgroundColor(Android.Graphics.Color.ParseColor(this.GetString(Resource.String.colorTitle)));
            TitleView.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 2);
            TitleView.Text = StringNames.service_info1;

            info1_alarm_iv = (ImageView)infoView1_1.FindViewById(Resource.Id.service_info_icon);
            RelativeLayout.LayoutParams info1_alarm_ivLayoutParams = (RelativeLayout.LayoutParams)info1_alarm_iv.LayoutParameters;
            // Icon side is TextSize * 2.5 truncated to int, converted from dip to pixels; e.g.
            // TextSize 16 gives 40 dip, which is 80 px at density 2.0.
            info1_alarm_ivLayoutParams.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 
                (float)(int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info1_alarm_ivLayoutParams.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip,
                (float)(int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info1_alarm_iv.LayoutParameters = info1_alarm_ivLayoutParams;
            info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

            info1_alarm_txt = (TextView)infoView1_1.FindViewById(Resource.Id.service_info_txt);
            info1_alarm_txt.Text = StringNames.Alarm_signal;
            info1_alarm_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info1_alarm_info = (TextView)infoView1_1.FindViewById(Resource.Id.service_info_info);
            info1_alarm_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);

            LinearLayout.LayoutParams LineViewLayoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
            TitleViewLayoutParams.SetMargins(5, 5, 5, 5);
            TextView LineView = new TextView(activity)
            {
                LayoutParameters = LineViewLayoutParams,
            };
            LineView.SetBackgroundColor(Android.Graphics.Color.ParseColor(this.GetString(Resource.String.colorTitle)));

            info1_eeprom_iv = (ImageView)infoView1_2.FindViewById(Resource.Id.service_info_icon);
            // Reuses the alarm icon's LayoutParams object, so both icons share one size and any
            // change to it affects both.
            info1_eeprom_iv.LayoutParameters = info1_alarm_ivLayoutParams;
            info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(0));

            info1_eeprom_txt = (TextView)infoView1_2.FindViewById(Resource.Id.service_info_txt);
            info1_eeprom_txt.Text = StringNames.eeprom;
            info1_eeprom_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            // Centres the EEPROM label vertically while its info line is hidden; UpdateInfo1
            // removes this rule once the info line is shown.
            RelativeLayout.LayoutParams params5 = (RelativeLayout.LayoutParams)infoView1_2.FindViewById<TextView>(Resource.Id.service_info_txt).LayoutParameters;
            params5.AddRule(LayoutRules.CenterVertical);
            info1_eeprom_txt.LayoutParameters = params5;

            info1_eeprom_info = (TextView)infoView1_2.FindViewById(Resource.Id.service_info_info);
            info1_eeprom_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            // The info line stays hidden until UpdateInfo1 has status to show.
            info1_eeprom_info.Visibility = ViewStates.Gone;

            Lay1info_ll.AddView(TitleView);
            Lay1info_ll.AddView(infoView1_1);
            Lay1info_ll.AddView(LineView);
            Lay1info_ll.AddView(infoView1_2);
        }

        /// <summary>
        /// Only clears panel 2's container; nothing is added to it.
        /// </summary>
        void CreateInfo2()
        {
            Lay2info_ll = Activity.FindViewById<LinearLayout>(Resource.Id.ip02_004_Lay2info_ll);
            if (Lay2info_ll != null)
            {
                Lay2info_ll.RemoveAllViews();
                while (Lay2info_ll.ChildCount != 0) ;
            }
            return;
        }

        /// <summary>
        /// Only clears panel 3's container; nothing is added to it.
        /// </summary>
        void CreateInfo3()
        {
            Lay3info_ll = Activity.FindViewById<LinearLayout>(Resource.Id.ip02_004_Lay3info_ll);
            if (Lay3info_ll != null)
            {
                Lay3info_ll.RemoveAllViews();
                while (Lay3info_ll.ChildCount != 0) ;
            }
            return;
        }

        /// <summary>
        /// Builds panel 4: title and three rows (background, sensitivity, duration) separated by
        /// lines. Each row has a bold clickable value that opens an edit dialog and a save icon
        /// that starts hidden.
        /// </summary>
        void CreateInfo4()
        {
            Lay4info_ll = Activity.FindViewById<LinearLayout>(Resource.Id.ip02_004_Lay4info_ll);
            if (Lay4info_ll != null)
            {
                Lay4info_ll.RemoveAllViews();
                while (Lay4info_ll.ChildCount != 0) ;
            }
            else return;

            TextView TitleView = new TextView(activity);
            LinearLayout.LayoutParams TitleViewLayoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            TitleViewLayoutParams.SetMargins(5, 5, 5, 5);
            TitleView.LayoutParameters = TitleViewLayoutParams;
            TitleView.SetBackgroundColor(Android.Graphics.Color.ParseColor(this.GetString(Resource.String.colorTitle)));
            TitleView.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 2);
            TitleView.Text = StringNames.service_info4;

            LinearLayout.LayoutParams lineLayoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 2);
            TitleViewLayoutParams.SetMargins(5, 5, 5, 5);
            info4_background_iv = (ImageView)infoView4_1.FindViewById(Resource.Id.service_info_icon);
            RelativeLayout.LayoutParams info4_background_ivLayoutParams = (RelativeLayout.LayoutParams)info4_background_iv.LayoutParameters;
            info4_background_ivLayoutParams.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 
                (float)(int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info4_background_ivLayoutParams.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip,
                (float)(int)(MainActivity.TextSize * 2.5), Resources.DisplayMetrics);
            info4_background_iv.LayoutParameters = info4_background_ivLayoutParams;

            // Invisible rather than Gone, so the icon keeps its space. It is also made
            // non-clickable; UpdateSaveInfo shows it only when a pending edit differs from the
            // stored byte.
            info4_background_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_background_iv.Visibility = ViewStates.Invisible;
            info4_background_iv.Clickable = false;
            // Detach before attach, because this runs on every rebuild and the same row views
            // would otherwise collect duplicate handlers.
            info4_background_iv.Click -= OnSaveClick;
            info4_background_iv.Click += OnSaveClick;
            RelativeLayout.LayoutParams params1 = (RelativeLayout.LayoutParams)infoView4_1.FindViewById<TextView>(Resource.Id.service_info_txt).LayoutParameters;
            params1.AddRule(LayoutRules.CenterVertical);
            info4_background_txt = (TextView)infoView4_1.FindViewById(Resource.Id.service_info_txt);
            info4_background_txt.Text = StringNames.Background;
            info4_background_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info4_background_txt.LayoutParameters = params1;
            info4_background_info = (TextView)infoView4_1.FindViewById(Resource.Id.service_info_info);
            info4_background_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info4_background_info.Visibility = ViewStates.Gone;

            info4_background_txt_ext = (TextView)infoView4_1.FindViewById(Resource.Id.service_info_txt_ext);
            info4_background_txt_ext.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info4_background_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
            info4_background_txt_ext.SetBackgroundResource(Resource.Drawable.bar_line_selector);
            // Tapping the value text opens the background edit dialog through SendRequest.
            info4_background_txt_ext.Click -= OnBackgroundClick;
            info4_background_txt_ext.Click += OnBackgroundClick;

            Menu_service_fr.ElementsEnable(infoView4_1, isFullHardware);

            TextView LineView1 = new TextView(activity)
            {
                LayoutParameters = lineLayoutParams,
            };
            LineView1.SetBackgroundColor(Android.Graphics.Color.ParseColor(this.GetString(Resource.String.colorTitle)));

            info4_sensivity_iv = (ImageView)infoView4_2.FindViewById(Resource.Id.service_info_icon);
            // Same shared LayoutParams as the background icon, so all three save icons stay the
            // same size.
            info4_sensivity_iv.LayoutParameters = info4_background_ivLayoutParams;
            info4_sensivity_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_sensivity_iv.Visibility = ViewStates.Invisible;
            info4_sensivity_iv.Clickable = false;
            info4_sensivity_iv.Click -= OnSaveClick;
            info4_sensivity_iv.Click += OnSaveClick;
            RelativeLayout.LayoutParams params2 = (RelativeLayout.LayoutParams)infoView4_2.FindViewById<TextView>(Resource.Id.service_info_txt).LayoutParameters;
            params2.AddRule(LayoutRules.CenterVertical);
            info4_sensivity_txt = (TextView)infoView4_2.FindViewById(Resource.Id.service_info_txt);
            info4_sensivity_txt.Text = StringNames.Sensivity_full;
            info4_sensivity_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info4_sensivity_txt.LayoutParameters = params2;
            info4_sensivity_info = (TextView)infoView4_2.FindViewById(Resource.Id.service_info_info);
            info4_sensivity_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info4_sensivity_info.Visibility = ViewStates.Gone;

            info4_sensivity_txt_ext = (TextView)infoView4_2.FindViewById(Resource.Id.service_info_txt_ext);
            info4_sensivity_txt_ext.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info4_sensivity_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
            info4_sensivity_txt_ext.SetBackgroundResource(Resource.Drawable.bar_line_selector);
            info4_sensivity_txt_ext.Click -= OnSensivityClick;
            info4_sensivity_txt_ext.Click += OnSensivityClick;

            Menu_service_fr.ElementsEnable(infoView4_2, isFullHardware);

            TextView LineView2 = new TextView(activity)
            {
                LayoutParameters = lineLayoutParams,
            };
            LineView2.SetBackgroundColor(Android.Graphics.Color.ParseColor(this.GetString(Resource.String.colorTitle)));

            info4_duration_iv = (ImageView)infoView4_3.FindViewById(Resource.Id.service_info_icon);
            info4_duration_iv.LayoutParameters = info4_background_ivLayoutParams;
            info4_duration_iv.SetImageDrawable(MainActivity.my_drawable.GetSaveRed());
            info4_duration_iv.Visibility = ViewStates.Invisible;
            info4_duration_iv.Clickable = false;
            info4_duration_iv.Click -= OnSaveClick;
            info4_duration_iv.Click += OnSaveClick;
            RelativeLayout.LayoutParams params3 = (RelativeLayout.LayoutParams)infoView4_3.FindViewById<TextView>(Resource.Id.service_info_txt).LayoutParameters;
            params3.AddRule(LayoutRules.CenterVertical);
            info4_duration_txt = (TextView)infoView4_3.FindViewById(Resource.Id.service_info_txt);
            info4_duration_txt.Text = StringNames.Duration_full;
            info4_duration_txt.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info4_duration_txt.LayoutParameters = params3;
            info4_duration_info = (TextView)infoView4_3.FindViewById(Resource.Id.service_info_info);
            info4_duration_info.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
            info4_duration_info.Visibility = ViewStates.Gone;

            info4_duration_txt_ext = (TextView)infoView4_3.FindViewById(Resource.Id.service_info_txt_ext);
            info4_duration_txt_ext.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            info4_duration_txt_ext.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
            info4_duration_txt_ext.SetBackgroundResource(Resource.Drawable.bar_line_selector);
            info4_duration_txt_ext.Click -= OnDurationClick;
            info4_duration_txt_ext.Click += OnDurationClick;

            Menu_service_fr.ElementsEnable(infoView4_3, isFullHardware);

            // Rows are added in display order, with a separator between each pair.
            Lay4info_ll.AddView(TitleView);
            Lay4info_ll.AddView(infoView4_1);
            Lay4info_ll.AddView(LineView1);
            Lay4info_ll.AddView(infoView4_2);
            Lay4info_ll.AddView(LineView2);
            Lay4info_ll.AddView(infoView4_3);
        }

        /// <summary>
        /// Any visible save icon hands saving to the parent; this fragment holds no save logic of
        /// its own.
        /// </summary>
        private void OnSaveClick(object a, EventArgs b)
        {
            parent.SaveEEPROM();
        }

        private void OnBackgroundClick(object a, EventArgs b)
        {
            SendRequest(Enums.Dialog_request.IPPA_BACK);
        }

        private void OnSensivityClick(object a, EventArgs b)
        {
            SendRequest(Enums.Dialog_request.IPPA_SENS);
        }

        private void OnDurationClick(object a, EventArgs b)
        {
            SendRequest(Enums.Dialog_request.IPPA_DUR);
        }

        /// <summary>
        /// Marks all three parameters as having no pending edit.
        /// </summary>
        private void ResetSaveData()
        {
            background = sensivity = duration = -1;
        }

        /// <summary>
        /// Does nothing until an EEPROM has been received. It records the request so that
        /// GetRequestAnswear knows which field the answer belongs to, then asks the parent for a
        /// 0..255 dialog with the stored byte and the pending edit (-1 when there is none).
        /// </summary>
        void SendRequest(Dialog_request request)
        {
            if (EEPROM == null) return;
            dialog_req = request;
            switch (dialog_req)
            {
                case Dialog_request.IPPA_BACK:
                    parent.StartDialog(StringNames.Background, 0, 255, null, EEPROM[1], background, Convert_Type.NULL);
                    break;
                case Dialog_request.IPPA_SENS:
                    parent.StartDialog(StringNames.Sensivity_full, 0, 255, null, EEPROM[2], sensivity, Convert_Type.NULL);
                    break;
                case Dialog_request.IPPA_DUR:
                    parent.StartDialog(StringNames.Duration_full, 0, 255, null, EEPROM[3], duration, Convert_Type.NULL);
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Stores the dialog answer in the field chosen by the pending request, clears the request,
        /// and refreshes panel 4's values. Save icon visibility is refreshed only by the next
        /// UpdateStID.
        /// </summary>
        public void GetRequestAnswear(int data)
        {
            switch (dialog_req)
            {
                case Dialog_request.IPPA_BACK:
                    background = data;
                    break;
                case Dialog_request.IPPA_SENS:
                    sensivity = data;
                    break;
                case Dialog_request.IPPA_DUR:
                    duration = data;
                    break;
            }
            dialog_req = Dialog_request.NULL;
            UpdateInfo4();
        }

        /// <summary>
        /// Called from UpdateStID while a dialog is pending; it currently does nothing.
        /// </summary>
        public void UpdateDialog()
        {
        }

        /// <summary>
        /// Clones the array so the received EEPROM is not modified, then overwrites only the bytes
        /// that have edits. Example: EEPROM {9, 10, 20, 30} with background 50 and the others -1
        /// gives {9, 50, 20, 30}.
        /// </summary>
        internal byte[] GetNewEEPROM()
        {
            if (EEPROM == null) return null;

            byte[] ret = (byte[])EEPROM.Clone();
            if (ret != null)
            {
                ret[1] = background == -1 ? ret[1] : (byte)background;
                ret[2] = sensivity == -1 ? ret[2] : (byte)sensivity;
                ret[3] = duration == -1 ? ret[3] : (byte)duration;
            }
            return ret;
        }

        /// <summary>
        /// Refreshes the status panels and any open dialog, then the save icons. While no EEPROM
        /// has arrived yet, it asks the parent to send one.
        /// </summary>
        public void UpdateStID(byte[] _id)
        {
            StID = _id;
            UpdateInfo1();
            UpdateInfo2();
            if (dialog_req != Dialog_request.NULL) UpdateDialog();
            UpdateSaveInfo();
            if (EEPROM == null) parent.UpdateEEPROM();
        }

        /// <summary>
        /// Returns 1 and ignores the data when the view is not built or the root layout or panel 3
        /// lacks window focus. Otherwise it stores the array, refreshes panels 3 and 4, and returns
        /// 0.
        /// </summary>
        public int UpdateEEPROM(byte[] _eeprom)
        {
            if (rootView == null || !rootView.HasWindowFocus || !Lay3info_ll.HasWindowFocus) return 1;
            EEPROM = _eeprom;
            UpdateInfo3();
            UpdateInfo4();
            return 0;
        }

        /// <summary>
        /// Returns until both the container and StID exist, then sets the alarm and EEPROM status
        /// from StID[1] and Menu_service_fr.GetDeviceError().
        /// </summary>
        public void UpdateInfo1()
        {
            if (Lay1info_ll == null || StID == null) return;
            int hardErrors = Menu_service_fr.GetDeviceError();
            Menu_service_fr.GetDeviceExtError(false);
            Menu_service_fr.GetDeviceExtError(true);
            Menu_service_fr.GetStateDevice();

            // Bit 0 of StID[1] clear shows icon 1 with "not confirmed"; when set, it shows icon 2
            // with "confirmed".
            if ((StID[1] & 1) == 0)
            {
                info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                info1_alarm_info.Text = StringNames.Alarm_not_confirmed;
            }
            else
            {
                info1_alarm_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                info1_alarm_info.Text = StringNames.Alarm_confirmed;
            }

            // Flags 4 and 8 of the error word each select one EEPROM message, and both together
            // give the combined text. For example, 12 sets both and shows the eeprom1 label
            // followed by ", 2: " and the mistake text. Neither flag shows icon 1 with the normal
            // text.
            if (((hardErrors & 4) != 0) || ((hardErrors & 8) != 0))
            {
                info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(2));
                info1_eeprom_info.Text = "";

                if (((hardErrors & 4) != 0) && ((hardErrors & 8) != 0))
                {
                    info1_eeprom_info.Text = StringNames.eeprom1 + ", 2: " + StringNames.Mistake;
                }
                else if (((hardErrors & 4) != 0))
                {
                    info1_eeprom_info.Text = StringNames.eeprom1 + ": " + StringNames.Mistake;
                }
                else if (((hardErrors & 8) != 0))
                {
                    info1_eeprom_info.Text = StringNames.eeprom2 + ": " + StringNames.Mistake;
                }
            }
            else
            {
                info1_eeprom_iv.SetImageDrawable(MainActivity.my_drawable.GetIconInfo(1));
                info1_eeprom_info.Text = StringNames.Norma;
            }

            // The info line is now shown, so AddRule with 0 drops the vertical centring set in
            // CreateInfo1.
            info1_eeprom_info.Visibility = ViewStates.Visible;
            RelativeLayout.LayoutParams params5 = (RelativeLayout.LayoutParams)infoView1_2.FindViewById<TextView>(Resource.Id.service_info_txt).LayoutParameters;
            params5.AddRule(LayoutRules.CenterVertical, 0);
            info1_eeprom_txt.LayoutParameters = params5;
            return;
        }

        public void UpdateInfo3()
        {
            // Only guards on the container; panel 3 has no content to refresh.
            if (Lay3info_ll == null) return;
        }

        public void UpdateInfo2()
        {
            // Only guards on the container; panel 2 has no content to refresh.
            if (Lay2info_ll == null) return;
        }

        /// <summary>
        /// Needs at least four bytes, since indices 1..3 are read. Each row shows the pending
        /// value, flagged true, only when it differs from the stored byte; otherwise it shows the
        /// stored byte flagged false. For example, with EEPROM[2] = 20 and sensivity 20, the stored
        /// 20 is shown.
        /// </summary>
        public void UpdateInfo4()
        {
            if (Lay4info_ll == null || EEPROM == null) return;

            if (EEPROM.Length >= 4)
            {
                info4_background_txt_ext.TextFormatted = (background != -1 && background != EEPROM[1]) ? activity.GetConvertValue(background, 0, true, true) : activity.GetConvertValue(EEPROM[1], 0, false, true);
                info4_sensivity_txt_ext.TextFormatted = (sensivity != -1 && sensivity != EEPROM[2]) ? activity.GetConvertValue(sensivity, 0, true, true) : activity.GetConvertValue(EEPROM[2], 0, false, true);
                info4_duration_txt_ext.TextFormatted = (duration != -1 && duration != EEPROM[3]) ? activity.GetConvertValue(duration, 0, true, true) : activity.GetConvertValue(EEPROM[3], 0, false, true);
            }
            return;
        }

        /// <summary>
        /// Shows each save icon only for a row whose pending edit exists and differs from its
        /// stored EEPROM byte.
        /// </summary>
        public void UpdateSaveInfo()
        {
            if (EEPROM == null || Lay4info_ll == null) return;

            if (EEPROM.Length > 3)
            {
                info4_background_iv.Visibility = (background != -1 && background != EEPROM[1]) ? ViewStates.Visible : ViewStates.Invisible;
            }
            info4_sensivity_iv.Visibility = (sensivity != -1 && sensivity != EEPROM[2]) ? ViewStates.Visible : ViewStates.Invisible;
            info4_duration_iv.Visibility = (duration != -1 && duration != EEPROM[3]) ? ViewStates.Visible : ViewStates.Invisible;
        }

    }
}
