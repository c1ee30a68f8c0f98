// Stands in for Xamarin.Android's Mono.Android (namespace Android.OS): Environment, the shared ("external")
// storage. It is the folder $HOME/storage/emulated/0 of the device (created on first use), with Download in it.
using System.IO;

namespace Android.OS
{
    public class Environment : Java.Lang.Object
    {
        public static string DirectoryDownloads { get { return "Download"; } }

        public static Java.IO.File ExternalStorageDirectory
        {
            get
            {
                string home = System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile);
                string root = Path.Combine(home, "storage", "emulated", "0");
                Directory.CreateDirectory(Path.Combine(root, DirectoryDownloads));
                return new Java.IO.File(root);
            }
        }
    }
}
