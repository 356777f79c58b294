/*
 * Builds and drives a panel of checkboxes, one per device address in the configured range from
 * pm_startAdr to pm_endAdr (defaults 1 and 60), laid out four to a row. Each checkbox gets the id
 * 60000 plus its address, which is how every other method finds it again. ProgonStart rebuilds the
 * panel, saves each box's checked state to the config, enables or disables each address in the
 * port, and then starts the test on a background task. The port's results come back through
 * ProgonAlarm, ProgonError, ProgonNormal and ProgonNot, which recolour the matching box.
 */
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using V4Fragment = Android.Support.V4.App.Fragment;
using V4FragmentManager = Android.Support.V4.App.FragmentManager;

namespace IXBENEX.Droid
{
    public class menu_progon_fr : V4Fragment
    {
        WelleMex.Port service;
        Context context;
        MainActivity activity;

        /// <summary>
        /// These views are static, so every instance of the fragment shares them, and the static
        /// CheckEmpty can read them without an instance.
        /// </summary>
        static View rootView;
        static LinearLayout parentView;

        static LinearLayout LayOut;
        static LinearLayout LayInternal;


        public menu_progon_fr(WelleMex.Port _service, Context _context, MainActivity _activity)
        {
            service = _service;
            context = _context;
            activity = _activity;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Keeps this fragment instance across configuration changes, so the port, context and
            // activity passed to the constructor stay set.
            RetainInstance = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The inflated layout is wrapped in a new LinearLayout, and that wrapper becomes the
            // fragment's view.
            rootView = inflater.Inflate(Resource.Layout.content_menu_progon, container, false);
            parentView = new LinearLayout(Activity);
            parentView.AddView(rootView);
            return parentView;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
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


        void CreateProgon()
        {
            // The container is looked up in the whole activity, not in rootView; if it is not
            // present, nothing is built.
            LayOut = Activity.FindViewById<LinearLayout>(Resource.Id.L2);
            if (LayOut == null) return;

            LayOut.RemoveAllViews();
            while (LayOut.ChildCount > 0);

            // The same two config keys and defaults are read again in OnStartProgon and
            // ProgonStart, so the panel, the saved states and the test all cover the same range.
            int start = MainActivity.Config.GetInt("pm_startAdr", 1);
            int end = MainActivity.Config.GetInt("pm_endAdr", 60);

            if (LayOut.ChildCount == 0)
            {
                // Each pass builds one row of up to four boxes, and i is advanced inside the body
                // as well as by the loop. With start 1 and end 10 the rows are 1-4, 5-8 and 9-10.
                // In the last row, i is 9 for the first box and 10 for the second, then becomes
                // 11, so the last two boxes are skipped and the loop's own increment ends it.
                for (int i = start; i <= end; i++)
                {
                    LayInternal = new LinearLayout(activity);
                    LinearLayout.LayoutParams LayInternalParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent) { Gravity = GravityFlags.Center };
                    LayInternal.LayoutParameters = LayInternalParams;
                    LayInternal.Orientation = Orientation.Horizontal;

                    CheckBox x = new CheckBox(activity);

                    SetViewButton(ref x, 60000 + i);
                    // A box whose "p" key has never been saved starts checked.
                    x.Checked = MainActivity.Config.GetBoolean("p" + i.ToString(), true);

                    LayInternal.AddView(x);

                    ++i;
                    if (i <= end)
                    {
                        CheckBox y = new CheckBox(activity);

                        SetViewButton(ref y, 60000 + i);
                        y.Checked = MainActivity.Config.GetBoolean("p" + i.ToString(), true);

                        LayInternal.AddView(y);

                        ++i;
                    }
                    if (i <= end)
                    {
                        CheckBox z = new CheckBox(activity);

                        SetViewButton(ref z, 60000 + i);
                        z.Checked = MainActivity.Config.GetBoolean("p" + i.ToString(), true);

                        LayInternal.AddView(z);

                        ++i;
                    }
                    if (i <= end)
                    {
                        CheckBox p = new CheckBox(activity);

                        SetViewButton(ref p, 60000 + i);
                        p.Checked = MainActivity.Config.GetBoolean("p" + i.ToString(), true);

                        LayInternal.AddView(p);
                    }

                    if (LayOut != null) LayOut.AddView(LayInternal);
                }
            }
        }

        /// <summary>
        /// Styles a box and wires it to its address. The weight of 0.25 makes the four boxes share
        /// a row equally. The id passed in is 60000 plus the address, and the address is shown as
        /// the text. A tap asks the port for the device's info and opens the device view only if
        /// CheckWorkQuick reports true.
        /// </summary>
        void SetViewButton(ref CheckBox x, int i)
        {
            LinearLayout.LayoutParams buttonP = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent, 0.25f);
            buttonP.SetMargins(3, 3, 3, 3);
            x.LayoutParameters = buttonP;
            x.SetBackgroundResource(Resource.Drawable.state_list_device);

            x.SetTextColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.Text0)));
            x.SetTextSize(ComplexUnitType.Dip, MainActivity.TextSize);
            x.Text = (i - 60000).ToString();
            x.Id = i;
            x.Gravity = GravityFlags.Center;

            service.SetDeviceIDbtn((byte)(i - 60000), i);

            x.Click += (a, b) =>
            {
                service.TestDeviceInfo((byte)(i - 60000));

                if (service.CheckWorkQuick()) activity.ShowDevice((byte)(i - 60000));
            };
        }

        /// <summary>
        /// CreateProgon must run first, because OnStartProgon looks each box up by id and uses it
        /// without a null check.
        /// </summary>
        public void ProgonStart()
        {
            CreateProgon();
            OnStartProgon();

            // The test runs on a thread-pool task so the UI thread is not blocked, and it starts
            // only if CheckWork returns true.
            if (service.CheckWork()) Task.Factory.StartNew(() => service.StartTest((byte)MainActivity.Config.GetInt("pm_startAdr", 1), (byte)MainActivity.Config.GetInt("pm_endAdr", 60), true, true, (byte)MainActivity.used_line));
        }

        public void ProgonRestart()
        {
            activity.SetExtMenuProgon();
            activity.SoundOff();

            service.TestResetStatus(true);
        }

        void OnStartProgon()
        {
            for (int i = MainActivity.Config.GetInt("pm_startAdr", 1); i <= MainActivity.Config.GetInt("pm_endAdr", 60); i++)
            {
                int start = MainActivity.Config.GetInt("pm_startAdr", 1);
                int end = MainActivity.Config.GetInt("pm_endAdr", 60);

                CheckBox button = Activity.FindViewById<CheckBox>(60000 + i);
                button.SetBackgroundResource(Resource.Drawable.state_list_device);

                if (i < start || i > end) button.Checked = false;

                // Commit writes each box's state synchronously on every pass, so the saved states
                // match the panel before the test starts.
                MainActivity.ConfigEditor.PutBoolean("p" + i.ToString(), button.Checked);
                MainActivity.ConfigEditor.Commit();

                // Checked addresses are enabled in the port for both testing and alarms. Unchecked
                // ones are disabled and made unclickable for the rest of the run.
                if (button.Checked)
                {
                    button.Clickable = true;
                    service.TestDeviceEnable((byte)i, true);
                    service.TestDeviceAlarmEnable((byte)i, true);
                    // While the test runs, a tap can't clear a checked box, because this handler
                    // sets it back to checked.
                    button.Click += (a, b) =>
                    {
                        button.Checked = true;
                    };
                }
                else
                {
                    button.Clickable = false;
                    service.TestDeviceEnable((byte)i, false);
                    service.TestDeviceAlarmEnable((byte)i, false);
                }
            }
        }

        /// <summary>
        /// The four status methods differ only in the background they set: yellow, red, light
        /// green, or back to the default state list. An address with no box is ignored.
        /// </summary>
        public void ProgonAlarm(byte _adr)
        {
            CheckBox button = Activity.FindViewById<CheckBox>(60000 + _adr);
            if (button != null) button.SetBackgroundResource(Resource.Drawable.Yellow);
        }

        public void ProgonError(byte _adr)
        {
            CheckBox button = Activity.FindViewById<CheckBox>(60000 + _adr);
            if (button != null) button.SetBackgroundResource(Resource.Drawable.Red);
        }

        public void ProgonNormal(byte _adr)
        {
            CheckBox button = Activity.FindViewById<CheckBox>(60000 + _adr);
            if (button != null) button.SetBackgroundResource(Resource.Drawable.LightGreen);
        }

        public void ProgonNot(byte _adr)
        {
            CheckBox button = Activity.FindViewById<CheckBox>(60000 + _adr);
            if (button != null) button.SetBackgroundResource(Resource.Drawable.state_list_device);
        }



        /// <summary>
        /// Reports true when no row has been built, or when the last row built has no boxes; only
        /// that last row is checked.
        /// </summary>
        public static bool CheckEmpty()
        {
            if (LayInternal == null) return true;

            if (LayInternal.ChildCount == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

    }
}
