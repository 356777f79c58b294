// Stand-in for Android: android.widget.RelativeLayout; its children get RelativeLayout.LayoutParams (rules only stored).
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }

        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;
        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => p is MarginLayoutParams m ? new LayoutParams(m) : new LayoutParams(p);

        public new class LayoutParams : MarginLayoutParams
        {
            readonly int[] rules = new int[16];

            public LayoutParams(int w, int h) : base(w, h) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public LayoutParams(MarginLayoutParams source) : base(source) { }

            public virtual void AddRule(LayoutRules verb) => rules[(int)verb] = -1;
            public virtual void AddRule(LayoutRules verb, int subject) => rules[(int)verb] = subject;
            public virtual void RemoveRule(LayoutRules verb) => rules[(int)verb] = 0;
        }
    }
}
