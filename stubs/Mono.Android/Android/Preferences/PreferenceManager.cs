// Stands in for Xamarin.Android's Mono.Android (namespace Android.Preferences): the app only imports this namespace; this type is the placeholder
// that lets the import resolve.
namespace Android.Preferences
{
    public class PreferenceManager : Java.Lang.Object
    {
    }
}
