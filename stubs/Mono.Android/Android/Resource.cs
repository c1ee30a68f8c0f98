// Stands in for Xamarin.Android's Mono.Android (namespace Android): Android.Resource, the framework's own resource
// ids (android.R), with the values Android gives them.
namespace Android
{
    public sealed class Resource
    {
        public sealed class Id
        {
            public const int Text1 = 16908308;
        }

        public sealed class Layout
        {
            public const int SimpleListItem1 = 17367043;
            public const int SimpleSpinnerDropDownItem = 17367049;
        }
    }
}
