// Stands in for Xamarin.Android's Mono.Android (namespace Android.Text.Method): IMovementMethod and
// ScrollingMovementMethod (a marker here: nothing scrolls on the stand-in).
using Android.Runtime;

namespace Android.Text.Method
{
    public interface IMovementMethod : IJavaObject
    {
    }

    public class BaseMovementMethod : Java.Lang.Object, IMovementMethod
    {
    }

    public class ScrollingMovementMethod : BaseMovementMethod
    {
    }
}
