// Stands in for Xamarin.Android's Mono.Android (namespace Android): Manifest.Permission, the names of the
// permissions the app asks for.
namespace Android
{
    public sealed class Manifest
    {
        public sealed class Permission
        {
            public const string CallPhone = "android.permission.CALL_PHONE";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}
