/*
 * Lets the user type a number on the keyboard instead of picking digits. It offers the same
 * checkbox for the fixed value 255 and reports to Menu_service_fr on dismiss or cancel in the same
 * way. OnStart wires the checkbox and OK button, fills the text field with cur_val, installs input
 * filters and opens the soft keyboard. OK closes the dialog only when the text parses and lies
 * within min and max.
 */
using System;
using Android.Support.V4.App;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Content;
using static Android.Support.V4.App.FragmentManagerImpl;
using static IXBENEX.Droid.GetInfo_steps;
using static IXBENEX.Droid.ChildFragment;
using static Android.Widget.NumberPicker;
using Android.Views.InputMethods;
using Android.Text;

namespace IXBENEX.Droid
{
    public class NumericDialogKeys : DialogFragment
    {
        MainActivity activity;
        View rootView;
        LinearLayout parentView;
        int title;
        int min;
        int max;
        int cur_val;
        bool unadressed;

        double result;

        public NumericDialogKeys(MainActivity _activity, int _title, int _min, int _max, int _cur_val, bool _unaddressed)
        {
            activity = _activity;
            title = _title;
            min = _min;
            max = _max;
            cur_val = _cur_val;
            unadressed = _unaddressed;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            rootView = inflater.Inflate(IXBENEX.Droid.Resource.Layout.NumericSelectorLayoutKey, container, false);
            parentView = new LinearLayout(Activity);
            parentView.AddView(rootView);
            Dialog.SetCanceledOnTouchOutside(false);
            Dialog.SetCancelable(true);
            Dialog.SetCanceledOnTouchOutside(false);
            Dialog.SetTitle(title);
            return parentView;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
        }

        public override void OnStart()
        {
            base.OnStart();

            EditText nup = rootView.FindViewById<EditText>(IXBENEX.Droid.Resource.Id.nup);
            TextView txtinfo = rootView.FindViewById<TextView>(IXBENEX.Droid.Resource.Id.info);

            CheckBox cb = rootView.FindViewById<CheckBox>(IXBENEX.Droid.Resource.Id.checkBox);
            cb.Enabled = unadressed;
            cb.CheckedChange += (a, b) =>
            {
                if (cb.Checked) nup.Enabled = false;
                else nup.Enabled = true;
            };

            Button btnOk = rootView.FindViewById<Button>(IXBENEX.Droid.Resource.Id.button);
            btnOk.Click += (Sender, e) =>
            {
                // A checked box closes the dialog with 255 without reading the text.
                if (cb.Checked)
                {
                    result = 255;
                    if (this != null) Dismiss();
                    return;
                }
                try
                {
                    // Convert.ToByte throws for empty or non-numeric text and for values above
                    // 255; the catch shows the same warning and keeps the dialog open. A parsed
                    // value outside min..max, such as 200 with max 127, also keeps the dialog
                    // open, but result already holds that value.
                    result = Convert.ToByte(nup.Text);
                    if (result > max || result < min)
                    {
                        activity.ShowMessage("Введите корректное значение от 0 до 127", true);
                        return;
                    }
                    if (this != null) Dismiss();
                }
                catch { activity.ShowMessage("Введите корректное значение от 0 до 127", true); }
            };


            Button btnCancel = rootView.FindViewById<Button>(IXBENEX.Droid.Resource.Id.button2);
            btnCancel.Visibility = ViewStates.Invisible;

            // The text is set before SetFilters, so the filters do not act on this first value,
            // only on later input.
            nup.Text = cur_val.ToString();
            // Allows at most three characters and gives InputFilterMinMax the bounds 0 and 127.
            nup.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(3), new InputFilterMinMax(0, 127) });
            nup.RequestFocusFromTouch();
            // Focuses the field and asks for the soft keyboard to be shown whenever the dialog
            // window appears.
            Dialog.Window.SetSoftInputMode(SoftInput.StateAlwaysVisible);
        }
        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
            // result must be final before Dismiss, because this reports it.
            Menu_service_fr.SetDialogNumberResult(result);
        }
        public override void OnCancel(IDialogInterface dialog)
        {
            // A cancel also leads to OnDismiss, which then reports the same -1.
            result = -1;
            Menu_service_fr.SetDialogNumberResult(result);
            base.OnCancel(dialog);
        }
    }

}
