// Stands in for Xamarin.Android's Mono.Android (namespace Android.OS): Handler, posting work to a Looper.
using System;

namespace Android.OS
{
    public class Handler : Java.Lang.Object
    {
        readonly Looper looper;

        /// <summary>A handler of the calling thread's looper; only the UI thread has one (else it throws, as on
        /// Android).</summary>
        public Handler()
        {
            looper = Looper.MyLooper();
            if (looper == null)
                throw new Java.Lang.RuntimeException("Can't create handler inside thread that has not called Looper.prepare()");
        }

        public Handler(Looper looper)
        {
            this.looper = looper ?? throw new ArgumentNullException(nameof(looper));
        }

        public Looper Looper { get { return looper; } }

        public bool Post(Action action)
        {
            looper.Enqueue(action, 0, this);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            looper.Enqueue(action, delayMillis, this);
            return true;
        }
    }
}
