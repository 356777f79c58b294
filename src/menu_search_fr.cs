/*
 * Shows the devices found by an address search as a grid of cells. SearchStart rebuilds a GridView
 * inside the L7 container, clears the shared address list, and runs the port's SearchDevices on a
 * background task with the sm_ config settings. As devices are reported, AddTextBox appends their
 * addresses and redraws the grid. GridAdapter draws each cell by asking the port for that
 * address's errors, type, state, revision and three values. Tapping a cell opens that device, but
 * a tap that comes within DELAY_MS of the previous one is ignored.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using V4Fragment = Android.Support.V4.App.Fragment;
using V4FragmentManager = Android.Support.V4.App.FragmentManager;
using WelleMex;
using Android.Views;

namespace IXBENEX.Droid
{
    public class menu_search_fr : V4Fragment
    {
        /// <summary>
        /// These fields are static because the nested GridAdapter reads them in GetView. Each new
        /// instance replaces them.
        /// </summary>
        static WelleMex.Port service;
        Context context;
        static MainActivity activity;

        static View rootView;
        static LinearLayout parentView;

        static LinearLayout LayOut;
        static GridView grid;
        static GridAdapter gridAdapter;

        /// <summary>
        /// The time of the last tap on the grid, used to ignore quick repeated taps.
        /// </summary>
        static DateTime dual_click;

        /// <summary>
        /// The cell width and the spacing are given in dp and are converted to pixels wherever they
        /// are used.
        /// </summary>
        static int element_width = 80;
        static int element_spacing = 3;

        public menu_search_fr(WelleMex.Port _service, Context _context, MainActivity _activity)
        {
            service = _service;
            context = _context;
            activity = _activity;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            RetainInstance = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // This reuses the same layout resource as the progon fragment, wrapped in a new
            // LinearLayout.
            rootView = inflater.Inflate(Resource.Layout.content_menu_progon, container, false);
            parentView = new LinearLayout(Activity);
            parentView.AddView(rootView);
            return parentView;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
        }

        /// <summary>
        /// When the screen changes, the column count is worked out again from the display width.
        /// For example, at density 3 a cell of 80 dp is 240 px, so a width of 1080 px gives 1080 /
        /// 240 = 4 columns after integer division.
        /// </summary>
        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            if (grid != null)
            {
                activity.UpdateDisplaySize();
                int width = (int)Android.Util.TypedValue.ApplyDimension(ComplexUnitType.Dip, element_width, Resources.DisplayMetrics);
                grid.SetNumColumns(MainActivity.DisplayWidth / width);
            }
        }

        public override void OnDetach()
        {
            base.OnDetach();
            ChildFragmentCleanup.OnDetach(this);
        }

        public void SearchStart()
        {
            LayOut = Activity.FindViewById<LinearLayout>(Resource.Id.L7);
            if (LayOut != null)
            {
                LayOut.RemoveAllViews();
                while (LayOut.ChildCount > 0);
            }
            else return;

            // Starting the timer now means a tap made within DELAY_MS of the search starting is
            // ignored.
            dual_click = DateTime.UtcNow;

            grid = new GridView(activity) { LayoutParameters = new AbsListView.LayoutParams(AbsListView.LayoutParams.MatchParent, AbsListView.LayoutParams.MatchParent) };
            int spacing = (int)Android.Util.TypedValue.ApplyDimension(ComplexUnitType.Dip, element_spacing, Resources.DisplayMetrics);
            grid.SetVerticalSpacing(spacing);
            grid.SetHorizontalSpacing(spacing);
            int width = (int)Android.Util.TypedValue.ApplyDimension(ComplexUnitType.Dip, element_width, Resources.DisplayMetrics);
            grid.SetColumnWidth(width);
            // Integer division, so only whole columns fit and any leftover width stays empty.
            grid.SetNumColumns(MainActivity.DisplayWidth / width);

            LayOut.AddView(grid);

            gridAdapter = new GridAdapter(activity);
            grid.Adapter = gridAdapter;
            grid.ItemClick += delegate (object sender, AdapterView.ItemClickEventArgs args)
            {
                // While a gesture is shown, the tap is dropped without resetting the timer.
                if (activity.GestureShown()) return;
                double dif = (DateTime.UtcNow - dual_click).TotalMilliseconds;
                if (dif >= MainActivity.DELAY_MS)
                {
                    activity.StartService((byte)(sbyte)gridAdapter.GetItem(args.Position));
                }
                // The timer is reset after every tap that gets this far, accepted or not, so a run
                // of quick taps keeps being ignored until there is a gap of DELAY_MS.
                dual_click = DateTime.UtcNow;
            };

            // The list is cleared before the search starts, so results from an earlier search
            // don't mix in. If CheckWork is false, the new grid still shows the old addresses.
            if (service.CheckWork())
            {
                gridAdapter.Clear();
                grid.InvalidateViews();
                Task.Factory.StartNew(() => service.SearchDevices((byte)MainActivity.Config.GetInt("sm_startAdr", 1), (byte)MainActivity.Config.GetInt("sm_endAdr", 60), MainActivity.Config.GetBoolean("sm_stopFirst", false), MainActivity.Config.GetBoolean("sm_showAll", false), MainActivity.Config.GetBoolean("sm_resetLine", false), (byte)MainActivity.used_line));
            }
        }

        /// <summary>
        /// Called once for each address the search reports. If SearchStart has not yet created the
        /// grid and adapter, the exception is swallowed and the address is lost.
        /// </summary>
        public void AddTextBox(byte _adr)
        {
            try
            {
                gridAdapter.AddItem(_adr);
                grid.InvalidateViews();
            }
            catch { }
        }

        /// <summary>
        /// The address is not used; redrawing the visible cells makes each one ask the port again
        /// for its current data.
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
        /// True before any search has built the grid, or when the search has added no addresses
        /// yet.
        /// </summary>
        public static bool CheckEmpty()
        {
            if (grid == null) return true;

            if (gridAdapter.Count == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        public class GridAdapter : BaseAdapter<byte>
        {
            /// <summary>
            /// The list is static, so every adapter shares it, and it persists across SearchStart
            /// calls until Clear is called.
            /// </summary>
            public static List<byte> ITEMS = new List<byte>();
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
                get
                {
                    return ITEMS[position];
                }
            }

            public override long GetItemId(int position)
            {
                // The item id is the device address itself.
                return this[position];
            }

            public override View GetView(int position, View view, ViewGroup viewGroup)
            {
                // A recycled cell is reused instead of inflating a new one.
                if (view == null)
                {
                    view = context.LayoutInflater.Inflate(Resource.Layout.product_cell, viewGroup, false);
                }

                byte item = this[position];

                ImageView image0 = view.FindViewById<ImageView>(Resource.Id.icon0);
                LinearLayout ll0 = view.FindViewById<LinearLayout>(Resource.Id.data0);
                LinearLayout ll1 = view.FindViewById<LinearLayout>(Resource.Id.data1);
                RelativeLayout relativ = view.FindViewById<RelativeLayout>(Resource.Id.relative0);
                TextView text_ext = view.FindViewById<TextView>(Resource.Id.text_ext);

                // The text and backgrounds are reset because a recycled cell may still show the
                // previous address's values.
                text_ext.Text = "";
                ll0.SetBackgroundResource(0);
                ll1.SetBackgroundResource(0);
                relativ.SetBackgroundResource(0);

                // Bit 0 or bit 1 selects the ISO drawable for the first block, and bit 2 selects
                // the EEPROM drawable for the second. For example, a value of 5 sets both.
                int dev_errors = service.GetDeviceMainErrors(item);
                if ((dev_errors & 1) != 0 || (dev_errors & 2) != 0) activity.SetBackgndDraw(ll0, MainActivity.my_drawable.GetISO(true));
                else activity.SetBackgndDraw(ll0, MainActivity.my_drawable.GetNoErrors());
                if ((dev_errors & 4) != 0) activity.SetBackgndDraw(ll1, MainActivity.my_drawable.GetEEPROM(true));
                else activity.SetBackgndDraw(ll1, MainActivity.my_drawable.GetNoErrors());

                // The variant called with true decides the background colour, while the text
                // appears only when the variant called with false is non-zero.
                if (service.GetDeviceExtErrors(item, true) != 0)
                {
                    text_ext.SetBackgroundResource(activity.GetInfectResourceColor(service.GetDeviceExtErrors(item, true)));
                    text_ext.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSizeFixed - 6);
                    text_ext.Text = service.GetDeviceExtErrors(item, false) == 0 ? "" : service.GetDeviceExtErrorsString(item, false);
                }
                else
                {
                    text_ext.SetBackgroundResource(0);
                    text_ext.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSizeFixed - 6);
                    text_ext.Text = "";
                }

                image0.SetImageDrawable(MainActivity.my_drawable.GetIconDrawable(service.GetDeviceType(item), service.GetStateDevice(item)));

                TextView adress = (TextView)view.FindViewById(Resource.Id.text_adr);
                adress.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
                adress.Text = item.ToString();

                TextView rev = (TextView)view.FindViewById(Resource.Id.text_versionGARLATOR);
                rev.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
                int revision = service.GetDeviceRevision(item);
                // The revision is shown in hex, so 26 is shown as "v1A", and 0 leaves the text
                // empty.
                if (revision != 0) rev.Text = "v" + string.Format("{0:X}", revision);
                else rev.Text = "";

                TextView line1 = (TextView)view.FindViewById(Resource.Id.text_v1);
                line1.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
                // Each of the three lines shows one element of the array returned by
                // GetDeviceReqRound. Dividing by 1 leaves the value unchanged and only converts it
                // to double for display.
                line1.Text = ((double)(service.GetDeviceReqRound(item, true, false)[0]) / 1).ToString();

                TextView line2 = (TextView)view.FindViewById(Resource.Id.text_v2);
                line2.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
                line2.Text = ((double)(service.GetDeviceReqRound(item, true, false)[1]) / 1).ToString();

                TextView line3 = (TextView)view.FindViewById(Resource.Id.text_v3);
                line3.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
                line3.Text = ((double)(service.GetDeviceReqRound(item, true, false)[2]) / 1).ToString();

                // The colour of the whole cell comes from the activity's mapping for this address.
                view.SetBackgroundResource(activity.GetDeviceResourceColor(item));

                return view;
            }

            /// <summary>
            /// There is no duplicate check, so an address reported twice appears in two cells.
            /// </summary>
            public void AddItem(byte _adr)
            {
                byte item = (byte)(_adr);
                ITEMS.Add(item);
            }

            public void Clear()
            {
                ITEMS.Clear();
            }

            private void ItemClicked(object sender, AdapterView.ItemClickEventArgs args)
            {
                byte adr = 0;

                activity.StartService(adr);
            }
        }
    }
}
