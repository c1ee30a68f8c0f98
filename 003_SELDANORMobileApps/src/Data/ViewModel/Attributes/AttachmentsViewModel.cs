/*
 * Keeps attachment state in static lists and builds, checks and looks up attachments. A new
 * attachment read from a content URI goes into NewMessageAttachments; copied attachments are
 * accepted only when their ID appears in OriginalMessageAttachments; and GetLocalAttachment
 * searches the session list, then local storage through LocalAttachDataLayer, then the web
 * service, saving and caching what it finds. FilingViewModel is a separate, lazily created shared
 * instance that reads a whole file into a byte array. Every method catches exceptions, reports
 * them through BaseSystemData.ExceptionLayer with its own name and stack trace, and returns its
 * default result instead of throwing.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using SELDANOR.MobileData;
using SELDANOR.MobileData.Base;
using SELDANOR.MobileData.DataObjects;
using SELDANOR.MobileData.DataObjects.Attachments;
using SELDANOR.MobileData.DataObjects.Comm;
using SELDANOR.MobileData.DataObjects.Config;

using SELDANOR.MobileApps.Data;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.Layer;
using SELDANOR.MobileApps.Data.Layer.Attachment;
using SELDANOR.MobileApps.Utils;

namespace SELDANOR.MobileApps.Data.ViewModel.Attributes
{
    /// <summary>
    /// All members are static, so every screen shares these lists for the life of the process.
    /// </summary>
    public static class AttachmentsViewModel
    {
        static List<NewMessageAttach> newMessageAttachments = new List<NewMessageAttach>();
        static List<MessageAttachName> originalMessageAttachments = new List<MessageAttachName>();
        static List<MessageAttachName> copiedMessageAttachments = new List<MessageAttachName>();
        static List<LocalAttach> localAttachments = new List<LocalAttach>();
        static LocalAttachDataLayer localAttachDL = null;

        /// <summary>
        /// The setters let callers swap in a new list; the reset methods also replace lists instead
        /// of clearing them, so code still holding an old list reference keeps the old contents.
        /// </summary>
        public static List<NewMessageAttach> NewMessageAttachments { get { return newMessageAttachments; } set { newMessageAttachments = value; } }
        public static List<MessageAttachName> OriginalMessageAttachments { get { return originalMessageAttachments; } set { originalMessageAttachments = value; } }
        public static List<MessageAttachName> CopiedMessageAttachments { get { return copiedMessageAttachments; } set { copiedMessageAttachments = value; } }
        public static List<LocalAttach> LocalAttachments { get { return localAttachments; } set { localAttachments = value; } }
        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public static LocalAttachDataLayer LocalAttachDL { get { if (localAttachDL == null) { localAttachDL = new LocalAttachDataLayer(); } return localAttachDL; } }

        /// <summary>
        /// Stamps CreatedBy and ChangedBy on the given object with the current user's name from
        /// UserConfigViewModel; when no user config is set, both fields are left as they are.
        /// </summary>
        public static void CreateNewBaseData(BaseDataObject baseData)
        {
            try
            {
                if (baseData == null)
                {
                    baseData = new BaseDataObject();
                }

                UserConfig user = SELDANOR.MobileApps.Data.ViewModel.Config.UserConfigViewModel.UserConfig;

                if (user != null)
                {
                    baseData.CreatedBy = user.UserName;
                    baseData.ChangedBy = user.UserName;
                }
            }
            catch (Exception ex)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Attributes.AttachmentsViewModel.CreateNewBaseData: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Returns null for Guid.Empty or when an exception is caught; otherwise a new LocalAttach
        /// stamped through CreateNewBaseData and carrying the message id, with SequenceNo and Data
        /// not set here.
        /// </summary>
        public static LocalAttach CreateNewLocalAttachment(Guid messageId)
        {
            LocalAttach localAttach = null;

            try
            {
                if (messageId != Guid.Empty)
                {
                    localAttach = new LocalAttach();
                    CreateNewBaseData(localAttach);

                    localAttach.MessageId = messageId;
                }
            }
            catch (Exception ex)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Attributes.AttachmentsViewModel.CreateNewLocalAttachment: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
            return localAttach;
        }

        /// <summary>
        /// Reads the size, the bytes and the display name of the content behind the URI through the
        /// activity's ContentResolver, then lets EditorViewModel.CreateNewAttachment build the
        /// attachment. The whole content is held in memory, first as a List&lt;byte&gt; and then as
        /// an array.
        /// </summary>
        public static bool CreateNewTempAttachmentFromUri(Activity activity, Android.Net.Uri uri)
        {
            bool isCreated = false;

            try
            {
                //Media Read
                ContentResolver cR = activity.ContentResolver;

                long fileSize = DataUtil.GetFileSizeByUri(cR, uri);
                List<byte> dataAsByte = DataUtil.GetByteArrayByUri(cR, uri);

                NewMessageAttach attachment = SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.CreateNewAttachment(DataUtil.GetFileNameByUri(cR, uri), dataAsByte.ToArray(), fileSize);

                // On success the previous new and original attachment lists are both discarded, so
                // NewMessageAttachments holds exactly this one attachment; on a null result
                // nothing changes and false is returned.
                if (attachment != null)
                {
                    ResetAllTempAttachments();

                    NewMessageAttachments = new List<NewMessageAttach>();
                    NewMessageAttachments.Add(attachment);

                    isCreated = true;
                }
            }
            catch (Exception ex)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Attributes.AttachmentsViewModel.CreateNewTempAttachmentFromUri: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
            return isCreated;
        }

        /// <summary>
        /// True only when the copied attachment's ID matches an entry in
        /// OriginalMessageAttachments; a null argument, an empty original list or a caught
        /// exception gives false.
        /// </summary>
        public static bool ValidateAttachment(MessageAttachName copiedMessageAttachment)
        {
            bool isValid = false;

            try
            {
                if (copiedMessageAttachment != null)
                {
                    isValid = OriginalMessageAttachments.Exists(i => i.ID == copiedMessageAttachment.ID);
                }
            }
            catch (Exception ex)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Attributes.AttachmentsViewModel.ValidateAttachment: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
            return isValid;
        }

        /// <summary>
        /// Leaves CopiedMessageAttachments untouched; ResetCopiedAttachments clears that list
        /// separately.
        /// </summary>
        public static void ResetAllTempAttachments()
        {
            try
            {
                NewMessageAttachments = new List<NewMessageAttach>();
                OriginalMessageAttachments = new List<MessageAttachName>();
            }
            catch (Exception ex)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Attributes.AttachmentsViewModel.ResetAllTempAttachments: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        public static void ResetCopiedAttachments()
        {
            try
            {
                CopiedMessageAttachments = new List<MessageAttachName>();
            }
            catch (Exception ex)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Attributes.AttachmentsViewModel.ResetCopiedAttachments: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Looks for the attachment of one message and sequence number in three places, stopping at
        /// the first hit: the session list, local storage, then the web service. The returned state
        /// names the source, for example FromLocalStorage when the session list misses and the
        /// database has the row. With Guid.Empty the method returns None and attachment stays null.
        /// </summary>
        public static ClientEnums.Trannsfer_Service_State GetLocalAttachment(Guid messageId,
                                                                              int sequenceNo,
                                                                              out LocalAttach attachment)
        {
            ClientEnums.Trannsfer_Service_State transferState = ClientEnums.Trannsfer_Service_State.None;

            //local initialising
            attachment = null;

            try
            {
                if (messageId != Guid.Empty)
                {
                    // Check the Session Container
                    if (LocalAttachments != null && LocalAttachments.Count > 0)
                    {
                        // A match needs both the message id and the sequence number; another
                        // attachment of the same message does not count.
                        attachment = LocalAttachments.Find(i => (i.MessageId == messageId && i.SequenceNo == sequenceNo));

                        if (attachment != null)
                        {
                            transferState = ClientEnums.Trannsfer_Service_State.FromSessionStorage;
                        }
                    }

                    // Check the Local Storage
                    if (attachment == null)
                    {
                        attachment = LocalAttachDL.GetLocalAttachmentsFromLocalStorage(messageId, sequenceNo);

                        if (attachment != null)
                        {
                            transferState = ClientEnums.Trannsfer_Service_State.FromLocalStorage;
                        }
                    }

                    // Check the CompleteData per WCF
                    if (attachment == null)
                    {
                        string completeData = string.Empty;
                        // Sends this device's DeviceID with the message id and sequence number,
                        // and the three-way result picks the state below; a true result with empty
                        // completeData matches no branch, leaving the state None and attachment
                        // null.
                        bool? isWCFAviable = LocalAttachDL.GetAttachmentFromWCF(BaseSystemData.DeviceData.DeviceID, messageId, sequenceNo, out completeData);

                        // WCF isn't connectable
                        if (isWCFAviable == null)
                        {
                            transferState = ClientEnums.Trannsfer_Service_State.WCFNotAviable;
                        }
                        // WCF is Avaiable but not delivers Body Data
                        else if (isWCFAviable == false)
                        {
                            transferState = ClientEnums.Trannsfer_Service_State.WCFNoData;
                        }
                        // WCF Data needs to save
                        else if (isWCFAviable == true && !string.IsNullOrEmpty(completeData))
                        {
                            // The downloaded text becomes a new LocalAttach that is saved to local
                            // storage, so a later call can find it there even when the session
                            // list no longer holds it.
                            attachment = CreateNewLocalAttachment(messageId);
                            attachment.Data = completeData;
                            attachment.SequenceNo = sequenceNo;
                            transferState = ClientEnums.Trannsfer_Service_State.FromWCF;
                            LocalAttachDL.SaveRecord(attachment, true);
                        }
                    }

                    // Whatever the source, the found attachment is appended to LocalAttachments so
                    // the next call for it is answered from the session list.
                    if (attachment != null)
                    {
                        LocalAttachments.Add(attachment);
                    }
                }
            }
            catch (Exception ex)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Attributes.AttachmentsViewModel.GetLocalAttachment: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
            return transferState;
        }
    }

    /// <summary>
    /// getInstance creates one shared instance on its first call and returns that same instance
    /// afterwards; the class holds no state other than the last file's name and bytes.
    /// </summary>
    public class FilingViewModel
    {
        static FilingViewModel uniqueInstance;

        string name = string.Empty;
        byte[] dataAsByte = new byte[0];

        public byte[] DataAsByte { get { return dataAsByte; } set { dataAsByte = value; } }
        public string Name { get { return name; } set { name = value; } }

        public static FilingViewModel getInstance()
        {
            if (uniqueInstance == null)
            {
                uniqueInstance = new FilingViewModel();
            }
            return uniqueInstance;
        }

        /// <summary>
        /// Reads the whole file at fullPath into DataAsByte, sized from FileInfo.Length, and
        /// returns true only when name is non-empty too. An empty fullPath returns false and
        /// changes nothing; an empty name still replaces the bytes but keeps the previous Name and
        /// returns false.
        /// </summary>
        public bool GetBytesFromFile(string name, string fullPath)
        {
            bool result = false;
            try
            {
                if (!string.IsNullOrEmpty(fullPath))
                {
                    #region Datei öffnen & einlesen
                    System.IO.FileInfo fileInf = new System.IO.FileInfo(fullPath);

                    DataAsByte = null;
                    DataAsByte = new byte[fileInf.Length];
                    using (System.IO.FileStream fs = fileInf.OpenRead())
                    {
                        fs.Read(DataAsByte, 0, DataAsByte.Length);
                    }
                    #endregion

                    #region set First Result (result=true)
                    if (DataAsByte != null && !string.IsNullOrEmpty(name))
                    {
                        Name = name;
                        result = true;
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Attributes.FilingViewModel.GetBytesFromFile: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
            return result;
        }

    }
}
