// Stands in for Xamarin.Android's Mono.Android (namespace Android.App): DatePickerDialog, an AlertDialog to pick a
// date (month 0-11 as on Android). Its positive button reports the date to the IOnDateSetListener, its negative
// button cancels. The device sets the date with UpdateDate (StandIn.SetPickerDate) and presses OK;
// the date is kept by its DatePicker (Year, Month, DayOfMonth).
using Android.Content;
using Android.Runtime;
using Android.Widget;

namespace Android.App
{
    public class DatePickerDialog : AlertDialog, IDialogInterfaceOnClickListener
    {
        readonly IOnDateSetListener listener;
        readonly DatePicker datePicker;

        public DatePickerDialog(Context context, IOnDateSetListener listener, int year, int monthOfYear, int dayOfMonth)
            : base(context)
        {
            this.listener = listener;
            datePicker = new DatePicker(context);
            datePicker.UpdateDate(year, monthOfYear, dayOfMonth);
            SetButton((int)DialogButtonType.Positive, "OK", this);
            SetButton((int)DialogButtonType.Negative, "Cancel", this);
        }

        public DatePicker DatePicker
        {
            get { return datePicker; }
        }

        public void UpdateDate(int year, int monthOfYear, int dayOfMonth)
        {
            datePicker.UpdateDate(year, monthOfYear, dayOfMonth);
        }

        public void OnClick(IDialogInterface dialog, int which)
        {
            if (which == (int)DialogButtonType.Positive)
            {
                if (listener != null)
                    listener.OnDateSet(datePicker, datePicker.Year, datePicker.Month, datePicker.DayOfMonth);
            }
            else if (which == (int)DialogButtonType.Negative)
            {
                Cancel();
            }
        }

        public interface IOnDateSetListener : IJavaObject
        {
            void OnDateSet(DatePicker view, int year, int month, int dayOfMonth);
        }
    }
}
