// Stands in for Xamarin.Android's Mono.Android (namespace Android.Content): ActivityFlags, the flags of an Intent.
using System;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x00000001,
        GrantWriteUriPermission = 0x00000002,
        GrantPersistableUriPermission = 0x00000040,
        SingleTop = 0x20000000,
        NewTask = 0x10000000,
        ClearTop = 0x04000000,
        ClearWhenTaskReset = 0x00080000
    }
}
