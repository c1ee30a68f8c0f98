// Stands in for Xamarin.Android's Mono.Android (namespace Android.Content): IServiceConnection, told when a
// bound service connects (on the UI thread).
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
    public interface IServiceConnection : IJavaObject
    {
        void OnServiceConnected(ComponentName name, IBinder service);

        void OnServiceDisconnected(ComponentName name);
    }
}
