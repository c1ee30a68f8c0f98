// Stands in for Xamarin.Android's Mono.Android (namespace Android.App): TimePickerDialog, an AlertDialog to pick a
// time of day. Its positive button reports the time to the IOnTimeSetListener, its negative button cancels. The
// device sets the time with UpdateTime (StandIn.SetPickerTime) and presses OK.
using Android.Content;
using Android.Runtime;
using Android.Widget;

namespace Android.App
{
    public class TimePickerDialog : AlertDialog, IDialogInterfaceOnClickListener
    {
        readonly IOnTimeSetListener listener;
        readonly TimePicker timePicker;

        public TimePickerDialog(Context context, IOnTimeSetListener listener, int hourOfDay, int minute, bool is24HourView)
            : base(context)
        {
            this.listener = listener;
            timePicker = new TimePicker(context);
            Is24HourView = is24HourView;
            UpdateTime(hourOfDay, minute);
            SetButton((int)DialogButtonType.Positive, "OK", this);
            SetButton((int)DialogButtonType.Negative, "Cancel", this);
        }

        /// <summary>Stand-in: whether the picker shows 24 hours.</summary>
        public bool Is24HourView { get; private set; }

        /// <summary>Stand-in: the picker holding the time (Hour 0-23, Minute).</summary>
        public TimePicker TimePicker
        {
            get { return timePicker; }
        }

        public void UpdateTime(int hourOfDay, int minuteOfHour)
        {
            timePicker.Hour = hourOfDay;
            timePicker.Minute = minuteOfHour;
        }

        public void OnClick(IDialogInterface dialog, int which)
        {
            if (which == (int)DialogButtonType.Positive)
            {
                if (listener != null)
                    listener.OnTimeSet(timePicker, timePicker.Hour, timePicker.Minute);
            }
            else if (which == (int)DialogButtonType.Negative)
            {
                Cancel();
            }
        }

        public interface IOnTimeSetListener : IJavaObject
        {
            void OnTimeSet(TimePicker view, int hourOfDay, int minute);
        }
    }
}
