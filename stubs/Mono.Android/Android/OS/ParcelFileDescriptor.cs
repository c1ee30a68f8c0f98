// Stands in for Xamarin.Android's Mono.Android (namespace Android.OS): ParcelFileDescriptor, an open file handed
// out by a ContentResolver; here it knows the file's size.
using System.IO;
using Android.Runtime;

namespace Android.OS
{
    public class ParcelFileDescriptor : Java.Lang.Object
    {
        readonly string path;

        internal ParcelFileDescriptor(string path)
        {
            this.path = path;
        }

        /// <summary>The size of the file in bytes, or -1 when it is not a regular file.</summary>
        public long StatSize
        {
            get { return File.Exists(path) ? new FileInfo(path).Length : -1; }
        }
    }

    public interface IParcelable : IJavaObject
    {
    }
}
