// Stands in for the Android support design library (namespace Android.Support.Design.Widget): the app only imports this namespace; this type is the placeholder
// that lets the import resolve.
namespace Android.Support.Design.Widget
{
    public class Snackbar : Java.Lang.Object
    {
    }
}
