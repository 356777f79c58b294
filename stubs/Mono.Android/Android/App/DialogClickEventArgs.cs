// Stand-in for Android: the button of a dialog that was pressed (Which: -1 positive, -2 negative).
using System;

namespace Android.App
{
    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }
}
