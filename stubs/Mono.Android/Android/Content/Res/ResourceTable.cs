// Stand-in for Android: the app's resource table, read from its generated Resource class and Resources/values/*.xml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;

namespace Android.Content.Res
{
    internal static class ResourceTable
    {
        internal static Assembly App;
        static readonly object gate = new object();
        static Dictionary<int, (string Kind, string Name)> byId;
        static Dictionary<string, int> byName;
        static Dictionary<string, string> values;

        internal static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        static void Load()
        {
            lock (gate)
            {
                if (byId != null) return;
                Type type = (App != null ? new[] { App } : AppDomain.CurrentDomain.GetAssemblies())
                    .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                    .FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Id") != null && t.GetNestedType("Layout") != null)
                    ?? throw new InvalidOperationException("The app's generated Resource class is not loaded");
                var ids = new Dictionary<int, (string, string)>();
                var names = new Dictionary<string, int>();
                foreach (Type nested in type.GetNestedTypes().Where(n => n.Name != "Styleable"))
                    foreach (FieldInfo f in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.IsLiteral && f.FieldType == typeof(int)))
                    {
                        string kind = nested.Name.ToLowerInvariant();
                        int value = (int)f.GetRawConstantValue();
                        ids[value] = (kind, f.Name);
                        names[kind + "/" + f.Name] = value;
                    }
                var vals = new Dictionary<string, string>();
                // Only the default values folder is read, so qualified folders such as values-fr
                // or values-night never apply, unlike Android's configuration-based lookup.
                string dir = Path.Combine(Folder, "values");
                if (Directory.Exists(dir))
                    foreach (string file in Directory.GetFiles(dir, "*.xml"))
                        foreach (XElement e in XDocument.Load(file).Root.Elements())
                            if ((string)e.Attribute("name") is string n)
                                vals[(e.Name.LocalName == "item" ? (string)e.Attribute("type") : e.Name.LocalName) + "/" + n] = e.Value;
                values = vals;
                byName = names;
                byId = ids;
            }
        }

        internal static string Name(int id) { Load(); return byId.TryGetValue(id, out var r) ? r.Name : null; }

        internal static string IdName(int id) { Load(); return byId.TryGetValue(id, out var r) && r.Kind == "id" ? r.Name : null; }

        internal static int Id(string kind, string name) { Load(); return byName.TryGetValue(kind + "/" + name, out int v) ? v : 0; }

        // Resources.getString: the text of a string, "#aarrggbb" for a colour.
        internal static string GetString(int id)
        {
            Load();
            if (byId.TryGetValue(id, out var r) && values.TryGetValue(r.Kind + "/" + r.Name, out string raw)) return Resolve(r.Kind, raw);
            throw new Resources.NotFoundException("String resource ID #0x" + id.ToString("x"));
        }

        // An attribute value of a layout: "@string/x" (or another reference) or a literal.
        internal static string Text(string raw) => raw != null && raw.StartsWith("@") ? Resolve("string", raw) : raw;

        static string Resolve(string kind, string raw)
        {
            raw = raw.Trim();
            if (raw.StartsWith("@"))
            {
                string[] parts = raw.Substring(1).Split('/');
                Load();
                if (parts.Length == 2 && values.TryGetValue(parts[0] + "/" + parts[1], out string target)) return Resolve(parts[0], target);
                // Only white and black among framework colours are known, so any other
                // android:color reference, such as holo_red_dark, gives transparent here, unlike
                // Android.
                if (parts[0] == "android:color") raw = parts[1] == "white" ? "#ffffffff" : parts[1] == "black" ? "#ff000000" : "#00000000";
                else return raw;
            }
            return kind == "color" ? Colour(raw) : kind == "string" ? Unescape(raw) : raw;
        }

        static string Colour(string raw)
        {
            string h = raw.TrimStart('#').ToLowerInvariant();
            if (h.Length <= 4) h = string.Concat(h.Select(c => new string(c, 2)));
            return "#" + (h.Length == 6 ? "ff" + h : h);
        }

        static string Unescape(string raw)
        {
            if (raw.Length > 1 && raw[0] == '"' && raw[raw.Length - 1] == '"') raw = raw.Substring(1, raw.Length - 2);
            else raw = string.Join(" ", raw.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
            var sb = new StringBuilder();
            for (int i = 0; i < raw.Length; i++)
            {
                if (raw[i] != '\\' || i + 1 == raw.Length) { sb.Append(raw[i]); continue; }
                char c = raw[++i];
                sb.Append(c == 'n' ? '\n' : c == 't' ? '\t' : c);
            }
            return sb.ToString();
        }
    }
}
