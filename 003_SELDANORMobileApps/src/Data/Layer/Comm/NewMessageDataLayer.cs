/*
 * Moves the app's message and lookup data between local storage and a WCF service proxy. Local
 * reads and saves of NewMessage records go through the inherited record-with-children helpers.
 * SetNewMessageToWCFObject turns a message and its recipient, attachment-info and attachment lists
 * into the proxy types for sending. The lookup methods fetch object records, object details,
 * search-bot results and communication groups from WebService.WcfService, and private mappers turn
 * the proxy arrays into local objects. Each public data method catches its own exceptions, reports
 * them through BaseSystemData.ExceptionLayer and returns a fallback value instead of throwing.
 */
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Services.Hybrid;
using SELDANOR.MobileData.DataObjects.Comm;
using SELDANOR.MobileData.DataObjects.Groups;
using SELDANOR.MobileData.DataObjects.Workflow;
using SELDANOR.MobileData.Enums;
using System;
using System.Collections.Generic;

namespace SELDANOR.MobileApps.Data.Layer.Comm
{
    public class NewMessageDataLayer : BaseLayer<NewMessage>
    {
        /// <summary>
        /// Starts null; only the property setter assigns it.
        /// </summary>
        List<NewMessage> allNewMessages;
        /// <summary>
        /// Each instance gets its own copy, initialised from GlobalConstants.MaxMessages. Changing
        /// it through MaxMessages affects neither the constant nor other instances.
        /// </summary>
        int maxMessages = GlobalConstants.MaxMessages;

        public NewMessageDataLayer()
        {
            NewMessageRcptDataLayer rcptDataLayer = new NewMessageRcptDataLayer();
            NewMessageAttachInfoDataLayer attachInfoDataLayer = new NewMessageAttachInfoDataLayer();
            NewMessageAttachDataLayer attachDataLayer = new NewMessageAttachDataLayer();
        }

        public int MaxMessages
        {
            get { return this.maxMessages; }
            set { this.maxMessages = value; }
        }

        public List<NewMessage> AllNewMessages
        {
            get { return this.allNewMessages; }
            set { this.allNewMessages = value; }
        }

        /// <summary>
        /// Returns null if the lookup throws. The logged text names the runtime type through
        /// GetType, so a subclass reports its own name.
        /// </summary>
        public NewMessage GetNewMessageById(Guid id)
        {
            NewMessage newMessage = null;
            try
            {
                newMessage = this.GetRecordWithChildrenById(id);
            }
            catch (Exception ex)
            {
                string message = string.Format("Error in {0}.GetNewMessageById: {1}" + Environment.NewLine + "{2}", this.GetType().ToString(), ex.Message, ex.StackTrace);
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return newMessage;
        }

        /// <summary>
        /// Returns false if the save throws; otherwise it returns whatever SaveRecordWithChildren
        /// reports.
        /// </summary>
        public bool SetNewMessageToLocalStorage(NewMessage newMessage)
        {
            bool result = false;
            try
            {
                result = this.SaveRecordWithChildren(newMessage, true);
            }
            catch (Exception ex)
            {
                string message = string.Format("Error in {0}.SetNewMessageToLocalStorage: {1}" + Environment.NewLine + "{2}", this.GetType().ToString(), ex.Message, ex.StackTrace);
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return result;
        }

        /// <summary>
        /// Builds the service proxy form of a local message. MapObject carries over the scalar
        /// fields, and then each child list is mapped element by element into an array. A null
        /// message gives null, and so does any exception, so the caller never receives a half-built
        /// proxy. For example, a message with two recipients, no attachment infos and one
        /// attachment yields NewRcpt, NewAttachInfo and NewAttachments arrays of lengths 2, 0 and
        /// 1.
        /// </summary>
        public SELDANOR.MobileApps.AndroidWCFService.NewMessage SetNewMessageToWCFObject(NewMessage newMessage)
        {
            SELDANOR.MobileApps.AndroidWCFService.NewMessage source = null;
            try
            {
                if (newMessage != null)
                {
                    source = new SELDANOR.MobileApps.AndroidWCFService.NewMessage();
                    // MapObject's result is cast with as. If it is not the proxy type, source
                    // becomes null, the next property assignment throws, and the catch turns that
                    // into a null return.
                    source = this.MapObject(source, newMessage) as SELDANOR.MobileApps.AndroidWCFService.NewMessage;
                    List<SELDANOR.MobileApps.AndroidWCFService.NewMessageRcpt> rcptList = new List<SELDANOR.MobileApps.AndroidWCFService.NewMessageRcpt>();
                    // If NewRcpt, NewAttachInfo or NewAttachments is null, its foreach throws, and
                    // the method returns null rather than an empty array.
                    foreach (NewMessageRcpt createData in newMessage.NewRcpt)
                    {
                        SELDANOR.MobileApps.AndroidWCFService.NewMessageRcpt newMessageRcpt = new SELDANOR.MobileApps.AndroidWCFService.NewMessageRcpt();
                        SELDANOR.MobileApps.AndroidWCFService.NewMessageRcpt data = this.MapObject(newMessageRcpt, createData) as SELDANOR.MobileApps.AndroidWCFService.NewMessageRcpt;
                        rcptList.Add(data);
                    }
                    // ToArray fixes the recipient count at this point; later changes to rcptList
                    // do not reach the proxy.
                    source.NewRcpt = rcptList.ToArray();
                    List<SELDANOR.MobileApps.AndroidWCFService.NewMessageAttachInfo> attachInfoList = new List<SELDANOR.MobileApps.AndroidWCFService.NewMessageAttachInfo>();
                    foreach (NewMessageAttachInfo createData in newMessage.NewAttachInfo)
                    {
                        SELDANOR.MobileApps.AndroidWCFService.NewMessageAttachInfo attachInfo = new SELDANOR.MobileApps.AndroidWCFService.NewMessageAttachInfo();
                        SELDANOR.MobileApps.AndroidWCFService.NewMessageAttachInfo data = this.MapObject(attachInfo, createData) as SELDANOR.MobileApps.AndroidWCFService.NewMessageAttachInfo;
                        attachInfoList.Add(data);
                    }
                    source.NewAttachInfo = attachInfoList.ToArray();
                    List<SELDANOR.MobileApps.AndroidWCFService.NewMessageAttach> attachList = new List<SELDANOR.MobileApps.AndroidWCFService.NewMessageAttach>();
                    foreach (NewMessageAttach createData in newMessage.NewAttachments)
                    {
                        SELDANOR.MobileApps.AndroidWCFService.NewMessageAttach molNewMessageAttachment = new SELDANOR.MobileApps.AndroidWCFService.NewMessageAttach();
                        SELDANOR.MobileApps.AndroidWCFService.NewMessageAttach data = this.MapObject(molNewMessageAttachment, createData) as SELDANOR.MobileApps.AndroidWCFService.NewMessageAttach;
                        attachList.Add(data);
                    }
                    source.NewAttachments = attachList.ToArray();
                }
            }
            catch (Exception ex)
            {
                string message = string.Format("Error in MessageDataLayer.SetNewMessageToWCFObject: {0}" + Environment.NewLine + "{1}", ex.Message, ex.StackTrace);
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
                // Reset so that a proxy partly filled before the exception is not returned.
                source = null;
            }
            return source;
        }

        /// <summary>
        /// Returns an empty list, never null, in each of these cases: the service proxy is missing,
        /// the service replies with null or no records, or the call throws.
        /// </summary>
        public List<ObjectRec> GetObjects(string deviceID, ObjectType objectType, string name)
        {
            List<ObjectRec> objectList = new List<ObjectRec>();
            try
            {
                SELDANOR.MobileApps.AndroidWCFService.BasicHttpBinding_IService wcfService = WebService.WcfService;

                // The enum is sent as its integer value. A null WcfService skips the call and
                // leaves the empty list.
                SELDANOR.MobileApps.AndroidWCFService.ObjectRec[] objectRecords = wcfService != null ? wcfService.GetObjects(deviceID, (int)objectType, name) : null;
                if (objectRecords != null && objectRecords.Length != 0)
                    objectList = this.SetObjectRecFromWCFObject(objectRecords);
            }
            catch (Exception ex)
            {
                string message = string.Format("Error in SELDANOR.MobileApps.Data.DataLayer.Comm.NewMessageDataLayer.GetObjects: {0}" + Environment.NewLine + "{1}", ex.Message, ex.StackTrace);
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return objectList;
        }

        /// <summary>
        /// Sends the Guid in its default 36-character hyphenated string form and returns the
        /// service's string unchanged. The result is an empty string if the call throws but null if
        /// WcfService is missing, so callers must treat both null and empty as no details.
        /// </summary>
        public string GetObjectDetails(string deviceID, ObjectType objectType, Guid objectID)
        {
            string objectDetails = string.Empty;
            try
            {
                string soprocID = objectID.ToString();
                SELDANOR.MobileApps.AndroidWCFService.BasicHttpBinding_IService wcfService = WebService.WcfService;
                objectDetails = wcfService != null ? wcfService.GetObjectDetails(deviceID, (int)objectType, soprocID) : null;
            }
            catch (Exception ex)
            {
                string message = string.Format("Error in SELDANOR.MobileApps.Data.DataLayer.Comm.NewMessageDataLayer.GetObjectDetails: {0}" + Environment.NewLine + "{1}", ex.Message, ex.StackTrace);
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return objectDetails;
        }

        /// <summary>
        /// Has the same fallbacks as GetObjectDetails: the service string is returned unparsed,
        /// empty after an exception and null when there is no service proxy. The
        /// BusinessObjectTypes value is sent as its integer.
        /// </summary>
        public string GetLastSearchBotResult(string deviceID, BusinessObjectTypes objectType)
        {
            string searchBotResultJson = string.Empty;
            try
            {
                SELDANOR.MobileApps.AndroidWCFService.BasicHttpBinding_IService wcfService = WebService.WcfService;
                searchBotResultJson = wcfService != null ? wcfService.GetLastSearchBotResult(deviceID, (int)objectType) : null;
            }
            catch (Exception ex)
            {
                string message = string.Format("Error in SELDANOR.MobileApps.Data.DataLayer.Comm.NewMessageDataLayer.GetLastSearchBotResult: {0}" + Environment.NewLine + "{1}", ex.Message, ex.StackTrace);
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return searchBotResultJson;
        }

        /// <summary>
        /// Works like GetObjects: a missing proxy, a null or empty reply and any exception all give
        /// an empty list. Matches are converted by SetCommGroupFromWCFObject.
        /// </summary>
        public List<CommGroup> GetCommGroup(string deviceID, string name)
        {
            List<CommGroup> objectList = new List<CommGroup>();
            try
            {
                SELDANOR.MobileApps.AndroidWCFService.BasicHttpBinding_IService wcfService = WebService.WcfService;

                SELDANOR.MobileApps.AndroidWCFService.CommGroup[] objectRecords = wcfService != null ? wcfService.GetCommGroup(deviceID, name) : null;
                if (objectRecords != null && objectRecords.Length != 0)
                    objectList = this.SetCommGroupFromWCFObject(objectRecords);
            }
            catch (Exception ex)
            {
                string message = string.Format("Error in SELDANOR.MobileApps.Data.DataLayer.Comm.NewMessageDataLayer.GetCommGroup: {0}" + Environment.NewLine + "{1}", ex.Message, ex.StackTrace);
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return objectList;
        }

        /// <summary>
        /// The group id is sent in its hyphenated string form. The fallbacks match GetCommGroup,
        /// always an empty list.
        /// </summary>
        public List<CommGroupEntry> GetCommGroupDetails(string deviceID, Guid commGroupId)
        {
            List<CommGroupEntry> objectList = new List<CommGroupEntry>();
            try
            {
                string guidString = commGroupId.ToString();
                SELDANOR.MobileApps.AndroidWCFService.BasicHttpBinding_IService wcfService = WebService.WcfService;

                SELDANOR.MobileApps.AndroidWCFService.CommGroupEntry[] objectRecords = wcfService != null ? wcfService.GetCommGroupDetails(deviceID, guidString) : null;
                if (objectRecords != null && objectRecords.Length != 0)
                    objectList = this.SetCommGroupEntriesFromWCFObject(objectRecords);
            }
            catch (Exception ex)
            {
                string message = string.Format("Error in SELDANOR.MobileApps.Data.DataLayer.Comm.NewMessageDataLayer.GetCommGroupDetails: {0}" + Environment.NewLine + "{1}", ex.Message, ex.StackTrace);
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return objectList;
        }

        /// <summary>
        /// Copies only Id and Name from each proxy record. The null and length check repeats the
        /// caller's, so a null or empty array also gives an empty list here. If an exception stops
        /// the loop, the records added so far are still returned: with three records whose second
        /// is null, the list holds one entry.
        /// </summary>
        private List<ObjectRec> SetObjectRecFromWCFObject(SELDANOR.MobileApps.AndroidWCFService.ObjectRec[] objectWCFRecords)
        {
            List<ObjectRec> objectList = new List<ObjectRec>();
            try
            {
                if (objectWCFRecords != null && objectWCFRecords.Length != 0)
                {
                    foreach (SELDANOR.MobileApps.AndroidWCFService.ObjectRec objectWcfRecord in objectWCFRecords)
                    {
                        ObjectRec objectRec = new ObjectRec();
                        objectRec.Id = objectWcfRecord.Id;
                        objectRec.Name = objectWcfRecord.Name;
                        objectList.Add(objectRec);
                    }
                }
            }
            catch (Exception ex)
            {
                string message = string.Format("Error in SELDANOR.MobileApps.Data.DataLayer.FilingAndStorage.MessageDataManager.SetObjectRecFromWCFObject: {0}" + Environment.NewLine + "{1}", ex.Message, ex.StackTrace);
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return objectList;
        }

        /// <summary>
        /// Copies Id, Name, Entries and Folder by direct assignment. As with the other mappers, a
        /// failure part way through returns the groups converted before it.
        /// </summary>
        private List<CommGroup> SetCommGroupFromWCFObject(SELDANOR.MobileApps.AndroidWCFService.CommGroup[] objectWCFRecords)
        {
            List<CommGroup> objectList = new List<CommGroup>();
            try
            {
                if (objectWCFRecords != null && objectWCFRecords.Length != 0)
                {
                    foreach (SELDANOR.MobileApps.AndroidWCFService.CommGroup objectWcfRecord in objectWCFRecords)
                    {
                        CommGroup commGroup = new CommGroup();
                        commGroup.Id = objectWcfRecord.Id;
                        commGroup.Name = objectWcfRecord.Name;
                        commGroup.Entries = objectWcfRecord.Entries;
                        commGroup.Folder = objectWcfRecord.Folder;
                        objectList.Add(commGroup);
                    }
                }
            }
            catch (Exception ex)
            {
                string message = string.Format("Error in SELDANOR.MobileApps.Data.DataLayer.FilingAndStorage.MessageDataManager.SetCommGroupFromWCFObject: {0}" + Environment.NewLine + "{1}", ex.Message, ex.StackTrace);
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return objectList;
        }

        /// <summary>
        /// Copies seven fields of each entry by direct assignment into a local CommGroupEntry. Null
        /// or empty input gives an empty list, and an exception returns the entries converted up to
        /// that point.
        /// </summary>
        private List<CommGroupEntry> SetCommGroupEntriesFromWCFObject(SELDANOR.MobileApps.AndroidWCFService.CommGroupEntry[] objectWCFRecords)
        {
            List<CommGroupEntry> objectList = new List<CommGroupEntry>();
            try
            {
                if (objectWCFRecords != null && objectWCFRecords.Length != 0)
                {
                    foreach (SELDANOR.MobileApps.AndroidWCFService.CommGroupEntry objectWcfRecord in objectWCFRecords)
                    {
                        CommGroupEntry entry = new CommGroupEntry();
                        entry.Name = objectWcfRecord.Name;
                        entry.Address = objectWcfRecord.Address;
                        entry.Key= objectWcfRecord.Key;
                        entry.RootID = objectWcfRecord.RootID;
                        entry.RcptID = objectWcfRecord.RcptID;
						entry.Service = objectWcfRecord.Service;
                        entry.RcptMode = objectWcfRecord.RcptMode;
                        objectList.Add(entry);
                    }
                }
            }
            catch (Exception ex)
            {
                string message = string.Format("Error in SELDANOR.MobileApps.Data.DataLayer.FilingAndStorage.MessageDataManager.SetCommGroupEntriesFromWCFObject: {0}" + Environment.NewLine + "{1}", ex.Message, ex.StackTrace);
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return objectList;
        }
    }
}
