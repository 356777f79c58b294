// Stand-in for Android: android.text.SpannedString, the text before an edit as input filters see it.
using System.Collections;
using System.Collections.Generic;

namespace Android.Text
{
    internal sealed class SpannedString : Java.Lang.Object, ISpanned
    {
        internal static readonly SpannedString Empty = new SpannedString("");
        readonly string text;
        internal SpannedString(string text) { this.text = text; }
        public override string ToString() => text;
        public IEnumerator<char> GetEnumerator() => text.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
