// Stands in for the Android support library's FileProvider (namespace Android.Support.V4.Content), as bound for
// Xamarin.Android: a file becomes content://<authority>/external_files/<path under external storage> (or
// .../root/<absolute path> elsewhere); the app's ContentResolver maps such URIs back to the file.
using System;
using Android.Content;

namespace Android.Support.V4.Content
{
    public class FileProvider : ContentProvider
    {
        internal const string ExternalRoot = "external_files";
        internal const string RootRoot = "root";

        public FileProvider()
        {
        }

        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));
            string path = System.IO.Path.GetFullPath(file.AbsolutePath);
            string external = System.IO.Path.GetFullPath(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath).TrimEnd('/') + "/";
            string tail = path.StartsWith(external, StringComparison.Ordinal)
                ? ExternalRoot + "/" + path.Substring(external.Length)
                : RootRoot + "/" + path.TrimStart('/');
            return Android.Net.Uri.Parse("content://" + authority + "/" + Android.Net.Uri.EncodePath(tail));
        }
    }
}
