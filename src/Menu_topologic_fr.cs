/*
 * Shows a device topology tree inside a host layout and keeps it in step with a Port service that
 * builds the topology on a background task. TopologicStart does the setup: it clears the host
 * layout, builds an info bar and a 12-row tree, keeps the screen on and starts the map build.
 * UpdateTree then redraws the tree from the service's current topology, line and name arrays, and
 * rebuilds the view when the size exceeds 12. finish releases the screen flag. The views, the
 * activity and the label mode live in static fields, so every instance of the fragment and the
 * static CheckEmpty share them.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Support.V4.Content;
using System;
using WelleMex;
using static IXBENEX.Droid.GetInfo_steps;
using static IXBENEX.Droid.ChildFragment;
using Android.Views.Animations;

namespace IXBENEX.Droid
{
    public class Menu_topologic_fr : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// These fields are static, so they outlive a single fragment instance and are visible to
        /// the static CheckEmpty. Each constructor call overwrites the shared activity.
        /// </summary>
        static MainActivity activity;
        static View rootView;
        static LinearLayout parentView;
        static LinearLayout LayOut;
        static DateTime dual_click;
        static LinearLayout cont;
        static TopologyTreeViews tree;

        static RelativeLayout LayRelative;
        static ScrollView LayScroll;
        static LinearLayout LayInfo;
        static LinearLayout LayProgress;
        static TextView Info;
        static Button Info_btn;

        /// <summary>
        /// Chooses what the tree labels show. It is reset to false at each TopologicStart and
        /// flipped by the info button, and it is passed to every SetProgressValue call so that
        /// redraws keep the user's choice.
        /// </summary>
        static bool names;

        Port service;
        Context context;
        public Menu_topologic_fr(Port _service, Context _context, MainActivity _activity)
        {
            service = _service;
            context = _context;
            activity = _activity;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Keeps this fragment object across configuration changes, so the service and context
            // set in the constructor survive when the activity is recreated.
            RetainInstance = true;

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            rootView = inflater.Inflate(IXBENEX.Droid.Resource.Layout.topologic_view, container, false);
            // The static parentView is reused while it belongs to the current activity. Removing
            // its children first detaches the previous rootView, because a view can have only one
            // parent.
            if (parentView == null || parentView.Context != Activity)
                parentView = new LinearLayout(Activity);
            else
                parentView.RemoveAllViews();
            parentView.AddView(rootView);

            return parentView;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
        }

        public override void OnDetach()
        {
            base.OnDetach();
            ChildFragmentCleanup.OnDetach(this);
        }

        public void TopologicStart()
        {
            // The host container is looked up in the activity's view tree, not in rootView. If it
            // is missing, the method returns at once, so no screen flag is set and no map build
            // starts.
            LayOut = (LinearLayout)Activity.FindViewById(IXBENEX.Droid.Resource.Id.topology_child);

            if (LayOut != null)
            {
                LayOut.RemoveAllViews();
                int cnt;
                // Re-reads ChildCount until the container reports no children, before any new
                // views are added.
                do
                {
                    cnt = LayOut.ChildCount;
                } while (cnt != 0);
            }
            else return;

            dual_click = DateTime.UtcNow;

            // Resets the label mode before CreateInfoStructure, so the button's first label and
            // the first redraws agree with it.
            names = false;
            CreateInfoStructure();

            // Keeps the screen on while the map is built. finish clears the flag, so each start
            // should be paired with a call to finish.
            activity.Window.AddFlags(WindowManagerFlags.KeepScreenOn);

            // The map build starts only when the service's CheckWork returns true. It runs on a
            // pool thread so the UI thread is not blocked.
            if (service.CheckWork())
                Task.Factory.StartNew(() =>
                {
                    service.StartCreateTopologyMap(0x01, 60);
                });

        }

        /// <summary>
        /// Sizes above 12 replace the whole screen with a new tree of that size inside a fresh
        /// scroll container. Sizes up to 12 keep the 12-row tree from CreateInfoStructure and only
        /// redraw it. For example, _size 20 rebuilds with a 20-row tree, while _size 8 redraws the
        /// existing one.
        /// </summary>
        public void UpdateTree(byte _size)
        {
            if (_size > 12)
            {
                LayOut = (LinearLayout)Activity.FindViewById(IXBENEX.Droid.Resource.Id.topology_child);

                if (LayOut != null)
                {
                    // Clearing the container here also removes the info bar, so after a rebuild
                    // only the tree is on screen and the label button is no longer shown.
                    LayOut.RemoveAllViews();
                    int cnt;
                    do
                    {
                        cnt = LayOut.ChildCount;
                    } while (cnt != 0);
                }
                else return;
                dual_click = DateTime.UtcNow;

                ScrollView scroll = new ScrollView(activity);
                FrameLayout.LayoutParams paramsScroll = new FrameLayout.LayoutParams(
                        FrameLayout.LayoutParams.WrapContent,
                        FrameLayout.LayoutParams.MatchParent);
                scroll.LayoutParameters = paramsScroll;

                cont = new LinearLayout(activity);
                LinearLayout.LayoutParams paramsCont = new LinearLayout.LayoutParams(
                        LinearLayout.LayoutParams.WrapContent,
                        LinearLayout.LayoutParams.MatchParent);
                cont.LayoutParameters = paramsCont;

                LinearLayout.LayoutParams viewParams = new LinearLayout.LayoutParams(
                            LinearLayout.LayoutParams.MatchParent,
                            LinearLayout.LayoutParams.MatchParent);

                // Replaces the shared tree, so later redraws, including the one in the button's
                // click handler, draw into this larger view.
                tree = new TopologyTreeViews(activity, _size) { LayoutParameters = viewParams };
                // The tree starts empty; once it is attached it receives the service's arrays with
                // the current label mode.
                tree.SetProgressValue(null, null, null, false);

                cont.AddView(tree);
                scroll.AddView(cont);
                LayOut.AddView(scroll);
                tree.SetProgressValue(service.GetCurrentTopology(), service.GetCurrentTopologyLines(), service.GetCurrentTopologyNames(), names);
            }
            else
            {

                // Logs the first 12 rows by 9 columns of the topology as tab-separated text. The
                // array needs at least that many rows and columns, or the indexing throws.
                int[,] top = service.GetCurrentTopology();
                int[,] lin = service.GetCurrentTopologyLines();
                string[,] nam = service.GetCurrentTopologyNames();
                for (int i = 0; i < 12; i++)
                {
                    string pp = "";
                    for (int j = 0; j < 9; j++)
                        pp += (top[i, j]).ToString() + "\t";
                    Android.Util.Log.Debug("MY_MESSAGE", pp);
                }
                // Relies on tree already existing, which CreateInfoStructure or an earlier rebuild
                // provides.
                tree.SetProgressValue(service.GetCurrentTopology(), service.GetCurrentTopologyLines(), service.GetCurrentTopologyNames(), names);
            }
        }

        public static bool CheckEmpty()
        {
            // Returns true when the container has not been found yet, for example before
            // TopologicStart has run, or when it holds no views.
            if (LayOut == null) return true;
            if (LayOut.ChildCount == 0) return true;
            return false;
        }

        public void CreateInfoStructure()
        {
            // Each call creates a fresh set of views and overwrites the static references to the
            // previous ones.
            LayRelative = new RelativeLayout(activity);
            LayScroll = new ScrollView(activity);
            LayInfo = new LinearLayout(activity);
            LayProgress = new LinearLayout(activity);
            Info = new TextView(activity);
            Info_btn = new Button(activity);

            RelativeLayout.LayoutParams paramsRelative = new RelativeLayout.LayoutParams(
                RelativeLayout.LayoutParams.MatchParent,
                RelativeLayout.LayoutParams.MatchParent);
            LayRelative.LayoutParameters = paramsRelative;

            RelativeLayout.LayoutParams paramsInfo = new RelativeLayout.LayoutParams(
                RelativeLayout.LayoutParams.MatchParent,
                RelativeLayout.LayoutParams.WrapContent);
            paramsInfo.AddRule(LayoutRules.AlignParentBottom);
            LayInfo.LayoutParameters = paramsInfo;
            LayInfo.Orientation = Orientation.Horizontal;
            // A fixed non-zero id is needed because the scroll view's Above rule below refers to
            // it, so the id must be set before that rule is built.
            LayInfo.Id = 40100;
            LayInfo.SetBackgroundResource(Resource.Color.GreenPressed);

            RelativeLayout.LayoutParams paramsScroll = new RelativeLayout.LayoutParams(
                RelativeLayout.LayoutParams.MatchParent,
                RelativeLayout.LayoutParams.WrapContent);
            paramsScroll.AddRule(LayoutRules.AlignParentTop);
            // The scroll area fills from the top down to the info bar, so the tree scrolls while
            // the bar stays pinned at the bottom.
            paramsScroll.AddRule(LayoutRules.Above, LayInfo.Id);
            LayScroll.LayoutParameters = paramsScroll;

            LinearLayout.LayoutParams paramsProgress = new LinearLayout.LayoutParams(
                LinearLayout.LayoutParams.MatchParent,
                LinearLayout.LayoutParams.WrapContent);
            LayProgress.LayoutParameters = paramsProgress;
            LayProgress.Orientation = Orientation.Vertical;
            LayProgress.SetGravity(GravityFlags.NoGravity);

            // Both children ask for MatchParent in a horizontal row, so Android shares the
            // overflow by weight and the larger weight gets the smaller width. With a row width W
            // the surplus is -W: the text takes W - W/4 = 3W/4 and the button takes W - 3W/4 =
            // W/4.
            LinearLayout.LayoutParams paramsText = new LinearLayout.LayoutParams(
                LinearLayout.LayoutParams.MatchParent,
                LinearLayout.LayoutParams.WrapContent, 1.0f);
            Info.LayoutParameters = paramsText;
            Info.Gravity = GravityFlags.CenterHorizontal | GravityFlags.CenterVertical;
            Info.SetMaxLines(3);
            Info.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSizeFixed - 2);
            Info.SetTextColor(Android.Graphics.Color.Black);
            Info.Text = "...";

            LinearLayout.LayoutParams paramsTextbtn = new LinearLayout.LayoutParams(
                LinearLayout.LayoutParams.MatchParent,
                LinearLayout.LayoutParams.WrapContent, 3.0f);
            Info_btn.LayoutParameters = paramsTextbtn;
            Info_btn.Gravity = GravityFlags.CenterHorizontal | GravityFlags.CenterVertical;
            Info_btn.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSizeFixed - 2);
            Info_btn.SetTextColor(Android.Graphics.Color.Black);
            Info_btn.Text = names ? "Адрес" : "Тип";


            LinearLayout.LayoutParams viewParams = new LinearLayout.LayoutParams(
                        LinearLayout.LayoutParams.MatchParent,
                        LinearLayout.LayoutParams.MatchParent);

            // The first tree has 12 rows, which is the limit UpdateTree tests against.
            tree = new TopologyTreeViews(activity, 12) { LayoutParameters = viewParams };
            tree.SetProgressValue(null, null, null, false);


            Info_btn.Clickable = true;
            // Flips the label mode, redraws at once from the service's current arrays, then sets
            // the button label to match.
            Info_btn.Click += (a, b) =>
              {
                  names = !names;
                  tree.SetProgressValue(service.GetCurrentTopology(), service.GetCurrentTopologyLines(), service.GetCurrentTopologyNames(), names);
                  Info_btn.Text = names ? "Адрес" : "Тип";
              };


            LayProgress.AddView(tree);
            LayInfo.AddView(Info);
            LayInfo.AddView(Info_btn);
            LayScroll.AddView(LayProgress);
            LayRelative.AddView(LayInfo);
            LayRelative.AddView(LayScroll);
            // If the container was not found, the bar is built but never shown.
            if (LayOut != null)
                LayOut.AddView(LayRelative);
        }

        /// <summary>
        /// CreateInfoStructure must have run first, because Info is null until then. Like any view
        /// change, this must be made on the UI thread.
        /// </summary>
        public void UpdateInfo(string txt)
        {
            Info.Text = txt;
        }

        public void finish()
        {
            // Undoes the KeepScreenOn flag that TopologicStart added.
            activity.Window.ClearFlags(WindowManagerFlags.KeepScreenOn);
        }
    }

}
