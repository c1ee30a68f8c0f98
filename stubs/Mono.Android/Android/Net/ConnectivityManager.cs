// Stands in for Xamarin.Android's Mono.Android (namespace Android.Net): ConnectivityManager and NetworkInfo.
// The device is on Wi-Fi, not roaming, unless StandIn.Offline is set (then there is no active network).
using Android.Runtime;

namespace Android.Net
{
    public class ConnectivityManager : Java.Lang.Object
    {
        internal ConnectivityManager()
        {
        }

        public NetworkInfo ActiveNetworkInfo
        {
            get { return StandIn.Offline ? null : new NetworkInfo(ConnectivityType.Wifi); }
        }
    }

    public class NetworkInfo : Java.Lang.Object
    {
        internal NetworkInfo(ConnectivityType type)
        {
            Type = type;
        }

        public ConnectivityType Type { get; private set; }

        public bool IsConnected { get { return !StandIn.Offline; } }

        public bool IsRoaming { get { return false; } }
    }

    public enum ConnectivityType
    {
        Mobile = 0,
        Wifi = 1
    }
}
