// Stands in for Xamarin.Android's Mono.Android (namespace Android.Provider): OpenableColumns, the columns every
// openable content URI answers.
namespace Android.Provider
{
    public static class OpenableColumns
    {
        public const string DisplayName = "_display_name";
        public const string Size = "_size";
    }
}
