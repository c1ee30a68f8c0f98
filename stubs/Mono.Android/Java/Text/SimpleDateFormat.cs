// Stands in for Xamarin.Android's Mono.Android (namespace Java.Text): java.text.Format, DateFormat and
// SimpleDateFormat (formatting only), in the device's default time zone and locale.
using System;
using System.Globalization;
using System.Text;

namespace Java.Text
{
    public abstract class Format : Java.Lang.Object
    {
    }

    public abstract class DateFormat : Format
    {
        public string Format(Java.Util.Date date)
        {
            return FormatDate(date);
        }

        internal abstract string FormatDate(Java.Util.Date date);
    }

    public class SimpleDateFormat : DateFormat
    {
        readonly string pattern;

        public SimpleDateFormat(string pattern)
        {
            this.pattern = pattern ?? throw new ArgumentNullException(nameof(pattern));
            Validate();
        }

        void Validate()
        {
            // The letters w and W pass this check but throw when formatting, whereas Java prints
            // them as the week of the year and the week of the month.
            foreach (char c in pattern)
                if (c >= 'a' && c <= 'z' || c >= 'A' && c <= 'Z')
                    if ("GyMdHhkKmsSEaDzZXuwWF'".IndexOf(c) < 0)
                        throw new Java.Lang.IllegalArgumentException("Illegal pattern character '" + c + "'");
        }

        internal override string FormatDate(Java.Util.Date date)
        {
            DateTime local = date.ToLocalDateTime();
            CultureInfo culture = CultureInfo.CurrentCulture;
            StringBuilder result = new StringBuilder();
            int i = 0;
            while (i < pattern.Length)
            {
                char c = pattern[i];
                if (c == '\'')
                {
                    // A doubled quote inside quoted text ends and restarts the quote here, so
                    // 'o''clock' gives oclock, whereas Java gives o'clock.
                    int end = pattern.IndexOf('\'', i + 1);
                    if (end == i + 1)
                    {
                        result.Append('\'');
                        i += 2;
                        continue;
                    }
                    if (end < 0)
                        throw new Java.Lang.IllegalArgumentException("Unterminated quote");
                    result.Append(pattern, i + 1, end - i - 1);
                    i = end + 1;
                    continue;
                }
                if (!(c >= 'a' && c <= 'z' || c >= 'A' && c <= 'Z'))
                {
                    result.Append(c);
                    i++;
                    continue;
                }
                int count = 1;
                while (i + count < pattern.Length && pattern[i + count] == c)
                    count++;
                result.Append(Field(c, count, local, culture));
                i += count;
            }
            return result.ToString();
        }

        static string Number(int value, int count)
        {
            return value.ToString(new string('0', count), CultureInfo.InvariantCulture);
        }

        static string Field(char letter, int count, DateTime local, CultureInfo culture)
        {
            switch (letter)
            {
                case 'G': return "AD";
                case 'y':
                    return count == 2 ? Number(local.Year % 100, 2) : Number(local.Year, count);
                case 'M':
                    if (count >= 4) return culture.DateTimeFormat.GetMonthName(local.Month);
                    if (count == 3) return culture.DateTimeFormat.GetAbbreviatedMonthName(local.Month);
                    return Number(local.Month, count);
                case 'd': return Number(local.Day, count);
                case 'D': return Number(local.DayOfYear, count);
                case 'H': return Number(local.Hour, count);
                case 'k': return Number(local.Hour == 0 ? 24 : local.Hour, count);
                case 'K': return Number(local.Hour % 12, count);
                case 'h': return Number(local.Hour % 12 == 0 ? 12 : local.Hour % 12, count);
                case 'm': return Number(local.Minute, count);
                case 's': return Number(local.Second, count);
                case 'S': return Number(local.Millisecond, count);
                case 'E':
                    return count >= 4 ? culture.DateTimeFormat.GetDayName(local.DayOfWeek) : culture.DateTimeFormat.GetAbbreviatedDayName(local.DayOfWeek);
                case 'u': return ((int)local.DayOfWeek == 0 ? 7 : (int)local.DayOfWeek).ToString(CultureInfo.InvariantCulture);
                // This always gives AM or PM, whereas Java uses the locale's am/pm strings.
                case 'a': return local.Hour < 12 ? "AM" : "PM";
                case 'F': return Number((local.Day - 1) / 7 + 1, count);
                // Here z gives GMT+hh:mm, whereas Java prints the zone's name, such as PST, when
                // it has one; a single X gives +hhmm here, whereas Java gives only +hh.
                case 'z':
                case 'Z':
                case 'X':
                    TimeSpan offset = TimeZoneInfo.Local.GetUtcOffset(local);
                    string sign = offset < TimeSpan.Zero ? "-" : "+";
                    string hours = Math.Abs(offset.Hours).ToString("00", CultureInfo.InvariantCulture);
                    string minutes = Math.Abs(offset.Minutes).ToString("00", CultureInfo.InvariantCulture);
                    if (letter == 'z')
                        return "GMT" + sign + hours + ":" + minutes;
                    if (letter == 'X' && offset == TimeSpan.Zero)
                        return "Z";
                    return sign + hours + (letter == 'X' && count >= 3 ? ":" : "") + minutes;
                default:
                    throw new Java.Lang.IllegalArgumentException("Pattern letter '" + letter + "' is not supported by the stand-in");
            }
        }
    }
}
