/*
 * Handles user input on the calendar editor screen and copies each choice into
 * CalendarViewModel.SelectedTempCalendar, the working copy of the appointment being edited. Popup
 * menu clicks turn the clicked item id into a status config or an enum value, store it as an int
 * on the working copy and show its text in the matching field. Switch and text-change events are
 * routed by view id; a switch changes the model only after RS_Switch.ChangeStateOnSwitch returns
 * true, and then calls the matching Set... method to redraw the section that depends on it. Every
 * handler catches its own exceptions and reports them through BaseSystemData.ExceptionLayer
 * instead of letting them reach the caller.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Content;
using Android.Preferences;
using Android.Graphics;
using System.Globalization;
using SELDANOR.MobileData.DataObjects.Calendar;
using SELDANOR.MobileApps.Data.Base;
using static SELDANOR.MobileApps.Data.Base.ClientEnums;
using SELDANOR.MobileData.Enums;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileData.DataObjects.Config;
using SELDANOR.MobileApps.Data.ViewModel.Calendar;
using SELDANOR.MobileData.Base;
using SELDANOR.MobileApps.UI.Controls;
using AndroidTimesSquare;
using SELDANOR.MobileData.DataObjects;

namespace SELDANOR.MobileApps.UI.Fragments.Calendar
{
    public partial class CalendarEditorFragment : Fragment
    {

        #region PopupMenu

        /// <summary>
        /// Handles a click in the show-as menu. The item id is matched against the UUID of the
        /// calendar status configs held by the global config layer, so the menu must have been
        /// built with those UUIDs as item ids. On a match the config's ID goes into StatusID and
        /// its Name into the show-as field.
        /// </summary>
        private void DropDownAction_ShowAs(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs)
        {
            try
            {
                var popupMenu = (PopupMenu)sender;
                int uuid_ = menuItemClickEventArgs.Item.ItemId;
                SystemConfig selectedSystemConfig = null;

                // A null or empty status list leaves selectedSystemConfig null, and the check
                // below then ends the handler without touching the model or the field.
                var activityStatusList = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.CalConfigStatuses;
                if (activityStatusList != null && activityStatusList.Count > 0)
                {
                    // Find returns the first config with this UUID, so duplicate UUIDs resolve to
                    // the earliest entry in the list; no match gives null.
                    selectedSystemConfig = activityStatusList.Find(i => i.UUID == uuid_);
                }

                if (selectedSystemConfig == null)
                {
                    return;
                }

                if (selectedSystemConfig != null)
                {
                    var activityStatus = selectedSystemConfig.Name;
                    // A null or empty name is shown as a dash so the field never looks blank;
                    // StatusID is still set from the config.
                    if (string.IsNullOrEmpty(activityStatus))
                        activityStatus = "-";

                    // The menu is matched on UUID but the model stores the config's ID, which is a
                    // separate property of SystemConfig.
                    CalendarViewModel.SelectedTempCalendar.StatusID = selectedSystemConfig.ID;

                    View.FindViewById<TextView>(Resource.Id.text_showAs).Text = activityStatus;
                }

                // Reached only after a config was found; the early return above leaves this call
                // out.
                popupMenu.Dismiss();

            }
            catch (Exception ex)
            {
                // The report text holds the fully qualified handler name, the exception message
                // and, on a new line, the stack trace.
                string Error = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.DropDownAction_ShowAs: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(Error, true);
            }

        }

        /// <summary>
        /// Handles a click in the my-response menu. The item id is used directly as a
        /// CalendarInvitationStatus value, so menu ids must equal the enum's underlying numbers.
        /// The value is stored as an int in InvStat, its description text goes into the response
        /// field, and SetInvState runs last, after InvStat already holds the new value.
        /// </summary>
        private void DropDownAction_InvitationState(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs)
        {
            try
            {
                var popupMenu = (PopupMenu)sender;
                var index = menuItemClickEventArgs.Item.ItemId;
                CalendarInvitationStatus? activityPriority = null;

                // Negative ids are rejected; any non-negative id is cast even when no enum member
                // has that number, because C# enum casts do not check the range. Example: id 2
                // becomes the status whose value is 2.
                if (index >= 0)
                {
                    activityPriority = (CalendarInvitationStatus)index;
                }

                if (activityPriority == null)
                {
                    return;
                }

                if(activityPriority != null)
                {
                    CalendarViewModel.SelectedTempCalendar.InvStat = (int)activityPriority;

                    // The field shows the enum's description text rather than its member name.
                    var popupText = ((CalendarInvitationStatus)activityPriority).GetDescriptionFromEnum();

                    View.FindViewById<TextView>(Resource.Id.idMyResponseDropDownTextView).Text = popupText;

                    SetInvState();
                }

                popupMenu.Dismiss();

            }
            catch (Exception ex)
            {
                string Error = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.DropDownAction_InvitationState: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(Error, true);
            }
        }

        /// <summary>
        /// Monthly by-day menu: the item id becomes a Calendar_RecurrenceOccurrence, stored in RO
        /// and shown through its description text. The yearly by-day handler writes the same RO
        /// property, so whichever of the two menus was used last decides the stored value.
        /// </summary>
        private void DropDownAction_MonthlyRecurrenceByDay(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs)
        {
            try
            {
                var popupMenu = (PopupMenu)sender;
                var index = menuItemClickEventArgs.Item.ItemId;
                Calendar_RecurrenceOccurrence? selectedValue = null;

                // Same range rule as the invitation menu: negative ids end the handler, other ids
                // are cast unchecked.
                if (index >= 0)
                {
                    selectedValue = (Calendar_RecurrenceOccurrence)index;
                }

                if (selectedValue == null)
                {
                    return;
                }

                if (selectedValue != null)
                {
                    CalendarViewModel.SelectedTempCalendar.RO = (int)selectedValue;

                    var popupText = ((Calendar_RecurrenceOccurrence)selectedValue).GetDescriptionFromEnum();

                    View.FindViewById<TextView>(Resource.Id.recOccurrence_SelectField).Text = popupText;
                }

                popupMenu.Dismiss();

            }
            catch (Exception ex)
            {
                string Error = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.DropDownAction_MonthlyRecurrenceByDay: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(Error, true);
            }
        }

        /// <summary>
        /// Monthly day-of-week menu: the item id becomes a Calendar_RecurrenceDayOfWeekType stored
        /// in DOWT. Unlike the occurrence menus, the label comes from ToString, so it is the enum
        /// member name, not a description; an id that matches no member shows as its digits.
        /// </summary>
        private void DropDownAction_MonthlyRecurrenceDayOfWeek(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs)
        {
            try
            {
                var popupMenu = (PopupMenu)sender;
                var index = menuItemClickEventArgs.Item.ItemId;
                Calendar_RecurrenceDayOfWeekType? selectedValue = null;

                if (index >= 0)
                {
                    selectedValue = (Calendar_RecurrenceDayOfWeekType)index;
                }

                if (selectedValue == null)
                {
                    return;
                }

                if (selectedValue != null)
                {
                    CalendarViewModel.SelectedTempCalendar.DOWT = (int)selectedValue;

                    var popupText = selectedValue.ToString();

                    View.FindViewById<TextView>(Resource.Id.dayOfTheWeek_SelectField).Text = popupText;
                }

                popupMenu.Dismiss();

            }
            catch (Exception ex)
            {
                string Error = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.DropDownAction_MonthlyRecurrenceDayOfWeek: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(Error, true);
            }
        }

        /// <summary>
        /// Yearly counterpart of DropDownAction_MonthlyRecurrenceByDay; it differs only in the
        /// field it updates and shares the RO property with the monthly menu.
        /// </summary>
        private void DropDownAction_YearlyRecurrenceByDay(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs)
        {
            try
            {
                var popupMenu = (PopupMenu)sender;
                var index = menuItemClickEventArgs.Item.ItemId;
                Calendar_RecurrenceOccurrence? selectedValue = null;

                if (index >= 0)
                {
                    selectedValue = (Calendar_RecurrenceOccurrence)index;
                }

                if (selectedValue == null)
                {
                    return;
                }

                if (selectedValue != null)
                {
                    CalendarViewModel.SelectedTempCalendar.RO = (int)selectedValue;

                    var popupText = ((Calendar_RecurrenceOccurrence)selectedValue).GetDescriptionFromEnum();

                    View.FindViewById<TextView>(Resource.Id.year_recOccurrence_SelectField).Text = popupText;
                }

                popupMenu.Dismiss();

            }
            catch (Exception ex)
            {
                string Error = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.DropDownAction_YearlyRecurrenceByDay: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(Error, true);
            }
        }

        /// <summary>
        /// Yearly day-of-week menu; it writes the same DOWT property as the monthly day-of-week
        /// menu and labels its field with the enum member name.
        /// </summary>
        private void DropDownAction_YearlyRecurrenceDayOfWeek(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs)
        {
            try
            {
                var popupMenu = (PopupMenu)sender;
                var index = menuItemClickEventArgs.Item.ItemId;
                Calendar_RecurrenceDayOfWeekType? selectedValue = null;

                if (index >= 0)
                {
                    selectedValue = (Calendar_RecurrenceDayOfWeekType)index;
                }

                if (selectedValue == null)
                {
                    return;
                }

                if (selectedValue != null)
                {
                    CalendarViewModel.SelectedTempCalendar.DOWT = (int)selectedValue;

                    var popupText = selectedValue.ToString();

                    View.FindViewById<TextView>(Resource.Id.year_dayOfTheWeek_SelectField).Text = popupText;
                }

                popupMenu.Dismiss();

            }
            catch (Exception ex)
            {
                string Error = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.DropDownAction_YearlyRecurrenceDayOfWeek: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(Error, true);
            }
        }

        /// <summary>
        /// Yearly month menu: the item id becomes a Calendar_RecurrenceMonthOfYearType stored in
        /// RMOY, and the enum member name becomes the field text, so menu ids must match the enum's
        /// numbers.
        /// </summary>
        private void DropDownAction_YearlyRecurrenceMonthOfYear(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs)
        {
            try
            {
                var popupMenu = (PopupMenu)sender;
                var index = menuItemClickEventArgs.Item.ItemId;
                Calendar_RecurrenceMonthOfYearType? selectedValue = null;

                if (index >= 0)
                {
                    selectedValue = (Calendar_RecurrenceMonthOfYearType)index;
                }

                if (selectedValue == null)
                {
                    return;
                }

                if (selectedValue != null)
                {
                    CalendarViewModel.SelectedTempCalendar.RMOY = (int)selectedValue;

                    var popupText = selectedValue.ToString();

                    View.FindViewById<TextView>(Resource.Id.year_recMonth_SelectField).Text = popupText;
                }

                popupMenu.Dismiss();

            }
            catch (Exception ex)
            {
                string Error = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.DropDownAction_YearlyRecurrenceMonthOfYear: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(Error, true);
            }
        }

        #endregion

        #region DropDown without Menu
        /// <summary>
        /// Click handler shared by the drop-down arrow images that open date pickers instead of
        /// menus. The sender's view id picks the picker and is passed on, so one picker method
        /// serves two arrows. An image with any other id does nothing.
        /// </summary>
        private void DropDown_WithoutMenu_Click(object sender, EventArgs e)
        {
            try
            {
                // The cast throws for a sender that is not an ImageView; the catch below reports
                // it like any other error.
                ImageView item = (ImageView)sender;
                if (item != null)
                {
                    if (item.Id == Resource.Id.imageView_DropDown_StartDate_CalendarEditorView_ || item.Id == Resource.Id.img_ProposeDate)
                    {
                        StartDatePicker(item.Id);
                    }
                    else if (item.Id == Resource.Id.img_StopDateTime || item.Id == Resource.Id.img_ProposeEndDate)
                    {
                        // The stop-time arrow and the propose-end arrow both open StopDatePicker.
                        StopDatePicker(item.Id);
                    }
                    else if (item.Id == Resource.Id.endByDate_DropdownArrow)
                    {
                        DefaultDatePicker(item.Id, false);
                    }

                }
            }
            catch (Exception Ex)
            {
                string Error = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.DropDown_WithoutMenu_Click: " + Ex.Message + System.Environment.NewLine + Ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(Error, true);
            }

        }
        #endregion

        #region Switch Toggle Changed
        /// <summary>
        /// One handler for every switch on the editor, routed by view id. Each single-value switch
        /// first compares the model with the new Checked state and does nothing if they already
        /// agree, so setting a switch from code to match the model does not write it again.
        /// Otherwise RS_Switch.ChangeStateOnSwitch is called with the switch, its label, the on and
        /// off texts and IsComponentEditable; only when it returns true is the model changed and
        /// the dependent section redrawn. Each matched change returns at once.
        /// </summary>
        private void SwitchToggle_CheckedChange(object sender, EventArgs e)
        {
            try
            {
                Switch item = (Switch)sender;
                if (item != null)
                {
                    if (item.Id == Resource.Id.switch_AllDay_CalendarEditorView_)
                    {
                        if (CalendarViewModel.SelectedTempCalendar.AllDay != item.Checked)
                        {
                            var status = RS_Switch.ChangeStateOnSwitch(this, Resource.Id.switch_AllDay_CalendarEditorView_, Resource.Id.textView_AllDayText_CalendarEditorView_, item.Checked, GlobalConstants.SwitchText_SwitchStatusOn, GlobalConstants.SwitchText_SwitchStatusOff, CalendarViewModel.IsComponentEditable);
                            if (status)
                            {
                                CalendarViewModel.SelectedTempCalendar.AllDay = item.Checked;

                                // Start and stop fields are redrawn only after AllDay is stored,
                                // so both are drawn with the new value.
                                SetStartDate();
                                SetStopDate();
                            }

                            return;
                        }

                    }

                    if (item.Id == Resource.Id.switch_PrivateState)
                    {

                        if (CalendarViewModel.SelectedTempCalendar.IsPrivate != item.Checked)
                        {

                            // Private switch: the same guard-then-apply steps, with no section to
                            // redraw afterwards.
                            var status = RS_Switch.ChangeStateOnSwitch(this, Resource.Id.switch_PrivateState, Resource.Id.switch_PrivateState_Label, item.Checked, GlobalConstants.SwitchText_SwitchStatusOn, GlobalConstants.SwitchText_SwitchStatusOff, CalendarViewModel.IsComponentEditable);
                            if (status)
                            {
                                CalendarViewModel.SelectedTempCalendar.IsPrivate = item.Checked;
                            }

                            return;
                        }

                    }

                    if (item.Id == Resource.Id.switch_RecurringPattern)
                    {

                        if (CalendarViewModel.SelectedTempCalendar.IsRecurring != item.Checked)
                        {

                            var status = RS_Switch.ChangeStateOnSwitch(this, Resource.Id.switch_RecurringPattern, Resource.Id.switch_Recurring_Label, item.Checked, GlobalConstants.SwitchText_SwitchStatusOn, GlobalConstants.SwitchText_SwitchStatusOff, CalendarViewModel.IsComponentEditable);
                            if (status)
                            {
                                CalendarViewModel.SelectedTempCalendar.IsRecurring = item.Checked;

                                // Both the pattern section and the range section are refreshed
                                // after IsRecurring is stored, pattern first.
                                SetRecurringPatternComponent();
                                SetRangeOfRecurrence();
                            }

                            return;
                        }

                    }

                    // The daily toggle flips between two recurrence types. Checked means every
                    // workday (Weekly, DR 2). Unchecked means every n days (Daily, DR 1).
                    if (item.Id == Resource.Id.Calendar_Editor_Daily_Repeat_Switch)
                    {
                        // The toggle counts as "on" when DR equals Weekly, so any other DR value
                        // reads as off.
                        if ((CalendarViewModel.SelectedTempCalendar.DR == (int)Calendar_RecurrenceType.Weekly) != item.Checked)
                        {

                            // Example: DR is Daily and the user checks the switch; DR == Weekly is
                            // false, which differs from true, so the change goes ahead and DR
                            // becomes Weekly.
                            var status = RS_Switch.ChangeStateOnSwitch(this, Resource.Id.Calendar_Editor_Daily_Repeat_Switch, Resource.Id.Calendar_Editor_Daily_Repeat_Lbl, item.Checked, GlobalConstants.SwitchText_SwitchStatusOn, GlobalConstants.SwitchText_SwitchStatusOff, CalendarViewModel.IsComponentEditable);
                            if (status)
                            {
                                if (item.Checked)
                                {
                                    CalendarViewModel.SelectedTempCalendar.DR = (int)Calendar_RecurrenceType.Weekly;
                                }
                                else
                                {
                                    CalendarViewModel.SelectedTempCalendar.DR = (int)Calendar_RecurrenceType.Daily;
                                }

                                // Redraws the daily section from the DR value just stored.
                                SetDailyRecurring();
                            }

                            return;
                        }

                    }

                    // The seven day switches and the everyday switch share one block. It reads all
                    // eight switches from the view, replaces the one that fired with its new
                    // Checked value, reconciles everyday with the seven days and stores the
                    // combined result in RDOW. There is no model comparison and no
                    // ChangeStateOnSwitch call here, so every event recomputes RDOW.
                    if (item.Id == Resource.Id.sun_Switch ||
                        item.Id == Resource.Id.sat_Switch ||
                        item.Id == Resource.Id.fri_Switch ||
                        item.Id == Resource.Id.thu_Switch ||
                        item.Id == Resource.Id.wed_Switch ||
                        item.Id == Resource.Id.tue_Switch ||
                        item.Id == Resource.Id.mon_Switch ||
                        item.Id == Resource.Id.everyday_Switch)
                    {
                        // Reading every switch's current state lets one event see the other seven
                        // days as well.
                        var switchValueSunday = View.FindViewById<Switch>(Resource.Id.sun_Switch).Checked;
                        var switchValueSaturday = View.FindViewById<Switch>(Resource.Id.sat_Switch).Checked;
                        var switchValueFriday = View.FindViewById<Switch>(Resource.Id.fri_Switch).Checked;
                        var switchValueThursday = View.FindViewById<Switch>(Resource.Id.thu_Switch).Checked;
                        var switchValueWednesday = View.FindViewById<Switch>(Resource.Id.wed_Switch).Checked;
                        var switchValueTuesday = View.FindViewById<Switch>(Resource.Id.tue_Switch).Checked;
                        var switchValueMonday = View.FindViewById<Switch>(Resource.Id.mon_Switch).Checked;
                        var switchValueAll = View.FindViewById<Switch>(Resource.Id.everyday_Switch).Checked;

                        // Marks that the user touched the everyday switch itself, which decides
                        // whether everyday drives the days or the days drive everyday.
                        var isAllChanged = false;
                        if (item.Id == Resource.Id.everyday_Switch)
                        {
                            switchValueAll = item.Checked;
                            isAllChanged = true;
                        }
                        else if (item.Id == Resource.Id.sun_Switch)
                        {
                            switchValueSunday = item.Checked;
                        }
                        else if (item.Id == Resource.Id.sat_Switch)
                        {
                            switchValueSaturday = item.Checked;
                        }
                        else if (item.Id == Resource.Id.fri_Switch)
                        {
                            switchValueFriday = item.Checked;
                        }
                        else if (item.Id == Resource.Id.thu_Switch)
                        {
                            switchValueThursday = item.Checked;
                        }
                        else if (item.Id == Resource.Id.wed_Switch)
                        {
                            switchValueWednesday = item.Checked;
                        }
                        else if (item.Id == Resource.Id.tue_Switch)
                        {
                            switchValueTuesday = item.Checked;
                        }
                        else if (item.Id == Resource.Id.mon_Switch)
                        {
                            switchValueMonday = item.Checked;
                        }

                        // With everyday off and all seven days on, everyday is forced on. Example:
                        // six days on, the user turns on Monday, so everyday becomes true. This
                        // also holds when everyday itself was just turned off while all seven days
                        // are on, so it goes back to true.
                        if (!switchValueAll && switchValueSunday && switchValueSaturday && switchValueFriday && switchValueThursday && switchValueWednesday && switchValueTuesday && switchValueMonday)
                        {
                            switchValueAll = true;
                        }
                        else if (switchValueAll && isAllChanged)
                        {
                            // Everyday was just turned on while some days were off, so all seven
                            // days are switched on. Example: Tuesday off, the user turns on
                            // everyday, so Tuesday becomes true.
                            if (!(switchValueSunday && switchValueSaturday && switchValueFriday && switchValueThursday && switchValueWednesday && switchValueTuesday && switchValueMonday))
                            {
                                switchValueSunday = true;
                                switchValueSaturday = true;
                                switchValueFriday = true;
                                switchValueThursday = true;
                                switchValueWednesday = true;
                                switchValueTuesday = true;
                                switchValueMonday = true;
                            }
                        }
                        else if (switchValueAll)
                        {
                            // Everyday was already on and a single day was turned off, so everyday
                            // drops to false. Example: all on, the user turns off Friday, so
                            // everyday becomes false.
                            if (!(switchValueSunday && switchValueSaturday && switchValueFriday && switchValueThursday && switchValueWednesday && switchValueTuesday && switchValueMonday))
                            {
                                switchValueAll = false;
                            }
                        }

                        // The view model folds the seven day flags and the everyday flag into the
                        // single RDOW value; the arguments run from Monday to Sunday, then
                        // everyday.
                        var dayOfWeek = CalendarViewModel.SetRecurrenceDaysOfWeek(switchValueMonday, switchValueTuesday, switchValueWednesday, switchValueThursday, switchValueFriday, switchValueSaturday, switchValueSunday, switchValueAll);

                        CalendarViewModel.SelectedTempCalendar.RDOW = dayOfWeek;

                        // The reconciled flags are not written back to the switches here; only
                        // RDOW is stored, and the weekly section is redrawn by SetWeeklyRecurring.
                        SetWeeklyRecurring();
                        return;
                    }

                    // Monthly toggle. Checked means DayOfMonth; unchecked means DayOfWeek, as SetMonthlyRecurring shows it.
                    if (item.Id == Resource.Id.monthly_Switch)
                    {
                        // Example: MR is DayOfWeek and the user checks the switch; the comparison
                        // gives false against true, so the change goes ahead. Any MR other than
                        // DayOfMonth counts as unchecked.
                        if ((CalendarViewModel.SelectedTempCalendar.MR == (int)Calendar_RecurrenceMonthlyType.DayOfMonth) != item.Checked)
                        {

                            var status = RS_Switch.ChangeStateOnSwitch(this, Resource.Id.monthly_Switch, Resource.Id.monthly_SwitchText, item.Checked, GlobalConstants.SwitchText_SwitchStatusOn, GlobalConstants.SwitchText_SwitchStatusOff, CalendarViewModel.IsComponentEditable);
                            if (status)
                            {
                                if (item.Checked)
                                {
                                    CalendarViewModel.SelectedTempCalendar.MR = (int)Calendar_RecurrenceMonthlyType.DayOfMonth;
                                }
                                else
                                {
                                    CalendarViewModel.SelectedTempCalendar.MR = (int)Calendar_RecurrenceMonthlyType.DayOfWeek;
                                }

                                SetMonthlyRecurring();
                            }

                            return;
                        }


                    }
                    // Yearly toggle, same pattern: checked stores DayOfMonth in YR, unchecked
                    // stores MonthOfYear, and any YR other than DayOfMonth counts as unchecked.
                    if (item.Id == Resource.Id.yearly_Switch)
                    {
                        if ((CalendarViewModel.SelectedTempCalendar.YR == (int)Calendar_RecurrenceYearlyType.DayOfMonth) != item.Checked)
                        {

                            var status = RS_Switch.ChangeStateOnSwitch(this, Resource.Id.yearly_Switch, Resource.Id.yearly_SwitchText, item.Checked, GlobalConstants.SwitchText_SwitchStatusOn, GlobalConstants.SwitchText_SwitchStatusOff, CalendarViewModel.IsComponentEditable);
                            if (status)
                            {
                                if (item.Checked)
                                {
                                    CalendarViewModel.SelectedTempCalendar.YR = (int)Calendar_RecurrenceYearlyType.DayOfMonth;
                                }
                                else
                                {
                                    CalendarViewModel.SelectedTempCalendar.YR = (int)Calendar_RecurrenceYearlyType.MonthOfYear;
                                }


                                // Redraws the yearly section from the YR value just stored.
                                SetYearlyRecurring();
                            }

                            return;
                        }

                    }
                }
            }
            catch (Exception Ex)
            {
                string Error = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.SwitchToggle_CheckedChange: " + Ex.Message + System.Environment.NewLine + Ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(Error, true);
            }
        }
        #endregion

        #region EditText

        /// <summary>
        /// Runs after each text change in the numeric recurrence fields, routed by view id.
        /// Non-empty text that DataUtil.ValidateNumberFromString accepts is stored as an int in the
        /// matching model property; text it rejects leaves the property as it was. Empty text
        /// flashes the field's background and also leaves the property unchanged, so clearing a
        /// field keeps the last valid number in the model.
        /// </summary>
        private void EditText_CheckedChange(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            try
            {
                EditText item = (EditText)sender;
                if (item != null)
                {

                    if (item.Id == Resource.Id.Calendar_Editor_Daily_Day_EditText)
                    {
                        if (!string.IsNullOrEmpty(item.Text))
                        {
                            if (!CalendarViewModel.SelectedTempCalendar.RD.Equals(item.Text))
                            {
                                int value = 0;
                                // The parsed number is assigned only when validation succeeds;
                                // otherwise the out value is ignored.
                                if (DataUtil.ValidateNumberFromString(item.Text, out value))
                                {
                                    CalendarViewModel.SelectedTempCalendar.RD = value;
                                }
                            }
                        }
                        else
                        {
                            // The flash runs on the hosting Activity, going from red to
                            // transparent, to mark the empty field.
                            VisualUtil.SetEditViewBackroundFlashAnimation(Activity, item, Color.Red, Color.Transparent);
                        }
                    }

                    if (item.Id == Resource.Id.week_Edit)
                    {

                        if (!string.IsNullOrEmpty(item.Text))
                        {
                            if (!CalendarViewModel.SelectedTempCalendar.RW.Equals(item.Text))
                            {
                                int value = 0;
                                if (DataUtil.ValidateNumberFromString(item.Text, out value))
                                {
                                    CalendarViewModel.SelectedTempCalendar.RW = value;
                                }
                            }
                        }
                        else
                        {
                            VisualUtil.SetEditViewBackroundFlashAnimation(Activity, item, Color.Red, Color.Transparent);
                        }


                    }

                    // The monthly day field and the yearly day field both write DOM, so the last
                    // one edited decides the stored value.
                    if (item.Id == Resource.Id.day_edit)
                    {

                        if (!string.IsNullOrEmpty(item.Text))
                        {
                            if (!CalendarViewModel.SelectedTempCalendar.DOM.Equals(item.Text))
                            {
                                int value = 0;
                                if (DataUtil.ValidateNumberFromString(item.Text, out value))
                                {
                                    CalendarViewModel.SelectedTempCalendar.DOM = value;
                                }
                            }
                        }
                        else
                        {
                            VisualUtil.SetEditViewBackroundFlashAnimation(Activity, item, Color.Red, Color.Transparent);
                        }


                    }

                    if (item.Id == Resource.Id.month_edit)
                    {

                        if (!string.IsNullOrEmpty(item.Text))
                        {
                            if (!CalendarViewModel.SelectedTempCalendar.RM.Equals(item.Text))
                            {
                                int value = 0;
                                if (DataUtil.ValidateNumberFromString(item.Text, out value))
                                {
                                    CalendarViewModel.SelectedTempCalendar.RM = value;
                                }
                            }
                        }
                        else
                        {
                            VisualUtil.SetEditViewBackroundFlashAnimation(Activity, item, Color.Red, Color.Transparent);
                        }


                    }

                    if (item.Id == Resource.Id.year_day_edit)
                    {

                        if (!string.IsNullOrEmpty(item.Text))
                        {
                            if (!CalendarViewModel.SelectedTempCalendar.DOM.Equals(item.Text))
                            {
                                int value = 0;
                                if (DataUtil.ValidateNumberFromString(item.Text, out value))
                                {
                                    CalendarViewModel.SelectedTempCalendar.DOM = value;
                                }
                            }
                        }
                        else
                        {
                            VisualUtil.SetEditViewBackroundFlashAnimation(Activity, item, Color.Red, Color.Transparent);
                        }

                    }

                    // occ_Edit feeds NumOcc with the same empty-text and validation rules as the
                    // fields above.
                    if (item.Id == Resource.Id.occ_Edit)
                    {

                        if (!string.IsNullOrEmpty(item.Text))
                        {
                            if (!CalendarViewModel.SelectedTempCalendar.NumOcc.Equals(item.Text))
                            {
                                int value = 0;
                                if (DataUtil.ValidateNumberFromString(item.Text, out value))
                                {
                                    CalendarViewModel.SelectedTempCalendar.NumOcc = value;
                                }
                            }
                        }
                        else
                        {
                            VisualUtil.SetEditViewBackroundFlashAnimation(Activity, item, Color.Red, Color.Transparent);
                        }


                    }

                }
            }
            catch (Exception Ex)
            {
                string Error = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.SwitchToggle_CheckedChange: " + Ex.Message + System.Environment.NewLine + Ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(Error, true);
            }
        }
        #endregion



        #region Horizontal Scroll Action Button for (Attendee, Facilities, Equipment)
        /// <summary>
        /// Removes one attendee, resource, facility or equipment row. viewId names the row layout
        /// in the fragment view; if it is not found, nothing happens. The row is taken off the
        /// screen only after the view model's delete for configID returns true, so a false result
        /// leaves the row in place. Attendees and resources share
        /// DeleteInvitationFromSelectedTempCalendar but sit in different containers.
        /// </summary>
        private void DeleteConfigFromSelectedCalendarAndView(object sender, EventArgs e, Calendar_Appointment_Type appointmentType, Guid configID, int viewId)
        {
            try
            {
                
                LinearLayout item = View.FindViewById<LinearLayout>(viewId);

                if (item != null)
                {
                    if (appointmentType == Calendar_Appointment_Type.Attendee)
                    {
                        if (CalendarViewModel.DeleteInvitationFromSelectedTempCalendar(configID))
                        {
                            // The container is looked up on each delete and the found row is
                            // removed from it.
                            var addATTView = View.FindViewById<LinearLayout>(Resource.Id.idCalendarEditModifyGridLayoutAttendeeLinearLayoutDynamic);
                            addATTView.RemoveView(item);
                        }
                    }
                    else if (appointmentType == Calendar_Appointment_Type.Resource)
                    {
                        if (CalendarViewModel.DeleteInvitationFromSelectedTempCalendar(configID))
                        {
                            // Resource rows live in the rsvp container, although they are deleted
                            // through the invitation method.
                            var addATTView = View.FindViewById<LinearLayout>(Resource.Id.idCalendarEditModifyGridLayoutRsvpLinearLayoutDynamic);
                            addATTView.RemoveView(item);
                        }
                    }
                    else if (appointmentType == Calendar_Appointment_Type.Facility)
                    {

                        // Facilities use their own delete method and container.
                        if (CalendarViewModel.DeleteFacilitieFromSelectedTempCalendar(configID))
                        {
                            var addATTView = View.FindViewById<LinearLayout>(Resource.Id.idCalendarEditModifyGridLayoutFacilityLinearLayoutDynamic);
                            addATTView.RemoveView(item);
                        }
                    }
                    else if (appointmentType == Calendar_Appointment_Type.Equipment)
                    {
                        // Equipment uses its own delete method and container.
                        if (CalendarViewModel.DeleteEquipmentFromSelectedTempCalendar(configID))
                        {
                            var addATTView = View.FindViewById<LinearLayout>(Resource.Id.idCalendarEditModifyGridLayoutEquipmentLinearLayoutDynamic);
                            addATTView.RemoveView(item);
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                string Error = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.DeleteConfigFromSelectedCalendarAndView: " + Ex.Message + System.Environment.NewLine + Ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(Error, true);
            }
        }
        #endregion
    }
}
