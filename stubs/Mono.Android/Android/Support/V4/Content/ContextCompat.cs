// Stands in for the Android support library's ContextCompat (namespace Android.Support.V4.Content), as bound for
// Xamarin.Android: permission checks (granted when the app's manifest declares the permission, else denied) and
// colour resources (read from the app's Resources/values/*.xml by the name in its Resource.Color table).
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;

namespace Android.Support.V4.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        protected ContextCompat()
        {
        }

        public static Permission CheckSelfPermission(Context context, string permission)
        {
            if (permission == null)
                throw new Java.Lang.IllegalArgumentException("permission is null");
            // The context is ignored and a permission counts as granted whenever the app's
            // manifest declares it, whereas on Android 6 and later a dangerous permission also
            // needs the user's grant at run time.
            return AppManifest.DeclaresPermission(permission) ? Permission.Granted : Permission.Denied;
        }

        /// <summary>The colour (ARGB int) of the app's colour resource <paramref name="id"/>.</summary>
        public static int GetColor(Context context, int id)
        {
            string name = ColorName(id);
            if (name == null)
                throw new Java.Lang.RuntimeException("Resources$NotFoundException: Resource ID #0x" + id.ToString("x"));
            string folder = Path.Combine(StandIn.AppDirectory ?? AppContext.BaseDirectory, "Resources", "values");
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder, "*.xml"))
                {
                    var doc = new XmlDocument();
                    doc.Load(file);
                    foreach (XmlNode node in doc.GetElementsByTagName("color"))
                    {
                        var e = (XmlElement)node;
                        if (e.GetAttribute("name") == name)
                            return ParseColor(e.InnerText.Trim(), id);
                    }
                }
            }
            throw new Java.Lang.RuntimeException("Resources$NotFoundException: Resource ID #0x" + id.ToString("x") + " (color/" + name + ") has no value");
        }

        static int ParseColor(string value, int id)
        {
            if (value.StartsWith("#", StringComparison.Ordinal))
            {
                string hex = value.Substring(1);
                if (hex.Length == 3 || hex.Length == 4)
                {
                    string expanded = string.Empty;
                    foreach (char c in hex)
                        expanded += new string(c, 2);
                    hex = expanded;
                }
                uint argb;
                if ((hex.Length == 6 || hex.Length == 8) && uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out argb))
                    return unchecked((int)(hex.Length == 6 ? 0xFF000000 | argb : argb));
            }
            // Only literal "#" colours parse here, so a value that refers to another resource,
            // such as "@color/accent", throws, whereas Android resolves the reference.
            throw new Java.Lang.RuntimeException("Resources$NotFoundException: Resource ID #0x" + id.ToString("x") + " is not a colour: " + value);
        }

        static string ColorName(int id)
        {
            Assembly own = typeof(ContextCompat).Assembly;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly == own || assembly.IsDynamic)
                    continue;
                foreach (Type type in StandIn.SafeTypes(assembly))
                {
                    if (type.Name != "Resource" || type.IsNested)
                        continue;
                    Type colors = type.GetNestedType("Color");
                    if (colors == null)
                        continue;
                    foreach (FieldInfo field in colors.GetFields(BindingFlags.Public | BindingFlags.Static))
                        if (field.FieldType == typeof(int) && (int)field.GetValue(null) == id)
                            return field.Name;
                }
            }
            return null;
        }
    }
}
