// Stand-in for Android: java.lang.CharSequence; ToString gives the text.
using System.Collections.Generic;

namespace Java.Lang
{
    public interface ICharSequence : IEnumerable<char>, Android.Runtime.IJavaObject { }
}
