// Stands in for Xamarin.Android's Mono.Android (namespace Java.Util): java.util.Date, an instant in milliseconds
// since 1970-01-01 UTC.
using System;
using System.Globalization;

namespace Java.Util
{
    public class Date : Java.Lang.Object, IComparable<Date>
    {
        public Date() : this(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds())
        {
        }

        public Date(long milliseconds)
        {
            Time = milliseconds;
        }

        public long Time { get; set; }

        public long GetTime()
        {
            return Time;
        }

        public bool After(Date when)
        {
            return Time > when.Time;
        }

        public bool Before(Date when)
        {
            return Time < when.Time;
        }

        public int CompareTo(Date other)
        {
            return Time.CompareTo(other.Time);
        }

        public override bool Equals(object obj)
        {
            return obj is Date other && other.Time == Time;
        }

        public override int GetHashCode()
        {
            return (int)Time ^ (int)(Time >> 32);
        }

        // The instant as local wall-clock time (the device's default time zone).
        internal DateTime ToLocalDateTime()
        {
            return TimeZoneInfo.ConvertTimeFromUtc(DateTimeOffset.FromUnixTimeMilliseconds(Time).UtcDateTime, TimeZoneInfo.Local);
        }

        internal static long FromLocalDateTime(DateTime local)
        {
            DateTime unspecified = DateTime.SpecifyKind(local, DateTimeKind.Unspecified);
            TimeZoneInfo zone = TimeZoneInfo.Local;
            // A wall-clock time skipped by a DST change is taken as the time after it, as Java's lenient calendar does.
            if (zone.IsInvalidTime(unspecified))
                unspecified = unspecified.AddHours(1);
            DateTime utc = TimeZoneInfo.ConvertTimeToUtc(unspecified, zone);
            return new DateTimeOffset(utc, TimeSpan.Zero).ToUnixTimeMilliseconds();
        }

        // Java's format: "EEE MMM dd HH:mm:ss zzz yyyy".
        public override string ToString()
        {
            DateTime local = ToLocalDateTime();
            TimeSpan offset = TimeZoneInfo.Local.GetUtcOffset(local);
            string zone = "GMT" + (offset < TimeSpan.Zero ? "-" : "+") + offset.ToString("hh\\:mm", CultureInfo.InvariantCulture);
            return local.ToString("ddd MMM dd HH:mm:ss", CultureInfo.InvariantCulture) + " " + zone + " " + local.ToString("yyyy", CultureInfo.InvariantCulture);
        }
    }
}
