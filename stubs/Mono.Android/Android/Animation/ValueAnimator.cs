// Stands in for Xamarin.Android's Mono.Android (namespace Android.Animation): the app only imports this namespace; this type is the placeholder
// that lets the import resolve.
namespace Android.Animation
{
    public class ValueAnimator : Java.Lang.Object
    {
    }
}
