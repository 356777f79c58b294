// Stand-in for Android: android.widget.ProgressBar; Progress stays within 0..Max.
using System;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class ProgressBar : View
    {
        int max = 100, progress;

        public ProgressBar(Context context) : base(context) { }

        /// <summary>
        /// This stub stores the value unchecked, while Android keeps it within 0..Max.
        /// </summary>
        public virtual int SecondaryProgress { get; set; }

        public virtual int Max
        {
            get => max;
            set { max = Math.Max(0, value); if (progress > max) progress = max; }
        }

        public virtual int Progress { get => progress; set => SetProgress(value, false); }

        internal void SetProgress(int value, bool fromUser)
        {
            value = Math.Max(0, Math.Min(max, value));
            if (value == progress) return;
            progress = value;
            OnProgressChanged(fromUser);
        }

        internal virtual void OnProgressChanged(bool fromUser) { }
    }
}
