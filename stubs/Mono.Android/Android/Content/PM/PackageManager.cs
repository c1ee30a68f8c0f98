// Stands in for Xamarin.Android's Mono.Android (namespace Android.Content.PM): PackageManager and PackageInfo.
// The only package known is the app itself, described by its manifest.
using System;

namespace Android.Content.PM
{
    public abstract class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new AppPackageManager();

        internal PackageManager()
        {
        }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            // Flags are ignored and only the app's own package resolves; other names throw a plain
            // Java exception naming NameNotFoundException, where Android throws that type.
            if (packageName != AppManifest.Package)
                throw new Java.Lang.Exception("PackageManager.NameNotFoundException: " + packageName);
            return new PackageInfo(packageName, AppManifest.VersionName);
        }

        sealed class AppPackageManager : PackageManager
        {
        }
    }

    public class PackageInfo : Java.Lang.Object
    {
        internal PackageInfo(string packageName, string versionName)
        {
            PackageName = packageName;
            VersionName = versionName;
        }

        public string PackageName { get; private set; }

        public string VersionName { get; private set; }
    }

    [Flags]
    public enum PackageInfoFlags
    {
        Activities = 1,
        Services = 4
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }
}
