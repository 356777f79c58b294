/*
 * Shows a slider dialog for choosing an integer up to max, next to a progress bar holding the
 * current value and labels for the current, saved and chosen values, each formatted by
 * MainActivity.GetConvertValue with the requested conversion type. The constructors only capture
 * arguments; OnStart looks up the views, seeds them and wires the buttons. Confirm stores the
 * slider position in result and dismisses, and OnDismiss passes result to
 * Menu_service_fr.SetDialogResult, while a cancel reports -1 there. SetDialogCurrent lets the
 * owner push new current values into the open dialog.
 */
using System;
using Android.OS;
using Android.Support.V4.App;
using static Android.Media.ThumbnailUtils;
using Android.Views;
using Android.Content;
using Android.Widget;
using Android.Content.Res;

namespace IXBENEX.Droid
{
    public class SeekDialog : DialogFragment
    {
        private MainActivity activity;
        private View rootView;
        private LinearLayout parentView;
        private TextView DialogCurrent;

        private string title;

        private int min;
        private int max;

        /// <summary>
        /// Current value as a boxed number, converted to short in OnStart; null hides the slider
        /// block.
        /// </summary>
        private object cur_val;

        /// <summary>
        /// cur_save is the saved value shown in textView3; cur starts equal to it and is replaced
        /// from cur_val in OnStart; cur_set, unless -1, is the initial slider position.
        /// </summary>
        private int cur_save;
        private int cur;
        private int cur_set;

        /// <summary>
        /// -1 is a sentinel: every GetConvertValue call then passes 0 as its second argument
        /// instead of dop_val.
        /// </summary>
        private double dop_val = -1;

        /// <summary>
        /// Value reported on dismiss; stays 0 unless confirm was pressed.
        /// </summary>
        private int result = 0;

        private Enums.Convert_Type req_type;

        public SeekDialog(MainActivity _activity, string _title, int _min, int _max, object _cur_val, int _cur_save, int _cur_set, Enums.Convert_Type _type)
        {
            this.activity = _activity;
            this.title = _title;
            this.min = _min;
            this.max = _max;
            this.cur_save = _cur_save;
            this.cur = _cur_save;
            this.cur_val = _cur_val;
            this.cur_set = _cur_set;
            this.result = 0;
            this.dop_val = -1;
            this.req_type = _type;
        }

        /// <summary>
        /// Same as the first constructor, plus a dop_val passed through to every conversion.
        /// </summary>
        public SeekDialog(MainActivity _activity, string _title, int _min, int _max, object _cur_val, int _cur_save, int _cur_set, Enums.Convert_Type _type, double _dop_val)
        {
            this.activity = _activity;
            this.title = _title;
            this.min = _min;
            this.max = _max;
            this.cur_save = _cur_save;
            this.cur = _cur_save;
            this.cur_val = _cur_val;
            this.cur_set = _cur_set;
            this.result = 0;
            this.dop_val = _dop_val;
            this.req_type = _type;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The inflated layout is wrapped in a new LinearLayout that becomes the dialog
            // content; rootView is kept for view lookups in OnStart. Back can cancel the dialog,
            // an outside tap cannot.
            this.rootView = inflater.Inflate(Resource.Layout.Activity_Sliders, container, false);
            this.parentView = new LinearLayout(this.Activity);
            this.parentView.AddView(this.rootView);

            this.Dialog.SetCanceledOnTouchOutside(false);
            this.Dialog.SetCancelable(true);
            this.Dialog.SetCanceledOnTouchOutside(false);
            this.Dialog.SetTitle(this.title);
            return this.parentView;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
        }

        public override void OnStart()
        {
            base.OnStart();
            
            // Views are looked up here, after the dialog's content view exists.
            var seek = this.rootView.FindViewById<SeekBar>(Resource.Id.seekBar);
            var progress = this.rootView.FindViewById<global::Android.Widget.ProgressBar>(Resource.Id.progressBar);
            this.DialogCurrent = this.rootView.FindViewById<TextView>(Resource.Id.textView1);

            // Convert.ToInt16 throws OverflowException outside -32768..32767; without cur_val the
            // slider block is hidden and cur stays at cur_save.
            if (cur_val != null)
                cur = System.Convert.ToInt16(cur_val);
            else
                this.rootView.FindViewById<LinearLayout>(Resource.Id.full_slider).Visibility = ViewStates.Gone;
            
            // The progress bar is a fixed reference. Example: cur 37 with cur_set -1 puts the
            // slider at 37; cur_set 50 puts it at 50 while the bar stays at 37.
            progress.Max = max;
            progress.Progress = cur;
            progress.SecondaryProgress = cur;

            seek.Max = max;
            seek.Progress = cur_set != -1 ? cur_set : cur;
            // Each slider move reformats the chosen-value label.
            seek.ProgressChanged += (object a, SeekBar.ProgressChangedEventArgs b) =>
            {
                if (this.dop_val == -1)
                    this.rootView.FindViewById<TextView>(Resource.Id.textView2).TextFormatted = this.activity.GetConvertValue(seek.Progress, 0, false, true, this.req_type);
                else
                    this.rootView.FindViewById<TextView>(Resource.Id.textView2).TextFormatted = this.activity.GetConvertValue(seek.Progress, this.dop_val, false, true, this.req_type);
            };
            if (this.dop_val == -1)
                this.rootView.FindViewById<TextView>(Resource.Id.textView2).TextFormatted = this.activity.GetConvertValue(cur_set != -1 ? cur_set : cur, 0, false, true, this.req_type);
            else
                this.rootView.FindViewById<TextView>(Resource.Id.textView2).TextFormatted = this.activity.GetConvertValue(cur_set != -1 ? cur_set : cur, this.dop_val, false, true, this.req_type);
            

            // Confirm: result takes the slider position before Dismiss, so OnDismiss reports it.
            this.rootView.FindViewById<Button>(Resource.Id.button3).Click += (Object Sender, EventArgs e) =>
            {
                result = seek.Progress;
                if (this != null)
                {
                    this.Dismiss();
                }
            };
            // Reset: moves the slider back to the value held by the progress bar, which fires
            // ProgressChanged and refreshes the chosen-value label.
            this.rootView.FindViewById<Button>(Resource.Id.button2).Click += (Object Sender, EventArgs e) =>
            {
                seek.Progress = progress.Progress;
            };
            
            if (this.dop_val == -1)
                this.rootView.FindViewById<TextView>(Resource.Id.textView1).TextFormatted = this.activity.GetConvertValue(cur, 0, false, true, this.req_type);
            else
                this.rootView.FindViewById<TextView>(Resource.Id.textView1).TextFormatted = this.activity.GetConvertValue(cur, this.dop_val, false, true, this.req_type);

            if (this.dop_val == -1)
                this.rootView.FindViewById<TextView>(Resource.Id.textView3).TextFormatted = this.activity.GetConvertValue(cur_save, 0, false, true, this.req_type);
            else
                this.rootView.FindViewById<TextView>(Resource.Id.textView3).TextFormatted = this.activity.GetConvertValue(cur_save, this.dop_val, false, true, this.req_type);

            // All six labels use the app-wide text size in dip.
            this.rootView.FindViewById<TextView>(Resource.Id.text_cur_save).SetTextSize(Android.Util.ComplexUnitType.Dip, (float)MainActivity.TextSize);
            this.rootView.FindViewById<TextView>(Resource.Id.textView3).SetTextSize(Android.Util.ComplexUnitType.Dip, (float)MainActivity.TextSize);
            this.rootView.FindViewById<TextView>(Resource.Id.textView7).SetTextSize(Android.Util.ComplexUnitType.Dip, (float)MainActivity.TextSize);

            this.rootView.FindViewById<TextView>(Resource.Id.textView1).SetTextSize(Android.Util.ComplexUnitType.Dip, (float)MainActivity.TextSize);
            this.rootView.FindViewById<TextView>(Resource.Id.text_set).SetTextSize(Android.Util.ComplexUnitType.Dip, (float)MainActivity.TextSize);
            this.rootView.FindViewById<TextView>(Resource.Id.textView2).SetTextSize(Android.Util.ComplexUnitType.Dip, (float)MainActivity.TextSize);
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
            // Reports the chosen value, or 0 if confirm was never pressed.
            Menu_service_fr.SetDialogResult(result);
        }

        public override void OnCancel(IDialogInterface dialog)
        {
            base.OnCancel(dialog);
            // -1 tells the menu the dialog was cancelled.
            Menu_service_fr.SetDialogResult(-1);
        }

        /// <summary>
        /// Needs OnStart to have run, since DialogCurrent is assigned there.
        /// </summary>
        public void SetDialogCurrent(int _data)
        {
            if (this.dop_val == -1)
                this.DialogCurrent.TextFormatted = this.activity.GetConvertValue(_data, 0, false, true, this.req_type);
            else
                this.DialogCurrent.TextFormatted = this.activity.GetConvertValue(_data, this.dop_val, false, true, this.req_type);
        }
    }
}
