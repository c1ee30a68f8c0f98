// Stands in for Xamarin.Android's Mono.Android (namespace Android.Runtime): AndroidEnvironment and the event raised
// for an exception nobody caught on the UI thread.
using System;

namespace Android.Runtime
{
    public static class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        // Not an Android API: the device program calls this for an exception its UI loop caught; true when a
        // handler marked it handled (else the app would crash).
        public static bool RaiseUnhandledException(Exception exception)
        {
            EventHandler<RaiseThrowableEventArgs> handler = UnhandledExceptionRaiser;
            if (handler == null)
                return false;
            RaiseThrowableEventArgs args = new RaiseThrowableEventArgs(exception);
            handler(null, args);
            return args.Handled;
        }
    }

    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }

        public bool Handled { get; set; }
    }
}
