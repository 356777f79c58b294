// Stand-in for Android: java.lang.String, a CharSequence holding a .NET string.
using System.Collections;
using System.Collections.Generic;

namespace Java.Lang
{
    public sealed class String : Object, ICharSequence
    {
        public String(string value) : base(value ?? "") { }
        public IEnumerator<char> GetEnumerator() => ((string)Boxed).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
