/*
 * Handles the calendar editor's buttons and drop-down arrows that add groups, facilities and
 * equipment to the appointment being edited, choose a recurrence pattern and its end, and pick the
 * appointment's kind and label. Each add handler builds a record picker view, shows it in a
 * dialog, copies a source list, removes entries already on CalendarViewModel.SelectedTempCalendar,
 * and binds what remains to a grid. A click on a grid item inserts that item's ID through
 * CalendarViewModel and, only if the insert succeeds, adds a row to the matching layout through
 * AddConfigToView. The recurrence buttons store a value in CalendarViewModel and then call a
 * refresh method. DropDown_WithMenu_Click picks a popup menu and its item handler from the
 * sender's ID, and every handler here reports exceptions through BaseSystemData.ExceptionLayer
 * instead of letting them escape the click.
 */
using System;
using Action = System.Action;
using Environment = System.Environment;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using SELDANOR.MobileApps.Data.Base;
using static SELDANOR.MobileApps.Data.Base.ClientEnums;
using SELDANOR.MobileData.Base;
using SELDANOR.MobileApps.Data.ViewModel.Calendar;
using SELDANOR.MobileApps.Data.ViewModel.Config;
using SELDANOR.MobileApps.UI.Adapter;
using SELDANOR.MobileApps.UI.Controls;
using SELDANOR.MobileApps.UI.Fragments.Config;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileData.DataObjects.Books;
using SELDANOR.MobileData.DataObjects.Calendar;
using SELDANOR.MobileData.DataObjects.Config;
using SELDANOR.MobileData.Enums;

namespace SELDANOR.MobileApps.UI.Fragments.Calendar
{
    /// <summary>
    /// CalendarEditorFragment Class
    /// </summary>
    public partial class CalendarEditorFragment : Fragment
    {
        #region Event Handler

        #region Additional

        /// <summary>
        /// Eventhandler for the "Add Groups" ImageButton
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_AddGroups_Click(object sender, EventArgs e)
        {
            // The cancel-button lambda and the grid item-click lambda both capture this variable,
            // so both dismiss the same dialog that is created and shown below.
            Dialog recordSelectorDialog_;
            try
            {
                recordSelectorDialog_ = null;
                View recordSelectorView_ = null;
                GridView recordSelectorGridView_ = null;

                // The selectable groups come from UserConfig.CalBooks, so no picker is built while
                // there is no user config, and the click then does nothing visible.
                if (UserConfigViewModel.UserConfig != null)
                {
                    // The picker view is created from the fragment's Activity; a null result skips
                    // the whole dialog setup, so no dialog appears.
                    recordSelectorView_ = RS_RecordPicker.CreateRecordSelectorView(this.Activity, false, true, false);
                    if (recordSelectorView_ != null)
                    {
                        // The grid, cancel button and headline are looked up inside the picker
                        // view, not the fragment's own view, so these resource IDs must exist in
                        // the picker layout.
                        recordSelectorGridView_ = recordSelectorView_.FindViewById<GridView>(Resource.Id.recordsPicker_GridView);
                        Button recordSelectorView_CancelButton = recordSelectorView_.FindViewById<Button>(Resource.Id.portraitPopupFooter_CancelButton);

                        TextView recordSelectorView_HeadLine_TextView = recordSelectorView_.FindViewById<TextView>(Resource.Id.portraitPopupFooter_FilterTextView);
                        // All three add handlers set this same headline constant on the picker.
                        recordSelectorView_HeadLine_TextView.Text = GlobalConstants.RecordPickerDescription_SelectSender; //WICHTIG

                        // The dialog is shown before the grid is filled; if filtering leaves
                        // nothing, no adapter or click handler is set and the dialog stays open
                        // with an empty grid until cancel is pressed.
                        recordSelectorDialog_ = RS_Dialog.CreateMainDialog(this.Activity, recordSelectorView_);
                        recordSelectorDialog_.Show();
                        
                        // Close RecordSelector
                        recordSelectorView_CancelButton.Click += (cancelButtonSender, cancelButtonEventArgs) =>
                        {
                            // Cancel only closes the dialog and leaves the temp calendar's
                            // invitations unchanged.
                            recordSelectorDialog_.Dismiss();
                        };

                        if(recordSelectorGridView_ != null)
                        {
                            // First filter: the book whose ID equals the user config's own ID is
                            // left out of the choices. Example: CalBooks with IDs {A, B, C} and
                            // UserConfig.ID = B gives filterCalBooks_ {A, C}. A null or empty
                            // CalBooks gives an empty list.
                            List<CalBooks> userConfigCalBooks_ = UserConfigViewModel.UserConfig.CalBooks;

                            //Removed Book from group list because it's already added
                            List<CalBooks> filterCalBooks_ = new List<CalBooks>();
                            if (userConfigCalBooks_ != null && userConfigCalBooks_.Count > 0)
                            {
                                foreach (CalBooks i in userConfigCalBooks_)
                                {
                                    if (UserConfigViewModel.UserConfig.ID != i.ID)
                                    {
                                        filterCalBooks_.Add(i);
                                    }
                                }
                            }

                            // Second filter drops books already invited on the temp calendar.
                            // Example: filterCalBooks_ {A, C} and Invitations {C} gives
                            // filter2CalBooks_ {A}; with Invitations null or empty, every entry of
                            // the first list is kept.
                            List<Guid> invitations_ = CalendarViewModel.SelectedTempCalendar.Invitations;
                            List<CalBooks> filter2CalBooks_ = new List<CalBooks>();
                            if (invitations_ != null && invitations_.Count > 0)
                            {
                                foreach (var calBook_ in filterCalBooks_)
                                {
                                    // Exists scans the whole invitation list for each book, so the
                                    // work grows with books times invitations.
                                    if (!invitations_.Exists(i => i == calBook_.ID))
                                    {
                                        filter2CalBooks_.Add(calBook_);
                                    }
                                }
                            }
                            else
                            {
                                // A new list is built here, so filter2CalBooks_ never shares a
                                // list instance with filterCalBooks_.
                                filter2CalBooks_ = new List<CalBooks>(filterCalBooks_);
                            }

                            //Filter Groups a Person is allready is a member of

                            if (filter2CalBooks_ != null && filter2CalBooks_.Count > 0)
                            {
                                // The adapter and the click lambda both use filter2CalBooks_, so
                                // the clicked Position indexes the same list the grid shows; the
                                // two must stay the same list for a click to pick the right book.
                                recordSelectorGridView_.Adapter = new CalConfigGridAdapter(this, filter2CalBooks_);

                                // The grid belongs to the picker view created in this call, so
                                // each press of the add button attaches one handler to a new grid
                                // rather than stacking handlers on an old one.
                                recordSelectorGridView_.ItemClick += (gridView_ItemClick, gridView_EventArgs) =>
                                {
                                    // The click's work is wrapped in an Action and passed with the
                                    // fragment's Activity to DataUtil.RunActionOnUiThread, which
                                    // is where the insert, the view change and the dismiss run.
                                    Action calendarActionType = () =>
                                    {
                                        try
                                        {
                                            CalBooks configData_ = filter2CalBooks_[gridView_EventArgs.Position];
                                            if (configData_ != null)
                                            {
                                                // The row is added to the layout only when the view
                                                // model reports that the invitation was inserted; a
                                                // false result leaves the layout unchanged, but the
                                                // dialog is still closed below.
                                                if (CalendarViewModel.InsertInvitationOnSelectedTempCalendar(configData_.ID))
                                                {
                                                    // The row is typed as Group and carries the book's
                                                    // ID and Name; its target layout is looked up in the
                                                    // fragment's View, not in the picker view.
                                                    AddConfigToView(Calendar_Appointment_Type.Group, configData_.ID, configData_.Name, View.FindViewById<LinearLayout>(Resource.Id.calendarEditorView_AddGroupsLayout));
                                                }                                            
                                            } 

                                            // Dismiss sits inside the try, so an exception during
                                            // the insert or AddConfigToView skips it and leaves
                                            // the dialog open after the error is reported.
                                            recordSelectorDialog_.Dismiss();
                                        }
                                        catch (Exception ex)
                                        {
                                            //BaseException
                                            String exceptionMessage = "Error in " + GlobalConstants.CalendarEditorFragment_String + ".Button_AddGroups_Click (ItemClick): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                            // The "(ItemClick)" marker in this message separates
                                            // errors raised in the grid click from errors raised
                                            // while building the picker.
                                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
                                        }
                                    };
                                    DataUtil.RunActionOnUiThread(Activity, calendarActionType);
                                };
                            }

                        }
                        else
                        {
                            recordSelectorGridView_.Adapter = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                //BaseException
                String exceptionMessage = "Error in " + GlobalConstants.CalendarEditorFragment_String + ".Button_AddGroups_Click: " + ex.Message + Environment.NewLine + ex.StackTrace;
                // Errors while building the picker or filtering the books are reported here; the
                // method then returns normally.
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        ///  Eventhandler for the "Add Facilities" ImageButton
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_AddFacilities_Click(object sender, EventArgs e)
        {
            // Same dialog, filter and grid pattern as the group handler, but the source is the
            // global facility configuration list instead of the user's books.
            Dialog recordSelectorDialog_;
            try
            {
                recordSelectorDialog_ = null;
                View recordSelectorView_ = null;
                GridView recordSelectorGridView_ = null;

                //Filter (0) => Filter "System" without Configs (Config ID = 1 - 9)
                List<SystemConfig> calConfigFacility_ = new List<SystemConfig>(BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.CalConfigFacility);

                // The global facility list is copied into a new list, so the RemoveAt below
                // changes only this copy and not GlobalConfigDataLayer.CalConfigFacility. Unlike
                // the group handler, the picker is built only when this copy has entries.
                if (calConfigFacility_ != null && calConfigFacility_.Count > 0)
                {
                    // The picker view, headline text and dialog are set up exactly as in the group
                    // handler.
                    recordSelectorView_ = RS_RecordPicker.CreateRecordSelectorView(this.Activity, false, true, false);
                    if (recordSelectorView_ != null)
                    {
                        recordSelectorGridView_ = recordSelectorView_.FindViewById<GridView>(Resource.Id.recordsPicker_GridView);
                        Button recordSelectorView_CancelButton = recordSelectorView_.FindViewById<Button>(Resource.Id.portraitPopupFooter_CancelButton);

                        TextView recordSelectorView_HeadLine_TextView = recordSelectorView_.FindViewById<TextView>(Resource.Id.portraitPopupFooter_FilterTextView);
                        recordSelectorView_HeadLine_TextView.Text = GlobalConstants.RecordPickerDescription_SelectSender; //WICHTIG

                        recordSelectorDialog_ = RS_Dialog.CreateMainDialog(this.Activity, recordSelectorView_);
                        recordSelectorDialog_.Show();

                        // Close RecordSelector
                        recordSelectorView_CancelButton.Click += (cancelButtonSender, cancelButtonEventArgs) =>
                        {
                            // Cancel only closes the dialog and leaves the temp calendar's
                            // facilities unchanged.
                            recordSelectorDialog_.Dismiss();
                        };

                        // Inside this block the first entry of the copied list is removed first,
                        // and then the facilities already on the temp calendar are filtered out of
                        // what remains.
                        if (calConfigFacility_ != null && calConfigFacility_.Count > 0)
                        {
                            //Filter (1) 
                            calConfigFacility_.RemoveAt(0);

                            //Filter (2) => Filter "Attended" Records
                            List<Guid> facilities_ = CalendarViewModel.SelectedTempCalendar.Facilities;
                            // Example: the copy after RemoveAt(0) holds {F2, F3, F4} and
                            // Facilities holds {F3}, giving {F2, F4}. With a single source entry,
                            // RemoveAt leaves nothing, so no adapter or click handler is set.
                            List<SystemConfig> filter1Facilities_ = new List<SystemConfig>();
                            if (facilities_ != null && facilities_.Count > 0)
                            {
                                foreach (SystemConfig sourceConfig_ in calConfigFacility_)
                                {
                                    if (!facilities_.Exists(i => i == sourceConfig_.ID))
                                    {
                                        filter1Facilities_.Add(sourceConfig_);
                                    }
                                }
                            }
                            else
                            {
                                // With no facilities on the temp calendar, every entry left after
                                // RemoveAt(0) is offered, in a new list.
                                filter1Facilities_ = new List<SystemConfig>(calConfigFacility_);
                            }

                            if (filter1Facilities_ != null && filter1Facilities_.Count > 0)
                            {
                                // The clicked Position indexes filter1Facilities_, the same list
                                // the adapter shows.
                                recordSelectorGridView_.Adapter = new SystemConfigGridAdapter(this, filter1Facilities_);

                                recordSelectorGridView_.ItemClick += (gridView_ItemClick, gridView_EventArgs) =>
                                {
                                    // The click's work runs through DataUtil.RunActionOnUiThread,
                                    // as in the group handler.
                                    Action calendarActionType = () =>
                                    {
                                        try
                                        {
                                            SystemConfig configData_ = filter1Facilities_[gridView_EventArgs.Position];
                                            if (configData_ != null)
                                            {
                                                // The facility row is added only when the view model
                                                // reports a successful insert; otherwise the layout
                                                // stays unchanged and the dialog still closes.
                                                if (CalendarViewModel.InsertFacilitieOnSelectedTempCalendar(configData_.ID))
                                                {
                                                    // The row is typed as Facilitie and goes into the
                                                    // facilities layout of the fragment's View.
                                                    AddConfigToView(Calendar_Appointment_Type.Facilitie, configData_.ID, configData_.Name, View.FindViewById<LinearLayout>(Resource.Id.calendarEditorView_AddFacilitiesLayout));
                                                }

                                            }

                                            // As in the group handler, an exception raised before
                                            // this line leaves the dialog open.
                                            recordSelectorDialog_.Dismiss();
                                        }
                                        catch(Exception ex)
                                        {
                                            //BaseException
                                            String exceptionMessage = "Error in " + GlobalConstants.CalendarEditorFragment_String + ".Button_AddFacilities_Click (ItemClick): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                            // Errors in the facility grid click are reported with
                                            // the ItemClick marker.
                                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
                                        }
                                    };
                                    DataUtil.RunActionOnUiThread(Activity, calendarActionType);
                                };
                            }

                        }
                        else
                        {
                            recordSelectorGridView_.Adapter = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                //BaseException
                String exceptionMessage = "Error in " + GlobalConstants.CalendarEditorFragment_String + ".Button_AddFacilities_Click: " + ex.Message + Environment.NewLine + ex.StackTrace;
                // Errors while building the facility picker are reported here.
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Eventhandler for the "Add Equipment" ImageButton
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_AddEquipment_Click(object sender, EventArgs e)
        {
            // Same pattern as the facility handler, using the global equipment configuration list
            // and the temp calendar's Equipment IDs.
            Dialog recordSelectorDialog_;
            try
            {
                recordSelectorDialog_ = null;

                View recordSelectorView_ = null;
                GridView recordSelectorGridView_ = null;

                //Filter (0) => Filter "System" without Configs (Config ID = 1 - 9)
                List<SystemConfig> calConfigEquipment_ = new List<SystemConfig>(BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.CalConfigEquipment);

                // The global equipment list is copied into a new list, so the RemoveAt below
                // leaves GlobalConfigDataLayer.CalConfigEquipment unchanged; no picker is built
                // while the copy is empty.
                if (calConfigEquipment_ != null && calConfigEquipment_.Count > 0)
                {
                    recordSelectorView_ = RS_RecordPicker.CreateRecordSelectorView(this.Activity, false, true, false);
                    if (recordSelectorView_ != null)
                    {
                        recordSelectorGridView_ = recordSelectorView_.FindViewById<GridView>(Resource.Id.recordsPicker_GridView);
                        Button recordSelectorView_CancelButton = recordSelectorView_.FindViewById<Button>(Resource.Id.portraitPopupFooter_CancelButton);

                        TextView recordSelectorView_HeadLine_TextView = recordSelectorView_.FindViewById<TextView>(Resource.Id.portraitPopupFooter_FilterTextView);
                        recordSelectorView_HeadLine_TextView.Text = GlobalConstants.RecordPickerDescription_SelectSender; //WICHTIG

                        recordSelectorDialog_ = RS_Dialog.CreateMainDialog(this.Activity, recordSelectorView_);
                        recordSelectorDialog_.Show();

                        // Close RecordSelector
                        recordSelectorView_CancelButton.Click += (cancelButtonSender, cancelButtonEventArgs) =>
                        {
                            recordSelectorDialog_.Dismiss();
                        };

                        // This check also requires the grid to be found; only then is the first
                        // entry removed and the rest filtered against the temp calendar's
                        // equipment.
                        if (recordSelectorGridView_ != null && calConfigEquipment_ != null && calConfigEquipment_.Count > 0)
                        {
                            //Filter (1) 
                            calConfigEquipment_.RemoveAt(0);

                            //Filter (2) => Filter "Attended" Records
                            List<Guid> equipment_ = CalendarViewModel.SelectedTempCalendar.Equipment;
                            // Example: the copy after RemoveAt(0) holds {E2, E3} and Equipment
                            // holds {E2, E3}, giving an empty list, so no adapter is set and the
                            // dialog shows an empty grid.
                            List<SystemConfig> filter1Equipment_ = new List<SystemConfig>();
                            if (equipment_ != null && equipment_.Count > 0)
                            {
                                foreach (SystemConfig sourceConfig_ in calConfigEquipment_)
                                {
                                    if (!equipment_.Exists(i => i == sourceConfig_.ID))
                                    {
                                        filter1Equipment_.Add(sourceConfig_);
                                    }
                                }
                            }
                            else
                            {
                                // With no equipment on the temp calendar, every entry left after
                                // RemoveAt(0) is offered, in a new list.
                                filter1Equipment_ = new List<SystemConfig>(calConfigEquipment_);
                            }

                            if(filter1Equipment_ != null && filter1Equipment_.Count > 0)
                            {
                                // The clicked Position indexes filter1Equipment_, the same list
                                // the adapter shows.
                                recordSelectorGridView_.Adapter = new SystemConfigGridAdapter(this, filter1Equipment_);

                                recordSelectorGridView_.ItemClick += (gridView_ItemClick, gridView_EventArgs) =>
                                {
                                    Action calendarActionType = () =>
                                    {
                                        try
                                        {
                                            SystemConfig configData_ = filter1Equipment_[gridView_EventArgs.Position];
                                            if (configData_ != null)
                                            {
                                                // The equipment row is added only when
                                                // InsertEquipmentOnSelectedTempCalendar returns
                                                // true.
                                                if (CalendarViewModel.InsertEquipmentOnSelectedTempCalendar(configData_.ID))
                                                {
                                                    // The row is typed as Equipment and goes into the
                                                    // equipment layout of the fragment's View.
                                                    AddConfigToView(Calendar_Appointment_Type.Equipment, configData_.ID, configData_.Name, View.FindViewById<LinearLayout>(Resource.Id.calendarEditorView_AddEquipmentsLayout));
                                                }
                                            }

                                            // An exception raised before this line skips the
                                            // dismiss, so the dialog stays open.
                                            recordSelectorDialog_.Dismiss();
                                        }
                                        catch (Exception ex)
                                        {
                                            //BaseException
                                            String exceptionMessage = "Error in " + GlobalConstants.CalendarEditorFragment_String + ".Button_AddFacilities_Click (ItemClick): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
                                        }
                                    };
                                    DataUtil.RunActionOnUiThread(Activity, calendarActionType);
                                };
                            }
                        }
                        else
                        {
                            recordSelectorGridView_.Adapter = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                //BaseException
                String exceptionMessage = "Error in " + GlobalConstants.CalendarEditorFragment_String + ".Button_AddEquipment_Click: " + ex.Message + Environment.NewLine + ex.StackTrace;
                // Errors while building the equipment picker are reported here.
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        #endregion

        #region Recurring

        /// <summary>
        /// Eventhandler for the "Recurring Buttons"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_RecurringPattern_Click(object sender, EventArgs e)
        {
            // One handler serves all recurrence pattern buttons and tells them apart by resource
            // ID.
            try
            {
                // A sender that is not a Button makes the cast throw, which ends in the catch
                // below.
                Button pressedButton_ = (Button)sender;
                if(pressedButton_ != null)
                {
                    // Minutely, daily, weekly, monthly and yearly buttons map to their pattern;
                    // the monthly button maps to MonthlyRelative. An ID outside this chain leaves
                    // TempRecurrencePattern unchanged.
                    if (pressedButton_.Id == Resource.Id.calendarEditorView_MinutelyReccuringButton)
                    {
                        CalendarViewModel.TempRecurrencePattern = Calendar_RecurrencePattern.Minutely;
                    }
                    else if (pressedButton_.Id == Resource.Id.Calendar_Editor_DailyButton)
                    {
                        CalendarViewModel.TempRecurrencePattern = Calendar_RecurrencePattern.Daily;
                    }
                    else if (pressedButton_.Id == Resource.Id.Calendar_Editor_WeeklyButton)
                    {
                        CalendarViewModel.TempRecurrencePattern = Calendar_RecurrencePattern.Weekly;
                    }
                    else if (pressedButton_.Id == Resource.Id.Calendar_Editor_MonthlyButton)
                    {
                        CalendarViewModel.TempRecurrencePattern = Calendar_RecurrencePattern.MonthlyRelative;
                    }
                    else if (pressedButton_.Id == Resource.Id.Calendar_Editor_YearlyButton)
                    {
                        CalendarViewModel.TempRecurrencePattern = Calendar_RecurrencePattern.Yearly;
                    }
                    // Runs after every press, including one whose ID matched no branch, so the
                    // pattern part of the view is rebuilt from the current TempRecurrencePattern.
                    SetRecurringPatternComponent();
                }
            }
            catch (Exception ex)
            {
                //BaseException
                String exceptionMessage = "Error in " + GlobalConstants.CalendarEditorFragment_String + ".Button_RecurringPattern_Click: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Eventhandler for the "RecurringEnd Buttons"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_RecurringEnd_Click(object sender, EventArgs e)
        {
            // One handler serves the three recurrence end buttons and tells them apart by resource
            // ID.
            try
            {
                Button pressedButton_ = (Button)sender;
                if (pressedButton_ != null)
                {
                    // End-date button maps to By, no-end button to Forever, occurrences button to
                    // After; any other ID leaves TempRecurrenceEnd as it was.
                    if (pressedButton_.Id == Resource.Id.Calendar_Editor_RecurringEndDateButton)
                    {
                        CalendarViewModel.TempRecurrenceEnd = Calendar_RecurrenceEnd.By;
                    }
                    else if (pressedButton_.Id == Resource.Id.Calendar_Editor_RecurringNoEndButton)
                    {
                        CalendarViewModel.TempRecurrenceEnd = Calendar_RecurrenceEnd.Forever;
                    }
                    else if (pressedButton_.Id == Resource.Id.Calendar_Editor_RecurringOccurrencesButton)
                    {
                        CalendarViewModel.TempRecurrenceEnd = Calendar_RecurrenceEnd.After;
                    }
                    // Refreshes the range-of-recurrence part of the view from the current
                    // TempRecurrenceEnd, whether or not a branch above matched.
                    SetRangeOfRecurrence();
                }
            }
            catch (Exception ex)
            {
                //BaseException
                String exceptionMessage = "Error in " + GlobalConstants.CalendarEditorFragment_String + ".Button_RecurringEnd_Click: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }
        #endregion

        #region Popup Menus

        /// <summary>
        /// Eventhandler for the "DropDowns" (PopupMenus)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DropDown_WithMenu_Click(object sender, EventArgs e)
        {
            try
            {
                // Every drop-down arrow that uses this handler is an ImageView; the sender's ID
                // decides which menu and which item handler are used.
                ImageView dropDownSender_ = (ImageView)sender;
                if (dropDownSender_ != null)
                {
                    // Both stay null unless a branch below sets them, which is how an unmatched ID
                    // or an empty config list ends the method without showing a menu.
                    EventHandler<PopupMenu.MenuItemClickEventArgs> clickAction = null;
                    PopupMenu dropDownMenu_ = null;
                    if (dropDownSender_.Id == Resource.Id.imageView_DropDownWithMenu_CalendarEditorView_)
                    {
                        clickAction = DropDownAction_Kind;
                        // The kind menu is built from the New_CalendarEditor enum; its item
                        // handler casts the clicked ItemId back to that enum.
                        dropDownMenu_ = RS_PopupMenu.CreatePopupMenu(new PopupMenu(this.Activity, dropDownSender_), typeof(New_CalendarEditor), true);
                    }
                    else if (dropDownSender_.Id == Resource.Id.img_appointmentType)
                    {
                        // The label menu is built from the global label configs and is shown only
                        // while that list has entries; DropDownAction_Type later matches the
                        // clicked ItemId against each label's UUID.
                        List<SystemConfig> calConfigLabels_ = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.CalConfigLabels;
                        if (calConfigLabels_ != null && calConfigLabels_.Count > 0)
                        {
                            clickAction = DropDownAction_Type;
                            dropDownMenu_ = RS_PopupMenu.CreateSystemConfigPopupMenu(new PopupMenu(this.Activity, dropDownSender_), calConfigLabels_);
                        }
                    }
                    else if (dropDownSender_.Id == Resource.Id.img_showAs)
                    {
                        // The show-as menu is built from the global status configs and, like the
                        // label menu, is skipped when that list is null or empty.
                        List<SystemConfig> calConfigStatuses_ = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.CalConfigStatuses;
                        if (calConfigStatuses_ != null && calConfigStatuses_.Count > 0)
                        {
                            clickAction = DropDownAction_ShowAs;
                            dropDownMenu_ = RS_PopupMenu.CreateSystemConfigPopupMenu(new PopupMenu(this.Activity, dropDownSender_), calConfigStatuses_);
                        }
                    }
                    else if (dropDownSender_.Id == Resource.Id.imageView_DropDownWithMenu_Status_CalendarEditorView_)
                    {
                        clickAction = DropDownAction_InvitationState;
                        // The invitation status menu is built from the CalendarInvitationStatus
                        // enum.
                        dropDownMenu_ = RS_PopupMenu.CreatePopupMenu(new PopupMenu(this.Activity, dropDownSender_), typeof(CalendarInvitationStatus), true);
                    }
                    else if (dropDownSender_.Id == Resource.Id.recOccurrence_DropdownArrow)
                    {
                        clickAction = DropDownAction_MonthlyRecurrenceByDay;
                        // The monthly occurrence menu is built from Calendar_RecurrenceOccurrence,
                        // with the same third argument as the kind and status menus.
                        dropDownMenu_ = RS_PopupMenu.CreatePopupMenu(new PopupMenu(this.Activity, dropDownSender_), typeof(Calendar_RecurrenceOccurrence), true);
                        // The first item of the built menu is hidden, so it cannot be picked; the
                        // other recurrence menus below do the same.
                        dropDownMenu_.Menu.GetItem(0).SetVisible(false);
                    }
                    else if (dropDownSender_.Id == Resource.Id.dayOfTheWeek_DropdownArrow)
                    {
                        clickAction = DropDownAction_MonthlyRecurrenceDayOfWeek;
                        // The day-of-week menus pass false as the third argument, unlike the
                        // occurrence menus.
                        dropDownMenu_ = RS_PopupMenu.CreatePopupMenu(new PopupMenu(this.Activity, dropDownSender_), typeof(Calendar_RecurrenceDayOfWeekType), false);
                        dropDownMenu_.Menu.GetItem(0).SetVisible(false);
                    }
                    else if (dropDownSender_.Id == Resource.Id.year_recOccurrence_DropdownArrow)
                    {
                        clickAction = DropDownAction_YearlyRecurrenceByDay;
                        // The yearly occurrence menu uses the same enum and hidden first item as
                        // the monthly one, but a separate item handler.
                        dropDownMenu_ = RS_PopupMenu.CreatePopupMenu(new PopupMenu(this.Activity, dropDownSender_), typeof(Calendar_RecurrenceOccurrence), true);
                        dropDownMenu_.Menu.GetItem(0).SetVisible(false);
                    }
                    else if (dropDownSender_.Id == Resource.Id.year_dayOfTheWeek_DropdownArrow)
                    {
                        clickAction = DropDownAction_YearlyRecurrenceDayOfWeek;
                        dropDownMenu_ = RS_PopupMenu.CreatePopupMenu(new PopupMenu(this.Activity, dropDownSender_), typeof(Calendar_RecurrenceDayOfWeekType), false);
                        dropDownMenu_.Menu.GetItem(0).SetVisible(false);
                    }
                    else if (dropDownSender_.Id == Resource.Id.year_recMonth_DropdownArrow)
                    {
                        clickAction = DropDownAction_YearlyRecurrenceMonthOfYear;
                        // The month-of-year menu is built from Calendar_RecurrenceMonthOfYearType,
                        // with its first item hidden.
                        dropDownMenu_ = RS_PopupMenu.CreatePopupMenu(new PopupMenu(this.Activity, dropDownSender_), typeof(Calendar_RecurrenceMonthOfYearType), false);
                        dropDownMenu_.Menu.GetItem(0).SetVisible(false);
                    }

                    // Reached with nulls when the sender's ID matched no branch or a required
                    // config list was empty; nothing is shown then.
                    if (dropDownMenu_ == null || clickAction == null)
                        return;

                    if (dropDownMenu_ != null || clickAction != null)
                    {
                        // A new PopupMenu is created on each click, so the handler is attached
                        // once per menu and subscriptions do not pile up across clicks.
                        dropDownMenu_.MenuItemClick += clickAction;
                        dropDownMenu_.Show();
                    }
                }
            }
            catch (Exception ex)
            {
                //BaseException
                String exceptionMessage = "Error in " + GlobalConstants.CalendarEditorFragment_String + ".DropDown_CalendarEditorView_Click: " + ex.Message + Environment.NewLine + ex.StackTrace;
                // Errors while building or showing any drop-down menu are reported here.
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Eventhandler for the PupUpMenu "Kind Menu"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="menuItemClickEventArgs"></param>
        private void DropDownAction_Kind(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs)
        {
            try
            {
                // The sender is the popup menu itself, which is dismissed at the end once a kind
                // has been applied.
                PopupMenu popupMenu = (PopupMenu)sender;
                // The clicked item's ItemId is read as a New_CalendarEditor value.
                int popUpId = menuItemClickEventArgs.Item.ItemId;

                // Nullable so that a negative ItemId can be told apart from a real kind.
                New_CalendarEditor? calendarKind_ = null;
                if (popUpId >= 0)
                {
                    // A cast does not check that the number matches a declared member of the enum,
                    // so any non-negative ItemId is accepted here.
                    calendarKind_ = (New_CalendarEditor)popUpId;
                }

                // For a negative ItemId the method returns before the dismiss below, so the menu
                // is not dismissed by this handler.
                if (calendarKind_ == null)
                    return;

                if (calendarKind_ != null)
                {
                    // Birthday kind sets the Birthday appointment type; otherwise the type is None
                    // when the selected book is personal and Group for any other book.
                    if (calendarKind_ == New_CalendarEditor.New_Birthday)
                    {
                        CalendarViewModel.SelectedTempCalendar.AppointmentType = (byte)Calendar_Appointment_Type.Birthday;
                    }
                    else if (CalendarViewModel.IsSelectedBookPersonal())
                    {
                        CalendarViewModel.SelectedTempCalendar.AppointmentType = (byte)Calendar_Appointment_Type.None;
                    }                    
                    else
                    {
                        CalendarViewModel.SelectedTempCalendar.AppointmentType = (byte)Calendar_Appointment_Type.Group;
                    }

                    // The label shown for the kind is the enum's description text from DataUtil,
                    // not the member name.
                    String calendarKind_StringValue_ = DataUtil.GetDescriptionFromEnum(calendarKind_);
                    View.FindViewById<TextView>(Resource.Id.calendarEditorView_CalendarKind_TextView).Text = calendarKind_StringValue_;

                    // The editor's data is reloaded after the appointment type changes, so views
                    // that depend on the type pick up the new value.
                    LoadCalendarData();
                }

                // The menu is closed only after the kind has been applied and the editor reloaded.
                popupMenu.Dismiss();
            }
            catch(Exception ex)
            {
                //BaseException
                String exceptionMessage = "Error in " + GlobalConstants.CalendarEditorFragment_String + ".DropDownAction_Kind: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Eventhandler for the PupUpMenu "Type Menu"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="menuItemClickEventArgs"></param>
        private void DropDownAction_Type(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs)
        {
            try
            {
                PopupMenu popupMenu = (PopupMenu)sender;
                // The ItemId is treated as a label UUID, because the label menu is built from
                // SystemConfig entries and the lookup below compares against UUID.
                int uuid_ = menuItemClickEventArgs.Item.ItemId;

                SystemConfig selectedSystemConfig_ = null;
                List<SystemConfig> calConfigLabels_ = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.CalConfigLabels;
                if (calConfigLabels_ != null && calConfigLabels_.Count > 0)
                {
                    // Find returns the first label whose UUID equals the ItemId, or null if none
                    // does. Example: labels with UUIDs {4, 7} and ItemId 7 select the second
                    // label.
                    selectedSystemConfig_ = calConfigLabels_.Find(i => i.UUID == uuid_);
                }

                // With no matching label the handler returns before the dismiss, leaving LabelID
                // and the text unchanged.
                if (selectedSystemConfig_ == null)
                    return;

                if (selectedSystemConfig_ != null)
                {
                    String calendarType_StringValue_ = selectedSystemConfig_.Name;
                    if(String.IsNullOrEmpty(calendarType_StringValue_))
                    {
                        // A label with a null or empty name is shown as "-" so the type field is
                        // never left blank.
                        calendarType_StringValue_ = "-";
                    };

                    // The temp calendar stores the label's ID, while the match above used its
                    // UUID; the text view shows the name or the "-" placeholder.
                    CalendarViewModel.SelectedTempCalendar.LabelID = selectedSystemConfig_.ID;
                    View.FindViewById<TextView>(Resource.Id.text_appointmentType).Text = calendarType_StringValue_;
                }

                // The menu is closed only after a matching label has been stored and shown.
                popupMenu.Dismiss();
            }
            catch (Exception ex)
            {
                //BaseException
                String exceptionMessage = "Error in " + GlobalConstants.CalendarEditorFragment_String + ".DropDownAction_Type: " + ex.Message + Environment.NewLine + ex.StackTrace;
                // Errors while applying a chosen label are reported here.
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        #endregion
        #endregion
    }
}
