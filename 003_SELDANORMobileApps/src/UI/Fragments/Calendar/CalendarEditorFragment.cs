/*
 * Shows an editor for one calendar entry, driven by the entry objects held on CalendarViewModel.
 * OnCreateView inflates the layout and attaches the click and toggle handlers. Each OnResume calls
 * LoadCalendarData, which fills the sections from SelectedTempCalendar, or from
 * SelectedTempCalendarException when a single occurrence is edited, and shows, enables or greys
 * each one according to the user's rights and the edit mode. OnPause copies the edited text back
 * into those same objects, so they carry user input between views. Failures are reported through
 * BaseSystemData.ExceptionLayer and are not rethrown.
 */
using System;
using Environment = System.Environment;

using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.App;

using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.ViewModel.Calendar;
using SELDANOR.MobileApps.UI.Controls;
using SELDANOR.MobileData.DataObjects.Calendar;
using SELDANOR.MobileApps.Utils;

namespace SELDANOR.MobileApps.UI.Fragments.Calendar
{
    public partial class CalendarEditorFragment : Fragment
    {
        //========================================================================================
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base result is discarded; the fragment's own inflated layout below is the view
            // it returns.
            base.OnCreateView(inflater, container, savedInstanceState);
            // Inflate the layout for this fragment, creates any UI components
            View fragmentView_ = inflater.Inflate(Resource.Layout.RSUI_CalendarEditor, null);

            // Handler wiring is wrapped so that a missing view or a failed lookup is reported
            // while the inflated layout is still returned.
            try
            {
                //Show actionbar
                this.Activity.ActionBar.Show();
                // Passes the action bar's currently selected tab together with this fragment, so
                // it runs after the bar has been shown above.
                RS_ActionBar.ReplaceActionTab(this.Activity.ActionBar.SelectedTab, this);

                //Buttons bar.
                fragmentView_.FindViewById<Button>(Resource.Id.button_Save_CalendarEditorView_).Click += Button_Save_Click;
                // The Save and Cancel buttons get separate handlers, while the four switches in
                // this method all share SwitchToggle_CheckedChange, which has to tell them apart
                // by sender.
                fragmentView_.FindViewById<Button>(Resource.Id.button_Cancel_CalendarEditorView_).Click += Button_Cancel_Click;

                //AllDay Switch
                fragmentView_.FindViewById<Switch>(Resource.Id.switch_AllDay_CalendarEditorView_).CheckedChange += SwitchToggle_CheckedChange;
                // This dropdown and the status dropdown further down share
                // DropDown_WithMenu_Click. The start date dropdown is wired separately in
                // SetStartDate, because there it depends on the user's rights.
                fragmentView_.FindViewById<ImageView>(Resource.Id.imageView_DropDownWithMenu_CalendarEditorView_).Click += DropDown_WithMenu_Click;

                //Private Switch
                fragmentView_.FindViewById<Switch>(Resource.Id.switch_PrivateState).CheckedChange += SwitchToggle_CheckedChange;

                //Recurring Switch
                fragmentView_.FindViewById<Switch>(Resource.Id.switch_RecurringPattern).CheckedChange += SwitchToggle_CheckedChange;
                // The Daily, Weekly, Monthly and Yearly buttons share one handler, so the sender
                // is the only thing that tells which pattern was picked.
                fragmentView_.FindViewById<Button>(Resource.Id.Calendar_Editor_DailyButton).Click += Button_RecurringPattern_Click;
                fragmentView_.FindViewById<Button>(Resource.Id.Calendar_Editor_WeeklyButton).Click += Button_RecurringPattern_Click;
                fragmentView_.FindViewById<Button>(Resource.Id.Calendar_Editor_MonthlyButton).Click += Button_RecurringPattern_Click;
                fragmentView_.FindViewById<Button>(Resource.Id.Calendar_Editor_YearlyButton).Click += Button_RecurringPattern_Click;
                // The three end options (no end, number of occurrences, end date) share
                // Button_RecurringEnd_Click in the same way.
                fragmentView_.FindViewById<Button>(Resource.Id.Calendar_Editor_RecurringNoEndButton).Click += Button_RecurringEnd_Click;
                fragmentView_.FindViewById<Button>(Resource.Id.Calendar_Editor_RecurringOccurrencesButton).Click += Button_RecurringEnd_Click;
                fragmentView_.FindViewById<Button>(Resource.Id.Calendar_Editor_RecurringEndDateButton).Click += Button_RecurringEnd_Click;

                //Information Section
                fragmentView_.FindViewById<Switch>(Resource.Id.switch_InformationStatus_CalendarEditorView_).CheckedChange += SwitchToggle_CheckedChange;
                fragmentView_.FindViewById<ImageView>(Resource.Id.imageView_DropDownWithMenu_Status_CalendarEditorView_).Click += DropDown_WithMenu_Click;

                //Image buttons.
                fragmentView_.FindViewById<ImageView>(Resource.Id.ImageView_AddAttendees_CalendarEditorView_).Click += Button_AddAttendees_Click;
                // Each add button for groups, facilities and equipment gets its own handler,
                // unlike the shared switch and pattern handlers.
                fragmentView_.FindViewById<ImageView>(Resource.Id.ImageView_AddGroups_CalendarEditorView_).Click += Button_AddGroups_Click;
                fragmentView_.FindViewById<ImageView>(Resource.Id.ImageView_AddFacilities_CalendarEditorView_).Click += Button_AddFacilities_Click;
                fragmentView_.FindViewById<ImageView>(Resource.Id.ImageView_AddEquipment_CalendarEditorView_).Click += Button_AddEquipment_Click;

                // Resets the scroll area to its top so a fresh view always opens at the first
                // section.
                fragmentView_.FindViewById<ScrollView>(Resource.Id.scrollview_ScrollableArea_CalendarEditorView_).ScrollTo(0, 0);
            }
            catch (Exception ex)
            {
                // Every handler in this file builds its message the same way: the full method
                // path, the exception message, a new line and the stack trace.
                String exceptionMsg_ = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.OnCreateView: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }

            // Returned even when wiring failed, so the fragment still appears with whatever
            // handlers were attached.
            return fragmentView_;
        }

        //========================================================================================
        public override void OnStart()
        {
            // Adds nothing to the base behaviour; all data loading happens in OnResume.
            base.OnStart();
        }

        //========================================================================================
        public override void OnResume()
        {
            base.OnResume();
            // The foreground update, the view model registration and the data load share one try
            // block. A failure in an early step therefore skips the later ones, including
            // LoadCalendarData.
            try
            {
                // -- SetForegroundState
                if (BaseSystemData.ConnectToAndroidService())
                {
                    // The service reference can still be null after a successful connect call, so
                    // it is checked before the foreground area is set.
                    if (BaseSystemData.System5MobileBackroundServices != null)
                    {
                        BaseSystemData.System5MobileBackroundServices.Foreground_UI_Area = ClientEnums.UI_Area.Default;
                    }
                }
                // Registers this fragment in the view model's list of visited fragments before it
                // becomes MainFragment.
                CalendarViewModel.ValidateAndAddToListOfVisitedFragments(this);
                CalendarViewModel.MainFragment = this;
                // Runs on every resume, so the controls are rebuilt from the view model values,
                // including any text OnPause stored before the fragment was paused.
                LoadCalendarData();
            }
            catch (Exception ex)
            {
                String exceptionMsg_ = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.OnResume: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }
        }

        //========================================================================================
        public override void OnPause()
        {
            // The write-back runs before base.OnPause while View is still reachable; base.OnPause
            // sits after the catch so it runs even if reading the fields fails.
            try
            {
                // Users with full edit rights save subject, location and description. Users who
                // may only set a state save just the decline comment below, and view-only users
                // save nothing.
                if (CalendarViewModel.UserRightsOnSelectedCalendar == ClientEnums.CanEdit_CalendarEditor.CanEdit)
                {
                    //Update the current appointment if we have set anything different.
                    String subject_ = View.FindViewById<EditText>(Resource.Id.editText_SubjectText_CalendarEditorView_).Text;
                    // The three EditText values are read once here and used by both the series
                    // branch and the occurrence branch.
                    String location_ = View.FindViewById<EditText>(Resource.Id.editText_LocationText_CalendarEditorView_).Text;
                    // The edit_Remarks field holds what is stored as Description.
                    String description_ = View.FindViewById<EditText>(Resource.Id.edit_Remarks).Text;

                    // New entries, whole-series edits and single-appointment edits write into
                    // SelectedTempCalendar, while a single occurrence writes into
                    // SelectedTempCalendarException.
                    if (CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.New_Calendar || CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Series || CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Appointment)
                    {
                        // When no temp calendar exists, nothing is written back and the typed text
                        // is lost.
                        if (CalendarViewModel.SelectedTempCalendar != null)
                        {
                            // Equals on the field text returns false for a null stored value. For
                            // example, stored null and an empty field give "" versus null, so the
                            // empty string is assigned.
                            if (subject_.Equals(CalendarViewModel.SelectedTempCalendar.Subject) == false)
                            {
                                CalendarViewModel.SelectedTempCalendar.Subject = subject_;
                            }
                            if (location_.Equals(CalendarViewModel.SelectedTempCalendar.Location) == false)
                            {
                                CalendarViewModel.SelectedTempCalendar.Location = location_;
                            }
                            if (description_.Equals(CalendarViewModel.SelectedTempCalendar.Description) == false)
                            {
                                CalendarViewModel.SelectedTempCalendar.Description = description_;
                            }
                        }
                    }
                    else if (CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Occurance)
                    {
                        // In occurrence mode with no exception object, nothing is written back,
                        // even though SetSubject and SetLocation filled the fields from the series
                        // in that case.
                        if (CalendarViewModel.SelectedTempCalendarException != null)
                        {
                            if (subject_.Equals(CalendarViewModel.SelectedTempCalendarException.Subject) == false)
                            {
                                CalendarViewModel.SelectedTempCalendarException.Subject = subject_;
                            }
                            if (location_.Equals(CalendarViewModel.SelectedTempCalendarException.Location) == false)
                            {
                                CalendarViewModel.SelectedTempCalendarException.Location = location_;
                            }
                            if (description_.Equals(CalendarViewModel.SelectedTempCalendarException.Description) == false)
                            {
                                CalendarViewModel.SelectedTempCalendarException.Description = description_;
                            }
                        }
                    }
                }
                else if (CalendarViewModel.UserRightsOnSelectedCalendar == ClientEnums.CanEdit_CalendarEditor.CanSet_State)
                {
                    // The decline comment is only stored when the temp calendar exists and its
                    // InvStat equals 3.
                    if (CalendarViewModel.SelectedTempCalendar != null && CalendarViewModel.SelectedTempCalendar.InvStat == 3)
                    {
                        var linearLayout_Decline_CalendarEditorView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Decline_CalendarEditorView_);
                        if (linearLayout_Decline_CalendarEditorView_ != null)
                        {
                            // The comment is read only while the decline section is visible, so
                            // hidden leftover text is never stored as InvCom.
                            if (linearLayout_Decline_CalendarEditorView_.Visibility == ViewStates.Visible)
                            {
                                String invCom_ = View.FindViewById<EditText>(Resource.Id.editText_DeclineText_CalendarEditorView_).Text;
                                // Overwrites InvCom with the field text every time, even when
                                // nothing changed.
                                CalendarViewModel.SelectedTempCalendar.InvCom = invCom_;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                String exceptionMsg_ = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.OnPause: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }
            // Called last so the view model already holds the field values when the base pause
            // runs.
            base.OnPause();
        }

        //========================================================================================
        public override void OnStop()
        {
            base.OnStop();
        }

        //========================================================================================
        public void OnCancel()
        {
            // Nothing changes until the user confirms; the dialog shows the cancel security
            // question as a warning.
            try
            {
                // Runs only on OK: it clears edit mode first and then moves on, so the next
                // fragment sees IsInEditMode as false.
                Action okAction_ = delegate
                {
                    CalendarViewModel.IsInEditMode = false;
                    CalendarViewModel.NavigateToNextFragment();
                };

                // No action is passed for the cancel choice, so declining leaves the editor and
                // its values as they are.
                RS_YesNoCancel.CreateOKCancelDialogAndDoAction(Activity, ClientEnums.Notification_State.Warning, GlobalConstants.SecurityQuestion_CancelCalendarEditor, okAction_, null);
            }
            catch (Exception ex)
            {
                String exceptionMsg_ = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.OnCancel: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }
        }

        //========================================================================================
        private void LoadCalendarData()
        {
            try
            {
                // Creating an empty Calendar when none is selected lets the Set methods below read
                // properties such as AppointmentType and AllDay without a null reference.
                if(CalendarViewModel.SelectedTempCalendar == null)
                {
                    CalendarViewModel.SelectedTempCalendar = new SELDANOR.MobileData.DataObjects.Calendar.Calendar();
                }

                // Must run before the Set methods, because almost all of them branch on
                // UserRightsOnSelectedCalendar.
                CalendarViewModel.SetProperty_CanUserEditOrSetStateOnSelectedCalendar();

                // Guards the section setup in case the rights step above leaves the temp calendar
                // null.
                if (CalendarViewModel.SelectedTempCalendar != null)
                {
                    // The order matters. The Save button's visibility is settled first, and
                    // SetStartDate can call SetStopDate itself before SetStopDate runs again in
                    // its own place.
                    SetVisibilityOnControls();
                    SetAppointmentKind();
                    SetSubject();
                    SetLocation();
                    SetAllDay();
                    SetStartDate();
                    SetStopDate();
                    SetRecurring();
                    SetAppointmentType();
                    SetShowAs();
                    SetPrivateState();
                    SetDescription();
                    SetInvState();
                    SetAttendees();
                    SetGroups();
                    SetFacilities();
                    SetEquipment();
                }
                // Runs outside the null guard, so the information area is set up even when no temp
                // calendar is present.
                SetInformationArea();
            }
            catch (Exception ex)
            {
                String exceptionMsg_ = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.LoadCalendarData: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }
        }

        //========================================================================================
        private void SetVisibilityOnControls()
        {
            try
            {
                // The lookup sits inside the try, so a missing Save button is reported and not
                // thrown.
                Button button_Save_CalendarEditorView_ = View.FindViewById<Button>(Resource.Id.button_Save_CalendarEditorView_);
                if (CalendarViewModel.UserRightsOnSelectedCalendar == ClientEnums.CanEdit_CalendarEditor.CanOnlyView)
                {
                    // Invisible keeps the button's space in the layout. Nothing here makes it
                    // visible again, so it stays hidden on this view once hidden.
                    button_Save_CalendarEditorView_.Visibility = ViewStates.Invisible;
                }
            }
            catch (Exception ex)
            {
                String exceptionMsg_ = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.SetVisibilityOnControls: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }
        }

        //========================================================================================
        private void SetAppointmentKind()
        {
            try
            {
                // The new-entry label row is only shown to editors creating a new entry; every
                // other case hides it.
                if (CalendarViewModel.UserRightsOnSelectedCalendar == ClientEnums.CanEdit_CalendarEditor.CanEdit && CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.New_Calendar)
                {
                    View.FindViewById<RelativeLayout>(Resource.Id.relativeLayout_NewEvent_CalendarEditorView_).Visibility = ViewStates.Visible;
                    ClientEnums.New_CalendarEditor? appointmentKind_ = null;
                    // AppointmentType 6 gives the birthday label, and any other value gives the
                    // plain appointment label. The same value 6 also hides location and all-day
                    // further down.
                    if (CalendarViewModel.SelectedTempCalendar.AppointmentType == 6)
                    {
                        appointmentKind_ = ClientEnums.New_CalendarEditor.New_Birthday;
                    }
                    else
                    {
                        appointmentKind_ = ClientEnums.New_CalendarEditor.New_Appointment;
                    }
                    if (appointmentKind_.HasValue)
                    {
                        // The label text is taken from the description of the chosen enum value
                        // through DataUtil.GetDescriptionFromEnum.
                        String descr_ = DataUtil.GetDescriptionFromEnum(appointmentKind_.Value);
                        View.FindViewById<TextView>(Resource.Id.textView_NewEvent_CalendarEditorView_).Text = descr_;
                    }
                }
                else
                {
                    // Gone removes the row from the layout entirely, so the sections below move
                    // up.
                    View.FindViewById<RelativeLayout>(Resource.Id.relativeLayout_NewEvent_CalendarEditorView_).Visibility = ViewStates.Gone;
                }
            }
            catch(Exception ex)
            {
                String exceptionMsg_ = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.SetAppointmentKind: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }
        }

        //========================================================================================
        public void SetSubject()
        {
            // Declared outside the try so the flash delegate below can capture the same EditText.
            EditText editText_SubjectText_CalendarEditorView_;
            try
            {
                LinearLayout linearLayout_Subject_CalendarEditorView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Subject_CalendarEditorView_);
                editText_SubjectText_CalendarEditorView_ = View.FindViewById<EditText>(Resource.Id.editText_SubjectText_CalendarEditorView_);
                // Starts empty, so an edit mode that matches no branch below shows an empty
                // subject.
                String subject_ = String.Empty;

                if (CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.New_Calendar || CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Series || CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Appointment)
                {
                    subject_ = CalendarViewModel.SelectedTempCalendar.Subject;
                }
                else if(CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Occurance)
                {
                    // An occurrence with no exception object yet shows the series subject as its
                    // starting value.
                    if(CalendarViewModel.SelectedTempCalendarException == null)
                    {
                        subject_ = CalendarViewModel.SelectedTempCalendar.Subject;
                    }
                    else
                    {
                        subject_ = CalendarViewModel.SelectedTempCalendarException.Subject;
                    }
                }

                // Null and empty subjects both end as an empty field.
                if (String.IsNullOrEmpty(subject_) == false)
                {
                    editText_SubjectText_CalendarEditorView_.Text = subject_;
                }
                else
                {
                    editText_SubjectText_CalendarEditorView_.Text = String.Empty;
                }

                if (CalendarViewModel.UserRightsOnSelectedCalendar == ClientEnums.CanEdit_CalendarEditor.CanEdit)
                {
                    editText_SubjectText_CalendarEditorView_.Enabled = true;
                    // An editor with no subject gets a red/white flash on the field, posted to the
                    // UI thread through the activity, as a prompt to enter one.
                    if (String.IsNullOrEmpty(subject_))
                    {
                        Action actionInRunUiThread_ = delegate
                        {
                            try
                            {
                                VisualUtil.SetEditViewBackroundFlashAnimation(Activity, editText_SubjectText_CalendarEditorView_, Color.Red, Color.White);
                            }
                            catch (Exception ex)
                            {
                                // Errors inside the posted delegate are caught there, because they
                                // happen outside this method's try block.
                                String exceptionMsg_ = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.SetSubject (RunActionOnUiThread): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
                            }
                        };

                        DataUtil.RunActionOnUiThread(Activity, actionInRunUiThread_);
                    }
                }
                else if (String.IsNullOrEmpty(subject_) == false)
                {
                    // A read-only user with a subject sees the row, but the field is disabled and
                    // greyed.
                    linearLayout_Subject_CalendarEditorView_.Visibility = ViewStates.Visible;
                    editText_SubjectText_CalendarEditorView_.Enabled = false;
                    editText_SubjectText_CalendarEditorView_.SetTextColor(DataUtil.GetAndroidColorByHexId(Activity, Resource.Color.RSUI_Grey));
                }
                else
                {
                    // A read-only user with no subject gets the row hidden, since there is nothing
                    // to show.
                    linearLayout_Subject_CalendarEditorView_.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                String exceptionMsg_ = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.SetSubject: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }
        }

        //========================================================================================
        public void SetLocation()
        {
            try
            {
                LinearLayout linearLayout_Location_CalendarEditorView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Location_CalendarEditorView_);
                // For type 6 the location row is hidden and the method returns at once, leaving
                // the location text and enabled state unchanged.
                if (CalendarViewModel.SelectedTempCalendar.AppointmentType == 6)
                {
                    linearLayout_Location_CalendarEditorView_.Visibility = ViewStates.Gone;
                    return;
                }
                else
                {
                    linearLayout_Location_CalendarEditorView_.Visibility = ViewStates.Visible;
                }


                EditText editText_LocationText_CalendarEditorView_ = View.FindViewById<EditText>(Resource.Id.editText_LocationText_CalendarEditorView_);
                String location_ = String.Empty;
                // Chooses the source the same way as SetSubject: the series or appointment for
                // three modes, and for an occurrence the exception, falling back to the series
                // when there is none.
                if (CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.New_Calendar || CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Series || CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Appointment)
                {
                    location_ = CalendarViewModel.SelectedTempCalendar.Location;
                }
                else if (CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Occurance)
                {
                    if (CalendarViewModel.SelectedTempCalendarException == null)
                    {
                        location_ = CalendarViewModel.SelectedTempCalendar.Location;
                    }
                    else
                    {
                        location_ = CalendarViewModel.SelectedTempCalendarException.Location;
                    }
                }
                // Null and empty locations both clear the field.
                if (String.IsNullOrEmpty(location_) == false)
                {
                    editText_LocationText_CalendarEditorView_.Text = location_;
                }
                else
                {
                    editText_LocationText_CalendarEditorView_.Text = String.Empty;
                }

                // Editors keep the row visible from the step above whether or not a location
                // exists; only enablement changes.
                if (CalendarViewModel.UserRightsOnSelectedCalendar == ClientEnums.CanEdit_CalendarEditor.CanEdit)
                {
                    editText_LocationText_CalendarEditorView_.Enabled = true;
                }
                else if (String.IsNullOrEmpty(location_) == false)
                {
                    linearLayout_Location_CalendarEditorView_.Visibility = ViewStates.Visible;
                    editText_LocationText_CalendarEditorView_.Enabled = false;
                    // Read-only locations are shown disabled in grey, in the same way as the
                    // subject.
                    editText_LocationText_CalendarEditorView_.SetTextColor(DataUtil.GetAndroidColorByHexId(Activity, Resource.Color.RSUI_Grey));
                }
                else
                {
                    // A read-only user with no location gets the row hidden.
                    linearLayout_Location_CalendarEditorView_.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                String exceptionMsg_ = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.SetLocation: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }
        }

        //========================================================================================
        public void SetAllDay()
        {
            try
            {
                LinearLayout linearLayout_AllDay_CalendarEditorView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_AllDay_CalendarEditorView_);
                // Type 6 entries hide the all-day row and return early, so the switch keeps its
                // previous state.
                if (CalendarViewModel.SelectedTempCalendar.AppointmentType == 6)
                {
                    linearLayout_AllDay_CalendarEditorView_.Visibility = ViewStates.Gone;
                    return;
                }
                else
                {
                    linearLayout_AllDay_CalendarEditorView_.Visibility = ViewStates.Visible;
                }
                // Editability comes from IsComponentEditable here, not from
                // UserRightsOnSelectedCalendar as in the text sections.
                bool isEditable_ = CalendarViewModel.IsComponentEditable;
                View.FindViewById<Switch>(Resource.Id.switch_AllDay_CalendarEditorView_).Enabled = isEditable_;

                // Sets the switch to the entry's AllDay value along with its on/off label text,
                // using the same editable flag that was applied to the switch above.
                RS_Switch.ChangeStateOnSwitch(this, Resource.Id.switch_AllDay_CalendarEditorView_, Resource.Id.textView_AllDayText_CalendarEditorView_, CalendarViewModel.SelectedTempCalendar.AllDay, GlobalConstants.SwitchText_SwitchStatusOn, GlobalConstants.SwitchText_SwitchStatusOff, isEditable_);
            }
            catch (Exception ex)
            {
                String exceptionMsg_ = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.SetAllDay: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }
        }

        //========================================================================================
        public void SetStartDate()
        {
            try
            {
                TextView textView_StartDate_CalendarEditorView_ = View.FindViewById<TextView>(Resource.Id.textView_StartDate_CalendarEditorView_);
                ImageView imageView_DropDown_StartDate_CalendarEditorView_ = View.FindViewById<ImageView>(Resource.Id.imageView_DropDown_StartDate_CalendarEditorView_);

                // Both values stay null when the edit mode matches no branch, and then the date
                // text is left as it was.
                DateTime? startDate_ = null;
                DateTime? endDate_ = null;

                if (CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.New_Calendar || CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Series || CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Appointment)
                {
                    startDate_ = CalendarViewModel.SelectedTempCalendar.StartDate;
                    endDate_ = CalendarViewModel.SelectedTempCalendar.StopDate;
                }
                else if (CalendarViewModel.CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Occurance)
                {
                    if (CalendarViewModel.SelectedTempCalendarException == null)
                    {
                        startDate_ = CalendarViewModel.SelectedTempCalendar.StartDate;
                        endDate_ = CalendarViewModel.SelectedTempCalendar.StopDate;
                    }
                    else
                    {
                        // An occurrence exception stores its range in Start and End, while the
                        // series stores it in StartDate and StopDate.
                        startDate_ = CalendarViewModel.SelectedTempCalendarException.Start;
                        endDate_ = CalendarViewModel.SelectedTempCalendarException.End;
                    }
                }

                // Without a start value the start date text is not changed at all.
                if (startDate_.HasValue)
                {
                    // Entries of type 6 skip the end date check.
                    if (CalendarViewModel.SelectedTempCalendar.AppointmentType != 6)
                    {
                        // Hands over to SetStopDate when the end is not after the start. For
                        // example, start 10:00 and end 10:00 gives 10:00 <= 10:00, so SetStopDate
                        // runs; a null end skips it.
                        if (endDate_ != null && endDate_.Value <= startDate_.Value)
                        {
                            SetStopDate();
                        }
                    }

                    // All-day and type 6 entries show only the short date; others show the short
                    // date, a space, and the short time in the current culture.
                    if (CalendarViewModel.SelectedTempCalendar.AllDay || CalendarViewModel.SelectedTempCalendar.AppointmentType == 6)
                    {
                        textView_StartDate_CalendarEditorView_.Text = startDate_.Value.ToShortDateString();
                    }
                    else
                    {
                        String startDay_ = startDate_.Value.ToShortDateString();
                        String startTime_ = startDate_.Value.ToShortTimeString();
                        textView_StartDate_CalendarEditorView_.Text = startDay_ + " " + startTime_;
                    }
                }

                if (CalendarViewModel.UserRightsOnSelectedCalendar == ClientEnums.CanEdit_CalendarEditor.CanEdit)
                {
                    // Removing before adding keeps the handler attached exactly once, because this
                    // runs on every OnResume. Removing a handler that is not attached has no
                    // effect.
                    imageView_DropDown_StartDate_CalendarEditorView_.Click -= DropDown_WithoutMenu_Click;
                    imageView_DropDown_StartDate_CalendarEditorView_.Click += DropDown_WithoutMenu_Click;
                    imageView_DropDown_StartDate_CalendarEditorView_.SetImageResource(Resource.Drawable.RSUI_Dropdown);
                }
                else
                {
                    // Read-only users lose the picker handler and see a greyed icon and grey text,
                    // so the start date cannot be opened for editing.
                    imageView_DropDown_StartDate_CalendarEditorView_.Click -= DropDown_WithoutMenu_Click;
                    imageView_DropDown_StartDate_CalendarEditorView_.SetImageResource(Resource.Drawable.RSUI_Dropdown_Greyed);
                    textView_StartDate_CalendarEditorView_.SetTextColor(DataUtil.GetAndroidColorByHexId(Activity, Resource.Color.RSUI_Grey));
                }
            }
            catch (Exception ex)
            {
                String exceptionMsg_ = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.SetStartDate: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMsg_, true);
            }
        }
    }
}
