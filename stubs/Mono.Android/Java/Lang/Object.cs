// Stand-in for Android: java.lang.Object; can also box a plain value (a string or a number) as Xamarin does.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IJavaObject, IDisposable
    {
        internal readonly object Boxed;
        public Object() { }
        internal Object(object value) { Boxed = value; }

        public static implicit operator Object(string value) => value == null ? null : new Object(value);
        public static explicit operator sbyte(Object value) => unchecked((sbyte)Convert.ToInt64(value.Boxed));

        public override string ToString() => Boxed != null ? Boxed.ToString() : GetType().FullName + "@" + GetHashCode().ToString("x");
        public override bool Equals(object o) => Boxed != null ? o is Object other && Boxed.Equals(other.Boxed) : ReferenceEquals(this, o);
        public override int GetHashCode() => Boxed != null ? Boxed.GetHashCode() : base.GetHashCode();
        public void Dispose() { }
    }
}
