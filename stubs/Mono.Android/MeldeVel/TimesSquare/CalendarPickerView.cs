// Stands in for the TimesSquare Java library's calendar view (namespace MeldeVel.TimesSquare, Java class
// com.meldevel.timessquare.CalendarPickerView) as its C# binding shows it. It keeps the range set by Init
// ([min, max): max excluded, both taken at local midnight), the selection mode, the selected and the highlighted
// days; SelectDate selects without raising DateSelected, a tap on a day (PerformDateClick) raises it.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Widget;
using Java.Util;

namespace MeldeVel.TimesSquare
{
    public class CalendarPickerView : ListView
    {
        readonly List<Date> selectedDates = new List<Date>();
        readonly List<Date> highlightedDates = new List<Date>();

        public CalendarPickerView(Context context, IAttributeSet attrs) : base(context)
        {
        }

        public event EventHandler<DateSelectedEventArgs> DateSelected;

        public Date MinDate { get; private set; }

        // Excluded from the range.
        public Date MaxDate { get; private set; }

        public SelectionMode Mode { get; private set; } = SelectionMode.Single;

        public Date SelectedDate
        {
            get { return selectedDates.Count > 0 ? selectedDates[0] : null; }
        }

        public IList<Date> HighlightedDates
        {
            get { return highlightedDates.AsReadOnly(); }
        }

        public FluentInitializer Init(Date minDate, Date maxDate)
        {
            if (minDate == null || maxDate == null)
                throw new Java.Lang.IllegalArgumentException("minDate and maxDate must be non-null.");
            if (minDate.After(maxDate))
                throw new Java.Lang.IllegalArgumentException("minDate must be before maxDate.");
            MinDate = Midnight(minDate);
            MaxDate = Midnight(maxDate);
            Mode = SelectionMode.Single;
            selectedDates.Clear();
            highlightedDates.Clear();
            return new FluentInitializer(this);
        }

        public bool SelectDate(Date date)
        {
            ValidateDate(date);
            Date day = Midnight(date);
            if (Mode == SelectionMode.Single || Mode == SelectionMode.Range && selectedDates.Count > 1)
                selectedDates.Clear();
            if (!selectedDates.Contains(day))
                selectedDates.Add(day);
            return true;
        }

        public void HighlightDates(ICollection<Date> dates)
        {
            foreach (Date date in dates)
            {
                ValidateDate(date);
                Date day = Midnight(date);
                if (!highlightedDates.Contains(day))
                    highlightedDates.Add(day);
            }
        }

        public void ClearHighlightedDates()
        {
            highlightedDates.Clear();
        }

        public bool IsHighlighted(Date date)
        {
            return highlightedDates.Contains(Midnight(date));
        }

        // Device-facing: the user taps a day of the shown range; false when it lies outside.
        public bool PerformDateClick(Date date)
        {
            if (MinDate == null || date == null)
                return false;
            Date day = Midnight(date);
            if (day.Before(MinDate) || !day.Before(MaxDate))
                return false;
            if (Mode == SelectionMode.Multiple && selectedDates.Contains(day))
                selectedDates.Remove(day);
            else
                SelectDate(day);
            DateSelected?.Invoke(this, new DateSelectedEventArgs(day));
            return true;
        }

        void ValidateDate(Date date)
        {
            if (date == null)
                throw new Java.Lang.IllegalArgumentException("Selected date must be non-null.");
            if (MinDate == null)
                throw new Java.Lang.IllegalStateException("Init must be called before selecting dates.");
            if (date.Before(MinDate) || !date.Before(MaxDate))
                throw new Java.Lang.IllegalArgumentException("SelectedDate must be between minDate and maxDate."
                    + Environment.NewLine + "minDate: " + MinDate + Environment.NewLine + "maxDate: " + MaxDate
                    + Environment.NewLine + "selectedDate: " + date);
        }

        static Date Midnight(Date date)
        {
            Calendar calendar = Calendar.Instance;
            calendar.Time = date;
            calendar.Set(CalendarField.HourOfDay, 0);
            calendar.Set(CalendarField.Minute, 0);
            calendar.Set(CalendarField.Second, 0);
            calendar.Set(CalendarField.Millisecond, 0);
            return calendar.Time;
        }

        public class FluentInitializer : Java.Lang.Object
        {
            readonly CalendarPickerView view;

            internal FluentInitializer(CalendarPickerView view)
            {
                this.view = view;
            }

            public FluentInitializer InMode(SelectionMode mode)
            {
                view.Mode = mode;
                return this;
            }
        }

        public sealed class SelectionMode : Java.Lang.Enum
        {
            static readonly SelectionMode single = new SelectionMode("SINGLE", 0);
            static readonly SelectionMode multiple = new SelectionMode("MULTIPLE", 1);
            static readonly SelectionMode range = new SelectionMode("RANGE", 2);

            SelectionMode(string name, int ordinal) : base(name, ordinal)
            {
            }

            public static SelectionMode Single
            {
                get { return single; }
            }

            public static SelectionMode Multiple
            {
                get { return multiple; }
            }

            public static SelectionMode Range
            {
                get { return range; }
            }
        }

        public class DateSelectedEventArgs : EventArgs
        {
            public DateSelectedEventArgs(Date p0)
            {
                P0 = p0;
            }

            public Date P0 { get; }
        }
    }
}
