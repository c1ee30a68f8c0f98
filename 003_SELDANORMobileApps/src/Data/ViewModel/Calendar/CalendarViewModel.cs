/*
 * Static, process-wide state and helper calls behind the calendar screens. It holds the selected
 * date, book, calendar and appointment, and a cloned working calendar that the editor changes
 * before saving. The Prepair methods fill that working copy and set the user's rights.
 * SaveCalendar then sends it through the transfer queue, local storage and appointment generation
 * on the background service held by BaseSystemData. Fragment back-navigation runs through a list
 * of visited fragments, and broadcast updates are sent on to the visible calendar fragment. Every
 * method catches its own exceptions, reports them through ExceptionLayer and returns a default
 * result instead of throwing.
 */
using SELDANOR.MobileApps.Data.Layer.Calendar;
using SELDANOR.MobileData.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using Action = SELDANOR.MobileData.Enums.Action;
using ClientEnums = SELDANOR.MobileApps.Data.Base.ClientEnums;

namespace SELDANOR.MobileApps.Data.ViewModel.Calendar
{
    /// <summary>
    /// All members are static, so one set of selections and editor flags is shared by every screen
    /// and thread that touches the calendar for the life of the process.
    /// </summary>
    public static class CalendarViewModel
    {
        #region Calendar Edit Mode
        /// <summary>
        /// Starts as None. SaveCalendar reads it to choose Create or Update, and
        /// IsComponentEditable reads it to decide whether fields may be edited. PrepairNewCalendar
        /// is the only method here that sets it.
        /// </summary>
        private static ClientEnums.SelectedMode_CalendarEditor calendarEditMode = ClientEnums.SelectedMode_CalendarEditor.None;
        public static ClientEnums.SelectedMode_CalendarEditor CalendarEditMode
        {
            get
            {
                return calendarEditMode;
            }
            set
            {
                calendarEditMode = value;
            }
        }
        /// <summary>
        /// Android date picked in the calendar view. PrepairNewCalendar converts it to a DateTime
        /// and uses it as the start of a new entry, so it must be set before that call.
        /// </summary>
        private static Java.Util.Date selectedDate = null;
        public static Java.Util.Date SelectedDate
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
        /// Concrete appointment picked in the list. PrepairOccurrenceForEditing matches its
        /// RecurrenceIndex against the working calendar's exceptions, so it must be set before
        /// editing a single occurrence.
        /// </summary>
        private static MobileData.DataObjects.Calendar.Appointment selectedAppointment = null;
        public static MobileData.DataObjects.Calendar.Appointment SelectedAppointment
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
        /// <summary>
        /// Stored calendar that the Prepair methods clone. If it is null, calling Clone throws
        /// NullReferenceException, which is caught, and the Prepair method returns false.
        /// </summary>
        private static MobileData.DataObjects.Calendar.Calendar selectedCalendar = null;
        public static MobileData.DataObjects.Calendar.Calendar SelectedCalendar
        {
            get
            {
                return selectedCalendar;
            }
            set
            {
                selectedCalendar = value;
            }
        }
        /// <summary>
        /// Working copy that the editor changes. The Prepair methods replace it with a clone, or a
        /// new object for a new entry, and the invitation, facility and equipment helpers change
        /// its lists in place. ClearSelectedTempCalendar sets it back to null.
        /// </summary>
        private static MobileData.DataObjects.Calendar.Calendar selectedTempCalendar = null;
        public static MobileData.DataObjects.Calendar.Calendar SelectedTempCalendar
        {
            get
            {
                return selectedTempCalendar;
            }
            set
            {
                selectedTempCalendar = value;
            }
        }
        /// <summary>
        /// Exception record for the one occurrence being edited. It is set or cleared by
        /// PrepairOccurrenceForEditing and cleared by ClearSelectedTempCalendar.
        /// </summary>
        private static MobileData.DataObjects.Calendar.CalendarException selectedTempCalendarException = null;
        public static MobileData.DataObjects.Calendar.CalendarException SelectedTempCalendarException
        {
            get
            {
                return selectedTempCalendarException;
            }
            set
            {
                selectedTempCalendarException = value;
            }
        }
        #endregion

        #region Calendar Appointment
        /// <summary>
        /// Holds the last result built by the SelectedAppointments getter. That result is returned
        /// again whenever a rebuild is skipped because the service has no appointments.
        /// </summary>
        private static List<MobileData.DataObjects.Calendar.Appointment> selectedAppointments = new List<MobileData.DataObjects.Calendar.Appointment>();
        /// <summary>
        /// Not cached: each read calls GetAppointmentsFromBackroundService and gets a new copy of
        /// the list, or null when the service is missing or has no appointments.
        /// </summary>
        public static List<MobileData.DataObjects.Calendar.Appointment> AllAppointments
        {
            get
            {
                return GetAppointmentsFromBackroundService();
            }
        }
        public static List<MobileData.DataObjects.Calendar.Appointment> SelectedAppointments
        {
            get
            {
                // The filter is rebuilt under the shared calendar lock, so two readers never fill
                // the backing list at the same time. The setter below does not take the lock.
                lock (CalendarLockObject)
                {
                    try
                    {
                        List<MobileData.DataObjects.Calendar.Appointment> allAppointments = AllAppointments;

                        // When the service gives null or an empty list, no rebuild happens and the
                        // previous filtered list is returned as it was. For example, a list of 5
                        // built earlier still comes back after the service has emptied.
                        if (allAppointments != null && allAppointments.Count > 0)
                        {
                            // A new list is made for each rebuild rather than clearing the old
                            // one, so a caller still holding the previous result does not see it
                            // change.
                            selectedAppointments = new List<MobileData.DataObjects.Calendar.Appointment>();
                            foreach (MobileData.DataObjects.Calendar.Appointment appointment in allAppointments)
                            {
                                // Keeps only appointments whose OwnerID equals the selected book's
                                // ID. With no book selected, nothing passes and the result is
                                // empty.
                                if (IsAppointmentInSelectedBook(appointment))
                                {
                                    selectedAppointments.Add(appointment);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The same reporting pattern is used throughout: message text, stack trace
                        // and a true flag go to CreateExceptionNotification, and the getter still
                        // returns whatever list it has.
                        var exNot = "Error in SELDANOR.MobileApps.Data.ViewModel.Client.AdressesViewModel.FilteredAdresses: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                        Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
                    }
                }
                // Returned after the lock is released, so the caller reads the list without
                // holding the lock.
                return selectedAppointments;
            }
            set
            {
                selectedAppointments = value;
            }
        }
        /// <summary>
        /// Plain storage. Nothing in this class computes or reads it; other code stores search
        /// results here.
        /// </summary>
        private static List<MobileData.DataObjects.Calendar.Appointment> filteredAppointments = new List<MobileData.DataObjects.Calendar.Appointment>();
        public static List<MobileData.DataObjects.Calendar.Appointment> FilteredAppointments
        {
            get
            {
                return filteredAppointments;
            }
            set
            {
                filteredAppointments = value;
            }
        }

        #endregion

        #region Calendar Access Books
        private static List<MobileData.DataObjects.Books.IAccessBook> accessBooks = new List<MobileData.DataObjects.Books.IAccessBook>();
        public static List<MobileData.DataObjects.Books.IAccessBook> AccessBooks
        {
            get
            {
                try
                {
                    // Loaded on first use from the user's CalBooks and reloaded only while the
                    // list is empty. If CalBooks is empty, the copy is tried again on every read.
                    // If CalBooks is null, AddRange throws ArgumentNullException, which is caught,
                    // and the empty list is returned.
                    if (accessBooks == null || accessBooks.Count == 0)
                    {
                        accessBooks = new List<MobileData.DataObjects.Books.IAccessBook>();
                        accessBooks.AddRange(Data.ViewModel.Config.UserConfigViewModel.UserConfig.CalBooks);
                    }
                }
                catch (Exception ex)
                {
                    var exNot = "Error in  SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.AccessBooks: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                    Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
                }
                return accessBooks;
            }
        }
        /// <summary>
        /// The book whose calendar is shown. Many methods call ID() or Name() on it without
        /// checking for null. Those calls then throw, the exception is caught and the method fails
        /// with its default result.
        /// </summary>
        private static MobileData.DataObjects.Books.IAccessBook selectedAccessBook = null;
        public static MobileData.DataObjects.Books.IAccessBook SelectedAccessBook
        {
            get
            {
                return selectedAccessBook;
            }
            set
            {
                selectedAccessBook = value;
            }
        }
        public static List<string> PropertiesToSearch
        {
            get
            {
                // A new list with the two property names is built on each read, so a caller can
                // change its copy without affecting other callers.
                List<string> propertiesToSearch = new List<string>();
                try
                {
                    propertiesToSearch.Add("Subject");
                    propertiesToSearch.Add("Description");
                }
                catch (Exception ex)
                {
                    var exNot = "Error in  SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.PropertiesToSearch: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                    Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
                }
                return propertiesToSearch;
            }
        }

        #endregion

        #region User Rights On Selected Calendar
        /// <summary>
        /// Starts as Not_Editable. SetProperty_CanUserEditOrSetStateOnSelectedCalendar recomputes
        /// it for existing entries, and PrepairNewCalendar sets CanEdit directly. It then decides
        /// IsInEditMode and IsComponentEditable.
        /// </summary>
        private static ClientEnums.CanEdit_CalendarEditor userRightsOnSelectedCalendar = ClientEnums.CanEdit_CalendarEditor.Not_Editable;
        public static ClientEnums.CanEdit_CalendarEditor UserRightsOnSelectedCalendar
        {
            get
            {
                return userRightsOnSelectedCalendar;
            }
            set
            {
                userRightsOnSelectedCalendar = value;
            }
        }
        #endregion

        #region Calendar Data Layer
        private static CalendarDataLayer calDataLayer = null;
        public static CalendarDataLayer CalDataLayer
        {
            get
            {
                // Created on first read and reused after that. In this class it serves only as the
                // fallback lookup in GetCalendar when the service's cached calendar list is empty.
                if (calDataLayer == null)
                {
                    calDataLayer = new CalendarDataLayer();
                }
                return calDataLayer;
            }
        }
        #endregion

        #region Main Fragment
        private static Android.App.Fragment mainFragment = null;
        public static Android.App.Fragment MainFragment
        {
            get
            {
                return mainFragment;
            }
            set
            {
                // Null assignments are ignored, so once a fragment is stored it cannot be cleared
                // through this property; only another non-null fragment replaces it.
                if (value != null)
                {
                    mainFragment = value;
                }
            }
        }
        #endregion

        #region Gridview First Visible Position
        /// <summary>
        /// Remembered scroll position of the calendar grid. It is kept here so a recreated view can
        /// return to the same row.
        /// </summary>
        private static int gridViewFirstVisiblePosition = 0;
        public static int GridViewFirstVisiblePosition
        {
            get
            {
                return gridViewFirstVisiblePosition;
            }
            set
            {
                gridViewFirstVisiblePosition = value;
            }
        }
        #endregion

        #region Visited Fragments
        private static List<Android.App.Fragment> visitedFragments = new List<Android.App.Fragment>();
        public static List<Android.App.Fragment> VisitedFragments
        {
            get
            {
                // Never returns null: an empty or null list is replaced with a new empty one. This
                // lets ResetVisitedFragments set the property to null without breaking later
                // reads.
                if (visitedFragments == null || visitedFragments.Count == 0)
                {
                    visitedFragments = new List<Android.App.Fragment>();
                }
                return visitedFragments;
            }
            set
            {
                visitedFragments = value;
            }
        }
        #endregion

        #region Firsttime Check
        /// <summary>
        /// Starts as true and is only stored here. Other code reads and clears it to tell the first
        /// pass from later ones.
        /// </summary>
        private static bool firstTimeCheck = true;
        public static bool FirstTimeCheck
        {
            get
            {
                return firstTimeCheck;
            }
            set
            {
                firstTimeCheck = value;
            }
        }
        #endregion

        #region Thread Safe Lock
        /// <summary>
        /// There is no setter and the field is never set to null in this class, so every caller
        /// locks the same object for the whole process.
        /// </summary>
        private static object calendarLockObject = new object();
        public static object CalendarLockObject
        {
            get
            {
                if (calendarLockObject == null) { calendarLockObject = new object(); }
                return calendarLockObject;
            }
        }
        #endregion

        #region Boolean Prediction If In SearchMode
        /// <summary>
        /// Plain flag for the search mode. Nothing in this class reads it.
        /// </summary>
        public static bool IsSearchMode { get; set; } = false;
        #endregion

        #region Boolean Prediction If In New Journal View
        /// <summary>
        /// Plain flag. Nothing in this class reads it.
        /// </summary>
        private static bool isNewJournalView = false;
        public static bool IsNewJournalView
        {
            get
            {
                return isNewJournalView;
            }
            set
            {
                isNewJournalView = value;
            }
        }
        #endregion

        #region Boolean Prediction If Component Is Editable
        private static bool isComponentEditable = false;
        public static bool IsComponentEditable
        {
            get
            {
                try
                {
                    // Computed on every read from rights and mode. With CanEdit, New_Calendar,
                    // Edit_Series or Edit_Appointment gives true and Edit_Occurance gives false.
                    // With CanEdit and any other mode, such as None, the field is not changed and
                    // the previous result is returned. Any right other than CanEdit gives false.
                    if (UserRightsOnSelectedCalendar == ClientEnums.CanEdit_CalendarEditor.CanEdit)
                    {
                        if (CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.New_Calendar ||
                            CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Series ||
                            CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Appointment)
                        {
                            isComponentEditable = true;
                        }
                        else if (CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Occurance)
                        {
                            isComponentEditable = false;
                        }
                    }
                    else
                    {
                        isComponentEditable = false;
                    }
                }
                catch (Exception ex)
                {
                    var exNot = "Error in SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.IsComponentEditable: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                    Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
                }
                return isComponentEditable;
            }
        }
        #endregion

        #region Recurren AppointmentHolder
        private static MobileData.Enums.Calendar_RecurrencePattern tempRecurrencePattern = MobileData.Enums.Calendar_RecurrencePattern.None;
        public static MobileData.Enums.Calendar_RecurrencePattern TempRecurrencePattern
        {
            get
            {
                // Filled once from the working calendar, when that calendar is recurring and the
                // stored pattern is still None. After that the stored value wins until it is set
                // back to None, which lets the next read copy it from the working calendar again.
                if (SelectedTempCalendar != null && SelectedTempCalendar.IsRecurring && tempRecurrencePattern == MobileData.Enums.Calendar_RecurrencePattern.None)
                { tempRecurrencePattern = (MobileData.Enums.Calendar_RecurrencePattern)SelectedTempCalendar.RP; }
                return tempRecurrencePattern;
            }
            set
            {
                tempRecurrencePattern = value;
            }
        }
        private static MobileData.Enums.Calendar_RecurrenceEnd tempRecurrenceEnd = MobileData.Enums.Calendar_RecurrenceEnd.None;
        public static MobileData.Enums.Calendar_RecurrenceEnd TempRecurrenceEnd
        {
            get
            {
                // Same one-time fill as the pattern above, using the working calendar's REnd value
                // cast to the end enum.
                if (SelectedTempCalendar != null && SelectedTempCalendar.IsRecurring && tempRecurrenceEnd == MobileData.Enums.Calendar_RecurrenceEnd.None)
                { tempRecurrenceEnd = (MobileData.Enums.Calendar_RecurrenceEnd)SelectedTempCalendar.REnd; }
                return tempRecurrenceEnd;
            }
            set
            {
                tempRecurrenceEnd = value;
            }
        }
        #endregion

        #region Edit Mode
        /// <summary>
        /// Set by the Prepair methods and cleared by ClearSelectedTempCalendar.
        /// NavigateToNextFragment reads it to choose between cancelling the editor and going back
        /// one screen.
        /// </summary>
        private static bool isInEditMode = false;
        public static bool IsInEditMode
        {
            get
            {
                return isInEditMode;
            }
            set
            {
                isInEditMode = value;
            }
        }
        #endregion

        #region Methods
        public static List<MobileData.DataObjects.Calendar.Calendar> GetCalendarEntriesFromService()
        {
            List<MobileData.DataObjects.Calendar.Calendar> calendarEntries = new List<MobileData.DataObjects.Calendar.Calendar>();
            try
            {
                SELDANOR.MobileApps.Services.Backround.System5Service mobileBackroundServices = Base.BaseSystemData.System5MobileBackroundServices;
            }
            catch (Exception ex)
            {
                var exNot = "Error in SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.GetCalendarEntriesFromService: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
            }
            return calendarEntries;
        }
        public static List<MobileData.DataObjects.Calendar.Appointment> GetAppointmentsFromBackroundService()
        {
            // Stays null unless the service exists and holds at least one appointment, so callers
            // must check for null as well as for an empty list.
            List<MobileData.DataObjects.Calendar.Appointment> appointments = null;
            try
            {
                if (Base.BaseSystemData.System5MobileBackroundServices != null)
                {
                    List<MobileData.DataObjects.Calendar.Appointment> allAppointments = Base.BaseSystemData.System5MobileBackroundServices.AppointDataLayer.Appointments;
                    if (allAppointments != null && allAppointments.Count > 0)
                    {
                        // The service's list is copied into a new list, so callers can iterate or
                        // change the result without touching the service's own list.
                        appointments = new List<MobileData.DataObjects.Calendar.Appointment>(allAppointments);
                    }
                }
            }
            catch (Exception ex)
            {
                var exNot = "Error in SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.GetAllAppointmentsFromBackroundService: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
            }
            return appointments;
        }
        public static bool InsertOrReplaceCalendarEntrie(MobileData.DataObjects.Calendar.Calendar calendar, bool replaceOnStorage = false)
        {
            bool isCreated = false;
            try
            {
                if (Base.BaseSystemData.System5MobileBackroundServices != null)
                {
                    // Forwards to the service's calendar data layer. It returns false when the
                    // service is missing or the call throws. With replaceOnStorage true,
                    // SaveCalendar asks the layer to overwrite the stored record.
                    isCreated = Base.BaseSystemData.System5MobileBackroundServices.CalDataLayer.InsertOrReplaceCalendarEntrie(calendar, replaceOnStorage);
                }
            }
            catch (Exception ex)
            {
                var exNot = "Error in SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.InsertOrReplaceCalendarEntrie: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
            }
            return isCreated;
        }
        public static bool DeleteCalendar(MobileData.DataObjects.Calendar.Calendar calendar, bool deleteRoot = false)
        {
            bool deleted = false;
            try
            {
                if (Base.BaseSystemData.System5MobileBackroundServices != null)
                {
                    // The calendar record is deleted first, and its appointments only if that
                    // succeeds. The returned value is the result of the appointment deletion, so
                    // true means both steps succeeded.
                    deleted = Base.BaseSystemData.System5MobileBackroundServices.CalDataLayer.DeleteCalendar(calendar, deleteRoot);
                    if (deleted)
                    {
                        deleted = Base.BaseSystemData.System5MobileBackroundServices.AppointDataLayer.DeleteAppointmentsByCalendarId(calendar.ID, deleteRoot);
                    }
                }
            }
            catch (Exception ex)
            {
                var exNot = "Error in SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.DeleteCalendar: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
            }
            return deleted;
        }
        public static bool DeleteAppointmentsByCalendarId(Guid calendarId, bool deleteRoot)
        {
            bool deleted = false;
            try
            {
                if (Base.BaseSystemData.System5MobileBackroundServices != null)
                {
                    // Forwards to the service's appointment data layer. It returns false when the
                    // service is missing or the call throws.
                    deleted = Base.BaseSystemData.System5MobileBackroundServices.AppointDataLayer.DeleteAppointmentsByCalendarId(calendarId, deleteRoot);
                }
            }
            catch (Exception ex)
            {
                var exNot = "Error in SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.DeleteAppointmentsByCalendarId: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
            }
            return deleted;
        }
        public static bool SaveCalendar(MobileData.DataObjects.Calendar.Calendar calendar)
        {
            bool isExecuted = false;
            try
            {
                if (calendar != null)
                {
                    // Edit_Series, Edit_Occurance and Edit_Appointment map to Update, and
                    // New_Calendar maps to Create. Any other mode keeps Action.None, which is
                    // passed on with an empty description.
                    Action action = Action.None;
                    if (CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Series ||
                        CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Occurance ||
                        CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.Edit_Appointment)
                    {
                        action = Action.Update;
                    }
                    else if (CalendarEditMode == ClientEnums.SelectedMode_CalendarEditor.New_Calendar)
                    {
                        action = Action.Create;
                    }

                    // The steps run in a chain: queue, then local insert or replace, then
                    // appointment generation. Each step runs only if the previous one returned
                    // true, so a failed step stops the ones after it.
                    if (SetCalendarToTransferQueue(calendar, action))
                    {
                        // Set to Guid.Empty just before the local write, so the stored record
                        // carries the cleared value.
                        calendar.SYS_SYNC = Guid.Empty;

                        if (InsertOrReplaceCalendarEntrie(calendar, true))
                        {
                            if (Base.BaseSystemData.System5MobileBackroundServices != null)
                            {
                                // isExecuted becomes true only here, so true means every step from
                                // queueing to appointment generation succeeded.
                                isExecuted = Base.BaseSystemData.System5MobileBackroundServices.AppointDataLayer.CreateAppointmentsFromCalendar(calendar);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var exNot = "Error in SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.SaveCalendar: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
            }
            return isExecuted;
        }
        public static bool SetCalendarToTransferQueue(MobileData.DataObjects.Calendar.Calendar newCalendar, Action action)
        {
            bool isExecuted = false;
            try
            {
                // A null calendar returns false without contacting the service. A null service,
                // null Subject or null selected book throws inside the try, which is caught, and
                // the method returns false.
                if (newCalendar != null)
                {
                    string tqDescription = string.Empty;
                    // A description is only set for Create, Update and Delete. It is the matching
                    // constant followed by the subject. For example, Update on a calendar with
                    // subject "Review" gives the update constant followed by "Review".
                    if (action == Action.Create) { tqDescription = Base.GlobalConstants.DescriptionForTQLogs_NewCalendar; }
                    else if (action == Action.Update) { tqDescription = Base.GlobalConstants.DescriptionForTQLogs_UpdatedCalendar; }
                    else if (action == Action.Delete) { tqDescription = Base.GlobalConstants.DescriptionForTQLogs_DeletedCalendar; }
                    if (!string.IsNullOrEmpty(tqDescription)) { tqDescription += newCalendar.Subject.ToString(); }

                    // The queue entry is keyed by the calendar's ID, Guid.Empty as the second ID
                    // and the selected book's ID, so a book must be selected before saving.
                    isExecuted = Base.BaseSystemData.System5MobileBackroundServices.TransqDataLayer.SetTransferQueue(action,Rec_Type.Calendar, newCalendar.ID, Guid.Empty,
                                 SelectedAccessBook.ID(), tqDescription);

                    if (isExecuted)
                    {
                        // The calendar is written to local storage only after the queue entry
                        // exists, and the timers are started only after both steps succeed.
                        isExecuted = Base.BaseSystemData.System5MobileBackroundServices.NewCalDataLayer.SetCalendarToLocalStorage(newCalendar);
                        if (isExecuted)
                        {
                            // When multithreaded transfer is on, the dedicated queue timer is
                            // started. Otherwise the last queue run is reset to DateTime.MinValue
                            // before the main timer starts, so any check of time since the last
                            // run sees the earliest possible value.
                            if (Base.BaseSystemData.DeviceData.MultithreadingDatatransfer)
                            {
                                Base.BaseSystemData.System5MobileBackroundServices.StartTransferQueueTimer();
                            }
                            else
                            {
                                Base.BaseSystemData.System5MobileBackroundServices.LastTransferQueueTimerRun = DateTime.MinValue;
                                Base.BaseSystemData.System5MobileBackroundServices.StartMainTimer();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var exNot = "Error in SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.SetCalendarToTransferQueue: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
            }
            return isExecuted;
        }
        public static bool PrepairNewCalendar()
        {
            bool isExecuted = false;
            try
            {
                // Mode and working calendar are set before anything that can throw. If a later
                // step fails, the method returns false, but the editor state is already switched
                // to a new entry.
                CalendarEditMode = ClientEnums.SelectedMode_CalendarEditor.New_Calendar;

                SelectedTempCalendar = new MobileData.DataObjects.Calendar.Calendar();

                // A personal book makes the current user the owner. Any other book makes that
                // book's ID and name the owner. With no book selected, IsSelectedBookPersonal
                // returns false and the else branch throws on the null book.
                if (IsSelectedBookPersonal())
                {
                    // Set Properties for Creating New Calendar
                    SelectedTempCalendar.AppointmentType = 0;
                    SelectedTempCalendar.OwnerID = Config.UserConfigViewModel.UserConfig.ID;
                    SelectedTempCalendar.Owner = Config.UserConfigViewModel.UserConfig.UserName;
                }
                else
                {
                    SelectedTempCalendar.AppointmentType = 8;
                    SelectedTempCalendar.OwnerID = SelectedAccessBook.ID();
                    SelectedTempCalendar.Owner = SelectedAccessBook.Name();
                }

                // The start comes from SelectedDate and the stop is 30 minutes later. For example,
                // a date of 09:00 gives a stop time of 09:30.
                SelectedTempCalendar.StartDate = Utils.DataUtil.ConvertJavaDateToSystemDateTime(SelectedDate);
                DateTime selectedDateAddMinute = SelectedTempCalendar.StartDate;

                SelectedTempCalendar.StopDate = selectedDateAddMinute.AddMinutes(30);

                // Set Rights
                UserRightsOnSelectedCalendar = ClientEnums.CanEdit_CalendarEditor.CanEdit;
                IsInEditMode = true;
                isExecuted = true;
            }
            catch (Exception ex)
            {
                var exNot = "Error in SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.PrepairOccurrenceForEditing: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
            }
            return isExecuted;
        }
        /// <summary>
        /// Makes an editable copy of SelectedCalendar for a non-recurring or whole-entry edit.
        /// CalendarEditMode is left as it is.
        /// </summary>
        public static bool PrepairAppointmentForEditing()
        {
            bool isExecuted = false;
            try
            {
                // Cloning keeps the stored calendar unchanged until SaveCalendar writes the
                // working copy.
                SelectedTempCalendar = (MobileData.DataObjects.Calendar.Calendar)SelectedCalendar.Clone();
                if (SelectedTempCalendar != null)
                {
                    // Set Rights
                    SetProperty_CanUserEditOrSetStateOnSelectedCalendar();

                    // Prepair Edit 
                    IsInEditMode = UserRightsOnSelectedCalendar != ClientEnums.CanEdit_CalendarEditor.Not_Editable;

                    isExecuted = true;
                }
            }
            catch (Exception ex)
            {
                var exNot = "Error in SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.PrepairAppointmentForEditing: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
            }
            return isExecuted;
        }
        public static bool PrepairOccurrenceForEditing()
        {
            bool isExecuted = false;
            try
            {
                SelectedTempCalendar = (MobileData.DataObjects.Calendar.Calendar)SelectedCalendar.Clone();
                // The clone is assigned before this check, so when the calendar is not recurring
                // or no appointment is selected, SelectedTempCalendar still holds the clone while
                // the method returns false.
                if (SelectedTempCalendar != null && SelectedTempCalendar.IsRecurring && SelectedAppointment != null)
                {
                    // Set Rights
                    SetProperty_CanUserEditOrSetStateOnSelectedCalendar();

                    // Set Exceptions
                    MobileData.DataObjects.Calendar.CalendarException calendarException = null;
                    if (SelectedTempCalendar.Exceptions != null && SelectedTempCalendar.Exceptions.Count > 0)
                    {
                        // Find returns the first exception whose RecurrenceIndex matches the
                        // selected appointment. For example, occurrence index 3 picks the stored
                        // exception with index 3, if there is one.
                        calendarException = SelectedTempCalendar.Exceptions.Find(i => i.RecurrenceIndex == SelectedAppointment.RecurrenceIndex);
                    }
                    // A new exception is built from the appointment only for users with CanEdit.
                    // For CanSet_State with no stored exception, SelectedTempCalendarException
                    // ends up null.
                    if (calendarException == null && UserRightsOnSelectedCalendar == ClientEnums.CanEdit_CalendarEditor.CanEdit)
                    {
                        // The new exception is only held in SelectedTempCalendarException; it is
                        // not added to the working calendar's Exceptions list here.
                        calendarException = CreateCalendarExceptionFromAppointment(SelectedAppointment);
                    }

                    if (calendarException != null)
                    {
                        SelectedTempCalendarException = calendarException;
                    }
                    else
                    {
                        SelectedTempCalendarException = null;
                    }

                    // Prepair Edit 
                    IsInEditMode = UserRightsOnSelectedCalendar != ClientEnums.CanEdit_CalendarEditor.Not_Editable;

                    isExecuted = true;
                }
            }
            catch (Exception ex)
            {
                var exNot = "Error in SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.PrepairOccurrenceForEditing: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
            }
            return isExecuted;
        }
        /// <summary>
        /// Same as PrepairAppointmentForEditing, but it returns false without setting rights when
        /// the cloned calendar is not recurring.
        /// </summary>
        public static bool PrepairSerieForEditing()
        {
            bool isExecuted = false;
            try
            {
                SelectedTempCalendar = (MobileData.DataObjects.Calendar.Calendar)SelectedCalendar.Clone();
                if (SelectedTempCalendar != null && SelectedTempCalendar.IsRecurring)
                {
                    // Set Rights
                    SetProperty_CanUserEditOrSetStateOnSelectedCalendar();

                    // Prepair Edit 
                    IsInEditMode = UserRightsOnSelectedCalendar != ClientEnums.CanEdit_CalendarEditor.Not_Editable;

                    isExecuted = true;
                }
            }
            catch (Exception ex)
            {
                var exNot = "Error in SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.PrepairSerieForEditing: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
            }
            return isExecuted;
        }
        public static void ClearSelectedTempCalendar()
        {
            try
            {
                // The working calendar is nulled before the recurrence values are reset to None.
                // Because it is null, the next reads of TempRecurrencePattern and
                // TempRecurrenceEnd do not fill themselves again.
                SelectedTempCalendar = null;
                SelectedTempCalendarException = null;
                IsInEditMode = false;
                TempRecurrencePattern = MobileData.Enums.Calendar_RecurrencePattern.None;
                TempRecurrenceEnd = MobileData.Enums.Calendar_RecurrenceEnd.None;
            }
            catch (Exception ex)
            {
                var exNot = "Error in SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.ClearSelectedTempCalendar: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
            }
        }
        /// <summary>
        /// Adds a configuration ID to the working calendar's invitations at most once. It returns
        /// true only when an ID was added, and false for a duplicate, a missing working calendar or
        /// an exception.
        /// </summary>
        public static bool InsertInvitationOnSelectedTempCalendar(Guid configID)
        {
            bool isReturn = false;
            try
            {
                if (SelectedTempCalendar != null)
                {
                    // An empty list is also replaced by a new one, so any other reference to the
                    // old empty list does not see the added ID.
                    if (SelectedTempCalendar.Invitations == null || SelectedTempCalendar.Invitations.Count == 0)
                    {
                        SelectedTempCalendar.Invitations = new List<Guid>();
                    }

                    if (SelectedTempCalendar.Invitations.Count > 0)
                    {
                        // Duplicates are rejected. For example, with [a, b], adding b returns
                        // false and the list stays [a, b].
                        if (!SelectedTempCalendar.Invitations.Exists(i => i == configID))
                        {
                            SelectedTempCalendar.Invitations.Add(configID);
                            isReturn = true;
                        }
                    }
                    else
                    {
                        SelectedTempCalendar.Invitations.Add(configID);
                        isReturn = true;
                    }
                }
            }
            catch (Exception ex)
            {
                var exNot = "Error in SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.InsertInvitationOnSelectedTempCalendar: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
            }
            return isReturn;
        }
        /// <summary>
        /// Removes an ID from the invitations. It returns true when the ID was present and removed,
        /// and false when the ID is absent or the list is null or empty.
        /// </summary>
        public static bool DeleteInvitationFromSelectedTempCalendar(Guid configID)
        {
            bool isReturn = false;
            try
            {
                if (SelectedTempCalendar != null && SelectedTempCalendar.Invitations != null &&
                    SelectedTempCalendar.Invitations.Count > 0 && SelectedTempCalendar.Invitations.Exists(i => i == configID))
                {
                    // List.Remove drops only the first match, so a list that holds the ID twice
                    // still contains it afterwards.
                    isReturn = SelectedTempCalendar.Invitations.Remove(configID);
                    if (isReturn && SelectedTempCalendar.Invitations.Exists(i => i == configID))
                    {
                        // If copies remain, the list is rebuilt without any of them. For example,
                        // [a, b, a] minus a gives [b, a] after Remove, and then [b] here. An empty
                        // result becomes a new empty list.
                        List<Guid> list = SelectedTempCalendar.Invitations.FindAll(i => i != configID);
                        if (list != null && list.Count > 0)
                        {
                            SelectedTempCalendar.Invitations = list;
                        }
                        else { SelectedTempCalendar.Invitations = new List<Guid>(); }
                    }
                }
            }
            catch (Exception ex)
            {
                var exNot = "Error in SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.DeleteInvitationFromSelectedTempCalendar: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
            }
            return isReturn;
        }
        /// <summary>
        /// Same add-once pattern as InsertInvitationOnSelectedTempCalendar, applied to the
        /// Facilities list. An empty list is replaced by a new one first.
        /// </summary>
        public static bool InsertFacilitieOnSelectedTempCalendar(Guid configID)
        {
            bool isReturn = false;
            try
            {
                if (SelectedTempCalendar != null)
                {
                    if (SelectedTempCalendar.Facilities == null || SelectedTempCalendar.Facilities.Count == 0)
                    {
                        SelectedTempCalendar.Facilities = new List<Guid>();
                    }

                    if (SelectedTempCalendar.Facilities.Count > 0)
                    {
                        if (!SelectedTempCalendar.Facilities.Exists(i => i == configID))
                        {
                            SelectedTempCalendar.Facilities.Add(configID);
                            isReturn = true;
                        }
                    }
                    else
                    {
                        SelectedTempCalendar.Facilities.Add(configID);
                        isReturn = true;
                    }
                }
            }
            catch (Exception ex)
            {
                var exNot = "Error in SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.InsertFacilitieOnSelectedTempCalendar: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
            }
            return isReturn;
        }
        public static bool DeleteFacilitieFromSelectedTempCalendar(Guid configID)
        {
            bool isReturn = false;
            try
            {
                if (SelectedTempCalendar != null && SelectedTempCalendar.Facilities != null &&
                    SelectedTempCalendar.Facilities.Count > 0 && SelectedTempCalendar.Facilities.Exists(i => i == configID))
                {
                    // Same removal as for invitations: the first match is removed, and any
                    // remaining copies are filtered out by rebuilding the list.
                    isReturn = SelectedTempCalendar.Facilities.Remove(configID);
                    if (isReturn && SelectedTempCalendar.Facilities.Exists(i => i == configID))
                    {
                        List<Guid> list = SelectedTempCalendar.Facilities.FindAll(i => i != configID);
                        if (list != null && list.Count > 0)
                        {
                            SelectedTempCalendar.Facilities = list;
                        }
                        else { SelectedTempCalendar.Facilities = new List<Guid>(); }
                    }
                }
            }
            catch (Exception ex)
            {
                var exNot = "Error in SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.DeleteFacilitieFromSelectedTempCalendar: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
            }
            return isReturn;
        }
        /// <summary>
        /// Same add-once pattern, applied to the Equipment list. It returns true only when the ID
        /// was not already present.
        /// </summary>
        public static bool InsertEquipmentOnSelectedTempCalendar(Guid configID)
        {
            bool isReturn = false;
            try
            {
                if (SelectedTempCalendar != null)
                {
                    if (SelectedTempCalendar.Equipment == null || SelectedTempCalendar.Equipment.Count == 0)
                    {
                        SelectedTempCalendar.Equipment = new List<Guid>();
                    }

                    if (SelectedTempCalendar.Equipment.Count > 0)
                    {
                        if (!SelectedTempCalendar.Equipment.Exists(i => i == configID))
                        {
                            SelectedTempCalendar.Equipment.Add(configID);
                            isReturn = true;
                        }
                    }
                    else
                    {
                        SelectedTempCalendar.Equipment.Add(configID);
                        isReturn = true;
                    }
                }
            }
            catch (Exception ex)
            {
                var exNot = "Error in SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.InsertEquipmentOnSelectedTempCalendar: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
            }
            return isReturn;
        }
        public static bool DeleteEquipmentFromSelectedTempCalendar(Guid configID)
        {
            bool isReturn = false;
            try
            {
                if (SelectedTempCalendar != null && SelectedTempCalendar.Equipment != null && SelectedTempCalendar.Equipment.Count > 0 &&
                    SelectedTempCalendar.Equipment.Exists(i => i == configID))
                {
                    // Same removal as for invitations, applied to the Equipment list, including
                    // the rebuild when duplicates remain.
                    isReturn = SelectedTempCalendar.Equipment.Remove(configID);
                    if (isReturn && SelectedTempCalendar.Equipment.Exists(i => i == configID))
                    {
                        List<Guid> list = SelectedTempCalendar.Equipment.FindAll(i => i != configID);
                        if (list != null && list.Count > 0)
                        {
                            SelectedTempCalendar.Equipment = list;
                        }
                        else { SelectedTempCalendar.Equipment = new List<Guid>(); }
                    }
                }
            }
            catch (Exception ex)
            {
                var exNot = "Error in SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.DeleteEquipmentFromSelectedTempCalendar: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
            }
            return isReturn;
        }
        /// <summary>
        /// Copies start, stop, subject, location, description and recurrence index from one
        /// occurrence into a new exception record. A null appointment gives null.
        /// </summary>
        public static MobileData.DataObjects.Calendar.CalendarException CreateCalendarExceptionFromAppointment(MobileData.DataObjects.Calendar.Appointment appointment)
        {
            MobileData.DataObjects.Calendar.CalendarException calendarException = null;
            try
            {
                if (appointment != null)
                {
                    calendarException = new MobileData.DataObjects.Calendar.CalendarException();
                    calendarException.Start = appointment.StartDate;
                    calendarException.End = appointment.StopDate;
                    calendarException.Subject = appointment.Subject;
                    calendarException.Location = appointment.Location;
                    calendarException.Description = appointment.Description;
                    calendarException.RecurrenceIndex = appointment.RecurrenceIndex;
                }
            }
            catch (Exception ex)
            {
                var exNot = "Error in SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.CreateCalendarExceptionFromAppointment: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
            }
            return calendarException;
        }
        public static MobileData.DataObjects.Calendar.CalendarException RemoveCalendarExceptionFromSelectedTempCalendar(MobileData.DataObjects.Calendar.Appointment appointment)
        {
            return null;
        }
        public static void ResetVisitedFragments()
        {
            try
            {
                // Setting null is enough, because the VisitedFragments getter turns null into a
                // new empty list on the next read.
                VisitedFragments = null;
            }
            catch (Exception ex)
            {
                var exNot = "Error in  SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.ResetVisitedFragments: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
            }
        }
        public static void ValidateAndAddToListOfVisitedFragments(Android.App.Fragment newFragment)
        {
            try
            {
                // A fragment is added only if its type name differs from the last entry, so
                // repeated visits to the same screen type collapse into one. For example,
                // [Calendar, Editor] plus Editor stays the same, while plus Calendar becomes
                // [Calendar, Editor, Calendar]. The first entry is added without checks.
                if (VisitedFragments.Count > 0)
                {
                    if (newFragment != null && newFragment.GetType().Name != VisitedFragments.Last().GetType().Name)
                    {
                        VisitedFragments.Add(newFragment);
                    }
                }
                else { VisitedFragments.Add(newFragment); }
            }
            catch (Exception ex)
            {
                var exNot = "Error in  SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.ValidateAndAddToListOfVisitedFragments: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
            }
        }
        public static void NavigateToNextFragment()
        {
            try
            {
                // While editing, "next" means cancelling the editor. The cast throws
                // InvalidCastException when MainFragment is another fragment type; it is caught
                // and reported.
                if (IsInEditMode)
                {
                    if (MainFragment != null)
                    {
                        var calendarEditorFragment = ((UI.Fragments.Calendar.CalendarEditorFragment)(MainFragment));
                        if (calendarEditorFragment != null) { calendarEditorFragment.OnCancel(); }
                    }
                }
                else
                {
                    Android.App.Fragment newFragment = null;
                    List<Android.App.Fragment> visitedFragments = VisitedFragments;
                    // Going back needs at least two entries: the current screen and one before it.
                    // With one entry or none, the calendar main view is shown instead.
                    if (visitedFragments != null && visitedFragments.Count > 1)
                    {
                        // The current screen is removed first, so Last() then gives the previous
                        // screen. The list shrinks by one on each back step.
                        visitedFragments.Remove(visitedFragments.Last());
                        Android.App.Fragment lastFragment = visitedFragments.Last();
                        if (lastFragment != null && MainFragment != null)
                        {
                            // A live instance registered under the fragment's type name is
                            // preferred, and lookup errors are ignored. If none is found, the
                            // stored instance is shown instead.
                            try { newFragment = MainFragment.FragmentManager.FindFragmentByTag(lastFragment.GetType().Name); } catch { }
                            if (newFragment == null) { newFragment = lastFragment; }
                            string name = newFragment.GetType().Name;
                            Utils.NavFragment.NavigateToFragment(MainFragment.Activity, MainFragment, newFragment, name);
                            return;
                        }
                        else if (visitedFragments != null && visitedFragments.Count == 1)
                        {
                            // Reached only when the previous entry or MainFragment is null and one
                            // entry is left. That entry is shown if it exists; otherwise the main
                            // view is shown.
                            Android.App.Fragment fragment = visitedFragments.FirstOrDefault();
                            if (fragment != null)
                            {
                                Utils.NavFragment.NavigateToFragment(MainFragment.Activity, MainFragment, fragment, "actualFragment_");
                                return;
                            }
                            GoToCalendarMainView();
                            return;
                        }
                        else
                        {
                            GoToCalendarMainView();
                            return;
                        }
                    }
                    else
                    {
                        GoToCalendarMainView();
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                var exNot = "Error in  SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.NavigateToNextFragment: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
            }
        }
        public static void GoToCalendarMainView()
        {
            try
            {
                if (MainFragment != null)
                {
                    Android.App.Fragment fragment = null;
                    // An existing fragment registered in the fragment manager is reused when
                    // found, and lookup errors are ignored. Otherwise a new calendar fragment is
                    // created. Nothing happens when MainFragment is null.
                    try { fragment = MainFragment.FragmentManager.FindFragmentByTag("CalendarFragment"); }
                    catch { }
                    if (fragment == null) { fragment = new UI.Fragments.Calendar.CalendarFragment(); }
                    Utils.NavFragment.NavigateToFragment(MainFragment.Activity, MainFragment, fragment, "calendarMainFragment_");
                }
            }
            catch (Exception ex)
            {
                var exNot = "Error in  SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.GoToCalendarMainView: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
            }
        }
        public static void UpdateFragment(Data.DataObjects.DeviceSystem.BroadcastReceiverObject broadcastReceiverObject)
        {
            try
            {
                if (broadcastReceiverObject != null)
                {
                    // For Action 1 or 2 the visible calendar fragment refreshes itself, passing on
                    // whether a toast should appear. For other actions, only the sync-complete
                    // notice is shown, and only when the toast flag is set.
                    if (broadcastReceiverObject.Action == 1 || broadcastReceiverObject.Action == 2)
                    {
                        if (MainFragment != null)
                        {
                            // The type must match exactly, so a subclass of CalendarFragment or
                            // any other main fragment is not refreshed.
                            if (MainFragment.GetType() == typeof(UI.Fragments.Calendar.CalendarFragment))
                            {
                                var calendarFragment = ((UI.Fragments.Calendar.CalendarFragment)(MainFragment));
                                if (calendarFragment != null && calendarFragment.IsVisible)
                                {
                                    calendarFragment.UpdateViewFromExternal(broadcastReceiverObject.ReceiveToastNotificationToUI);
                                }
                            }
                        }
                    }
                    else if (broadcastReceiverObject.ReceiveToastNotificationToUI)
                    {
                        Services.Hybrid.InterfaceService.ShowNotificationOnUI(Base.GlobalConstants.Info_SynchronisationComplete);
                    }
                }
            }
            catch (Exception ex)
            {
                var exNot = "Error in SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.UpdateFragment: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
            }
        }
        /// <summary>
        /// Same refresh rule for a bare action code, but the toast is never requested and other
        /// codes are ignored.
        /// </summary>
        public static void UpdateFragment(int serviceAction)
        {
            try
            {
                if (serviceAction == 1 || serviceAction == 2)
                {
                    if (MainFragment != null)
                    {
                        if (MainFragment.GetType() == typeof(UI.Fragments.Calendar.CalendarFragment))
                        {
                            var calendarFragment = ((UI.Fragments.Calendar.CalendarFragment)(MainFragment));
                            if (calendarFragment != null && calendarFragment.IsVisible)
                            {
                                calendarFragment.UpdateViewFromExternal(false);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var exNot = "Error in SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.UpdateFragment: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
            }
        }
        public static bool IsAppointmentInSelectedBook(MobileData.DataObjects.Calendar.Appointment appointment)
        {
            bool isInBook = false;
            try
            {
                // True only when a book is selected and the appointment's OwnerID equals that
                // book's ID. A null appointment throws, which is caught, and the method returns
                // false.
                if (SelectedAccessBook != null)
                {
                    Guid bookId = SelectedAccessBook.ID();
                    Guid appoOwner = appointment.OwnerID;
                    Guid selectedBook = SelectedAccessBook.ID();
                    isInBook = appointment.OwnerID == selectedBook;
                }
            }
            catch (Exception ex)
            {
                var exNot = "Error in  SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.IsAppointmentInSelectedBook: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
            }
            return isInBook;
        }
        public static MobileData.DataObjects.Calendar.Calendar GetCalendar(Guid calendarID)
        {
            MobileData.DataObjects.Calendar.Calendar calendar = null;
            try
            {
                List<MobileData.DataObjects.Calendar.Calendar> calendars = Base.BaseSystemData.System5MobileBackroundServices.CalDataLayer.AllCalendarEntries;
                // The service's cached list is copied and searched first. The local data layer is
                // asked only when that cache is null or empty, so an ID missing from a non-empty
                // cache returns null without a second lookup.
                if (calendars != null && calendars.Count > 0)
                {
                    List<MobileData.DataObjects.Calendar.Calendar> allCalendar = new List<MobileData.DataObjects.Calendar.Calendar>(calendars);
                    if (allCalendar != null && allCalendar.Count > 0)
                    {
                        calendar = allCalendar.Find(i => i.ID == calendarID);
                    }
                }
                else
                {
                    calendar = CalDataLayer.GetRecordWithChildrenById(calendarID);
                }
            }
            catch (Exception ex)
            {
                var exNot = "Error in  SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.GetCalendar: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
            }
            return calendar;
        }
        public static bool IsSelectedBookPersonal()
        {
            bool isSelectedBookPersonal = false;
            try
            {
                if (SelectedAccessBook != null)
                {
                    Guid selectedBookId = SelectedAccessBook.ID();
                    MobileData.DataObjects.Config.UserConfig userConfig = Data.ViewModel.Config.UserConfigViewModel.UserConfig;
                    // A book counts as personal if its ID matches the user's ID, or failing that,
                    // if its name matches the user name. No selected book, or a null user config,
                    // gives false.
                    if (SelectedAccessBook.ID() == userConfig.ID)
                    {
                        isSelectedBookPersonal = true;
                    }
                    else if (SelectedAccessBook.Name() == userConfig.UserName)
                    {
                        isSelectedBookPersonal = true;
                    }
                }
            }
            catch (Exception ex)
            {
                var exNot = "Error in  SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.IsSelectedBookPersonal: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
            }
            return isSelectedBookPersonal;
        }
        public static void SetProperty_CanUserEditOrSetStateOnSelectedCalendar()
        {
            try
            {
                if (SelectedTempCalendar != null)
                {
                    // Rights start at Not_Editable on every call. An entry whose RootID is
                    // Guid.Empty gets CanEdit. Any other entry can only be raised to CanSet_State,
                    // through the invitation check below.
                    UserRightsOnSelectedCalendar = ClientEnums.CanEdit_CalendarEditor.Not_Editable;
                    if (SelectedTempCalendar.RootID == Guid.Empty)
                    {
                        UserRightsOnSelectedCalendar = ClientEnums.CanEdit_CalendarEditor.CanEdit;
                    }
                    else
                    {
                        if (SelectedTempCalendar.Invitations != null && SelectedTempCalendar.Invitations.Count > 0)
                        {
                            List<MobileData.DataObjects.Config.SystemConfig> personsConfig = Base.BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.GlobalConfigPerson;
                            MobileData.DataObjects.Config.UserConfig userConfig = Data.ViewModel.Config.UserConfigViewModel.UserConfig;
                            // All four lookups must be non-empty. If the user has no calendar
                            // books or no person configurations are loaded, the rights stay
                            // Not_Editable.
                            if (userConfig != null && userConfig.CalBooks != null && userConfig.CalBooks.Count > 0 &&
                                personsConfig != null && personsConfig.Count > 0)
                            {
                                foreach (Guid invitation_ in SelectedTempCalendar.Invitations)
                                {
                                    // An invitation counts only if it names a known person who is
                                    // also one of the user's calendar books, and that person is
                                    // the selected book. For example, inviting the selected book's
                                    // person grants CanSet_State, and the loop stops at the first
                                    // match.
                                    MobileData.DataObjects.Config.SystemConfig invitationSystemConfig_ = personsConfig.Find(i => i.ID == invitation_);
                                    if (invitationSystemConfig_ != null && userConfig.CalBooks.Exists(i => i.ID == invitationSystemConfig_.ID))
                                    {
                                        // The selected book belongs to an invited person
                                        if (SelectedAccessBook.ID() == invitationSystemConfig_.ID)
                                        {
                                            UserRightsOnSelectedCalendar = ClientEnums.CanEdit_CalendarEditor.CanSet_State;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var exNot = "Error in  SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.SetProperty_CanUserEditOrSetStateOnSelectedCalendar: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
            }
        }
        public static int SetRecurrenceDaysOfWeek(bool isMonday, bool isTuesday, bool isWednesday, bool isThursday, bool isFriday, bool isSaturday, bool isSunday, bool allDay)
        {
            int daysOfWeek = 0;
            try
            {
                // The all-days flag 128 replaces any single-day flags. Otherwise each selected day
                // adds its own bit: Sunday 1, Monday 2, up to Saturday 64.
                if (allDay)
                {
                    daysOfWeek = 128;
                }
                else
                {
                    // Example: Monday, Wednesday and Friday give 2 + 8 + 32 = 42. No days selected
                    // and allDay false gives 0.
                    if (isMonday) { daysOfWeek += 2; }
                    if (isTuesday) { daysOfWeek += 4; }
                    if (isWednesday) { daysOfWeek += 8; }
                    if (isThursday) { daysOfWeek += 16; }
                    if (isFriday) { daysOfWeek += 32; }
                    if (isSaturday) { daysOfWeek += 64; }
                    if (isSunday) { daysOfWeek += 1; }
                }
            }
            catch (Exception ex)
            {
                var exNot = "Error in SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.SetRecurrenceDaysOfWeek: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
            }
            return daysOfWeek;
        }
        /// <summary>
        /// Inverse of SetRecurrenceDaysOfWeek. Each set bit adds one DayOfWeek, in Monday-to-Sunday
        /// order whatever the bit values. For example, 42 gives Monday, Wednesday and Friday, 65
        /// gives Saturday and Sunday, and 0 gives an empty list.
        /// </summary>
        public static List<DayOfWeek> GetSystemDayOfWeek(int recurrenceDaysOfWeek)
        {
            List<DayOfWeek> daysOfWeek = new List<DayOfWeek>();
            try
            {
                int permissions = recurrenceDaysOfWeek;

                if ((recurrenceDaysOfWeek & 2) == 2) { daysOfWeek.Add(DayOfWeek.Monday); }

                if ((permissions & 4) == 4) { daysOfWeek.Add(DayOfWeek.Tuesday); }

                if ((permissions & 8) == 8) { daysOfWeek.Add(DayOfWeek.Wednesday); }

                if ((permissions & 16) == 16) { daysOfWeek.Add(DayOfWeek.Thursday); }

                if ((permissions & 32) == 32) { daysOfWeek.Add(DayOfWeek.Friday); }

                if ((permissions & 64) == 64) { daysOfWeek.Add(DayOfWeek.Saturday); }

                if ((permissions & 1) == 1) { daysOfWeek.Add(DayOfWeek.Sunday); }

                // Bit 128 adds all seven days, Monday through Sunday, in addition to any days
                // already added from lower bits.
                if ((permissions & 128) == 128)
                {
                    daysOfWeek.Add(DayOfWeek.Monday); daysOfWeek.Add(DayOfWeek.Tuesday); daysOfWeek.Add(DayOfWeek.Wednesday);
                    daysOfWeek.Add(DayOfWeek.Thursday); daysOfWeek.Add(DayOfWeek.Friday); daysOfWeek.Add(DayOfWeek.Saturday); daysOfWeek.Add(DayOfWeek.Sunday);
                }
            }
            catch (Exception ex)
            {
                var exNot = "Error in SELDANOR.MobileApps.Data.ViewModel.Calendar.CalendarViewModel.GetSystemDayOfWeek: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exNot, true);
            }
            return daysOfWeek;
        }
        #endregion
    }
}
