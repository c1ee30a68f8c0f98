/*
 * Shows a 24-hour time picker dialog in a DialogFragment and passes the chosen hour and minute to
 * a callback given to NewInstance. OnCreateDialog always opens at the current time. OnTimeSet
 * turns the picked values into a TimeSpan before calling the callback.
 */
using System;


using Android.App;
using Android.Text.Format;
using Android.OS;
using Android.Widget;

using SELDANOR.MobileApps.Data.Base;
using Android.Content;
using Android.Graphics;
using Android.Text;

using Android.Views.InputMethods;


namespace SELDANOR.MobileApps.UI.Controls
{
    public class RS_TimePickerFragment : DialogFragment, TimePickerDialog.IOnTimeSetListener
    {
        public static string FragmentTAG { get { return RS_TimePickerFragment.fragmentTAG; } }


        /// <summary>
        /// The empty default delegate lets OnTimeSet do nothing on an instance not made through
        /// NewInstance. Passing null to NewInstance makes the call throw, and the exception is
        /// logged.
        /// </summary>
        Action<TimeSpan> _timeSelectedHandler = delegate { };

        /// <summary>
        /// Built from the class name, this gives "X:RS_TIMEPICKERFRAGMENT".
        /// </summary>
        private static readonly string fragmentTAG = "X:" + typeof(RS_TimePickerFragment).Name.ToUpper();

        public static RS_TimePickerFragment NewInstance(Action<TimeSpan> onTimeSelected)
        {
            RS_TimePickerFragment fragment = null;
            try
            {
                fragment = new RS_TimePickerFragment();
                fragment._timeSelectedHandler = onTimeSelected;
            }
            catch (Exception e)
            {
                String info = "Error in SELDANOR.MobileApps.UI.Controls.RS_TimePickerFragment.NewInstance: "+ e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(info, true);
            }
            return fragment;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            TimePickerDialog dialog = null;
            try
            {
                DateTime currently = DateTime.Now;
                // The final true selects 24-hour display. If creating or configuring the dialog
                // throws, the error is logged and null is returned.
                dialog = new TimePickerDialog(Activity, this, currently.Hour, currently.Minute, true);
                // Passing the dialog as its own button listener routes both button presses to the
                // dialog's own click handling.
                dialog.SetButton((int)DialogButtonType.Positive, "OK", dialog);
                dialog.SetButton((int)DialogButtonType.Negative, "CANCEl", dialog);
            }
            catch (Exception e)
            {
                String info = "Error in SELDANOR.MobileApps.UI.Controls.RS_TimePickerFragment.OnCreateDialog: "+ e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(info, true);
            }
            return dialog;
        }

        public void OnTimeSet(TimePicker view, int hourOfDay, int minute)
        {
            try
            {
                // Seconds are always zero; for example, 14 and 5 give 14:05:00.
                TimeSpan selectedTime = new TimeSpan(hourOfDay, minute, 0);
                _timeSelectedHandler(selectedTime);
            }
            catch (Exception e)
            {
                String info = "Error in SELDANOR.MobileApps.UI.Controls.RS_TimePickerFragment.OnTimeSet: "+ e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(info, true);
            }
        }
    }
}
