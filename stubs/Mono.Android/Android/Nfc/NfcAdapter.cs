// Stands in for Xamarin.Android's Mono.Android (namespace Android.Nfc): the app only imports this namespace; this type is the placeholder
// that lets the import resolve.
namespace Android.Nfc
{
    public class NfcAdapter : Java.Lang.Object
    {
    }
}
