// Stand-in for Android: android.widget.NumberPicker; Value stays within MinValue..MaxValue, ValueChanged only for user changes.
using System;
using Android.Content;

namespace Android.Widget
{
    public class NumberPicker : LinearLayout
    {
        int min, max, value;

        public NumberPicker(Context context) : base(context) { }

        public event EventHandler<ValueChangeEventArgs> ValueChanged;

        /// <summary>
        /// Android's NumberPicker throws IllegalArgumentException for a negative MinValue or
        /// MaxValue, but this stub accepts one.
        /// </summary>
        public virtual int MinValue { get => min; set { min = value; if (this.value < min) this.value = min; } }
        public virtual int MaxValue { get => max; set { max = value; if (this.value > max) this.value = max; } }
        public virtual int Value { get => value; set => this.value = Math.Max(min, Math.Min(max, value)); }

        // A value picked by the user.
        internal void Pick(int newValue)
        {
            int old = value;
            Value = newValue;
            if (value != old) ValueChanged?.Invoke(this, new ValueChangeEventArgs(this, old, value));
        }

        public class ValueChangeEventArgs : EventArgs
        {
            public ValueChangeEventArgs(NumberPicker picker, int oldVal, int newVal) { Picker = picker; OldVal = oldVal; NewVal = newVal; }
            public NumberPicker Picker { get; }
            public int OldVal { get; }
            public int NewVal { get; }
        }
    }
}
