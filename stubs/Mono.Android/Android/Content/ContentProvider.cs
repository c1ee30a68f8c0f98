// Stands in for Xamarin.Android's Mono.Android (namespace Android.Content): ContentProvider, the base of
// FileProvider.
namespace Android.Content
{
    public abstract class ContentProvider : Java.Lang.Object
    {
        protected ContentProvider()
        {
        }
    }
}
