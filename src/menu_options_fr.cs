/*
 * Builds the options menu of an Android screen in code and writes each setting to MainActivity's
 * shared configuration as soon as the user changes it. The fragment inflates a host layout in
 * OnCreateView, and OnActivityCreated then calls OptionsSave. OptionsSave finds the menu container
 * in the activity, clears it and fills it with sections for the device connection, sound volume,
 * font size, timeout and read flags, and the logic-one level. Most handlers both update the screen
 * and commit a config key, and some also call a MainActivity setter. Changing the font size calls
 * OptionsSave again, which rebuilds every section at the new size.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;

using Android.Content;
using WelleMex;

namespace IXBENEX.Droid
{
    /// <summary>
    /// Fragment whose views are built at run time rather than from XML. All fields except service
    /// and context are static, so every instance shares the same activity, views and device lists.
    /// </summary>
    public class menu_options_fr : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Port object used to read the connected unit's version info for the connection label.
        /// </summary>
        Port service;
        Android.Content.Context context;
        /// <summary>
        /// Static, so each new instance replaces the activity that all instances and their handlers
        /// use.
        /// </summary>
        static MainActivity activity;
        /// <summary>
        /// Layout inflated from menu_options on each OnCreateView call, kept so parentView can host
        /// it.
        /// </summary>
        static View rootView;
        /// <summary>
        /// Wrapper returned to the fragment manager; it is emptied and given the newly inflated
        /// rootView on every OnCreateView call.
        /// </summary>
        static LinearLayout parentView;
        /// <summary>
        /// Container found by id in the activity, into which OptionsSave places all menu sections.
        /// </summary>
        static LinearLayout LayOut;
        /// <summary>
        /// Device addresses taken from MainActivity; an address's index here selects its display
        /// number in device_list_number.
        /// </summary>
        static List<string> device_list;
        static List<int> device_list_number;
        /// <summary>
        /// Compared with line when the view is destroyed; MainActivity.Set_line is called only if
        /// the two differ.
        /// </summary>
        static int used_line;
        static int line;

        /// <summary>
        /// Stores the port, context and activity that the menu handlers use later; the activity
        /// goes into a static field.
        /// </summary>
        public menu_options_fr(Port _service, Context _context, MainActivity _activity)
        {
            service = _service;
            context = _context;
            activity = _activity;
        }

        // Fragment callbacks
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Keeps this fragment instance alive across configuration changes, so its fields
            // survive a device rotation.
            RetainInstance = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated with attachToRoot false, so the view is not added to the container here and
            // parentView can take it as a child.
            rootView = inflater.Inflate(Resource.Layout.menu_options, container, false);
            // parentView is created only while LayOut is still null, so before the first
            // OptionsSave finds the menu container.
            if (LayOut == null)
            {
                parentView = new LinearLayout(Activity);
            }
            // Removes any earlier rootView first, because a view can have only one parent and the
            // wrapper must hold just the new one.
            parentView.RemoveAllViews();
            parentView.AddView(rootView);
            return parentView;
        }


        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
        }

        /// <summary>
        /// Runs after OnCreateView, so the inflated layout is already part of the activity and
        /// OptionsSave can find menu_layout through Activity.FindViewById.
        /// </summary>
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            OptionsSave();
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        /// <summary>
        /// When the view is torn down, passes used_line to MainActivity as a byte, but only when it
        /// differs from line.
        /// </summary>
        public override void OnDestroyView()
        {
            base.OnDestroyView();
            if (used_line != line)
                MainActivity.Set_line((byte)used_line);
        }

        public override void OnDetach()
        {
            base.OnDetach();
            // Passes this fragment to ChildFragmentCleanup after the base detach has run.
            ChildFragmentCleanup.OnDetach(this);
        }

        /// <summary>
        /// In demo mode with Bluetooth off, this only asks the activity to turn Bluetooth on and
        /// stops, so the user must press again to connect. Outside demo mode, BluetoothCheckOn is
        /// not called because of the short-circuit, and a connection is started right away.
        /// </summary>
        private void BtnConnect_Click(object sender, EventArgs e)
        {
            if (MainActivity.DEMO && !activity.BluetoothCheckOn())
            {
                activity.BluetoothTurnOn();
                return;
            }
            activity.BluetoothConnectOn();
        }

        /// <summary>
        /// Rebuilds the whole menu from scratch each time it is called, both from OnActivityCreated
        /// and from the font-size handlers. Values are read from MainActivity.Config, so a rebuild
        /// shows the values last committed.
        /// </summary>
        public void OptionsSave()
        {
            // Takes MainActivity's current lists on each rebuild, so the connection label matches
            // the latest scan.
            device_list_number = MainActivity.device_list_number;
            device_list = MainActivity.device_list;
            // Searches the activity's view tree, not rootView, so this works only after the
            // fragment's layout is attached.
            LayOut = (LinearLayout)Activity.FindViewById(Resource.Id.menu_layout);
            // If the container cannot be found, nothing is built and the menu stays as it is.
            if (LayOut == null) return;
            // Clears the old sections so that a rebuild does not stack a second copy of every
            // control below the first.
            LayOut.RemoveAllViews();
            while (LayOut.ChildCount != 0);
            if (LayOut.ChildCount == 0)
            {
                // Each section has a white header row plus a body layout. These five bodies hold
                // the controls and are added to LayOut in a fixed order at the end.
                LinearLayout connect_layout = new LinearLayout(activity);
                LinearLayout sound_layout = new LinearLayout(activity);
                LinearLayout font_layout = new LinearLayout(activity);
                LinearLayout time_layout = new LinearLayout(activity);
                LinearLayout LogOne_layout = new LinearLayout(activity);

                // One LayoutParams object is shared by all five bodies: full width, height sized
                // to the content.
                LinearLayout.LayoutParams LL_LP = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                connect_layout.LayoutParameters = LL_LP;
                sound_layout.LayoutParameters = LL_LP;
                font_layout.LayoutParameters = LL_LP;
                time_layout.LayoutParameters = LL_LP;
                LogOne_layout.LayoutParameters = LL_LP;
                connect_layout.Orientation = Orientation.Vertical;
                sound_layout.Orientation = Orientation.Horizontal;
                font_layout.Orientation = Orientation.Vertical;
                time_layout.Orientation = Orientation.Vertical;
                LogOne_layout.Orientation = Orientation.Vertical;


                // Shared by most headers and controls below: full width, content height, and a
                // margin of 5 pixels on each side.
                LinearLayout.LayoutParams LP_paramlay = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                LP_paramlay.SetMargins(5, 5, 5, 5);
                LinearLayout.LayoutParams LP_paramlay_weight = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                LP_paramlay.SetMargins(5, 5, 5, 5);


                // Header strip of the connection section, white background with smaller violet
                // text.
                LinearLayout top_menu = new LinearLayout(activity)
                {
                    LayoutParameters = LP_paramlay,
                    Orientation = Orientation.Vertical
                };
                // The colour is stored as a string resource and parsed at run time. The same
                // violet and white pair is used throughout the menu.
                top_menu.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.color_white)));
                TextView top_menu_top_text = new TextView(activity)
                {
                    LayoutParameters = LP_paramlay,
                    Text = GetString(Resource.String.SetBT_device_Name)
                };
                top_menu_top_text.SetTextColor(Color.ParseColor(GetString(Resource.Color.color_violet_text_menu)));
                // Header text is 2 sp smaller than the current menu text size; the status line
                // below is 2 sp larger.
                top_menu_top_text.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 2);


                TextView btnText;
                btnText = new TextView(activity)
                {
                    LayoutParameters = LP_paramlay
                };
                btnText.SetTextColor(Color.ParseColor(GetString(Resource.Color.color_violet_text_menu)));
                // The detailed label is used only when a device address is known, demo mode is off
                // and the port reports valid version info. Otherwise the "not connected" string
                // resource is shown.
                if (MainActivity.connectedDeviceAddress != null && MainActivity.DEMO != true && service.GARLATOR_info.CheckBPIinfo())
                {
                    // Shows the device's number from device_list_number, found at the index of the
                    // connected address in device_list, then the version string from the port.
                    btnText.Text = "[" + device_list_number[device_list.IndexOf(MainActivity.connectedDeviceAddress)].ToString() + "] БПИ v." + service.GARLATOR_info.GetStringBPIinfo();
                }
                else
                    btnText.SetText(Resource.String.SetBT_not_connect);
                btnText.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize + 2);
                Button btnConnect = new Button(activity)
                {
                    LayoutParameters = LP_paramlay,
                    Text = GetString(Resource.String.SetBT_device_Name)
                };
                btnConnect.SetTextColor(Color.ParseColor(GetString(Resource.Color.color_violet_text_menu)));
                btnConnect.SetBackgroundResource(Resource.Drawable.text_radius_click);
                btnConnect.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
                // Connect button; its behaviour is in BtnConnect_Click.
                btnConnect.Click += BtnConnect_Click;

                top_menu.AddView(top_menu_top_text);

                connect_layout.AddView(btnText);
                connect_layout.AddView(btnConnect);

                // Sound section header, centred and white like the others.
                LinearLayout sound_top_text = new LinearLayout(activity)
                {
                    LayoutParameters = LP_paramlay,
                    Orientation = Orientation.Vertical
                };
                sound_top_text.SetGravity(GravityFlags.Center);
                sound_top_text.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.color_white)));
                TextView sound_top_text_text = new TextView(activity)
                {
                    LayoutParameters = LP_paramlay,
                    Text = GetString(Resource.String.Sound)
                };
                sound_top_text_text.SetTextColor(Color.ParseColor(GetString(Resource.Color.color_violet_text_menu)));
                sound_top_text_text.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 2);
                TextView SoundText = new TextView(activity);
                // The range runs from 0 to MainActivity.volume_max. The starting position is the
                // stored SoundVolume, or 7 if nothing is stored yet.
                SeekBar sound_on_off = new SeekBar(activity)
                {
                    LayoutParameters = LP_paramlay,
                    Max= MainActivity.volume_max,
                    Progress= MainActivity.Config.GetInt("SoundVolume", 7)
                };
                // Fires on every change while dragging, so each step updates the label, commits
                // the new volume and plays a confirmation beep.
                sound_on_off.ProgressChanged += delegate
                {
                    SoundText.Text = "Громкость: " + sound_on_off.Progress;
                    MainActivity.ConfigEditor.PutInt("SoundVolume", sound_on_off.Progress);
                    MainActivity.ConfigEditor.Commit();
                    activity.BeepOK();
                };
                // The label gets a fixed width of seven times the text size in sp, converted to
                // pixels with the screen metrics, so the bar to its right does not shift as the
                // number changes. For example, a text size of 14 gives 98 sp.
                LinearLayout.LayoutParams paramSoundText = new LinearLayout.LayoutParams((int)TypedValue.ApplyDimension(ComplexUnitType.Sp,
                                                                                                MainActivity.TextSize*7, Resources.DisplayMetrics)
                                                            ,(int)LinearLayout.LayoutParams.WrapContent);
                paramSoundText.SetMargins(5, 5, 5, 5);
                paramSoundText.Gravity = GravityFlags.CenterVertical;
                SoundText.LayoutParameters = paramSoundText;
                SoundText.Gravity = GravityFlags.CenterVertical;
                SoundText.SetTextColor(Color.ParseColor(GetString(Resource.Color.color_violet_text_menu)));
                // Shows the starting value before any drag, matching the text the handler writes
                // later.
                SoundText.Text = "Громкость: " + sound_on_off.Progress;
                SoundText.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);

                sound_top_text.AddView(sound_top_text_text);
                sound_layout.AddView(SoundText);
                sound_layout.AddView(sound_on_off);

                LinearLayout font_top_layout = new LinearLayout(activity)
                {
                    LayoutParameters = LP_paramlay,
                    Orientation = Orientation.Vertical
                };
                font_top_layout.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.color_white)));
                TextView font_top_layout_text = new TextView(activity)
                {
                    LayoutParameters = LP_paramlay,
                    Text = Enums.StringNames.Select_size_font
                };
                font_top_layout_text.SetTextColor(Color.ParseColor(GetString(Resource.Color.color_violet_text_menu)));
                font_top_layout_text.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 2);

                // Three checkboxes act as one choice: small, normal and large text. All use the
                // same caption and differ only in how large their own caption is drawn.
                CheckBox text_small = new CheckBox(activity);
                CheckBox text_normal = new CheckBox(activity);
                CheckBox text_big = new CheckBox(activity);

                text_small.LayoutParameters = LP_paramlay;
                text_normal.LayoutParameters = LP_paramlay;
                text_big.LayoutParameters = LP_paramlay;

                text_small.SetTextColor(Color.ParseColor(GetString(Resource.Color.color_violet_text_menu)));
                text_normal.SetTextColor(Color.ParseColor(GetString(Resource.Color.color_violet_text_menu)));
                text_big.SetTextColor(Color.ParseColor(GetString(Resource.Color.color_violet_text_menu)));

                text_small.Text = GetString(Resource.String.SetTitle_font_size);
                text_normal.Text = GetString(Resource.String.SetTitle_font_size);
                text_big.Text = GetString(Resource.String.SetTitle_font_size);

                // Each box previews its size: TextSizeFixed minus 2, equal to it, or plus 2 sp.
                text_small.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSizeFixed - 2);
                text_normal.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSizeFixed);
                text_big.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSizeFixed + 2);

                // Fixed view ids are set on the three boxes.
                text_small.Id = 71500;
                text_normal.Id = 71501;
                text_big.Id = 71502;

                text_small.Checked = false;
                text_normal.Checked = false;
                text_big.Checked = false;
                // The starting box comes from comparing the current size with TextSizeFixed, so
                // any size below it marks small and any size above it marks large. For example, if
                // TextSizeFixed is 16, a stored size of 13 marks small.
                if (MainActivity.TextSize < MainActivity.TextSizeFixed)
                    text_small.Checked = true;
                else if (MainActivity.TextSize > MainActivity.TextSizeFixed)
                    text_big.Checked = true;
                else
                    text_normal.Checked = true;

                // Checking this box clears the other two, saves TextSizeFixed minus 2 as TextSize
                // and rebuilds the menu, which recreates these controls at the new size.
                text_small.Click += delegate
                {
                    if (text_small.Checked == true)
                    {
                        text_normal.Checked = false;
                        text_big.Checked = false;
                        MainActivity.TextSize = MainActivity.TextSizeFixed - 2;
                        MainActivity.ConfigEditor.PutInt("TextSize", MainActivity.TextSize);
                        MainActivity.ConfigEditor.Commit();
                        OptionsSave();
                    }
                    else if (text_normal.Checked == false && text_big.Checked == false)
                        text_small.Checked = true;
                };
                // Same scheme as the small box, storing TextSizeFixed itself.
                text_normal.Click += delegate
                {
                    if (text_normal.Checked == true)
                    {
                        text_small.Checked = false;
                        text_big.Checked = false;
                        MainActivity.TextSize = MainActivity.TextSizeFixed;
                        MainActivity.ConfigEditor.PutInt("TextSize", MainActivity.TextSize);
                        MainActivity.ConfigEditor.Commit();
                        OptionsSave();
                    }
                    else if (text_small.Checked == false && text_big.Checked == false)
                        text_normal.Checked = true;
                };
                // Same scheme as the small box, storing TextSizeFixed plus 2.
                text_big.Click += delegate
                {
                    if (text_big.Checked == true)
                    {
                        text_normal.Checked = false;
                        text_small.Checked = false;
                        MainActivity.TextSize = MainActivity.TextSizeFixed + 2;
                        MainActivity.ConfigEditor.PutInt("TextSize", MainActivity.TextSize);
                        MainActivity.ConfigEditor.Commit();
                        OptionsSave();
                    }
                    else if (text_normal.Checked == false && text_small.Checked == false)
                        text_big.Checked = true;
                };





                // Header and body are added to different parents, and both are placed in LayOut at
                // the end.
                font_top_layout.AddView(font_top_layout_text);
                font_layout.AddView(text_small);
                font_layout.AddView(text_normal);
                font_layout.AddView(text_big);

                // Header of the timeout and read-options section.
                LinearLayout time_top_layout = new LinearLayout(activity)
                {
                    LayoutParameters = LP_paramlay,
                    Orientation = Orientation.Vertical
                };
                time_top_layout.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.color_white)));
                TextView time_top_text = new TextView(activity)
                {
                    LayoutParameters = LP_paramlay,
                    Text = Enums.StringNames.ext_options
                };
                time_top_text.SetTextColor(Color.ParseColor(GetString(Resource.Color.color_violet_text_menu)));
                time_top_text.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize - 2);
                TextView timeout_text = new TextView(activity)
                {
                    LayoutParameters = LP_paramlay
                };
                timeout_text.SetTextColor(Color.ParseColor(GetString(Resource.Color.color_violet_text_menu)));
                // Shows the stored timeout in its raw stored units, with 200 as the default.
                timeout_text.Text = Enums.StringNames.time_ask + "  " + MainActivity.Config.GetInt("Timeout", 200).ToString();
                timeout_text.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
                // The bar uses hundreds as steps, from 0 to 10. The stored value is divided by 100
                // using integer division, so the default 200 starts at step 2. A stored 250 would
                // also start at step 2, while the label still reads 250 until the bar is moved.
                SeekBar timeout = new SeekBar(activity)
                {
                    LayoutParameters = LP_paramlay,
                    Max = 10,
                    Progress = MainActivity.Config.GetInt("Timeout", 200) / 100
                };
                // Each move stores step times 100, so the values that can be saved are 0, 100, up
                // to 1000.
                timeout.ProgressChanged += delegate
                {
                    timeout_text.Text = Enums.StringNames.time_ask + "  " + (timeout.Progress * 100).ToString();
                    MainActivity.ConfigEditor.PutInt("Timeout", timeout.Progress * 100);
                    MainActivity.ConfigEditor.Commit();
                };

                // Three flags stored as booleans under showR, showSW and showFW, each false by
                // default.
                CheckBox r_line = new CheckBox(activity);
                CheckBox read_sw = new CheckBox(activity);
                CheckBox read_fw = new CheckBox(activity);

                r_line.LayoutParameters = LP_paramlay;
                r_line.SetTextColor(Color.ParseColor(GetString(Resource.Color.color_violet_text_menu)));
                r_line.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
                r_line.Checked = MainActivity.Config.GetBoolean("showR", false);
                r_line.Text = Enums.StringNames.OptR;
                // Besides saving the flag, this one also informs MainActivity through
                // Set_r_measure. The other two flags are only saved.
                r_line.CheckedChange += delegate
                {
                    MainActivity.ConfigEditor.PutBoolean("showR", r_line.Checked);
                    MainActivity.ConfigEditor.Commit();
                    MainActivity.Set_r_measure(r_line.Checked);
                };
                read_sw.LayoutParameters = LP_paramlay;
                read_sw.SetTextColor(Color.ParseColor(GetString(Resource.Color.color_violet_text_menu)));
                read_sw.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
                read_sw.Checked = MainActivity.Config.GetBoolean("showSW", false);
                read_sw.Text = Enums.StringNames.OptSW;
                read_sw.CheckedChange += delegate
                {
                    MainActivity.ConfigEditor.PutBoolean("showSW", read_sw.Checked);
                    MainActivity.ConfigEditor.Commit();
                };
                read_fw.LayoutParameters = LP_paramlay;
                read_fw.SetTextColor(Color.ParseColor(GetString(Resource.Color.color_violet_text_menu)));
                read_fw.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
                read_fw.Checked = MainActivity.Config.GetBoolean("showFW", false);
                read_fw.Text = Enums.StringNames.OptFW;
                read_fw.CheckedChange += delegate
                {
                    MainActivity.ConfigEditor.PutBoolean("showFW", read_fw.Checked);
                    MainActivity.ConfigEditor.Commit();
                };

                time_top_layout.AddView(time_top_text);
                time_layout.AddView(timeout_text);
                time_layout.AddView(timeout);
                time_layout.AddView(r_line);
                time_layout.AddView(read_sw);
                time_layout.AddView(read_fw);

                // Header of the automatic-regulation and logic-one level section.
                LinearLayout LogOne_top_layout = new LinearLayout(activity)
                {
                    LayoutParameters = LP_paramlay,
                    Orientation = Orientation.Vertical
                };
                LogOne_top_layout.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.color_white)));
                TextView LogOne_top_text = new TextView(activity)
                {
                    LayoutParameters = LP_paramlay,
                    Text = Enums.StringNames.optAU
                };
                LogOne_top_text.SetTextColor(Color.ParseColor(GetString(Resource.Color.color_violet_text_menu)));
                LogOne_top_text.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize  - 2);
                // AUenable is true when nothing is stored, unlike the other flags, which default
                // to false.
                CheckBox au_auto = new CheckBox(activity)
                {
                    LayoutParameters = LP_paramlay,
                    Checked = MainActivity.Config.GetBoolean("AUenable", true),
                    Text = Enums.StringNames.Auto_regulation_full,
                    Id = 71600,
                };
                au_auto.SetTextColor(Color.ParseColor(GetString(Resource.Color.color_violet_text_menu)));
                au_auto.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize );
                // Saves the new state and passes it to MainActivity.Set_aru at once.
                au_auto.CheckedChange += delegate
                {
                    MainActivity.ConfigEditor.PutBoolean("AUenable", au_auto.Checked);
                    MainActivity.ConfigEditor.Commit();
                    MainActivity.Set_aru(au_auto.Checked);
                };

                // Horizontal row: the value cell takes 0.7 of the weight and its label takes 0.3.
                LinearLayout LogOne_level_layout = new LinearLayout(activity)
                {
                    LayoutParameters = LP_paramlay,
                    Orientation=Orientation.Horizontal,
                };
                // Tappable cell that shows the level and opens the picker dialog.
                TextView au_value = new TextView(activity)
                {
                    LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent, 0.7f),
                };
                au_value.SetTextColor(Color.ParseColor(GetString(Resource.Color.color_violet_text_menu)));
                au_value.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);
                au_value.SetBackgroundResource(Resource.Drawable.row_style_unactive);
                au_value.SetMinimumWidth(40);
                au_value.SetMaxWidth(40);
                au_value.Id = 71601;
                // The stored integer, 18 by default, is multiplied by the factor and rounded to
                // one decimal. For example, 18 × 0.1960784 ≈ 3.529, which shows as 3.5, with the
                // decimal separator of the current culture.
                string tmp = Convert.ToString( Math.Round(MainActivity.Config.GetInt("LogicOne", 18) * 0.1960784, 1));
                au_value.Text = tmp;
                au_value.Gravity = GravityFlags.Center;
                au_value.Clickable = true;
                // Each tap builds a new dialog from the dialogs_number layout. Touching outside it
                // does not close it; only OK or Cancel does.
                au_value.Click += delegate {
                    Dialog myDialog = new Dialog(activity);
                    myDialog.SetContentView(Resource.Layout.dialogs_number);
                    myDialog.SetTitle("Уровень единицы, мА");
                    myDialog.SetCanceledOnTouchOutside(false);
                    // The shared dialog layout also has a checkbox and a single number picker,
                    // which this use hides.
                    myDialog.FindViewById<CheckBox>(Resource.Id.checkBoxAURUenable).Visibility = ViewStates.Invisible;
                    myDialog.FindViewById<Button>(Resource.Id.btnOK).Click += (Sender, e) =>
                    {
                        // The right picker gives the whole part and the left picker gives the
                        // tenths. They are joined with a comma, for example "3,5", which is shown
                        // in the cell straight away.
                        string level_text = myDialog.FindViewById<NumberPicker>(Resource.Id.numericValueRight).Value.ToString() + "," + myDialog.FindViewById<NumberPicker>(Resource.Id.numericValueLeft).Value.ToString();
                        au_value.Text = level_text;
                        // Stays 0 if the conversion below throws, and a zero result is not saved.
                        int logic_one = 0;
                        try
                        {
                            // Reverses the display formula. For example, "3,5" becomes 3.5 under
                            // the invariant culture, 3.5 / 0.1960784 ≈ 17.85 rounds to 17.9, and
                            // Convert.ToInt16 rounds that to 18, so the default value survives
                            // unchanged.
                            logic_one = Convert.ToInt16(Math.Round(Convert.ToDouble(level_text.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture) / 0.1960784, 1));
                        }
                        catch (Exception)
                        {
                        }
                        // Only a nonzero result is committed, so a picked 0,0 changes the cell
                        // text but leaves the stored LogicOne value as it was.
                        if ((logic_one != 0) && (tmp != ""))
                        {
                            MainActivity.ConfigEditor.PutInt("LogicOne", logic_one);
                            MainActivity.ConfigEditor.Commit();
                        }
                        myDialog.Dismiss();
                    };
                    myDialog.FindViewById<Button>(Resource.Id.btnCancel).Click += (Sender, e) =>
                    {
                       myDialog.Dismiss();
                    };
                    // Hides the single picker; the left and right pickers each offer the digits 0
                    // to 9.
                    myDialog.FindViewById<NumberPicker>(Resource.Id.numericValue).Visibility = ViewStates.Gone;
                    myDialog.FindViewById<NumberPicker>(Resource.Id.numericValueLeft).MinValue = 0;
                    myDialog.FindViewById<NumberPicker>(Resource.Id.numericValueLeft).MaxValue = 9;
                    // Starting tenths digit, from the same value as the cell. For example, 3.5 ×
                    // 10 = 35, and 35 % 10 = 5.
                    myDialog.FindViewById<NumberPicker>(Resource.Id.numericValueLeft).Value = ((int)((Math.Round(MainActivity.Config.GetInt("LogicOne", 18) * 0.1960784, 1)) * 10) % 10);
                    // Blocks focus on the picker's inner edit field so values are changed only by
                    // scrolling, not typed in.
                    myDialog.FindViewById<NumberPicker>(Resource.Id.numericValueLeft).DescendantFocusability= DescendantFocusability.BlockDescendants;
                    myDialog.FindViewById<NumberPicker>(Resource.Id.numericValueRight).MinValue = 0;
                    myDialog.FindViewById<NumberPicker>(Resource.Id.numericValueRight).MaxValue = 9;
                    // Starting whole-part digit, the rounded value cast to int. For example, 3.5
                    // becomes 3.
                    myDialog.FindViewById<NumberPicker>(Resource.Id.numericValueRight).Value = (int)Math.Round(MainActivity.Config.GetInt("LogicOne", 18) * 0.1960784, 1);
                    myDialog.FindViewById<NumberPicker>(Resource.Id.numericValueRight).DescendantFocusability = DescendantFocusability.BlockDescendants;
                    myDialog.CancelEvent += delegate {
                    };
                    myDialog.Show();
                };
                // Label next to the level cell, indented by two spaces and ending in the unit
                // "мА".
                TextView LogOne_level_text = new TextView(activity)
                {
                    LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent, 0.3f),
                    Text = "  "+Enums.StringNames.Lvl_i_logic_one + ", мА"
                };
                LogOne_level_text.SetTextColor(Color.ParseColor(GetString(Resource.Color.color_violet_text_menu)));
                LogOne_level_text.SetTextSize(ComplexUnitType.Sp, MainActivity.TextSize);

                LogOne_top_layout.AddView(LogOne_top_text);
                LogOne_level_layout.AddView(au_value);
                LogOne_level_layout.AddView(LogOne_level_text);
                LogOne_layout.AddView(au_auto);
                LogOne_layout.AddView(LogOne_level_layout);

                // Empty row at least 20 pixels high, placed last as bottom spacing for the menu.
                LinearLayout clear_layout = new LinearLayout(activity)
                {
                    LayoutParameters = LP_paramlay,
                    Orientation = Orientation.Horizontal,
                };
                clear_layout.SetMinimumHeight(20);

                // Sections are added in this order: connection, sound, font size, timeout and
                // flags, logic-one level, then the spacer. Each header sits just above its body.
                if (LayOut != null)
                {
                    LayOut.SetGravity(GravityFlags.Center);
                    LayOut.AddView(top_menu);
                    LayOut.AddView(connect_layout);
                    LayOut.AddView(sound_top_text);
                    LayOut.AddView(sound_layout);
                    LayOut.AddView(font_top_layout);
                    LayOut.AddView(font_layout);
                    LayOut.AddView(time_top_layout);
                    LayOut.AddView(time_layout);
                    LayOut.AddView(LogOne_top_layout);
                    LayOut.AddView(LogOne_layout);
                    LayOut.AddView(clear_layout);
                }
            }
        }
    }
}
