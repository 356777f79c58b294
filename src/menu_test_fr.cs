/*
 * Builds and drives a grid of numbered checkboxes, one per device address 0 to 60 plus address
 * 127, for picking devices for a test run on the Port service and showing each device's test
 * state. CreateTest lays out the grid once the activity exists and gives each box the view ID
 * 50000 plus its address, so every later method finds a box by adding 50000 to an address.
 * StartTest applies the checked boxes to the service and starts the test on a background task.
 * FinishTest clears the shared flag that keeps chosen boxes checked, and the Test* methods recolor
 * one box by address.
 */
using System;



using Android.OS;
using Android.App;
using Android.Widget;
using Android.Views;
using Android.Support.V4.App;
using Android.Content;
using Android.Graphics;
using WelleMex;
using System.Threading.Tasks;

namespace IXBENEX.Droid
{
    public class menu_test_fr : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Every address passed to the service is a checkbox ID minus 50000.
        /// </summary>
        Port service;
        Context context;
        /// <summary>
        /// Used as the Context for new views and to show a device, while lookups by ID go through
        /// the fragment's Activity property.
        /// </summary>
        MainActivity activity;
        /// <summary>
        /// These fields are static, so all instances of the fragment share them, including
        /// test_enabled.
        /// </summary>
        private static View rootView;
        private static LinearLayout parentView;
        private static LinearLayout LayOut;
        private static bool test_enabled;
        /// <summary>
        /// Holds only the most recently attached handler from OnStartTest, since each checked box
        /// overwrites it.
        /// </summary>
        EventHandler my_handle;

        public menu_test_fr(Port _service, Context _context, MainActivity _activity)
        {
            this.service = _service;
            this.context = _context;
            this.activity = _activity;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // RetainInstance - сохраняет состояние фрагмента.
            RetainInstance = true;
        }

        /// <summary>
        /// Wraps the inflated menu_test layout in a new LinearLayout and returns the wrapper as the
        /// fragment's view.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            rootView = inflater.Inflate(Resource.Layout.menu_test, container, false);

            parentView = new LinearLayout(Activity);

            parentView.AddView(rootView);

            return parentView;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
        }

        /// <summary>
        /// CreateTest searches the activity's views for mLayOut, so the fragment's layout has to be
        /// in place before it runs.
        /// </summary>
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            // осуществляем манипуляции с views
            CreateTest();
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        public override void OnDetach()
        {
            base.OnDetach();
            ChildFragmentCleanup.OnDetach(this);
        }

        private void CreateTest()
        {
            // Without mLayOut no grid is built, and later lookups by ID find nothing.
            LayOut = Activity.FindViewById<LinearLayout>(Resource.Id.mLayOut);
            if (LayOut == null)
            {
                return;
            }

            LayOut.RemoveAllViews();

            do
            {

            } while (LayOut.ChildCount != 0);

            if (LayOut.ChildCount == 0)
            {
                // Sixteen rows: rows 0 to 14 hold four boxes for addresses 0 to 59, and row 15
                // holds address 60 (15 * 4) and ID 50127, address 127. For example, row 2 gets IDs
                // 50008 to 50011, labelled 8 to 11.
                for (int i = 0; i <= 15; i++)
                {
                    LinearLayout tmp = new LinearLayout(activity);
                    LinearLayout.LayoutParams _p = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent,
                                                                 ViewGroup.LayoutParams.WrapContent)
                    {
                        Gravity = GravityFlags.Center
                    };

                    tmp.LayoutParameters = _p;
                    tmp.Orientation = Android.Widget.Orientation.Horizontal;

                    CheckBox device1 = new CheckBox(activity);
                    CheckBox device2 = new CheckBox(activity);
                    CheckBox device3 = new CheckBox(activity);
                    CheckBox device4 = new CheckBox(activity);

                    if (i != 15)
                    {
                        SetViewButton(ref device1, 50000 + i * 4);
                        SetViewButton(ref device2, 50000 + i * 4 + 1);
                        SetViewButton(ref device3, 50000 + i * 4 + 2);
                        SetViewButton(ref device4, 50000 + i * 4 + 3);

                        tmp.AddView(device1);
                        tmp.AddView(device2);
                        tmp.AddView(device3);
                        tmp.AddView(device4);
                    }
                    else
                    {
                        SetViewButton(ref device1, 50000 + i * 4);
                        SetViewButton(ref device2, 50127);

                        tmp.AddView(device1);
                        tmp.AddView(device2);
                    }

                    if (LayOut != null)
                        LayOut.AddView(tmp);
                }
            }
        }

        /// <summary>
        /// Gives one box the untested look, labels it with its address, sets its ID and registers
        /// address and ID with the service. Weight 0.25 lets up to four boxes share a row.
        /// </summary>
        private void SetViewButton(ref CheckBox x, int i)
        {
            //или TextView или Button            
            LinearLayout.LayoutParams _p = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent,
                                                           ViewGroup.LayoutParams.MatchParent, 0.25f);

            _p.SetMargins(3, 3, 3, 3);
            x.LayoutParameters = _p;            
            x.SetBackgroundResource(Resource.Drawable.checkbox_test_norm);
            x.SetTextColor(Color.ParseColor(GetString(Resource.Color.test_disabled_text)));
            x.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSize);
            x.Text = (i - 50000).ToString();
            x.Id = i;
            x.Gravity = GravityFlags.Center;
            service.SetDeviceIDbtn((byte)(i - 50000), i);

            // The lambda captures i, so each box reports its own address, e.g. 50127 becomes byte
            // 127. A click asks the service for that device's info and, if CheckWorkQuick
            // succeeds, shows the device.
            x.Click += (sender, e) =>
            {                
                service.TestDeviceInfo((byte)(i - 50000));
                
                if (service.CheckWorkQuick())
                {
                    activity.ShowDevice((byte)(i - 50000));

                }

            };
        }


        /// <summary>
        /// The checked boxes are applied to the service before CheckWork is asked. Only if it
        /// succeeds is test_enabled set and StartTest run off the UI thread. If it fails, the
        /// device enables stay set but no test starts.
        /// </summary>
        public void StartTest()
        {
            OnStartTest();
            if (service.CheckWork())
            {
                test_enabled = true;
                Task.Factory.StartNew(() =>
                {
                    service.StartTest(0, 0x7F, true, false, (byte)MainActivity.used_line);
                });
            }
        }

        public void FinishTest()
        {
            test_enabled = false;
        }

        /// <summary>
        /// For addresses 0 to 60 and then 127, a checked box stays clickable with its device and
        /// alarm enabled. An unchecked box becomes unclickable and its device is disabled. Checked
        /// boxes 0 to 60 get the CheckEnable handler, while box 127 gets one that requests device
        /// info.
        /// </summary>
        private void OnStartTest()
        {
            for(byte i = 0; i <= 60; i++)
            {
                CheckBox tmp = Activity.FindViewById<CheckBox>(50000 + i);

                if (tmp.Checked)
                {
                    tmp.Clickable = true;
                    service.TestDeviceEnable(i, true);
                    service.TestDeviceAlarmEnable(i, true);
                    // Each lambda captures its own tmp, so it re-checks the box that was clicked.
                    my_handle = (s,e) => CheckEnable(tmp);
                    tmp.Click += my_handle;
                }
                else
                {
                    tmp.Clickable = false;
                    service.TestDeviceEnable(i, false);
                    service.TestDeviceAlarmEnable(i, false);
                }
            }

            if ((Activity.FindViewById<CheckBox>(50127)).Checked)
            {
                Activity.FindViewById<CheckBox>(50127).Clickable = true;
                service.TestDeviceEnable(127, true);
                service.TestDeviceAlarmEnable(127, true);
                
                Activity.FindViewById<CheckBox>(50127).Click += (sender, e) =>
                {                    
                    service.TestDeviceInfo(127);
                    
                };
            }
            else
            {
                Activity.FindViewById<CheckBox>(50127).Clickable = false;
                service.TestDeviceEnable(127, false);
                service.TestDeviceAlarmEnable(127, false);
            }
        }

        /// <summary>
        /// A CheckBox has already toggled when its Click handlers run, so while test_enabled is
        /// true this turns a cleared box back on and the selection cannot change mid-test.
        /// </summary>
        public void CheckEnable(CheckBox x)
        {
            if (test_enabled)
            {
                x.Checked = true;
            }
        }

        /// <summary>
        /// Resets addresses 0 to 60 to the untested look and makes them clickable; box 127 is left
        /// unchanged.
        /// </summary>
        public void TestResetEnable()
        {
            for(byte i = 0; i <= 60; i++)
            {
                CheckBox tmp = Activity.FindViewById<CheckBox>(50000 + i);
                TestNot(i);
                tmp.Clickable = true;
            }
        }

        /// <summary>
        /// Any exception, such as no box for the address, is swallowed, so unknown addresses are
        /// ignored.
        /// </summary>
        public void TestDevEnable(byte _adr, bool _enable)
        {
            try
            {
                CheckBox tmp = Activity.FindViewById<CheckBox>(50000 + _adr);
                tmp.Checked = _enable;
            }
            catch { }
        }

        /// <summary>
        /// Shows the alarm background. Like the methods below, it maps the address to an ID by
        /// adding 50000 and ignores any failure.
        /// </summary>
        public void TestAlarm(byte _adr)
        {
            try
            {
                CheckBox tmp = Activity.FindViewById<CheckBox>(50000 + _adr);
                tmp.SetBackgroundResource(Resource.Drawable.checkbox_test_al);
                tmp.SetTextColor(Color.ParseColor(GetString(Resource.Color.device_info_addr_text)));
            }
            catch { }
        }

        /// <summary>
        /// Shows the error background for the box at _adr.
        /// </summary>
        public void TestError(byte _adr)
        {
            try
            {
                CheckBox tmp = Activity.FindViewById<CheckBox>(50000 + _adr);
                tmp.SetBackgroundResource(Resource.Drawable.checkbox_test_error);
                tmp.SetTextColor(Color.ParseColor(GetString(Resource.Color.device_info_addr_text)));
            }
            catch { }
        }

        /// <summary>
        /// Shows the ok background for the box at _adr.
        /// </summary>
        public void TestNormal(byte _adr)
        {
            try
            {
                CheckBox tmp = Activity.FindViewById<CheckBox>(50000 + _adr);
                tmp.SetBackgroundResource(Resource.Drawable.checkbox_test_ok);
                tmp.SetTextColor(Color.ParseColor(GetString(Resource.Color.device_info_addr_text)));
            }
            catch { }
        }

        /// <summary>
        /// Restores the background and text color that SetViewButton first gives a box.
        /// </summary>
        public void TestNot(byte _adr)
        {
            try
            {
                CheckBox tmp = Activity.FindViewById<CheckBox>(50000 + _adr);
                tmp.SetBackgroundResource(Resource.Drawable.checkbox_test_norm);
                tmp.SetTextColor(Color.ParseColor(GetString(Resource.Color.test_disabled_text)));
            }
            catch { }
        }
    }

}
