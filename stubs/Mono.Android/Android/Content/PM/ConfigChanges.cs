// Stands in for Xamarin.Android's Mono.Android (namespace Android.Content.PM): ConfigChanges and LaunchMode, used
// by the [Activity] attribute.
using System;

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        None = 0,
        Keyboard = 0x10,
        KeyboardHidden = 0x20,
        Orientation = 0x80,
        ScreenLayout = 0x100,
        ScreenSize = 0x400
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3
    }
}
