// Stands in for Xamarin.Android's Mono.Android (namespace Java.IO): java.io.File, a path.
namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string pathname)
        {
            if (pathname == null)
                throw new System.ArgumentNullException(nameof(pathname));
            // The path is kept exactly as given, whereas java.io.File normalizes it and drops
            // duplicate and trailing separators.
            Path = pathname;
        }

        public string Path { get; private set; }

        public string AbsolutePath
        {
            get { return System.IO.Path.IsPathRooted(Path) ? Path : System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), Path); }
        }

        public string Name
        {
            get { return System.IO.Path.GetFileName(Path); }
        }

        public override string ToString()
        {
            return Path;
        }
    }
}
