/*
 * Shows a date picker dialog inside a DialogFragment and passes the chosen date to a callback
 * given to NewInstance. OnCreateDialog opens the picker at the static PresetDateTime, or at the
 * current time when none is set. OnDateSet builds a DateTime from the picker's values before
 * calling the callback. PresetDateTime is static, so one value serves every instance until a
 * caller changes or clears it.
 */
using System;

using Android.App;
using Android.OS;
using Android.Widget;


using SELDANOR.MobileApps.Data.Base;

namespace SELDANOR.MobileApps.UI.Controls
{
    public class RS_DatePickerFragment : DialogFragment, DatePickerDialog.IOnDateSetListener
    {
		/// <summary>
		/// Built from the class name, this gives "X:RS_DATEPICKERFRAGMENT".
		/// </summary>
		private static readonly string fragmentTAG = "X:" + typeof(RS_DatePickerFragment).Name.ToUpper();
        public static string FragmentTAG { get { return RS_DatePickerFragment.fragmentTAG; } }
        static DateTime?
        presetDateTime;
        public static DateTime? PresetDateTime { get { return presetDateTime; }  set { presetDateTime = value; } }
  

        public static RS_DatePickerFragment NewInstance(Action<DateTime> onDateSelected)

        { return new RS_DatePickerFragment { _dateSelectedHandler = onDateSelected }; }

        /// <summary>
        /// Defaults to an empty delegate, so a picker made without NewInstance ignores the
        /// selection. Passing null to NewInstance replaces it, and the call in OnDateSet then
        /// throws and is logged.
        /// </summary>
        Action<DateTime> _dateSelectedHandler = delegate { };

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            DateTime currently = DateTime.Now;

            if (PresetDateTime.HasValue) { currently = PresetDateTime.Value; }
            
            // Android months run 0 to 11, so March (Month 3) is passed as 2. OnDateSet adds the 1
            // back.
            DatePickerDialog dialog = new DatePickerDialog(Activity, this, currently.Year, currently.Month-1, currently.Day);
            try
            {
                dialog.SetButton((int)DialogButtonType.Positive, "OK", dialog);
                dialog.SetButton((int)DialogButtonType.Negative, "CANCEl", dialog);
            }
            catch (Exception e)
            {
                String info = "Error in SELDANOR.MobileApps.UI.Controls.RS_DatePickerFragment.OnCreateDialog: "+ e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(info, true);
            }
            return dialog;
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            try
            {
                DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
                _dateSelectedHandler(selectedDate);
            }
            catch (Exception e)
            {
                String info = "Error in SELDANOR.MobileApps.UI.Controls.RS_DatePickerFragment.OnDateSet: " + e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(info, true);
            }



        }
    }
}
