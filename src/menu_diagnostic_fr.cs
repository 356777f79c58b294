/*
 * Builds and refreshes a grid of per-address device cards inside the activity's
 * diagnostic_fr_content container, one cell for each address byte added to the adapter.
 * DiagnosticStart creates the grid and adapter and, when service.CheckWork() is true, clears the
 * items and starts service.StartDiagnostic on a background task with its address range and flags
 * read from MainActivity.Config. AddTextBox appends addresses and UpdateTextBox repaints, so both
 * need DiagnosticStart to have run first. GridAdapter.GetView pulls every value for a cell from
 * service on each bind. Taps toggle an expanded view and long taps toggle a second value source,
 * with one shared timestamp acting as a debounce for all handlers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Android.Support.V4.App;
using Android.Content;
using Android.Views;
using Android.OS;
using Android.Content.Res;
using Android.Widget;
using Android.App;
using Android.Util;
using Android.Support.Graphics.Drawable;


using WelleMex;

namespace IXBENEX.Droid
{
    /// <summary>
    /// Almost all state is static, so every instance of this fragment and the nested adapter share
    /// one grid, one adapter, one service and one activity. Each construction overwrites service
    /// and activity for all of them.
    /// </summary>
    public class menu_diagnostic_fr : Android.Support.V4.App.Fragment
    {

        /// <summary>
        /// Kept static so the nested GridAdapter, which has no reference to the fragment, can call
        /// service and activity directly.
        /// </summary>
        static Port service;
        Context context;
        static MainActivity activity;

        /// <summary>
        /// Assigns the shared static service and activity, so the most recently constructed
        /// fragment decides which objects every cell uses.
        /// </summary>
        public menu_diagnostic_fr(Port _service, Context _context, MainActivity _activity)
        {
            service = _service;
            context = _context;
            activity = _activity;
        }
        /// <summary>
        /// Android recreates fragments through a public parameterless constructor, and this one
        /// pulls the same three objects from MainActivity's statics.
        /// </summary>
        public menu_diagnostic_fr()
            : this(MainActivity.service, MainActivity.context, MainActivity.activity)
        { }

        // ****************************************

        static View rootView;
        /// <summary>
        /// Wrapper created in OnCreateView that holds the inflated layout and is what the fragment
        /// returns as its view.
        /// </summary>
        static LinearLayout parentView;
        static LinearLayout LayOut;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the inflated layout is added to parentView below
            // rather than to the container.
            rootView = inflater.Inflate(Resource.Layout.fr_diagnostic_s, container, false);

            // A new wrapper is built on every OnCreateView, using the attached Activity as its
            // context.
            parentView = new LinearLayout(Activity);

            parentView.AddView(rootView);
            return parentView;
        }

        /// <summary>
        /// RetainInstance keeps this fragment object across configuration changes, so
        /// OnConfigurationChanged can resize the existing grid in place.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            RetainInstance = true;
            // grid is static and may survive from an earlier DiagnosticStart, so its cells are
            // rebound here instead of being rebuilt.
            if (grid != null) // Пересоздаем items_layout
                grid.InvalidateViews();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
        }

        /// <summary>
        /// Recomputes the column count after a rotation or size change and only acts once
        /// DiagnosticStart has created the grid.
        /// </summary>
        public override void OnConfigurationChanged(Configuration newConfig) // Для смены экрана 
        {
            base.OnConfigurationChanged(newConfig);

            if (grid != null)
            {
                // Refreshes MainActivity.DisplayWidth before the division below, so the new screen
                // width is used.
                activity.UpdateDisplaySize();

                // element_width is converted from dp to pixels and divided into the screen width
                // with integer division. For example, 120 dp at density 2.0 gives 240 px, and a
                // 1080 px width gives 4 columns. A converted width larger than the display gives
                // 0.
                int i1 = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, element_width, Resources.DisplayMetrics);
                grid.SetNumColumns(MainActivity.DisplayWidth / i1);
            }
        }

        public override void OnDetach()
        {
            base.OnDetach();
            // Runs after the base detach so the helper sees the fragment already detached from its
            // activity.
            ChildFragmentCleanup.OnDetach(this);
        }

        // ****************************************
        static int element_width = MainActivity.DisplayWidth;
        /// <summary>
        /// Grid spacing in dp, converted to pixels in DiagnosticStart. element_width above is
        /// copied from DisplayWidth once, at type initialization, and is then used as a dp value.
        /// </summary>
        static int element_spacing = 3;
        static GridView grid;
        static GridAdapter gridAdapter;
        /// <summary>
        /// Shared by every cell handler. Each click resets it, and a click that comes less than
        /// MainActivity.DELAY_MS after the previous one is ignored. This stops a double tap from
        /// toggling twice or a tap from firing together with a long tap.
        /// </summary>
        static System.DateTime dual_click;

        /// <summary>
        /// Must run with the fragment attached and its layout on screen, because the container is
        /// looked up through the Activity. If the container is absent it returns early and leaves
        /// any earlier grid and adapter in place.
        /// </summary>
        public void DiagnosticStart()
        {
            LayOut = Activity.FindViewById<LinearLayout>(Resource.Id.diagnostic_fr_content); // Загружается разметка

            if (LayOut != null) // Очищаем от предыдущих элементов
            {
                // Removes the views of any earlier run, so repeated calls never stack grids.
                LayOut.RemoveAllViews();
                // The empty loop spins on the calling thread until the container reports no
                // children.
                do { } while (LayOut.ChildCount != 0);
            }
            else
            {
                return;
            }

            // Starting the debounce clock now means taps within DELAY_MS of the start are ignored.
            dual_click = System.DateTime.UtcNow;


            // A new GridView is created on each call and replaces the static reference. Handlers
            // on older cells still reach the current grid through that field.
            grid = new GridView(activity)
            {
                LayoutParameters = new AbsListView.LayoutParams(AbsListView.LayoutParams.FillParent, AbsListView.LayoutParams.FillParent),
            };

            // Создаем grid

            int spacing_dp = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, element_spacing, Resources.DisplayMetrics);
            // Spacing is the dp constant in pixels. For example, 3 dp at density 2.0 gives 6 px
            // both ways.
            grid.SetVerticalSpacing(spacing_dp);
            grid.SetHorizontalSpacing(spacing_dp);

            int width_dp = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, element_width, Resources.DisplayMetrics);
            grid.SetColumnWidth(width_dp);
            // Same column arithmetic as OnConfigurationChanged, so both give the same result for
            // the same width.
            grid.SetNumColumns(MainActivity.DisplayWidth / width_dp);


            // The grid is added before its adapter is set, so it renders empty until items arrive.
            LayOut.AddView(grid); // Заливаем разметку и grid

            
            // The adapter's lists are static, so this new adapter still shows items from a
            // previous run unless the CheckWork branch below clears them.
            gridAdapter = new GridAdapter(activity);
            grid.Adapter = gridAdapter;

            // When CheckWork() is false no diagnostic starts, and the old items stay visible in
            // the new grid.
            if (service.CheckWork())
            {
                // Clearing all three parallel lists together keeps their indexes aligned before
                // new addresses arrive.
                gridAdapter.Clear();
                grid.InvalidateViews();

                // Runs on the thread pool and is not awaited, so DiagnosticStart returns at once.
                // Values from Config are cast to byte without a check. The defaults are 1 and 60,
                // and in C#'s default unchecked context a stored 300 becomes 44.
                Task.Factory.StartNew(() => service.StartDiagnostic(
                    /*startAdr*/        (byte)MainActivity.Config.GetInt("dm_startAdr", 1),
                    /*endAdr*/          (byte)MainActivity.Config.GetInt("dm_endAdr", 60),
                    /*stopWork*/        MainActivity.Config.GetBoolean("dm_stopFirst", false),
                    /*showFW*/          MainActivity.Config.GetBoolean("showFW", false),
                    /*showSW*/          MainActivity.Config.GetBoolean("showSW", false),
                    /*use_line*/        (byte)MainActivity.used_line)
                    );
            }
        }
        /// <summary>
        /// Adapter over address bytes. ITEMS holds the address shown at each position. Visible
        /// marks cells in expanded mode, and Sources marks cells showing the alternate value set.
        /// All three are static and shared by every adapter instance.
        /// </summary>
        public class GridAdapter : BaseAdapter<byte>
        {
            /// <summary>
            /// The three lists must stay the same length and index-aligned. Only AddItem and Clear
            /// change their lengths, and GetView indexes all three with the same position.
            /// </summary>
            public static List<byte> ITEMS = new List<byte>();
            public static List<bool> Visible = new List<bool>();
            public static List<bool> Sources = new List<bool>();

            /// <summary>
            /// Used only to reach its LayoutInflater when a cell has to be inflated.
            /// </summary>
            private Activity context;

            public GridAdapter(Activity context)
            {
                this.context = context;
            }

            public override int Count
            {
                get { return ITEMS.Count; }
            }

            public override byte this[int position]
            {
                get { return ITEMS[position]; }
            }

            /// <summary>
            /// The address byte doubles as the item id, so two entries with the same address report
            /// the same id.
            /// </summary>
            public override long GetItemId(int position)
            {
                return this[position];
            }



            /// <summary>
            /// Rebuilds the whole cell from service data on every call. Static parts are reset and
            /// the dynamic children are recreated, so a recycled view never shows another address's
            /// content. Click handlers are attached only on the first inflation.
            /// </summary>
            public override Android.Views.View GetView(int position, Android.Views.View view, ViewGroup viewGroup)
            {

                byte adr = this[position];

                // Captured before inflation so the handler wiring below runs once per physical
                // view, not once per bind.
                bool isNew = view == null;
                if (view == null)
                {
                    view = context.LayoutInflater.Inflate(Resource.Layout.layout_items, viewGroup, false);
                }

                ImageView imageView = view.FindViewById<ImageView>(Resource.Id.diagnostic_image);
                LinearLayout main_linearLayout = view.FindViewById<LinearLayout>(Resource.Id.linear_main);
                LinearLayout eeprom_linearLayout = view.FindViewById<LinearLayout>(Resource.Id.linear_eeprom);
                RelativeLayout error_linearLayout = view.FindViewById<RelativeLayout>(Resource.Id.linear_error);
                TextView error_textView = view.FindViewById<TextView>(Resource.Id.diagnostic_error);
                LinearLayout empty_linearLayout = view.FindViewById<LinearLayout>(Resource.Id.diagnostic_empty_info);

                LinearLayout linearLayoutBase = view.FindViewById<LinearLayout>(Resource.Id.linearLayoutBase);
                LinearLayout linearLayoutExtra = view.FindViewById<LinearLayout>(Resource.Id.linearLayoutExtra);
                RelativeLayout error_notHandled = view.FindViewById<RelativeLayout>(Resource.Id.error_notHandled);
                LinearLayout warning_linearLayout = view.FindViewById<LinearLayout>(Resource.Id.linear_warning);
                LinearLayout progress_linearLayout = view.FindViewById<LinearLayout>(Resource.Id.linear_progress);
                TextView state_textView = view.FindViewById<TextView>(Resource.Id.diagnostic_state);
                ImageView image_warning = view.FindViewById<ImageView>(Resource.Id.diagnostic_image_warning);


                // ERR is a bit mask tested below. Bit 1 or bit 2 selects the error drawable for
                // the main panel, bit 4 the EEPROM drawable, and bit 16 the no-connection state
                // text. For example, ERR = 5 sets both the main and EEPROM error backgrounds.
                int ERR = service.GetDeviceMainErrors(adr);
                // Rows of warning data. Column 0 is the text, column 1 the background color and
                // column 2 the text color. The first row whose column 0 is null ends the list.
                string[,] warning_string = service.GetDeviceMainErrorsString(adr);
                // Rows of extra details. Column 0 is a label, columns 3 and 4 are appended to it,
                // and columns 1 and 2 are the values for the normal and alternate source. A
                // non-empty column 5 colors the row orange.
                string[,] extraInfo = service.GetDeviceDiagnosticString(adr);
                string str_diagnInfo = service.GetMainInfo(adr);


                // Cleared first because a recycled view may still hold the previous address's
                // error text.
                error_textView.Text = "";

                // Фон
                main_linearLayout.SetBackgroundResource(0);
                // Backgrounds are reset before the ERR tests below assign new ones to the recycled
                // view.
                eeprom_linearLayout.SetBackgroundResource(0);
                error_linearLayout.SetBackgroundResource(0);

                if ((ERR & 1) != 0 || (ERR & 2) != 0)
                    activity.SetBackgndDraw(main_linearLayout, MainActivity.my_drawable.GetISO(true));
                else
                    activity.SetBackgndDraw(main_linearLayout, MainActivity.my_drawable.GetNoErrors());

                if ((ERR & 4) != 0)
                    activity.SetBackgndDraw(eeprom_linearLayout, MainActivity.my_drawable.GetEEPROM(true));
                else
                    activity.SetBackgndDraw(eeprom_linearLayout, MainActivity.my_drawable.GetNoErrors());

                // The value with true decides whether the colored background is shown. The text
                // appears only when the value with false is also non-zero, otherwise the box is
                // colored but empty.
                if (service.GetDeviceExtErrors(adr, true) != 0)
                {
                    
                    error_textView.SetBackgroundResource(activity.GetInfectResourceColor(service.GetDeviceExtErrors(adr, true)));
                    error_textView.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSizeFixed - 6);
                    error_textView.Text = (service.GetDeviceExtErrors(adr, false) == 0) ? "" : service.GetDeviceExtErrorsString(adr, false);
                }
                else
                { 
                    error_textView.SetBackgroundResource(0);
                    error_textView.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSizeFixed - 6);
                    error_textView.Text = "";
                }
                // Тип устройства
                imageView.SetImageDrawable(MainActivity.my_drawable.GetIconDrawable(service.GetDeviceType(adr), service.GetStateDevice(adr)));

                // АДР усройства
                TextView stAdr = (TextView)view.FindViewById(Resource.Id.diagnostic_adr);
                stAdr.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
                stAdr.Text = adr.ToString();

                // Версия устройства
                TextView stVer = (TextView)view.FindViewById(Resource.Id.diagnostic_version);
                stVer.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
                int rev = service.GetDeviceRevision(adr);
                // A zero revision leaves the field blank. Otherwise it is shown in hex, so 26
                // becomes "v1A".
                if (rev != 0)
                    stVer.Text = "v" + string.Format("{0:X}", rev);
                else stVer.Text = "";

                // Основные величины
                TextView stA = (TextView)view.FindViewById(Resource.Id.diagnostic_value1);
                stA.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
                // GetDeviceReqRound is called once per field and indexed at 0, 1 and 2. Dividing
                // by 1.0 turns the element into a double before it is formatted.
                stA.Text = (service.GetDeviceReqRound(adr, true, false)[0] / 1.0).ToString();

                TextView stV = (TextView)view.FindViewById(Resource.Id.diagnostic_value2);
                stV.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
                stV.Text = (service.GetDeviceReqRound(adr, true, false)[1] / 1.0).ToString();

                TextView stW = (TextView)view.FindViewById(Resource.Id.diagnostic_value3);
                stW.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
                stW.Text = (service.GetDeviceReqRound(adr, true, false)[2] / 1.0).ToString();

                // Имя устройства
                TextView stTypeName = view.FindViewById<TextView>(Resource.Id.diagnostic_nameType);
                TextView stVerName = view.FindViewById<TextView>(Resource.Id.diagnostic_nameVer);
                TextView stAdrName = view.FindViewById<TextView>(Resource.Id.diagnostic_nameAdr);

                // Caption sizes are derived from MainActivity.TextSize by fixed offsets, so all
                // cells scale with that one setting.
                stTypeName.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 2);
                stVerName.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 2);
                stAdrName.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 3);

                // Имя устройства переменное
                TextView stType = view.FindViewById<TextView>(Resource.Id.diagnostic_type);
                TextView stAdrValue = view.FindViewById<TextView>(Resource.Id.diagnostic_adrName);
                TextView stVerValue = view.FindViewById<TextView>(Resource.Id.diagnostic_ver);

                stVerValue.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);
                stAdrValue.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize - 4);




                // A null or empty type, serial or firmware string hides both its caption and its
                // value. An empty field then takes no space instead of showing a bare label.
                string type = General.Device.Type_2_String(service.GetDeviceType(adr), false);
                string indAdr = service.GetDeviceSerial(adr);
                string firmware = service.GetDeviceFirmware(adr);


                if (type != null && type != "")
                {
                    stTypeName.Visibility = ViewStates.Visible;
                    stType.Visibility = ViewStates.Visible;

                    stType.Text = type;
                }
                else
                {
                    stTypeName.Visibility = ViewStates.Gone;
                    stType.Visibility = ViewStates.Gone;
                }

                if (indAdr != null && indAdr != "")
                {
                    stAdrName.Visibility = ViewStates.Visible;
                    stAdrValue.Visibility = ViewStates.Visible;

                    stAdrValue.Text = indAdr;
                }
                else
                {
                    stAdrName.Visibility = ViewStates.Gone;
                    stAdrValue.Visibility = ViewStates.Gone;
                }


                if (firmware != null && firmware != "")
                {
                    stVerName.Visibility = ViewStates.Visible;
                    stVerValue.Visibility = ViewStates.Visible;

                    stVerValue.Text = firmware;
                }
                else
                {
                    stVerName.Visibility = ViewStates.Gone;
                    stVerValue.Visibility = ViewStates.Gone;
                }


                // The extra panel appears only while this position is toggled to expanded.
                linearLayoutExtra.Visibility = Visible[position] ? ViewStates.Visible : ViewStates.Gone;

                linearLayoutBase.Clickable = true;
                linearLayoutBase.LongClickable = true;
                // This if has no braces and guards only the handler subscription. Subscribing on
                // every bind would add one more delegate per recycle and fire StartService several
                // times.
                if (isNew)
                linearLayoutBase.LongClick += delegate
                {
                    // While a gesture is shown the press is ignored and dual_click is not updated.
                    if (activity.GestureShown()) { return; }
                    if ((System.DateTime.UtcNow - dual_click).TotalMilliseconds >= MainActivity.DELAY_MS)
                    {
                        // The address is read back from the cell's text at click time, not
                        // captured from adr. A recycled view therefore acts for the address it
                        // currently shows.
                        activity.StartService(System.Convert.ToByte(view.FindViewById<TextView>(Resource.Id.diagnostic_adr).Text));
                    }

                    dual_click = System.DateTime.UtcNow;
                };


                // The background color comes from the device itself, separate from the state text
                // colors below.
                view.SetBackgroundResource(activity.GetDeviceResourceColor(adr));

                
                // Bit 16 overrides the service-supplied state text and colors with a fixed
                // white-on-orange no-connection label.
                if ((ERR & 16) != 0) // Нет подключения
                {
                    state_textView.SetTextColor(Android.Graphics.Color.ParseColor(Enums.Colors.White));
                    state_textView.SetBackgroundColor(Android.Graphics.Color.ParseColor(Enums.Colors.Orange));
                    state_textView.SetText(Resource.String.noConnection);
                    state_textView.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
                }
                else
                { 
                    state_textView.SetTextColor(activity.GetDeviceTextColor(adr));
                    state_textView.SetBackgroundColor(activity.GetDeviceColor(adr, true));
                    state_textView.Text = service.GetStateDeviceString(adr, true);
                    state_textView.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
                }


                // Progress views are created anew on each bind, so the old ones must be removed or
                // they would accumulate in recycled cells.
                progress_linearLayout.RemoveAllViews(); // Очищаем предыдущую разметку, от звезды
                progress_linearLayout.SetGravity(GravityFlags.Center);

                image_warning.SetImageDrawable(MainActivity.my_drawable.GetWarningDrawable());



                // The warning icon shows only in collapsed mode and only when the first warning
                // row has text. In expanded mode the warnings are listed in full instead.
                if (warning_string != null && !Visible[position])
                {
                    if (warning_string[0, 0] != null)
                        image_warning.Visibility = ViewStates.Visible;
                    else
                        image_warning.Visibility = ViewStates.Gone;
                }
                else
                { 
                    image_warning.Visibility = ViewStates.Gone;
                }
                

                // - - - - - - - - - - - - - - - - - - - - - 
                // Прогресс бары

                if (service.IsHaveDialMain(adr))
                {
                    // One set of layout params, full width and wrapped height, is shared by
                    // whichever main progress view is built below.
                    var lpView = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.FillParent, LinearLayout.LayoutParams.WrapContent)
                    {
                        Gravity = GravityFlags.Center,
                    };

                    // Collapsed cells get the compact view with just the first name. Expanded
                    // cells get the full view with range strings, names, point value and the
                    // current source flag.
                    if (!Visible[position])
                    {
                        ProgressViewShort progressView1 = new ProgressViewShort(activity)
                        {
                            LayoutParameters = lpView,
                        };

                        progressView1.SetValues(service.GetMainValueRanges(adr), service.GetMainColors(adr), service.GetMainColumns(adr), service.GetMainNamesString(adr)[0]);
                        progressView1.SetProgressValue(service.GetMainValue(adr), service.GetMainExtValue(adr), false);

                        progress_linearLayout.SetGravity(GravityFlags.Center);
                        progress_linearLayout.AddView(progressView1);
                    }
                    else
                    {
                        ProgressView progressView1 = new ProgressView(activity)
                        {
                            LayoutParameters = lpView,
                        };

                        progressView1.SetValues(service.GetMainValueRanges(adr),
                               service.GetMainColors(adr), service.GetMainColumns(adr),
                               service.GetMainValueRangesString(adr, false),
                               service.GetMainValueRangesString(adr, true),
                               service.GetMainNamesString(adr),
                               service.GetMainValuePoint(adr), Sources[position]);
                                

                        // In alternate-source mode the raw ext value is shown. Otherwise the
                        // formatted ext string appears only when the device reports ext errors,
                        // and stays empty when it does not.
                        string extString = "";

                        if (Sources[position])
                        {
                            extString = service.GetMainExtValue(adr).ToString();
                        }
                        else
                        {
                            if (service.GetDeviceExtErrors(adr, true) != 0)
                            {
                                extString = service.GetMainExtValueString(adr);
                            }
                        }

                        progressView1.SetProgressValue(service.GetMainValue(adr),
                                service.GetMainValueString(adr, false),
                                service.GetMainValueString(adr, true),
                                service.GetMainExtValue(adr),
                                extString, service.GetMainExtValue(adr).ToString(), false);

                        // Top padding grows as TextSize falls below TextSizeFixed + 2. For
                        // example, TextSizeFixed 14 and TextSize 12 give (14 + 2 - 12) * 2 = 8 px.
                        progress_linearLayout.SetPadding(0, (MainActivity.TextSizeFixed + 2 - MainActivity.TextSize) * 2, 0, 0);
                        progress_linearLayout.SetGravity(GravityFlags.Top);
                        progress_linearLayout.AddView(progressView1);
                    }
                }

                // The second dial appears here only in collapsed mode. In expanded mode its full
                // view goes into the warning panel below.
                if (service.IsHaveDialSecond(adr) && !Visible[position])
                {
                    ProgressViewShort progressView2 = new ProgressViewShort(activity)
                    {
                        LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.FillParent, LinearLayout.LayoutParams.WrapContent),
                    };

                    progressView2.SetValues(service.GetSecondValueRanges(adr), service.GetSecondColors(adr), service.GetSecondColumns(adr), service.GetSecondNamesString(adr)[0]);
                    progressView2.SetProgressValue(service.GetSecondValue(adr), service.GetSecondExtValue(adr), false);
                    progress_linearLayout.AddView(progressView2);
                }

                

                // The main info text is shown under the dials whenever the service returns one, in
                // either mode.
                if (str_diagnInfo != null)
                {
                    LinearLayout.LayoutParams lpView = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.FillParent, LinearLayout.LayoutParams.WrapContent);

                    TextView infoView = new TextView(activity)
                    {
                        LayoutParameters = lpView,
                        Gravity = GravityFlags.Center,
                    };

                    infoView.SetPadding(5, 0, 0, 0);

                    infoView.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
                    infoView.Text = str_diagnInfo;

                    progress_linearLayout.AddView(infoView);
                }

                // - - - - - - - - - - - - - - - - - - - - - 

                // Экстра информация

                warning_linearLayout.Visibility = Visible[position] ? ViewStates.Visible : ViewStates.Gone; 

                // Cleared on every bind because all rows in this panel are created dynamically
                // below.
                warning_linearLayout.RemoveAllViews(); // Очищаем предыдущую разметку

                // The full second dial is placed above the warning and extra rows in expanded mode
                // only. Its ext text follows the same rule as the main dial.
                if (service.IsHaveDialSecond(adr))
                {
                    if (Visible[position])
                    {
                        ProgressView progressView2 = new ProgressView(activity)
                        {
                            LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.FillParent, LinearLayout.LayoutParams.WrapContent),
                        };

                        progressView2.SetValues(service.GetSecondValueRanges(adr),
                               service.GetSecondColors(adr), service.GetSecondColumns(adr),
                               service.GetSecondValueRangesString(adr, false),
                               service.GetSecondValueRangesString(adr, true),
                               service.GetSecondNamesString(adr),
                               service.GetSecondValuePoint(adr), Sources[position]);

                        string extString = "";

                        if (Sources[position])
                        {
                            extString = service.GetSecondExtValue(adr).ToString();
                        }
                        else
                        {
                            if (service.GetDeviceExtErrors(adr, true) != 0)
                            {
                                extString = service.GetSecondExtValueString(adr);
                            }
                        }

                        progressView2.SetProgressValue(service.GetSecondValue(adr),
                                service.GetSecondValueString(adr, false),
                                service.GetSecondValueString(adr, true),
                                service.GetSecondExtValue(adr),
                                extString, service.GetSecondExtValue(adr).ToString(), false);

                        warning_linearLayout.AddView(progressView2);
                    }
                }


                // One full-width text row is added per warning, each with the row's own colors and
                // a single line.
                if (warning_string != null)
                {
                    LinearLayout.LayoutParams lp_text = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.FillParent, LinearLayout.LayoutParams.WrapContent);
                    lp_text.SetMargins(0, 0, 0, 0);

                    lp_text.Gravity = GravityFlags.Center;

                    int i = 0;
                    // Runs at least once, so row 0 is always read. Setting i to the array's
                    // Length, its total element count, is what makes the while test fail and end
                    // the loop.
                    do
                    {
                        if (warning_string[i, 0] != null)
                        {
                            TextView text = new TextView(activity)
                            {
                                LayoutParameters = lp_text,
                                Gravity = GravityFlags.Center,
                            };

                            text.SetPadding(5, 0, 0, 0);
                            text.SetMaxLines(1);

                            text.Text = warning_string[i, 0];

                            // Columns 1 and 2 go to Color.ParseColor, which throws on a string it
                            // cannot parse.
                            text.SetBackgroundColor(Android.Graphics.Color.ParseColor(warning_string[i, 1]));
                            text.SetTextColor(Android.Graphics.Color.ParseColor(warning_string[i, 2]));
                            text.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);

                            warning_linearLayout.AddView(text);

                            i++;
                        }
                        else
                        {
                            i = warning_string.Length;
                        }
                    } while (i < warning_string.Length);
                }


                if (extraInfo != null)
                {
                    LinearLayout.LayoutParams lp_text = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.FillParent, LinearLayout.LayoutParams.WrapContent);
                    lp_text.SetMargins(5, 0, 0, 0);

                    // The weights 0.3 and 0.7 share each detail row between the label view and the
                    // value view.
                    LinearLayout.LayoutParams lp_text1 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.FillParent, LinearLayout.LayoutParams.WrapContent, 0.3f);
                    LinearLayout.LayoutParams lp_text2 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.FillParent, LinearLayout.LayoutParams.WrapContent, 0.7f);

                    lp_text2.SetMargins(5, 0, 0, 0);


                    int i = 0;
                    do
                    {
                        // Reset per row. It decides whether this row is added at all.
                        bool hideRaw = false;

                        if (extraInfo[i, 0] != null)
                        {
                            LinearLayout subLayout = new LinearLayout(activity)
                            {
                                Orientation = Orientation.Horizontal,
                                LayoutParameters = lp_text,
                            };

                            TextView textType = new TextView(activity)
                            {
                                LayoutParameters = lp_text1,
                                Ellipsize = Android.Text.TextUtils.TruncateAt.Marquee,
                            };
                            // The label gets column 4 appended in alternate-source mode and column
                            // 3 otherwise.
                            textType.Text = extraInfo[i, 0] + ((Sources[position])?extraInfo[i, 4]:extraInfo[i, 3]);
                            textType.SetMaxLines(1);
                            textType.SetSingleLine(true);
                            textType.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);

                             
                            TextView textValue = new TextView(activity)
                            {
                                LayoutParameters = lp_text2,
                                Ellipsize = Android.Text.TextUtils.TruncateAt.Marquee,
                                Gravity = GravityFlags.Center,
                            };

                            textValue.SetMaxLines(2);
                            textValue.SetSingleLine(true);
                            textValue.SetBackgroundColor(Android.Graphics.Color.ParseColor(Enums.Colors.GrayLight));
                            textValue.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);

                            // The value comes from column 2 in alternate-source mode and column 1
                            // otherwise. The checks below skip the row when that chosen value is
                            // null.
                            textValue.Text = (Sources[position])?(extraInfo[i, 2]):(extraInfo[i, 1]);

                            if (!Sources[position] && (extraInfo[i, 1] == null))
                            {
                                hideRaw = true;
                            }
                            else if (Sources[position] && (extraInfo[i, 2] == null))
                            {
                                hideRaw = true;
                            }

                            // Any column 5 value other than the empty string, including null,
                            // colors both label and value with the orangeAccent resource.
                            if (extraInfo[i, 5] != "")
                            {
                                textType.SetTextColor(Android.Graphics.Color.ParseColor(activity.GetString(Resource.Color.orangeAccent)));
                                textValue.SetTextColor(Android.Graphics.Color.ParseColor(activity.GetString(Resource.Color.orangeAccent)));
                            }

                            if (!hideRaw)
                            {
                                subLayout.AddView(textType);
                                subLayout.AddView(textValue);
                                warning_linearLayout.AddView(subLayout);
                            }

                            // i advances only past filled rows. A null label in column 0 jumps i
                            // to Length and stops the loop, just as for warnings.
                            i++;
                        }
                        else
                        {
                            i = extraInfo.Length;
                        }
                    } while (i < extraInfo.Length);
                }

                // - - - - - - - - - - - - - - - - - - - - - 
                // Кликабельность

                progress_linearLayout.Clickable = true;
                // Both panels are made clickable so the handlers below receive taps even where no
                // child view takes them.
                progress_linearLayout.LongClickable = true;

                warning_linearLayout.Clickable = true;
                warning_linearLayout.LongClickable = true;


                // A tap on either panel toggles expanded mode for this position, unless the
                // service reports the address as a generic device. The position is looked up from
                // the view at click time, so it follows recycling.
                if (isNew)
                progress_linearLayout.Click += delegate
                {
                    if (activity.GestureShown()) { return; }
                    if ((System.DateTime.UtcNow - dual_click).TotalMilliseconds >= MainActivity.DELAY_MS)
                    {
                        if (!service.IsGenericDevice(System.Convert.ToByte(view.FindViewById<TextView>(Resource.Id.diagnostic_adr).Text)))
                        {
                            gridAdapter.RefreshVisible(grid.GetPositionForView(view));
                            // Invalidating makes the grid call GetView again, which rebuilds the
                            // cell in its new mode.
                            grid.InvalidateViews();
                        }
                    }

                    dual_click = System.DateTime.UtcNow;
                };


                if (isNew)
                progress_linearLayout.LongClick += delegate
                {
                    if (activity.GestureShown()) { return; }
                    if ((System.DateTime.UtcNow - dual_click).TotalMilliseconds >= MainActivity.DELAY_MS)
                    {
                        // A long tap toggles the source flag, so expanded views switch between the
                        // two value and label columns. Generic devices are not excluded here.
                        gridAdapter.RefreshSource(grid.GetPositionForView(view));
                        grid.InvalidateViews();
                    }

                    dual_click = System.DateTime.UtcNow;
                };

                if (isNew)
                warning_linearLayout.Click += delegate
                {
                    if (activity.GestureShown()) { return; }
                    if ((System.DateTime.UtcNow - dual_click).TotalMilliseconds >= MainActivity.DELAY_MS)
                    {
                        if (!service.IsGenericDevice(System.Convert.ToByte(view.FindViewById<TextView>(Resource.Id.diagnostic_adr).Text)))
                        {
                            gridAdapter.RefreshVisible(grid.GetPositionForView(view));
                            grid.InvalidateViews();
                        }
                    }

                    dual_click = System.DateTime.UtcNow;
                };


                if (isNew)
                warning_linearLayout.LongClick += delegate
                {
                    if (activity.GestureShown()) { return; }
                    if ((System.DateTime.UtcNow - dual_click).TotalMilliseconds >= MainActivity.DELAY_MS)
                    {
                        gridAdapter.RefreshSource(grid.GetPositionForView(view));
                        grid.InvalidateViews();
                    }

                    dual_click = System.DateTime.UtcNow;
                };

                return view;
            }

            /// <summary>
            /// Appends the address with both flags false, so a new cell starts collapsed on the
            /// normal source. Duplicate addresses are not checked and get separate cells.
            /// </summary>
            public void AddItem(byte _adr)
            {
                byte _item = _adr;
                ITEMS.Add(_item);
                Visible.Add(false);
                Sources.Add(false);
            }
            /// <summary>
            /// Flips the expanded flag at a grid position, with GetView reading it on the next
            /// bind.
            /// </summary>
            public void RefreshVisible(int _position)
            {
               Visible[_position] = !Visible[_position];
            }
            public void RefreshSource(int _position)
            {
                Sources[_position] = !Sources[_position];
            }
            /// <summary>
            /// Empties all three lists together, which keeps them aligned at length zero.
            /// </summary>
            public void Clear()
            {
                ITEMS.Clear();
                Visible.Clear();
                Sources.Clear();
            }
        }

        /// <summary>
        /// Any exception is swallowed. For example, a call before DiagnosticStart has set
        /// gridAdapter fails on the null reference and does nothing.
        /// </summary>
        public void AddTextBox(byte _adr)
        {
            try
            {
                gridAdapter.AddItem(_adr);
                grid.InvalidateViews();

                // Автопрогрутка
                if (MainActivity.Config.GetBoolean("dm_autop", false))
                    grid.SmoothScrollToPosition(gridAdapter.Count - 1); ;
            }
            catch { }
        }

        /// <summary>
        /// The address argument is not used, and the whole grid is rebound, so every visible cell
        /// queries the service again.
        /// </summary>
        public void UpdateTextBox(byte _adr)
        {
            try
            {
                grid.InvalidateViews();
            }
            catch { }
        }

        /// <summary>
        /// Reports true when no grid exists yet or the shared item list is empty. The grid check
        /// comes first, and gridAdapter is only set after grid in DiagnosticStart.
        /// </summary>
        public static bool CheckEmpty()
        {
            if (grid == null)
                return true;

            if (gridAdapter.Count == 0)
                return true;

            return false;
        }
    }
}
