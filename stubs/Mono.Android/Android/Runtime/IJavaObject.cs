// Stands in for Xamarin.Android's Mono.Android (namespace Android.Runtime): the interface of every Java-backed object.
using System;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }
}
