// Stands in for Xamarin.Android's Mono.Android (namespace Android.Views): ContextThemeWrapper, the base of Activity.
using Android.Content;

namespace Android.Views
{
    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper()
        {
        }

        public ContextThemeWrapper(Context @base) : base(@base)
        {
        }
    }
}
