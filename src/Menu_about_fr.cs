/*
 * Builds an "about" screen at runtime. After the activity is created, the fragment finds the
 * activity's LayoutAbout container, empties it and fills it with text views: the app version,
 * several text entries, three tappable phone entries, a tappable e-mail address and a tappable web
 * address. The fragment's own view is only the inflated stub wrapped in a new LinearLayout; the
 * real content goes into the activity's container. Each tap builds an intent (dial, send or view),
 * wraps it in a chooser and shows a toast if starting it throws. SetTextOptions gives every text
 * view the same margins, size, colour and centring.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Android.Support.V4.Widget;
using Android.Support.V4.App;
using Android.Provider;

namespace IXBENEX.Droid
{
    public class Menu_about_fr : Android.Support.V4.App.Fragment
    {
        WelleMex.Port service;
        Context context;
        /// <summary>
        /// Static, so every instance shares the MainActivity passed to the most recently
        /// constructed one; the views and click handlers in Info are created with it.
        /// </summary>
        static MainActivity activity;
        /// <summary>
        /// Static like activity: rootView and parentView hold what OnCreateView returned, and
        /// LayOut holds the container found in Info.
        /// </summary>
        static View rootView;
        static LinearLayout parentView;
        static LinearLayout LayOut;

        /// <summary>
        /// Only stores its arguments; nothing is built until OnActivityCreated calls Info.
        /// </summary>
        public Menu_about_fr(WelleMex.Port _service, Context _context, MainActivity _activity)
        {
            service = _service;
            context = _context;
            activity = _activity;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Keeps this fragment instance across activity recreation, so the fields set by the
            // constructor stay with it.
            RetainInstance = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The stub is inflated without attaching it to container, then wrapped in a new
            // LinearLayout, which becomes the fragment's view.
            rootView = inflater.Inflate(Resource.Layout.stub, container, false);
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
            // Runs after OnCreateView and after the activity has been created, so
            // Activity.FindViewById in Info can reach the activity's layout.
            Info();
        }

        public override void OnDetach()
        {
            base.OnDetach();
            ChildFragmentCleanup.OnDetach(this);
        }

        /* ---------------------------------------------------------------------------------------------------------
        +                                           функции                                                       + 
        --------------------------------------------------------------------------------------------------------- */
        
        void Info()
        {
            // Searches the whole activity hierarchy, not rootView; if LayoutAbout is absent, Info
            // returns without building anything.
            LayOut = (LinearLayout)Activity.FindViewById(Resource.Id.LayoutAbout);
            if (LayOut == null)
            {
                return;
            }

            // Clearing first means a repeated call replaces the entries instead of adding a second
            // copy.
            LayOut.RemoveAllViews();
            
            // RemoveAllViews takes effect immediately, so the child count is already zero and this
            // loop ends on its first check.
            while(true)
            {
                if(LayOut.ChildCount == 0)
                {
                    break;
                }
            }

            if(LayOut.ChildCount == 0)
            {
                LinearLayout LayInternal = new LinearLayout(activity);
                LinearLayout LayInternal_col1 = new LinearLayout(activity);
                LinearLayout LayInternal_col2 = new LinearLayout(activity);
                // One params object (MatchParent both ways, centred) is assigned to all three
                // containers, so a later change to it would affect each of them.
                LinearLayout.LayoutParams lay_par = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
                lay_par.Gravity = GravityFlags.Center;
                LayInternal.LayoutParameters = lay_par;
                LayInternal_col1.LayoutParameters = lay_par;
                LayInternal_col2.LayoutParameters = lay_par;
                LayInternal.Orientation = Orientation.Vertical;
                LayInternal_col1.Orientation = Orientation.Vertical;
                LayInternal_col2.Orientation = Orientation.Vertical;
                // Reads the versionName of the running package (flags 0 asks for no extra
                // details); it is appended directly after about_1.
                string VersionNumber = context.PackageManager.GetPackageInfo(activity.PackageName, 0).VersionName;

                TextView About = new TextView(activity);
                SetTextOptions(About);
                About.Text = "\n" + Enums.StringNames.about_1 + VersionNumber + "\n";
                LayInternal.AddView(About);

                TextView About2 = new TextView(activity);
                SetTextOptions(About2);
                About2.Text = Enums.StringNames.about_2 + "\n";
                // Set after SetTextOptions so it overrides the base size: with TextSize 16 this
                // entry is 18 sp.
                About2.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize+2);

                TextView Adr3 = new TextView(activity);
                SetTextOptions(Adr3);
                Adr3.Text = Enums.StringNames.about_3;

                TextView Adr4 = new TextView(activity);
                SetTextOptions(Adr4);
                Adr4.Text = Enums.StringNames.about_4 + "\n";

                TextView Adr5 = new TextView(activity);
                SetTextOptions(Adr5);
                Adr5.Text = Enums.StringNames.about_5;

                TextView Adr6 = new TextView(activity);
                SetTextOptions(Adr6);
                Adr6.Text = Enums.StringNames.about_6;
                // Each phone entry dials the text it displays, prefixed with tel:; ActionDial only
                // opens the dialer with the number filled in and does not place the call.
                Adr6.Clickable = true;
                Adr6.Click += (sender, e) =>
                {
                    Android.Net.Uri number = Android.Net.Uri.Parse("tel:" + Enums.StringNames.about_6);
                    Intent dial = new Intent(Intent.ActionDial, number);
                    try
                    {
                        // Any exception from StartActivity is caught and shown as a short toast
                        // saying the phone module or card is missing.
                        StartActivity(Intent.CreateChooser(dial, "Выполнить вызов..."));
                    }
                    catch(System.Exception)
                    {
                        Toast.MakeText(activity, "отсутствует модуль телефона, либо карточка", ToastLength.Short).Show();
                    }
                }; 

                TextView Tel7 = new TextView(activity);
                SetTextOptions(Tel7);
                Tel7.Text = Enums.StringNames.about_7;
                Tel7.Clickable = true;
                Tel7.Click += (sender, e) =>
                {
                    Android.Net.Uri number = Android.Net.Uri.Parse("tel:" + Enums.StringNames.about_7);
                    Intent dial = new Intent(Intent.ActionDial, number);
                    try
                    {
                        StartActivity(Intent.CreateChooser(dial, "Выполнить вызов..."));
                    }
                    catch(System.Exception)
                    {
                        Toast.MakeText(activity, "отсутствует модуль телефона, либо карточка", ToastLength.Short).Show();
                    }
                }; 

                TextView Tel8 = new TextView(activity);
                SetTextOptions(Tel8);
                // The trailing newline is only in the displayed text; the handler builds the tel:
                // URI from about_8 alone.
                Tel8.Text = Enums.StringNames.about_8 + "\n";
                Tel8.Clickable = true;
                Tel8.Click += (sender, e) =>
                {
                    Android.Net.Uri number = Android.Net.Uri.Parse("tel:" + Enums.StringNames.about_8);
                    Intent dial = new Intent(Intent.ActionDial, number);
                    try
                    {
                        StartActivity(Intent.CreateChooser(dial, "Выполнить вызов..."));
                    }
                    catch(System.Exception)
                    {
                        Toast.MakeText(activity, "отсутствует модуль телефона, либо карточка", ToastLength.Short).Show();
                    }
                }; 



                LayInternal_col1.AddView(About2);
                LayInternal_col1.AddView(Adr3);
                LayInternal_col1.AddView(Adr4);
                LayInternal_col1.AddView(Adr5);
                LayInternal_col1.AddView(Adr6);
                LayInternal_col1.AddView(Tel7);
                LayInternal_col1.AddView(Tel8);

                TextView Site = new TextView(activity){Text = Enums.StringNames.about_9};
                SetTextOptions(Site);
                Site.Clickable = true;
                // Site's handler composes an e-mail addressed to the about_9 text.
                Site.Click += (sender, e) =>
                {
                    Intent email = new Intent(Intent.ActionSend);
                    // The message/rfc822 type limits the chooser to apps that handle e-mail;
                    // ExtraEmail expects a string array, hence the one-element array.
                    email.SetType("message/rfc822");
                    email.PutExtra(Intent.ExtraEmail, new[] { Enums.StringNames.about_9 });
                    email.PutExtra(Intent.ExtraSubject, "Вопрос из БПИ-А приложения ");
                    email.PutExtra(Intent.ExtraText, "body of email");
                    try
                    {
                        StartActivity(Intent.CreateChooser(email, "Отослать e-mail..."));
                    }
                    catch(System.Exception)
                    {
                        Toast.MakeText(activity, "Нет установленного e-mail клиента.", ToastLength.Short).Show();
                    }
                }; 

                TextView Email = new TextView(activity);
                SetTextOptions(Email);
                Email.Text = Enums.StringNames.about_10;
                Email.Clickable = true;
                Email.Click += (sender, e) =>
                {
                    Android.Net.Uri uri = Android.Net.Uri.Parse("http://" + Enums.StringNames.about_10);
                    Intent website = new Intent(Intent.ActionView, uri);
                    try
                    {
                        StartActivity(Intent.CreateChooser(website, "Открыть веб страницу..."));
                    }
                    catch(System.Exception)
                    {
                        Toast.MakeText(activity, "Нет установленного web клиента.", ToastLength.Short).Show();
                    }
                };                 



                LayInternal_col2.AddView(Site);
                LayInternal_col2.AddView(Email);

                if(LayOut != null)
                {
                    LayOut.SetGravity(GravityFlags.Center);
                    // Added in this order, LayOut shows the version block, then the text and phone
                    // block, then the e-mail and web block.
                    LayOut.AddView(LayInternal);
                    LayOut.AddView(LayInternal_col1);
                    LayOut.AddView(LayInternal_col2);
                }
            }
        }

        /// <summary>
        /// Each text view gets its own params: MatchParent both ways, 5-pixel margins (SetMargins
        /// takes pixels) and centred in the parent, with the text centred as well.
        /// </summary>
        void SetTextOptions(TextView x)
        {
            ViewGroup.MarginLayoutParams marginParams = new ViewGroup.MarginLayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
            marginParams.SetMargins(5,5,5,5);
            LinearLayout.LayoutParams tmp_l_par = new LinearLayout.LayoutParams(marginParams);
            tmp_l_par.Gravity = GravityFlags.Center;
            x.LayoutParameters = tmp_l_par;
            x.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
            // The colour comes from a string resource passed to Color.ParseColor, which throws if
            // the string is not a recognised colour. GetString needs the fragment to be attached.
            x.SetTextColor(Android.Graphics.Color.ParseColor(GetString(Resource.String.color_black_str)));
            x.Gravity = GravityFlags.Center;
        }
    }
}
