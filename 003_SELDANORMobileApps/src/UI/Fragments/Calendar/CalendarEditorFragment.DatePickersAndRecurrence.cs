/*
 * Drives the calendar editor's date entry and its recurrence panels. Each picker handler reads the
 * date shown in its field and offers it as the picker's preset. It then opens a date picker, and
 * sometimes a time picker chained from it. The result goes into CalendarViewModel's temporary
 * calendar, or into the temporary exception when a single occurrence is being edited, and a
 * matching Set… method redraws the field. The recurrence methods turn the view model's
 * TempRecurrencePattern and TempRecurrenceEnd into a highlighted button, one visible sub-layout
 * and the numeric RP or REnd code on the temporary calendar. They detach and re-attach switch and
 * text handlers on every call.
 */
using System;
using Environment = System.Environment;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;

using Newtonsoft.Json;

using SELDANOR.MobileApps.Data;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.ViewModel.Calendar;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileApps.UI.Controls;
using SELDANOR.MobileData.DataObjects.Calendar;
using SELDANOR.MobileData.Enums;
using Android.Views.Animations;
using eAppointmentType = SELDANOR.MobileData.Enums.Calendar_Appointment_Type;

namespace SELDANOR.MobileApps.UI.Fragments.Calendar
{
    public partial class CalendarEditorFragment : Android.App.Fragment
    {
        /// <summary>
        /// Button onClicked event handler
        /// </summary>
        private void StartDatePicker (int viewId)
        {
            // Serves two image buttons, the appointment start date and the proposed start date,
            // told apart by viewId; any other id ends the method before a picker is shown. The try
            // block covers only finding the field and showing the picker, because the callbacks
            // run later when the picker invokes them and are outside it.
            try
            {
                // Captured now but read inside the callback, so the AllDay flag used is the one on
                // this object when the user picks, not when the button was pressed.
                SELDANOR.MobileData.DataObjects.Calendar.Calendar theCalendar = CalendarViewModel.SelectedTempCalendar;
                TextView startTextView = null;
                // Each button id maps to the text view that shows its current value, which is used
                // only to preset the picker.
                if (viewId == Resource.Id.imageView_DropDown_StartDate_CalendarEditorView_)
                {
                    startTextView = View.FindViewById<TextView>(Resource.Id.textView_StartDate_CalendarEditorView_);
                }
                else if (viewId == Resource.Id.img_ProposeDate)
                {
                    startTextView = View.FindViewById<TextView>(Resource.Id.text_ProposeDate);
                }

                // Reached when viewId matches neither button or the layout lacks the field;
                // nothing is shown.
                if (startTextView == null)
                {
                    return;
                }

                // If the field is empty or DataUtil.ConvertStringToDateTime returns no value,
                // PresetDateTime is not assigned here, so it keeps whatever it held before.
                string date = startTextView.Text;
                if (!string.IsNullOrEmpty(date))
                {
                    DateTime? time = DataUtil.ConvertStringToDateTime(date);
                    if (time.HasValue)
                    {
                        // Set through the type rather than an instance, so it is in place before
                        // NewInstance builds the picker.
                        RS_DatePickerFragment.PresetDateTime = time;
                    }
                }

                // The callback decides between storing the picked date alone and chaining a time
                // picker whose callback stores date plus time.
                RS_DatePickerFragment.NewInstance(delegate (DateTime dateFromDatePicker)
                {
                    // All-day entries and entries whose AppointmentType is Task store only the
                    // date, with no time picker. AllDay comes from the captured theCalendar and
                    // the type from the view model's current temporary calendar.
                    if(theCalendar.AllDay || CalendarViewModel.SelectedTempCalendar.AppointmentType == (int)eAppointmentType.Task)
                    {
                        if(viewId == Resource.Id.imageView_DropDown_StartDate_CalendarEditorView_)
                        {
                            // New, series and single-appointment edits write the calendar's own
                            // StartDate.
                            if(CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.New_Calendar
                                || CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Series
                                || CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Appointment)
                            {
                                CalendarViewModel.SelectedTempCalendar.StartDate = dateFromDatePicker;
                            }
                            else if(CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Occurance)
                            {
                                // Editing one occurrence writes the exception's Start instead,
                                // leaving the series start unchanged.
                                CalendarViewModel.SelectedTempCalendarException.Start = dateFromDatePicker;
                            }
                            // Runs whatever the edit mode is, even when no branch above stored a
                            // value, so the field is redrawn from the model as it stands.
                            SetStartDate();
                        }
                        else if(viewId == Resource.Id.img_ProposeDate)
                        {
                            // The proposal date lives in PStartD on the temporary calendar in
                            // every edit mode, and SetInvState refreshes the invitation state that
                            // shows it.
                            CalendarViewModel.SelectedTempCalendar.PStartD = dateFromDatePicker;
                            SetInvState();
                        }
                    }
                    else
                    {
                        // The time picker is opened from inside the date callback, so the user
                        // sees it only after choosing a date, and the date is carried into its
                        // closure.
                        RS_TimePickerFragment.NewInstance(delegate (TimeSpan timeFromTimePicker)
                        {
                            // The picked date is taken as it comes and the time span is added to
                            // it; for example, a picked day at midnight plus a span of 9 hours 30
                            // minutes gives that day at 09:30.
                            DateTime dt = dateFromDatePicker.Add(timeFromTimePicker);

                            if (viewId == Resource.Id.imageView_DropDown_StartDate_CalendarEditorView_)
                            {
                                if(CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.New_Calendar
                                    || CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Series
                                    || CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Appointment)
                                {
                                    CalendarViewModel.SelectedTempCalendar.StartDate = dt;
                                                                        
                                }
                                else if(CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Occurance)
                                {
                                    CalendarViewModel.SelectedTempCalendarException.Start = dt;
                                }
                                SetStartDate();
                            }
                            else if (viewId == Resource.Id.img_ProposeDate)
                            {
                                CalendarViewModel.SelectedTempCalendar.PStartD = dt;
                                SetInvState();
                            }
                        }).Show(this.FragmentManager, RS_TimePickerFragment.FragmentTAG);
                    }
                }).Show(this.FragmentManager, RS_DatePickerFragment.FragmentTAG);
            }
            catch (Exception ex)
            {
                // The message names the method and carries the exception text and stack trace, and
                // it goes to CreateExceptionNotification with true as its second argument.
                string errMsg = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.StartDatePicker: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }
        }

        /// <summary>
        /// Button onClicked event handler
        /// </summary>
        private void StopDatePicker(int viewId)
        {
            // Mirrors StartDatePicker for the end date and the proposed end date. Two things
            // differ: only AllDay, not the Task type, skips the time picker, and all-day dates are
            // first passed through DataUtil.AllDateCorrection_ToNextDay_MinusOneSecond.
            try
            {
                // As in the start picker, AllDay is read from this captured reference when the
                // callback fires.
                SELDANOR.MobileData.DataObjects.Calendar.Calendar theCalendar = CalendarViewModel.SelectedTempCalendar;
                TextView stopTextView = null;
                // The stop and proposed-end buttons map to their own text views, and any other id
                // falls through to the null check below.
                if (viewId == Resource.Id.img_StopDateTime)
                {
                    stopTextView = View.FindViewById<TextView>(Resource.Id.text_StopDateTime);
                }
                else if (viewId == Resource.Id.img_ProposeEndDate)
                {
                    stopTextView = View.FindViewById<TextView>(Resource.Id.text_ProposeEndDate);
                }
                if (stopTextView == null)
                {
                    return;
                }

                string date = stopTextView.Text;
                if (!string.IsNullOrEmpty(date))
                {
                    DateTime? time = DataUtil.ConvertStringToDateTime(date);
                    if (time.HasValue)
                    {
                        RS_DatePickerFragment.PresetDateTime = time;
                    }
                }

                RS_DatePickerFragment.NewInstance(delegate (DateTime dateFromDatePicker)
                {
                    if(theCalendar.AllDay)
                    {
                        // The corrected value replaces the picked date before either target is
                        // chosen, so both StopDate or End and PStopD receive the corrected value.
                        dateFromDatePicker = DataUtil.AllDateCorrection_ToNextDay_MinusOneSecond(dateFromDatePicker);
                        if (viewId == Resource.Id.img_StopDateTime)
                        {

                            // The same three modes as the start picker write the calendar's
                            // StopDate.
                            if (CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.New_Calendar
                                || CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Series
                                || CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Appointment)
                            {
                                CalendarViewModel.SelectedTempCalendar.StopDate = dateFromDatePicker;
                            }
                            else if (CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Occurance)
                            {
                                // When editing one occurrence, the end goes to the exception's End
                                // field.
                                CalendarViewModel.SelectedTempCalendarException.End = dateFromDatePicker;
                            }

                            // Called after any mode, including one that matched no branch above.
                            SetStopDate();
                        }
                        else if (viewId == Resource.Id.img_ProposeEndDate)
                        {
                            // The proposed end is stored on the temporary calendar whatever the
                            // edit mode is.
                            CalendarViewModel.SelectedTempCalendar.PStopD = dateFromDatePicker;
                            SetInvState();
                        }
                    }
                    else
                    {
                        RS_TimePickerFragment.NewInstance(delegate (TimeSpan timeFromTimePicker)
                        {
                            // No all-day correction is applied on this path; the stored value is
                            // simply the picked date plus the picked time.
                            DateTime dt = dateFromDatePicker.Add(timeFromTimePicker);

                            if (viewId == Resource.Id.img_StopDateTime)
                            {
                                if (CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.New_Calendar
                                    || CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Series
                                    || CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Appointment)
                                {
                                    CalendarViewModel.SelectedTempCalendar.StopDate = dt;
                                    
                                }
                                else if (CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Occurance)
                                {
                                    CalendarViewModel.SelectedTempCalendarException.End = dt;
                                }

                                SetStopDate();
                            }
                            else if (viewId == Resource.Id.img_ProposeEndDate)
                            {
                                CalendarViewModel.SelectedTempCalendar.PStopD = dt;
                                SetInvState();
                            }
                        }).Show(this.FragmentManager, RS_TimePickerFragment.FragmentTAG);
                    }
                }).Show(this.FragmentManager, RS_DatePickerFragment.FragmentTAG);
            }
            catch (Exception ex)
            {
                string errMsg = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.StopDatePicker: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }
        }

        /// <summary>
        /// Button onClicked event handler
        /// </summary>
        private void DefaultDatePicker(int viewId, bool withTimeSelector = false)
        {
            // Serves only the recurrence end-by-date field. withTimeSelector defaults to false,
            // which stores the bare date; when it is true a time picker follows and the date plus
            // time is stored.
            try
            {
                SELDANOR.MobileData.DataObjects.Calendar.Calendar theCalendar = CalendarViewModel.SelectedTempCalendar;
                TextView dateTextView = null;
                if (viewId == Resource.Id.endByDate_DropdownArrow)
                {
                    // This text view supplies the picker's preset.
                    dateTextView = View.FindViewById<TextView>(Resource.Id.endByDate_DateField);
                }
                else
                {
                    // Every other id leaves before any picker is created, so the null check used
                    // by the other two pickers is not needed here.
                    return;
                }

                string date = dateTextView.Text;
                if (!string.IsNullOrEmpty(date))
                {
                    // As above, text that does not parse leaves PresetDateTime unassigned.
                    DateTime? time = DataUtil.ConvertStringToDateTime(date);
                    if (time.HasValue)
                    {
                        RS_DatePickerFragment.PresetDateTime = time;
                    }
                }

                RS_DatePickerFragment.NewInstance(delegate (DateTime dateFromDatePicker)
                {
                    if (!withTimeSelector)
                    {
                        if (viewId == Resource.Id.endByDate_DropdownArrow)
                        {
                            // RecStop on the temporary calendar holds the date the series ends by,
                            // and SetEndByDate redraws the field from it.
                            CalendarViewModel.SelectedTempCalendar.RecStop = dateFromDatePicker;
                            SetEndByDate();
                        }
                    }
                    else
                    {
                        RS_TimePickerFragment.NewInstance(delegate (TimeSpan timeFromTimePicker)
                        {
                            // Same combination as the other pickers: the picked date with the time
                            // span added.
                            DateTime dt = dateFromDatePicker.Add(timeFromTimePicker);

                            if (viewId == Resource.Id.endByDate_DropdownArrow)
                            {
                                CalendarViewModel.SelectedTempCalendar.RecStop = dt;
                                SetEndByDate();
                            }
                        }).Show(this.FragmentManager, RS_TimePickerFragment.FragmentTAG);
                    }
                }).Show(this.FragmentManager, RS_DatePickerFragment.FragmentTAG);
            }
            catch (Exception ex)
            {
                string errMsg = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.DefaultDatePicker: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }
        }


        /// <summary>
        /// Utility function to show/hide/set recurring pattern
        /// </summary>
        private void SetRecurringPatternComponent()
        {
            // Rebuilds the recurrence-pattern panel from scratch on each call. It resets all four
            // buttons and hides their layouts, then highlights the one matching
            // TempRecurrencePattern, shows its layout and stores that pattern's RP code. If the
            // pattern matches none of the four branches, everything stays reset and RP is not
            // changed.
            try
            {
                LinearLayout subView = View.FindViewById<LinearLayout>(Resource.Id.Calendar_Editor_Recurrence_Pattern_Layout);
                Button dailyBtn = View.FindViewById<Button>(Resource.Id.Calendar_Editor_DailyButton);
                Button weeklyBtn = View.FindViewById<Button>(Resource.Id.Calendar_Editor_WeeklyButton);
                Button monthlyBtn = View.FindViewById<Button>(Resource.Id.Calendar_Editor_MonthlyButton);
                Button yearlyBtn = View.FindViewById<Button>(Resource.Id.Calendar_Editor_YearlyButton);

                LinearLayout dailyLayout = View.FindViewById<LinearLayout>(Resource.Id.Calendar_Editor_Daily_Layout);
                LinearLayout weeklyLayout = View.FindViewById<LinearLayout>(Resource.Id.Calendar_Editor_Weekly_Layout);
                LinearLayout monthlyLayout = View.FindViewById<LinearLayout>(Resource.Id.Calendar_Editor_Monthly_Layout);
                LinearLayout yearlyLayout = View.FindViewById<LinearLayout>(Resource.Id.Calendar_Editor_Yearly_Layout);

                // Selected buttons use this colour as background with white text, and unselected
                // ones use it for text on white.
                var theRecColor = DataUtil.GetAndroidColorByHexId(Activity, Resource.Color.gkBlue);
                var whiteColor = Android.Graphics.Color.White;

                // When the calendar is not recurring, the whole container is hidden and no button,
                // layout or RP value is touched.
                if(CalendarViewModel.SelectedTempCalendar.IsRecurring)
                {
                    // Resetting everything first keeps exactly one button highlighted and one
                    // layout visible, whatever was selected before.
                    subView.Visibility = ViewStates.Visible;
                    //defaultLayout
                    dailyBtn.SetBackgroundColor(whiteColor);
                    weeklyBtn.SetBackgroundColor(whiteColor);
                    monthlyBtn.SetBackgroundColor(whiteColor);
                    yearlyBtn.SetBackgroundColor(whiteColor);
                    dailyBtn.SetTextColor(theRecColor);
                    weeklyBtn.SetTextColor(theRecColor);
                    monthlyBtn.SetTextColor(theRecColor);
                    yearlyBtn.SetTextColor(theRecColor);
                    dailyLayout.Visibility = ViewStates.Gone;
                    weeklyLayout.Visibility = ViewStates.Gone;
                    monthlyLayout.Visibility = ViewStates.Gone;
                    yearlyLayout.Visibility = ViewStates.Gone;

                    // A pattern of None is treated as Daily, so a recurring entry with no pattern
                    // chosen yet shows the daily layout and gets RP 1.
                    if (CalendarViewModel.TempRecurrencePattern == Calendar_RecurrencePattern.Daily || CalendarViewModel.TempRecurrencePattern == Calendar_RecurrencePattern.None)
                    {
                        dailyBtn.SetBackgroundColor(theRecColor);
                        dailyBtn.SetTextColor(Android.Graphics.Color.White);
                        dailyLayout.Visibility = ViewStates.Visible;

                        // RP codes assigned here are Daily 1, Weekly 2, Monthly 3, Yearly 4.
                        CalendarViewModel.SelectedTempCalendar.RP = 1;
                        Switch dailySwitch = View.FindViewById<Switch>(Resource.Id.Calendar_Editor_Daily_Repeat_Switch);
                        // The daily switch is wired through Click, not CheckedChange like the
                        // other switches. Removing the handler before adding it keeps a single
                        // subscription no matter how often this method runs.
                        dailySwitch.Click -= SwitchToggle_CheckedChange;
                        dailySwitch.Click += SwitchToggle_CheckedChange;
                        SetDailyRecurring();
                    }
                    else if(CalendarViewModel.TempRecurrencePattern == Calendar_RecurrencePattern.Weekly)
                    {
                        weeklyBtn.SetBackgroundColor(theRecColor);
                        weeklyBtn.SetTextColor(Android.Graphics.Color.White);
                        weeklyLayout.Visibility = ViewStates.Visible;

                        // Each of the seven weekday switches and the everyday switch is re-wired
                        // the same way, remove then add, so repeated calls never stack handlers.
                        Switch sunSwitch = View.FindViewById<Switch>(Resource.Id.sun_Switch);
                        sunSwitch.CheckedChange -= SwitchToggle_CheckedChange;
                        sunSwitch.CheckedChange += SwitchToggle_CheckedChange;
                        Switch monSwitch = View.FindViewById<Switch>(Resource.Id.mon_Switch);
                        monSwitch.CheckedChange -= SwitchToggle_CheckedChange;
                        monSwitch.CheckedChange += SwitchToggle_CheckedChange;
                        Switch tueSwitch = View.FindViewById<Switch>(Resource.Id.tue_Switch);
                        tueSwitch.CheckedChange -= SwitchToggle_CheckedChange;
                        tueSwitch.CheckedChange += SwitchToggle_CheckedChange;
                        Switch wedSwitch = View.FindViewById<Switch>(Resource.Id.wed_Switch);
                        wedSwitch.CheckedChange -= SwitchToggle_CheckedChange;
                        wedSwitch.CheckedChange += SwitchToggle_CheckedChange;
                        Switch thuSwitch = View.FindViewById<Switch>(Resource.Id.thu_Switch);
                        thuSwitch.CheckedChange -= SwitchToggle_CheckedChange;
                        thuSwitch.CheckedChange += SwitchToggle_CheckedChange;
                        Switch friSwitch = View.FindViewById<Switch>(Resource.Id.fri_Switch);
                        friSwitch.CheckedChange -= SwitchToggle_CheckedChange;
                        friSwitch.CheckedChange += SwitchToggle_CheckedChange;
                        Switch satSwitch = View.FindViewById<Switch>(Resource.Id.sat_Switch);
                        satSwitch.CheckedChange -= SwitchToggle_CheckedChange;
                        satSwitch.CheckedChange += SwitchToggle_CheckedChange;
                        Switch weeklySwitch = View.FindViewById<Switch>(Resource.Id.everyday_Switch);
                        weeklySwitch.CheckedChange -= SwitchToggle_CheckedChange;
                        weeklySwitch.CheckedChange += SwitchToggle_CheckedChange;
                        // RP is written before SetWeeklyRecurring runs, so that method sees the
                        // weekly code.
                        CalendarViewModel.SelectedTempCalendar.RP = 2;
                        SetWeeklyRecurring();
                    }
                    else if (CalendarViewModel.TempRecurrencePattern == Calendar_RecurrencePattern.Monthly)
                    {
                        monthlyBtn.SetBackgroundColor(theRecColor);
                        monthlyBtn.SetTextColor(Android.Graphics.Color.White);
                        monthlyLayout.Visibility = ViewStates.Visible;

                        Switch monthlySwitch = View.FindViewById<Switch>(Resource.Id.monthly_Switch);
                        monthlySwitch.CheckedChange -= SwitchToggle_CheckedChange;
                        monthlySwitch.CheckedChange += SwitchToggle_CheckedChange;
                        // Monthly stores RP 3 before its own setup method runs.
                        CalendarViewModel.SelectedTempCalendar.RP = 3;
                        SetMonthlyRecurring();
                    }
                    else if(CalendarViewModel.TempRecurrencePattern == Calendar_RecurrencePattern.Yearly)
                    {
                        yearlyBtn.SetBackgroundColor(theRecColor);
                        yearlyBtn.SetTextColor(Android.Graphics.Color.White);
                        yearlyLayout.Visibility = ViewStates.Visible;

                        Switch yearlySwitch = View.FindViewById<Switch>(Resource.Id.yearly_Switch);
                        yearlySwitch.CheckedChange -= SwitchToggle_CheckedChange;
                        yearlySwitch.CheckedChange += SwitchToggle_CheckedChange;
                        // Yearly stores RP 4 before its own setup method runs.
                        CalendarViewModel.SelectedTempCalendar.RP = 4;
                        SetYearlyRecurring();
                    }
                }
                else
                {
                    // Non-recurring entries collapse the container, hiding all four pattern
                    // layouts with it.
                    subView.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                string errMsg = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.SetRecurringPatternComponent: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }
        }

        /// <summary>
        /// Utility function to show/hide/set recurring pattern
        /// </summary>
        private void SetRangeOfRecurrence()
        {
            // Works like SetRecurringPatternComponent, but for how the series ends. It resets
            // three buttons and layouts, highlights the choice from TempRecurrenceEnd and stores
            // its REnd code. For the occurrence-count and end-date choices it also calls the
            // method that fills that layout.
            try
            {
                // This is the same container that SetRecurringPatternComponent shows or hides, so
                // both methods set its visibility from the same IsRecurring flag.
                LinearLayout subView = View.FindViewById<LinearLayout>(Resource.Id.Calendar_Editor_Recurrence_Pattern_Layout);
                var calendarEntry = CalendarViewModel.SelectedTempCalendar;

                Button noEndBtn = View.FindViewById<Button>(Resource.Id.Calendar_Editor_RecurringNoEndButton);
                Button endByOccBtn = View.FindViewById<Button>(Resource.Id.Calendar_Editor_RecurringOccurrencesButton);
                Button endByDateBtn = View.FindViewById<Button>(Resource.Id.Calendar_Editor_RecurringEndDateButton);

                LinearLayout noEndsAfterLayout = View.FindViewById<LinearLayout>(Resource.Id.Calendar_Editor_Recurring_No_Ends_After_Layout);
                LinearLayout endByOccLayout = View.FindViewById<LinearLayout>(Resource.Id.Calendar_Editor_Recurring_Ends_After_Layout);
                LinearLayout endByDateLayout = View.FindViewById<LinearLayout>(Resource.Id.Calendar_Editor_Recurring_Ends_By_Date_Layout);

                var theRecColor = DataUtil.GetAndroidColorByHexId(Activity, Resource.Color.gkBlue);
                var whiteColor = Android.Graphics.Color.White;

                if (calendarEntry.IsRecurring)
                {
                    subView.Visibility = ViewStates.Visible;

                    //clear button
                    noEndBtn.SetBackgroundColor(whiteColor);
                    endByOccBtn.SetBackgroundColor(whiteColor);
                    endByDateBtn.SetBackgroundColor(whiteColor);

                    noEndBtn.SetTextColor(theRecColor);
                    endByOccBtn.SetTextColor(theRecColor);
                    endByDateBtn.SetTextColor(theRecColor);

                    noEndsAfterLayout.Visibility = ViewStates.Gone;
                    endByOccLayout.Visibility = ViewStates.Gone;
                    endByDateLayout.Visibility = ViewStates.Gone;

                    // None counts as no end, giving REnd 1 for an entry whose end type has not
                    // been chosen.
                    if (CalendarViewModel.TempRecurrenceEnd==Calendar_RecurrenceEnd.NoEnds || CalendarViewModel.TempRecurrenceEnd == Calendar_RecurrenceEnd.None)
                    {
                        noEndBtn.SetBackgroundColor(theRecColor);
                        noEndBtn.SetTextColor(whiteColor);
                        noEndsAfterLayout.Visibility = ViewStates.Visible;

                        // The no-end option only shows its layout and stores the code; no further
                        // setup method is called.
                        CalendarViewModel.SelectedTempCalendar.REnd = 1;
                    }
                    else if (CalendarViewModel.TempRecurrenceEnd == Calendar_RecurrenceEnd.EndsByOcurrences)
                    {
                        endByOccBtn.SetBackgroundColor(theRecColor);
                        endByOccBtn.SetTextColor(whiteColor);
                        endByOccLayout.Visibility = ViewStates.Visible;

                        // REnd codes assigned here are no end 1, by occurrences 2, by date 3.
                        CalendarViewModel.SelectedTempCalendar.REnd = 2;
                        SetEndByOcc();
                    }
                    else if (CalendarViewModel.TempRecurrenceEnd == Calendar_RecurrenceEnd.EndsByDate)
                    {
                        endByDateBtn.SetBackgroundColor(theRecColor);
                        endByDateBtn.SetTextColor(whiteColor);
                        endByDateLayout.Visibility = ViewStates.Visible;

                        CalendarViewModel.SelectedTempCalendar.REnd = 3;
                        // SetEndByDate is also the method the end-by-date picker calls after
                        // storing RecStop, so both paths redraw the field the same way.
                        SetEndByDate();
                    }
                }
                else
                {
                    subView.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                string errMsg = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.SetRangeOfRecurrence: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }
        }

        /// <summary>
        /// Utility function to show/hide/set Daily recurring pattern
        /// </summary>
        private void SetDailyRecurring()
        {
            try
            {
                // This method reads and writes the same temporary calendar object through cal and
                // through the view model.
                SELDANOR.MobileData.DataObjects.Calendar.Calendar cal = CalendarViewModel.SelectedTempCalendar;

                // With no temporary calendar there is nothing to show, and the method leaves the
                // layout as it is.
                if (cal == null)
                {
                    return;
                }

                if(cal.IsRecurring)
                {
                    LinearLayout dailyDayLayout = View.FindViewById<LinearLayout>(Resource.Id.Calendar_Editor_Daily_Day_Layout);
                    // DR equal to 2 selects weekday-only daily repetition, and every other value
                    // takes the every-N-days path below.
                    bool weekDayOnly = cal.DR == 2;

                    // Sets the repeat switch and its label to the on or off text from
                    // GlobalConstants. IsComponentEditable is passed along so the switch reflects
                    // whether the entry may be changed.
                    RS_Switch.ChangeStateOnSwitch(this, Resource.Id.Calendar_Editor_Daily_Repeat_Switch, Resource.Id.Calendar_Editor_Daily_Repeat_Lbl, 
                        weekDayOnly, GlobalConstants.SwitchText_SwitchStatusOn, GlobalConstants.SwitchText_SwitchStatusOff, CalendarViewModel.IsComponentEditable);

                    if (weekDayOnly)
                    {
                        // Weekday-only repetition has no day count, so the count field is hidden.
                        dailyDayLayout.Visibility = ViewStates.Gone;
                        CalendarViewModel.SelectedTempCalendar.DR = 2;
                    }
                    else
                    {
                        dailyDayLayout.Visibility = ViewStates.Visible;
                        // Any DR other than 2 is written back as 1; for example, a DR of 0 becomes
                        // 1 and the day-count field is shown.
                        CalendarViewModel.SelectedTempCalendar.DR = 1;

                        // The control is looked up as an EditText but held as a TextView, and only
                        // Text and AfterTextChanged are used.
                        TextView dayCntEdit = View.FindViewById<EditText>(Resource.Id.Calendar_Editor_Daily_Day_EditText);

                        // The text is assigned before the handler is removed and re-added. On the
                        // first call no handler sees this write, while on later calls the handler
                        // left attached by the previous call does.
                        dayCntEdit.Text = cal.RD.ToString();
                        dayCntEdit.AfterTextChanged -= EditText_CheckedChange;
                        dayCntEdit.AfterTextChanged += EditText_CheckedChange;

                    }
                }
            }
            catch (Exception ex)
            {
                string errMsg = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.SetDailyRecurring: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }
        }
    }
}
