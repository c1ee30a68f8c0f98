// Stands in for Xamarin.Android's Mono.Android (namespace Android.Widget): DatePicker and TimePicker (what the picker
// dialogs hand to their listeners), keeping the date (month 0-11, as Java) and the time.
using Android.Content;

namespace Android.Widget
{
    public class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context)
        {
            System.DateTime today = System.DateTime.Today;
            UpdateDate(today.Year, today.Month - 1, today.Day);
        }

        public int Year { get; private set; }

        public int Month { get; private set; }

        public int DayOfMonth { get; private set; }

        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            Year = year;
            Month = month;
            DayOfMonth = dayOfMonth;
        }
    }

    public class TimePicker : FrameLayout
    {
        public TimePicker(Context context) : base(context)
        {
            System.DateTime now = System.DateTime.Now;
            Hour = now.Hour;
            Minute = now.Minute;
        }

        public int Hour { get; set; }

        public int Minute { get; set; }

        public bool Is24HourView { get; private set; }

        public void SetIs24HourView(Java.Lang.Boolean is24HourView)
        {
            Is24HourView = is24HourView != null && is24HourView.BooleanValue();
        }
    }
}
