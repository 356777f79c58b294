// Stand-in for Android: android.widget.LinearLayout; its children get LinearLayout.LayoutParams.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }

        public virtual Orientation Orientation { get; set; }
        /// <summary>
        /// This stub ignores the gravity, while Android positions the children within the layout by
        /// it.
        /// </summary>
        public virtual void SetGravity(GravityFlags gravity) { }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() =>
            Orientation == Orientation.Horizontal ? new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent) : new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;
        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => p is MarginLayoutParams m ? new LayoutParams(m) : new LayoutParams(p);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public LayoutParams(MarginLayoutParams source) : base(source) { }

            public float Weight { get; set; }
            public GravityFlags Gravity { get; set; }
        }
    }
}
