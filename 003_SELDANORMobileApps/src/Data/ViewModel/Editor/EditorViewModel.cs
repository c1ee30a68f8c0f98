/*
 * Keeps the one message being composed in static fields and gives the editor screens the
 * operations they run on it. A message is started by CreateNewBaseMessage, or by
 * CopyMessageForEditing or CopyDraftToNewMessageObject for edits, replies, forwards and drafts.
 * Recipients and attachments are then added, replaced or removed through the Insert, Update and
 * Delete methods, which mostly read and write the NewMessage property. Attachments gathered on
 * screen stay in AttachmentsViewModel and are merged onto the message only when the background
 * work of SetNewMessageToTransferQueue runs; that work queues the transfer, stores the message
 * locally and then clears the editor state. The remaining fields carry preset search texts and
 * selections between screens, and the Get methods at the end pass lookups to the background data
 * layer along with the device ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;
using SELDANOR.MobileApps.Data.ViewModel.Attributes;
using SELDANOR.MobileApps.Data.ViewModel.Config;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileData.Base;
using SELDANOR.MobileData.DataObjects.Client;
using SELDANOR.MobileData.DataObjects.Comm;
using SELDANOR.MobileData.DataObjects.Config;
using SELDANOR.MobileData.DataObjects.Groups;
using SELDANOR.MobileData.DataObjects.Workflow;
using SELDANOR.MobileData.Enums;

namespace SELDANOR.MobileApps.Data.ViewModel.Editor
{
    /// <summary>
    /// Because the class is static, every screen in the process shares one editor state. Nothing
    /// here takes a lock; the only atomic step is the compare-and-clear of newMessage in the
    /// background send.
    /// </summary>
    public static class EditorViewModel
    {
        private static Fragment calledFragment = null;
        /// <summary>
        /// SetNewMessageToTransferQueue passes this field by ref to Interlocked.CompareExchange,
        /// which a property could not be, so the field must stay a plain variable.
        /// </summary>
        private static NewMessage newMessage = null;

        //to prevent override the type of message from Editor
        private static bool preventOverrideMessage = false;

        //to prevent edit deleted messages and handle it like new messages
        private static Guid lastMessageId = Guid.Empty;

        private static bool isNewMessage = true;
        /// <summary>
        /// SelectSenderFromRcpt sets this to true when it matches a send group to one of the
        /// original recipients; no method in this class sets it back to false.
        /// </summary>
        private static bool isReplyOrEditWithSenderFromRCPT = false;
        /// <summary>
        /// Read from the device data once, when the class is first used; after that only an
        /// assignment to IndividualRcpt changes it. The background send copies the value current at
        /// the moment its worker runs into the message's IndividualMessages.
        /// </summary>
        private static bool individualRcpt = BaseSystemData.DeviceData.IndividualMessages;
        private static bool preventAddMultipleRcpt = false;

        //this is needed to preset the search text for object records
        private static string presetSearchTextMemberForRecords = string.Empty;
        //this is needed to preset the records for automatic rcpt handling
        private static List<ObjectRec> presetObjectRecords = null;
        /// <summary>
        /// Starts as ObjectType.Default, and only callers change it.
        /// </summary>
        private static ObjectType presetSelectedObjectTypeForRecords = ObjectType.Default;
        //this is needed to preset the search text for rcpt dialog
        private static string presetSearchTextForRcptDialog = string.Empty;
        //this is needed to preset the search text for internal rcpt dialog
        private static string presetSearchTextForInternalRcptDialog = string.Empty;

        //this list is used to find the right senderaddress for rcpt from address edit
        private static List<Address> adressessWithCommServiceEmail = new List<Address>();

        //this is needed to preset the search text for send groups
        private static string presetSearchTextMemberForSendGroups = string.Empty;
        //this is needed to preset the send groups for automatic send groups handling
        private static List<CommGroup> presetSendGroups = null;


        private static bool isDraftMessage = false;

        //Getter and Setter
        public static Fragment CalledFragment
        {
            get { return calledFragment; }
            set { calledFragment = value; }
        }

        /// <summary>
        /// Every recipient and attachment method here that takes no message parameter works on the
        /// object held here. Assigning a new object replaces the whole message, and the background
        /// send sets the backing field to null once the message is stored.
        /// </summary>
        public static NewMessage NewMessage
        {
            get { return newMessage; }
            set { newMessage = value; }
        }

        public static bool PreventOverrideMessage
        {
            get { return preventOverrideMessage; }
            set { preventOverrideMessage = value; }
        }

        public static Guid LastMessageId
        {
            get { return lastMessageId; }
            set { lastMessageId = value; }
        }

        public static bool IsNewMessage
        {
            get { return isNewMessage; }
            set { isNewMessage = value; }
        }

        public static bool IsReplyOrEditWithSenderFromRCPT
        {
            get { return isReplyOrEditWithSenderFromRCPT; }
            set { isReplyOrEditWithSenderFromRCPT = value; }
        }

        public static bool IndividualRcpt
        {
            get { return individualRcpt; }
            set { individualRcpt = value; }
        }

        public static bool PreventAddMultipleRcpt
        {
            get { return preventAddMultipleRcpt; }
            set { preventAddMultipleRcpt = value; }
        }

        public static string PresetSearchTextMemberForRecords
        {
            get { return presetSearchTextMemberForRecords; }
            set { presetSearchTextMemberForRecords = value; }
        }

        /// <summary>
        /// Null until a screen assigns it, so readers have to handle null as well as an empty list;
        /// PresetSendGroups below starts null in the same way.
        /// </summary>
        public static List<ObjectRec> PresetObjectRecords
        {
            get { return presetObjectRecords; }
            set { presetObjectRecords = value; }
        }

        public static ObjectType PresetSelectedObjectTypeForRecords
        {
            get { return presetSelectedObjectTypeForRecords; }
            set { presetSelectedObjectTypeForRecords = value; }
        }

        public static string PresetSearchTextForRcptDialog
        {
            get { return presetSearchTextForRcptDialog; }
            set { presetSearchTextForRcptDialog = value; }
        }

        public static string PresetSearchTextForInternalRcptDialog
        {
            get { return presetSearchTextForInternalRcptDialog; }
            set { presetSearchTextForInternalRcptDialog = value; }
        }

        /// <summary>
        /// The backing list starts empty rather than null, unlike PresetObjectRecords and
        /// PresetSendGroups, so readers can enumerate it before anything is assigned.
        /// </summary>
        public static List<Address> AdressessWithCommServiceEmail
        {
            get { return adressessWithCommServiceEmail; }
            set { adressessWithCommServiceEmail = value; }
        }

        public static string PresetSearchTextMemberForSendGroups
        {
            get { return presetSearchTextMemberForSendGroups; }
            set { presetSearchTextMemberForSendGroups = value; }
        }

        public static List<CommGroup> PresetSendGroups
        {
            get { return presetSendGroups; }
            set { presetSendGroups = value; }
        }

        public static bool IsDraftMessage
        {
            get { return isDraftMessage; }
            set { isDraftMessage = value; }
        }

        //Public Functions
        public static void CreateNewBaseMessage()
        {
            try
            {
                UserConfig userConfig = UserConfigViewModel.UserConfig;

                // A message is built only when a user config with at least one send group exists.
                // Otherwise NewMessage is left as it was, which may be null or an earlier message.
                if (userConfig != null && userConfig.SendGroups != null && userConfig.SendGroups.Count > 0)
                {
                    // The first send group becomes the default sender, with its ID and address.
                    // SelectSenderFromRcpt can later replace both with a group that matches a
                    // recipient of the original message.
                    SendGroup sendGroup = userConfig.SendGroups.FirstOrDefault();

                    NewMessage = new NewMessage();
                    DataUtil.CreateNewBaseData(NewMessage);
                    NewMessage.SendGroup = sendGroup.ID;
                    NewMessage.Address = sendGroup.Address;
                    NewMessage.ChangedBy = userConfig.UserName;
                }
            }
            catch (Exception e)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.CreateNewBaseMessage: " + e.Message + Environment.NewLine + e.StackTrace;
                // Exceptions are reported through the exception layer with the method name,
                // message and stack trace, and the method then ends normally. Every method below
                // follows the same pattern and returns whatever result it had reached before the
                // failure.
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }

        public static bool CopyMessageForEditing(Message originalMessge, ClientEnums.MainMenu_MessageDetails? selectedMessageAction)
        {
            bool result = false;

            try
            {
                if (originalMessge != null)
                {
                    // The method starts from a fresh base message, so the sender, send group and
                    // ChangedBy come from the current user. It then overlays the fields that carry
                    // over from the original.
                    CreateNewBaseMessage();

                    if (NewMessage != null)
                    {
                        // SYS_ID, SYS_SYNC, CreationDate and CreatedBy come from the original, but
                        // ID is not copied; the link to the original is kept in OriginalMessage
                        // instead.
                        NewMessage.SYS_ID = originalMessge.SYS_ID;
                        NewMessage.SYS_SYNC = originalMessge.SYS_SYNC;
                        NewMessage.CreationDate = originalMessge.CreationDate;
                        NewMessage.CreatedBy = originalMessge.CreatedBy;

                        NewMessage.OriginalMessage = originalMessge.ID;
                        NewMessage.Subject = originalMessge.Subject;
                        NewMessage.Text = originalMessge.Text;
                        // Recipients start empty for every action. Callers can then fill them with
                        // CopyOriginalRcpt and InsertRcptToMessage or with the CreateNewBaseRcpt
                        // overloads.
                        NewMessage.NewRcpt = new List<NewMessageRcpt>();
                        NewMessage.Inbound = originalMessge.Inbound;

                        // With no action, or any action not listed, none of IsEdit, IsForward or
                        // IsReply is set. Reply and Reply_All both set only IsReply, so the
                        // message does not record which of the two was chosen.
                        if (selectedMessageAction.HasValue)
                        {
                            switch (selectedMessageAction.Value)
                            {
                                case ClientEnums.MainMenu_MessageDetails.Edit_Message:
                                    NewMessage.IsEdit = true;
                                    break;
                                case ClientEnums.MainMenu_MessageDetails.Forward_Message:
                                    NewMessage.IsForward = true;
                                    break;
                                case ClientEnums.MainMenu_MessageDetails.Reply_Message:
                                case ClientEnums.MainMenu_MessageDetails.Reply_All_Message:
                                    NewMessage.IsReply = true;
                                    break;
                                default:
                                    break;
                            }
                        }

                        // Becomes true only when a base message existed after
                        // CreateNewBaseMessage. A null original, or an exception during the copy,
                        // leaves the result false.
                        result = true;
                    }
                }
            }
            catch (Exception e)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.CopyMessageForEditing: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return result;
        }

        public static NewMessage CopyDraftToNewMessageObject(DraftMessage inputDraft)
        {
            // This local variable hides the static field of the same name. The built object is
            // only returned; NewMessage itself is not changed by this method.
            NewMessage newMessage = null;

            try
            {
                if (inputDraft != null)
                {
                    newMessage = new NewMessage();
                    // The result of MapObject is cast with as, which yields null when the object
                    // is not a NewMessage.
                    newMessage = DataUtil.MapObject(newMessage, inputDraft) as NewMessage;

                    // Each draft recipient is mapped into a new NewMessageRcpt in a fresh list,
                    // rather than the draft's own recipient objects being reused.
                    newMessage.NewRcpt = new List<NewMessageRcpt>();
                    foreach (DraftMessageRcpt rcptDraft in inputDraft.DraftRcpt)
                    {
                        NewMessageRcpt newRcpt = new NewMessageRcpt();
                        newRcpt = DataUtil.MapObject(newRcpt, rcptDraft) as NewMessageRcpt;
                        newMessage.NewRcpt.Add(newRcpt);
                    }

                    //AttachNames
                    AttachmentsViewModel.OriginalMessageAttachments = new List<MessageAttachName>();
                    AttachmentsViewModel.OriginalMessageAttachments = new List<MessageAttachName>();
                    // Attachment names of the original message go to
                    // AttachmentsViewModel.OriginalMessageAttachments, not onto the message. The
                    // draft's OriginalMessageID becomes MessageId here; CopyOriginalAttachments
                    // turns MessageId back into OriginalMessageID when the message is sent.
                    foreach (DraftMessageAttachName draftAttachNames in inputDraft.DraftAttachNames)
                    {
                        MessageAttachName messageAttachName = new MessageAttachName();
                        messageAttachName = DataUtil.MapObject(messageAttachName, draftAttachNames) as MessageAttachName;
                        messageAttachName.MessageId = draftAttachNames.OriginalMessageID;
                        AttachmentsViewModel.OriginalMessageAttachments.Add(messageAttachName);
                    }

                    //Attachments
                    newMessage.NewAttachments = new List<NewMessageAttach>();
                    // The message's own NewAttachments list stays empty. The draft's attachments
                    // go to AttachmentsViewModel.NewMessageAttachments and are merged onto the
                    // message by the background work of SetNewMessageToTransferQueue.
                    AttachmentsViewModel.NewMessageAttachments = new List<NewMessageAttach>();
                    foreach (DraftMessageAttach draftMessageAttach in inputDraft.DraftAttachments)
                    {
                        NewMessageAttach newMessageAttach = new NewMessageAttach();
                        newMessageAttach = DataUtil.MapObject(newMessageAttach, draftMessageAttach) as NewMessageAttach;
                        AttachmentsViewModel.NewMessageAttachments.Add(newMessageAttach);
                    }
                }
            }
            catch (Exception e)
            {
                string errorMessage = "Error in  SELDANOR.MobileApps.Data.ViewModel.Draft.DraftViewModel.CopyMessageToDraftObject: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            // If an exception occurs part-way, the partly filled object is still returned. Null
            // comes back only for a null draft or for a failure before the first assignment.
            return newMessage;
        }

        public static bool SelectSenderFromRcpt(Message selectedMessage)
        {
            bool result = false;

            try
            {
                if (selectedMessage != null)
                {
                    // A null user config throws on the first recipient, and a null NewMessage
                    // throws once a match is found. Both are reported through the catch below and
                    // leave the result false, so NewMessage should be prepared before this call.
                    UserConfig userConfig = UserConfigViewModel.UserConfig;

                    // Recipients are checked in their stored order, and the first one that maps to
                    // a send group wins; the recipients after it are not examined.
                    using (List<MessageRcpt>.Enumerator en = selectedMessage.Rcpt.GetEnumerator())
                    {
                        while (en.MoveNext())
                        {
                            MessageRcpt orgRcpt_ = en.Current;

                            SendGroup selectedSendGroup = null;

                            //check if the rcpt is the mailbox address
                            if (userConfig.ID == orgRcpt_.RcptID)
                            {
                                // A recipient whose RcptID equals the user config ID is the
                                // mailbox itself, so the first send group, the same default
                                // CreateNewBaseMessage picks, is used.
                                selectedSendGroup = userConfig.SendGroups.FirstOrDefault();
                            }
                            else
                            {
                                // StartsWith here is case-sensitive, so this finds a group whose
                                // address begins with the recipient address in the same letter
                                // case. Example: recipient address "Sales" and group address
                                // "sales" do not match here, but they do match in the lower-cased
                                // comparison below.
                                selectedSendGroup = userConfig.SendGroups.Find(i => i.Address.StartsWith(orgRcpt_.Address));

                                //handle if the rcpt is a send group address...
                                if (selectedSendGroup == null)
                                {
                                    // As a fallback the addresses are compared for equality after
                                    // lower-casing both, and the first group that matches is
                                    // taken.
                                    foreach (SendGroup group in userConfig.SendGroups)
                                    {
                                        if (group.Address.ToLower() == orgRcpt_.Address.ToLower())
                                        {
                                            selectedSendGroup = group;
                                            break;
                                        }
                                    }
                                }
                            }

                            // If no recipient matches, the sender chosen by CreateNewBaseMessage
                            // stays in place and false is returned.
                            if (selectedSendGroup != null)
                            {
                                NewMessage.SendGroup = selectedSendGroup.ID;
                                NewMessage.Address = selectedSendGroup.Address;
                                IsReplyOrEditWithSenderFromRCPT = true;
                                result = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.SelectSenderFromRcpt: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return result;
        }

        public static NewMessageRcpt CreateNewBaseRcpt(AddressComm addressComm, int sendMode)
        {
            NewMessageRcpt newMessageRcpt = null;

            try
            {
                // A null addressComm returns null without creating anything.
                if (addressComm != null)
                {
                    newMessageRcpt = new NewMessageRcpt();
                    DataUtil.CreateNewBaseData(newMessageRcpt);
                    // The communication entry's Number becomes the recipient address, and its
                    // Service and the caller's sendMode are stored as given.
                    newMessageRcpt.Address = addressComm.Number;
                    newMessageRcpt.RcptMode = sendMode;
                    newMessageRcpt.Service = addressComm.Service;

                    // Without a linked Address record, Name, Key, RcptID and RootID keep the
                    // values the new recipient had after CreateNewBaseData.
                    if (addressComm.Address != null)
                    {
                        newMessageRcpt.Name = addressComm.Address.Name;
                        newMessageRcpt.Key = addressComm.Address.Key;
                        newMessageRcpt.RcptID = addressComm.Address.ID;
                        newMessageRcpt.RootID = addressComm.Address.RootID;
                    }
                }
            }
            catch (Exception e)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.CreateNewBaseRcpt: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return newMessageRcpt;
        }

        public static NewMessageRcpt CreateNewBaseRcpt(Guid RcptID, Guid AddressRootID, string Address, string KeyName, string Name, int Service, int RcptMode)
        {
            NewMessageRcpt newMessageRcpt = null;

            try
            {
                // No argument is checked, and every value is stored as given. A Guid.Empty RcptID
                // therefore means InsertRcptToMessage can match this recipient as a duplicate only
                // by ID.
                newMessageRcpt = new NewMessageRcpt();
                DataUtil.CreateNewBaseData(newMessageRcpt);
                newMessageRcpt.Address = Address;
                newMessageRcpt.Key = KeyName;
                newMessageRcpt.Name = Name;
                newMessageRcpt.RcptMode = RcptMode;
                newMessageRcpt.RootID = AddressRootID;
                newMessageRcpt.Service = Service;
                newMessageRcpt.RcptID = RcptID;
            }
            catch (Exception e)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.CreateNewBaseRcpt: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return newMessageRcpt;
        }

        public static NewMessageRcpt CopyOriginalRcpt(MessageRcpt messgeRcptToClone)
        {
            NewMessageRcpt newMessageRcpt = null;

            try
            {
                UserConfig userConfig = UserConfigViewModel.UserConfig;

                // Returns null when either the recipient to copy or the user config is missing.
                if (messgeRcptToClone != null && userConfig != null)
                {
                    // The sync fields, creation data and address details are taken from the
                    // original, and ChangedBy becomes the current user. ID is not set and
                    // CreateNewBaseData is not called, so the copy keeps whatever ID a new
                    // NewMessageRcpt starts with.
                    newMessageRcpt = new NewMessageRcpt()
                    {
                        SYS_ID = messgeRcptToClone.SYS_ID,
                        SYS_SYNC = messgeRcptToClone.SYS_SYNC,
                        CreationDate = messgeRcptToClone.CreationDate,
                        CreatedBy = messgeRcptToClone.CreatedBy,
                        ChangedBy = userConfig.UserName,
                        Name = messgeRcptToClone.Name,
                        Address = messgeRcptToClone.Address,
                        Key = messgeRcptToClone.Key,
                        RootID = messgeRcptToClone.RootID,
                        RcptID = messgeRcptToClone.RcptID,
                        Service = messgeRcptToClone.Service,
                        RcptMode = messgeRcptToClone.RcptMode,
                    };
                }
            }
            catch (Exception e)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.CopyOriginalRcpt: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return newMessageRcpt;
        }

        public static NewMessageAttach CreateNewAttachment(string name, byte[] dataAsByte)
        {
            NewMessageAttach newMessageAttach = null;

            try
            {
                // Null or empty data gives null, so no attachment object is created without
                // content.
                if (dataAsByte != null && dataAsByte.Length > 0)
                {
                    newMessageAttach = new NewMessageAttach();
                    DataUtil.CreateNewBaseData(newMessageAttach);
                    newMessageAttach.Name = name;
                    // The bytes are stored as Base64 text, which takes 4 characters for each
                    // started group of 3 bytes. Example: 10 bytes form 4 groups, giving 16
                    // characters, and the last group, holding one byte, ends in "==".
                    string data64 = Convert.ToBase64String(dataAsByte);
                    newMessageAttach.Data = data64;
                }
            }
            catch (Exception e)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.CreateNewAttachment: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return newMessageAttach;
        }

        public static NewMessageAttach CreateNewAttachment(string name, byte[] dataAsByte, long size)
        {
            NewMessageAttach newMessageAttach = null;

            try
            {
                if (dataAsByte != null && dataAsByte.Length > 0)
                {
                    newMessageAttach = new NewMessageAttach();
                    DataUtil.CreateNewBaseData(newMessageAttach);
                    newMessageAttach.Name = name;
                    string data64 = Convert.ToBase64String(dataAsByte);
                    newMessageAttach.Data = data64;
                    // Size is stored exactly as passed; it is not checked against
                    // dataAsByte.Length or against the length of the Base64 text.
                    newMessageAttach.Size = size;
                }
            }
            catch (Exception e)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.CreateNewAttachment: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return newMessageAttach;
        }

        public static List<NewMessageAttachInfo> CopyOriginalAttachments(List<MessageAttachName> originalAttachments)
        {
            // The list is created before the try block and returned even for null input, a missing
            // user config or an exception. Callers therefore always get a list, possibly empty.
            List<NewMessageAttachInfo> newList = new List<NewMessageAttachInfo>();

            try
            {
                UserConfig userConfig = UserConfigViewModel.UserConfig;

                if (originalAttachments != null && originalAttachments.Count > 0 && userConfig != null)
                {
                    foreach (MessageAttachName messageAttachName in originalAttachments)
                    {
                        // Each entry refers to an attachment of the original message by SequenceNo
                        // and OriginalMessageID instead of carrying its data. ChangedDate and
                        // ChangedBy record this copy, using local time and the current user.
                        newList.Add(new NewMessageAttachInfo()
                        {
                            SYS_ID = messageAttachName.SYS_ID,
                            SYS_SYNC = messageAttachName.SYS_SYNC,
                            CreationDate = messageAttachName.CreationDate,
                            CreatedBy = messageAttachName.CreatedBy,
                            ChangedDate = DateTime.Now,
                            ChangedBy = userConfig.UserName,
                            SequenceNo = messageAttachName.Sequence,
                            OriginalMessageID = messageAttachName.MessageId
                        });
                    }
                }
            }
            catch (Exception e)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.CopyOriginalAttachments: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return newList;
        }

        public static List<NewMessageRcpt> SelectAllRcptFromMessage()
        {
            List<NewMessageRcpt> newRcptList = null;

            try
            {
                // An empty recipient list is reported as null, the same as a missing message or
                // list.
                if (NewMessage != null && NewMessage.NewRcpt != null && NewMessage.NewRcpt.Count() > 0)
                {
                    // The message's own list is returned, not a copy, so changes the caller makes
                    // to it change the message.
                    newRcptList = NewMessage.NewRcpt;
                }
            }
            catch (Exception e)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.SelectAllRcptFromMessage: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return newRcptList;
        }

        public static NewMessageRcpt SelectRcptFromMessageById(Guid id)
        {
            NewMessageRcpt newRcptResult = null;

            try
            {
                if (NewMessage != null && NewMessage.NewRcpt != null && NewMessage.NewRcpt.Count() > 0)
                {
                    // Find returns null when no recipient has this ID.
                    newRcptResult = NewMessage.NewRcpt.Find(i => i.ID == id);
                }
            }
            catch (Exception e)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.SelectRcptFromMessageById: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return newRcptResult;
        }

        public static int GetRcptCountInMessage()
        {
            int countResult = 0;

            try
            {
                // Zero covers a missing message, a null list and an empty list alike.
                if (NewMessage != null && NewMessage.NewRcpt != null && NewMessage.NewRcpt.Count() > 0)
                {
                    countResult = NewMessage.NewRcpt.Count();
                }
            }
            catch (Exception e)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.GetRcptCountInMessage: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return countResult;
        }

        public static bool InsertRcptToMessage(NewMessageRcpt rcpt, bool deleteExistingdRcpt)
        {
            bool result = false;

            try
            {
                if (NewMessage != null && rcpt != null)
                {
                    bool add = false;

                    // The list is replaced when it is null, or when it has entries and
                    // deleteExistingdRcpt is true. For an empty list the flag makes no difference.
                    if (NewMessage.NewRcpt == null || ((NewMessage.NewRcpt != null && NewMessage.NewRcpt.Count > 0) && deleteExistingdRcpt))
                    {
                        NewMessage.NewRcpt = new List<NewMessageRcpt>();
                    }

                    if (NewMessage.NewRcpt != null && NewMessage.NewRcpt.Count > 0)
                    {
                        //Compare ID and RcptId, Address and if it dont exists, add 
                        bool exist = false;
                        // An entry counts as already present when it has the same ID, or when it
                        // has the same non-empty RcptID and the same address ignoring case.
                        foreach (NewMessageRcpt messageRcpt in NewMessage.NewRcpt)
                        {
                            exist = (messageRcpt.ID == rcpt.ID || (messageRcpt.RcptID != Guid.Empty && messageRcpt.RcptID == rcpt.RcptID && messageRcpt.Address.ToLower() == rcpt.Address.ToLower()));

                            if (exist)
                            {
                                break;
                            }
                        }

                        if (!exist)
                        {
                            add = true;
                        }
                    }
                    else
                    {
                        add = true;
                    }

                    if (add)
                    {
                        NewMessage.NewRcpt.Add(rcpt);
                    }

                    // The result asks for the ID of rcpt itself. Example: the list holds X with
                    // RcptID R and address "Sales"; inserting Y with a new ID, RcptID R and
                    // address "sales" adds nothing and returns false, while reinserting X returns
                    // true.
                    result = NewMessage.NewRcpt.Exists(i => i.ID == rcpt.ID);
                }
            }
            catch (Exception e)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.InsertRcptToMessage: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return result;
        }

        public static NewMessageRcpt InsertCommGroupEntrieToMessage(CommGroupEntry commGroupEntry)
        {
            NewMessageRcpt newMessageRcpt = null;

            try
            {
                if (NewMessage != null && commGroupEntry != null)
                {
                    if (NewMessage.NewRcpt == null)
                    {
                        NewMessage.NewRcpt = new List<NewMessageRcpt>();
                    }

                    // Each call adds a new recipient with a fresh ID and no duplicate check, so
                    // adding the same group entry twice lists it twice. CreateNewBaseData is not
                    // called, so fields other than these keep the values a new NewMessageRcpt
                    // starts with.
                    newMessageRcpt = new NewMessageRcpt()
                    {
                        ID = Guid.NewGuid(),
                        Name = commGroupEntry.Name,
                        Address = commGroupEntry.Address,
                        Key = commGroupEntry.Key,
                        RootID = commGroupEntry.RootID,
                        RcptID = commGroupEntry.RcptID,
                        Service = commGroupEntry.Service,
                        RcptMode = commGroupEntry.RcptMode
                    };

                    NewMessage.NewRcpt.Add(newMessageRcpt);
                }
            }
            catch (Exception e)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.InsertCommGroupEntrieToMessage: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            // Returns null for a missing message or entry; otherwise it returns the recipient that
            // was added.
            return newMessageRcpt;
        }

        public static bool InsertAttachInfoToMessage(NewMessage message, List<NewMessageAttachInfo> messageAttachInfo)
        {
            bool result = false;

            try
            {
                // Works on the message passed in, not on NewMessage, which lets the background
                // send use it on its captured message. An empty list returns false and is treated
                // there as no attachment added.
                if (message != null && messageAttachInfo != null && messageAttachInfo.Count > 0)
                {
                    if (message.NewAttachInfo == null)
                    {
                        message.NewAttachInfo = new List<NewMessageAttachInfo>();
                    }

                    // Entries are appended without checking for ones already present, so a second
                    // call with the same list duplicates them.
                    message.NewAttachInfo.AddRange(messageAttachInfo);
                    result = true;
                }
            }
            catch (Exception e)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.InsertAttachInfoToMessage: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return result;
        }

        public static bool InsertNewAttachToMessage(NewMessageAttach messageAttach)
        {
            bool result = false;

            try
            {
                // Works on NewMessage, unlike the list overload below, which takes the message as
                // a parameter.
                if (NewMessage != null && messageAttach != null)
                {
                    if (NewMessage.NewAttachments == null)
                    {
                        NewMessage.NewAttachments = new List<NewMessageAttach>();
                    }

                    NewMessage.NewAttachments.Add(messageAttach);
                    result = true;
                }
            }
            catch (Exception e)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.InsertNewAttachToMessage: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return result;
        }

        public static bool InsertNewAttachToMessage(NewMessage message, List<NewMessageAttach> messageAttachments)
        {
            bool result = false;

            try
            {
                // A null or empty list returns false and leaves the message unchanged; otherwise
                // every entry is appended as it is.
                if (message != null && messageAttachments != null && messageAttachments.Count > 0)
                {
                    if (message.NewAttachments == null)
                    {
                        message.NewAttachments = new List<NewMessageAttach>();
                    }

                    message.NewAttachments.AddRange(messageAttachments);
                    result = true;
                }
            }
            catch (Exception e)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.InsertNewAttachToMessage: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return result;
        }

        public static bool UpdateNewMessageWithActualBaseDate(BaseDataObject baseDataObject)
        {
            bool result = false;

            try
            {
                if (baseDataObject != null)
                {
                    // Stamps the local time. The background send calls this for the message and
                    // for each recipient after the transfer queue entry has been written.
                    baseDataObject.ChangedDate = DateTime.Now;
                }
            }
            catch (Exception e)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.UpdateNewMessageWithActualBaseDate: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return result;
        }

        public static bool DeleteRcptFromMessage(NewMessageRcpt rcpt)
        {
            bool result = false;

            try
            {
                if (NewMessage != null && rcpt != null && NewMessage.NewRcpt != null && NewMessage.NewRcpt.Count > 0)
                {
                    // Removes every entry with that ID and reports success when none is left. A
                    // rcpt whose ID was not in a non-empty list therefore also returns true.
                    NewMessage.NewRcpt.RemoveAll(i => i.ID == rcpt.ID);
                    result = !NewMessage.NewRcpt.Exists(i => i.ID == rcpt.ID);
                }
            }
            catch (Exception e)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.DeleteRcptFromMessage: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return result;
        }

        public static bool DeleteAllRcptFromMessage()
        {
            bool result = false;

            try
            {
                if (NewMessage != null)
                {
                    // Clear keeps the same list object, so a reference obtained earlier from
                    // SelectAllRcptFromMessage becomes empty too. A null list is replaced by a new
                    // empty one.
                    if (NewMessage.NewRcpt != null)
                    {
                        NewMessage.NewRcpt.Clear();
                    }
                    else
                    {
                        NewMessage.NewRcpt = new List<NewMessageRcpt>();
                    }

                    result = true;
                }
            }
            catch (Exception e)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.DeleteAllRcptFromMessage: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return result;
        }

        public static bool DeleteAttachFromMessage(NewMessageAttachInfo messageAttachInfo)
        {
            bool result = false;

            try
            {
                if (NewMessage != null && NewMessage.NewAttachInfo != null && messageAttachInfo != null)
                {
                    // Returns true only when at least one entry was removed, unlike
                    // DeleteRcptFromMessage, which reports whether the ID is absent afterwards.
                    if (NewMessage.NewAttachInfo.RemoveAll(i => i.ID == messageAttachInfo.ID) > 0)
                    {
                        result = true;
                    }
                }
            }
            catch (Exception e)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.DeleteAttachFromMessage: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return result;
        }

        public static bool UpdateRcptInMessage(NewMessageRcpt rcpt)
        {
            bool result = false;

            try
            {
                // A missing message, or a null or empty recipient list, returns false without
                // adding anything.
                if (NewMessage != null && rcpt != null && NewMessage.NewRcpt != null && NewMessage.NewRcpt.Count > 0)
                {
                    // An update is a delete by ID followed by an append, so the recipient moves to
                    // the end of the list. The delete also succeeds when the ID was absent, so an
                    // unknown rcpt is added unless InsertRcptToMessage finds an entry with the
                    // same RcptID and address.
                    if (DeleteRcptFromMessage(rcpt))
                    {
                        result = InsertRcptToMessage(rcpt, false);
                    }
                }
            }
            catch (Exception e)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.UpdateRcptInMessage: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return result;
        }

        public static bool UpdateMessageTextWithFooter()
        {
            bool result = false;

            try
            {
                if (NewMessage != null)
                {
                    // The new text is two line breaks, the footer text, two line breaks, the
                    // original-message label, two line breaks and then the old text. A null Text
                    // adds nothing at the end.
                    string updatedmessageText = Environment.NewLine + Environment.NewLine + GlobalConstants.footerDescription + Environment.NewLine + Environment.NewLine + GlobalConstants.originalMessageDescription + Environment.NewLine + Environment.NewLine + NewMessage.Text;

                    if (!string.IsNullOrEmpty(updatedmessageText))
                    {
                        NewMessage.Text = updatedmessageText;
                        result = true;
                    }
                }
            }
            catch (Exception e)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.UpdateMessageTextWithFooter: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return result;
        }

        public static bool ReplyOrEditWithHeader(string sender, List<MessageRcpt> listOfRcpt, string subject, DateTime dataTime)
        {
            bool result = false;

            try
            {
                if (NewMessage != null)
                {
                    string rcptString = string.Empty;

                    // Each address is followed by "; ", including the last one. For addresses A
                    // and B the To line reads "A; B; ", and with no recipients the To line stays
                    // empty.
                    if (listOfRcpt != null && listOfRcpt.Count > 0)
                    {
                        foreach (MessageRcpt rcpt in listOfRcpt)
                        {
                            rcptString += rcpt.Address + "; ";
                        }
                    }

                    string dataTimeString = string.Empty;
                    // The date is formatted with the device's current culture, showing both date
                    // and time.
                    dataTimeString = DataUtil.ConvertToSpecificCultureDateTime(dataTime, DateTimeCultureFormat.Current_Culture, DatePattern.Show_Date_And_Time);

                    // The From, To, Subject and Date lines follow one leading line break and come
                    // before a blank line and the existing text. Their labels are English whatever
                    // the culture.
                    string updatedmessageText = Environment.NewLine + "From: " + sender + Environment.NewLine + "To: " + rcptString + Environment.NewLine + "Subject: " + subject + Environment.NewLine + "Date: " + dataTimeString + Environment.NewLine + Environment.NewLine + NewMessage.Text;

                    NewMessage.Text = updatedmessageText;
                    result = true;
                }
            }
            catch (Exception e)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.ReplyOrEditWithHeader: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return result;
        }

        public static bool UpdateSubjectForReply()
        {
            bool result = false;

            try
            {
                if (NewMessage != null)
                {
                    string subject = NewMessage.Subject;
                    // The prefix is added on every call, so two calls give "Re: Re: " before the
                    // subject, and a null subject becomes just "Re: ".
                    NewMessage.Subject = "Re: " + subject;
                }
            }
            catch (Exception e)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.UpdateSubjectForReply: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return result;
        }



        /// <summary>
        /// Queues the current message for sending on a thread-pool thread. This call returns at
        /// once. The message is taken when this is called, so a message composed afterwards is
        /// neither sent nor cleared by this work.
        /// </summary>
        public static void SetNewMessageToTransferQueue()
        {
            try
            {
                // Apart from the compare-and-clear after storing, the worker uses only this local
                // copy of the reference and never reads NewMessage itself.
                NewMessage messageToSend = NewMessage;

                //Create async task to prevent screen lock on large message attchments and long datatransfer
                ThreadPool.QueueUserWorkItem(new WaitCallback(oSF =>
                {
                    try
                    {
                        // If there was no message when this was called, nothing is queued and
                        // nothing is reported.
                        if (messageToSend != null)
                        {
                            //Set TransferQueue
                            SELDANOR.MobileData.Enums.Action action = SELDANOR.MobileData.Enums.Action.Rec_Send;
                            // Reply is checked before forward, so a message with both flags is
                            // logged as a reply. Edits and new messages share the new-message
                            // text.
                            string actionDescriptionEnglish = string.Empty;

                            if (messageToSend.IsReply)
                            {
                                actionDescriptionEnglish = GlobalConstants.DescriptionForTQLogs_ReplyMessageTo;
                            }
                            else if (messageToSend.IsForward)
                            {
                                actionDescriptionEnglish = GlobalConstants.DescriptionForTQLogs_ForwardMessageTo;
                            }
                            else
                            {
                                actionDescriptionEnglish = GlobalConstants.DescriptionForTQLogs_NewMessageTo;
                            }

                            // Only the first recipient's name is appended to the log text, even
                            // when the message has several recipients.
                            if (messageToSend.NewRcpt != null && messageToSend.NewRcpt.Count > 0)
                            {
                                actionDescriptionEnglish += messageToSend.NewRcpt.FirstOrDefault().Name;
                            }

                            // The queue entry is written first, with the message ID and empty
                            // secondary IDs. Dates are stamped, attachments merged and the message
                            // stored only when this succeeds, so a failed queue entry leaves the
                            // message and the editor state unchanged.
                            if (BaseSystemData.System5MobileBackroundServices.TransqDataLayer.SetTransferQueue(action, Rec_Type.Message, messageToSend.ID, Guid.Empty, Guid.Empty, actionDescriptionEnglish))
                            {
                                //Update DataObject           
                                UpdateNewMessageWithActualBaseDate(messageToSend);

                                if (messageToSend.NewRcpt != null && messageToSend.NewRcpt.Count > 0)
                                {
                                    foreach (NewMessageRcpt item in messageToSend.NewRcpt)
                                    {
                                        UpdateNewMessageWithActualBaseDate(item);
                                    }
                                }

                                // IndividualRcpt is read when the worker runs, not when the send
                                // was requested, so a change made in between is the value that
                                // gets stored.
                                messageToSend.IndividualMessages = IndividualRcpt;

                                // Becomes true when either the original attachment references or
                                // the new attachments were added to the message. Only then are the
                                // temporary lists in AttachmentsViewModel reset.
                                bool attachmentResult = false;

                                // The AttachmentsViewModel lists are read when the worker runs, so
                                // attachments added to them after the call but before this point
                                // go out with this message.
                                if (AttachmentsViewModel.OriginalMessageAttachments != null)
                                {
                                    List<NewMessageAttachInfo> attachInfo = CopyOriginalAttachments(AttachmentsViewModel.OriginalMessageAttachments);

                                    // An empty list from CopyOriginalAttachments makes
                                    // InsertAttachInfoToMessage return false, which leaves
                                    // attachmentResult as it was.
                                    if (attachInfo != null)
                                    {
                                        if (InsertAttachInfoToMessage(messageToSend, attachInfo))
                                        {
                                            attachmentResult = true;
                                        }
                                    }
                                }
                                if (AttachmentsViewModel.NewMessageAttachments != null)
                                {
                                    if (InsertNewAttachToMessage(messageToSend, AttachmentsViewModel.NewMessageAttachments))
                                    {
                                        attachmentResult = true;
                                    }
                                }

                                if (attachmentResult)
                                {
                                    AttachmentsViewModel.ResetAllTempAttachments();
                                }

                                //Store DataObject in Local Storage
                                if (BaseSystemData.System5MobileBackroundServices.NewMsgDataLayer.SetNewMessageToLocalStorage(messageToSend))
                                {
                                    // The editor state is cleared only after the message is
                                    // stored, and only while it still holds this message. If
                                    // storing fails, the transfer is not started.
                                    if (Interlocked.CompareExchange(ref newMessage, null, messageToSend) == messageToSend)
                                    {
                                        // PreventOverrideMessage is reset only together with the
                                        // clearing. When a newer message is already in the editor,
                                        // its flag is left as it is.
                                        PreventOverrideMessage = false;
                                    }

                                    // The device config is read after storing. If it is null, the
                                    // message stays stored and queued, but no timer is started
                                    // from here.
                                    DeviceConfig deviceConfig = BaseSystemData.DeviceData;

                                    if (deviceConfig != null)
                                    {
                                        if (deviceConfig.MultithreadingDatatransfer)
                                        {
                                            //trigger the transferqueue datatransfer 
                                            BaseSystemData.System5MobileBackroundServices.StartTransferQueueTimer();
                                        }
                                        else
                                        {
                                            // Setting the last transfer queue run to
                                            // DateTime.MinValue makes it the earliest possible
                                            // time. The main timer is then started in place of the
                                            // separate transfer queue timer.
                                            BaseSystemData.System5MobileBackroundServices.LastTransferQueueTimerRun = DateTime.MinValue;
                                            BaseSystemData.System5MobileBackroundServices.StartMainTimer();
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Errors inside the worker are reported here because an exception thrown
                        // on the thread-pool thread would not reach the outer catch, which covers
                        // only the queuing call.
                        string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.SetNewMessageToTransferQueue (ThreadPool): " + e.Message + Environment.NewLine + e.StackTrace;
                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
                    }
                }));
            }
            catch (Exception e)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.SetNewMessageToTransferQueue: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
        }



        public static List<ObjectRec> GetObjects(ObjectType objectType, string name)
        {
            List<ObjectRec> result = null;

            try
            {
                DeviceConfig deviceConfig = BaseSystemData.DeviceData;
                // Without device data nothing is requested and null is returned; otherwise the
                // data layer is queried with the device ID, object type and name, and its result
                // is passed through.
                if (deviceConfig != null)
                {
                    result = BaseSystemData.System5MobileBackroundServices.NewMsgDataLayer.GetObjects(deviceConfig.DeviceID, objectType, name);
                }
            }
            catch (Exception e)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.GetObjects: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return result;
        }

        public static string GetObjectDetails(ObjectType objectType, Guid objectID)
        {
            string result = string.Empty;

            try
            {
                DeviceConfig deviceConfig = BaseSystemData.DeviceData;
                // Returns an empty string when there is no device data; otherwise it returns the
                // data layer's result for this device, type and object ID.
                if (deviceConfig != null)
                {
                    result = BaseSystemData.System5MobileBackroundServices.NewMsgDataLayer.GetObjectDetails(deviceConfig.DeviceID, objectType, objectID);
                }
            }
            catch (Exception e)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.GetObjectDetails: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return result;
        }

        public static List<CommGroup> GetCommGroup(string name)
        {
            // Starts as an empty list, so a missing device config gives an empty result; otherwise
            // the data layer's result replaces it as returned.
            List<CommGroup> result = new List<CommGroup>();

            try
            {
                DeviceConfig deviceConfig = BaseSystemData.DeviceData;
                if (deviceConfig != null)
                {
                    result = BaseSystemData.System5MobileBackroundServices.NewMsgDataLayer.GetCommGroup(deviceConfig.DeviceID, name);
                }
            }
            catch (Exception e)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.GetCommGroup: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return result;
        }

        public static List<CommGroupEntry> GetCommGroupDetails(Guid commGroupId)
        {
            // As in GetCommGroup, a missing device config returns the empty list created here.
            List<CommGroupEntry> result = new List<CommGroupEntry>();

            try
            {
                DeviceConfig deviceConfig = BaseSystemData.DeviceData;
                if (deviceConfig != null)
                {
                    result = BaseSystemData.System5MobileBackroundServices.NewMsgDataLayer.GetCommGroupDetails(deviceConfig.DeviceID, commGroupId);
                }
            }
            catch (Exception e)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.GetCommGroupDetails: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return result;
        }

        public static string GetLastSearchBotResult(BusinessObjectTypes objectType)
        {
            string result = string.Empty;

            try
            {
                // Device data is not checked here. A null DeviceData throws, the exception is
                // reported by the catch below, and the empty string is returned.
                result = BaseSystemData.System5MobileBackroundServices.NewMsgDataLayer.GetLastSearchBotResult(BaseSystemData.DeviceData.DeviceID, objectType);
            }
            catch (Exception e)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.ViewModel.Editor.EditorViewModel.GetLastSearchBotResult: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return result;
        }
    }
}
