/*
 * Fills the calendar editor's fields from CalendarViewModel and sets which of them can be edited.
 * Each Set method finds its views through View.FindViewById, so the fragment's view must already
 * exist. Each reads SelectedTempCalendar, or SelectedTempCalendarException when an occurrence is
 * being edited, then writes text and visibility and attaches or removes dropdown click handlers
 * based on UserRightsOnSelectedCalendar and CalendarEditMode. Most rows are hidden for Delegate
 * appointments. The stop date and the proposed stop date are corrected in the model itself, not
 * only on screen. Each method catches its own exceptions and passes them to
 * ExceptionLayer.CreateExceptionNotification, so one failing field does not stop the others from
 * being filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Support.Design.Widget;
using AndroidTimesSquare;
using Android.Views;
using Android.Widget;
using SELDANOR.MobileApps.Data.ViewModel;
using SELDANOR.MobileApps.UI.Fragments.Calendar;
using SELDANOR.MobileApps.Utils;
using Android;
using SELDANOR.MobileApps.UI.Controls;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.ViewModel.Calendar;
using System.Globalization;
using SELDANOR.MobileData.Enums;
using static Android.Views.Animations.Animation;
using SELDANOR.MobileData.DataObjects.Config;
using Android.Content.Res;
using static Android.App.DatePickerDialog;

namespace SELDANOR.MobileApps.UI.Fragments.Calendar
{
    public partial class CalendarEditorFragment : Android.App.Fragment
    {
        #region Set

        /// <summary>
        /// Shows the stop date/time row and decides whether it can be changed. The stop value comes
        /// from the series or appointment, or from the occurrence exception when one exists. A stop
        /// that is not after the start is moved to start plus 30 minutes and written back to the
        /// same object it was read from.
        /// </summary>
        public void SetStopDate()
        {
            try
            {
                RelativeLayout layout_StopDateTime = View.FindViewById<RelativeLayout>(Resource.Id.layout_StopDateTime);
                // Delegate appointments have no stop row, so the row is hidden and nothing else in
                // the method runs.
                if (CalendarViewModel.SelectedTempCalendar.AppointmentType == (int)Calendar_Appointment_Type.Delegate)//Delegate
                {
                    layout_StopDateTime.Visibility = ViewStates.Gone;
                    return;
                }
                layout_StopDateTime.Visibility = ViewStates.Visible;
                TextView text_StopDateTime = View.FindViewById<TextView>(Resource.Id.text_StopDateTime);
                ImageView img_StopDateTime = View.FindViewById<ImageView>(Resource.Id.img_StopDateTime);
                DateTime? stopDate = null;
                DateTime? startDate = null;
                // Records that the dates came from SelectedTempCalendarException, so a later
                // correction is written back to the exception and not to the series.
                bool occurennceEditMode = false;

                // New, series and single-appointment edits all read the dates from the calendar
                // itself. Any other mode leaves both dates null, so the text is left as it was.
                if (CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.New_Calendar ||
                    CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Series ||
                    CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Appointment)
                {
                    stopDate = CalendarViewModel.SelectedTempCalendar.StopDate;
                    startDate = CalendarViewModel.SelectedTempCalendar.StartDate;
                }
                else if (CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Occurance)
                {
                    // An occurrence with no exception object yet falls back to the series dates,
                    // and occurennceEditMode stays false.
                    if (CalendarViewModel.SelectedTempCalendarException == null)
                    {
                        stopDate = CalendarViewModel.SelectedTempCalendar.StopDate;
                        startDate = CalendarViewModel.SelectedTempCalendar.StartDate;
                    }
                    else
                    {
                        stopDate = CalendarViewModel.SelectedTempCalendarException.End;
                        startDate = CalendarViewModel.SelectedTempCalendarException.Start;
                        occurennceEditMode = true;
                    }

                }

                // With no stop value the text view is not touched, but the rights handling below
                // still runs.
                if (stopDate.HasValue)
                {

                    // Example: start 10:00 and stop 09:45, or a stop equal to the start, give a
                    // stop of 10:30. A stop with no start to compare against is shown unchanged.
                    if (startDate.HasValue && stopDate.Value <= startDate.Value)
                    {
                        stopDate = startDate.Value.AddMinutes(30);
                        // The corrected value is stored where it was read from, so a later save
                        // sees the same value the screen shows.
                        if (occurennceEditMode)
                        {
                            CalendarViewModel.SelectedTempCalendarException.End = stopDate.Value;
                        }
                        else
                        {
                            CalendarViewModel.SelectedTempCalendar.StopDate = stopDate.Value;
                        }
                    }
                    // All-day entries pass through DataUtil.DateTimeCorrection and show only the
                    // date part. Timed entries show the short date and the short time, joined by a
                    // space, in the current culture's format.
                    if (CalendarViewModel.SelectedTempCalendar.AllDay)
                    {
                        DateTime corrDateTime = DataUtil.DateTimeCorrection(stopDate.Value, false);
                        text_StopDateTime.Text = corrDateTime.ToShortDateString();
                    }
                    else
                    {
                        string shortDate = stopDate.Value.ToShortDateString();
                        string shortTime = stopDate.Value.ToShortTimeString();
                        text_StopDateTime.Text = shortDate + " " + shortTime;
                    }
                }


                // Only full edit rights make the row open a picker. Any other rights value turns
                // the icon into a plain background and greys the text.
                if (CalendarViewModel.UserRightsOnSelectedCalendar == ClientEnums.CanEdit_CalendarEditor.CanEdit)
                {
                    // Removing the handler before adding it keeps a single subscription when the
                    // method runs more than once. Removing a handler that is not attached does
                    // nothing.
                    img_StopDateTime.Click -= DropDown_WithoutMenu_Click;
                    img_StopDateTime.Click += DropDown_WithoutMenu_Click;

                    img_StopDateTime.SetImageResource(Resource.Drawable.dropdown);
                }
                else
                {
                    // Detaching the handler is what makes the row read-only. Swapping the image
                    // only changes how it looks.
                    img_StopDateTime.Click -= DropDown_WithoutMenu_Click;
                    img_StopDateTime.SetImageResource(Resource.Drawable.default_bg_white);
                    text_StopDateTime.SetTextColor(DataUtil.GetAndroidColorByHexId(Activity, Resource.Color.rs_grey_light));
                }

            }
            catch (Exception ex)
            {
                // The message holds the method name, the exception text and the stack trace, so
                // the notification points to the field that failed.
                string ErrMsg = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.SetStopDate: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(ErrMsg, true);
            }
        }

        /// <summary>
        /// Chooses how recurrence is shown. Editable modes get the switch and the pattern editors.
        /// An occurrence gets a read-only text summary. For any other mode both layouts stay
        /// visible and neither helper runs.
        /// </summary>
        public void SetRecurring()
        {
            try
            {


                LinearLayout layout_RecurringPattern = View.FindViewById<LinearLayout>(Resource.Id.layout_showPatternText);
                LinearLayout layout_IsRecurring = View.FindViewById<LinearLayout>(Resource.Id.layout_recurring);
                // Delegate appointments hide both the switch row and the summary text, and the
                // method returns early.
                if (CalendarViewModel.SelectedTempCalendar.AppointmentType == (int)Calendar_Appointment_Type.Delegate)//Delegate
                {
                    layout_RecurringPattern.Visibility = ViewStates.Gone;
                    layout_IsRecurring.Visibility = ViewStates.Gone;
                    return;
                }

                layout_RecurringPattern.Visibility = ViewStates.Visible;
                layout_IsRecurring.Visibility = ViewStates.Visible;

                // The mode split matches SetStopDate: Edit_Occurance goes to the read-only
                // summary, and the other three go to the editable switch.
                if (CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.New_Calendar ||
                    CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Series ||
                    CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Appointment)
                {
                    SetRecurringInEditMode();
                }
                else if (CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Occurance)
                {
                    SetRecurringInReadOnlyMode();
                }

            }
            catch (Exception ex)
            {
                string ErrMsg = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.SetRecurring: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(ErrMsg, true);
            }
        }

        /// <summary>
        /// Builds a readable summary of the calendar's recurrence settings and shows it in an
        /// EditText. The switch row is hidden. The summary is made of one pattern line chosen by
        /// RP, followed by an end clause chosen by REnd.
        /// </summary>
        public void SetRecurringInReadOnlyMode()
        {
            try
            {
                // The switch row and the summary text are never visible together. The summary
                // layout is shown here and hidden again further down if no pattern line could be
                // built.
                View.FindViewById<LinearLayout>(Resource.Id.layout_recurring).Visibility = ViewStates.Gone;
                LinearLayout layout_RecurringPattern = View.FindViewById<LinearLayout>(Resource.Id.layout_showPatternText);
                layout_RecurringPattern.Visibility = ViewStates.Visible;

                // isRecurring becomes true only when one of the branches below produces a pattern
                // line. Without one, no end clause is added and the summary layout is hidden.
                bool isRecurring = false;
                string recurringDescription = string.Empty;

                SELDANOR.MobileData.DataObjects.Calendar.Calendar calendar = CalendarViewModel.SelectedTempCalendar;
                // A calendar that is not recurring skips all pattern building, so it ends up with
                // the summary layout hidden.
                if (calendar.IsRecurring)
                {

                    // For RP Daily, DR chooses between an interval line built from RD, such as
                    // "Every 3 Days, ", and "Every Workday, ". Any other DR value adds nothing.
                    if (calendar.RP == (int)ClientEnums.Calendar_RecurringPattern.Daily)
                    {
                        if (calendar.DR == (int)SELDANOR.MobileData.Enums.Calendar_RecurringPattern.Day)
                        {
                            string dailyRecurring = "Every " + calendar.RD.ToString() + " Days, " + System.Environment.NewLine;
                            recurringDescription = recurringDescription + dailyRecurring;
                            isRecurring = true;
                        }
                        else if (calendar.DR == (int)SELDANOR.MobileData.Enums.Calendar_RecurringPattern.Workday)
                        {
                            string workDailyRepeating = "Every Workday, " + System.Environment.NewLine;
                            recurringDescription = recurringDescription + workDailyRepeating;
                            isRecurring = true;
                        }
                    }
                    else if (calendar.RP == (int)ClientEnums.Calendar_RecurringPattern.Weekly)
                    {
                        // For RP Weekly, RDOW is turned into a DayOfWeek list. A null or empty
                        // list adds no line and leaves isRecurring false.
                        List<System.DayOfWeek> selectedDaysOfWeeks = UI.Controls.RS_Calendar.GetSystemDayOfWeek(calendar.RDOW);
                        if (selectedDaysOfWeeks != null && selectedDaysOfWeeks.Count > 0)
                        {
                            string weeklyRecurring = "Recur every " + calendar.RW.ToString() + "week(s) on ";
                            // isRecurring is set inside the loop, so it only becomes true when at
                            // least one day is listed.
                            foreach (System.DayOfWeek day in selectedDaysOfWeeks)
                            {
                                weeklyRecurring = weeklyRecurring + day.ToString() + "+";
                                isRecurring = true;
                            }
                            // Example: RW 2 with Monday and Wednesday first builds "Recur every
                            // 2week(s) on Monday+Wednesday+". The appended comma and the Replace
                            // turn the trailing "+," into ", ", so the line ends
                            // "Monday+Wednesday, ".
                            weeklyRecurring += ",";
                            weeklyRecurring = weeklyRecurring.Replace("+,", ", ");
                            weeklyRecurring += System.Environment.NewLine;
                            recurringDescription = recurringDescription + weeklyRecurring;
                        }
                    }
                    else if (calendar.RP == (int)ClientEnums.Calendar_RecurringPattern.Monthly)
                    {
                        // For RP Monthly, MR chooses between a day-of-month line built from DOM
                        // and RM, and a weekday line built from DOWT, RO and RM.
                        if (calendar.MR == (int)ClientEnums.Calendar_MonthRecPattern.Day)
                        {
                            string monthlyRecurring = calendar.DOM.ToString() + " of every " + calendar.RM.ToString() + " month(s)," + System.Environment.NewLine;
                            recurringDescription = recurringDescription + monthlyRecurring;
                            isRecurring = true;
                        }
                        else if (calendar.MR == (int)ClientEnums.Calendar_MonthRecPattern.Week)
                        {
                            // Only the first day that DOWT gives is used in the text, even if the
                            // list has more than one day.
                            List<System.DayOfWeek> selectedDaysOfWeeks = UI.Controls.RS_Calendar.GetSystemDayOfWeek(calendar.DOWT);
                            if (selectedDaysOfWeeks != null && selectedDaysOfWeeks.Count > 0)
                            {
                                DayOfWeek day = selectedDaysOfWeeks.FirstOrDefault();
                                string weeklyRecurring = "The  " + calendar.RO.ToString() + " " + day.ToString() + " of every " + calendar.RM.ToString() + " month(s), " + System.Environment.NewLine;
                                recurringDescription = recurringDescription + weeklyRecurring;
                                isRecurring = true;
                            }
                        }

                    }
                    else if (calendar.RP == (int)ClientEnums.Calendar_RecurringPattern.Yearly)
                    {
                        // GetMonthName accepts only 1 to 13. Because it runs before YR is checked,
                        // an RMOY outside that range throws for both yearly forms, and the catch
                        // then leaves the summary text as it was.
                        string monthName = CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(calendar.RMOY);
                        if (calendar.YR == (int)ClientEnums.Calendar_YearRecPattern.Day)
                        {
                            string weeklyRecurring = calendar.DOM.ToString() + " of every " + monthName + "," + System.Environment.NewLine;
                            recurringDescription = recurringDescription + weeklyRecurring;
                            isRecurring = true;
                        }
                        else if (calendar.YR == (int)ClientEnums.Calendar_YearRecPattern.Week)
                        {
                            // The yearly weekday form works like the monthly one: it uses the
                            // first day from DOWT and RO, and names the month in place of an RM
                            // interval.
                            List<DayOfWeek> selectedDaysOfWeeks = UI.Controls.RS_Calendar.GetSystemDayOfWeek(calendar.DOWT);
                            if (selectedDaysOfWeeks != null && selectedDaysOfWeeks.Count > 0)
                            {
                                DayOfWeek day = selectedDaysOfWeeks.FirstOrDefault();
                                string weeklyRecurring = "The  " + calendar.RO.ToString() + " " + day.ToString() + " of " + monthName + ", " + System.Environment.NewLine;
                                recurringDescription = recurringDescription + weeklyRecurring;
                                isRecurring = true;
                            }
                        }
                    }
                }

                // This looks up the same view as layout_RecurringPattern above, by the same
                // resource ID.
                LinearLayout layout_1 = View.FindViewById<LinearLayout>(Resource.Id.layout_showPatternText);
                if (isRecurring)
                {

                    // The end clause depends on REnd. An REnd that matches none of the three
                    // values adds no clause, and the summary ends with the pattern line's trailing
                    // separator and newline.
                    if (calendar.REnd == (int)ClientEnums.Calendar_RecurringPatternEnd.NoEndDate)
                    {
                        recurringDescription = recurringDescription + "No end date.";
                    }
                    else if (calendar.REnd == (int)ClientEnums.Calendar_RecurringPatternEnd.AfterDateEnds)
                    {
                        recurringDescription = recurringDescription + "End after " + calendar.NumOcc.ToString() + " occurrences.";
                    }
                    else if (calendar.REnd == (int)ClientEnums.Calendar_RecurringPatternEnd.ByDateEnds)
                    {
                        // RecStop is written with a fixed day.month.year hour:minute pattern, not
                        // in the current culture's format.
                        recurringDescription = recurringDescription + "End by " + calendar.RecStop.ToString("dd.MM.yyyy HH:mm");
                    }
                    layout_1.Visibility = ViewStates.Visible;
                    EditText text_recString = (EditText)View.FindViewById<EditText>(Resource.Id.view_showPatternText);
                    text_recString.Text = recurringDescription;
                }
                else
                {
                    layout_1.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                string ErrMsg = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.SetRecurringInReadOnlyMode: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(ErrMsg, true);
            }
        }

        /// <summary>
        /// Shows the recurrence switch in place of the summary text and sets whether it can be
        /// changed. The pattern and range editors are filled only when the switch is enabled.
        /// </summary>
        public void SetRecurringInEditMode()
        {
            try
            {
                View.FindViewById<LinearLayout>(Resource.Id.layout_showPatternText).Visibility = ViewStates.Gone;
                View.FindViewById<LinearLayout>(Resource.Id.layout_recurring).Visibility = ViewStates.Visible;
                Android.Widget.Switch switch_RecurringPattern = View.FindViewById<Android.Widget.Switch>(Resource.Id.switch_RecurringPattern);

                // The switch is enabled only with full edit rights in a non-occurrence mode. When
                // this method is reached through SetRecurring, the Edit_Occurance branch never
                // runs, because SetRecurring sends that mode to the read-only method.
                if (CalendarViewModel.UserRightsOnSelectedCalendar == ClientEnums.CanEdit_CalendarEditor.CanEdit)
                {
                    if (CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.New_Calendar ||
                    CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Series ||
                    CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Appointment)
                    {
                        switch_RecurringPattern.Enabled = true;
                    }
                    else if (CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Occurance)
                    {
                        switch_RecurringPattern.Enabled = false; //On occurance you cant switch on and off
                    }

                }
                else
                {
                    switch_RecurringPattern.Enabled = false;
                }
                // Enabled has to be set before this call, because its value is passed on here and
                // checked again just below. The switch reflects IsRecurring from the temp
                // calendar.
                RS_Switch.ChangeStateOnSwitch(this, Resource.Id.switch_RecurringPattern, Resource.Id.switch_Recurring_Label, CalendarViewModel.SelectedTempCalendar.IsRecurring, GlobalConstants.SwitchText_SwitchStatusOn, GlobalConstants.SwitchText_SwitchStatusOff, switch_RecurringPattern.Enabled);

                // When the switch is disabled the pattern and range components are not filled, so
                // a read-only viewer sees only the switch state.
                if (switch_RecurringPattern.Enabled)
                {
                    SetRecurringPatternComponent();
                    SetRangeOfRecurrence();
                }

            }
            catch (Exception ex)
            {
                string ErrMsg = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.SetRecurringInEditMode: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(ErrMsg, true);
            }
        }


        /// <summary>
        /// Shows the appointment label by looking up LabelID in the configured label list. It
        /// attaches the dropdown menu handler when the user may edit, shows the label as static
        /// text when a known label exists, and otherwise hides the row.
        /// </summary>
        public void SetAppointmentType()
        {
            try
            {
                RelativeLayout layout_appointmentType = View.FindViewById<RelativeLayout>(Resource.Id.layout_appointmentType);
                if (CalendarViewModel.SelectedTempCalendar.AppointmentType == (int)Calendar_Appointment_Type.Delegate)//Delegate
                {
                    layout_appointmentType.Visibility = ViewStates.Gone;
                    return;
                }
                layout_appointmentType.Visibility = ViewStates.Visible;
                bool labelEdit = false;
                TextView text_appointmentType = View.FindViewById<TextView>(Resource.Id.text_appointmentType);
                ImageView img_appointmentType = View.FindViewById<ImageView>(Resource.Id.img_appointmentType);
                // The label name is resolved on each call from the global config list, not stored
                // on the calendar.
                Guid labelID = CalendarViewModel.SelectedTempCalendar.LabelID;
                string labelName = String.Empty;
                List<SELDANOR.MobileData.DataObjects.Config.SystemConfig> labelTypes = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.CalConfigLabels;
                if (labelTypes != null && labelTypes.Count > 0)
                {
                    // Find returns null when no ID matches, the pattern match then fails, and
                    // labelName stays empty.
                    if (labelTypes.Find(i => i.ID == labelID) is SELDANOR.MobileData.DataObjects.Config.SystemConfig labelType)
                    {
                        labelName = labelType.Name;
                    }
                    // "-" stands in on screen for an unknown or unnamed label, and labelEdit
                    // remains false, which decides the read-only branch below. When the config
                    // list is null or empty this whole block is skipped and the text view keeps
                    // its old content.
                    if (string.IsNullOrEmpty(labelName))
                    {
                        labelName = "-";
                    }
                    else
                    {
                        labelEdit = true;
                    }

                    text_appointmentType.Text = labelName;
                }

                // Editing the label needs full rights and a mode other than Edit_Occurance, so an
                // occurrence cannot change the series' label.
                if (CalendarViewModel.UserRightsOnSelectedCalendar == ClientEnums.CanEdit_CalendarEditor.CanEdit && CalendarViewModel.CalendarEditMode != ClientEnums.SelectedMode_CalendarEditor.Edit_Occurance)
                {
                    img_appointmentType.Click -= DropDown_WithMenu_Click;
                    img_appointmentType.Click += DropDown_WithMenu_Click;
                    img_appointmentType.SetImageResource(Resource.Drawable.dropdown);
                }
                else if (labelEdit && !string.IsNullOrEmpty(labelName))
                {
                    // Read-only with a resolved label: the row stays visible, the handler is
                    // detached and the dropdown icon is blanked.
                    layout_appointmentType.Visibility = ViewStates.Visible;
                    img_appointmentType.Click -= DropDown_WithMenu_Click;
                    img_appointmentType.SetImageResource(Resource.Drawable.default_bg_white);
                }
                else
                {
                    // Read-only with no resolved label: the row is hidden instead of showing "-".
                    layout_appointmentType.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                string ErrMsg = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.OccurrenceEditorFragment.SetAppointmentType: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(ErrMsg, true);
            }
        }

        /// <summary>
        /// Shows the "show as" status by looking up StatusID in the configured status list. It
        /// follows the same three-way outcome as SetAppointmentType: editable dropdown, read-only
        /// text, or hidden row.
        /// </summary>
        public void SetShowAs()
        {
            try
            {
                RelativeLayout layout_showAs = View.FindViewById<RelativeLayout>(Resource.Id.layout_showAs);
                if (CalendarViewModel.SelectedTempCalendar.AppointmentType == (int)Calendar_Appointment_Type.Delegate)//Delegate
                {
                    layout_showAs.Visibility = ViewStates.Gone;
                    return;
                }
                layout_showAs.Visibility = ViewStates.Visible;
                bool statusEdit = false;
                TextView text_showAs = View.FindViewById<TextView>(Resource.Id.text_showAs);
                ImageView img_showAs = View.FindViewById<ImageView>(Resource.Id.img_showAs);
                // The status name is resolved from CalConfigStatuses on each call. A missing or
                // unmatched list leaves statusName empty.
                Guid statusID = CalendarViewModel.SelectedTempCalendar.StatusID;
                string statusName = String.Empty;
                List<SELDANOR.MobileData.DataObjects.Config.SystemConfig> statuses = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.CalConfigStatuses;
                if (statuses != null && statuses.Count > 0)
                {
                    if (statuses.Find(i => i.ID == statusID) is SELDANOR.MobileData.DataObjects.Config.SystemConfig status)
                    {
                        statusName = status.Name;
                    }
                    // Example: a StatusID not in the list shows "-" while editable, and hides the
                    // row when read-only, because statusEdit stays false.
                    if (string.IsNullOrEmpty(statusName))
                    {
                        statusName = "-";
                    }
                    else
                    {
                        statusEdit = true;
                    }

                    text_showAs.Text = statusName;
                }

                // As with the label, an occurrence edit never gets the status dropdown, even with
                // full rights.
                if (CalendarViewModel.UserRightsOnSelectedCalendar == ClientEnums.CanEdit_CalendarEditor.CanEdit && CalendarViewModel.CalendarEditMode != ClientEnums.SelectedMode_CalendarEditor.Edit_Occurance)
                {
                    img_showAs.Click -= DropDown_WithMenu_Click;
                    img_showAs.Click += DropDown_WithMenu_Click;
                    img_showAs.SetImageResource(Resource.Drawable.dropdown);
                }
                else if (statusEdit && !string.IsNullOrEmpty(statusName))
                {
                    // Read-only with a known status: the row stays visible, the click handler is
                    // removed and the dropdown icon is blanked.
                    layout_showAs.Visibility = ViewStates.Visible;
                    img_showAs.Click -= DropDown_WithMenu_Click;
                    img_showAs.SetImageResource(Resource.Drawable.default_bg_white);
                }
                else
                {
                    // Read-only with no known status: the whole row is hidden.
                    layout_showAs.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                string ErrMsg = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.SetShowAs: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(ErrMsg, true);
            }
        }

        /// <summary>
        /// Shows the private flag as a switch. Whether it can be changed follows
        /// IsComponentEditable, not the rights and mode checks used by the other fields.
        /// </summary>
        public void SetPrivateState()
        {
            try
            {
                LinearLayout layout_PrivateState = View.FindViewById<LinearLayout>(Resource.Id.layout_PrivateState);
                bool editMode = CalendarViewModel.IsComponentEditable;

                Android.Widget.Switch switch_PrivateState = View.FindViewById<Android.Widget.Switch>(Resource.Id.switch_PrivateState);
                switch_PrivateState.Enabled = editMode;
                // The same editMode value sets Enabled directly and is also passed to RS_Switch,
                // so the switch state and its label stay consistent.
                RS_Switch.ChangeStateOnSwitch(this, Resource.Id.switch_PrivateState, Resource.Id.switch_PrivateState_Label, CalendarViewModel.SelectedTempCalendar.IsPrivate, GlobalConstants.SwitchText_SwitchStatusOn, GlobalConstants.SwitchText_SwitchStatusOff, editMode);
            }
            catch (Exception ex)
            {
                string ErrMsg = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.SetPrivateState: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(ErrMsg, true);
            }
        }

        /// <summary>
        /// Fills the remarks box and decides whether it can be edited. The text comes from the same
        /// source that SetStopDate uses: the exception's description when an occurrence exception
        /// exists, otherwise the calendar's.
        /// </summary>
        public void SetDescription()
        {
            try
            {
                LinearLayout layout_Remarks = View.FindViewById<LinearLayout>(Resource.Id.layout_Remarks);
                EditText edit_Remarks = View.FindViewById<EditText>(Resource.Id.edit_Remarks);

                string description = String.Empty;
                // Modes outside these four leave description empty, so the box is cleared.
                if (CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.New_Calendar ||
                    CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Series ||
                    CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Appointment)
                {
                    description = CalendarViewModel.SelectedTempCalendar.Description;
                }
                else if (CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Occurance)
                {
                    if (CalendarViewModel.SelectedTempCalendarException == null)
                    {
                        description = CalendarViewModel.SelectedTempCalendar.Description;
                    }
                    else
                    {
                        description = CalendarViewModel.SelectedTempCalendarException.Description;
                    }
                }

                // A null or empty description clears the box, so text from an earlier call does
                // not remain.
                if (!string.IsNullOrEmpty(description))
                {
                    edit_Remarks.Text = description;
                }
                else
                {
                    edit_Remarks.Text = string.Empty;
                }
                // Full edit rights enable the box and leave its visibility as it is.
                if (CalendarViewModel.UserRightsOnSelectedCalendar == ClientEnums.CanEdit_CalendarEditor.CanEdit)
                {
                    edit_Remarks.Enabled = true;
                }
                else if (!string.IsNullOrEmpty(description))
                {
                    // Read-only with text: the box is shown disabled and greyed, so the
                    // description can still be read.
                    layout_Remarks.Visibility = ViewStates.Visible;
                    edit_Remarks.Enabled = false;
                    edit_Remarks.SetTextColor(DataUtil.GetAndroidColorByHexId(Activity, Resource.Color.rs_grey_light));
                }
                else
                {
                    // Read-only with no text: the whole remarks section is hidden.
                    layout_Remarks.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                string ErrMsg = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.SetDescription: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(ErrMsg, true);
            }
        }

        /// <summary>
        /// Shows the user's invitation response. This happens only with CanSet_State rights on a
        /// non-delegate appointment. A proposal also shows the proposed start, end and comment, and
        /// corrects the end when needed.
        /// </summary>
        public void SetInvState()
        {
            try
            {
                RelativeLayout layout_Invitation = View.FindViewById<RelativeLayout>(Resource.Id.layout_InvitationState);


                // This row uses CanSet_State, not CanEdit, so it is visible only to users whose
                // rights are exactly that value.
                if (CalendarViewModel.UserRightsOnSelectedCalendar == ClientEnums.CanEdit_CalendarEditor.CanSet_State
                    && CalendarViewModel.SelectedTempCalendar.AppointmentType != (int)Calendar_Appointment_Type.Delegate)
                {
                    layout_Invitation.Visibility = ViewStates.Visible;

                    SELDANOR.MobileData.DataObjects.Calendar.Calendar calendar = CalendarViewModel.SelectedTempCalendar;
                    TextView text_InvState = View.FindViewById<TextView>(Resource.Id.text_InvState);
                    LinearLayout layout_InvProposal = View.FindViewById<LinearLayout>(Resource.Id.layout_InvProposal);
                    if (calendar != null)
                    {
                        // InvStat is cast to the enum, and its description text is shown.
                        // PersonalBusy and Proposal are handled differently, and every other
                        // status just hides the proposal fields.
                        ClientEnums.CalendarInvitationStatus invState = (ClientEnums.CalendarInvitationStatus)calendar.InvStat;
                        string invText = DataUtil.GetDescriptionFromEnum(invState);
                        text_InvState.Text = invText;
                        if (invState == ClientEnums.CalendarInvitationStatus.PersonalBusy)
                        {
                            // PersonalBusy hides the proposal fields and flashes the status text
                            // between red and white to draw attention to it.
                            layout_InvProposal.Visibility = ViewStates.Gone;
                            VisualUtil.SetEditViewBackroundFlashAnimation(Activity, text_InvState, Android.Graphics.Color.Red, Android.Graphics.Color.White);
                        }
                        else if (invState == ClientEnums.CalendarInvitationStatus.Proposal)
                        {
                            // Proposal shows the proposal fields. Both date rows get the picker
                            // handler, removed first so that repeated calls do not stack
                            // subscriptions.
                            layout_InvProposal.Visibility = ViewStates.Visible;
                            TextView text_ProposeDate = View.FindViewById<TextView>(Resource.Id.text_ProposeDate);
                            ImageView img_ProposeDate = View.FindViewById<ImageView>(Resource.Id.img_ProposeDate);
                            if (calendar != null)
                            {
                                // The proposed start uses the short date and short time of the
                                // current culture, joined by a space, like the stop date.
                                string shortDateStart = calendar.PStartD.ToShortDateString();
                                string shortTimeStart = calendar.PStartD.ToShortTimeString();
                                text_ProposeDate.Text = shortDateStart + " " + shortTimeStart;
                                img_ProposeDate.Click -= DropDown_WithoutMenu_Click;
                                img_ProposeDate.Click += DropDown_WithoutMenu_Click;
                            }
                            TextView text_ProposeEndDate = View.FindViewById<TextView>(Resource.Id.text_ProposeEndDate);
                            ImageView img_ProposeEndDate = View.FindViewById<ImageView>(Resource.Id.img_ProposeEndDate);
                            Android.Widget.EditText text_ProposeComment = View.FindViewById<EditText>(Resource.Id.text_ProposeComment);

                            if (calendar != null)
                            {
                                // Only a stop strictly before the start is corrected, so an equal
                                // start and stop are kept. Example: start 14:00 and stop 13:00
                                // give a stop of 14:30, stored on SelectedTempCalendar.
                                if (calendar.PStopD < calendar.PStartD)
                                {
                                    calendar.PStopD = calendar.PStartD.AddMinutes(30);
                                }

                                string shortDateEnd = calendar.PStopD.ToShortDateString();
                                string shortTimeEnd = calendar.PStopD.ToShortTimeString();
                                text_ProposeEndDate.Text = shortDateEnd + " " + shortTimeEnd;
                                img_ProposeEndDate.Click -= DropDown_WithoutMenu_Click;
                                img_ProposeEndDate.Click += DropDown_WithoutMenu_Click;
                            }
                            // The proposal comment is copied from InvCom each time this branch
                            // runs, replacing whatever is in the box.
                            text_ProposeComment.Text = CalendarViewModel.SelectedTempCalendar.InvCom;
                        }
                        else
                        {
                            layout_InvProposal.Visibility = ViewStates.Gone;
                        }
                    }
                }
                else
                {
                    layout_Invitation.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                string ErrMsg = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.SetInvState: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(ErrMsg, true);
            }
        }

        /// <summary>
        /// Lists the invited people by resolving each Guid in Invitations against the global person
        /// config and adding one view per match. The section is shown only when IsComponentEditable
        /// is true and the appointment is not a Delegate.
        /// </summary>
        public void SetAttendees()
        {
            try
            {
                LinearLayout layout_Attendees = View.FindViewById<LinearLayout>(Resource.Id.layout_Attendees);
                if (CalendarViewModel.SelectedTempCalendar.AppointmentType == (int)Calendar_Appointment_Type.Delegate)//Delegate
                {
                    layout_Attendees.Visibility = ViewStates.Gone;
                    return;
                }
                layout_Attendees.Visibility = ViewStates.Visible;
                // Outside an editable state the attendee section is hidden.
                if (CalendarViewModel.IsComponentEditable)
                {
                    layout_Attendees.Visibility = ViewStates.Visible;
                    List<Guid> attendees = CalendarViewModel.SelectedTempCalendar.Invitations;
                    // The person container is cleared and refilled only when there is at least one
                    // invitation and a non-empty person config list. Otherwise its existing
                    // children are left in place.
                    if (attendees != null && attendees.Count > 0)
                    {
                        List<SystemConfig> configs = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.GlobalConfigPerson;
                        if (configs != null && configs.Count > 0)
                        {
                            LinearLayout layout_ShowPerson = View.FindViewById<LinearLayout>(Resource.Id.layout_ShowPerson);
                            // Clearing first means repeated calls rebuild the list instead of
                            // adding the same people again.
                            layout_ShowPerson.RemoveAllViews();

                            foreach (Guid invitation in attendees)
                            {
                                // An invitation Guid with no matching person config is skipped
                                // without any message.
                                SystemConfig recipient = configs.Find(i => i.ID == invitation);
                                if (recipient != null)
                                {
                                    // Each matched person is added through AddConfigToView with
                                    // the type Phone, the config ID and the display name.
                                    AddConfigToView(Calendar_Appointment_Type.Phone, recipient.ID, recipient.Name, layout_ShowPerson);
                                }
                            }
                        }
                    }
                }
                else
                {
                    layout_Attendees.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                string ErrMsg = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.SetAttendees: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(ErrMsg, true);
            }
        }
        #endregion


    }
}
