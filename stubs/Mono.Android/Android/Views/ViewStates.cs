// Stands in for Xamarin.Android's Mono.Android (namespace Android.Views).
namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }
}
