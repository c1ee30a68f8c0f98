/*
 * Copies the recurrence settings of the calendar entry being edited into the recurrence and
 * end-condition views of the editor. The shared source is CalendarViewModel.SelectedTempCalendar:
 * each method reads it and does nothing when it is null or not recurring. Otherwise the method
 * looks up views by id on the fragment's View, writes the stored values into them and attaches the
 * shared handlers EditText_CheckedChange, DropDown_WithMenu_Click or DropDown_WithoutMenu_Click.
 * The monthly and yearly methods also write their mode field back to the temp calendar. Any
 * exception, including a missing view or a View that is not yet inflated, is caught and reported
 * through BaseSystemData.ExceptionLayer.
 */
using System;
using Environment = System.Environment;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Util;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.UI.Controls;
using SELDANOR.MobileApps.UI.Fragments.Config;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileData.DataObjects.Calendar;
using SELDANOR.MobileData.DataObjects.Config;
using SELDANOR.MobileData.Enums;
using SELDANOR.MobileApps.Data.ViewModel.Calendar;
using System.Runtime.CompilerServices;
using SELDANOR.MobileApps.Data.ViewModel.Config;

namespace SELDANOR.MobileApps.UI.Fragments.Calendar
{
    public partial class CalendarEditorFragment : Fragment
    {
        #region RECURRENCE

        /// <summary>
        /// Shows the weekly pattern: decodes the RDOW bit set into the seven day switches plus an
        /// "every day" switch, and fills the week interval box from RW.
        /// </summary>
        private void SetWeeklyRecurring()
        {
            try
            {
                var tempCalendar = CalendarViewModel.SelectedTempCalendar;
                // When there is no temp calendar or it is not recurring, no view is touched, so
                // the controls keep whatever they showed before.
                if (tempCalendar != null)
                {
                    if (tempCalendar.IsRecurring)
                    {
                        // RDOW is a bit set with Sunday = 1, Monday = 2, Tuesday = 4, Wednesday =
                        // 8, Thursday = 16, Friday = 32, Saturday = 64 and 128 for every day. For
                        // example, RDOW = 10 (2 + 8) checks only Monday and Wednesday.
                        var everyday = tempCalendar.RDOW;

                        //Every day
                        var isEverydayChecked = (everyday & 128) == 128;
                        var everydaySwitch = (Android.Widget.Switch)View.FindViewById<Switch>(Resource.Id.everyday_Switch);
                        everydaySwitch.Checked = isEverydayChecked;
                        // Checked is set directly, and the same state is then passed to
                        // RS_Switch.ChangeStateOnSwitch together with the id of the switch's text
                        // view. Every day below repeats this pair of steps.
                        RS_Switch.ChangeStateOnSwitch(this, Resource.Id.everyday_Switch, Resource.Id.everyday_SwitchText, isEverydayChecked);

                        //Mon
                        var isMonChecked = (everyday & 2) == 2 || isEverydayChecked;
                        // OR-ing with isEverydayChecked lets the 128 bit override the single-day
                        // bits. RDOW = 128 checks all seven day switches even though bits 1 to 64
                        // are all clear.
                        var monSwitch = (Android.Widget.Switch)View.FindViewById<Switch>(Resource.Id.mon_Switch);
                        monSwitch.Checked = isMonChecked;
                        RS_Switch.ChangeStateOnSwitch(this, Resource.Id.mon_Switch, Resource.Id.mon_SwitchText, isMonChecked);

                        //Tue
                        var isTueChecked = (everyday & 4) == 4 || isEverydayChecked;
                        var tueSwitch = (Android.Widget.Switch)View.FindViewById<Switch>(Resource.Id.tue_Switch);
                        tueSwitch.Checked = isTueChecked;
                        RS_Switch.ChangeStateOnSwitch(this, Resource.Id.tue_Switch, Resource.Id.tue_SwitchText, isTueChecked);

                        //Wed
                        var isWedChecked = (everyday & 8) == 8 || isEverydayChecked;
                        var wedSwitch = (Android.Widget.Switch)View.FindViewById<Switch>(Resource.Id.wed_Switch);
                        wedSwitch.Checked = isWedChecked;
                        RS_Switch.ChangeStateOnSwitch(this, Resource.Id.wed_Switch, Resource.Id.wed_SwitchText, isWedChecked);

                        //Thu
                        var isThuChecked = (everyday & 16) == 16 || isEverydayChecked;
                        var thuSwitch = (Android.Widget.Switch)View.FindViewById<Switch>(Resource.Id.thu_Switch);
                        thuSwitch.Checked = isThuChecked;
                        RS_Switch.ChangeStateOnSwitch(this, Resource.Id.thu_Switch, Resource.Id.thu_SwitchText, isThuChecked);

                        //Fri
                        var isFriChecked = (everyday & 32) == 32 || isEverydayChecked;
                        var friSwitch = (Android.Widget.Switch)View.FindViewById<Switch>(Resource.Id.fri_Switch);
                        friSwitch.Checked = isFriChecked;
                        RS_Switch.ChangeStateOnSwitch(this, Resource.Id.fri_Switch, Resource.Id.fri_SwitchText, isFriChecked);

                        //Sat
                        var isSatChecked = (everyday & 64) == 64 || isEverydayChecked;
                        var satSwitch = (Android.Widget.Switch)View.FindViewById<Switch>(Resource.Id.sat_Switch);
                        satSwitch.Checked = isSatChecked;
                        RS_Switch.ChangeStateOnSwitch(this, Resource.Id.sat_Switch, Resource.Id.sat_SwitchText, isSatChecked);

                        //Sun
                        var isSunChecked = (everyday & 1) == 1 || isEverydayChecked;
                        // Sunday uses the lowest bit, 1, so the order of the mask starts at
                        // Sunday, not Monday.
                        var sunSwitch = (Android.Widget.Switch)View.FindViewById<Switch>(Resource.Id.sun_Switch);
                        sunSwitch.Checked = isSunChecked;
                        RS_Switch.ChangeStateOnSwitch(this, Resource.Id.sun_Switch, Resource.Id.sun_SwitchText, isSunChecked);

                        // RW is shown as plain integer text, and no range check is made here.
                        EditText weekEdit = View.FindViewById<EditText>(Resource.Id.week_Edit);
                        weekEdit.Text = tempCalendar.RW.ToString();
                        // Removing the handler before adding it keeps exactly one
                        // EditText_CheckedChange subscription when this method runs more than
                        // once. Without the removal, each call would add another invocation per
                        // text change. On a first call, Text is assigned before the handler is
                        // attached.
                        weekEdit.AfterTextChanged -= EditText_CheckedChange;
                        weekEdit.AfterTextChanged += EditText_CheckedChange;
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMsg = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.SetWeeklyRecurring: " + ex.Message + Environment.NewLine + ex.StackTrace;
                // The message combines the fully qualified method name, the exception message and
                // the stack trace. The other catch blocks in this file build their messages the
                // same way.
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMsg, true);
            }
        }

        /// <summary>
        /// Shows the monthly pattern. MR selects the mode: 1 means a fixed day of the month (DOM in
        /// day_edit), and any other value means an occurrence-and-weekday rule (RO and DOWT). The
        /// month interval RM is filled in both modes.
        /// </summary>
        private void SetMonthlyRecurring()
        {
            try
            {
                var tempCalendar = CalendarViewModel.SelectedTempCalendar;
                if (tempCalendar != null)
                {
                    if (tempCalendar.IsRecurring)
                    {
                        LinearLayout dayOfMonthLayout = View.FindViewById<LinearLayout>(Resource.Id.month_primaryLinearLayout);
                        LinearLayout weekOfMonthLayout = View.FindViewById<LinearLayout>(Resource.Id.month_secondaryLinearLayout);

                        // Unlike the weekly switches, this switch also receives the on and off
                        // label texts and IsComponentEditable, so its enabled state follows the
                        // view model.
                        bool isOnDayOfMonth = (tempCalendar.MR == 1) ? true : false;
                        RS_Switch.ChangeStateOnSwitch(this, Resource.Id.monthly_Switch, Resource.Id.monthly_SwitchText, isOnDayOfMonth, GlobalConstants.SwitchText_SwitchStatusOn, GlobalConstants.SwitchText_SwitchStatusOff, CalendarViewModel.IsComponentEditable);

                        // Only one of the two layouts is visible at a time. The one for the unused
                        // mode is set to Gone, so it takes up no space.
                        if (isOnDayOfMonth)
                        {
                            weekOfMonthLayout.Visibility = ViewStates.Gone;
                            dayOfMonthLayout.Visibility = ViewStates.Visible;
                            // This assignment writes back the value that was just tested, so MR is
                            // already 1 here and stays 1.
                            CalendarViewModel.SelectedTempCalendar.MR = 1;
                            EditText dayEdit = (EditText)View.FindViewById<EditText>(Resource.Id.day_edit);
                            dayEdit.Text = tempCalendar.DOM.ToString();
                            dayEdit.AfterTextChanged -= EditText_CheckedChange;
                            dayEdit.AfterTextChanged += EditText_CheckedChange;

                        }
                        else
                        {
                            weekOfMonthLayout.Visibility = ViewStates.Visible;
                            dayOfMonthLayout.Visibility = ViewStates.Gone;

                            // Any MR other than 1 is normalised to 2 here. For example, MR = 0
                            // shows the weekday layout and leaves the temp calendar with MR = 2.
                            CalendarViewModel.SelectedTempCalendar.MR = 2;
                            TextView recOccurrence_SelectField = View.FindViewById<TextView>(Resource.Id.recOccurrence_SelectField);
                            // RO is shown through its enum description using
                            // DataUtil.GetDescriptionFromEnum. DOWT below is shown through the
                            // enum's ToString, which gives the member name, or the number if the
                            // value matches no member.
                            string description = DataUtil.GetDescriptionFromEnum((Calendar_RecurrenceOccurrence)tempCalendar.RO);
                            recOccurrence_SelectField.Text = description;
                            ImageView recOccurrence_DropdownArrow = View.FindViewById<ImageView>(Resource.Id.recOccurrence_DropdownArrow);
                            // Both dropdown arrows in this branch share DropDown_WithMenu_Click.
                            // The same remove-then-add pattern keeps a single subscription on each
                            // arrow.
                            recOccurrence_DropdownArrow.Click -= DropDown_WithMenu_Click;
                            recOccurrence_DropdownArrow.Click += DropDown_WithMenu_Click;

                            TextView dayOfTheWeek_SelectField = View.FindViewById<TextView>(Resource.Id.dayOfTheWeek_SelectField);
                            dayOfTheWeek_SelectField.Text = ((Calendar_RecurrenceDayOfWeekType)tempCalendar.DOWT).ToString();
                            ImageView dayOfTheWeek_DropdownArrow = View.FindViewById<ImageView>(Resource.Id.dayOfTheWeek_DropdownArrow);
                            dayOfTheWeek_DropdownArrow.Click -= DropDown_WithMenu_Click;
                            dayOfTheWeek_DropdownArrow.Click += DropDown_WithMenu_Click;

                        }

                        // The month interval box is filled and wired after the mode branch, so it
                        // is populated whichever mode is active.
                        EditText monthEdit = View.FindViewById<EditText>(Resource.Id.month_edit);
                        monthEdit.Text = tempCalendar.RM.ToString();
                        monthEdit.AfterTextChanged -= EditText_CheckedChange;
                        monthEdit.AfterTextChanged += EditText_CheckedChange;
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMsg = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.SetMonthlyRecurring: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMsg, true);
            }
        }

        /// <summary>
        /// Shows the yearly pattern in the same way as the monthly one, but with YR as the mode
        /// flag and the year_-prefixed views. The month-of-year dropdown is filled in both modes.
        /// </summary>
        private void SetYearlyRecurring()
        {
            try
            {
                var tempCalendar = CalendarViewModel.SelectedTempCalendar;
                if (tempCalendar != null)
                {
                    if (tempCalendar.IsRecurring)
                    {
                        LinearLayout dayOfYearLayout = View.FindViewById<LinearLayout>(Resource.Id.year_primaryLinearLayout);
                        LinearLayout weekOfYearLayout = View.FindViewById<LinearLayout>(Resource.Id.year_secondaryLinearLayout);


                        // YR = 1 selects the fixed-day layout. Any other value selects the weekday
                        // layout and is rewritten to 2 further down.
                        bool isOnDayOfYear = (tempCalendar.YR == 1) ? true : false;
                        RS_Switch.ChangeStateOnSwitch(this, Resource.Id.yearly_Switch, Resource.Id.yearly_SwitchText, isOnDayOfYear, GlobalConstants.SwitchText_SwitchStatusOn, GlobalConstants.SwitchText_SwitchStatusOff, CalendarViewModel.IsComponentEditable);

                        if (isOnDayOfYear)
                        {
                            weekOfYearLayout.Visibility = ViewStates.Gone;
                            dayOfYearLayout.Visibility = ViewStates.Visible;
                            CalendarViewModel.SelectedTempCalendar.YR = 1;
                            EditText dayEdit = (EditText)View.FindViewById<EditText>(Resource.Id.year_day_edit);
                            // The yearly day box reads the same DOM field as the monthly day_edit,
                            // so both screens show one shared day number.
                            dayEdit.Text = tempCalendar.DOM.ToString();
                            dayEdit.AfterTextChanged -= EditText_CheckedChange;
                            dayEdit.AfterTextChanged += EditText_CheckedChange;

                        }
                        else
                        {
                            weekOfYearLayout.Visibility = ViewStates.Visible;
                            dayOfYearLayout.Visibility = ViewStates.Gone;
                            // The normalisation matches the monthly case: for example, YR = 0
                            // shows the weekday layout and is stored as 2.
                            CalendarViewModel.SelectedTempCalendar.YR = 2;

                            TextView recOccurrence_SelectField = View.FindViewById<TextView>(Resource.Id.year_recOccurrence_SelectField);
                            // RO and DOWT are the same fields the monthly weekday mode uses, shown
                            // in the year_-prefixed views.
                            string description = DataUtil.GetDescriptionFromEnum((Calendar_RecurrenceOccurrence)tempCalendar.RO);
                            recOccurrence_SelectField.Text = description;
                            ImageView recOccurrence_DropdownArrow = View.FindViewById<ImageView>(Resource.Id.year_recOccurrence_DropdownArrow);
                            recOccurrence_DropdownArrow.Click -= DropDown_WithMenu_Click;
                            recOccurrence_DropdownArrow.Click += DropDown_WithMenu_Click;

                            TextView dayOfTheWeek_SelectField = View.FindViewById<TextView>(Resource.Id.year_dayOfTheWeek_SelectField);
                            dayOfTheWeek_SelectField.Text = ((Calendar_RecurrenceDayOfWeekType)tempCalendar.DOWT).ToString();
                            ImageView dayOfTheWeek_DropdownArrow = View.FindViewById<ImageView>(Resource.Id.year_dayOfTheWeek_DropdownArrow);
                            dayOfTheWeek_DropdownArrow.Click -= DropDown_WithMenu_Click;
                            dayOfTheWeek_DropdownArrow.Click += DropDown_WithMenu_Click;

                        }

                        TextView recMonth_SelectField = View.FindViewById<TextView>(Resource.Id.year_recMonth_SelectField);
                        // RMOY is cast to Calendar_RecurrenceMonthOfYearType and shown by member
                        // name. A value that matches no member shows as its number.
                        Calendar_RecurrenceMonthOfYearType recMonthOfYear = (Calendar_RecurrenceMonthOfYearType)tempCalendar.RMOY;
                        recMonth_SelectField.Text = recMonthOfYear.ToString();
                        ImageView recMonth_DropdownArrow = View.FindViewById<ImageView>(Resource.Id.year_recMonth_DropdownArrow);
                        // The month arrow shares DropDown_WithMenu_Click with the occurrence and
                        // weekday arrows.
                        recMonth_DropdownArrow.Click -= DropDown_WithMenu_Click;
                        recMonth_DropdownArrow.Click += DropDown_WithMenu_Click;

                    }
                }
            }
            catch (Exception ex)
            {
                string errorMsg = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.SetYearlyRecurring: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMsg, true);
            }
        }
        #endregion

        #region END BY

        /// <summary>
        /// Shows the end-after-N-occurrences count, NumOcc, as integer text in occ_Edit and wires
        /// it to EditText_CheckedChange.
        /// </summary>
        private void SetEndByOcc()
        {
            try
            {
                var tempCalendar = CalendarViewModel.SelectedTempCalendar;
                if (tempCalendar != null)
                {
                    if (tempCalendar.IsRecurring)
                    {
                        EditText endByOccEdit = (EditText)View.FindViewById<EditText>(Resource.Id.occ_Edit);
                        endByOccEdit.Text = tempCalendar.NumOcc.ToString();
                        // The remove-then-add pattern is repeated here so that calling this method
                        // repeatedly does not stack handlers on occ_Edit.
                        endByOccEdit.AfterTextChanged -= EditText_CheckedChange;
                        endByOccEdit.AfterTextChanged += EditText_CheckedChange;
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMsg = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.SetEndByOcc: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMsg, true);
            }
        }

        /// <summary>
        /// Shows the recurrence end date, RecStop, and attaches the arrow that opens the date
        /// selection through DropDown_WithoutMenu_Click.
        /// </summary>
        private void SetEndByDate()
        {
            try
            {
                var tempCalendar = CalendarViewModel.SelectedTempCalendar;
                if (tempCalendar != null)
                {
                    if (tempCalendar.IsRecurring)
                    {
                        TextView endByDate_TextView = View.FindViewById<TextView>(Resource.Id.endByDate_DateField);
                        // ToShortDateString formats RecStop using the current culture's short date
                        // pattern and drops the time part.
                        endByDate_TextView.Text = tempCalendar.RecStop.ToShortDateString();

                        ImageView endByDate_DropdownArrow = View.FindViewById<ImageView>(Resource.Id.endByDate_DropdownArrow);
                        // The date arrow uses the handler without a menu, unlike the list-based
                        // dropdowns above, which use DropDown_WithMenu_Click.
                        endByDate_DropdownArrow.Click -= DropDown_WithoutMenu_Click;
                        endByDate_DropdownArrow.Click += DropDown_WithoutMenu_Click;
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMsg = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.SetEndByDate: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMsg, true);
            }
        }
        #endregion
    }
}
