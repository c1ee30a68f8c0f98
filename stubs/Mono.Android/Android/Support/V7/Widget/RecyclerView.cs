// Stands in for the Android support library v7 (namespace Android.Support.V7.Widget): the app only imports this namespace; this type is the placeholder
// that lets the import resolve.
namespace Android.Support.V7.Widget
{
    public class RecyclerView : Java.Lang.Object
    {
    }
}
