// Stands in for Xamarin.Android's Mono.Android (namespace Android.Views): android.view.InflateException.
namespace Android.Views
{
    public class InflateException : Java.Lang.RuntimeException
    {
        public InflateException(string message) : base(message)
        {
        }
    }
}
