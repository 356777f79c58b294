// Stand-in for Android: android.view.LayoutInflater, building views from Resources/layout/<name>.xml next to the app.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Widget;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly XNamespace A = "http://schemas.android.com/apk/res/android";
        static readonly ConcurrentDictionary<int, XElement> layouts = new ConcurrentDictionary<int, XElement>();
        readonly Context context;

        LayoutInflater(Context context) { this.context = context; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public virtual View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public virtual View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            XElement top = Layout(resource);
            if (top.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot) throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                AddChildren(top, root);
                return root;
            }
            View view = Build(top);
            if (root == null) return view;
            var p = root.Convert(Params(top));
            if (attachToRoot) { root.AddView(view, p); return root; }
            view.LayoutParameters = p;
            return view;
        }

        static XElement Layout(int resource) => layouts.GetOrAdd(resource, id =>
        {
            string name = ResourceTable.Name(id) ?? throw new Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
            string file = Path.Combine(ResourceTable.Folder, "layout", name + ".xml");
            // aapt takes lower-case file names only: a capitalised layout name is an alias (values/layouts.xml) of its lower-case file
            if (!File.Exists(file)) file = Path.Combine(ResourceTable.Folder, "layout", name.ToLowerInvariant() + ".xml");
            if (!File.Exists(file)) throw new Resources.NotFoundException("Layout file not found: " + file);
            return XDocument.Load(file).Root;
        });

        View Build(XElement e)
        {
            if (e.Name.LocalName == "include")
            {
                string layout = (string)e.Attribute("layout") ?? "";
                // The included layout is inflated with no root, so an included merge layout throws
                // here, where Android allows it. Its size comes only from the include tag, and is
                // wrap_content when that tag has none, where Android then uses the sizes on the
                // layout's own root.
                View included = Inflate(ResourceTable.Id("layout", layout.Substring(layout.IndexOf('/') + 1)), null, false);
                SetId(included, Attr(e, "id"));
                return included;
            }
            View v = Create(e.Name.LocalName);
            SetId(v, Attr(e, "id"));
            if (Attr(e, "visibility") is string vis) v.Visibility = vis == "gone" ? ViewStates.Gone : vis == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            if (Attr(e, "enabled") == "false") v.Enabled = false;
            if (Attr(e, "clickable") is string click) v.Clickable = click == "true";
            if (Attr(e, "background") is string bg && bg.StartsWith("@")) v.BackgroundName = bg.Substring(bg.IndexOf('/') + 1);
            if (v is TextView tv && Attr(e, "text") is string text) tv.Text = ResourceTable.Text(text);
            if (v is CompoundButton cb && Attr(e, "checked") == "true") cb.Checked = true;
            if (v is ImageView iv && Attr(e, "src") is string src && src.StartsWith("@")) iv.ImageName = src.Substring(src.IndexOf('/') + 1);
            if (v is LinearLayout ll && Attr(e, "orientation") is string o) ll.Orientation = o == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
            if (v is ProgressBar pb)
            {
                if (Attr(e, "max") is string max) pb.Max = int.Parse(max);
                if (Attr(e, "progress") is string progress) pb.Progress = int.Parse(progress);
            }
            if (v is ViewGroup g) AddChildren(e, g);
            return v;
        }

        void AddChildren(XElement e, ViewGroup parent)
        {
            foreach (XElement c in e.Elements())
            {
                // The tag is dropped, where Android gives focus to its parent view.
                if (c.Name.LocalName == "requestFocus") continue;
                parent.AddView(Build(c), parent.Convert(Params(c)));
            }
        }

        /// <summary>
        /// Any other tag, a fully qualified custom view class among them, throws here, where
        /// Android builds any view class named.
        /// </summary>
        View Create(string element) => element switch
        {
            "LinearLayout" => new LinearLayout(context),
            "RelativeLayout" => new RelativeLayout(context),
            "FrameLayout" => new FrameLayout(context),
            "ScrollView" => new ScrollView(context),
            "TextView" => new TextView(context),
            "EditText" => new EditText(context),
            "Button" => new Button(context),
            "ImageView" => new ImageView(context),
            "ImageButton" => new ImageButton(context),
            "CheckBox" => new CheckBox(context),
            "Switch" => new Switch(context),
            "RadioButton" => new RadioButton(context),
            "RadioGroup" => new RadioGroup(context),
            "SeekBar" => new SeekBar(context),
            "ProgressBar" => new ProgressBar(context),
            "NumberPicker" => new NumberPicker(context),
            "ListView" => new ListView(context),
            "GridView" => new GridView(context),
            "Spinner" => new Spinner(context),
            "View" => new View(context),
            _ => throw new InflateException("Binary XML file: error inflating class " + element),
        };

        static ViewGroup.LayoutParams Params(XElement e) => new ViewGroup.LayoutParams(Size(Attr(e, "layout_width")), Size(Attr(e, "layout_height")));

        static int Size(string s)
        {
            // A missing size gives wrap_content, where Android throws RuntimeException.
            if (s == null || s == "wrap_content") return ViewGroup.LayoutParams.WrapContent;
            if (s == "match_parent" || s == "fill_parent") return ViewGroup.LayoutParams.MatchParent;
            string number = s.TrimEnd('d', 'i', 'p', 's', 'x');
            // Every unit but px is scaled by a fixed 3, where Android scales dp by the screen
            // density and sp also by the font scale.
            return float.TryParse(number, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? (int)(f * (s.EndsWith("px") ? 1 : 3)) : ViewGroup.LayoutParams.WrapContent;
        }

        static string Attr(XElement e, string name) => (string)e.Attribute(A + name);

        static void SetId(View v, string reference)
        {
            int id = reference == null ? 0 : ResourceTable.Id("id", reference.Substring(reference.IndexOf('/') + 1));
            if (id != 0) v.Id = id;
        }
    }
}
