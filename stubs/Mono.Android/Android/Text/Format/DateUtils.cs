// Stands in for Xamarin.Android's Mono.Android (namespace Android.Text.Format): the app only imports this namespace;
// this type is the placeholder that lets the import resolve.
namespace Android.Text.Format
{
    public class DateUtils : Java.Lang.Object
    {
    }
}
