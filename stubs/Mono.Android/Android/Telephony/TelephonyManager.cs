// Stands in for Xamarin.Android's Mono.Android (namespace Android.Telephony): TelephonyManager. The phone's
// IMEI / device id is the one the device program was started with (StandIn.DeviceId); reading it needs
// READ_PHONE_STATE in the app's manifest, as on Android (else a SecurityException-like RuntimeException).
using Android.Content;
using Android.Runtime;

namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object
    {
        const string ReadPhoneState = "android.permission.READ_PHONE_STATE";

        internal TelephonyManager()
        {
        }

        public string DeviceId { get { return Checked(); } }

        public string Imei { get { return Checked(); } }

        static string Checked()
        {
            if (!AppManifest.DeclaresPermission(ReadPhoneState))
                throw new Java.Lang.RuntimeException("java.lang.SecurityException: getDeviceId: The user does not meet the requirements to access device identifiers (" + ReadPhoneState + ").");
            return StandIn.DeviceId;
        }
    }
}
