/*
 * Part of the calendar editor fragment that shows an appointment's linked groups, facilities,
 * equipment and attendees, and saves the edited appointment. The three Set methods read ID lists
 * from CalendarViewModel.SelectedTempCalendar, match them against the user's calendar books or the
 * global config lists, and pass each match to AddConfigToView, which builds one removable row. The
 * attendee picker uses AddConfigToView too, after the view model accepts a new invitation. The
 * save handler copies the editor text into the temp calendar or its exception, then saves, clears
 * and navigates. Every method catches its own exceptions and reports them through
 * BaseSystemData.ExceptionLayer.
 */
using System;
using Action = System.Action;
using Environment = System.Environment;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Graphics;

using SELDANOR.MobileData.Enums;
using SELDANOR.MobileData.DataObjects.Books;
using SELDANOR.MobileData.DataObjects.Calendar;
using SELDANOR.MobileData.DataObjects.Config;

using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileApps.UI.Controls;
using SELDANOR.MobileApps.UI.Adapter;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.ViewModel.Config;
using SELDANOR.MobileApps.Data.ViewModel.Calendar;

using static SELDANOR.MobileApps.Data.Base.ClientEnums;

namespace SELDANOR.MobileApps.UI.Fragments.Calendar
{
    public partial class CalendarEditorFragment: Fragment
    {
        /// <summary>
        /// Fills the groups section from the temp calendar's Invitations list. Only calendar books
        /// of the current user config are shown. The user's own book is left out, and so is any
        /// book whose ID is not in Invitations. Tasks hide the whole section, and so does a
        /// calendar that is not editable.
        /// </summary>
        public void SetGroups()
        {
            try
            {
                LinearLayout linearLayout_Main_Groups_CalendarEditorView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Main_Groups_CalendarEditorView_);

                // AppointmentType is stored as an int, so the enum is cast to compare. For a task
                // the section is hidden and nothing else runs.
                if (CalendarViewModel.SelectedTempCalendar.AppointmentType == (int)Calendar_Appointment_Type.Task)
                    linearLayout_Main_Groups_CalendarEditorView_.Visibility = ViewStates.Gone;
                else
                {
                    linearLayout_Main_Groups_CalendarEditorView_.Visibility = ViewStates.Visible;

                    if (CalendarViewModel.IsComponentEditable)
                    {
                        linearLayout_Main_Groups_CalendarEditorView_.Visibility = ViewStates.Visible;

                        // Invitations also holds the person IDs added by
                        // Button_AddAttendees_Click, so this list can mix books and persons. Only
                        // IDs that match a calendar book become rows here.
                        List<Guid> GroupIdList = CalendarViewModel.SelectedTempCalendar.Invitations;
                        UserConfig UserConfig = UserConfigViewModel.UserConfig;

                        // If the ID list or the user config is missing or empty, the input
                        // container is not cleared. Any rows it already holds stay in place.
                        if (GroupIdList != null && GroupIdList.Count > 0 && UserConfig != null)
                        {
                            Guid UserConfigID = UserConfig.ID;

                            List<CalBooks> calBooksList = UserConfig.CalBooks;
                            if (calBooksList != null && calBooksList.Count > 0)
                            {
                                LinearLayout linearLayout_MainInput_Groups_CalendarEditorView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MainInput_Groups_CalendarEditorView_);
                                // The container is cleared before the rows are added, so calling
                                // this again rebuilds the rows and does not append duplicates.
                                linearLayout_MainInput_Groups_CalendarEditorView_.RemoveAllViews();

                                // Rows follow the order of CalBooks, not the order of Invitations.
                                // An ID listed twice in Invitations still gives one row, because
                                // Exists only tests for presence.
                                foreach (CalBooks calBook_ in calBooksList)
                                    if (UserConfigID != calBook_.ID && GroupIdList.Exists(i => i == calBook_.ID))
                                        AddConfigToView(Calendar_Appointment_Type.CalBook, calBook_.ID, calBook_.Name, linearLayout_MainInput_Groups_CalendarEditorView_);
                            }
                        }
                    }
                    else
                        linearLayout_Main_Groups_CalendarEditorView_.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception err)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.SetGroups: " + err.Message + Environment.NewLine + err.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }
        /// <summary>
        /// Fills the facilities section in the same way as SetGroups. It takes its IDs from
        /// SelectedTempCalendar.Facilities and its names from the global facility config list, and
        /// tasks and non-editable calendars hide the section.
        /// </summary>
        public void SetFacilities()
        {
            try
            {
                LinearLayout linearLayout_Main_Facilities_CalendarEditorView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Main_Facilities_CalendarEditorView_);

                if (CalendarViewModel.SelectedTempCalendar.AppointmentType == (int)Calendar_Appointment_Type.Task)
                    linearLayout_Main_Facilities_CalendarEditorView_.Visibility = ViewStates.Gone;
                else
                {
                    linearLayout_Main_Facilities_CalendarEditorView_.Visibility = ViewStates.Visible;

                    if (CalendarViewModel.IsComponentEditable)
                    {
                        linearLayout_Main_Facilities_CalendarEditorView_.Visibility = ViewStates.Visible;

                        List<Guid> FacilitieIdList = CalendarViewModel.SelectedTempCalendar.Facilities;

                        // The container is only cleared when both the ID list and the global list
                        // have entries. With either one empty, the rows already shown are left
                        // alone.
                        if (FacilitieIdList != null && FacilitieIdList.Count > 0)
                        {
                            List<SystemConfig> globalConfigFacilityList = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.CalConfigFacility;
                            if (globalConfigFacilityList != null && globalConfigFacilityList.Count > 0)
                            {
                                LinearLayout linearLayout_MainInput_Facilities_CalendarEditorView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MainInput_Facilities_CalendarEditorView_);
                                linearLayout_MainInput_Facilities_CalendarEditorView_.RemoveAllViews();

                                // Rows follow the order of the calendar's facility IDs. An ID that
                                // has no match in the global list is skipped without any notice.
                                // An ID that appears twice gives two rows.
                                foreach (Guid facilitie_ in FacilitieIdList)
                                {
                                    SystemConfig globalConfigFacilitie = globalConfigFacilityList.Find(i => i.ID == facilitie_);
                                    if (globalConfigFacilitie != null)
                                        AddConfigToView(Calendar_Appointment_Type.Facility, globalConfigFacilitie.ID, globalConfigFacilitie.Name, linearLayout_MainInput_Facilities_CalendarEditorView_);
                                }
                            }
                        }
                    }
                    else
                        linearLayout_Main_Facilities_CalendarEditorView_.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception err)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.SetFacilities: " + err.Message + Environment.NewLine + err.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }
        /// <summary>
        /// Shows the equipment section in the same way as SetFacilities. It uses
        /// SelectedTempCalendar.Equipment and the global equipment config list, and adds rows with
        /// the Equipment appointment type.
        /// </summary>
        public void SetEquipment()
        {
            try
            {
                LinearLayout linearLayout_Main_Equipment_CalendarEditorView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Main_Equipment_CalendarEditorView_);

                if (CalendarViewModel.SelectedTempCalendar.AppointmentType == (int)Calendar_Appointment_Type.Task)
                    linearLayout_Main_Equipment_CalendarEditorView_.Visibility = ViewStates.Gone;
                else
                {
                    linearLayout_Main_Equipment_CalendarEditorView_.Visibility = ViewStates.Visible;

                    if (CalendarViewModel.IsComponentEditable)
                    {
                        linearLayout_Main_Equipment_CalendarEditorView_.Visibility = ViewStates.Visible;

                        List<Guid> EquipmentIdList = CalendarViewModel.SelectedTempCalendar.Equipment;

                        if (EquipmentIdList != null && EquipmentIdList.Count > 0)
                        {
                            List<SystemConfig> globalConfigEquipmentList = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.CalConfigEquipment;
                            if (globalConfigEquipmentList != null && globalConfigEquipmentList.Count > 0)
                            {
                                LinearLayout linearLayout_MainInput_Equipment_CalendarEditorView_ = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MainInput_Equipment_CalendarEditorView_);
                                linearLayout_MainInput_Equipment_CalendarEditorView_.RemoveAllViews();

                                // Unknown equipment IDs are skipped. Rows keep the order of the
                                // calendar's equipment list.
                                foreach (Guid equipment_ in EquipmentIdList)
                                {
                                    SystemConfig globalConfigEquipment = globalConfigEquipmentList.Find(i => i.ID == equipment_);
                                    if (globalConfigEquipment != null)
                                        AddConfigToView(Calendar_Appointment_Type.Equipment, globalConfigEquipment.ID, globalConfigEquipment.Name, linearLayout_MainInput_Equipment_CalendarEditorView_);
                                }
                            }
                        }
                    }
                    else
                        linearLayout_Main_Equipment_CalendarEditorView_.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception err)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.SetEquipment: " + err.Message + Environment.NewLine + err.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }

        /// <summary>
        /// Builds one row with the config name and a trash icon, and appends it to placeholderView.
        /// The appointment type and configID are captured for the delete handler, which also gets
        /// the row's generated view ID so it can find that row again.
        /// </summary>
        private void AddConfigToView(Calendar_Appointment_Type appointmentType, Guid configID, string configName, LinearLayout placeholderView)
        {
            LinearLayout linearLayout_Main_ComponentDialogTextActions_ = null;
            try
            {
                // The view returned here is the row template. All sub-views below are looked up
                // inside it, not in the fragment's view.
                View ComponentDialogTextActions = RS_DescriptionText.CreateTextActionsView(Activity);

                linearLayout_Main_ComponentDialogTextActions_ = ComponentDialogTextActions.FindViewById<LinearLayout>(Resource.Id.linearLayout_Main_ComponentDialogTextActions_);
                // Each row gets fresh view IDs from GenerateViewId, so rows in the same container
                // do not share the template's resource IDs. The RelativeLayout rules below refer
                // to these new IDs, so they must be assigned before those rules are added.
                linearLayout_Main_ComponentDialogTextActions_.Id = View.GenerateViewId();

                TextView textView_Description_ComponentDialogTextActions_ = ComponentDialogTextActions.FindViewById<TextView>(Resource.Id.textView_Description_ComponentDialogTextActions_);
                textView_Description_ComponentDialogTextActions_.Id = View.GenerateViewId();
                textView_Description_ComponentDialogTextActions_.Text = configName;
                // The text size is given in dip. The LayoutParams widths and margins further down
                // are plain ints, so Android reads them as pixels.
                textView_Description_ComponentDialogTextActions_.SetTextSize(ComplexUnitType.Dip, 15);

                RelativeLayout relativeLayout_Main_ImageViewDispositions_ = ComponentDialogTextActions.FindViewById<RelativeLayout>(Resource.Id.relativeLayout_Main_ImageViewDispositions_);
                relativeLayout_Main_ImageViewDispositions_.Id = View.GenerateViewId();

                // The trash icon is created in code and not taken from the template. It is centred
                // in the dispositions container.
                ImageView imageView_Dispositions_ = new ImageView(Application.Context);
                imageView_Dispositions_.Id = View.GenerateViewId();
                imageView_Dispositions_.SetImageResource(Resource.Drawable.icon_16_trash_gray);
                // The handler reads the row's Id when the click happens, which gives the value set
                // by GenerateViewId above. The appointment type tells the delete method which list
                // of the temp calendar to remove configID from.
                imageView_Dispositions_.Click += delegate (object imageViewSender, EventArgs imageViewEventArgs)
                {
                    DeleteConfigFromSelectedCalendarAndView(imageViewSender, imageViewEventArgs, appointmentType, configID, linearLayout_Main_ComponentDialogTextActions_.Id);
                };
                RelativeLayout.LayoutParams relativeLayoutParams_ImageViewDispositions_ = new RelativeLayout.LayoutParams(80, ViewGroup.LayoutParams.MatchParent);
                relativeLayoutParams_ImageViewDispositions_.AddRule(LayoutRules.CenterInParent);
                imageView_Dispositions_.LayoutParameters = relativeLayoutParams_ImageViewDispositions_;
                relativeLayout_Main_ImageViewDispositions_.AddView(imageView_Dispositions_);

                // The row fills the container's width and is 10 pixels below the row above it.
                LinearLayout.LayoutParams linearLayoutParams_ComponentDialogTextActions_ = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                linearLayoutParams_ComponentDialogTextActions_.SetMargins(0, 10, 0, 0);
                linearLayout_Main_ComponentDialogTextActions_.LayoutParameters = linearLayoutParams_ComponentDialogTextActions_;

                RelativeLayout.LayoutParams relativeLayoutParams_Description_ComponentDialogTextActions_ = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                RelativeLayout.LayoutParams relativeLayoutParams_RelativeLayoutDispositions_ComponentDialogTextActions_ = new RelativeLayout.LayoutParams(100, ViewGroup.LayoutParams.MatchParent);
                relativeLayoutParams_Description_ComponentDialogTextActions_.SetMargins(0, 15, 0, 15);
                // The text is laid out to the left of the icon container, so a long name wraps and
                // does not run under the trash icon.
                relativeLayoutParams_Description_ComponentDialogTextActions_.AddRule(LayoutRules.LeftOf, relativeLayout_Main_ImageViewDispositions_.Id);
                relativeLayoutParams_Description_ComponentDialogTextActions_.AddRule(LayoutRules.AlignParentLeft);
                textView_Description_ComponentDialogTextActions_.LayoutParameters = relativeLayoutParams_Description_ComponentDialogTextActions_;
                // The icon container is aligned to the top and bottom of the text and pinned to
                // the right edge, so its height follows the text. For example, a name that wraps
                // to two lines makes the icon container two lines tall.
                relativeLayoutParams_RelativeLayoutDispositions_ComponentDialogTextActions_.AddRule(LayoutRules.AlignBottom, textView_Description_ComponentDialogTextActions_.Id);
                relativeLayoutParams_RelativeLayoutDispositions_ComponentDialogTextActions_.AddRule(LayoutRules.AlignTop, textView_Description_ComponentDialogTextActions_.Id);
                relativeLayoutParams_RelativeLayoutDispositions_ComponentDialogTextActions_.AddRule(LayoutRules.AlignParentRight);
                relativeLayout_Main_ImageViewDispositions_.LayoutParameters = relativeLayoutParams_RelativeLayoutDispositions_ComponentDialogTextActions_;

                // If an earlier step throws, the catch block reports the error and the row is
                // never added.
                placeholderView.AddView(linearLayout_Main_ComponentDialogTextActions_);
                placeholderView.RefreshDrawableState();
            }
            catch (Exception err)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.AddConfigToView: " + err.Message + Environment.NewLine + err.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }
        /// <summary>
        /// Makes the host activity's task bar visible and passes null for all five arguments of
        /// UpdateTaskBarAndSetAction.
        /// </summary>
        private void SetInformationArea()
        {
            try
            {
                Activity activity = Activity;
                if (activity != null)
                {
                    // The cast assumes the fragment is hosted by MainActivity. Another host type
                    // makes the cast throw, and the catch below reports it.
                    MainActivity mainActivity = (MainActivity)activity;
                    if (mainActivity != null)
                    {
                        mainActivity.SetVisibilityOnTaskBar(true);
                        mainActivity.UpdateTaskBarAndSetAction(null, null, null, null, null);
                    }
                }
            }
            catch (Exception err)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.SetInformationArea: " + err.Message + Environment.NewLine + err.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }

        /// <summary>
        /// Save runs in two stages. First an empty subject stops the save and flashes the subject
        /// field. Otherwise a warning dialog asks the user to confirm, with Save as the left button
        /// and Discard as the right one. Nothing is written to the view model until the user picks
        /// Save.
        /// </summary>
        private void Button_Save_Click(object sender, EventArgs e)
        {
            try
            {
                EditText editText_SubjectText_CalendarEditorView_ = View.FindViewById<EditText>(Resource.Id.editText_SubjectText_CalendarEditorView_);
                // Only null or empty text is rejected. A subject made only of spaces passes this
                // check.
                if (string.IsNullOrEmpty(editText_SubjectText_CalendarEditorView_.Text))               
                {
                    // The flash animates the field from red to white on the UI thread. No dialog
                    // is shown and the method returns without saving.
                    Action action = delegate
                    {
                        VisualUtil.SetEditViewBackroundFlashAnimation(Activity, editText_SubjectText_CalendarEditorView_, Color.Red, Color.White);
                    };
                    DataUtil.RunActionOnUiThread(Activity, action);
                }
                else
                {
                    Action leftButtonAction = delegate
                    {
                        // Edit mode is switched off before any of the data is written.
                        CalendarViewModel.IsInEditMode = false;

                        // Users with CanEdit rights get their subject, location and remarks
                        // written back, and tasks and exceptions are updated. CanSet_State rights
                        // can only save the invitation comment. For any other rights value,
                        // nothing is copied, but SaveCalendar below is still called.
                        if (CalendarViewModel.UserRightsOnSelectedCalendar == CanEdit_CalendarEditor.CanEdit)
                        {
                            string subject = View.FindViewById<EditText>(Resource.Id.editText_SubjectText_CalendarEditorView_).Text;
                            string location = View.FindViewById<EditText>(Resource.Id.editText_LocationText_CalendarEditorView_).Text;
                            string description = View.FindViewById<EditText>(Resource.Id.edit_Remarks).Text;

                            // New calendars, series edits and single-appointment edits write to
                            // the temp calendar itself. An occurrence edit writes only to the temp
                            // exception. Any other edit mode copies the text nowhere.
                            if (CalendarViewModel.CalendarEditMode == SelectedMode_CalendarEditor.New_Calendar || CalendarViewModel.CalendarEditMode == SelectedMode_CalendarEditor.Edit_Series || CalendarViewModel.CalendarEditMode == SelectedMode_CalendarEditor.Edit_Appointment)
                            {
                                CalendarViewModel.SelectedTempCalendar.Subject = subject;
                                CalendarViewModel.SelectedTempCalendar.Location = location;
                                CalendarViewModel.SelectedTempCalendar.Description = description;
                            }
                            else if (CalendarViewModel.CalendarEditMode == SelectedMode_CalendarEditor.Edit_Occurance)
                            {
                                CalendarViewModel.SelectedTempCalendarException.Subject = subject;
                                CalendarViewModel.SelectedTempCalendarException.Location = location;
                                CalendarViewModel.SelectedTempCalendarException.Description = description;
                            }


                            // A task is saved as a recurring appointment, with RP, YR and REnd set
                            // to fixed values. The day and month come from its start date, and the
                            // stop time is 23:59 on the start day. For example, a start of 09:30
                            // on the 15th of month 3 gives DOM 15, RMOY 3 and a StopDate of 23:59
                            // that same day.
                            if (CalendarViewModel.SelectedTempCalendar.AppointmentType == (int)Calendar_Appointment_Type.Task)
                            {
                                CalendarViewModel.SelectedTempCalendar.IsRecurring = true;
                                CalendarViewModel.SelectedTempCalendar.RP = 4;
                                CalendarViewModel.SelectedTempCalendar.YR = 1;
                                CalendarViewModel.SelectedTempCalendar.DOM = CalendarViewModel.SelectedTempCalendar.StartDate.Day;
                                CalendarViewModel.SelectedTempCalendar.RMOY = CalendarViewModel.SelectedTempCalendar.StartDate.Month;

                                // Date drops the time of day, so the stop time is always 23:59
                                // whatever the start time is.
                                DateTime Date = CalendarViewModel.SelectedTempCalendar.StartDate.Date;
                                Date = Date.AddHours(23);
                                Date = Date.AddMinutes(59);

                                CalendarViewModel.SelectedTempCalendar.StopDate = Date;
                                CalendarViewModel.SelectedTempCalendar.REnd = 1;
                            }
                            else if (CalendarViewModel.SelectedTempCalendarException != null)
                            {
                                if (CalendarViewModel.SelectedTempCalendar.Exceptions == null)
                                    CalendarViewModel.SelectedTempCalendar.Exceptions = new List<CalendarException>();

                                if (CalendarViewModel.SelectedTempCalendar.Exceptions != null)
                                {
                                    CalendarException oldException = null;
                                    if (CalendarViewModel.SelectedTempCalendar.Exceptions.Count > 0)
                                        oldException = CalendarViewModel.SelectedTempCalendar.Exceptions.Find(i => i.ID == CalendarViewModel.SelectedTempCalendarException.ID);

                                    if (oldException != null)
                                    {
                                        // Replacing the entry at its index keeps the position of
                                        // the old exception in the list.
                                        int index = CalendarViewModel.SelectedTempCalendar.Exceptions.IndexOf(oldException);
                                        if (index >= 0)
                                            CalendarViewModel.SelectedTempCalendar.Exceptions[index] = CalendarViewModel.SelectedTempCalendarException;
                                    }
                                    else
                                        CalendarViewModel.SelectedTempCalendar.Exceptions.Add(CalendarViewModel.SelectedTempCalendarException);
                                }
                            }
                        }
                        else if (CalendarViewModel.UserRightsOnSelectedCalendar == CanEdit_CalendarEditor.CanSet_State)
                        {
                            // The invitation comment is only read when the Part4 section exists
                            // and is visible. If it is hidden, InvCom keeps its earlier value.
                            LinearLayout linearLayout_Main_CalendarEditorView_Part4 = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_Main_CalendarEditorView_Part4);
                            if (linearLayout_Main_CalendarEditorView_Part4 != null && linearLayout_Main_CalendarEditorView_Part4.Visibility == ViewStates.Visible)
                            {
                                string InvComment = View.FindViewById<EditText>(Resource.Id.commentText_CalendarEditorView_).Text;
                                CalendarViewModel.SelectedTempCalendar.InvCom = InvComment;
                            }
                        }

                        // The temp calendar is handed to SaveCalendar before
                        // ClearSelectedTempCalendar runs. Then the view goes back to the calendar
                        // main view.
                        CalendarViewModel.SaveCalendar(CalendarViewModel.SelectedTempCalendar);
                        CalendarViewModel.ClearSelectedTempCalendar();
                        CalendarViewModel.GoToCalendarMainView();
                    };
                    // Discard writes nothing to the temp calendar. It just moves on to the next
                    // fragment.
                    Action rightButtonAction = delegate
                    {
                        CalendarViewModel.NavigateToNextFragment();
                    };
                    RS_Menu.CreateMenuDialogAndDoAction(Activity, Notification_State.Warning, GlobalConstants.SecurityQuestion_SaveAppointment, GlobalConstants.ButtonText_Save, leftButtonAction, GlobalConstants.ButtonText_Discard, rightButtonAction);
                }
            }
            catch (Exception err)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.Button_Save_Click: " + err.Message + Environment.NewLine + err.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }
        /// <summary>
        /// Passes cancelling on to OnCancel. Any exception it throws is reported in the same way as
        /// the other handlers.
        /// </summary>
        private void Button_Cancel_Click(object sender, EventArgs e)
        {
            try
            {
                OnCancel();
            }
            catch (Exception err)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.Button_Cancel_Click: " + err.Message + Environment.NewLine + err.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }
        /// <summary>
        /// Opens a picker dialog of global persons that can still be invited. Picking one adds it
        /// to the temp calendar's invitations and shows an attendee row. If the global person list
        /// is missing or empty, no dialog opens.
        /// </summary>
        private void Button_AddAttendees_Click(object sender, EventArgs e)
        {
            Dialog recordSelectorDialog_ = null;
            // The two filter lists are rebuilt on every click. They are captured by the item-click
            // handler, so a grid position is always looked up in the same list the adapter shows.
            List<SystemConfig> filter1GlobalConfigPerson_;
            List<SystemConfig> filter2GlobalConfigPerson_;
            try
            {
                recordSelectorDialog_ = null;
                View recordPickerView_ = null;
                GridView gridView_RecordPicker_ = null;

                List<SystemConfig> systemConfigPersonList = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.GlobalConfigPerson;
                filter1GlobalConfigPerson_ = new List<SystemConfig>();
                filter2GlobalConfigPerson_ = new List<SystemConfig>();

                if (systemConfigPersonList != null && systemConfigPersonList.Count > 0)
                {
                    recordPickerView_ = RS_RecordPicker.CreateRecordSelectorView(Activity, false, true, false);
                    if (recordPickerView_ != null)
                    {
                        gridView_RecordPicker_ = recordPickerView_.FindViewById<GridView>(Resource.Id.gridView_RecordPicker_);
                        Button button_Cancel_Dialog_ = recordPickerView_.FindViewById<Button>(Resource.Id.button_Cancel_Dialog_);
                        TextView textView_Description_Dialog_ = recordPickerView_.FindViewById<TextView>(Resource.Id.textView_Description_Dialog_);

                        textView_Description_Dialog_.Text = GlobalConstants.RecordPickerDescription_SelectSender;

                        // The dialog is shown before its handlers are attached. Cancel just
                        // dismisses it and changes no data.
                        recordSelectorDialog_ = RS_Dialog.CreateMainDialog(Activity, recordPickerView_);
                        recordSelectorDialog_.Show();

                        button_Cancel_Dialog_.Click += delegate (object cancelButtonSender, EventArgs cancelButtonEventArgs)
                        {
                            recordSelectorDialog_.Dismiss();
                        };

                        if (gridView_RecordPicker_ != null && systemConfigPersonList != null && systemConfigPersonList.Count > 0)
                        {
                            // If the selected access book is the user's own, the user is left out
                            // of the list so they cannot invite themselves. For any other book,
                            // every global person is offered.
                            if (CalendarViewModel.SelectedAccessBook.ID() == UserConfigViewModel.UserConfig.ID)
                            {
                                foreach (SystemConfig config_ in systemConfigPersonList)
                                    if (config_.ID != UserConfigViewModel.UserConfig.ID)
                                        filter1GlobalConfigPerson_.Add(config_);
                            }
                            else
                                filter1GlobalConfigPerson_ = new List<SystemConfig>(systemConfigPersonList);

                            // Persons already in Invitations are filtered out. For example, with
                            // persons A, B and C where B is already invited, the grid shows A and
                            // C, and position 1 picks C.
                            List<Guid> attendeesList = CalendarViewModel.SelectedTempCalendar.Invitations;
                            if (attendeesList != null && attendeesList.Count > 0)
                            {
                                foreach (SystemConfig config_ in filter1GlobalConfigPerson_)
                                    if (!attendeesList.Exists(i => i == config_.ID))
                                        filter2GlobalConfigPerson_.Add(config_);
                            }
                            else
                                filter2GlobalConfigPerson_ = new List<SystemConfig>(filter1GlobalConfigPerson_);

                            // The adapter and the click handler share filter2GlobalConfigPerson_.
                            // The handler's index is only correct while the adapter shows this
                            // same list in this same order.
                            gridView_RecordPicker_.Adapter = new SystemConfigGridAdapter(this, filter2GlobalConfigPerson_);
                            gridView_RecordPicker_.ItemClick += delegate (object gridView_ItemClick, AdapterView.ItemClickEventArgs gridView_EventArgs)
                            {
                                // The selection is handled on the UI thread because it adds a view
                                // to the attendees container.
                                Action action = delegate
                                {
                                    try
                                    {
                                        SystemConfig systemConfigPerson = filter2GlobalConfigPerson_[(int)gridView_EventArgs.Position];
                                        // A row is only added when
                                        // InsertInvitationOnSelectedTempCalendar returns true. The
                                        // insert runs first and only if the person and the temp
                                        // calendar are not null, so a rejected insert adds no row.
                                        // Either way, the dialog is closed.
                                        if (systemConfigPerson != null && CalendarViewModel.SelectedTempCalendar != null && CalendarViewModel.InsertInvitationOnSelectedTempCalendar(systemConfigPerson.ID))
                                            AddConfigToView(Calendar_Appointment_Type.Person, systemConfigPerson.ID, systemConfigPerson.Name, View.FindViewById<LinearLayout>(Resource.Id.linearLayout_MainInput_Attendees_CalendarEditorView_));

                                        recordSelectorDialog_.Dismiss();
                                    }
                                    catch (Exception err)
                                    {
                                        // Errors from the item selection are caught here. The
                                        // outer catch does not see them, because this code runs
                                        // after the click handler has returned.
                                        string errorMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.Button_AddAttendees_Click (ItemClick): " + err.Message + Environment.NewLine + err.StackTrace;
                                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
                                    }
                                };
                                DataUtil.RunActionOnUiThread(Activity, action);
                            };
                        }
                        else
                        {
                            gridView_RecordPicker_.Adapter = null;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment.Button_AddAttendees_Click: " + err.Message + Environment.NewLine + err.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }
    }
}
