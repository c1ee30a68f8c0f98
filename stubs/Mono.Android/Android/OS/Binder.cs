// Stands in for Xamarin.Android's Mono.Android (namespace Android.OS): IBinder and Binder, what a bound service
// hands to its clients (in one process the client gets the very object).
using Android.Runtime;

namespace Android.OS
{
    public interface IBinder : IJavaObject
    {
        bool IsBinderAlive { get; }
    }

    public class Binder : Java.Lang.Object, IBinder
    {
        public Binder()
        {
        }

        public bool IsBinderAlive { get { return true; } }
    }
}
