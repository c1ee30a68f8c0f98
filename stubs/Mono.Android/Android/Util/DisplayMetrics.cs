// Stands in for Xamarin.Android's Mono.Android (namespace Android.Util): DisplayMetrics of the stand-in's screen
// (a 360x640 dp phone at density 2).
namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 2f;

        public int DensityDpi { get; set; } = 320;

        public float ScaledDensity { get; set; } = 2f;

        public int WidthPixels { get; set; } = 720;

        public int HeightPixels { get; set; } = 1280;
    }
}
