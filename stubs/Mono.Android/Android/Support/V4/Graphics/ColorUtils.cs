// Stands in for the Android support library v4 (namespace Android.Support.V4.Graphics): the app only imports this namespace; this type is the placeholder
// that lets the import resolve.
namespace Android.Support.V4.Graphics
{
    public class ColorUtils : Java.Lang.Object
    {
    }
}
