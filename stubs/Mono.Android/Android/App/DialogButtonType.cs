// Stands in for Xamarin.Android's Mono.Android: DialogButtonType (DialogInterface.BUTTON_*). Xamarin declares it
// in Android.Content; here it lives in Android.App, because the app names it in a file that imports only
// Android.App (and one that imports both would find it twice).
namespace Android.App
{
    public enum DialogButtonType
    {
        Positive = -1,
        Negative = -2,
        Neutral = -3
    }
}
