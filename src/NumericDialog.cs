/*
 * Two dialogs that collect a value from the user and pass it to Menu_service_fr when they close.
 * NumericDialog builds a number from three digit pickers for units, tens and hundreds, and caps
 * the lower digits whenever the higher ones are at the limit taken from max. It can instead return
 * 255 through a checkbox. IPTMDADialog turns six radio buttons into a bit mask. Both set up their
 * views in OnStart, store the choice in result before calling Dismiss, report it from OnDismiss,
 * and report -1 when cancelled.
 */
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

namespace IXBENEX.Droid
{
    public class NumericDialog : DialogFragment
    {
        MainActivity activity;
        View rootView;
        LinearLayout parentView;
        int title;
        int min;
        int max;
        int cur_val;
        bool unadressed;

        /// <summary>
        /// Stays 0 unless OK or a cancel sets it, so a dismissal by any other route reports 0.
        /// </summary>
        double result;

        public NumericDialog(MainActivity _activity, int _title, int _min, int _max, int _cur_val, bool _unaddressed)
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
            rootView = inflater.Inflate(IXBENEX.Droid.Resource.Layout.NumericSelectorLayout, container, false);
            parentView = new LinearLayout(Activity);
            parentView.AddView(rootView);
            // Touching outside the dialog does not close it, but the back key can, and that runs
            // OnCancel.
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

            // nup1, nup2 and nup3 hold the units, tens and hundreds digits.
            NumberPicker nup1 = rootView.FindViewById<NumberPicker>(IXBENEX.Droid.Resource.Id.nup1);
            NumberPicker nup2 = rootView.FindViewById<NumberPicker>(IXBENEX.Droid.Resource.Id.nup2);
            NumberPicker nup3 = rootView.FindViewById<NumberPicker>(IXBENEX.Droid.Resource.Id.nup3);

            nup1.MinValue = 0;
            // Each picker's upper bound is 9 when max has a higher digit; otherwise it is max's
            // own digit in that place. The start values are cur_val's digits. Example: max 127 and
            // cur_val 45 give units 0..9 at 5, tens 0..9 at 4, and hundreds 0..1 at 0.
            nup1.MaxValue = max > 9 ? 9 : max;
            nup1.Value = cur_val - (cur_val / 10 * 10);
            nup1.SetGravity(GravityFlags.Center);

            nup2.SetGravity(GravityFlags.Center);
            nup2.MinValue = 0;
            nup2.MaxValue = max > 99 ? 9 : max / 10 - (max / 100 * 10);
            nup2.Value = cur_val / 10 - (cur_val / 100 * 10);
            // The tens picker is shown only when max has at least two digits, and the hundreds
            // picker only when it has at least three.
            nup2.Visibility = max > 9 ? ViewStates.Visible : ViewStates.Gone;
            nup2.ValueChanged += (a, b) =>
            {
                // For max below 99, reaching the top tens digit caps the units at max's last digit
                // and pulls a larger units value down. For example, with max 35 and tens at 3 the
                // units are limited to 5; otherwise they range 0..9.
                if (max < 99 && nup2.Value == nup2.MaxValue)
                {
                    nup1.MaxValue = max - max / 10 * 10;
                    if (nup1.Value > nup1.MaxValue)
                        nup1.Value = nup1.MaxValue;
                }
                else
                    nup1.MaxValue = 9;
                // When the hundreds picker is shown, this check decides the units bound instead.
                // It caps the units only when both hundreds and tens are at their maxima.
                if (nup3.Visibility != ViewStates.Gone)
                {
                    if (nup3.Value == nup3.MaxValue && nup2.Value == nup2.MaxValue)
                    {
                        nup1.MaxValue = max - max / 10 * 10;
                        if (nup1.Value > nup1.MaxValue)
                            nup1.Value = nup1.MaxValue;
                    }
                    else
                        nup1.MaxValue = 9;
                }
            };

            nup3.MinValue = 0;
            nup3.MaxValue = max > 999 ? 9 : max / 100 - (max / 1000 * 10);
            nup3.Value = cur_val / 100 - (cur_val / 1000 * 10);
            nup3.SetGravity(GravityFlags.Center);
            nup3.Visibility = max > 99 ? ViewStates.Visible : ViewStates.Gone;
            // Applies the caps once at start when cur_val is already at the top hundreds digit.
            // With max 127 and cur_val 120, hundreds is 1, so tens is capped at 2; tens is 2, so
            // units are capped at 7.
            if (nup3.Value == nup3.MaxValue)
            {
                nup2.MaxValue = max / 10 - max / 100 * 10;
                if (nup2.Value == nup2.MaxValue)
                    nup1.MaxValue = max - max / 10 * 10;
            }
            nup3.ValueChanged += (a, b) =>
            {
                // Moving hundreds to its top digit caps the tens at max's tens digit and moves
                // tens down if needed. Any other hundreds value frees tens to 0..9. The units
                // bound then follows the same rule, using both digits.
                if (nup3.Value == nup3.MaxValue)
                {
                    nup2.MaxValue = max / 10 - max / 100 * 10;
                    if (nup2.Value > nup2.MaxValue)
                        nup2.Value = nup2.MaxValue;
                }
                else
                    nup2.MaxValue = 9;

                if (nup3.Value == nup3.MaxValue && nup2.Value == nup2.MaxValue)
                {
                    nup1.MaxValue = max - max / 10 * 10;
                    if (nup1.Value > nup1.MaxValue)
                        nup1.Value = nup1.MaxValue;
                }
                else
                    nup1.MaxValue = 9;
            };
            TextView txtinfo = rootView.FindViewById<TextView>(IXBENEX.Droid.Resource.Id.info);
            txtinfo.Visibility = ViewStates.Gone;

            CheckBox cb = rootView.FindViewById<CheckBox>(IXBENEX.Droid.Resource.Id.checkBox);
            // The checkbox can be used only when the dialog was opened as unaddressed. While it is
            // checked, all three pickers are disabled.
            cb.Enabled = unadressed;
            cb.CheckedChange += (a, b) =>
            {
                if (cb.Checked)
                {
                    nup1.Enabled = false;
                    nup2.Enabled = false;
                    nup3.Enabled = false;
                }
                else
                {
                    nup1.Enabled = true;
                    nup2.Enabled = true;
                    nup3.Enabled = true;
                }
            };

            Button btnOk = rootView.FindViewById<Button>(IXBENEX.Droid.Resource.Id.button);
            btnOk.Click += (Sender, e) =>
            {
                // A checked box gives 255. Otherwise the digits combine as units + 10*tens +
                // 100*hundreds, for example 7 + 20 + 100 = 127. Hidden pickers still add their
                // value.
                if (cb.Checked) result = 255;
                else result = nup1.Value + nup2.Value * 10 + nup3.Value * 100;
                if (this != null) Dismiss();
            };

            Button btnCancel = rootView.FindViewById<Button>(IXBENEX.Droid.Resource.Id.button2);
            // Set to Invisible rather than Gone, so the button keeps its space. The back key is
            // left as the way to cancel.
            btnCancel.Visibility = ViewStates.Invisible;
        }
        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
            // This reports on every close, whether or not OK was pressed, so result must be set
            // before Dismiss runs.
            Menu_service_fr.SetDialogNumberResult(result);
        }
        public override void OnCancel(IDialogInterface dialog)
        {
            // A cancelled dialog is also dismissed, so OnDismiss reports result again afterwards.
            // Setting -1 first makes both reports the same.
            result = -1;
            Menu_service_fr.SetDialogNumberResult(result);
            base.OnCancel(dialog);
        }
    }
    /// <summary>
    /// Edits a flag value: each of six radio buttons maps to one bit of cur_val, and OK ORs the
    /// bits of the checked buttons into result.
    /// </summary>
    public class IPTMDADialog : DialogFragment
    {
        MainActivity activity;
        View rootView;
        LinearLayout parentView;
        string title;
        int cur_val;
        int result;

        public IPTMDADialog(MainActivity _activity, string _title, int _cur_type)
        {
            activity = _activity;
            title = _title;
            cur_val = _cur_type;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            rootView = inflater.Inflate(IXBENEX.Droid.Resource.Layout.Iptmda_dig, container, false);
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

            RadioButton rb1 = rootView.FindViewById<RadioButton>(IXBENEX.Droid.Resource.Id.a2r);
            RadioButton rb2 = rootView.FindViewById<RadioButton>(IXBENEX.Droid.Resource.Id.a2s);
            RadioButton rb3 = rootView.FindViewById<RadioButton>(IXBENEX.Droid.Resource.Id.br);
            RadioButton rb4 = rootView.FindViewById<RadioButton>(IXBENEX.Droid.Resource.Id.bs);
            RadioButton rb5 = rootView.FindViewById<RadioButton>(IXBENEX.Droid.Resource.Id.sppta);
            RadioButton rb6 = rootView.FindViewById<RadioButton>(IXBENEX.Droid.Resource.Id.sppta01);

            rb1.Text = Enums.StringNames.a2r;
            rb2.Text = Enums.StringNames.a2s;
            rb3.Text = Enums.StringNames.br;
            rb4.Text = Enums.StringNames.bs;
            rb5.Text = Enums.StringNames.sppta;
            rb6.Text = Enums.StringNames.sppta01;

            // Example: cur_val 0x14 checks rb1 (0x04) and rb3 (0x10). Bits 0x01 and 0x80 have no
            // button, so they are not shown and do not appear in the result.
            rb1.Checked = (cur_val & 0x04) > 0;
            rb2.Checked = (cur_val & 0x02) > 0;
            rb3.Checked = (cur_val & 0x10) > 0;
            rb4.Checked = (cur_val & 0x08) > 0;
            rb5.Checked = (cur_val & 0x20) > 0;
            rb6.Checked = (cur_val & 0x40) > 0;

            Button btnOk = rootView.FindViewById<Button>(IXBENEX.Droid.Resource.Id.ok);
            btnOk.Click += (Sender, e) =>
            {
                // The mask is rebuilt from zero, so unchecked buttons clear their bits.
                int val = 0;
                if (rb1.Checked) val |= 0x04;
                if (rb2.Checked) val |= 0x02;
                if (rb3.Checked) val |= 0x10;
                if (rb4.Checked) val |= 0x08;
                if (rb5.Checked) val |= 0x20;
                if (rb6.Checked) val |= 0x40;

                result = val;
                if (this != null) Dismiss();
            };
            CheckBox cb = rootView.FindViewById<CheckBox>(IXBENEX.Droid.Resource.Id.checkBox);
            cb.Visibility = ViewStates.Invisible;

            Button btnCancel = rootView.FindViewById<Button>(IXBENEX.Droid.Resource.Id.cancel);
            btnCancel.Click += (Sender, e) =>
            {
                // The cancel button reports 0. The back key instead goes through OnCancel and
                // reports -1.
                result = 0;
                if (this != null) Dismiss();
            };

        }
        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
            // Reports through SetDialogResult rather than SetDialogNumberResult, which the number
            // dialogs use.
            Menu_service_fr.SetDialogResult(result);
        }
        public override void OnCancel(IDialogInterface dialog)
        {
            result = -1;
            Menu_service_fr.SetDialogResult(result);
            base.OnCancel(dialog);
        }
    }

}
