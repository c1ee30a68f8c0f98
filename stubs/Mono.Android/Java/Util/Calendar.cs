// Stands in for Xamarin.Android's Mono.Android (namespace Java.Util): java.util.Calendar (a Gregorian calendar in
// the device's default time zone) with Java's semantics: months 0-11, DAY_OF_WEEK 1 = Sunday, lenient Set (a day
// beyond the month rolls into the next), Add pinning the day to the end of a shorter month, and the week rules
// (first day of the week, minimal days in the first week) of the default locale. Fields are computed at once
// rather than lazily as in Java.
using System;
using System.Globalization;

namespace Java.Util
{
    public abstract class Calendar : Java.Lang.Object
    {
        DateTime local;

        protected Calendar()
        {
            local = new Date().ToLocalDateTime();
            DateTimeFormatInfo format = CultureInfo.CurrentCulture.DateTimeFormat;
            FirstDayOfWeek = (int)format.FirstDayOfWeek + 1;
            MinimalDaysInFirstWeek = format.CalendarWeekRule == CalendarWeekRule.FirstFourDayWeek ? 4
                : format.CalendarWeekRule == CalendarWeekRule.FirstFullWeek ? 7 : 1;
        }

        public static Calendar Instance
        {
            get { return new GregorianCalendar(); }
        }

        public int FirstDayOfWeek { get; set; }

        public int MinimalDaysInFirstWeek { get; set; }

        public Date Time
        {
            get { return new Date(Date.FromLocalDateTime(local)); }
            set { local = value.ToLocalDateTime(); }
        }

        public long TimeInMillis
        {
            get { return Date.FromLocalDateTime(local); }
            set { local = new Date(value).ToLocalDateTime(); }
        }

        public Java.Lang.Object Clone()
        {
            Calendar copy = (Calendar)MemberwiseClone();
            return copy;
        }

        public int Get(CalendarField field)
        {
            switch (field)
            {
                case CalendarField.Era: return 1;
                case CalendarField.Year: return local.Year;
                case CalendarField.Month: return local.Month - 1;
                case CalendarField.WeekOfYear: return WeekOfYear(local.Date);
                case CalendarField.WeekOfMonth: return WeekOfMonth(local.Date);
                case CalendarField.DayOfMonth: return local.Day;
                case CalendarField.DayOfYear: return local.DayOfYear;
                case CalendarField.DayOfWeek: return (int)local.DayOfWeek + 1;
                case CalendarField.DayOfWeekInMonth: return (local.Day - 1) / 7 + 1;
                case CalendarField.AmPm: return local.Hour < 12 ? 0 : 1;
                case CalendarField.Hour: return local.Hour % 12;
                case CalendarField.HourOfDay: return local.Hour;
                case CalendarField.Minute: return local.Minute;
                case CalendarField.Second: return local.Second;
                case CalendarField.Millisecond: return local.Millisecond;
                // ZONE_OFFSET and DST_OFFSET throw here, whereas Java's Calendar returns the
                // zone's raw and daylight offsets in milliseconds.
                default: throw new Java.Lang.IllegalArgumentException("Calendar field " + field + " is not supported by the stand-in");
            }
        }

        public void Set(int year, int month, int date)
        {
            local = Compose(year, month, date, local.TimeOfDay);
        }

        public void Set(int year, int month, int date, int hourOfDay, int minute)
        {
            local = Compose(year, month, date, TimeSpan.Zero).AddHours(hourOfDay).AddMinutes(minute).AddSeconds(local.Second).AddMilliseconds(local.Millisecond);
        }

        public void Set(CalendarField field, int value)
        {
            switch (field)
            {
                case CalendarField.Year:
                    local = Compose(value, local.Month - 1, local.Day, local.TimeOfDay);
                    break;
                // The change is applied at once. On January 31 of a common year, Set(Month, 1)
                // followed by Set(DayOfMonth, 28) gives March 3 and then March 28, whereas Java's
                // deferred resolution gives February 28.
                case CalendarField.Month:
                    local = Compose(local.Year, value, local.Day, local.TimeOfDay);
                    break;
                case CalendarField.DayOfMonth:
                    local = Compose(local.Year, local.Month - 1, value, local.TimeOfDay);
                    break;
                case CalendarField.DayOfYear:
                    local = new DateTime(local.Year, 1, 1).AddDays(value - 1).Add(local.TimeOfDay);
                    break;
                case CalendarField.DayOfWeek:
                    // Java resolves DAY_OF_WEEK within the current week (which starts on FirstDayOfWeek).
                    local = local.AddDays(DaysFromWeekStart(value) - DaysFromWeekStart((int)local.DayOfWeek + 1));
                    break;
                case CalendarField.WeekOfYear:
                    local = local.AddDays(7 * (value - WeekOfYear(local.Date)));
                    break;
                case CalendarField.HourOfDay:
                    local = local.Date.AddHours(value).AddMinutes(local.Minute).AddSeconds(local.Second).AddMilliseconds(local.Millisecond);
                    break;
                case CalendarField.Minute:
                    local = local.Date.AddHours(local.Hour).AddMinutes(value).AddSeconds(local.Second).AddMilliseconds(local.Millisecond);
                    break;
                case CalendarField.Second:
                    local = local.Date.AddHours(local.Hour).AddMinutes(local.Minute).AddSeconds(value).AddMilliseconds(local.Millisecond);
                    break;
                case CalendarField.Millisecond:
                    local = local.Date.AddHours(local.Hour).AddMinutes(local.Minute).AddSeconds(local.Second).AddMilliseconds(value);
                    break;
                // Era, AmPm, Hour, WeekOfMonth, DayOfWeekInMonth and the offset fields throw here,
                // whereas Java's Calendar sets them.
                default:
                    throw new Java.Lang.IllegalArgumentException("Calendar field " + field + " is not supported by the stand-in");
            }
        }

        public void Add(CalendarField field, int amount)
        {
            switch (field)
            {
                case CalendarField.Year:
                    local = local.AddYears(amount);
                    break;
                case CalendarField.Month:
                    local = local.AddMonths(amount);
                    break;
                case CalendarField.WeekOfYear:
                case CalendarField.WeekOfMonth:
                case CalendarField.DayOfWeekInMonth:
                    local = local.AddDays(7.0 * amount);
                    break;
                case CalendarField.DayOfMonth:
                case CalendarField.DayOfYear:
                case CalendarField.DayOfWeek:
                    local = local.AddDays(amount);
                    break;
                case CalendarField.Hour:
                case CalendarField.HourOfDay:
                    TimeInMillis += amount * 3600000L;
                    break;
                case CalendarField.Minute:
                    TimeInMillis += amount * 60000L;
                    break;
                case CalendarField.Second:
                    TimeInMillis += amount * 1000L;
                    break;
                case CalendarField.Millisecond:
                    TimeInMillis += amount;
                    break;
                // Era, AmPm and the offset fields throw here, whereas Java's Add accepts Era and
                // AmPm.
                default:
                    throw new Java.Lang.IllegalArgumentException("Calendar field " + field + " is not supported by the stand-in");
            }
        }

        public int GetActualMinimum(CalendarField field)
        {
            switch (field)
            {
                case CalendarField.DayOfMonth:
                case CalendarField.DayOfYear:
                case CalendarField.DayOfWeek:
                case CalendarField.WeekOfYear:
                case CalendarField.DayOfWeekInMonth:
                case CalendarField.Year:
                case CalendarField.Era:
                    return 1;
                default:
                    return 0;
            }
        }

        public int GetActualMaximum(CalendarField field)
        {
            switch (field)
            {
                case CalendarField.DayOfMonth: return DateTime.DaysInMonth(local.Year, local.Month);
                case CalendarField.DayOfYear: return DateTime.IsLeapYear(local.Year) ? 366 : 365;
                case CalendarField.DayOfWeek: return 7;
                case CalendarField.Month: return 11;
                case CalendarField.WeekOfYear:
                    return (int)((Week1Start(local.Year + 1).AddDays(-1) - Week1Start(local.Year)).TotalDays / 7) + 1;
                case CalendarField.WeekOfMonth: return WeekOfMonth(new DateTime(local.Year, local.Month, DateTime.DaysInMonth(local.Year, local.Month)));
                case CalendarField.DayOfWeekInMonth: return (DateTime.DaysInMonth(local.Year, local.Month) - 1) / 7 + 1;
                case CalendarField.AmPm: return 1;
                case CalendarField.Hour: return 11;
                case CalendarField.HourOfDay: return 23;
                case CalendarField.Minute: return 59;
                case CalendarField.Second: return 59;
                case CalendarField.Millisecond: return 999;
                case CalendarField.Year: return 292278994;
                case CalendarField.Era: return 1;
                default: throw new Java.Lang.IllegalArgumentException("Calendar field " + field + " is not supported by the stand-in");
            }
        }

        public override bool Equals(object obj)
        {
            return obj is Calendar other && other.local == local && other.FirstDayOfWeek == FirstDayOfWeek
                && other.MinimalDaysInFirstWeek == MinimalDaysInFirstWeek;
        }

        public override int GetHashCode()
        {
            return local.GetHashCode();
        }

        public override string ToString()
        {
            // Java's Calendar.toString also lists the zone, the leniency settings and every field
            // value, whereas this gives only the class name and the time.
            return GetType().Name + "[time=" + TimeInMillis + "]";
        }

        // Java's lenient composition: months and days beyond their range roll over.
        static DateTime Compose(int year, int month, int day, TimeSpan timeOfDay)
        {
            // Years outside 1 to 9999 throw ArgumentOutOfRangeException from DateTime, whereas
            // Java's lenient calendar accepts them.
            return new DateTime(year, 1, 1).AddMonths(month).AddDays(day - 1).Add(timeOfDay);
        }

        // 0 for the first day of the week, 6 for the last.
        int DaysFromWeekStart(int javaDayOfWeek)
        {
            return (javaDayOfWeek - FirstDayOfWeek + 7) % 7;
        }

        // The first day of week 1 of the year: the week holding at least MinimalDaysInFirstWeek days of January.
        DateTime Week1Start(int year)
        {
            DateTime january1 = new DateTime(year, 1, 1);
            int offset = DaysFromWeekStart((int)january1.DayOfWeek + 1);
            DateTime weekStart = january1.AddDays(-offset);
            return 7 - offset >= MinimalDaysInFirstWeek ? weekStart : weekStart.AddDays(7);
        }

        int WeekOfYear(DateTime day)
        {
            if (day >= Week1Start(day.Year + 1))
                return 1;
            DateTime start = Week1Start(day.Year);
            if (day < start)
                start = Week1Start(day.Year - 1);
            return (int)((day - start).TotalDays / 7) + 1;
        }

        int WeekOfMonth(DateTime day)
        {
            DateTime first = new DateTime(day.Year, day.Month, 1);
            int offset = DaysFromWeekStart((int)first.DayOfWeek + 1);
            DateTime weekStart = first.AddDays(-offset);
            DateTime week1 = 7 - offset >= MinimalDaysInFirstWeek ? weekStart : weekStart.AddDays(7);
            if (day < week1)
                return 0;
            return (int)((day - week1).TotalDays / 7) + 1;
        }
    }

    /// <summary>
    /// Dates are proleptic Gregorian throughout, whereas Java's GregorianCalendar switches to the
    /// Julian calendar before its Gregorian cutover.
    /// </summary>
    public class GregorianCalendar : Calendar
    {
        public GregorianCalendar()
        {
        }
    }

    public enum CalendarField
    {
        Era = 0,
        Year = 1,
        Month = 2,
        WeekOfYear = 3,
        WeekOfMonth = 4,
        Date = 5,
        DayOfMonth = 5,
        DayOfYear = 6,
        DayOfWeek = 7,
        DayOfWeekInMonth = 8,
        AmPm = 9,
        Hour = 10,
        HourOfDay = 11,
        Minute = 12,
        Second = 13,
        Millisecond = 14,
        ZoneOffset = 15,
        DstOffset = 16
    }

    public enum CalendarDay
    {
        Sunday = 1,
        Monday = 2,
        Tuesday = 3,
        Wednesday = 4,
        Thursday = 5,
        Friday = 6,
        Saturday = 7
    }
}
