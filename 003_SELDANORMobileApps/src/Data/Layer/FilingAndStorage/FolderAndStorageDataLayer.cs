/*
 * Calls the remote service for folders, storage entries and messages, and turns its proxy objects
 * into the app's own data objects. Each public method first checks the network connection and then
 * calls the proxy through a null-conditional WcfService. Object replies are mapped by private
 * helpers built on MapFromWCFObject. When offline, when the proxy or reply is missing, or when an
 * exception occurs, the method returns an empty list, null or false. No exception is rethrown:
 * every catch sends a method label, the message and the stack trace to the shared exception layer.
 * The only state is a lock object that none of these methods use.
 */
using System;
using System.Collections.Generic;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileData.DataObjects.Comm;
using SELDANOR.MobileData.DataObjects.Filing;

namespace SELDANOR.MobileApps.Data.Layer.FilingAndStorage
{
    public class FolderAndStorageDataLayer
    {
        /// <summary>
        /// Exposed through LockedObject, whose setter lets callers replace it; nothing in this
        /// class locks on it.
        /// </summary>
        private Object lockedObject = new Object();

        public FolderAndStorageDataLayer()
        {
        }

        public Object LockedObject
        {
            get
            {
                return lockedObject;
            }
            set
            {
                lockedObject = value;
            }
        }

        public List<Folder> GetRootFolderFromWebserver(string deviceID)
        {
            List<Folder> folder = new List<Folder>();
            try
            {
                // When offline no call is made and the empty list created above is returned, so
                // callers get an empty list rather than null.
                if (Services.Hybrid.WebService.IsConnectedToNetwork())
                {
                    // The ?. operator turns a missing proxy into a null reply, which is handled
                    // the same way as an empty array.
                    AndroidWCFService.Folder[] folderWCFData = Services.Hybrid.WebService.WcfService?.GetRootFolder(deviceID);

                    if (folderWCFData != null && folderWCFData.Length > 0)
                    {
                        // The array is copied into a List because the list overload of
                        // SetFolderFromWCFObject takes one.
                        List<AndroidWCFService.Folder> folderWCFDataList = new List<AndroidWCFService.Folder>(folderWCFData);
                        folder = SetFolderFromWCFObject(folderWCFDataList);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure is logged with this label, the exception message and the stack trace,
                // and the empty list is returned.
                string errorMessage = "Error in  SELDANOR.MobileApps.Data.DataLayer.Filing.GetRootFolderFromWcf: " + ex.Message + Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            return folder;
        }

        //--------------------------------------------------------------------------------
        public List<Folder> GetChildreenFolderFromWebserver(string deviceID, Guid parentFolderID)
        {
            // Works like the root-folder call, but sends parentFolderID so the service returns the
            // folders under that parent.
            List<Folder> folder = new List<Folder>();
            try
            {
                if (Services.Hybrid.WebService.IsConnectedToNetwork())
                {
                    // The Guid is sent in its default hyphenated text form, 32 hex digits grouped
                    // 8-4-4-4-12.
                    string parentFolder = parentFolderID.ToString();
                    AndroidWCFService.Folder[] folderWCFData = Services.Hybrid.WebService.WcfService?.GetFolder(deviceID, parentFolder);

                    if (folderWCFData != null && folderWCFData.Length > 0)
                    {
                        List<AndroidWCFService.Folder> folderWCFDataList = new List<AndroidWCFService.Folder>(folderWCFData);
                        folder = SetFolderFromWCFObject(folderWCFDataList);
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in  SELDANOR.MobileApps.Data.DataLayer.Filing.GetChildreenFolderFromWcf: " + ex.Message + Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            return folder;
        }

        //--------------------------------------------------------------------------------
        public Folder CreateFolder(string deviceID, Guid parentFolderID, string newFolderName)
        {
            // Returns null when offline, when the service sends no folder, or on an exception;
            // otherwise returns the new folder mapped from the reply.
            Folder folder = null;
            try
            {
                if (Services.Hybrid.WebService.IsConnectedToNetwork())
                {
                    string parentFolder = parentFolderID.ToString();
                    AndroidWCFService.Folder folderWCFData = Services.Hybrid.WebService.WcfService?.CreateFolder(deviceID, parentFolder, newFolderName);

                    if (folderWCFData != null)
                    {
                        // This calls the single-object overload, which here only ever receives a
                        // non-null reply.
                        folder = SetFolderFromWCFObject(folderWCFData);
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.FilingAndStorage.CreateFolder: " + ex.Message + Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            return folder;
        }

        //---------------------------------------------------------------------------------
        public bool PlaceInFolder(string deviceID, Guid folderID, int objectType, Guid recID)
        {
            // The service's own bool is returned; ?? false turns a missing proxy into failure, and
            // objectType is passed through unchanged.
            bool status = false;
            try
            {
                if (Services.Hybrid.WebService.IsConnectedToNetwork())
                {
                    string folder = folderID.ToString();
                    string message = recID.ToString();
                    status = Services.Hybrid.WebService.WcfService?.PlaceInFolder(deviceID, folder, objectType, message) ?? false;
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.FilingAndStorage.PlaceInFolder: " + ex.Message + Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            return status;
        }

        //---------------------------------------------------------------------------------
        private List<Folder> SetFolderFromWCFObject(List<AndroidWCFService.Folder> folderWCFData)
        {
            // Returns a new list even for a null or empty input. Because the list exists before
            // the loop, an exception while mapping one item makes the catch return the items
            // mapped before it, not null.
            List<Folder> folderList = null;
            try
            {
                folderList = new List<Folder>();
                if (folderWCFData != null && folderWCFData.Count > 0)
                {
                    foreach (AndroidWCFService.Folder folder in folderWCFData)
                    {
                        Folder folderItem = new Folder();
                        // One local Folder is filled per reply entry, and the list keeps the
                        // reply's order.
                        folderItem.MapFromWCFObject(folder);
                        folderList.Add(folderItem);
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.FilingAndStorage.SetFolderFromWCFObject: " + ex.Message + Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            return folderList;
        }

        //---------------------------------------------------------------------------------
        private Folder SetFolderFromWCFObject(AndroidWCFService.Folder folderWCFData)
        {
            // Always creates a Folder, so a null input gives an empty Folder rather than null; if
            // mapping throws, the partly filled object is returned.
            Folder folder = null;
            try
            {
                folder = new Folder();
                if (folderWCFData != null)
                {
                    folder.MapFromWCFObject(folderWCFData);
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.FilingAndStorage.SetFolderFromWCFObject: " + ex.Message + Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            return folder;
        }

        //--------------------------------------------------------------------------------
        public bool CopyIntoStorage(string deviceID, Guid objectID, int objectType)
        {
            // Note the order: the proxy takes objectType before the id string, whereas
            // PlaceInFolder passes the type after the folder id.
            bool status = false;
            try
            {
                if (Services.Hybrid.WebService.IsConnectedToNetwork())
                {
                    // objectID goes out as text; false is returned when offline, when the proxy is
                    // missing, or on an exception.
                    string folder = objectID.ToString();
                    status = Services.Hybrid.WebService.WcfService?.CopyIntoStorage(deviceID, objectType, folder) ?? false;
                    
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.FilingAndStorage.CopyIntoStorage: " + ex.Message + Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            return status;
        }

        //---------------------------------------------------------------------------------
        public bool DeleteStorageEntry(string deviceID, Guid storageEntry)
        {
            // Removes one storage entry through the service; when offline it makes no call and
            // returns false.
            bool status = false;
            try
            {
                if (Services.Hybrid.WebService.IsConnectedToNetwork())
                {
                    string entry = storageEntry.ToString();
                    status = Services.Hybrid.WebService.WcfService?.DeleteStorageEntry(deviceID, entry) ?? false;
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.FilingAndStorage.DeleteStorageEntry: " + ex.Message + Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            return status;
        }

        //---------------------------------------------------------------------------------
        public List<FolderAndStorageEntries> GetMessageObjects(string deviceID, int recType, int operation, Guid? sourceID, Guid? currentRecordID, int maxRecords)
        {
            // Returns the service's folder or storage entries for recType and operation, mapped to
            // local FolderAndStorageEntries; recType, operation and maxRecords go to the service
            // unchanged.
            List<FolderAndStorageEntries> folderMessages = new List<FolderAndStorageEntries>();
            try
            {
                if (Services.Hybrid.WebService.IsConnectedToNetwork())
                {
                    // An optional id with no value becomes an empty string, so the service always
                    // gets two strings. Example: sourceID set and currentRecordID null sends the
                    // source Guid's text and an empty record id.
                    string sourceRecordID = sourceID.HasValue ? sourceID.ToString() : string.Empty;
                    string recordID = currentRecordID.HasValue ? currentRecordID.ToString() : string.Empty;

                    List<AndroidWCFService.FolderAndStorageEntries> wcfFolderMessages = new List<AndroidWCFService.FolderAndStorageEntries>(Services.Hybrid.WebService.WcfService?.GetMsgObjects(deviceID, recType, operation, sourceRecordID, recordID, maxRecords));
                    // The helper starts from a new list, so an empty reply still gives an empty
                    // list.
                    folderMessages = SetFolderOrStorageMessagesFromWCFObject(wcfFolderMessages);
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.FilingAndStorage.GetMessageObjects: " + ex.Message + Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            return folderMessages;
        }

        //---------------------------------------------------------------------------------
        public Message GetMessage(string deviceID, Guid messageID, bool includingHtml)
        {
            // Returns null when offline, when the service returns no message, or on an exception.
            Message message = null;
            try
            {
                if (Services.Hybrid.WebService.IsConnectedToNetwork())
                {
                    string id = messageID.ToString();
                    AndroidWCFService.Message wcfMessage = null;
                    // DeviceData must already be set, which SystemConfigLayer.GetDeviceData does;
                    // if it is null, this dereference throws, the catch reports it and null is
                    // returned.
                    if (Base.BaseSystemData.DeviceData.WebserviceVersion >= 3)
                    {
                        // Version 3 or higher uses GetMessageV2, the only call that receives
                        // includingHtml. Example: with version 2 the code calls GetMessage and the
                        // flag is ignored.
                        wcfMessage = Services.Hybrid.WebService.WcfService?.GetMessageV2(deviceID, id, includingHtml);
                    }
                    else
                    {
                        wcfMessage = Services.Hybrid.WebService.WcfService?.GetMessage(deviceID, id);
                    }
                    // The helper returns null for a null reply, so that case needs no check here.
                    message = SetMessageFromWCFObject(wcfMessage);
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.FilingAndStorage.GetMessage: " + ex.Message + Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            return message;
        }

        //---------------------------------------------------------------------------------
        public SELDANOR.MobileData.DataObjects.Workflow.DocInfo GetMessageInfo(string deviceID, Guid messageID)
        {
            // Returns the read, replied, edited and comment information for one message, or null
            // when offline, when there is no reply, or on an exception.
            SELDANOR.MobileData.DataObjects.Workflow.DocInfo msgInfo = null;
            try
            {
                if (Services.Hybrid.WebService.IsConnectedToNetwork())
                {
                    string msgID = messageID.ToString();
                    AndroidWCFService.DocInfo msgWCFInfo = Services.Hybrid.WebService.WcfService?.MessageInfo(deviceID, msgID);
                    if (msgWCFInfo != null)
                    {
                        msgInfo = SetMsgInfoFromWCFObject(msgWCFInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.FilingAndStorage.MessageDataManager.GetMessageInfo: " + ex.Message + Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            return msgInfo;
        }

        //---------------------------------------------------------------------------------
        private List<FolderAndStorageEntries> SetFolderOrStorageMessagesFromWCFObject(List<AndroidWCFService.FolderAndStorageEntries> wcfFolderMessages)
        {
            // Like the folder list helper, it returns a list even for an empty input, and a
            // mapping exception returns the entries built so far.
            List<FolderAndStorageEntries> folderMessagesList = null;
            try
            {
                folderMessagesList = new List<FolderAndStorageEntries>();
                if (wcfFolderMessages != null && wcfFolderMessages.Count > 0)
                {
                    foreach (AndroidWCFService.FolderAndStorageEntries wcfMsg in wcfFolderMessages)
                    {
                        FolderAndStorageEntries entry = new FolderAndStorageEntries();
                        entry.MapFromWCFObject(wcfMsg);
                        folderMessagesList.Add(entry);
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.FilingAndStorage.SetFolderOrStorageMessagesFromWCFObject: " + ex.Message + Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            return folderMessagesList;
        }

        //---------------------------------------------------------------------------------
        private Message SetMessageFromWCFObject(AndroidWCFService.Message wcfMessage)
        {
            // Builds a local Message from the service reply in steps: general mapping, HTML text,
            // recipients, attachment names and book ids. A null reply gives null.
            Message message = null;
            try
            {
                if (wcfMessage != null)
                {
                    message = new Message();
                    message.MapFromWCFObject(wcfMessage);

                    // Assigned after MapFromWCFObject, so the output of DataUtil.SetHtmlAsReadOnly
                    // for the reply's HtmlText is the value kept, whatever the mapping set.
                    message.HtmlText = SELDANOR.MobileApps.Utils.DataUtil.SetHtmlAsReadOnly(wcfMessage.HtmlText);
                    // Recipients
                    if (wcfMessage.Rcpt != null && wcfMessage.Rcpt.Length > 0)
                    {
                        AndroidWCFService.MessageRcpt[] messageRcpts = wcfMessage.Rcpt;
                        foreach (AndroidWCFService.MessageRcpt messageRcpt in messageRcpts)
                        {
                            MessageRcpt rcpt = new MessageRcpt();
                            rcpt.MapFromWCFObject(messageRcpt);
                            if (rcpt != null)
                            {
                                // A recipient whose MessageId came back empty is linked to the
                                // parent message's ID; a non-empty id is kept as sent.
                                if (rcpt.MessageId == Guid.Empty)
                                {
                                    rcpt.MessageId = message.ID;
                                }
                            }
                            message.Rcpt.Add(rcpt);
                        }
                    }
                    // Attachments
                    if (wcfMessage.AttachNames != null && wcfMessage.AttachNames.Length > 0)
                    {
                        AndroidWCFService.MessageAttachName[] attachNames = wcfMessage.AttachNames;
                        foreach (AndroidWCFService.MessageAttachName attachname in attachNames)
                        {
                            MessageAttachName name = new MessageAttachName();
                            name.MapFromWCFObject(attachname);
                            if (name != null)
                            {
                                // Attachment names fall back to the parent message ID in the same
                                // way as recipients.
                                if (name.MessageId == Guid.Empty)
                                {
                                    name.MessageId = message.ID;
                                }
                            }
                            message.AttachNames.Add(name);
                        }
                    }
                    // Books
                    if (wcfMessage.Books != null && wcfMessage.Books.Length > 0)
                    {
                        // Book ids are appended in the reply's order, and duplicates are kept as
                        // sent.
                        Guid[] messageBooks = wcfMessage.Books;
                        foreach (Guid book in messageBooks)
                        {
                            message.Books.Add(book);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.FilingAndStorage.SetMessageFromWCFObject: " + ex.Message + Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            return message;
        }

        //---------------------------------------------------------------------------------
        private SELDANOR.MobileData.DataObjects.Workflow.DocInfo SetMsgInfoFromWCFObject(AndroidWCFService.DocInfo messageWCFInfo)
        {
            // Copies the four info fields one by one; a null input gives null, and no other field
            // of the service object is carried over.
            SELDANOR.MobileData.DataObjects.Workflow.DocInfo msgInfo = null;
            try
            {
                if (messageWCFInfo != null)
                {
                    msgInfo = new SELDANOR.MobileData.DataObjects.Workflow.DocInfo();

                    msgInfo.ReadBy = messageWCFInfo.ReadBy;
                    msgInfo.RepliedBy = messageWCFInfo.RepliedBy;
                    msgInfo.EditedBy = messageWCFInfo.EditedBy;
                    msgInfo.Comments = messageWCFInfo.Comments;
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.FilingAndStorage.MessageDataManager.SetMsgInfoFromWCFObject: " + ex.Message + Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            return msgInfo;
        }
    }
}
