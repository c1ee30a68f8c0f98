/*
 * Shows the calendar entry and the occurrence selected in CalendarViewModel as a read-only details
 * screen, and offers editing and deleting from there. OnCreateView inflates the layout and wires
 * the Edit and Menu buttons. OnResume registers the fragment for back navigation, then
 * SetDataToComponents hands each field to a setter that either fills its row or collapses it to
 * Gone. Guid labels and lists are turned into display names by lookups in the global configuration
 * lists of the background services. Before offering dialog choices, the Delete menu entry and the
 * Edit button check the book permission and DataUtil.CanEditOrDelete.
 */
using System;
using Action = System.Action;
using Environment = System.Environment;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.ViewModel.Calendar;
using SELDANOR.MobileApps.Data.ViewModel.Config;
using SELDANOR.MobileApps.UI.Controls;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileData.DataObjects.Books;
using SELDANOR.MobileData.DataObjects.Config;
using SELDANOR.MobileData.Enums;
using static SELDANOR.MobileApps.Data.Base.ClientEnums;
using CalendarAppointmentType = SELDANOR.MobileData.DataObjects.Calendar.CalendarAppointmentType;

namespace SELDANOR.MobileApps.UI.Fragments.Calendar
{
    /// <summary>
    /// Declares no fields of its own. Everything it reads and changes is reached through
    /// CalendarViewModel, UserConfigViewModel and BaseSystemData, so the screen shows whatever
    /// entry was selected before navigating here.
    /// </summary>
    public class CalendarDetailsFragment : Android.App.Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // With a null root, the layout parameters of the layout's top element are not resolved
            // against container. The view is created before the try block, so a failure in the
            // wiring below still returns a view.
            View view = inflater.Inflate(Resource.Layout.CalendarDetailsLayout, null);

            try
            {
                // Set up action menu on action bar
                this.Activity.ActionBar.Show();
                // ReplaceActionTab is given the tab that is currently selected together with this
                // fragment, so the action bar must already exist and have a selected tab here.
                RS_ActionBar.ReplaceActionTab(this.Activity.ActionBar.SelectedTab, this);

                // Add onClick Event to Button "Edit"
                view.FindViewById<Button>(Resource.Id.Button_Edit_CalendarDetailsView)
                    .Click += new EventHandler(Button_Edit_CalendarDetailsView_Click);

                // Add onClick Event to Button "Menu"
                view.FindViewById<Button>(Resource.Id.Button_Menu_CalendarEditorView)
                    .Click += new EventHandler(Button_Menu_CalendarEditorView_Click);

                // Scroll to top
                view.FindViewById<ScrollView>(Resource.Id.ScrollView_CalendarDetailsView)
                    .ScrollTo(0, 0);
            }
            catch (Exception ex)
            {
                // Wiring failures are reported instead of rethrown, so the inflated view is still
                // returned, possibly without one or both click handlers and without the scroll
                // reset.
                string exceptionText_ = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.CalendarDetailsFragment.OnCreateView: " + ex.Message + Environment.NewLine + ex.StackTrace;
                // The message combines the method name, the exception message and the stack trace,
                // and it is passed with true to CreateExceptionNotification. Every catch block in
                // this class follows this same form.
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionText_, true);
            }

            return view;
        }

        public override void OnStart()
        {
            base.OnStart();
        }

        public override void OnResume()
        {
            base.OnResume();

            try
            {
                // Foreground area settings
                if (BaseSystemData.ConnectToAndroidService() && BaseSystemData.System5MobileBackroundServices != null)
                {
                    // The foreground area is changed only when the service connection succeeds and
                    // the services object exists. Otherwise it keeps whatever value it had before.
                    BaseSystemData.System5MobileBackroundServices.Foreground_UI_Area = UI_Area.Default;
                }

                // Save visited fragment in list for navigate backwards
                CalendarViewModel.ValidateAndAddToListOfVisitedFragments(this);

                // Set global main fragment by reason of bevor click on navigation backwards!
                CalendarViewModel.MainFragment = this;

                // Filling runs here rather than in OnCreateView because every setter reads
                // this.View, which Android provides only after OnCreateView has returned. It also
                // means the fields are read again from the view model each time the fragment
                // resumes.
                SetDataToComponents();

                SetInformationArea();
            }
            catch (Exception ex)
            {
                // A throw in any step above skips all the steps after it. For example, a failure
                // while registering the visited fragment leaves the fields unfilled and the task
                // bar unchanged.
                string exceptionText_ = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.CalendarDetailsFragment.OnResume: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionText_, true);
            }
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        public override void OnStop()
        {
            base.OnStop();
        }

        /// <summary>
        /// Requires both CalendarViewModel.SelectedCalendar and SelectedAppointment. Most rows come
        /// from the calendar, the stop date comes from the appointment, and SetStartDate itself
        /// picks between the two. Each setter catches its own exceptions, so one failing row does
        /// not stop the rows after it from being filled.
        /// </summary>
        public void SetDataToComponents()
        {
            try
            {         
                var selectedCalendar = CalendarViewModel.SelectedCalendar;
                var selectedAppointment = CalendarViewModel.SelectedAppointment;

                // If either selection is missing, no row is touched. The rows keep the visibility
                // and text that the layout or an earlier resume gave them, and an exception-state
                // alert is shown instead.
                if (selectedCalendar != null && selectedAppointment != null)
                {
                    // Subject
                    SetSubject(selectedCalendar.Subject);

                    // Location
                    SetLocation(selectedCalendar.Location);
                    
                    // Start Date
                    SetStartDate();

                    // Stop Date
                    SetStopDate(selectedAppointment.StopDate);

                    // Appointment Type
                    SetAppointmentType(selectedCalendar.LabelID);

                    // Series
                    SetSeries(selectedCalendar);
                    
                    // Show as
                    SetShowAs(selectedCalendar.StatusID);

                    // Private
                    SetPrivateState(selectedCalendar.IsPrivate);

                    // Description
                    SetDescription(selectedCalendar.Description);

                    // Attendees
                    SetAttendees(selectedCalendar.Invitations);

                    // Groups
                    SetGroups(selectedCalendar.Invitations);

                    // Facilities
                    SetFacilities(selectedCalendar.Facilities);

                    // Equipment
                    SetEquipment(selectedCalendar.Equipment);
                }
                else
                {
                    // Notification
                    RS_Notification.CreateAlertNotification(this.Activity, Notification_State.Exception, "Selected appointment/calendar is empty!");
                }
            }
            catch (Exception ex)
            {
                string exceptionText_ = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.CalendarDetailsFragment.SetDataToComponents: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionText_, true);
            }
        }

        /// <summary>
        /// Shows the subject row only for a non-empty subject. A null or empty subject collapses
        /// the row to Gone, and the EditText keeps its previous text while hidden.
        /// </summary>
        public void SetSubject(string subject)
        {
            // Subject
            try
            {
                var CalendarDetailsView_LinearLayout_Subject_ = View.FindViewById<LinearLayout>(Resource.Id.CalendarDetailsView_LinearLayout_Subject);
                var wvSubject = View.FindViewById<EditText>(Resource.Id.CalendarDetailsView_TextView_SubjectContent);

                if (!string.IsNullOrEmpty(subject))
                {
                    CalendarDetailsView_LinearLayout_Subject_.Visibility = ViewStates.Visible;
                    wvSubject.Text = subject;
                }
                else
                {
                    CalendarDetailsView_LinearLayout_Subject_.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                string exceptionText_ = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.CalendarDetailsFragment.SetSubject: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionText_, true);
            }
        }
        public void SetLocation(string location)
        {
            // Location
            try
            {
                var CalendarDetailsView_LinearLayout_Location_ = View.FindViewById<LinearLayout>(Resource.Id.CalendarDetailsView_LinearLayout_Location);
                var wvLocation = View.FindViewById<EditText>(Resource.Id.CalendarDetailsView_TextView_LocationContent);

                // The row is also hidden for SpecialDay entries even when a location is set. The
                // type test reads CalendarViewModel.SelectedCalendar directly rather than a
                // parameter.
                if (!string.IsNullOrEmpty(location) && CalendarViewModel.SelectedCalendar.AppointmentType != (int)CalendarAppointmentType.SpecialDay)
                {
                    CalendarDetailsView_LinearLayout_Location_.Visibility = ViewStates.Visible;
                    wvLocation.Text = location;
                }
                else
                {
                    CalendarDetailsView_LinearLayout_Location_.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                string exceptionText_ = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.CalendarDetailsFragment.SetLocation: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionText_, true);
            }
        }

        /// <summary>
        /// Takes no parameter and chooses its own source. For a SpecialDay entry, the calendar's
        /// StartDate is shown as a short date only. For any other entry, the selected occurrence's
        /// StartDate is shown as a short date followed by a short time, for example 2:30 PM under
        /// en-US or 14:30 under de-DE.
        /// </summary>
        public void SetStartDate()
        {
            // Start-Date
            try
            {
                // Both branches below assign selectedTime, so this initial value is never
                // displayed.
                DateTime selectedTime = DateTime.Now;
                string shortDate_ = string.Empty;

                // Case is special day event
                if (CalendarViewModel.SelectedCalendar.AppointmentType == (int)CalendarAppointmentType.SpecialDay)
                {
                    selectedTime = CalendarViewModel.SelectedCalendar.StartDate;
                    shortDate_ = selectedTime.ToShortDateString();
                }
                else
                {
                    selectedTime = CalendarViewModel.SelectedAppointment.StartDate;
                    shortDate_ = selectedTime.ToShortDateString() + " " + selectedTime.ToShortTimeString();
                }

                // Unlike the other rows, the start row has no visibility switch, so this method
                // always fills it and never hides it.
                var wvStart = View.FindViewById<EditText>(Resource.Id.CalendarDetailsView_TextView_StartContent);

                wvStart.Text = shortDate_;
            }
            catch (Exception ex)
            {
                string exceptionText_ = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.CalendarDetailsFragment.SetStartDate: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionText_, true);
            }
        }
        /// <summary>
        /// For ordinary entries, shows the given stop date as a short date and a short time in the
        /// current culture. The row is hidden for SpecialDay entries, whose date appears in the
        /// start row alone.
        /// </summary>
        public void SetStopDate(DateTime stopDate)
        {
            // Stop-Date
            try
            {
                var CalendarDetailsView_LinearLayout_Stop_ = View.FindViewById<LinearLayout>(Resource.Id.CalendarDetailsView_LinearLayout_Stop);
                var wvLocation = View.FindViewById<EditText>(Resource.Id.CalendarDetailsView_TextView_LocationContent);

                if (CalendarViewModel.SelectedCalendar.AppointmentType != (int)CalendarAppointmentType.SpecialDay)
                {
                    CalendarDetailsView_LinearLayout_Stop_.Visibility = ViewStates.Visible;

                    var stopDate_ = stopDate.ToShortDateString();
                    var stopTime_ = stopDate.ToShortTimeString();

                    View.FindViewById<EditText>(Resource.Id.CalendarDetailsView_TextView_StopContent)
                        .Text = stopDate_ + " " + stopTime_;
                }
                else
                {
                    CalendarDetailsView_LinearLayout_Stop_.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                string exceptionText_ = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.CalendarDetailsFragment.SetStopDate: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionText_, true);
            }
        }

        /// <summary>
        /// Resolves labelID to a name by searching CalConfig for an entry with the same ID.
        /// List.Find returns the first match, and a null list, an empty list or no match hides the
        /// row. Unlike most rows here, this one has no SpecialDay check, so a special day with a
        /// known label still shows it.
        /// </summary>
        public void SetAppointmentType(Guid labelID)
        {
            // Appointment-Type
            try
            {
                bool exist = false;
                string labelName = string.Empty;

                // Get label from appointment-category
                var calConfig_ = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.CalConfig;
                // BaseSystemData.System5MobileBackroundServices is dereferenced in the line above
                // without a null test. If it is null, the catch reports the exception and the row
                // keeps its earlier state.
                if (calConfig_ != null && calConfig_.Count > 0)
                {
                    var calendarName_ = calConfig_.Find(i => i.ID == labelID);
                    if (calendarName_ != null)
                    {
                        labelName = calendarName_.Name;
                        exist = true;
                    }
                }

                // Add content
                LinearLayout CalendarDetailsView_LinearLayout_AppointmentType_ = this.View.FindViewById<LinearLayout>(Resource.Id.CalendarDetailsView_LinearLayout_AppointmentType);
                if (exist)
                {
                    CalendarDetailsView_LinearLayout_AppointmentType_.Visibility = ViewStates.Visible;
                    View.FindViewById<EditText>(Resource.Id.CalendarDetailsView_TextView_AppointmentTypeContent).Text = labelName;
                }
                else
                {
                    CalendarDetailsView_LinearLayout_AppointmentType_.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                string exceptionText_ = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.CalendarDetailsFragment.SetAppointmentType: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionText_, true);
            }
        }

        /// <summary>
        /// Builds a readable recurrence text from the rule fields of selectedCalendar. RP selects
        /// one of four branches, and inside them DR, MR or YR selects a sub-form. The end condition
        /// from REnd is appended, and the row shown, only when a branch has produced text.
        /// Non-recurring entries, unmatched values and empty day lists leave seriesFound_ false and
        /// hide the row.
        /// </summary>
        public void SetSeries(MobileData.DataObjects.Calendar.Calendar selectedCalendar)
        {
            // Series
            try
            {
                // The SpecialDay test reads CalendarViewModel.SelectedCalendar, not the parameter.
                // SetDataToComponents passes that same object.
                var CalendarDetailsView_LinearLayout_Recurrence_ = View.FindViewById<LinearLayout>(Resource.Id.CalendarDetailsView_LinearLayout_Recurrence);

                // Special day event
                if (CalendarViewModel.SelectedCalendar.AppointmentType == (int)CalendarAppointmentType.SpecialDay)
                {
                    CalendarDetailsView_LinearLayout_Recurrence_.Visibility = ViewStates.Gone;
                    return;
                }

                bool seriesFound_ = false;
                string seriesText_ = string.Empty;
                
                if (selectedCalendar.IsRecurring)
                {
                    // 1 == EVERY X DAY
                    if (selectedCalendar.RP == 1)
                    {
                        // Every day
                        if (selectedCalendar.DR == 1)
                        {
                            // With RD set to 3, this appends Every 3 Days, followed by a line
                            // break. The trailing comma and line break separate the rule from the
                            // end text added below.
                            seriesText_ += "Every " + selectedCalendar.RD.ToString() + " Days, " + Environment.NewLine;

                            seriesFound_ = true;
                        }
                        // Workday
                        else if (selectedCalendar.DR == 2)
                        {
                            seriesText_ += "Every Workday, " + Environment.NewLine;

                            seriesFound_ = true;
                        }
                    }
                    // 2 == EVERY X WEEK
                    else if (selectedCalendar.RP == 2)
                    {
                        // The result of GetSystemDayOfWeek is used as a collection of days. A null
                        // or empty result adds nothing, so the row stays hidden unless another
                        // branch matched.
                        var days = RS_Calendar.GetSystemDayOfWeek(selectedCalendar.RDOW);

                        if (days != null && days.Count > 0)
                        {
                            seriesText_ += "Recur every " + selectedCalendar.RW.ToString() + "week(s) on ";

                            // Each day is followed by a plus sign. A comma is then appended, and
                            // the final plus-comma pair becomes a comma and a space. For Monday
                            // and Wednesday, the text ends Monday+Wednesday, followed by the line
                            // break.
                            foreach (var day in days)
                            {
                                seriesText_ += day.ToString() + "+";

                                seriesFound_ = true;
                            }
                            seriesText_ += ",";
                            seriesText_ = seriesText_.Replace("+,", ", ");

                            seriesText_ += Environment.NewLine;
                        }
                    }
                    // 3 == AMOUNT DAY OF THE X MONTH
                    else if (selectedCalendar.RP == 3)
                    {
                        // On the X day of every X month
                        if(selectedCalendar.MR == 1)
                        {
                             // With DOM 15 and RM 2, this appends 15 of every 2 month(s), followed
                             // by a line break.
                             seriesText_ += selectedCalendar.DOM.ToString() + " of every " + selectedCalendar.RM.ToString() + " month(s)," + Environment.NewLine;

                            seriesFound_ = true;
                        }
                        // On the X weekday of every X month
                        else if (selectedCalendar.MR == 2)
                        {
                            var days = RS_Calendar.GetSystemDayOfWeek(selectedCalendar.DOWT);

                            if (days != null && days.Count > 0)
                            {
                                // Only the first day of the list is used for this form, even if
                                // GetSystemDayOfWeek returns several.
                                var day = days.FirstOrDefault();

                                // RO, the day and RM are joined as plain numbers and names. With
                                // RO 2, Friday and RM 1, the sentence contains 2 Friday and every
                                // 1 month(s).
                                seriesText_ += "The  " + selectedCalendar.RO.ToString() + " " + day.ToString() +
                                    " of every " + selectedCalendar.RM.ToString() + " month(s), " + Environment.NewLine;

                                seriesFound_ = true;
                            }
                        }
                    }
                    // 4 == AMOUNT DAY OF THE X YEAR
                    else if (selectedCalendar.RP == 4)
                    {
                        // GetMonthName uses the current culture and accepts 1 to 13. Any other
                        // RMOY throws before any row is changed, and the catch reports it. The
                        // name is computed before YR is tested, so an invalid RMOY throws even
                        // when YR matches no form.
                        string monthName_ = CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(selectedCalendar.RMOY);

                        // On every X Month
                        if (selectedCalendar.YR == 1)
                        {
                            // With DOM 1 and RMOY 3 under an English culture, this appends 1 of
                            // every March, followed by a line break.
                            seriesText_ += selectedCalendar.DOM.ToString() + " of every " + monthName_ + "," + Environment.NewLine;

                            seriesFound_ = true;
                        }
                        // On the X of X Month
                        else if (selectedCalendar.YR == 2)
                        {
                            var days = RS_Calendar.GetSystemDayOfWeek(selectedCalendar.DOWT);

                            if (days != null && days.Count > 0)
                            {
                                var day = days.FirstOrDefault();

                                seriesText_ += "The  " + selectedCalendar.RO.ToString() + " " + day.ToString() + " of " + monthName_ + ", " + Environment.NewLine;

                                seriesFound_ = true;
                            }
                        }
                    }
                }

                // If found -> add
                if (seriesFound_)
                {
                    // Exactly one ending is appended for REnd values 1 to 3. Any other value
                    // leaves the text ending in the rule's comma and line break. NumOcc 10 gives
                    // End after 10 occurrences. RecStop uses the fixed day.month.year
                    // hours:minutes pattern, whatever the current culture.
                    if (selectedCalendar.REnd == 1)
                    {
                        // No End Date
                        seriesText_ += "No end date.";
                    }
                    else if (selectedCalendar.REnd == 2)
                    {
                        // After x Occurrences
                        seriesText_ += "End after " + selectedCalendar.NumOcc.ToString() + " occurrences.";
                    }
                    else if (selectedCalendar.REnd == 3)
                    {
                        // End by X Date
                        seriesText_ += "End by " + selectedCalendar.RecStop.ToString("dd.MM.yyyy HH:mm");
                    }

                    // The row is made visible before its text is set. Both happen only in this
                    // branch, so a hidden row keeps its old recurrence text.
                    CalendarDetailsView_LinearLayout_Recurrence_.Visibility = ViewStates.Visible;
                    View.FindViewById<EditText>(Resource.Id.CalendarDetailsView_TextView_RecurrenceContent)
                        .Text = seriesText_;
                }
                else
                {
                    CalendarDetailsView_LinearLayout_Recurrence_.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                string exceptionText_ = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.CalendarDetailsFragment.SetSeries: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionText_, true);
            }
        }

        /// <summary>
        /// Resolves statusID with the same first-match lookup in CalConfig that SetAppointmentType
        /// uses, so label and status names come from one list. SpecialDay entries return early with
        /// the row hidden, before the lookup.
        /// </summary>
        public void SetShowAs(Guid statusID)
        {
            // ShowAs
            try
            {
                var CalendarDetailsView_LinearLayout_ShowAs_ = View.FindViewById<LinearLayout>(Resource.Id.CalendarDetailsView_LinearLayout_ShowAs);

                // Special day event
                if (CalendarViewModel.SelectedCalendar.AppointmentType == (int)CalendarAppointmentType.SpecialDay)
                {
                    CalendarDetailsView_LinearLayout_ShowAs_.Visibility = ViewStates.Gone;
                    return;
                }

                bool exist = false;
                string statusName = string.Empty;

                // Get label from appointment-category
                var calConfig_ = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.CalConfig;
                if (calConfig_ != null && calConfig_.Count > 0)
                {
                    var calendarName_ = calConfig_.Find(i => i.ID == statusID);
                    if (calendarName_ != null)
                    {
                        statusName = calendarName_.Name;
                        exist = true;
                    }
                }

                // Add content
                if (exist)
                {
                    CalendarDetailsView_LinearLayout_ShowAs_.Visibility = ViewStates.Visible;
                    View.FindViewById<EditText>(Resource.Id.CalendarDetailsView_TextView_ShowAsContent).Text = statusName;
                }
                else
                {
                    CalendarDetailsView_LinearLayout_ShowAs_.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                string exceptionText_ = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.CalendarDetailsFragment.SetShowAs: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionText_, true);
            }
        }
        public void SetPrivateState(bool isPrivate)
        {
            // Private
            try
            {
                // Hands this fragment, the switch ID, the caption ID and the flag to RS_Switch,
                // which sets the switch state. There is no SpecialDay check, so this runs for
                // every entry.
                RS_Switch.ChangeStateOnSwitch(this, Resource.Id.StatusOpenSwitch, Resource.Id.TextViewStatusOpenCaption, isPrivate);
            }
            catch (Exception ex)
            {
                string exceptionText_ = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.CalendarDetailsFragment.SetPrivateState: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionText_, true);
            }
        }
        /// <summary>
        /// Uses the same show-or-collapse rule as SetSubject, and it also applies to SpecialDay
        /// entries.
        /// </summary>
        public void SetDescription(string description)
        {
            // Description
            try
            {
                var CalendarDetailsView_LinearLayout_Description_ = View.FindViewById<LinearLayout>(Resource.Id.CalendarDetailsView_LinearLayout_Description);
                var wvDescription = View.FindViewById<EditText>(Resource.Id.CalendarDetailsView_TextView_DescriptionContent);

                if (!string.IsNullOrEmpty(description))
                {
                    CalendarDetailsView_LinearLayout_Description_.Visibility = ViewStates.Visible;
                    wvDescription.Text = description;
                }
                else
                {
                    CalendarDetailsView_LinearLayout_Description_.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                string exceptionText_ = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.CalendarDetailsFragment.SetDescription: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionText_, true);
            }
        }
        /// <summary>
        /// Maps each invitation Guid to a person name through GlobalConfigPerson, in the order of
        /// the invitations list. Unknown IDs are skipped, duplicate IDs give repeated names, and
        /// every name ends with a line break. For invitations A, X, B, where X is not configured,
        /// the row shows A's name and then B's name.
        /// </summary>
        public void SetAttendees(List<Guid> invitations)
        {
            // Attendees
            try
            {
                var CalendarDetailsView_LinearLayout_Attendees_ = View.FindViewById<LinearLayout>(Resource.Id.CalendarDetailsView_LinearLayout_Attendees);

                // Special day event
                if (CalendarViewModel.SelectedCalendar.AppointmentType == (int)CalendarAppointmentType.SpecialDay)
                {
                    CalendarDetailsView_LinearLayout_Attendees_.Visibility = ViewStates.Gone;
                    return;
                }

                bool isFound_ = false;
                string attendees_ = string.Empty;

                // Check configuration-knots exists
                if (invitations != null && invitations.Count > 0)
                {
                    // The person list is read only when there is at least one invitation. An empty
                    // or null configuration list hides the row even if invitations exist.
                    List<SystemConfig> attendees_Configuration_ = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.GlobalConfigPerson;
                    if (attendees_Configuration_ != null && attendees_Configuration_.Count > 0)
                    {
                        // Iterate and search configuration entry
                        foreach (var invitation_ in invitations)
                        {
                            // Find entry
                            var result_ = attendees_Configuration_.Find(i => i.ID == invitation_);

                            // If not null, get entry
                            if (result_ != null)
                            {
                                // Each name keeps its trailing line break, so the displayed text
                                // ends with an empty line.
                                attendees_ += result_.Name + Environment.NewLine;
                                isFound_ = true;
                            }
                        }
                    }
                }

                // Add content
                if (isFound_)
                {
                    CalendarDetailsView_LinearLayout_Attendees_.Visibility = ViewStates.Visible;
                    View.FindViewById<EditText>(Resource.Id.CalendarDetailsView_TextView_AttendeesContent).Text = attendees_;
                }
                else
                {
                    CalendarDetailsView_LinearLayout_Attendees_.Visibility = ViewStates.Gone;
                }

            }
            catch (Exception ex)
            {
                string exceptionText_ = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.CalendarDetailsFragment.SetAttendees: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionText_, true);
            }
        }
        /// <summary>
        /// Reads the same invitation list as SetAttendees, but matches it against the current
        /// user's CalBooks. It adds the name of each book whose ID appears in invitations and
        /// differs from the user's own ID. Names follow the order of CalBooks, not of invitations.
        /// For invitations A and U and books U, A, C, where U is the user's ID, only A's name is
        /// shown.
        /// </summary>
        public void SetGroups(List<Guid> invitations)
        {
            // Groups
            try
            {
                var CalendarDetailsView_LinearLayout_Books_ = View.FindViewById<LinearLayout>(Resource.Id.CalendarDetailsView_LinearLayout_Books);

                // Special day event
                if (CalendarViewModel.SelectedCalendar.AppointmentType == (int)CalendarAppointmentType.SpecialDay)
                {
                    CalendarDetailsView_LinearLayout_Books_.Visibility = ViewStates.Gone;
                    return;
                }

                bool isFound_ = false;
                string name_ = string.Empty;

                // A null UserConfig hides the row, because the check below needs it before any
                // book is read.
                var userConfig_ = UserConfigViewModel.UserConfig;

                // Check is my own book!?
                if (invitations != null && invitations.Count > 0 && userConfig_ != null)
                {
                    var userID = userConfig_.ID;
                    var ownBooksConfig_ = userConfig_.CalBooks;

                    if (ownBooksConfig_ != null && ownBooksConfig_.Count > 0)
                    {
                        // Iterate own books configuration
                        foreach (var calBook_ in ownBooksConfig_)
                        {
                            // If is not my own book -> add
                            if (userID != calBook_.ID && invitations.Exists(i => i == calBook_.ID))
                            {
                                // Invitations.Exists is evaluated once per configured book, so
                                // each matching book is listed once, however often its ID appears
                                // in invitations.
                                name_ += calBook_.Name + Environment.NewLine;
                                isFound_ = true;
                            }
                        }
                    }
                }

                // Add content
                if (isFound_)
                {
                    CalendarDetailsView_LinearLayout_Books_.Visibility = ViewStates.Visible;
                    View.FindViewById<EditText>(Resource.Id.CalendarDetailsView_TextView_GroupsContent).Text = name_;
                }
                else
                {
                    CalendarDetailsView_LinearLayout_Books_.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                string exceptionText_ = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.CalendarDetailsFragment.SetGroups: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionText_, true);
            }
        }
       
        /// <summary>
        /// Uses the same pattern as SetAttendees: each facility ID is resolved against
        /// CalConfigFacility in list order, unknown IDs are skipped, and the row is shown only if
        /// one resolves.
        /// </summary>
        public void SetFacilities(List<Guid> facilities)
        {
            // Facilities
            try
            {
                var CalendarDetailsView_LinearLayout_Facilities_ = View.FindViewById<LinearLayout>(Resource.Id.CalendarDetailsView_LinearLayout_Facilities);

                // Special day event
                if (CalendarViewModel.SelectedCalendar.AppointmentType == (int)CalendarAppointmentType.SpecialDay)
                {
                    CalendarDetailsView_LinearLayout_Facilities_.Visibility = ViewStates.Gone;
                    return;
                }

                bool isFound_ = false;
                string facilities_ = string.Empty;

                // Check configuration-knots exists
                if (facilities != null && facilities.Count > 0)
                {
                    // Read only when the entry has facilities, so a missing configuration list
                    // affects only entries that use facilities.
                    List<SystemConfig> facilities_Configuration_ = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.CalConfigFacility;
                    if (facilities_Configuration_ != null && facilities_Configuration_.Count > 0)
                    {
                        // Iterate and search configuration entry
                        foreach (var facilitie_ in facilities)
                        {
                            // Find entry
                            var result_ = facilities_Configuration_.Find(i => i.ID == facilitie_);

                            // If not null, get entry
                            if (result_ != null)
                            {
                                facilities_ += result_.Name + Environment.NewLine;
                                isFound_ = true;
                            }
                        }
                    }
                }

                // Add content
                if (isFound_)
                {
                    CalendarDetailsView_LinearLayout_Facilities_.Visibility = ViewStates.Visible;
                    View.FindViewById<EditText>(Resource.Id.CalendarDetailsView_TextView_FacilitiesContent).Text = facilities_;
                }
                else
                {
                    CalendarDetailsView_LinearLayout_Facilities_.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                string exceptionText_ = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.CalendarDetailsFragment.SetFacilities: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionText_, true);
            }
        }
        /// <summary>
        /// Uses the same pattern as SetFacilities, but resolves the IDs against CalConfigEquipment.
        /// SpecialDay entries return early with the row hidden.
        /// </summary>
        public void SetEquipment(List<Guid> equipments)
        {
            // Equipment
            try
            {
                var CalendarDetailsView_LinearLayout_Equipment_ = View.FindViewById<LinearLayout>(Resource.Id.CalendarDetailsView_LinearLayout_Equipment);

                // Special day event
                if (CalendarViewModel.SelectedCalendar.AppointmentType == (int)CalendarAppointmentType.SpecialDay)
                {
                    CalendarDetailsView_LinearLayout_Equipment_.Visibility = ViewStates.Gone;
                    return;
                }

                bool isFound_ = false;
                string equipments_ = string.Empty;

                // Check configuration-knots exists
                if (equipments != null && equipments.Count > 0)
                {
                    List<SystemConfig> equipments_Configuration_ = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.CalConfigEquipment;
                    if (equipments_Configuration_ != null && equipments_Configuration_.Count > 0)
                    {
                        // Iterate and search configuration entry
                        foreach (var equipment_ in equipments)
                        {
                            // Find entry
                            var result_ = equipments_Configuration_.Find(i => i.ID == equipment_);

                            // If not null, get entry
                            if (result_ != null)
                            {
                                equipments_ += result_.Name + Environment.NewLine;
                                isFound_ = true;
                            }
                        }
                    }
                }

                // Add content
                if (isFound_)
                {
                    CalendarDetailsView_LinearLayout_Equipment_.Visibility = ViewStates.Visible;
                    View.FindViewById<EditText>(Resource.Id.CalendarDetailsView_TextView_EquipmentContent).Text = equipments_;
                }
                else
                {
                    CalendarDetailsView_LinearLayout_Equipment_.Visibility = ViewStates.Gone;
                }

            }
            catch (Exception ex)
            {
                string exceptionText_ = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.CalendarDetailsFragment.SetEquipment: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionText_, true);
            }
        }

        /// <summary>
        /// Makes the task bar visible and calls UpdateTaskBarAndSetAction with null for all five
        /// arguments. The explicit cast throws InvalidCastException when the hosting activity is
        /// not a MainActivity, and the catch reports that case.
        /// </summary>
        private void SetInformationArea()
        {
            try
            {
                // Task bar
                Activity activity_ = Activity;
                if (activity_ != null)
                {
                    MainActivity mainActivity_ = (MainActivity)activity_;
                    if (mainActivity_ != null)
                    {
                        mainActivity_.SetVisibilityOnTaskBar(true);
                        mainActivity_.UpdateTaskBarAndSetAction(null, null, null, null, null);
                    }
                }
            }
            catch (Exception ex)
            {
                string exceptionText_ = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.CalendarDetailsFragment.SetInformationArea: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionText_, true);
            }
        }

        /// <summary>
        /// Builds a new PopupMenu anchored to the pressed button on every click and fills it from
        /// the MainMenu_CalendarDetails enum through RS_PopupMenu. The item handler is attached to
        /// the menu that this call returns. Because each click makes a fresh menu, the handler is
        /// attached once per menu.
        /// </summary>
        private void Button_Menu_CalendarEditorView_Click(object sender, EventArgs e)
        {
            try
            {
                // View as button
                Button clickedButton = (Button)sender;

                // Popup menu
                PopupMenu popup = new PopupMenu(this.Activity, clickedButton);

                // Type of calling popup menu
                Type typeEnumOfPopupMenu = typeof(MainMenu_CalendarDetails);

                // Create popupmenu
                PopupMenu popupMenu = RS_PopupMenu.CreatePopupMenu(popup, typeEnumOfPopupMenu, true);

                // Add onClick Event for popupmenu
                popupMenu.MenuItemClick += ActionCalendarDetailsPopupMenu_MenuItemClick;

                // Show popup menu
                popupMenu.Show();
            }
            catch (Exception ex)
            {
                string exceptionText_ = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.CalendarDetailsFragment.Button_Menu_CalendarEditorView_Click: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionText_, true);
            }
        }
        /// <summary>
        /// Reads the clicked item's ItemId as a MainMenu_CalendarDetails value, so the menu item
        /// IDs must equal the enum's numeric values. Only Delete has a case, so any other value
        /// just dismisses the menu.
        /// </summary>
        private void ActionCalendarDetailsPopupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs)
        {
            try
            {
                // Parent popup menu
                PopupMenu popupMenu_ = (PopupMenu)sender;

                // Convert to select mode
                MainMenu_CalendarDetails? selected_mode_ = null;
                // Despite its name, groupId_ holds the item's ItemId, not a group ID.
                int groupId_ = menuItemClickEventArgs.Item.ItemId;

                if (groupId_ >= 0)
                {
                    // Casting an int to an enum does not validate it. An ItemId of 7 becomes the
                    // enum value 7 whether or not such a member is declared, and then no case
                    // matches.
                    selected_mode_ = (MainMenu_CalendarDetails)groupId_;
                }

                // Set selected entry
                if (selected_mode_ == null)
                {
                    // A negative ID returns here, so the Dismiss call at the end of the method is
                    // skipped for it.
                    return;
                }

                // Do entry function
                if (selected_mode_.HasValue)
                {
                    switch (selected_mode_)
                    {
                        // All three delete actions start as null and are assigned only inside
                        // action_. Which dialog buttons get a real action therefore depends on the
                        // checks made when action_ runs, which may be later than this click.
                        case MainMenu_CalendarDetails.Delete:
                            {
                                // Actions for delete series
                                Action deleteAllOnDeviceAndServer_ = null;
                                Action deleteOccurenceAction_ = null;

                                // Action for delete only local
                                Action deleteOnlyOnDeviceAction_ = null;

                                // Validate security question and execute delete action
                                var selectedCalendar_ = CalendarViewModel.SelectedCalendar;
                                // The lambdas below capture selectedCalendar_ and canDelete_. A
                                // later run of action_ uses these values even if the view model's
                                // selection changes in the meantime.
                                var canDelete_ = DataUtil.CanEditOrDelete(CalendarViewModel.SelectedCalendar);

                                // The book is read now but is used only by the AllowDelete check
                                // after action_ has been defined.
                                var selectedBook_ = CalendarViewModel.SelectedAccessBook;

                                // When run, decides which choices to offer and shows the dialog.
                                // Deleting the series on the device and the server needs
                                // canDelete_ plus either an empty RootID or ownership by the
                                // current user. Deleting one occurrence also needs a recurring,
                                // non-SpecialDay entry. Deleting only on the device is always
                                // assigned.
                                Action action_ = () =>
                                    {
                                        // Delete on server permission & owner
                                        if ((selectedCalendar_.RootID == Guid.Empty || selectedCalendar_.OwnerID == UserConfigViewModel.UserConfig.ID) && canDelete_)
                                        {
                                            // Delete all Events (On device AND server)
                                            deleteAllOnDeviceAndServer_ = () =>
                                            {
                                                // Set Calendar to transfer
                                                if (CalendarViewModel.SetCalendarToTransferQueue(selectedCalendar_, MobileData.Enums.Action.Delete))
                                                {
                                                    // Reached only after SetCalendarToTransferQueue has
                                                    // accepted the entry with a Delete action. If
                                                    // queueing fails, the action ends without any toast
                                                    // or navigation.
                                                    bool isDeleted_ = false;

                                                    // Is root event
                                                    if (selectedCalendar_.RootID == Guid.Empty)
                                                    {
                                                        // An entry with an empty RootID is deleted with the
                                                        // extra true argument. An owned entry with a RootID
                                                        // is deleted without it, matching the two halves of
                                                        // the permission test above.
                                                        isDeleted_ = CalendarViewModel.DeleteCalendar(selectedCalendar_, true);
                                                    }


                                                    // Is own event
                                                    else if (selectedCalendar_.OwnerID == UserConfigViewModel.UserConfig.ID)
                                                    {
                                                        isDeleted_ = CalendarViewModel.DeleteCalendar(selectedCalendar_);
                                                    }

                                                    // Deleted notification
                                                    if (isDeleted_)
                                                    {
                                                        Toast.MakeText(Context, GlobalConstants.Info_CalendarIsDeleted, ToastLength.Long).Show();
                                                        // After a successful delete, the screen goes back to
                                                        // the calendar main view instead of staying on the
                                                        // removed entry's details.
                                                        CalendarViewModel.GoToCalendarMainView();
                                                    }
                                                    // Not deleted?! notification
                                                    else
                                                    {
                                                        Toast.MakeText(Context, GlobalConstants.Info_CalendarIsNotDeleted, ToastLength.Long).Show();
                                                    }
                                                }
                                            };
                                        }

                                        // Is recurring && allow to delete on server && owner && not by a special event
                                        if ((selectedCalendar_.RootID == Guid.Empty || selectedCalendar_.OwnerID == UserConfigViewModel.UserConfig.ID)
                                            && canDelete_
                                            && selectedCalendar_.IsRecurring && selectedCalendar_.AppointmentType != (int)CalendarAppointmentType.SpecialDay)
                                        {
                                            // Delete only one calendar-occurrence (On device AND server)
                                            deleteOccurenceAction_ = () =>
                                            {
                                                // Prepair for transfer
                                                var selectedAppointment_ = CalendarViewModel.SelectedAppointment;
                                                // Occurrences are identified by RecurrenceIndex. If
                                                // an exception already exists for this index, it is
                                                // flagged IsDeleted. Otherwise a new one is added
                                                // that copies the occurrence's times, subject,
                                                // location and description and has IsDeleted set.
                                                // The Exceptions list must not be null here.
                                                var foundException_ = selectedCalendar_.Exceptions.Find(i => i.RecurrenceIndex == selectedAppointment_.RecurrenceIndex);

                                                if (foundException_ != null)
                                                {
                                                    foundException_.IsDeleted = true;

                                                    // FindIndex searches with the same predicate as
                                                    // Find, so it locates the entry just changed, and
                                                    // that entry is stored back at its index.
                                                    int index_ = selectedCalendar_.Exceptions.FindIndex(i => i.RecurrenceIndex == selectedAppointment_.RecurrenceIndex);

                                                    if (index_ >= 0)
                                                    {
                                                        selectedCalendar_.Exceptions[index_] = foundException_;
                                                    }
                                                }
                                                else
                                                {
                                                    foundException_ = new MobileData.DataObjects.Calendar.CalendarException();

                                                    foundException_.RecurrenceIndex = selectedAppointment_.RecurrenceIndex;
                                                    foundException_.Start = selectedAppointment_.StartDate;
                                                    foundException_.End = selectedAppointment_.StopDate;
                                                    foundException_.Subject = selectedAppointment_.Subject;
                                                    foundException_.Location = selectedAppointment_.Location;
                                                    foundException_.Description = selectedAppointment_.Description;
                                                    foundException_.IsDeleted = true;

                                                    // Appended at the end of the list, so a later Find
                                                    // for this RecurrenceIndex returns this entry unless
                                                    // an earlier one has the same index.
                                                    selectedCalendar_.Exceptions.Add(foundException_);
                                                }

                                                // Set Calendar to queue for transfer
                                                if (CalendarViewModel.SetCalendarToTransferQueue(selectedCalendar_, MobileData.Enums.Action.Update))
                                                {
                                                    // SYS_SYNC is cleared only after the Update has been
                                                    // queued and before the entry is saved, so the
                                                    // stored copy carries Guid.Empty.
                                                    selectedCalendar_.SYS_SYNC = Guid.Empty;

                                                    bool isUpdated_ = false;

                                                    // Is root appointment
                                                    if (selectedCalendar_.RootID == Guid.Empty)
                                                    {
                                                        // Uses the same root-or-owner split as the series
                                                        // delete: the true argument applies only when RootID
                                                        // is empty.
                                                        isUpdated_ = CalendarViewModel.InsertOrReplaceCalendarEntrie(selectedCalendar_, true);
                                                    }

                                                    // Is own appointment
                                                    else if (selectedCalendar_.OwnerID == UserConfigViewModel.UserConfig.ID)
                                                    {
                                                        isUpdated_ = CalendarViewModel.InsertOrReplaceCalendarEntrie(selectedCalendar_);
                                                    }

                                                    // UI Update and Notification
                                                    if (isUpdated_)
                                                    {
                                                        // Start Calendar Services
                                                        if (BaseSystemData.System5MobileBackroundServices != null)
                                                        {
                                                            // After a successful save, the appointments are
                                                            // recreated from the changed entry. This step is
                                                            // skipped when the background services are null, but
                                                            // the toast and the navigation still run.
                                                            BaseSystemData.System5MobileBackroundServices.AppointDataLayer.CreateAppointmentsFromCalendar(selectedCalendar_);
                                                        }

                                                        // Show calendar event
                                                        Toast.MakeText(Context, GlobalConstants.Info_CalendarIsUpdated, ToastLength.Long).Show();
                                                        // If the save fails, nothing is shown and the user
                                                        // stays on this screen.
                                                        CalendarViewModel.GoToCalendarMainView();
                                                    }
                                                }
                                            };
                                        }


                                        // Delete only one calendar event (On device)
                                        deleteOnlyOnDeviceAction_ = () =>
                                            {
                                                // Is deleted
                                                if (CalendarViewModel.DeleteCalendar(selectedCalendar_))
                                                {
                                                    // Deletion on the device alone goes straight to
                                                    // DeleteCalendar, with no transfer queue and no
                                                    // second argument, whatever the ownership or
                                                    // canDelete_ value.
                                                    Toast.MakeText(Context, GlobalConstants.Info_CalendarIsDeletedOnLocalDB, ToastLength.Long).Show();
                                                    CalendarViewModel.GoToCalendarMainView();
                                                }
                                                // Not deleted?! notification
                                                else
                                                {
                                                    Toast.MakeText(Context, GlobalConstants.Info_CalendarIsNotDeletedOnLocalDB, ToastLength.Long).Show();
                                                }
                                            };

                                        // The same title is used for both the two-button dialog
                                        // and the three-button dialog.
                                        string dialogMenuTitle_ = "Delete";

                                        // Show menu entries
                                        if (deleteAllOnDeviceAndServer_ == null || deleteOccurenceAction_ == null)
                                        {
                                            // Used whenever either server action is missing. The
                                            // first button receives deleteAllOnDeviceAndServer_,
                                            // which holds the series delete for a permitted
                                            // non-recurring entry and is null when canDelete_ is
                                            // false or the user is neither root nor owner.
                                            RS_Menu.CreateMenuDialogAndDoAction(this.Activity, Notification_State.Warning, dialogMenuTitle_,
                                                GlobalConstants.ButtonText_Delete, deleteAllOnDeviceAndServer_,
                                                GlobalConstants.ButtonText_DeleteOnlyOnDevice, deleteOnlyOnDeviceAction_);
                                        }
                                        else
                                        {
                                            // Three buttons appear only when both server actions
                                            // were assigned, that is, for a permitted, recurring,
                                            // non-SpecialDay entry.
                                            RS_Menu.CreateMenuDialogAndDoAction(this.Activity, Notification_State.Warning, dialogMenuTitle_,
                                                GlobalConstants.ButtonText_DeleteSeries, deleteAllOnDeviceAndServer_,
                                                GlobalConstants.ButtonText_DeleteOccurence, deleteOccurenceAction_,
                                                GlobalConstants.ButtonText_DeleteOnlyOnDevice, deleteOnlyOnDeviceAction_);
                                        }
                                    };

                                // Exclamation
                                bool allowDelete_ = selectedBook_.AllowDelete();

                                // The book permission is checked first. Without AllowDelete, only
                                // a warning appears and action_ is never used. With the permission
                                // but canDelete_ false, the warning is handed action_. If that
                                // runs, both server actions stay null, because their tests require
                                // canDelete_.
                                if (!allowDelete_ || !canDelete_)
                                {
                                    // Show notification
                                    if (!allowDelete_)
                                    {
                                        RS_Notification.CreateAlertNotification(this.Activity, Notification_State.Warning, GlobalConstants.securityQuestion_NotPermission_Delete);
                                    }

                                    else if (!canDelete_)
                                    {
                                        RS_Notification.CreateAlertNotification(this.Activity, Notification_State.Warning, GlobalConstants.securityQuestion_WaitForConfirmWithServer_Delete, action_);
                                    }
                                    // Break leaves only the switch, so the Dismiss call below
                                    // still runs.
                                    break;
                                }

                                if (action_ != null)
                                {
                                    // With both checks passed, the choice dialog opens at once,
                                    // without a preceding warning.
                                    action_();
                                }

                                break;
                            }
                    }
                }

                // Reached for every non-negative ID, whether or not a case matched.
                popupMenu_.Dismiss();
            }
            catch (Exception ex)
            {
                string exceptionText_ = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.CalendarDetailsFragment.ActionCalendarDetailsPopupMenu_MenuItemClick: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionText_, true);
            }
        }

        /// <summary>
        /// Uses the same two-step check as delete: AllowEdit on the selected access book first,
        /// then DataUtil.CanEditOrDelete. If either fails, one warning is shown and the method
        /// stops. Otherwise the occurrence and the entry type decide which editor mode is offered.
        /// Nothing happens when no calendar is selected.
        /// </summary>
        private void Button_Edit_CalendarDetailsView_Click(object sender, EventArgs e)
        {
            try
            {
                if (CalendarViewModel.SelectedCalendar != null)
                {
                    // Security question
                    var canEdit_ = DataUtil.CanEditOrDelete(CalendarViewModel.SelectedCalendar);
                    // The access book is read only when a calendar is selected. Both of its
                    // AllowEdit calls below must return the same answer for the warning text to
                    // match the failed check.
                    var sBook_ = CalendarViewModel.SelectedAccessBook;

                    // Check security question
                    if (!sBook_.AllowEdit() || !canEdit_)
                    {
                        string notification_ = string.Empty;

                        if (!sBook_.AllowEdit())
                        {
                            notification_ = GlobalConstants.securityQuestion_NotPermission_Edit;
                        }
                        else if (!canEdit_)
                        {
                            // This text is chosen only when the book allows editing, so a missing
                            // book permission always wins over a pending server confirmation.
                            notification_ = GlobalConstants.securityQuestion_WaitForConfirmWithServer_Edit;
                        }

                        // Show notification
                        RS_Notification.CreateAlertNotification(this.Activity, Notification_State.Warning, notification_);

                        // Returning here means none of the edit actions below is created or run.
                        return;
                    }

                    // Edit appointment
                    Action actionAppointment = () =>
                        {
                            // Each edit action first prepares the view model. It sets
                            // CalendarEditMode and navigates to a new CalendarEditorFragment only
                            // if the preparation returns true.
                            try
                            {
                                // Is prepaired
                                if (CalendarViewModel.PrepairAppointmentForEditing())
                                {
                                    // The mode is set before navigation so that it is already in
                                    // place when the editor fragment is created.
                                    CalendarViewModel.CalendarEditMode = Data.Base.ClientEnums.SelectedMode_CalendarEditor.Edit_Appointment;
                                    NavFragment.NavigateToFragment(this.Activity, new CalendarEditorFragment());
                                }
                            }
                            catch (Exception ex)
                            {
                                string exceptionText_ = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.CalendarDetailsFragment.Button_Send_DraftDetailsView_Click (Action Edit Appointment): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionText_, true);
                            }
                        };

                    // Edit occurrence
                    Action actionOccurence = () =>
                        {
                            try
                            {
                                // Is prepaired
                                if (CalendarViewModel.PrepairOccurrenceForEditing())
                                {
                                    // For an occurrence, PrepairOccurrenceForEditing is used, and
                                    // the mode is Edit_Occurance.
                                    CalendarViewModel.CalendarEditMode = Data.Base.ClientEnums.SelectedMode_CalendarEditor.Edit_Occurance;
                                    NavFragment.NavigateToFragment(this.Activity, new CalendarEditorFragment());
                                }
                            }
                            catch (Exception ex)
                            {
                                string exceptionText_ = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.CalendarDetailsFragment.Button_Send_DraftDetailsView_Click (Action Edit Occurrence): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionText_, true);
                            }
                        };

                    // Edit series
                    Action actionSeries = () =>
                    {
                        try
                        {
                            if (CalendarViewModel.PrepairSerieForEditing())
                            {
                                // For a series, PrepairSerieForEditing is used, and the mode is
                                // Edit_Series.
                                CalendarViewModel.CalendarEditMode = Data.Base.ClientEnums.SelectedMode_CalendarEditor.Edit_Series;
                                NavFragment.NavigateToFragment(this.Activity, new CalendarEditorFragment());
                            }
                        }
                        catch (Exception ex)
                        {
                            string exceptionText_ = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.CalendarDetailsFragment.Button_Send_DraftDetailsView_Click (Action Edit Series): " + ex.Message + Environment.NewLine + ex.StackTrace;
                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionText_, true);
                        }
                    };

                    // Validate the calendar occurrence instance
                    if ((CalendarViewModel.SelectedAppointment).IsRecurring && CalendarViewModel.SelectedCalendar.AppointmentType != (int)CalendarAppointmentType.SpecialDay)
                    {
                        // Series or occurrence?!
                        RS_Menu.CreateMenuDialogAndDoAction(this.Activity, Notification_State.Information, GlobalConstants.DialogText_SelectDefault,
                            GlobalConstants.ButtonText_Series, actionSeries, GlobalConstants.ButtonText_Occurrence, actionOccurence);
                    }
                    else
                    {
                        // Start edit
                        if (actionAppointment != null)
                        {
                            // Reached when the selected appointment is not recurring or the
                            // calendar is a SpecialDay entry. The recurrence test reads the
                            // appointment while the type test reads the calendar, so a recurring
                            // special day goes straight to appointment editing without the
                            // series-or-occurrence dialog.
                            actionAppointment();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string exceptionText_ = "Error in SELDANOR.MobileApps.UI.Fragments.Draft.CalendarDetailsFragment.Button_Send_DraftDetailsView_Click: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionText_, true);
            }
        }
    }
}
