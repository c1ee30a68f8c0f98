/*
 * Binds a list of Appointment objects to rows of an Android list, building each row in GetView
 * from the entry at that position. For every row GetView runs four helpers in a fixed order: a
 * date header shown only on entries flagged as starting a new date group, the time range text
 * clipped to SelectedDate, the highlight for the entry whose ID matches SelectedAppointment, and
 * the birthday or recurrence icon with the subject text. SelectedDate and SelectedAppointment are
 * shared state read by every row, so changing them affects what all rows show on the next redraw.
 * Each helper catches and reports its own exceptions through BaseSystemData.ExceptionLayer, so one
 * failing step does not stop the later ones.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileData.DataObjects.Calendar;
using SELDANOR.MobileData.Enums;
using System;
using System.Collections.Generic;
using System.Globalization;
using EnumDateEntry = SELDANOR.MobileData.Enums.Calendar_Appointment_Type;

namespace SELDANOR.MobileApps.UI.Adapter
{
    public class AppointmentGridAdapter : BaseAdapter<Appointment>
    {
        //protected data members
        private Activity context;
        /// <summary>
        /// Backing list read by the indexer, Count and every helper; the constructor replaces this
        /// initial empty list with the one passed in.
        /// </summary>
        private List<Appointment> appointmentEntries = new List<Appointment>();
        /// <summary>
        /// Entry to highlight; compared by ID, not by reference, in
        /// SetBackroundColorToSelectedAppointment.
        /// </summary>
        private Appointment selectedAppointment;
        /// <summary>
        /// Only the Date part of this value is used, to clip multi-day appointments in
        /// SelectDateTime; the constructor overwrites the DateTime.Now default.
        /// </summary>
        private DateTime selectedDate = DateTime.Now;

        //public properties
        public List<Appointment> AppointmentEntries
        {
            get
            {
                return this.appointmentEntries;
            }

            // Swaps the list reference only; the adapter raises no change notification here.
            set
            {
                this.appointmentEntries = value;
            }
        }

        public override Appointment this[int position]
        {
            get
            {
                // Passes the position straight to the list, so a position outside 0 to Count-1
                // throws ArgumentOutOfRangeException.
                return this.AppointmentEntries[position];
            }
        }

        public override Int32 Count
        {
            get
            {
                return this.AppointmentEntries.Count;
            }
        }

        //public methods
        public Appointment SelectedAppointment
        {
            get
            {
                return selectedAppointment;
            }

            set
            {
                selectedAppointment = value;
            }
        }

        public DateTime SelectedDate
        {
            get
            {
                return selectedDate;
            }

            set
            {
                selectedDate = value;
            }
        }

        /// <summary>
        /// All four values are stored as given; the list is kept by reference, so later changes the
        /// caller makes to it are read on the next redraw.
        /// </summary>
        public AppointmentGridAdapter(
            Activity activity,
            List<Appointment> appointmentEntries,
            Appointment selectedAppointment,
            DateTime selectedDate) :
            base()
        {
            this.context = activity;
            this.AppointmentEntries = appointmentEntries;
            this.SelectedAppointment = selectedAppointment;
            this.SelectedDate = selectedDate;
        }

        /// <summary>
        /// The row position doubles as the item ID, so an ID names a different appointment once the
        /// list is reordered or replaced.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView; // re-use an existing view, if one is available
            if (view == null) // otherwise create a new one
                view = context.LayoutInflater.Inflate(Resource.Layout.custom_calendar_appointment_listview_entry, null);

            // A recycled convertView still carries the previous row's visibility, colours and
            // margins, which is why the helpers below set hidden states explicitly as well as
            // shown ones.
            try
            {
                //if is first appointment for selected date show description and hide margin top
                this.SetDescriptionRowToEachDateRangeInLandscapeMode(view, position);

                //get textview and fill it with start and stop datetime of appointment
                view.FindViewById<TextView>(Resource.Id.textView_daterange).Text = this.SelectDateTime(position);

                //if appointment is selected set background color gray
                view = this.SetBackroundColorToSelectedAppointment(view, position);
                
                //test if appointment is recurring and show image
                this.IsRecurringOrBirthday(view, position);
            }
            catch (Exception ex)
            {
                // The failure is reported and the view is still returned, possibly only partly
                // filled, so the list keeps drawing.
                String message = "Error in SELDANOR.MobileApps.UI.Adapter.CalendarGridAdapter.GetView: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return view;
        }

        /// <summary>
        /// Shows the date header above an entry whose NewDateGroupForDataGrid flag is set and
        /// collapses it otherwise; returns the header text, or an empty string when no header is
        /// shown or an error occurs.
        /// </summary>
        private string SetDescriptionRowToEachDateRangeInLandscapeMode(View view, int position)
        {
            String day = String.Empty;

            try
            {
                LinearLayout linearlayout_description_calendar = view.FindViewById<LinearLayout>(Resource.Id.linearlayout_description_calendar);
                               
                // Gone rather than Invisible removes the header's space, so entries of the same
                // day sit directly beneath each other.
                if (this.AppointmentEntries[position].NewDateGroupForDataGrid)
                {
                    DateTime actualDateTime = this.AppointmentEntries[position].StartDate.Date;
                    // Invariant culture fixes the text to a two-digit day, English month name and
                    // four-digit year regardless of device language.
                    String day_nr = actualDateTime.ToString("dd", CultureInfo.InvariantCulture);
                    String day_name = actualDateTime.ToString("MMMM", CultureInfo.InvariantCulture);
                    String year = actualDateTime.ToString("yyyy", CultureInfo.InvariantCulture);
                    // DayOfWeek.ToString gives the English enum member name, matching the
                    // invariant month name.
                    String weekDay = actualDateTime.DayOfWeek.ToString();

                    // Resulting shape: day number, space, month name, a dot, space, year, then the
                    // weekday in parentheses.
                    day = day_nr + " " + day_name + ". " + year + " (" + weekDay + ")";

                    //show description
                    linearlayout_description_calendar.Visibility = ViewStates.Visible;

                    view.FindViewById<TextView>(Resource.Id.txt_day).Text = day;
                }
                else
                    linearlayout_description_calendar.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                String message = "Error in SELDANOR.MobileApps.UI.Adapter.CalendarGridAdapter.SetDescriptionRowToEachDateRangeInLandscapeMode: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return day;
        }

        /// <summary>
        /// Builds the "start - stop" text for a row, clipped to the selected day: parts of a
        /// multi-day appointment lying outside SelectedDate are replaced by GlobalConstants.MinTime
        /// or MaxTime. Returns an empty string for a null entry or on error.
        /// </summary>
        private String SelectDateTime(int position)
        {
            String date = String.Empty;

            try
            {
                Appointment currentAppointment = this.AppointmentEntries[position];
                if (currentAppointment != null)
                {
                    //if is all day event, don't show time
                    if (currentAppointment.AppointmentType == (Int32)EnumDateEntry.Birthday)
                    {
                        // Birthdays get a fixed whole-day range and skip the clipping below,
                        // whatever their stored times.
                        date = "00:00 - 23:59";
                    }
                    else
                    {
                        // Only calendar days are compared; the times of day shown come from the
                        // full StartDate and StopDate below.
                        DateTime startDateTime = currentAppointment.StartDate.Date;
                        DateTime stopDateTime = currentAppointment.StopDate.Date;
                        DateTime selectedDateTime = this.SelectedDate.Date;

                        // ToShortTimeString follows the current culture, so the time format varies
                        // with device settings.
                        String startDate = currentAppointment.StartDate.ToShortTimeString();
                        String stopDate = currentAppointment.StopDate.ToShortTimeString();

                        // Example: an appointment from Monday 09:00 to Wednesday 17:00 shows
                        // "09:00 - MaxTime" on Monday, "MinTime - MaxTime" on Tuesday and "MinTime
                        // - 17:00" on Wednesday; one that starts and ends on the selected day
                        // keeps both times.
                        if (!selectedDateTime.Equals(startDateTime) || !selectedDateTime.Equals(stopDateTime))
                        {
                            //first day
                            if (selectedDateTime.Equals(startDateTime) && selectedDateTime < stopDateTime)
                            {
                                stopDate = GlobalConstants.MaxTime;
                            }
                            else if (selectedDateTime > startDateTime && selectedDateTime < stopDateTime)
                            {
                                startDate = GlobalConstants.MinTime;
                                stopDate = GlobalConstants.MaxTime;
                            }
                            else if (selectedDateTime > startDateTime && selectedDateTime.Equals(stopDateTime))
                            {
                                startDate = GlobalConstants.MinTime;
                            }
                        }

                        // If the selected day lies outside the appointment's range, no branch
                        // above matched and the unclipped times are shown.
                        date = startDate + " - " + stopDate;
                    }
                }
            }
            catch (Exception ex)
            {
                String message = "Error in SELDANOR.MobileApps.UI.Adapter.CalendarGridAdapter.SelectDateTime: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return date;
        }

        /// <summary>
        /// Paints the date-range text and the row frame light gray for the entry whose ID equals
        /// SelectedAppointment.ID and white for every other entry; with no SelectedAppointment the
        /// colours are left as they are.
        /// </summary>
        private View SetBackroundColorToSelectedAppointment(View view, int position)
        {
            try
            {
                if (this.SelectedAppointment != null)
                {
                    // Matching by ID keeps the highlight on an entry even when the list holds a
                    // different instance of the same appointment.
                    if (this.AppointmentEntries[position].ID == this.SelectedAppointment.ID)
                    {
                        view.FindViewById<TextView>(Resource.Id.textView_daterange).SetBackgroundColor(Color.LightGray);
                        view.FindViewById<RelativeLayout>(Resource.Id.relativelayout_frame).SetBackgroundColor(Color.LightGray);
                    }
                    else
                    {
                        view.FindViewById<TextView>(Resource.Id.textView_daterange).SetBackgroundColor(Color.White);
                        view.FindViewById<RelativeLayout>(Resource.Id.relativelayout_frame).SetBackgroundColor(Color.White);
                    }
                }
            }
            catch (Exception ex)
            {
                String message = "Error in SELDANOR.MobileApps.UI.Adapter.CalendarGridAdapter.SetBackroundColorToSelectedAppointment: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return view;
        }

        /// <summary>
        /// Sets icon, subject text and subject margin for three cases: birthdays get the birthday
        /// icon and, when their calendar is found, the subject followed by a year difference;
        /// recurring entries get a recurring or exception icon; other entries hide the icon and
        /// pull the subject left over its space.
        /// </summary>
        private View IsRecurringOrBirthday(View view, int position)
        {
            try
            {
                ImageView image_icon_recurring = view.FindViewById<ImageView>(Resource.Id.image_icon_recurring);
                TextView textBlock_row_subject = view.FindViewById<TextView>(Resource.Id.textBlock_row_subject);
                // The subject's layout params object is edited in place, so the margin and
                // alignment changes below apply to the view directly.
                RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)textBlock_row_subject.LayoutParameters;

                Appointment selectedAppointment_ = this.AppointmentEntries[position];
                if (selectedAppointment_.AppointmentType == (Int32)EnumDateEntry.Birthday)
                {
                    //show birthday icon
                    image_icon_recurring.Visibility = ViewStates.Visible;
                    image_icon_recurring.SetImageResource(Resource.Drawable.Cal_icon_birthday);

                    // With the icon visible the subject needs no negative margin and is aligned to
                    // the parent's right instead.
                    layoutParams.LeftMargin = 0;
                    layoutParams.AddRule(LayoutRules.AlignParentRight);

                    // The plain subject is set first so it stays when the calendar lookup below
                    // finds nothing.
                    textBlock_row_subject.Text = selectedAppointment_.Subject;
                    if (BaseSystemData.System5MobileBackroundServices != null)
                    {
                        List<SELDANOR.MobileData.DataObjects.Calendar.Calendar> allCalendars = BaseSystemData.System5MobileBackroundServices.CalDataLayer.AllCalendarEntries;
                        if (allCalendars != null && allCalendars.Count > 0)
                        {
                            List<SELDANOR.MobileData.DataObjects.Calendar.Calendar> allCalendarsCopy = new List<SELDANOR.MobileData.DataObjects.Calendar.Calendar>(allCalendars);
                            if (allCalendarsCopy != null && allCalendarsCopy.Count > 0)
                            {
                                // Finds the calendar this birthday belongs to by matching its ID
                                // with the appointment's CalendarID; Find returns null when none
                                // matches.
                                SELDANOR.MobileData.DataObjects.Calendar.Calendar calendarEntry = allCalendarsCopy.Find(i => i.ID == selectedAppointment_.CalendarID);
                                if (calendarEntry != null)
                                {
                                    DateTime actualDateTime1 = calendarEntry.StartDate.Date;
                                    DateTime actualDateTime2 = selectedAppointment_.StartDate.Date;

                                    // A calendar start date earlier than
                                    // GlobalConstants.MinDateTime leaves the plain subject with no
                                    // year suffix.
                                    if (actualDateTime1 < GlobalConstants.MinDateTime)
                                    {
                                        textBlock_row_subject.Text = selectedAppointment_.Subject;
                                    }
                                    else
                                    {
                                        // Only year numbers are subtracted, not whole dates: a
                                        // calendar starting in year Y and an appointment in year
                                        // Y+30 append " (30)" to the subject.
                                        Int32 diff = (actualDateTime2.Year - actualDateTime1.Year);
                                        textBlock_row_subject.Text = selectedAppointment_.Subject + " (" + diff.ToString() + ")";
                                    }
                                }
                            }
                        }
                        else
                            textBlock_row_subject.Text = selectedAppointment_.Subject;

                    }
                }
                else if (selectedAppointment_.IsRecurring)
                {
                    //show recurring icon
                    image_icon_recurring.Visibility = ViewStates.Visible;
                    // Exception occurrences of a series get their own icon; other recurring
                    // entries get the plain recurring one.
                    if (selectedAppointment_.IsException)
                        image_icon_recurring.SetImageResource(Resource.Drawable.recurringException);
                    else
                        image_icon_recurring.SetImageResource(Resource.Drawable.recurring);

                    layoutParams.LeftMargin = 0;
                    layoutParams.AddRule(LayoutRules.AlignParentRight);
                    textBlock_row_subject.Text = selectedAppointment_.Subject;
                }
                else
                {
                    //shift left to fill space of hidden recurring icon for appointments without icon
                    layoutParams.LeftMargin = DataUtil.ConvertDpToPx(-23.33);
                    // Invisible, unlike Gone, keeps the icon's slot in the layout; the negative
                    // margin just set, 23.33 dp converted by DataUtil.ConvertDpToPx, moves the
                    // subject over that slot.
                    image_icon_recurring.Visibility = ViewStates.Invisible;
                    textBlock_row_subject.Text = selectedAppointment_.Subject;
                }
            }
            catch (Exception ex)
            {
                String message = "Error in SELDANOR.MobileApps.UI.Adapter.CalendarGridAdapter.IsRecurring: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return view;
        }
    }
}
