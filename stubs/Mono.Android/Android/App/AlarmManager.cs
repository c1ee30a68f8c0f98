// Stands in for Xamarin.Android's Mono.Android (namespace Android.App): AlarmManager; a repeating alarm is a timer
// that sends its PendingIntent (times in the elapsed-realtime clock, milliseconds).
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.App
{
    public class AlarmManager : Java.Lang.Object
    {
        static readonly Dictionary<PendingIntent, Timer> timers = new Dictionary<PendingIntent, Timer>();

        internal AlarmManager()
        {
        }

        public void SetRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation)
        {
            if (operation == null)
                throw new ArgumentNullException(nameof(operation));
            long now = type == AlarmType.Rtc || type == AlarmType.RtcWakeup
                ? DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
                : System.Environment.TickCount64;
            long due = Math.Max(0, triggerAtMillis - now);
            long period = Math.Max(60000, intervalMillis);
            lock (timers)
            {
                Cancel(operation);
                // The timer fires on schedule on a thread-pool thread. Android treats repeating
                // alarms as inexact and may batch or delay them.
                timers[operation] = new Timer(_ => operation.Send(), null, due, period);
            }
        }

        public void Cancel(PendingIntent operation)
        {
            lock (timers)
            {
                Timer timer;
                if (operation != null && timers.TryGetValue(operation, out timer))
                {
                    timer.Dispose();
                    timers.Remove(operation);
                }
            }
        }

        internal static void CancelAllTimers()
        {
            lock (timers)
            {
                foreach (Timer t in timers.Values)
                    t.Dispose();
                timers.Clear();
            }
        }
    }
}
