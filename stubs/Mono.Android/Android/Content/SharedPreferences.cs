// Stand-in for Android: shared preferences kept in a file "<name>.prefs" under $IXBENEX_DATA (default: <temp>/ixbenex).
// One line per key: type, key and value separated by tabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Android.Content
{
    sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferences> open = new Dictionary<string, SharedPreferences>();
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly string file;

        internal static string Folder => Environment.GetEnvironmentVariable("IXBENEX_DATA") is string d && d != "" ? d : Path.Combine(Path.GetTempPath(), "ixbenex");

        internal static SharedPreferences Get(string name)
        {
            string file = Path.Combine(Folder, name + ".prefs");
            lock (open) return open.TryGetValue(file, out var p) ? p : open[file] = new SharedPreferences(file);
        }

        SharedPreferences(string file)
        {
            this.file = file;
            if (!File.Exists(file)) return;
            foreach (var f in File.ReadAllLines(file).Select(l => l.Split('\t')).Where(f => f.Length == 3))
            {
                string v = Unescape(f[2]);
                values[f[1]] = f[0] == "int" ? int.Parse(v) : f[0] == "bool" ? bool.Parse(v) : (object)v;
            }
        }

        /// <summary>
        /// A stored value of another type throws InvalidCastException here, not the
        /// ClassCastException Android throws.
        /// </summary>
        public bool GetBoolean(string key, bool defValue) { lock (values) return values.TryGetValue(key, out var v) ? (bool)v : defValue; }
        public int GetInt(string key, int defValue) { lock (values) return values.TryGetValue(key, out var v) ? (int)v : defValue; }
        public string GetString(string key, string defValue) { lock (values) return values.TryGetValue(key, out var v) ? (string)v : defValue; }
        public ISharedPreferencesEditor Edit() => new Editor(this);

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s) => System.Text.RegularExpressions.Regex.Replace(s, @"\\(.)", m => m.Groups[1].Value switch { "t" => "\t", "n" => "\n", "r" => "\r", var c => c });

        void Save(Dictionary<string, object> changes)
        {
            lock (values)
            {
                foreach (var c in changes)
                    if (c.Value == null) values.Remove(c.Key); else values[c.Key] = c.Value;
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllLines(file + ".tmp", values.Select(v => (v.Value is int ? "int" : v.Value is bool ? "bool" : "string") + "\t" + v.Key + "\t" + Escape(v.Value.ToString())));
                File.Move(file + ".tmp", file, true);
            }
        }

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences prefs;
            readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            public Editor(SharedPreferences prefs) { this.prefs = prefs; }
            public ISharedPreferencesEditor PutBoolean(string key, bool value) { changes[key] = value; return this; }
            public ISharedPreferencesEditor PutInt(string key, int value) { changes[key] = value; return this; }
            public ISharedPreferencesEditor PutString(string key, string value) { changes[key] = value; return this; }
            /// <summary>
            /// Returns true or lets the IO error escape, where Android returns false when the write
            /// fails.
            /// </summary>
            public bool Commit() { prefs.Save(changes); changes.Clear(); return true; }
            /// <summary>
            /// Writes the file before it returns, on the calling thread, where Android updates
            /// memory at once and writes the file in the background.
            /// </summary>
            public void Apply() => Commit();
        }
    }
}
