// Stand-in for Android: android.view.Gravity values.
using System;

namespace Android.Views
{
    [Flags]
    public enum GravityFlags { NoGravity = 0, CenterHorizontal = 1, Left = 3, CenterVertical = 16, Center = 17, Top = 48 }
}
