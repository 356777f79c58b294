// Stand-in for Android: android.widget.CompoundButton. Setting Checked raises CheckedChange when it changes; a click toggles first.
using System;
using Android.Content;

namespace Android.Widget
{
    public abstract class CompoundButton : Button
    {
        bool isChecked, broadcasting;

        protected CompoundButton(Context context) : base(context) { }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                OnCheckedChanged();
                if (broadcasting) return;
                broadcasting = true;
                try { CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value)); }
                finally { broadcasting = false; }
            }
        }

        internal virtual void OnCheckedChanged() { }
        public virtual void Toggle() => Checked = !Checked;

        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }
}
