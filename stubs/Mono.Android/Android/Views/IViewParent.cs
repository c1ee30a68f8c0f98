// Stands in for Xamarin.Android's Mono.Android (namespace Android.Views).
using Android.Runtime;

namespace Android.Views
{
    public interface IViewParent : IJavaObject
    {
        IViewParent Parent { get; }
    }
}
