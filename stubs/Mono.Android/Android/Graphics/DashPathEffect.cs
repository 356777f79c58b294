// Stand-in for Android: android.graphics.DashPathEffect (only visual; nothing stored).
namespace Android.Graphics
{
    public class DashPathEffect : PathEffect
    {
        public DashPathEffect(float[] intervals, float phase) { }
    }
}
