// Stands in for Xamarin.Android's Mono.Android (namespace Android.Provider): Settings.Secure. ANDROID_ID is the
// device id the device program was started with (StandIn.DeviceId).
using Android.Content;
using Android.Runtime;

namespace Android.Provider
{
    public sealed class Settings : Java.Lang.Object
    {
        public sealed class Secure : Java.Lang.Object
        {
            public const string AndroidId = "android_id";

            public static string GetString(ContentResolver resolver, string name)
            {
                return name == AndroidId ? StandIn.DeviceId : null;
            }
        }
    }
}
