// Stands in for Xamarin.Android's Mono.Android (namespace Android.Views): the part of Android's resource system
// that LayoutInflater uses. Not an Android API: it reads <AppDirectory>/Resources/layout/<name>.xml, the name
// found from the app's resource table (a class named Resource with nested classes Layout and Id, as the
// Xamarin build generates it), and builds the views of the stand-in from it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using Android.Content;
using Android.Runtime;

namespace Android.Views
{
    public static class LayoutXml
    {
        const string AndroidNamespace = "http://schemas.android.com/apk/res/android";

        static readonly object sync = new object();
        static Type resourceType;
        static Dictionary<int, string> layoutNames;
        static Dictionary<string, int> idValues;
        static readonly Dictionary<string, int> generatedIds = new Dictionary<string, int>();

        static readonly string[] shortNameNamespaces =
        {
            "Android.Widget", "Android.Views", "Android.Webkit"
        };

        static readonly Dictionary<string, string> qualifiedNames = new Dictionary<string, string>
        {
            { "android.support.v4.widget.SwipeRefreshLayout", "Android.Support.V4.Widget.SwipeRefreshLayout" },
            { "com.meldevel.timessquare.CalendarPickerView", "MeldeVel.TimesSquare.CalendarPickerView" },
            { "android.webkit.WebView", "Android.Webkit.WebView" }
        };

        // Builds the layout with the given resource id; follows LayoutInflater.inflate(int, ViewGroup, boolean).
        public static View Inflate(Context context, int layoutId, ViewGroup root, bool attachToRoot)
        {
            View framework = InflateFrameworkLayout(context, layoutId);
            if (framework != null)
                return Finish(framework, root, attachToRoot);

            string name = LayoutName(layoutId);
            if (name == null)
                throw new InflateException("Resource ID #0x" + layoutId.ToString("x") + " is not a layout of the app");
            return InflateByName(context, name, root, attachToRoot);
        }

        // The name of a view id in the app's resource table (or of an id given out for an unknown name), or null.
        public static string IdName(int id)
        {
            lock (sync)
            {
                LoadTable();
                foreach (KeyValuePair<string, int> pair in idValues ?? new Dictionary<string, int>())
                    if (pair.Value == id)
                        return pair.Key;
                foreach (KeyValuePair<string, int> pair in generatedIds)
                    if (pair.Value == id)
                        return pair.Key;
            }
            Type frameworkIds = typeof(LayoutXml).Assembly.GetType("Android.Resource+Id");
            if (frameworkIds != null)
                foreach (FieldInfo field in frameworkIds.GetFields(BindingFlags.Public | BindingFlags.Static))
                    if (field.FieldType == typeof(int) && (int)field.GetValue(null) == id)
                        return "android:" + field.Name;
            return null;
        }

        // The value of the id named name (Resource.Id.name), or a generated id kept for that name.
        public static int IdValue(string name)
        {
            lock (sync)
            {
                LoadTable();
                if (idValues != null && idValues.TryGetValue(name, out int value))
                    return value;
                if (!generatedIds.TryGetValue(name, out value))
                {
                    value = View.GenerateViewId();
                    generatedIds[name] = value;
                }
                return value;
            }
        }

        static View Finish(View view, ViewGroup root, bool attachToRoot)
        {
            if (root != null)
            {
                if (attachToRoot)
                {
                    root.AddView(view);
                    return root;
                }
                view.LayoutParameters = root.GenerateLayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            }
            return view;
        }

        static View InflateByName(Context context, string name, ViewGroup root, bool attachToRoot)
        {
            XmlElement element = LoadLayout(name);
            if (element.LocalName == "merge")
            {
                if (root == null || !attachToRoot)
                    throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                InflateChildren(context, element, root);
                return root;
            }

            View view = CreateView(context, element);
            if (root != null)
                view.LayoutParameters = root.GenerateLayoutParams(LayoutSize(element, "layout_width"), LayoutSize(element, "layout_height"));
            InflateChildren(context, element, view);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        static void InflateChildren(Context context, XmlElement element, View parent)
        {
            foreach (XmlElement child in element.ChildNodes.OfType<XmlElement>())
            {
                // Android makes the enclosing view request focus for <requestFocus>; here the
                // element is skipped and focus does not change.
                if (child.LocalName == "requestFocus")
                    continue;
                ViewGroup group = parent as ViewGroup;
                if (group == null)
                    throw new InflateException("<" + child.LocalName + "> is inside <" + element.LocalName + ">, which is not a ViewGroup");

                if (child.LocalName == "include")
                {
                    Include(context, child, group);
                    continue;
                }
                if (child.LocalName == "merge")
                    throw new InflateException("<merge /> must be the root element");

                View view = CreateView(context, child);
                view.LayoutParameters = group.GenerateLayoutParams(LayoutSize(child, "layout_width"), LayoutSize(child, "layout_height"));
                InflateChildren(context, child, view);
                group.AddView(view);
            }
        }

        static void Include(Context context, XmlElement include, ViewGroup parent)
        {
            string reference = include.GetAttribute("layout");
            if (!reference.StartsWith("@layout/", StringComparison.Ordinal))
                throw new InflateException("You must specify a valid layout reference. The layout ID " + reference + " is not valid.");
            XmlElement element = LoadLayout(reference.Substring("@layout/".Length));
            if (element.LocalName == "merge")
            {
                InflateChildren(context, element, parent);
                return;
            }

            View view = CreateView(context, element);
            string idOverride = AndroidAttribute(include, "id");
            if (idOverride != null)
                view.Id = ParseId(idOverride);
            string visibilityOverride = AndroidAttribute(include, "visibility");
            if (visibilityOverride != null)
                view.Visibility = ParseVisibility(visibilityOverride);
            XmlElement sizeSource = AndroidAttribute(include, "layout_width") != null ? include : element;
            view.LayoutParameters = parent.GenerateLayoutParams(LayoutSize(sizeSource, "layout_width"), LayoutSize(sizeSource, "layout_height"));
            InflateChildren(context, element, view);
            parent.AddView(view);
        }

        static View CreateView(Context context, XmlElement element)
        {
            Type type = ViewType(element.LocalName);
            if (type == null)
                throw new InflateException("Error inflating class " + element.LocalName);

            View view;
            // Android always calls the (Context, IAttributeSet) constructor with the layout's
            // attributes. Here the one-argument constructor is tried first, and the other gets a
            // null attribute set, so a view that reads its XML attributes in its constructor sees
            // none of them.
            ConstructorInfo withContext = type.GetConstructor(new[] { typeof(Context) });
            if (withContext != null)
                view = (View)withContext.Invoke(new object[] { context });
            else
            {
                ConstructorInfo withAttributes = type.GetConstructor(new[] { typeof(Context), typeof(Android.Util.IAttributeSet) });
                if (withAttributes == null)
                    throw new InflateException("Error inflating class " + element.LocalName + ": no (Context) constructor");
                view = (View)withAttributes.Invoke(new object[] { context, null });
            }

            ApplyAttributes(view, element);
            return view;
        }

        static void ApplyAttributes(View view, XmlElement element)
        {
            string value = AndroidAttribute(element, "id");
            if (value != null)
                view.Id = view.LayoutId = ParseId(value);

            value = AndroidAttribute(element, "visibility");
            if (value != null)
                view.Visibility = ParseVisibility(value);

            if (view is Android.Widget.TextView textView)
            {
                // The attribute text is assigned as written, so "@string/title" shows literally
                // instead of being resolved to the string resource as Android does. Attributes
                // other than id, visibility, text, hint and orientation are ignored.
                value = AndroidAttribute(element, "text");
                if (value != null)
                    textView.Text = value;
                value = AndroidAttribute(element, "hint");
                if (value != null)
                    textView.Hint = value;
            }

            if (view is Android.Widget.LinearLayout linearLayout)
            {
                value = AndroidAttribute(element, "orientation");
                if (value != null)
                    linearLayout.Orientation = value == "vertical" ? Android.Widget.Orientation.Vertical : Android.Widget.Orientation.Horizontal;
            }
        }

        static string AndroidAttribute(XmlElement element, string localName)
        {
            XmlAttribute attribute = element.GetAttributeNode(localName, AndroidNamespace);
            if (attribute == null)
                attribute = element.Attributes.OfType<XmlAttribute>().FirstOrDefault(a => a.Prefix == "android" && a.LocalName == localName);
            return attribute?.Value;
        }

        static int LayoutSize(XmlElement element, string localName)
        {
            string value = AndroidAttribute(element, localName);
            switch (value)
            {
                case null:
                case "wrap_content":
                    return ViewGroup.LayoutParams.WrapContent;
                case "match_parent":
                case "fill_parent":
                    return ViewGroup.LayoutParams.MatchParent;
                default:
                    // Units are dropped and the leading number is used as pixels: "16dp" gives 16,
                    // where Android at this screen's density of 2 gives 32. "@dimen/margin" and
                    // "-4dp" have no leading digit and give 0. Margins and weights are never read.
                    string digits = new string(value.TakeWhile(c => char.IsDigit(c) || c == '.').ToArray());
                    return double.TryParse(digits, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double size) ? (int)size : 0;
            }
        }

        static ViewStates ParseVisibility(string value)
        {
            switch (value)
            {
                case "invisible":
                    return ViewStates.Invisible;
                case "gone":
                    return ViewStates.Gone;
                default:
                    return ViewStates.Visible;
            }
        }

        static int ParseId(string value)
        {
            if (value.StartsWith("@android:id/", StringComparison.Ordinal))
                return FrameworkId(value.Substring("@android:id/".Length));
            if (value.StartsWith("@+id/", StringComparison.Ordinal))
                return IdValue(value.Substring("@+id/".Length));
            if (value.StartsWith("@id/", StringComparison.Ordinal))
                return IdValue(value.Substring("@id/".Length));
            throw new InflateException("Not an id reference: " + value);
        }

        static int FrameworkId(string name)
        {
            Type frameworkIds = typeof(LayoutXml).Assembly.GetType("Android.Resource+Id");
            FieldInfo field = frameworkIds?.GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => string.Equals(f.Name, name.Replace("_", ""), StringComparison.OrdinalIgnoreCase));
            if (field != null)
                return (int)field.GetValue(null);
            return IdValue("android:" + name);
        }

        static Type ViewType(string elementName)
        {
            Assembly own = typeof(LayoutXml).Assembly;
            if (qualifiedNames.TryGetValue(elementName, out string typeName))
                return own.GetType(typeName);
            // Android loads any fully qualified view class. Here a dotted name works only if it is
            // listed in qualifiedNames or starts with "android.", which keeps just the last part
            // ("android.widget.Button" becomes Button). Any other custom view fails with "Error
            // inflating class".
            if (elementName.Contains("."))
            {
                if (elementName.StartsWith("android.", StringComparison.Ordinal))
                    return ViewType(elementName.Substring(elementName.LastIndexOf('.') + 1));
                return null;
            }
            foreach (string ns in shortNameNamespaces)
            {
                Type type = own.GetType(ns + "." + elementName);
                if (type != null && typeof(View).IsAssignableFrom(type) && !type.IsAbstract)
                    return type;
            }
            return null;
        }

        // android.R.layout.simple_list_item_1 and simple_spinner_dropdown_item: one TextView with id android.R.id.text1.
        static View InflateFrameworkLayout(Context context, int layoutId)
        {
            Assembly own = typeof(LayoutXml).Assembly;
            Type frameworkLayouts = own.GetType("Android.Resource+Layout");
            if (frameworkLayouts == null)
                return null;
            // Every id in Android.Resource.Layout becomes a single TextView with id text1, whereas
            // Android inflates the framework layout's own tree for each id.
            bool isFramework = frameworkLayouts.GetFields(BindingFlags.Public | BindingFlags.Static)
                .Any(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == layoutId);
            if (!isFramework)
                return null;
            Android.Widget.TextView text = new Android.Widget.TextView(context);
            text.Id = FrameworkId("text1");
            return text;
        }

        static XmlElement LoadLayout(string name)
        {
            // Only Resources/layout is searched, so configuration folders such as layout-land are
            // never chosen the way Android would choose them.
            string folder = Path.Combine(StandIn.AppDirectory ?? AppContext.BaseDirectory, "Resources", "layout");
            string path = Path.Combine(folder, name + ".xml");
            if (!File.Exists(path) && Directory.Exists(folder))
                path = Directory.GetFiles(folder, "*.xml")
                    .FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)) ?? path;
            if (!File.Exists(path))
                throw new InflateException("Layout file not found: " + path);
            XmlDocument document = new XmlDocument();
            document.Load(path);
            return document.DocumentElement;
        }

        static string LayoutName(int layoutId)
        {
            lock (sync)
            {
                LoadTable();
                if (layoutNames != null && layoutNames.TryGetValue(layoutId, out string name))
                    return name;
                return null;
            }
        }

        static void LoadTable()
        {
            if (resourceType != null)
                return;
            Assembly own = typeof(LayoutXml).Assembly;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly == own || assembly.IsDynamic)
                    continue;
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException exception)
                {
                    types = exception.Types.Where(t => t != null).ToArray();
                }
                foreach (Type type in types)
                {
                    if (type.Name != "Resource" || type.IsNested)
                        continue;
                    Type layout = type.GetNestedType("Layout");
                    Type id = type.GetNestedType("Id");
                    if (layout == null || id == null)
                        continue;
                    resourceType = type;
                    layoutNames = new Dictionary<int, string>();
                    foreach (FieldInfo field in layout.GetFields(BindingFlags.Public | BindingFlags.Static))
                        if (field.FieldType == typeof(int))
                            layoutNames[(int)field.GetValue(null)] = field.Name;
                    idValues = new Dictionary<string, int>();
                    foreach (FieldInfo field in id.GetFields(BindingFlags.Public | BindingFlags.Static))
                        if (field.FieldType == typeof(int))
                            idValues[field.Name] = (int)field.GetValue(null);
                    return;
                }
            }
        }
    }
}
