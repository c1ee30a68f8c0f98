// Stands in for Xamarin.Android's Mono.Android (namespace Android.Graphics): Typeface and TypefaceStyle.
namespace Android.Graphics
{
    public class Typeface : Java.Lang.Object
    {
        public static Typeface Default { get; } = new Typeface();
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = 3
    }
}
