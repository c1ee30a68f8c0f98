// Stands in for Xamarin.Android's Mono.Android (namespace Android.Media): the app only imports this namespace; this type is the placeholder
// that lets the import resolve.
namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
    }
}
