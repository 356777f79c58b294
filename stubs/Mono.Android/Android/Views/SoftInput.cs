// Stand-in for Android: soft input modes of a window.
using System;

namespace Android.Views
{
    [Flags]
    public enum SoftInput { StateAlwaysVisible = 5 }
}
