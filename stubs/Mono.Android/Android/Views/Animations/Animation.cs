// Stands in for Xamarin.Android's Mono.Android (namespace Android.Views.Animations): Animation, only imported
// (`using static`) by the app.
namespace Android.Views.Animations
{
    public abstract class Animation : Java.Lang.Object
    {
    }
}
