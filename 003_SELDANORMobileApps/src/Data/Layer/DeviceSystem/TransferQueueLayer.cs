/*
 * Keeps a local queue of outbound changes and pushes them to the WCF server. Each queue row is a
 * SystemTransferQueue naming an action, a record type and a record ID. SetTransferQueue adds rows.
 * TransferQueeTimerProcedure reads the pending rows and hands them to TransferQueueRecordsManager,
 * which sends each one through SendRecordToServer_WCF and then deletes, updates or leaves the row
 * according to a true, false or null result. SendRecordToServer_WCF loads the pending message,
 * address or calendar entry through the lazily obtained New*DataLayer properties, maps it to the
 * service type, calls the service and deletes the local pending copy on success.
 * Task_DeletedObjects separately fetches the server's list of deleted objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using Android.Net;
using SELDANOR.MobileData.Base;
using SELDANOR.MobileData.DataObjects;
using SELDANOR.MobileData.DataObjects.Comm;
using SELDANOR.MobileData.DataObjects.Config;
using SELDANOR.MobileData.Enums;
using SELDANOR.MobileApps.Data.Layer.Comm;
using SELDANOR.MobileApps.Data.Layer.Client;
using SELDANOR.MobileApps.Data.Layer.Config;
using SELDANOR.MobileApps.Data.Layer.Calendar;
using SELDANOR.MobileApps.Services.Hybrid;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;
using SELDANOR.MobileApps.Data.Base;
using Action = SELDANOR.MobileData.Enums.Action;

namespace SELDANOR.MobileApps.Data.Layer.DeviceSystem
{
    public class TransferQueueLayer : BaseLayer<SystemTransferQueue>
    {
        #region Variables

        /// <summary>
        /// Holds information messages about sending. This class never replaces the list and ignores
        /// what AddToInfoLogs returns, unlike CountriesDataLayer, which swaps in a new list when it
        /// returns true.
        /// </summary>
        private List<InfoLogs> transferQueueInfoLogs = new List<InfoLogs>();
        private NewMessageDataLayer newMsgDataLayer;
        private NewAdressDataLayer newAddrDataLayer;
        private NewCalendarDataLayer newCalDataLayer;

        #endregion Variables

        #region Propertys

        /// <summary>
        /// On first use, takes the message layer held by the background services, so both work on
        /// one instance. A null result or any exception from that lookup falls back to a new
        /// NewMessageDataLayer, so the getter never returns null. The result is cached in the
        /// field.
        /// </summary>
        public NewMessageDataLayer NewMsgDataLayer
        {
            get
            {
                if (newMsgDataLayer == null)
                {
                    try
                    {
                        newMsgDataLayer = BaseSystemData.System5MobileBackroundServices?.NewMsgDataLayer;
                    }
                    catch { }
                    if (newMsgDataLayer == null)
                    {
                        newMsgDataLayer = new NewMessageDataLayer();
                    }
                }
                return newMsgDataLayer;
            }
        }
        /// <summary>
        /// Uses the same lookup-then-fallback as NewMsgDataLayer, for the address layer, and never
        /// returns null.
        /// </summary>
        public NewAdressDataLayer NewAddrDataLayer
        {
            get
            {
                if (newAddrDataLayer == null)
                {
                    try
                    {
                        newAddrDataLayer = BaseSystemData.System5MobileBackroundServices?.NewAddrDataLayer;
                    }
                    catch { }
                    if (newAddrDataLayer == null)
                    {
                        newAddrDataLayer = new NewAdressDataLayer();
                    }
                }
                return newAddrDataLayer;
            }
        }
        /// <summary>
        /// Uses the same lookup-then-fallback as NewMsgDataLayer, for the calendar layer, and never
        /// returns null.
        /// </summary>
        public NewCalendarDataLayer NewCalDataLayer
        {
            get
            {
                if (newCalDataLayer == null)
                {
                    try
                    {
                        newCalDataLayer = BaseSystemData.System5MobileBackroundServices?.NewCalDataLayer;
                    }
                    catch { }
                    if (newCalDataLayer == null)
                    {
                        newCalDataLayer = new NewCalendarDataLayer();
                    }
                }
                return newCalDataLayer;
            }
        }
        public List<InfoLogs> TransferQueueInfoLogs { get => transferQueueInfoLogs; set => transferQueueInfoLogs = value; }

        private Object transferQueueLockObject = new Object();
        /// <summary>
        /// Returns an object for callers to lock on. The field is set at construction, and the
        /// getter creates a new one only if the field is null, so callers receive the same
        /// instance.
        /// </summary>
        public object TransferQueueLockObject
        {
            get
            {
                if (transferQueueLockObject == null)
                {
                    transferQueueLockObject = new Object();
                }
                return transferQueueLockObject;
            }
        }

        #endregion Propertys

        #region Methods

        public TransferQueueLayer()
        {
        }
        /// <summary>
        /// Sends each given queue row and returns how many are still outstanding: the input count
        /// minus the rows that were sent and then removed from the queue. It returns null without
        /// touching any row when the device is offline, when DeviceData.ActiveDatatransfer is
        /// false, or when the list is null or empty. The caller then counts the whole list as
        /// outstanding.
        /// </summary>
        private int? TransferQueueRecordsManager(List<SystemTransferQueue> systemTransferQueueRecords)
        {
            int? RecordsExecutedCounter = null;
            try
            {
                if (WebService.IsConnectedToNetwork() && BaseSystemData.DeviceData.ActiveDatatransfer && systemTransferQueueRecords != null && systemTransferQueueRecords.Count > 0)
                {
                    // The counter starts at the full count and drops by one for each row removed.
                    // For example, 5 rows with 3 sent and deleted leave 2. If an exception stops
                    // the loop, the partly decremented value is returned.
                    RecordsExecutedCounter = systemTransferQueueRecords.Count;

                    foreach (SystemTransferQueue item in systemTransferQueueRecords)
                    {
                        // This is the retry limit. A row with Attempts 3 is still sent once and
                        // becomes 4, and on the next pass it takes the Error branch. So a row at 2
                        // that keeps failing is sent twice more, then marked Error when it reads
                        // 4.
                        if (item.Attempts <= 3)
                        {
                            // Attempts and the Busy state are set on the in-memory row before
                            // sending. This method writes them back only on the false path and the
                            // Error path.
                            item.Attempts++;
                            item.State = (int)State.Busy;
                            item.StateDescription = State.Busy.ToString();

                            bool? sendRecordResult = SendRecordToServer_WCF(item);
                            // A null result leaves the row neither saved nor deleted, so this
                            // method does not store the new Attempts value. A null comes from
                            // nothing being sent, an unhandled type or action, a missing local
                            // record, or an early exception.
                            if (sendRecordResult != null)
                            {
                                if (sendRecordResult == true)
                                {

                                    // A sent row is removed from the queue. The counter drops only
                                    // when that delete succeeds, so a row that was sent but not
                                    // deleted still counts as outstanding.
                                    if (DeleteTransferQueueRecordById(item.ID) == true)
                                    {
                                        RecordsExecutedCounter--;
                                    }
                                }
                                else
                                {
                                    // A false result saves the row with its higher Attempts, so
                                    // the retry limit moves on.
                                    UpdateTransferQueueRecord(item);
                                }
                            }
                        }
                        else
                        {
                            // Rows past the limit are marked Error and saved, but they are neither
                            // sent nor deleted, and they still count as outstanding.
                            item.State = (int)State.Error;
                            item.StateDescription = State.Error.ToString();
                            UpdateTransferQueueRecord(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string exTxt = "Error in SELDANOR.MobileApps.Data.DataLayer.DeviceSystem.TransferQueueLayer.TransferQueueRecordsManager: " + ex.Message + Environment.NewLine + ex.StackTrace;
                //Exception message
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exTxt, true);
            }
            return RecordsExecutedCounter;
        }
        /// <summary>
        /// Sends one queue row according to its record type and action. It returns true when the
        /// server accepted the row and the local pending record was then deleted; for deletes, true
        /// means the service call returned anything. It returns false when the server call did not
        /// succeed, and null when nothing applicable was done. Null also covers a missing
        /// DeviceData, a missing local record, and an exception caught by the outer handler before
        /// any result was set.
        /// </summary>
        private bool? SendRecordToServer_WCF(SystemTransferQueue systemTransferQueue)
        {
            bool? recordProcessed = null;
            try
            {
                // NewMsgDataLayer never returns null, so only a missing DeviceData skips all
                // branches.
                if (BaseSystemData.DeviceData != null && NewMsgDataLayer != null)
                {
                    #region Message
                    //  Message
                    if (systemTransferQueue.Rec_Type == (int)Rec_Type.Message)
                    {
                        #region Reading
                        //  Reading
                        if (systemTransferQueue.Action == (int)Action.Reading)
                        {
                            #region Set to read
                            //  Set message to read by log

                            //
                            try
                            {
                                // Mark-as-read sends the record ID as a string, and the service's
                                // answer is returned as it is. A null service gives null. A thrown
                                // exception is only logged as information and also leaves null, so
                                // the row is left untouched.
                                recordProcessed = WebService.WcfService?.SetMessageToRead(BaseSystemData.DeviceData.DeviceID, systemTransferQueue.Rec_ID.ToString());
                            }
                            catch (Exception ex)
                            {
                                string wcfExStr = "Message set to read: connection to the server is not available or the android device is on Doze (standby) mode: " + Environment.NewLine + ex.StackTrace;
                                //Information notification
                                BaseSystemData.InformationLayer.AddToInfoLogs(TransferQueueInfoLogs, wcfExStr, false);
                            }

                            if (recordProcessed == true)
                            {
                                //Results notification
                                BaseSystemData.InformationLayer.AddToInfoLogs(TransferQueueInfoLogs, "Set message to read state with ID '" + systemTransferQueue.Rec_ID.ToString() + "' successful!" + Environment.NewLine, false);
                            }
                            #endregion Set to read
                        }
                        #endregion Reading

                        #region Insert Message
                        // Insert message
                        if (systemTransferQueue.Action == (int)Action.Insert)
                        {
                            // The queued ID points at a locally stored pending message. If that
                            // message is gone, the method returns null and the queue row stays as
                            // it was.
                            NewMessage wpiMessage = NewMsgDataLayer.GetNewMessageById(systemTransferQueue.Rec_ID);
                            if (wpiMessage != null)
                            {
                                #region Map object to WCF class

                                SELDANOR.MobileApps.AndroidWCFService.NewMessage serverChgMsg = NewMsgDataLayer.SetNewMessageToWCFObject(wpiMessage);
                                if (serverChgMsg != null)
                                {
                                    #region Send new message to server over the web service
                                    int recordsProcessed = 0;
                                    try
                                    {
                                        // A null service or a thrown exception leaves
                                        // recordsProcessed at 0, which counts as a failed send.
                                        recordsProcessed = WebService.WcfService?.SendMessageExtV2(BaseSystemData.DeviceData.DeviceID, serverChgMsg)??0;
                                    }
                                    catch (Exception ex)
                                    {
                                        string wcfExStr = "Insert message: connection to the server is not available or the android device is on Doze (standby) mode: " + Environment.NewLine + ex.StackTrace;
                                        //Information notification
                                        BaseSystemData.InformationLayer.AddToInfoLogs(TransferQueueInfoLogs, wcfExStr, false);
                                    }

                                    // Any positive count means the message was sent. The pending
                                    // local message is then deleted by the mapped object's ID, and
                                    // the result of that delete becomes the return value. So a
                                    // failed local delete returns false, and the queue row is
                                    // updated instead of deleted.
                                    if (recordsProcessed > 0)
                                    {
                                        recordProcessed = NewMsgDataLayer.DeleteRecordByID(serverChgMsg.ID);
                                        if (recordProcessed == true)
                                        {
                                            //Results notification
                                            BaseSystemData.InformationLayer.AddToInfoLogs(TransferQueueInfoLogs, "Send new message to '" + serverChgMsg.NewRcpt.FirstOrDefault().Name + ", ...' successful!" + Environment.NewLine, false);
                                        }
                                    }
                                    else
                                    {
                                        // Returns false at once, so the caller saves the row with
                                        // its higher Attempts.
                                        recordProcessed = false;
                                        return recordProcessed;
                                    }
                                    #endregion Send new message to server over the web service
                                }
                                #endregion Map object to WCF class
                            }
                        }
                        #endregion  Insert Message

                        #region Deleting
                        //  Deleteing
                        if (systemTransferQueue.Action == (int)Action.Deleting)
                        {
                            // Any response from DeleteObject is ignored: once the call has reached the
                            // server, the record counts as sent and its queue row will be deleted.
                            // With no server (a null service) it stays queued, as the other branches do.
                            recordProcessed = WebService.WcfService?.DeleteObject(BaseSystemData.DeviceData.DeviceID, systemTransferQueue.Rec_ID, systemTransferQueue.Rec_Access_Book_ID, systemTransferQueue.Rec_Type) != null;
                        }
                        #endregion Deleting
                    }
                    #endregion Message

                    #region Client
                    //  Client
                    if (systemTransferQueue.Rec_Type == (int)Rec_Type.Client)
                    {
                        #region  Insert/Update address
                        //  Insert/Update address
                        if (systemTransferQueue.Action == (int)Action.Insert || systemTransferQueue.Action == (int)Action.Update)
                        {
                            // Insert and Update share one path: the pending address is loaded and
                            // mapped once, and only the service call depends on the action.
                            SELDANOR.MobileData.DataObjects.Client.NewAddress newAdr = NewAddrDataLayer.GetNewAddressById(systemTransferQueue.Rec_ID);
                            if (newAdr != null)
                            {
                                #region Map object to WCF class

                                SELDANOR.MobileApps.AndroidWCFService.NewAddress serverNewAddress = NewAddrDataLayer.MapNewAddressToWCFObject(newAdr);
                                if (serverNewAddress != null)
                                {
                                    #region Insert/Update address on server over the web service
                                    bool recordsProcessed = false;
                                    bool? recordsProcessedNull = null;
                                    try
                                    {
                                        if (systemTransferQueue.Action == (int)Action.Insert)
                                        {
                                            recordsProcessedNull = WebService.WcfService?.InsertAddress(BaseSystemData.DeviceData.DeviceID, serverNewAddress);
                                        }
                                        else if (systemTransferQueue.Action == (int)Action.Update)
                                        {
                                            recordsProcessedNull = WebService.WcfService?.ChangeAddress(BaseSystemData.DeviceData.DeviceID, serverNewAddress);
                                        }
                                        // A null service or a null answer counts as a failure, and
                                        // so does an exception, because recordsProcessed then
                                        // keeps its initial false. Unlike mark-as-read, a failed
                                        // address call therefore returns false, and the caller
                                        // updates the row.
                                        recordsProcessed = recordsProcessedNull??false;
                                    }
                                    catch (Exception ex)
                                    {
                                        string wcfExStr = "Insert/Update address: connection to the server is not available or the android device is on Doze (standby) mode: " + Environment.NewLine + ex.StackTrace;
                                        //Information notification
                                        BaseSystemData.InformationLayer.AddToInfoLogs(TransferQueueInfoLogs, wcfExStr, false);
                                    }
                                    if (recordsProcessed == true)
                                    {
                                        // The pending address is deleted by the ID of the mapped
                                        // service object. The method returns true only when that
                                        // delete succeeds.
                                        recordProcessed = NewAddrDataLayer.DeleteRecordByID(serverNewAddress.ID);
                                        if (recordProcessed == true)
                                        {
                                            //Results notification
                                            BaseSystemData.InformationLayer.AddToInfoLogs(TransferQueueInfoLogs, "Insert/Update address with the Key '" + serverNewAddress.Key + "' on server successful!" + Environment.NewLine, false);
                                        }
                                    }
                                    else
                                    {
                                        // recordsProcessed is always false here, so this returns
                                        // false.
                                        recordProcessed = recordsProcessed;
                                        return recordProcessed;
                                    }
                                    #endregion Insert/Update address on server over the web service
                                }
                                #endregion Map object to WCF class
                            }
                        }
                        #endregion  Insert/Update address

                        #region Deleting
                        //  Delete address
                        if (systemTransferQueue.Action == (int)Action.Deleting)
                        {
                            // As the message delete: sent once the call has reached the server, any
                            // response is ignored.
                            recordProcessed = WebService.WcfService?.DeleteObject(BaseSystemData.DeviceData.DeviceID, systemTransferQueue.Rec_ID, systemTransferQueue.Rec_Access_Book_ID, systemTransferQueue.Rec_Type) != null;
                        }
                        #endregion Deleting
                    }
                    #endregion Client

                    #region Calendar
                    if (systemTransferQueue.Rec_Type == (int)Rec_Type.Calendar)
                    {
                        #region  Insert/Update calendar
                        //  Insert/Update calendar
                        if (systemTransferQueue.Action == (int)Action.Insert || systemTransferQueue.Action == (int)Action.Update)
                        {
                            // Calendar entries follow the address pattern: load the pending entry,
                            // map it, call InsertCalendar or ChangeCalendar, and count a null
                            // answer or an exception as false.
                            SELDANOR.MobileData.DataObjects.Calendar.NewCalendar newCal = NewCalDataLayer.GetNewCalendarById(systemTransferQueue.Rec_ID);
                            if (newCal != null)
                            {
                                #region Map object to WCF class

                                #region Calendar to WCF Calendar
                                SELDANOR.MobileApps.AndroidWCFService.NewCalendar serverNewCalendar = NewCalDataLayer.MapNewCalendarToWCFObject(newCal);
                                #endregion Calendar to WCF Calendar

                                if (serverNewCalendar != null)
                                {
                                    #region Insert/Update calendar on server over the web service
                                    bool recordsProcessed = false;
                                    bool? recordsProcessedNull = null;
                                    try
                                    {
                                        if (systemTransferQueue.Action == (int)Action.Insert)
                                        {
                                            recordsProcessedNull = WebService.WcfService?.InsertCalendar(BaseSystemData.DeviceData.DeviceID, serverNewCalendar);
                                        }
                                        else if (systemTransferQueue.Action == (int)Action.Update)
                                        {
                                            recordsProcessedNull = WebService.WcfService?.ChangeCalendar(BaseSystemData.DeviceData.DeviceID, serverNewCalendar);
                                        }
                                        recordsProcessed = recordsProcessedNull??false;
                                    }
                                    catch (Exception ex)
                                    {
                                        string wcfExStr = "Insert/Update calendar: connection to the server is not available or the android device is on Doze (standby) mode: " + Environment.NewLine + ex.StackTrace;
                                        //Information notification
                                        BaseSystemData.InformationLayer.AddToInfoLogs(TransferQueueInfoLogs, wcfExStr, false);
                                    }
                                    if (recordsProcessed == true)
                                    {
                                        // Here the local entry is deleted by newCal.ID, the ID of
                                        // the locally loaded object, not the mapped object's ID as
                                        // for addresses.
                                        recordProcessed = NewCalDataLayer.DeleteRecordByID(newCal.ID);
                                        if (recordProcessed == true)
                                        {
                                            //Results notification
                                            BaseSystemData.InformationLayer.AddToInfoLogs(TransferQueueInfoLogs, "Insert/Update calendar '" + serverNewCalendar.Subject + "' on server successful!" + Environment.NewLine, false);
                                        }
                                    }
                                    else
                                    {
                                        recordProcessed = false;
                                        return recordProcessed;
                                    }
                                    #endregion Insert/Update calendar on server over the web service
                                }
                                #endregion Map object to WCF class
                            }
                        }
                        #endregion  Insert/Update calendar

                        #region Deleting
                        // DeleteObject has no try block of its own. An exception from it reaches
                        // the method's outer catch, which returns null on this path, so the queue
                        // row is left untouched.
                        if (systemTransferQueue.Action == (int)Action.Deleting)
                        {
                            // As the message delete: sent once the call has reached the server, any
                            // response is ignored.
                            recordProcessed = WebService.WcfService?.DeleteObject(BaseSystemData.DeviceData.DeviceID, systemTransferQueue.Rec_ID, systemTransferQueue.Rec_Access_Book_ID, systemTransferQueue.Rec_Type) != null;
                        }
                        #endregion Deleting
                    }
                    #endregion Calendar
                }
            }
            catch (Exception ex)
            {
                string exTxt = "Error in SELDANOR.MobileApps.Data.DataLayer.DeviceSystem.TransferQueueLayer.SendRecordToServer_WCF: " + ex.Message + Environment.NewLine + ex.StackTrace;
                //Exception message
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exTxt, true);
            }
            return recordProcessed;
        }
        /// <summary>
        /// Asks the server for up to maxRecords deleted objects for this device. It returns null
        /// when DeviceData is missing, when the service is null, when the call throws (logged as
        /// information), or when the array is empty. Otherwise it returns a new list with the
        /// array's items.
        /// </summary>
        private List<SELDANOR.MobileApps.AndroidWCFService.DeletObject> GetDeletedObjectsFromWcf(int maxRecords)
        {
            List<SELDANOR.MobileApps.AndroidWCFService.DeletObject> deletObjects = null;
            try
            {
                if (BaseSystemData.DeviceData != null)
                {
                    SELDANOR.MobileApps.AndroidWCFService.DeletObject[] deletObjectsArray = null;
                    try
                    {
                        deletObjectsArray = WebService.WcfService?.GetDeletedObjects(BaseSystemData.DeviceData.DeviceID, maxRecords, true);
                    }
                    catch (Exception ex)
                    {
                        string wcfExStr = "Deleted objects service: connection to the server is not available or the android device is on Doze (standby) mode: " + Environment.NewLine + ex.StackTrace;
                        //Information notification
                        BaseSystemData.InformationLayer.AddToInfoLogs(TransferQueueInfoLogs, wcfExStr, false);
                    }

                    if (deletObjectsArray != null && deletObjectsArray.Length > 0)
                    {
                        deletObjects = new List<SELDANOR.MobileApps.AndroidWCFService.DeletObject>(deletObjectsArray);
                    }
                }
            }
            catch (Exception ex)
            {
                string exTxt = "Error in SELDANOR.MobileApps.Data.DataLayer.DeviceSystem.TransferQueueLayer.GetDeletedAddressesFromWcf: " + ex.Message + Environment.NewLine + ex.StackTrace;
                //Exception message
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exTxt, true);
            }
            return deletObjects;
        }
        /// <summary>
        /// Creates one queue row from the given values and stores it. Attempts and State keep
        /// whatever defaults SystemTransferQueue gives them. Returns the save result, or false if
        /// building or saving the row throws.
        /// </summary>
        public bool SetTransferQueue(Action action, Rec_Type recType, Guid rec_ID, Guid rec_Root_ID, Guid rec_Access_Book_ID, string description)
        {
            bool stateResult = false;
            try
            {
                SystemTransferQueue systransqueue = new SystemTransferQueue();

                systransqueue.Action = (int)action;
                systransqueue.Rec_Type = (int)recType;
                systransqueue.Rec_ID = rec_ID;
                systransqueue.Rec_Root_ID = rec_Root_ID;
                systransqueue.Rec_Access_Book_ID = rec_Access_Book_ID;
                systransqueue.Description = description;

                stateResult = SaveRecord(systransqueue, true);
            }
            catch (Exception ex)
            {
                string exTxt = "Error in SELDANOR.MobileApps.Data.DataLayer.DeviceSystem.TransferQueueLayer.SetTransferQueue: " + ex.Message + Environment.NewLine + ex.StackTrace;
                //Exception message
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exTxt, true);
            }
            return stateResult;
        }
        /// <summary>
        /// Runs one pass over the queue and returns how many rows are still outstanding afterwards.
        /// It returns 0 when there were no rows, or when the pending query failed and returned
        /// null. When TransferQueueRecordsManager returns null, for example while offline, every
        /// fetched row counts as outstanding.
        /// </summary>
        public int TransferQueeTimerProcedure()
        {
            int transferQueueLength = 0;
            try
            {

                // Only rows that match GlobalConstants.getPendingsSQLCondition are processed, not
                // the whole table.
                List<SystemTransferQueue> systemTransferQueueRecords = GetTransferQueueRecordsBySQLConditions();

                if (systemTransferQueueRecords != null && systemTransferQueueRecords.Count > 0)
                {
                    int? transferQueueResult = TransferQueueRecordsManager(systemTransferQueueRecords);
                    if (transferQueueResult == null)
                    {
                        transferQueueLength = systemTransferQueueRecords.Count;
                    }
                    else
                    {
                        transferQueueLength = (int)transferQueueResult;
                    }
                }
                else
                {
                    //Information notification
                    BaseSystemData.InformationLayer.AddToInfoLogs(TransferQueueInfoLogs, "No records in the transfer queue to send!" + Environment.NewLine, false);
                }
            }
            catch (Exception ex)
            {
                string exTxt = "Error in SELDANOR.MobileApps.Data.DataLayer.DeviceSystem.TransferQueueLayer.TransferQueeTimerProcedure: " + ex.Message + Environment.NewLine + ex.StackTrace;
                //Exception message
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exTxt, true);
            }
            return transferQueueLength;
        }
        /// <summary>
        /// Fetches deleted objects only when the device reports a network connection, passing
        /// GlobalConstants.MaxRecords as the limit. It returns null when offline and on any
        /// failure.
        /// </summary>
        public List<SELDANOR.MobileApps.AndroidWCFService.DeletObject> Task_DeletedObjects()
        {
            List<SELDANOR.MobileApps.AndroidWCFService.DeletObject> delObjs_ = null;
            try
            {
                if (WebService.IsConnectedToNetwork())
                {
                    delObjs_ = GetDeletedObjectsFromWcf(GlobalConstants.MaxRecords);
                }
            }
            catch (Exception ex)
            {
                string exTxt = "Error in SELDANOR.MobileApps.Data.DataLayer.DeviceSystem.TransferQueueLayer.Task_DeletedAddresses: " + ex.Message + Environment.NewLine + ex.StackTrace;
                //Exception message
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exTxt, true);
            }
            return delObjs_;
        }
        /// <summary>
        /// Reads the pending rows using the SQL condition in
        /// GlobalConstants.getPendingsSQLCondition. Returns null if the query throws, which
        /// TransferQueeTimerProcedure treats as an empty queue.
        /// </summary>
        public List<SystemTransferQueue> GetTransferQueueRecordsBySQLConditions()
        {
            List<SystemTransferQueue> systemTransferQueueRecords = null;
            try
            {
                systemTransferQueueRecords = GetRecordsBySQLQuery(GlobalConstants.getPendingsSQLCondition);
            }
            catch (Exception ex)
            {
                string exTxt = "Error in SELDANOR.MobileApps.Data.DataLayer.DeviceSystem.TransferQueueLayer.GetTransferQueueRecordsBySQLConditions: " + ex.Message + Environment.NewLine + ex.StackTrace;
                //Exception message
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exTxt, true);
            }
            return systemTransferQueueRecords;
        }
        /// <summary>
        /// Returns every queue row with its children, whatever its state, or null if the read
        /// throws.
        /// </summary>
        public List<SystemTransferQueue> GetAllTransferQueueRecords()
        {
            List<SystemTransferQueue> systemTransferQueueRecords = null;
            try
            {
                systemTransferQueueRecords = GetAllRecordsWithChildren();
            }
            catch (Exception ex)
            {
                string exTxt = "Error in SELDANOR.MobileApps.Data.DataLayer.DeviceSystem.TransferQueueLayer.GetAllTransferQueueRecords: " + ex.Message + Environment.NewLine + ex.StackTrace;
                //Exception message
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exTxt, true);
            }
            return systemTransferQueueRecords;
        }
        /// <summary>
        /// Writes a changed row back, children included. TransferQueueRecordsManager uses it after
        /// a failed send and when marking a row Error. Returns false on any exception.
        /// </summary>
        public bool UpdateTransferQueueRecord(SystemTransferQueue systemTransferQueueList)
        {
            bool stateResult = false;
            try
            {
                stateResult = SaveRecordWithChildren(systemTransferQueueList, true);
            }
            catch (Exception ex)
            {
                string exTxt = "Error in SELDANOR.MobileApps.Data.DataLayer.DeviceSystem.TransferQueueLayer.UpdateTransferQueueRecord: " + ex.Message + Environment.NewLine + ex.StackTrace;
                //Exception message
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exTxt, true);
            }
            return stateResult;
        }
        /// <summary>
        /// Deletes a queue row by its ID. TransferQueueRecordsManager calls it after a successful
        /// send. Returns false on any exception.
        /// </summary>
        public bool DeleteTransferQueueRecordById(Guid id)
        {
            bool stateResult = false;
            try
            {
                stateResult = DeleteRecordByID(id);
            }
            catch (Exception ex)
            {
                string exTxt = "Error in SELDANOR.MobileApps.Data.DataLayer.DeviceSystem.TransferQueueLayer.DeleteTransferQueueRecordById: " + ex.Message + Environment.NewLine + ex.StackTrace;
                //Exception message
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exTxt, true);
            }
            return stateResult;
        }
        /// <summary>
        /// Passes the Guid to the same DeleteRecordByID call as DeleteTransferQueueRecordById, so
        /// for a given Guid both methods act the same way.
        /// </summary>
        public bool DeleteTransferQueueRecordByRecId(Guid id)
        {
            bool stateResult = false;
            try
            {
                stateResult = DeleteRecordByID(id);
            }
            catch (Exception ex)
            {
                string exTxt = "Error in SELDANOR.MobileApps.Data.DataLayer.DeviceSystem.TransferQueueLayer.DeleteTransferQueueRecordByRecId: " + ex.Message + Environment.NewLine + ex.StackTrace;
                //Exception message
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exTxt, true);
            }
            return stateResult;
        }

        #endregion Methods
    }
}
