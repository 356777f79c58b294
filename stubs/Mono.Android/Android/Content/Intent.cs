// Stand-in for Android: android.content.Intent. An explicit intent carries the activity class as ComponentType.
using System.Collections.Generic;

namespace Android.Content
{
    public class Intent : Java.Lang.Object
    {
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, System.Type type) { ComponentType = type; }

        public virtual string Action { get; set; }
        /// <summary>
        /// Setting Data leaves Type as it is, while Android's setData clears the type.
        /// </summary>
        public virtual Net.Uri Data { get; set; }
        public virtual string Type { get; private set; }
        // Stand-in only: the activity class of an explicit intent.
        public System.Type ComponentType { get; }

        public static Intent CreateChooser(Intent target, string title) => new Intent(ActionChooser).PutExtra(ExtraIntent, target).PutExtra(ExtraTitle, title);

        /// <summary>
        /// Data is kept here, whereas Android's setType clears any data set before.
        /// </summary>
        public virtual Intent SetType(string type) { Type = type; return this; }
        public virtual Intent PutExtra(string name, string value) => Put(name, value);
        public virtual Intent PutExtra(string name, string[] value) => Put(name, value);
        public virtual Intent PutExtra(string name, bool value) => Put(name, value);
        internal Intent PutExtra(string name, Java.Lang.Object value) => Put(name, value);
        Intent Put(string name, object value) { extras[name] = value; return this; }

        public virtual string GetStringExtra(string name) => extras.TryGetValue(name, out var v) ? v as string : null;
        public virtual bool GetBooleanExtra(string name, bool defaultValue) => extras.TryGetValue(name, out var v) && v is bool b ? b : defaultValue;
        public virtual Java.Lang.Object GetParcelableExtra(string name) => extras.TryGetValue(name, out var v) ? v as Java.Lang.Object : null;
        internal object Extra(string name) => extras.TryGetValue(name, out var v) ? v : null;
    }
}
