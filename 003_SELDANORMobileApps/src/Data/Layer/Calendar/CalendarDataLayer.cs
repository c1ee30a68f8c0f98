/*
 * Keeps an in-memory list of calendar entries, fills it from local storage or from the calendar
 * service, and mirrors inserts and deletes between that list and local storage. CalendarUpdate
 * fetches service entries and passes them to SetCalendarDataFromWCFObject. That method merges them
 * by ID into AllCalendarEntries and also into NewCalendarEntriesFromWCF. NewCalendarEntriesFromWCF
 * is the set that SetCalendarNotifications counts and that callers can hand to
 * SendStateOfReceivedCalendarEntries to confirm receipt. Most in-memory operations do nothing and
 * return false until AllCalendarEntries holds at least one entry. Each public method catches its
 * own exceptions, reports them through BaseSystemData.ExceptionLayer and returns false or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Services.Hybrid;
using SELDANOR.MobileApps.AndroidWCFService;

namespace SELDANOR.MobileApps.Data.Layer.Calendar
{
    /// <summary>
    /// This is a layeroject that works with Calendar as a Domain Object.
    /// </summary>
    public class CalendarDataLayer : BaseLayer<global::SELDANOR.MobileData.DataObjects.Calendar.Calendar>
    {
        /// <summary>
        /// Working set that the lookup, insert and delete methods search by ID. It stays null until
        /// GetCalendarEntriesFromLocalStorage finds stored rows or the first service merge assigns
        /// it.
        /// </summary>
        List<global::SELDANOR.MobileData.DataObjects.Calendar.Calendar> allCalendarEntries;
        /// <summary>
        /// Entries received from the service and merged by ID. Nothing in this class clears the
        /// list, so it keeps growing across successive updates.
        /// </summary>
        List<global::SELDANOR.MobileData.DataObjects.Calendar.Calendar> newCalendarEntriesFromWCF;
        /// <summary>
        /// Created up front because the info-log calls pass this list straight to AddToInfoLogs and
        /// never check it for null.
        /// </summary>
        List<SELDANOR.MobileApps.Data.DataObjects.DeviceSystem.InfoLogs> calendarInfoLogs = new List<SELDANOR.MobileApps.Data.DataObjects.DeviceSystem.InfoLogs>();

        private CalendarExceptionDataLayer calendarExceptionDL;

        private bool hasAllCalendarEntiresChildObjects;
        int allNewCalendarEntriesFromWCFCount;
        private bool registerNotificationForUI;
        private int dataActionDefinition;

        public CalendarDataLayer()
        {
            // Creates the exception layer eagerly. The property getter below also recreates it
            // whenever the field has been set to null.
            CalendarExceptionDL = new CalendarExceptionDataLayer();
        }

        /// <summary>
        /// Contains all Collected calendar (appointment, reservation and task) entries
        /// Tasks can be detached from a calendars !!!
        /// </summary>
        /// <returns></returns>
        public List<global::SELDANOR.MobileData.DataObjects.Calendar.Calendar> AllCalendarEntries { get => allCalendarEntries; set => allCalendarEntries = value; }
        /// <summary>
        /// Calendar entries which are come through the WCF service.
        /// </summary>
        /// <returns></returns>
        public List<global::SELDANOR.MobileData.DataObjects.Calendar.Calendar> NewCalendarEntriesFromWCF { get => newCalendarEntriesFromWCF; set => newCalendarEntriesFromWCF = value; }
        /// <summary>
        /// Collects info loGS DURING THE CALENDAR UPDATE.
        /// </summary>
        /// <returns></returns>
        public List<SELDANOR.MobileApps.Data.DataObjects.DeviceSystem.InfoLogs> CalendarInfoLogs { get => calendarInfoLogs; set => calendarInfoLogs = value; }

        /// <summary>
        /// Access to the exceptions of the calendar items.
        /// </summary>
        /// <returns></returns>
        public CalendarExceptionDataLayer CalendarExceptionDL
        {
            get
            {
                // Lazy fallback, so a caller that assigned null through the setter still gets a
                // usable instance on the next read.
                if (calendarExceptionDL == null)
                {
                    calendarExceptionDL = new CalendarExceptionDataLayer();
                }

                return calendarExceptionDL;
            }
            set => calendarExceptionDL = value;
        }

        public int DataActionDefinition { get => dataActionDefinition; set => dataActionDefinition = value; }
        public bool HasAllCalendarEntiresChildObjects { get => hasAllCalendarEntiresChildObjects; set => hasAllCalendarEntiresChildObjects = value; }
        public int AllNewCalendarEntriesFromWCFCount { get => allNewCalendarEntriesFromWCFCount; set => allNewCalendarEntriesFromWCFCount = value; }
        public bool RegisterNotificationForUI { get => registerNotificationForUI; set => registerNotificationForUI = value; }

        /// <summary>
        /// Sets the calendar entries from the array of WCF object (Calendar)
        /// </summary>
        private bool SetCalendarDataFromWCFObject(List<global::SELDANOR.MobileApps.AndroidWCFService.Calendar> calWCFData)
        {
            // The return value tells the caller whether AllCalendarEntries changed. It only
            // becomes true inside the merge or first-load branches.
            bool fillCalendarEntriesList = false;

            try
            {
                // Mapped copies are collected first. Only then are they merged, so the existing
                // list stays untouched until every service item has mapped without throwing.
                List<global::SELDANOR.MobileData.DataObjects.Calendar.Calendar> newCalendarEntrieList = new List<global::SELDANOR.MobileData.DataObjects.Calendar.Calendar>();

                // A null or empty input skips all work, and the method returns false.
                if (calWCFData != null && calWCFData.Count > 0)
                {
                    foreach (global::SELDANOR.MobileApps.AndroidWCFService.Calendar item in calWCFData)
                    {
                        global::SELDANOR.MobileData.DataObjects.Calendar.Calendar newCalendar = new global::SELDANOR.MobileData.DataObjects.Calendar.Calendar();
                        // Scalar fields come from MapFromWCFObject. The arrays below are copied
                        // into lists only when they are non-empty; otherwise newCalendar keeps
                        // whatever values its constructor gave those properties.
                        newCalendar.MapFromWCFObject(item);

                        //Map the arrays
                        if (item.Equipment != null && item.Equipment.Length > 0)
                        {
                            newCalendar.Equipment = item.Equipment.ToList();
                        }

                        if (item.Facilities != null && item.Facilities.Length > 0)
                        {
                            newCalendar.Facilities = item.Facilities.ToList();
                        }

                        if (item.Invitations != null && item.Invitations.Length > 0)
                        {
                            newCalendar.Invitations = item.Invitations.ToList();
                        }

                        //Map Exceptions
                        if (item.Exceptions != null)
                        foreach (global::SELDANOR.MobileApps.AndroidWCFService.CalendarException i in item.Exceptions)
                        {
                            // Each service exception is mapped separately. CalendarId is then set
                            // to the parent's ID, which MapFromWCFObject filled just above, so the
                            // child stays linked to the entry it belongs to.
                            global::SELDANOR.MobileData.DataObjects.Calendar.CalendarException exception = new global::SELDANOR.MobileData.DataObjects.Calendar.CalendarException();
                            exception.MapFromWCFObject(i);
                            exception.CalendarId = newCalendar.ID;

                            newCalendar.Exceptions.Add(exception);
                        }


                        // This list holds every mapped entry in service order. It is the input to
                        // the merge, or, in the first-load branch, the new list itself.
                        newCalendarEntrieList.Add(newCalendar);
                    }

                    //Update or set the AllNewCalendarEntriesFromWCF
                    if (AllCalendarEntries != null && AllCalendarEntries.Count > 0)
                    {
                        // Merge by ID. For example, if the list holds [A, B] and the incoming
                        // entries are [B', C], B is replaced at its index and C is appended,
                        // giving [A, B', C]. Every incoming item is either added or replaced, so
                        // the flag ends true whenever this loop runs.
                        foreach (global::SELDANOR.MobileData.DataObjects.Calendar.Calendar item in newCalendarEntrieList)
                        {
                            global::SELDANOR.MobileData.DataObjects.Calendar.Calendar foundCalendarEntries = AllCalendarEntries.Find(i => i.ID == item.ID);

                            //to send the updated or new calendar(ies) to UI
                            if (foundCalendarEntries == null)
                            {
                                AllCalendarEntries.Add(item);

                                if (!fillCalendarEntriesList) { fillCalendarEntriesList = true; }
                            }
                            else
                            {
                                // Find just returned this same reference, so IndexOf finds it. The
                                // replacement keeps the entry at its original position.
                                int index = AllCalendarEntries.IndexOf(foundCalendarEntries);
                                if (index >= 0)
                                {
                                    AllCalendarEntries[index] = item;

                                    if (!fillCalendarEntriesList) { fillCalendarEntriesList = true; }
                                }
                            }

                            //Creates the new calendar entry list which items will be sent to the webservice as received  items
                            if (NewCalendarEntriesFromWCF == null)
                            {
                                // The received-entries list may still be null if the first load
                                // came from local storage rather than the service.
                                NewCalendarEntriesFromWCF = new List<global::SELDANOR.MobileData.DataObjects.Calendar.Calendar>();
                            }

                            // Same replace-or-append rule as above. If the same ID arrives twice
                            // across updates, the entry keeps a single slot and holds the newest
                            // copy.
                            var foundNewCalendarEntries = NewCalendarEntriesFromWCF.Find(i => i.ID == item.ID);
                            if (foundNewCalendarEntries == null)
                            {
                                NewCalendarEntriesFromWCF.Add(item);
                            }
                            else
                            {
                                int index = NewCalendarEntriesFromWCF.IndexOf(foundNewCalendarEntries);
                                if (index >= 0)
                                {
                                    NewCalendarEntriesFromWCF[index] = item;
                                }
                            }
                        }
                    }
                    else
                    {
                        // First load: both properties are set to the same list object. Later Add
                        // or replace calls made through either property are therefore seen through
                        // the other as well.
                        AllCalendarEntries = newCalendarEntrieList;
                        NewCalendarEntriesFromWCF = newCalendarEntrieList;
                        fillCalendarEntriesList = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception part-way through the merge leaves the entries merged so far in
                // place. The return value is then whatever the flag held at that point.
                string errMsg = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.CalendarDataLayer.SetCalendarDataFromWCFObject: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }
            return fillCalendarEntriesList;
        }

        /// <summary>
        /// Gets the calendar (with all of subcalendars) by the specified calendarID.
        /// </summary>
        /// <param name="calendarID"></param>
        /// <returns></returns>
        public SELDANOR.MobileData.DataObjects.Calendar.Calendar GetCalendarByID(Guid calendarID)
        {
            // Stays null when neither the in-memory list nor storage yields the ID, or when an
            // exception is caught.
            global::SELDANOR.MobileData.DataObjects.Calendar.Calendar foundCalendarEntries = null;

            try
            {
                if (AllCalendarEntries != null && AllCalendarEntries.Count > 0)//get from the background service
                {
                    // The in-memory list is searched first. The stored record is read only on a
                    // miss, so a cached entry wins over its stored copy.
                    foundCalendarEntries = AllCalendarEntries.Find(i => i.ID == calendarID);

                    if (foundCalendarEntries == null)
                    {
                        // The ID is not in memory, so the record and its children come from the
                        // base layer's storage lookup instead.
                        foundCalendarEntries = GetRecordWithChildrenById(calendarID);
                    }
                }
                else//get from the local storage
                {
                    // Nothing is loaded in memory, so every lookup goes to storage.
                    foundCalendarEntries = GetRecordWithChildrenById(calendarID);
                }
            }
            catch (Exception ex)
            {
                string errMsg = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.CalendarDataLayer.GetCalendarByID: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }

            return foundCalendarEntries;
        }

        /// <summary>
        ///  Inserts a new calendar or replace a (sub)calendar which is identified by calendarId, into the calendar collection
        /// </summary>
        /// <param name="newCalendar"></param>
        public bool InsertOrReplaceCalendarEntrie(global::SELDANOR.MobileData.DataObjects.Calendar.Calendar newCalendar, bool replaceOnStorage)
        {
            bool ret = false;
            try
            {
                // With storage enabled, the in-memory list is updated only after the storage save
                // reports success. A failed save leaves both unchanged and returns false.
                if (replaceOnStorage)
                {
                    if (InsertOrReplaceAppointmentOnLocalStorage(newCalendar))
                    {
                        // The result reflects the in-memory step. That step returns false when
                        // AllCalendarEntries is null or empty, even though the storage save
                        // already succeeded.
                        ret = InsertOrReplaceAppointmentOnBackroundService(newCalendar);
                    }
                }
                else
                {
                    // Memory only; local storage is not touched.
                    ret = InsertOrReplaceAppointmentOnBackroundService(newCalendar);
                }
            }
            catch (Exception ex)
            {
                string errMsg = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.CalendarDataLayer.InsertOrReplaceCalendarEntrie: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }

            return ret;
        }

        public bool DeleteCalendar(SELDANOR.MobileData.DataObjects.Calendar.Calendar calendar, bool deleteRoot)
        {
            bool ret = false;

            try
            {
                if (calendar != null)
                {
                    // A null calendar returns false without attempting any delete.
                    ret = DeleteCalendar(calendar.ID, deleteRoot);
                }
            }
            catch (Exception ex)
            {
                string errMsg = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.CalendarDataLayer.DeleteCalendar (by calendar): " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }

            return ret;
        }

        public bool DeleteCalendar(Guid calendarID, bool deleteRoot)
        {
            bool ret = false;

            try
            {
                if (AllCalendarEntries != null && AllCalendarEntries.Count > 0)
                {
                    // The lookup runs on a snapshot copy. This matters because
                    // DeleteCalendarOnBackroundService removes items from AllCalendarEntries while
                    // the loop below is still working through the selection.
                    List<global::SELDANOR.MobileData.DataObjects.Calendar.Calendar> calendarsToDelete = AllCalendarEntries.ToList();

                    if (calendarsToDelete != null && calendarsToDelete.Count > 0)
                    {
                        List<global::SELDANOR.MobileData.DataObjects.Calendar.Calendar> selectedCalendarsToDelete = new List<global::SELDANOR.MobileData.DataObjects.Calendar.Calendar>();

                        // Exact ID matches are always selected. With deleteRoot, entries whose
                        // RootID equals the ID are added as well. For example, for ID A with
                        // entries A, B (RootID A) and C (RootID A), deleteRoot true selects A, B
                        // and C, while false selects only A.
                        var foundDirectCalendarsToDelete = calendarsToDelete.FindAll(i => i.ID == calendarID).ToList();
                        if (foundDirectCalendarsToDelete != null && foundDirectCalendarsToDelete.Count > 0)
                            selectedCalendarsToDelete.AddRange(foundDirectCalendarsToDelete);

                        if (deleteRoot)
                        {
                            var foundRootCalendarsToDelete = calendarsToDelete.FindAll(i => i.RootID == calendarID).ToList();
                            if (foundRootCalendarsToDelete != null && foundRootCalendarsToDelete.Count > 0)
                                selectedCalendarsToDelete.AddRange(foundRootCalendarsToDelete);
                        }

                        // An entry matching both ID and RootID appears twice in the selection. The
                        // second pass finds nothing left to remove in memory and so skips the
                        // storage delete.
                        if (selectedCalendarsToDelete != null && selectedCalendarsToDelete.Count() > 0)
                        {
                            foreach (var item in selectedCalendarsToDelete)
                            {
                                // Each entry is deleted from storage only when its in-memory
                                // removal found it. The returned value is the storage result of
                                // the last entry that reached that step.
                                if (DeleteCalendarOnBackroundService(item.ID))
                                {
                                    ret = DeleteCalendarOnLocalStorage(item.ID);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string errMsg = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.CalendarDataLayer.DeleteCalendar (by ID): " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }

            return ret;
        }

        /// <summary>
        /// Gets calendar from local storage
        /// </summary>
        /// <returns></returns>
        public bool GetCalendarEntriesFromLocalStorage()
        {
            bool ret = false;
            try
            {
                // Reads every stored calendar along with its child records through the base layer.
                List<global::SELDANOR.MobileData.DataObjects.Calendar.Calendar> allCalendarWithChilds = GetAllRecordsWithChildren();

                if (allCalendarWithChilds != null && allCalendarWithChilds.Count > 0)
                {
                    // An empty or null result leaves any existing in-memory list as it is and
                    // returns false. The log line below then records a count of 0.
                    this.AllCalendarEntries = allCalendarWithChilds;
                    ret = true;
                }

                //INFO LOGS
                BaseSystemData.InformationLayer.AddToInfoLogs(CalendarInfoLogs, $"Loaded calendar entries from local DB: {(allCalendarWithChilds != null ? allCalendarWithChilds.Count.ToString() : "0") + Environment.NewLine}", false);
            }
            catch (Exception ex)
            {
                string errMsg = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.CalendarDataLayer.GetCalendarEntriesFromLocalStorage: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }

            return ret;
        }

        /// <summary>
        /// Inserts or replaces into local storage a calendar appointment
        /// </summary>
        /// <param name="newAppointment"></param>
        /// <returns></returns>
        public bool InsertOrReplaceAppointmentOnLocalStorage(SELDANOR.MobileData.DataObjects.Calendar.Calendar newAppointment)
        {
            bool ret = false;

            try
            {
                // Saves the record and its children through the base layer. The method returns the
                // save result directly, or false when it throws.
                ret = SaveRecordWithChildren(newAppointment, true);
            }
            catch (Exception ex)
            {
                string errMsg = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.CalendarDataLayer.InsertOrReplaceAppointmentOnLocalStorage: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }

            return ret;
        }

        public bool DeleteCalendarOnLocalStorage(Guid calendarID)
        {
            bool ret = false;

            try
            {
                // Deletes by ID through the base layer and returns its result. In-memory data is
                // not touched here.
                ret = DeleteRecordByID(calendarID);
            }
            catch (Exception ex)
            {
                string errMsg = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.CalendarDataLayer.DeleteCalendarOnLocalStorage (by ID): " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }

            return ret;
        }

        /// <summary>
        /// Inserts or replaces into background service a calendar appointment
        /// </summary>
        /// <param name="newAppointment"></param>
        /// <returns></returns>
        public bool InsertOrReplaceAppointmentOnBackroundService(SELDANOR.MobileData.DataObjects.Calendar.Calendar newAppointment)
        {
            bool ret = false;

            try
            {
                // When the list is null or empty, nothing is added and the method returns false.
                // Callers therefore need a loaded list before this can insert.
                if (AllCalendarEntries != null && AllCalendarEntries.Count > 0)
                {
                    // Replace-or-append by ID, the same rule the service merge uses, so an ID
                    // never gets a second slot here.
                    var foundCalendarEntry = AllCalendarEntries.Find(i => i.ID == newAppointment.ID);

                    if (foundCalendarEntry != null)
                    {
                        int index = AllCalendarEntries.IndexOf(foundCalendarEntry);
                        // The found entry is overwritten in place. IndexOf cannot miss because
                        // Find just returned this element from the same list.
                        this.AllCalendarEntries[index] = newAppointment;

                        ret = true;
                    }
                    else
                    {
                        // An unknown ID is appended at the end of the list.
                        AllCalendarEntries.Add(newAppointment);
                        ret = true;
                    }
                }
            }
            catch (Exception ex)
            {
                string errMsg = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.CalendarDataLayer.InsertOrReplaceAppointmentOnBackroundService: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }

            return ret;
        }

        /// <summary>
        /// Deletes the calendar by ID.
        /// </summary>
        /// <param name="calendarID"></param>
        /// <returns></returns>
        private bool DeleteCalendarOnBackroundService(Guid calendarID)
        {
            bool ret = false;

            try
            {
                if (AllCalendarEntries != null && AllCalendarEntries.Count > 0)
                {
                    // Removes every entry with this ID, so duplicates are cleared too. The method
                    // returns true only when at least one entry was removed.
                    int removed = AllCalendarEntries.RemoveAll(i => i.ID == calendarID);
                    ret = removed > 0 ? true : false;
                }
            }
            catch (Exception ex)
            {
                string errMsg = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.CalendarDataLayer.DeleteCalendarOnBackroundService (by ID): " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }

            return ret;
        }

        public bool CalendarUpdate(string deviceID, int maxRecs)
        {
            bool ret = false;

            try
            {
                // Without a network connection, no service call is made and the method returns
                // false.
                if (WebService.IsConnectedToNetwork())
                {
                    global::SELDANOR.MobileApps.AndroidWCFService.Calendar[] recievedCalendar = null;
                    try
                    {
                        // When WcfService is null, the null-conditional operator yields null
                        // instead of calling the service. That null then falls through to the
                        // false result.
                        recievedCalendar = WebService.WcfService?.CalendarUpdate(deviceID, maxRecs, true);
                    }
                    catch (Exception wscalex)
                    {
                        // A failed service call is written to the info logs instead of being
                        // raised as an exception notification. recievedCalendar stays null, so the
                        // method returns false.
                        string connErrMsg = "Calendar update: connection to the server is not available or the android device is on Doze (standby) mode: " + Environment.NewLine + wscalex.StackTrace;

                        //INFO LOGS
                        BaseSystemData.InformationLayer.AddToInfoLogs(CalendarInfoLogs, connErrMsg, false);
                    }


                    if (recievedCalendar != null && recievedCalendar.Length > 0)
                    {
                        List<global::SELDANOR.MobileApps.AndroidWCFService.Calendar> calWCFDataList = recievedCalendar.ToList<global::SELDANOR.MobileApps.AndroidWCFService.Calendar>();
                        // The return value is true when the merge added or replaced any entry. In
                        // practice that means any non-empty response that merged without an
                        // exception.
                        ret = SetCalendarDataFromWCFObject(calWCFDataList);
                    }
                }
            }
            catch (Exception ex)
            {
                string errMsg = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.CalendarDataLayer.CalendarUpdate: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }

            return ret;
        }

        /// <summary>
        ///  Shows the calendar notifications on the notification bar of th Android or sends message to the UI thread
        /// </summary>
        public bool SetCalendarNotifications(bool isError, string notificationMessage)
        {
            bool ret = false;

            try
            {
                // Without a main activity, no notification is shown and the method returns false.
                MainActivity currentActivity = InterfaceService.MainStartActivity;
                if (currentActivity != null)
                {
                    DataObjects.DeviceSystem.SystemNotification systemNot = new DataObjects.DeviceSystem.SystemNotification();
                    systemNot.IntendName = "CalendarFragment";

                    // The error path shows the caller's message under the error notification ID.
                    // The normal path builds its own text under the calendar notification ID.
                    if (isError)
                    {
                        systemNot.NotificationText = notificationMessage;
                        systemNot.ServiceId = (int)GlobalConstants.CalendarErrorNotificationId;
                    }
                    else
                    {
                        // Adds to a running total on each call instead of replacing it. For
                        // example, a total of 3 with 2 received entries shows "5 calendar
                        // entrie(s) received". Because NewCalendarEntriesFromWCF is not cleared,
                        // calling again with the same list counts those entries again.
                        this.AllNewCalendarEntriesFromWCFCount += this.NewCalendarEntriesFromWCF.Count;

                        systemNot.NotificationText = this.AllNewCalendarEntriesFromWCFCount.ToString() + " calendar entrie(s) received";
                        systemNot.ServiceId = (int)GlobalConstants.CalendarNotificationId;
                    }

                    // The result is whatever the notification service returns for this activity
                    // and notification.
                    ret = NotificationService.SetAndroidNotifications(currentActivity, systemNot);
                }
            }
            catch (Exception ex)
            {
                string errMsg = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.CalendarDataLayer.SetCalendarNotifications: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }

            return ret;
        }

        /// <summary>
        /// Inform the server side if reception is ok
        /// </summary>
        /// <returns></returns>
        public bool SendStateOfReceivedCalendarEntries(string deviceID, List<SELDANOR.MobileData.DataObjects.Calendar.Calendar> receivedCalendarEntries)
        {
            // Nullable because the null-conditional service call below yields null when WcfService
            // is null.
            bool? serverAnswer = false;
            try
            {
                // An empty list or no network skips the server call, and the method returns false.
                if (receivedCalendarEntries != null && receivedCalendarEntries.Count > 0 && WebService.IsConnectedToNetwork())
                {
                    List<ExchangeAction> exActions = new List<ExchangeAction>();

                    foreach (var item in receivedCalendarEntries)
                    {
                        // Reminder appointments are reported as the Event object type; every other
                        // appointment type is reported as Appointment.
                        int exAction = 0;
                        //decide which calendar type is
                        if (item.AppointmentType == (int)global::SELDANOR.MobileData.DataObjects.Calendar.CalendarAppointmentType.Reminder)
                        {
                            exAction = (int)global::SELDANOR.MobileData.DataObjects.Base.ObjectType.Event;
                        }
                        else
                        {
                            exAction = (int)global::SELDANOR.MobileData.DataObjects.Base.ObjectType.Appointment;
                        }

                        // Every entry produces exactly one ExchangeAction, keyed by the entry's ID
                        // and with EAT set to 0.
                        exActions.Add(new ExchangeAction { OID = item.ID, BOT = exAction, EAT = 0 });
                    }

                    serverAnswer = SELDANOR.MobileApps.Services.Hybrid.WebService.WcfService?.ConfirmReceivedObjects(deviceID, exActions.ToArray());

                    // Only an explicit true counts as confirmed. Both false and null take the "not
                    // confirmed" log branch.
                    if (serverAnswer == true)
                    {
                        //INFO LOGS
                        BaseSystemData.InformationLayer.AddToInfoLogs(CalendarInfoLogs, $"{receivedCalendarEntries.Count.ToString()} received calendar entries are confirmed (Server)", false);
                    }
                    else
                    {
                        //ERROR LOGS
                        BaseSystemData.InformationLayer.AddToInfoLogs(CalendarInfoLogs, $"{receivedCalendarEntries.Count.ToString()} received calendar entries are not confirmed (Server). Please check the error logs.", false);
                    }
                }
            }
            catch (Exception ex)
            {
                string errMsg = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.CalendarDataLayer.SendStateOfReceivedCalendarEntries: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errMsg, true);
            }

            // Converts a null answer, from a missing service, into false.
            return serverAnswer.GetValueOrDefault();
        }
    }
}
