// Stands in for Xamarin.Android's Mono.Android (namespace Android.Content): Bind, the flags of BindService.
using System;

namespace Android.Content
{
    [Flags]
    public enum Bind
    {
        None = 0,
        AutoCreate = 1
    }
}
