/*
 * Builds the main menu screen as a fragment: a scrolling grid of icon buttons, two per row, where
 * each button passes a menu choice to the owning MainActivity. The constructor stores the port,
 * context and activity, keeping the port and activity in static fields, so every instance shares
 * whatever the most recent constructor call passed. OnCreateView inflates the menu layout inside a
 * wrapper layout. OnActivityCreated then calls SetMainMenu, which finds the container in the
 * activity's view tree, clears it and refills it with rows of buttons styled by SetViewButton. The
 * menu is therefore rebuilt from scratch each time OnActivityCreated runs.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using System;
using Android.Graphics;
using Android.Hardware.Camera2;
using Java.Lang;
using WelleMex;
using Android.Gestures;
using System.Security.Principal;

namespace IXBENEX.Droid
{
    public class menu_main_fr : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Static, like activity and the view fields below, so these values belong to the class
        /// rather than to one fragment instance; creating a second instance overwrites them for the
        /// first.
        /// </summary>
        private static Port service;
        private Context context;
        private static MainActivity activity;
        private static View rootView;
        private static LinearLayout parentView;
        private static LinearLayout LayOut;

        private static DateTime dual_click;

        /// <summary>
        /// Needs arguments, so this fragment is meant to be created in code. The click handlers
        /// later call the static activity set here, not the fragment's own Activity property.
        /// </summary>
        public menu_main_fr(Port _service, Context _context, MainActivity _activity)
        {
            service = _service;
            context = _context;
            activity = _activity;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Keeps this fragment object alive across activity recreation, so the static and
            // instance fields survive while the views are recreated.
            RetainInstance = true;
        }

        public override View OnCreateView(LayoutInflater inflater,
                                          ViewGroup container,
                                          Bundle savedInstanceState)
        {
            // attachToRoot is false because the returned view is attached by the fragment manager;
            // the inflated layout is placed inside a plain LinearLayout, and that wrapper is what
            // the fragment returns.
            rootView = inflater.Inflate(Resource.Layout.fragment_menu_main, container, false);
            parentView = new LinearLayout(Activity);
            parentView.AddView(rootView);

            return parentView;
        }


        /// <summary>
        /// Adds nothing to the bundle; menu state is not saved because SetMainMenu rebuilds every
        /// button.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
        }

        /// <summary>
        /// The menu is built here, not in OnCreateView, because SetMainMenu searches the activity's
        /// view tree. That search only finds the container after the fragment's view has been
        /// attached.
        /// </summary>
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            SetMainMenu();
        }

        /// <summary>
        /// base.OnDetach runs first, then ChildFragmentCleanup.OnDetach receives this fragment.
        /// </summary>
        public override void OnDetach()
        {
            base.OnDetach();
            ChildFragmentCleanup.OnDetach(this);
        }

        public void SetMainMenu()
        {
            // Looks the container up through the Activity, not rootView, so it finds whichever
            // view with this id is in the activity's current hierarchy; if none is found, the
            // method does nothing.
            LayOut = (LinearLayout)Activity.FindViewById(Resource.Id.LayoutFragmentMenuMain);
            if (LayOut == null) return;
            // Clearing first lets this method run more than once without stacking a second copy of
            // the menu.
            LayOut.RemoveAllViews();
            while (LayOut.ChildCount > 0) { }
            LayOut.SetGravity(GravityFlags.CenterVertical);

            // The ScrollView lets all rows stay reachable on short screens. Its child, layW, is a
            // vertical column that holds the rows.
            var scrollView = new ScrollView(activity) { LayoutParameters = new FrameLayout.LayoutParams(FrameLayout.LayoutParams.MatchParent, FrameLayout.LayoutParams.WrapContent) };
            scrollView.SetForegroundGravity(GravityFlags.Center);

            var SButtonParam = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent); SButtonParam.Gravity = GravityFlags.CenterVertical;
            var layW = new LinearLayout(activity) { LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent) { Gravity = GravityFlags.CenterVertical }, Orientation = Android.Widget.Orientation.Vertical };
            layW.SetGravity(GravityFlags.CenterVertical);

            // After RemoveAllViews this normally holds, so the block below builds the full menu.
            if (LayOut.ChildCount == 0)
            {
                var LL = new LinearLayout(activity);
                var LL_1 = new LinearLayout(activity);
                var LL_2 = new LinearLayout(activity);
                var LL_3 = new LinearLayout(activity);

                // A single LayoutParams object is shared by all four row layouts: full width,
                // height wrapped to the buttons.
                var params_B2Lay = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent) { Gravity = GravityFlags.Center };
                LL.LayoutParameters = params_B2Lay;
                LL_1.LayoutParameters = params_B2Lay;
                LL_2.LayoutParameters = params_B2Lay;
                LL_3.LayoutParameters = params_B2Lay;

                LL.Orientation = Android.Widget.Orientation.Horizontal;
                LL_1.Orientation = Android.Widget.Orientation.Horizontal;
                LL_2.Orientation = Android.Widget.Orientation.Horizontal;
                LL_3.Orientation = Android.Widget.Orientation.Horizontal;

                // 1
                var B_Service = new Android.Widget.Button(activity, null, Resource.Drawable.main_menu_button) { };
                B_Service.SetCompoundDrawablesWithIntrinsicBounds(0, Resource.Drawable.services_48, 0, 0);
                // SetViewButton takes the button by ref but only changes its properties. Labels
                // come either from Enums.StringNames or, for some buttons, from string resources
                // through GetString.
                SetViewButton(ref B_Service, Enums.StringNames.Service);
                B_Service.Click += (a, b) =>
                {
                    // Each handler only reports a Menu_items value; MainActivity.FnMenuSelected
                    // decides what screen to show.
                    activity.FnMenuSelected(Enums.Menu_items.MENU_SEARCH);
                    return;
                };
                var B_Diagnostic = new Android.Widget.Button(activity, null, Resource.Drawable.main_menu_button) { };
                B_Diagnostic.SetCompoundDrawablesWithIntrinsicBounds(0, Resource.Drawable.diagnostic_48, 0, 0);
                SetViewButton(ref B_Diagnostic, Enums.StringNames.Diagnostic_full);
                B_Diagnostic.Click += (a, b) =>
                {
                    activity.FnMenuSelected(Enums.Menu_items.MENU_DIAGNOSTIC);
                    return;
                };
                // 2
                var B_Address = new Android.Widget.Button(activity, null, Resource.Drawable.main_menu_button) { };
                B_Address.SetCompoundDrawablesWithIntrinsicBounds(0, Resource.Drawable.address_48, 0, 0);
                SetViewButton(ref B_Address, Enums.StringNames.Address_full);
                B_Address.Click += (a, b) =>
                {
                    activity.FnMenuSelected(Enums.Menu_items.MENU_ADDRESS);
                    return;
                };
                var B_Test = new Android.Widget.Button(activity, null, Resource.Drawable.main_menu_button) { };
                B_Test.SetCompoundDrawablesWithIntrinsicBounds(0, Resource.Drawable.menutest_48, 0, 0);
                SetViewButton(ref B_Test, GetString(Resource.String.Menu_test));
                B_Test.Click += (a, b) =>
                {
                    activity.FnMenuSelected(Enums.Menu_items.MENU_TEST);
                    return;
                };
                // 3
                var B_Progon = new Android.Widget.Button(activity, null, Resource.Drawable.main_menu_button) { };
                B_Progon.SetCompoundDrawablesWithIntrinsicBounds(0, Resource.Drawable.menuprogon_48, 0, 0);
                SetViewButton(ref B_Progon, GetString(Resource.String.Progon_oborud));
                B_Progon.Click += (a, b) =>
                {
                    activity.FnMenuSelected(Enums.Menu_items.MENU_PROGON);
                    return;
                };
                var B_Options = new Android.Widget.Button(activity, null, Resource.Drawable.main_menu_button) { };
                B_Options.SetCompoundDrawablesWithIntrinsicBounds(0, Resource.Drawable.option_48, 0, 0);
                SetViewButton(ref B_Options, GetString(Resource.String.Options));
                B_Options.Click += (a, b) =>
                {
                    activity.FnMenuSelected(Enums.Menu_items.MENU_OPTIONS);
                    return;
                };
                // 4
                var B_About = new Android.Widget.Button(activity, null, Resource.Drawable.main_menu_button) { };
                B_About.SetCompoundDrawablesWithIntrinsicBounds(0, Resource.Drawable.about_48, 0, 0);
                SetViewButton(ref B_About, Enums.StringNames.About);
                B_About.Click += (a, b) =>
                {
                    activity.FnMenuSelected(Enums.Menu_items.MENU_ABOUT);
                    return;
                };
                var B_Topologic = new Android.Widget.Button(activity, null, Resource.Drawable.main_menu_button) { };
                B_Topologic.SetCompoundDrawablesWithIntrinsicBounds(0, Resource.Drawable.topologic_48, 0, 0);
                SetViewButton(ref B_Topologic, Enums.StringNames.Topologic);
                B_Topologic.Click += (a, b) =>
                {
                    activity.FnMenuSelected(Enums.Menu_items.MENU_TOPOLOGIC);
                    return;
                };
                // 5
                var B_Exit = new Android.Widget.Button(activity, null, Resource.Drawable.main_menu_button) { };
                B_Exit.SetCompoundDrawablesWithIntrinsicBounds(0, Resource.Drawable.power_48, 0, 0);
                SetViewButton(ref B_Exit, Enums.StringNames.Exit);
                B_Exit.Click += (a, b) =>
                {
                    if ((DateTime.UtcNow - dual_click).TotalMilliseconds > MainActivity.DELAY_MS)
                    {
                        activity.Exit();
                        return;
                    }
                    dual_click = DateTime.UtcNow;
                    return;
                };

                // 1
                LL.AddView(B_Service); 
                LL.AddView(B_Diagnostic); 
                // 2
                LL_1.AddView(B_Address); 
                LL_1.AddView(B_Test); 
                // 3
                LL_2.AddView(B_Progon); 
                LL_2.AddView(B_Topologic); 
                // 4
                LL_3.AddView(B_Options); 
                LL_3.AddView(B_About); 
                // LayOut was already checked for null above, so this condition holds whenever it
                // is reached.
                if (LayOut != null)
                {
                    layW.AddView(LL);
                    layW.AddView(LL_1);
                    layW.AddView(LL_2);
                    layW.AddView(LL_3);
                    // The column is wrapped in the ScrollView first, and only then added to the
                    // container.
                    scrollView.AddView(layW); LayOut.AddView(scrollView);
                }
            }
        }

        /// <summary>
        /// Gives every menu button the same look and sizing. Width is MatchParent with weight 1, so
        /// the two buttons in a horizontal row split the row width equally.
        /// </summary>
        private void SetViewButton(ref Android.Widget.Button x, string text)
        {
            // The 0.5f weight passed here is replaced by the Weight = 1 two lines below. Since
            // both buttons in a row end up with equal weight, they still get equal shares.
            var buttonParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent, 0.5f);
            // SetMargins takes pixels: 10 on each side, 20 above and none below, so rows are
            // spaced only by top margins.
            buttonParams.SetMargins(10, 20, 10, 0);
            buttonParams.Weight = 1;
            // The color resource is read as a string and parsed with Color.ParseColor, so it must
            // hold a format that parser accepts, such as "#RRGGBB".
            x.SetTextColor(Color.ParseColor(GetString(Resource.Color.color_normal)));
            // Text size is given in dip from MainActivity.TextSizeFixed, so it scales with screen
            // density and is the same for all buttons.
            x.SetTextSize(Android.Util.ComplexUnitType.Dip, MainActivity.TextSizeFixed);
            x.SetBackgroundResource(Resource.Drawable.main_menu_button);
            x.Gravity = GravityFlags.CenterHorizontal;
            x.LayoutParameters = buttonParams;
            x.Text = text;
        }
    }
}
