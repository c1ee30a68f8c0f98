// Stands in for Xamarin.Android's Mono.Android (namespace Android.Runtime): JValue, a JNI argument (a 64-bit slot).
using System;
using System.Runtime.InteropServices;

namespace Android.Runtime
{
    /// <summary>
    /// All fields overlay offset 0, so each constructor sets one slot. A null object gives
    /// IntPtr.Zero.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct JValue
    {
        [FieldOffset(0)] readonly bool z;
        [FieldOffset(0)] readonly int i;
        [FieldOffset(0)] readonly long j;
        [FieldOffset(0)] readonly IntPtr l;

        public JValue(bool value) : this()
        {
            z = value;
        }

        public JValue(int value) : this()
        {
            i = value;
        }

        public JValue(long value) : this()
        {
            j = value;
        }

        public JValue(IntPtr value) : this()
        {
            l = value;
        }

        public JValue(IJavaObject value) : this()
        {
            l = value == null ? IntPtr.Zero : value.Handle;
        }
    }
}
