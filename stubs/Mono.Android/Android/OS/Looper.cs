// Stands in for Xamarin.Android's Mono.Android (namespace Android.OS): Looper, the message loop of the UI thread.
// The device program owns the loop: it calls RunPending/WaitAndRun, and the thread doing so becomes the UI thread.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public sealed class Looper : Java.Lang.Object
    {
        static readonly Looper mainLooper = new Looper();

        readonly object gate = new object();
        readonly List<Entry> queue = new List<Entry>();
        long sequence;
        volatile Thread thread;

        sealed class Entry
        {
            public long Sequence;
            public DateTime Due;
            public Action Work;
            public object Token;
        }

        Looper()
        {
        }

        public static Looper MainLooper { get { return mainLooper; } }

        /// <summary>The looper of the calling thread (the main looper on the UI thread), else null.</summary>
        public static Looper MyLooper()
        {
            return mainLooper.IsCurrentThread ? mainLooper : null;
        }

        /// <summary>Device-facing: true when the calling thread is the UI thread (or no UI thread is set yet).</summary>
        public static bool IsUiThread
        {
            get { Thread t = mainLooper.thread; return t == null || t == Thread.CurrentThread; }
        }

        /// <summary>Device-facing: true when the calling thread is the thread that runs this looper.</summary>
        public bool IsCurrentThread
        {
            get { return thread == Thread.CurrentThread; }
        }

        /// <summary>Device-facing: make the calling thread the UI thread.</summary>
        public void Prepare()
        {
            thread = Thread.CurrentThread;
        }

        /// <summary>Device-facing: number of queued items (due or not).</summary>
        public int PendingCount
        {
            get { lock (gate) return queue.Count; }
        }

        internal void Enqueue(Action work, long delayMillis, object token)
        {
            if (work == null)
                throw new ArgumentNullException(nameof(work));
            lock (gate)
            {
                queue.Add(new Entry
                {
                    Sequence = ++sequence,
                    Due = DateTime.UtcNow.AddMilliseconds(Math.Max(0, delayMillis)),
                    Work = work,
                    Token = token
                });
                Monitor.PulseAll(gate);
            }
        }


        Entry TakeDue()
        {
            lock (gate)
            {
                Entry best = null;
                DateTime now = DateTime.UtcNow;
                foreach (Entry e in queue)
                    if (e.Due <= now && (best == null || e.Due < best.Due || (e.Due == best.Due && e.Sequence < best.Sequence)))
                        best = e;
                if (best != null)
                    queue.Remove(best);
                return best;
            }
        }

        /// <summary>Device-facing: run every item that is due (also those queued while running), on the calling
        /// thread, which becomes the UI thread. Returns how many ran. An exception of an item propagates to the
        /// caller (the app "crashes"); the items not yet run stay queued.</summary>
        public int RunPending()
        {
            thread = Thread.CurrentThread;
            int count = 0;
            Entry e;
            while ((e = TakeDue()) != null)
            {
                count++;
                e.Work();
            }
            return count;
        }

        /// <summary>Device-facing: wait up to <paramref name="timeout"/> for an item to become due, then run
        /// everything due (RunPending). Returns true if anything ran.</summary>
        public bool WaitAndRun(TimeSpan timeout)
        {
            thread = Thread.CurrentThread;
            DateTime end = DateTime.UtcNow + timeout;
            lock (gate)
            {
                while (true)
                {
                    DateTime now = DateTime.UtcNow;
                    DateTime next = DateTime.MaxValue;
                    foreach (Entry e in queue)
                        if (e.Due < next)
                            next = e.Due;
                    if (next <= now)
                        break;
                    if (now >= end)
                        return false;
                    DateTime wake = next < end ? next : end;
                    int ms = (int)Math.Ceiling((wake - now).TotalMilliseconds);
                    Monitor.Wait(gate, Math.Max(1, ms));
                }
            }
            return RunPending() > 0;
        }

        /// <summary>Throws as Android does when UI objects are touched from a thread other than the UI thread
        /// (no check before the device set a UI thread).</summary>
        internal static void CheckUiThread()
        {
            Thread t = mainLooper.thread;
            if (t != null && t != Thread.CurrentThread)
                throw new Java.Lang.RuntimeException("android.view.ViewRootImpl$CalledFromWrongThreadException: Only the original thread that created a view hierarchy can touch its views.");
        }

        /// <summary>Run <paramref name="work"/> now when on the UI thread, else queue it.</summary>
        internal static void RunOnMain(Action work)
        {
            if (mainLooper.IsCurrentThread)
                work();
            else
                mainLooper.Enqueue(work, 0, null);
        }
    }
}
