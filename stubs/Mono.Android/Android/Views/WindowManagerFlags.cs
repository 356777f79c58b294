// Stand-in for Android: WindowManager.LayoutParams flags.
using System;

namespace Android.Views
{
    [Flags]
    public enum WindowManagerFlags { KeepScreenOn = 128 }
}
