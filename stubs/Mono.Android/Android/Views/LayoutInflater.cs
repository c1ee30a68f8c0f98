// Stands in for Xamarin.Android's Mono.Android (namespace Android.Views): android.view.LayoutInflater. The tree is
// built from the app's layout XML files (see Android.Views.LayoutXml).
using Android.Content;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        public LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; private set; }

        public static LayoutInflater From(Context context)
        {
            return new LayoutInflater(context);
        }

        public View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            return LayoutXml.Inflate(Context, resource, root, attachToRoot);
        }
    }
}
