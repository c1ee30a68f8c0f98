// Stands in for Xamarin.Android's Mono.Android (namespace Android.Content): not an Android type; the part of the
// package manager that reads the app's manifest (<StandIn.AppDirectory>/Properties/AndroidManifest.xml): the
// package name, the permissions it declares (uses-permission) and its version name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Android.Runtime;

namespace Android.Content
{
    internal static class AppManifest
    {
        const string AndroidNs = "http://schemas.android.com/apk/res/android";
        static readonly object sync = new object();
        static string loadedPath;
        static string package;
        static string versionName;
        static HashSet<string> permissions = new HashSet<string>();

        static void Load()
        {
            string path = System.IO.Path.Combine(StandIn.AppDirectory ?? AppContext.BaseDirectory, "Properties", "AndroidManifest.xml");
            lock (sync)
            {
                if (path == loadedPath)
                    return;
                loadedPath = path;
                package = null;
                versionName = null;
                permissions = new HashSet<string>();
                if (!File.Exists(path))
                    return;
                var doc = new XmlDocument();
                doc.Load(path);
                XmlElement root = doc.DocumentElement;
                if (root == null)
                    return;
                package = NullIfEmpty(root.GetAttribute("package"));
                versionName = NullIfEmpty(root.GetAttribute("versionName", AndroidNs));
                foreach (XmlNode node in root.ChildNodes)
                {
                    var e = node as XmlElement;
                    // Both elements count alike here, whereas Android applies
                    // uses-permission-sdk-23 only on devices at API level 23 or above.
                    if (e != null && (e.LocalName == "uses-permission" || e.LocalName == "uses-permission-sdk-23"))
                    {
                        string name = e.GetAttribute("name", AndroidNs);
                        if (!string.IsNullOrEmpty(name))
                            permissions.Add(name);
                    }
                }
            }
        }

        static string NullIfEmpty(string s)
        {
            return string.IsNullOrEmpty(s) ? null : s;
        }

        /// <summary>The manifest's package; "app" when the manifest has none.</summary>
        public static string Package
        {
            get { Load(); lock (sync) return package ?? "app"; }
        }

        public static string VersionName
        {
            get { Load(); lock (sync) return versionName ?? "1.0"; }
        }

        public static bool DeclaresPermission(string permission)
        {
            Load();
            lock (sync)
                return permission != null && permissions.Contains(permission);
        }
    }
}
