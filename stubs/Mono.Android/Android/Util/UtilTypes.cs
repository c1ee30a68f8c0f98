// Stands in for Xamarin.Android's Mono.Android (namespace Android.Util): ComplexUnitType and IAttributeSet.
using Android.Runtime;

namespace Android.Util
{
    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
        Pt = 3,
        In = 4,
        Mm = 5
    }

    // The attributes of a view in a layout file; the stand-in's inflater passes null.
    public interface IAttributeSet : IJavaObject
    {
    }
}
