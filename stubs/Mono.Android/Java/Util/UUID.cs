// Stand-in for Android: java.util.UUID with value equality.
using System;

namespace Java.Util
{
    public sealed class UUID : Java.Lang.Object
    {
        UUID(Guid value) : base(value) { }
        public static UUID FromString(string name) => new UUID(Guid.Parse(name));
    }
}
