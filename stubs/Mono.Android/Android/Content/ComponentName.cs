// Stands in for Xamarin.Android's Mono.Android (namespace Android.Content): ComponentName, package + class name
// of a component. The class name of a .NET type is its [Activity]/[Service]/[BroadcastReceiver] Name, else
// its full name.
using System;
using System.Reflection;

namespace Android.Content
{
    public sealed class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg, string cls)
        {
            PackageName = pkg;
            ClassName = cls;
        }

        public string PackageName { get; private set; }

        public string ClassName { get; private set; }

        public string ShortClassName
        {
            get { return ClassName != null && PackageName != null && ClassName.StartsWith(PackageName + ".", StringComparison.Ordinal) ? ClassName.Substring(PackageName.Length) : ClassName; }
        }

        internal static string JavaNameOf(Type type)
        {
            string name = null;
            var s = type.GetCustomAttribute<Android.App.ServiceAttribute>(false);
            if (s != null)
                name = s.Name;
            var a = type.GetCustomAttribute<Android.App.ActivityAttribute>(false);
            if (name == null && a != null)
                name = a.Name;
            var r = type.GetCustomAttribute<BroadcastReceiverAttribute>(false);
            if (name == null && r != null)
                name = r.Name;
            // Without a Name, the .NET full name serves as the Java class name here, whereas
            // Xamarin.Android generates one with a hashed package prefix.
            return string.IsNullOrEmpty(name) ? type.FullName : name;
        }

        public override string ToString()
        {
            return "ComponentInfo{" + PackageName + "/" + ClassName + "}";
        }
    }
}
