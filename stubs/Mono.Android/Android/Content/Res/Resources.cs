// Stands in for Xamarin.Android's Mono.Android (namespace Android.Content.Res): Resources and Configuration.
// The device is a portrait phone screen (density 2.0).
using Android.Util;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        static readonly Resources system = new Resources();

        readonly Configuration configuration = new Configuration();

        internal Resources()
        {
        }

        public static Resources System { get { return system; } }

        public Configuration Configuration { get { return configuration; } }

        /// <summary>
        /// Density is always 2.0 here, whatever the screen; no other metric is set.
        /// </summary>
        public DisplayMetrics DisplayMetrics { get { return new DisplayMetrics { Density = 2.0f }; } }
    }

    public class Configuration : Java.Lang.Object
    {
        public Configuration()
        {
            Orientation = Orientation.Portrait;
        }

        public Orientation Orientation { get; set; }
    }

    public enum Orientation
    {
        Undefined = 0,
        Portrait = 1,
        Landscape = 2
    }
}
