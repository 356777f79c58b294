// Stand-in for Android: java.lang.Exception.
namespace Java.Lang
{
    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
        public Exception(string message, System.Exception cause) : base(message, cause) { }
    }
}
