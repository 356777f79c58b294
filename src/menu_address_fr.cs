/*
 * Drives and displays a device address-assignment run. AddressStart clears the activity's
 * LayoutAddress container, builds a progress area with CreateInfoStructure and reads the start and
 * end addresses from MainActivity.Config. If service.CheckWork() succeeds, it either runs
 * service.AddressSet on a background task or, when the static address_set flag is false, saves the
 * parameters and asks for confirmation before StartReset runs service.AddressReset.
 * AddressUpdateList adds one coloured result row per call to the scrolling list and mirrors it in
 * a bottom status line. Views are held in static fields, so every instance shares them.
 */
using System;
using System.Threading.Tasks;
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
using Android.Graphics.Drawables;

namespace IXBENEX.Droid
{
    public class menu_address_fr : Android.Support.V4.App.Fragment
    {
		/// <summary>
		/// Static, so each construction replaces the service used by every instance, including the
		/// background tasks started below.
		/// </summary>
		static WelleMex.Port service;
		Context context;
		static MainActivity activity;
		static View rootView;
		static LinearLayout parentView;
		static LinearLayout LayOut;
		
        /// <summary>
        /// Static views: CreateInfoStructure builds the relative, scroll, info, progress and text
        /// views, and LayInternal is the last row added by AddressUpdateList; static CheckEmpty
        /// reads LayProgress.
        /// </summary>
        static LinearLayout LayInternal;
        static RelativeLayout LayRelative;
        static ScrollView LayScroll;
        static LinearLayout LayInfo;
        static LinearLayout LayProgress;
        static TextView Info;
        /// <summary>
        /// Non-null while the confirmation dialog is open; StartAddressAlertDialog uses it to
        /// refuse a second dialog.
        /// </summary>
        static Android.App.Dialog alert_address_dialog;

        /// <summary>
        /// Saved by AddressStart on the confirmation path and read by StartReset after the user
        /// confirms. They are per instance, unlike the static views.
        /// </summary>
        byte start, end, line;
        /// <summary>
        /// Public static switch read by AddressStart: true runs AddressSet at once, false goes
        /// through the confirmation dialog and AddressReset.
        /// </summary>
        public static bool address_set = true;

		public menu_address_fr(WelleMex.Port _service, Context _context, MainActivity _activity)
        {
			service = _service;
			context = _context;
			activity = _activity;
        }

		public override void OnCreate (Bundle savedInstanceState) 
        {
			base.OnCreate (savedInstanceState);
			// Keeps this instance, and so start, end and line, across activity recreation.
			RetainInstance = true;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) 
        {
			rootView = inflater.Inflate(Resource.Layout.stub, container, false);
            parentView = new LinearLayout(Activity);
            parentView.AddView(rootView);
			return parentView;
		}

		public override void OnSaveInstanceState(Bundle outState) 
        {
			base.OnSaveInstanceState(outState);
		}

		public override void OnActivityCreated (Bundle savedInstanceState) 
        {
			base.OnActivityCreated (savedInstanceState);
		}

		public override void OnDetach() 
        {
			base.OnDetach();
			ChildFragmentCleanup.OnDetach(this);
		}

		/* ------------------------------------------------------------------------------------------------------------
  +                                                  процедуры                                                    +
  ------------------------------------------------------------------------------------------------------------ */
		public void AddressStart(byte _line, bool _circle_close)
        {
		    // Looks up LayoutAddress in the activity hierarchy; without it AddressStart returns
		    // before touching the service.
		    LayOut = (LinearLayout)Activity.FindViewById(Resource.Id.LayoutAddress);
			if(LayOut != null)
			{
				LayOut.RemoveAllViews();
				while(true)
				{
					if(LayOut.ChildCount == 0)
					{
						break;
					}
				}
			}
            else
            {
                return;
			}

		    // Must run before any AddressUpdateList or UpdateInfo call, because those write to
		    // Info without a null check.
		    CreateInfoStructure();

			// Stored values are cast to byte, so they must fit 0 to 255; a stored 300 would become
			// 44. The defaults are 1 and 60.
			byte startAdr = (byte)MainActivity.Config.GetInt("am_startAdr", 1);
			byte endAdr = (byte)MainActivity.Config.GetInt("am_endAdr", 60);

			// If the service reports it cannot work, nothing is started and only the empty
			// progress area remains.
			if(service.CheckWork())
			{
                if(address_set)
                {
				    // Runs on a background task so the call does not block the UI thread; the task
				    // is neither awaited nor checked for exceptions here.
				    Task.Factory.StartNew(() =>
				    {
				    	service.AddressSet(startAdr, endAdr, _line, _circle_close, MainActivity.back_adr);
				    });
                }
                else
                {
                    // Saved so the dialog's confirm button can pass them to StartReset;
                    // _circle_close is not saved, and the reset call does not take it.
                    start = startAdr;
                    end = endAdr;
                    line = _line;
                    StartAddressAlertDialog();
                }
			}
		}

		void StartReset()
		{
			if(service.CheckWork())
			{
				Task.Factory.StartNew(() =>
				{
                    // Passes the saved end address first, then the start address and line,
                    // together with MainActivity.back_adr.
                    service.AddressReset(end, start, line, MainActivity.back_adr);
				});
			}
		}

        public void CreateInfoStructure()
        {
            LayRelative = new RelativeLayout(activity);
		    LayScroll = new ScrollView(activity);
			LayInfo = new LinearLayout(activity);
			LayProgress = new LinearLayout(activity);
			Info = new TextView(activity);        
          
		    RelativeLayout.LayoutParams l_rel_par = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
            LayRelative.LayoutParameters = l_rel_par;   

            RelativeLayout.LayoutParams l_rel_par2 = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.WrapContent);
            // LayInfo is pinned to the bottom and LayScroll fills from the top down to just above
            // it, so the status line stays visible while the list scrolls.
            l_rel_par2.AddRule(LayoutRules.AlignParentBottom);   
            LayInfo.LayoutParameters = l_rel_par2;
            // The ID has to be set before l_rel_par3 refers to it through the Above rule.
            LayInfo.Id = 40100;
            LayInfo.SetBackgroundResource(Resource.Drawable.button_yellow_border);
			
            RelativeLayout.LayoutParams l_rel_par3 = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.WrapContent);
            l_rel_par3.AddRule(LayoutRules.AlignParentTop);
            l_rel_par3.AddRule(LayoutRules.Above, LayInfo.Id);
			LayScroll.LayoutParameters = l_rel_par3;

			LinearLayout.LayoutParams tmp_l_par = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
			LayProgress.LayoutParameters = tmp_l_par;
			LayProgress.Orientation = Orientation.Vertical;
			LayProgress.SetGravity(GravityFlags.NoGravity);

		    LinearLayout.LayoutParams l_par_info = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
			Info.LayoutParameters = l_par_info;
			Info.Gravity = GravityFlags.Center;
			// Status text is 2 sp below the fixed size, e.g. 14 sp when TextSizeFixed is 16.
			Info.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSizeFixed-2);
			Info.SetTextColor(Android.Graphics.Color.Black);
            Info.Text = "...";

			LayInfo.AddView(Info);
			LayScroll.AddView(LayProgress);
            LayRelative.AddView(LayInfo);
            LayRelative.AddView(LayScroll);

            // When AddressStart has not yet found the container, the structure is built but not
            // shown.
            if(LayOut != null)
            {
               LayOut.AddView(LayRelative);
            }
        }

		/// <summary>
		/// _arg1 is the address shown in the left column and also sets the row ID (40000 + address,
		/// e.g. 40007 for address 7); _arg2 is a result code. It creates views, so it must run on
		/// the UI thread.
		/// </summary>
		public void AddressUpdateList(int _arg1, int _arg2)
		{
			LayInternal = new LinearLayout(activity);
			TextView col1 = new TextView(activity);
			TextView col2 = new TextView(activity);

			LinearLayout.LayoutParams l_par_int = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
			LayInternal.LayoutParameters = l_par_int;

			LinearLayout.LayoutParams l_par_col1 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent, 0.8f);
			col1.LayoutParameters = l_par_col1;

			LinearLayout.LayoutParams l_par_col2 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent, 0.2f);
			col2.LayoutParameters = l_par_col2;

			LayInternal.Orientation = Orientation.Horizontal;
			LayInternal.Clickable = false;
			LayInternal.Id = 40000 + _arg1;
			col1.Gravity = GravityFlags.Left;
			col1.SetPadding(10, 0, 0, 0);
            string message = "";

            // Codes 0, 1, 2, 4 and 5 are handled; only 0 gives the OK beep. Any other code, such
            // as 3, leaves the message empty, keeps the default colour and plays no beep.
            switch(_arg2)
            {
                case 0:
                    message = " Адрес изменен";
                    col2.SetTextColor(Android.Graphics.Color.ParseColor(GetString(Resource.String.color_green_str)));
                    activity.BeepOK();
                    break;

                case 1:
                    message = " Ошибка изменения адреса";
                    col2.SetTextColor(Android.Graphics.Color.ParseColor(GetString(Resource.String.color_red_str)));
                    activity.BeepError();                    
                    break;

                case 2:
                    message = " Нет устройства";
                    col2.SetTextColor(Android.Graphics.Color.ParseColor(GetString(Resource.String.color_magenta_str)));
                    activity.BeepError();
                    break;

                case 4:
                    message = " Есть в линии";
                    col2.SetTextColor(Android.Graphics.Color.ParseColor(GetString(Resource.String.color_yellow_str)));
                    activity.BeepError();
                    break;

                case 5:
                    message = " Виртуальное устройство. Пропущено";
                    col2.SetTextColor(Android.Graphics.Color.ParseColor(GetString(Resource.String.color_yellow_str)));
                    activity.BeepError();
                    break;            
            }

			col1.SetText(_arg1.ToString(), TextView.BufferType.Normal);
			col1.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);

			col2.SetText(message, TextView.BufferType.Normal);
			col2.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);

			LayInternal.AddView(col1);
			LayInternal.AddView(col2);

			if(LayProgress != null)
			{
				LayProgress.AddView(LayInternal);
				int tmp = 40000 + _arg1;
				// The new row is found again by its ID and passed as the focused child, so the
				// enclosing ScrollView can scroll to it.
				LayProgress.RequestChildFocus((LinearLayout)Activity.FindViewById<LinearLayout>(tmp), (LinearLayout)Activity.FindViewById<LinearLayout>(tmp));
			}
 
			// The status line updates even if LayProgress is null. Because message starts with a
			// space, address 7 with code 0 shows "Адрес 7 -  Адрес изменен" with two spaces after
			// the dash.
			Info.Text = "Адрес " + _arg1.ToString() + " - " + message;
        }

        public void UpdateInfo(string txt)
        {
            // Replaces the bottom status line; CreateInfoStructure must have run first, since Info
            // is not null-checked.
            Info.Text = txt;
        }

        public static bool CheckEmpty()
        {
            // True when the progress area was never built or no rows have been added yet; being
            // static, it needs no instance.
            if(LayProgress == null)
            {
                return true;
            }

            if(LayProgress.ChildCount == 0)
            {
                return true;
            }

            return false;
        }

        /* ------------------------------------------------------------------------------------------------------------
+                                                  другие функции                                              +
------------------------------------------------------------------------------------------------------------ */
 			
		public void StartAddressAlertDialog()
		{
			string title = "Внимание!";
			// Warns that assigning technological addresses may make loops stop working and asks
			// whether to continue.
			string message = "Присвоение технологических адресов может привести к неработоспособности шлейфов. Вы уверены что хотите продолжить?";
			string cancel = "Отмена";
			string ok = "Подтвердить";

            // Only one dialog at a time: while the static reference is set, further calls do
            // nothing.
            if(alert_address_dialog != null)
			{
                return;
			}

			alert_address_dialog = new Dialog(activity);
            alert_address_dialog.SetTitle(title);
            alert_address_dialog.SetContentView(Resource.Layout.alert_2btn);
            alert_address_dialog.SetCanceledOnTouchOutside(false);
            // Both buttons call Cancel, which raises this event and clears the reference, so a
            // later AddressStart can show the dialog again.
            alert_address_dialog.CancelEvent += (a, b) => 
            { 
                alert_address_dialog = null; 
            }; 
			alert_address_dialog.Show();

			TextView mess = alert_address_dialog.FindViewById<TextView>(Resource.Id.alert_message);
			// In the alert_2btn layout, line_1 serves as the cancel button and line_2 as the
			// confirm button.
			Button btn1 = alert_address_dialog.FindViewById<Button>(Resource.Id.line_1);
			Button btn2 = alert_address_dialog.FindViewById<Button>(Resource.Id.line_2);

			mess.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			btn1.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);
			btn2.SetTextSize(Android.Util.ComplexUnitType.Sp, MainActivity.TextSize);


            mess.Text = message;
			btn1.Text = cancel;
			btn2.Text = ok;

			btn1.Click += (a, b) => //Отмена
			{ 
				alert_address_dialog.Cancel(); 
                activity.Work_stop(); //остановить то что сейчас  программируем
                if(activity.FindViewById<Button>(14000) != null) //main_start_btn - если виден он (по текущей плитке) обнулить надпись на нем
                {
				    ((Button)activity.FindViewById<Button>(14000)).Text = Enums.StringNames.Start;
                }
 			};
			btn2.Click += (a, b) => // Ок
			{
                // Starts the background reset with the values AddressStart saved, then closes the
                // dialog.
                StartReset();
                alert_address_dialog.Cancel();
			};
        }
		
    }
}
