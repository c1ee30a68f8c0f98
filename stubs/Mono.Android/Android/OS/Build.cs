// Stands in for Xamarin.Android's Mono.Android (namespace Android.OS): Build.VERSION.SdkInt. The stand-in device
// runs Android 9 (API 28).
namespace Android.OS
{
    public class Build : Java.Lang.Object
    {
        public class VERSION : Java.Lang.Object
        {
            public static BuildVersionCodes SdkInt { get { return BuildVersionCodes.P; } }
        }
    }

    public enum BuildVersionCodes
    {
        Lollipop = 21,
        LollipopMr1 = 22,
        M = 23,
        N = 24,
        NMr1 = 25,
        O = 26,
        OMr1 = 27,
        P = 28
    }
}
