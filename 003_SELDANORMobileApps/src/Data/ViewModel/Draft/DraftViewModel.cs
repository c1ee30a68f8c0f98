/*
 * Holds the shared static state behind the draft-message screens, along with helpers that build,
 * edit and store drafts. Incoming messages or existing drafts are copied into new DraftMessage
 * objects, with fresh child lists for recipients, attachment names and attachments. Recipient
 * helpers then work on CopiedDraftMessage, and the data layer on BaseSystemData saves, loads or
 * deletes drafts. A list of visited fragments acts as a back stack, and MainFragment is the host
 * used for every fragment change. Each public method catches its own exceptions, reports them
 * through ExceptionLayer.CreateExceptionNotification with the method name and stack trace, and
 * returns null, false, 0 or a partly built result instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;
using SELDANOR.MobileApps.UI.Fragments.Draft;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileData.DataObjects.Client;
using SELDANOR.MobileData.DataObjects.Comm;
using SELDANOR.MobileData.DataObjects.Groups;
using SELDANOR.MobileData.DataObjects.Workflow;
using SELDANOR.MobileData.Enums;
using Android.App;

namespace SELDANOR.MobileApps.Data.ViewModel.Draft
{
    /// <summary>
    /// Every member is static, so all screens in the process read and write the same values until
    /// something overwrites them.
    /// </summary>
    public static class DraftViewModel
    {
        //OBJECTS USED BY SELDANOR.MobileApps.UI.Fragments.Draft.DraftFragment
        #region Properties From DraftFragment

        private static Fragment mainFragment = null;

        /// <summary>
        /// Fragment holding the Draft_Fragment View.
        /// </summary>
        public static Fragment MainFragment
        {
            // Returns null until a non-null fragment has been assigned at least once.
            get { return DraftViewModel.mainFragment; }
            // Null assignments are ignored, so once a host fragment is set it can only be
            // replaced, never cleared.
            set { if (value != null) { DraftViewModel.mainFragment = value; } }
        }

        /// <summary>
        /// Back stack of fragments, oldest first. ValidateAndAddToListOfVisitedFragments pushes
        /// onto it and NavigateToNextFragment pops from it.
        /// </summary>
        private static List<Fragment> visitedFragments = new List<Fragment>();

        /// <summary>
        /// Fragments visited from the moment the user made a nevigation from the Application MasterView
        /// </summary>
        public static List<Fragment> VisitedFragments
        {
            get
            {
                // Both a null list and an empty one are replaced with a new empty list. Callers
                // therefore never get null, and after ResetVisitedFragments the next read starts a
                // fresh list.
                if (visitedFragments == null || visitedFragments.Count == 0)
                {
                    visitedFragments = new List<Fragment>();
                }
                // When the list is non-empty, this returns the backing list itself, so callers
                // that add or remove items change the shared back stack directly.
                return DraftViewModel.visitedFragments;
            }
            // Null is accepted here, and the getter rebuilds an empty list on the next read.
            set { DraftViewModel.visitedFragments = value; }
        }

        /// <summary>
        /// Starts at 0, the top of the grid, and keeps whatever value the draft list screen last
        /// stored.
        /// </summary>
        private static int gridViewFirstVisiblePosition = 0;

        /// <summary>
        /// Represents the GridView First visible position. This is used for the navigation in the draft list section.
        /// </summary>
        public static int GridViewFirstVisiblePosition
        {
            get { return gridViewFirstVisiblePosition; }
            set { DraftViewModel.gridViewFirstVisiblePosition = value; }
        }

        /// <summary>
        /// Retrieves the current index for the DraftMessage from the DraftMessages list (DraftViewModel.DraftMessages)
        /// </summary>
        public static int SelectedDraftPosition
        {
            get
            {
                // Stays 0 when DraftMessages is null or empty, which is the same value returned
                // when the selection is the first draft.
                int selectedIndex = 0;
                try
                {
                    if (DraftMessages != null && DraftMessages.Count > 0)
                    {
                        // List.IndexOf returns -1 when SelectedDraftMessage is null or is not in
                        // the list. For example, with three drafts and the second one selected,
                        // the result is 1.
                        selectedIndex = DraftMessages.IndexOf(SelectedDraftMessage);
                    }
                }
                catch (Exception err)
                {
                    string message = "Error in SELDANOR.MobileApps.Data.ViewModel.Draft.DraftViewModel.SelectedDraftPosition: " + err.Message +
                             Environment.NewLine + err.StackTrace;

                    // After reporting, the getter still returns the value held in selectedIndex,
                    // so callers get a number rather than an exception.
                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
                }
                return selectedIndex;
            }
        }
        
        //Holds the List of "DraftMessage"
        private static List<DraftMessage> draftMessages = new List<DraftMessage>();
        /// <summary>
        /// Holds the List of "DraftMessage"
        /// </summary>
        public static List<DraftMessage> DraftMessages
        {
            // The setter accepts null. SelectedDraftPosition checks for null before searching, so
            // null only makes the position 0.
            get { return DraftViewModel.draftMessages; }
            set { DraftViewModel.draftMessages = value; }
        }

        //Holds a "DraftMessage" object visually selected
        private static DraftMessage selectedDraftMessage = null;
        /// <summary>
        /// SelectedDraftMessage is what the list shows as selected. The recipient methods below
        /// work on CopiedDraftMessage instead, not on this one.
        /// </summary>
        public static DraftMessage SelectedDraftMessage
        {
            get { return DraftViewModel.selectedDraftMessage; }
            set { DraftViewModel.selectedDraftMessage = value; }
        }

        //Holds a "DraftMessage" object that is selected and the user is retrieving some data to place in the current message (Formerly called "GotoSendMessage" on previous generation)
        /// <summary>
        /// Holds a "DraftMessage" object that is selected and the user is retrieving some data to place in the current message
        /// </summary>
        private static DraftMessage copiedDraftMessage = null;
        
        /// <summary>
        /// Target of every recipient method in this class: count, find, insert, delete, delete all
        /// and select all. Each of them does nothing while this is null.
        /// </summary>
        public static DraftMessage CopiedDraftMessage
        {
            get { return DraftViewModel.copiedDraftMessage; }
            set { DraftViewModel.copiedDraftMessage = value; }
        }

        //Retrives the intial setting for "Individual Rcpts" set at Login (as per the previous generation)
        private static bool individualRcpt = BaseSystemData.DeviceData.IndividualMessages;
        /// <summary>
        /// Retrives the intial setting for "Individual Rcpts" set at Login (as per the previous generation)
        /// </summary>
        public static bool IndividualRcpt
        {
            // The backing field is read from BaseSystemData.DeviceData.IndividualMessages when the
            // class's static fields are first initialized. Later changes to the device setting are
            // not seen here unless this setter is called.
            get { return DraftViewModel.individualRcpt; }
            set { DraftViewModel.individualRcpt = value; }
        }

        /// <summary>
        /// Empty until a caller presets it. It is read back when the record search screen opens.
        /// </summary>
        private static string presetSearchTextMemberForRecords = string.Empty;

        /// <summary>
        /// Search text preset for Member when user enter to "DraftWorkflowRecord_Search_List_Activity"
        /// </summary>
        public static string PresetSearchTextMemberForRecords
        {
            get { return DraftViewModel.presetSearchTextMemberForRecords; }
            set { DraftViewModel.presetSearchTextMemberForRecords = value; }
        }

        /// <summary>
        /// Null until preset. Code that reads it must handle the null case.
        /// </summary>
        private static List<ObjectRec> presetObjectRecords = null;

        /// <summary>
        /// Preset Object Records when user enter to "DraftWorkflowRecord_Search_List_Activity"
        /// </summary>
        public static List<ObjectRec> PresetObjectRecords
        {
            get { return DraftViewModel.presetObjectRecords; }
            set { DraftViewModel.presetObjectRecords = value; }
        }

        /// <summary>
        /// default(ObjectType) is the type's zero value until a caller sets a specific type.
        /// </summary>
        private static ObjectType presetSelectedObjectTypeForRecords = default(ObjectType);

        /// <summary>
        /// Preset Selected Object Type when user enter to "DraftWorkflowRecord_Search_List_Activity"
        /// </summary>
        public static ObjectType PresetSelectedObjectTypeForRecords
        {
            get { return DraftViewModel.presetSelectedObjectTypeForRecords; }
            set { DraftViewModel.presetSelectedObjectTypeForRecords = value; }
        }

        private static string presetSearchTextForDialog = string.Empty;

        /// <summary>
        /// Preset Search Text Value For Dialog
        /// </summary>
        public static string PresetSearchTextForDialog
        {
            get { return DraftViewModel.presetSearchTextForDialog; }
            set { DraftViewModel.presetSearchTextForDialog = value; }
        }

        /// <summary>
        /// Starts as an empty list, but the setter also accepts null.
        /// </summary>
        private static List<Address> adressessWithCommServiceEmail = new List<Address>();
        /// <summary>
        /// Represents a list of address that have the communication service Email.
        /// </summary>
        public static List<Address> AdressessWithCommServiceEmail
        {
            get { return DraftViewModel.adressessWithCommServiceEmail; }
            set { DraftViewModel.adressessWithCommServiceEmail = value; }
        }

        private static string presetSearchTextMemberForSendGroups = string.Empty;
        /// <summary>
        /// Null until preset, like PresetObjectRecords.
        /// </summary>
        private static List<CommGroup> presetSendGroups = null;

        /// <summary>
        /// Represents the preset search text member for groups. This is used for the member group navigation.
        /// </summary>
        public static string PresetSearchTextMemberForSendGroups
        {
            get { return DraftViewModel.presetSearchTextMemberForSendGroups; }
            set { DraftViewModel.presetSearchTextMemberForSendGroups = value; }
        }

        /// <summary>
        /// Represents the preset send groups. This is used for the pre selected groups when navigating to next send screens.
        /// </summary>
        public static List<CommGroup> PresetSendGroups
        {
            get { return DraftViewModel.presetSendGroups; }
            set { DraftViewModel.presetSendGroups = value; }
        }

        #endregion

        //METHODS USED BY SELDANOR.MobileApps.UI.Fragments.Draft.DraftFragment
        #region Methods From DraftFragment

        /// <summary>
        /// Create a "DraftMessage" object from "Inbox" or "CheckMessage", originally: "Check_Msg_Activity.CopyMessageToDraftObject" 
        /// </summary>
        /// <param name="inputMessage">"CheckMessage" object from a "Inbox" getting message or a "DraftMessage".</param>
        /// <param name="messageAttachNames">Attach names of the message</param>
        /// <param name="newMessageAttach">Additional attachments</param>
        public static DraftMessage CopyMessageToDraftObject(NewMessage inputMessage, List<MessageAttachName> messageAttachNames, List<NewMessageAttach> newMessageAttach)
        {
            // Stays null when inputMessage is null. A failure part-way through returns the draft
            // as filled so far, not null.
            DraftMessage draftMessage = null;
            try
            {
                if (inputMessage != null)
                {
                    draftMessage = new DraftMessage();

                    // DataUtil.MapObject fills the new draft from the input message. Because of
                    // the as cast, draftMessage would become null if the result were not a
                    // DraftMessage.
                    draftMessage = DataUtil.MapObject(draftMessage, inputMessage) as DraftMessage;
                    // The creation date is reset to now rather than taken from the source message.
                    draftMessage.CreationDate = DateTime.Now;

                    //Streaming Rcpts
                    draftMessage.DraftRcpt = new List<DraftMessageRcpt>();
                    // The child lists are replaced with new lists after mapping, so the draft
                    // never shares list instances with inputMessage. A null or empty source leaves
                    // the draft's list empty.
                    if (inputMessage.NewRcpt != null && inputMessage.NewRcpt.Count > 0)
                    {
                        foreach (NewMessageRcpt msgRcpt in inputMessage.NewRcpt)
                        {
                            DraftMessageRcpt draftMsgRcpt = new DraftMessageRcpt();
                            // Each recipient is mapped into its own new DraftMessageRcpt, one for
                            // one and in source order.
                            draftMsgRcpt = DataUtil.MapObject(draftMsgRcpt, msgRcpt) as DraftMessageRcpt;
                            draftMessage.DraftRcpt.Add(draftMsgRcpt);
                        }
                    }

                    //Streaming Attach names
                    draftMessage.DraftAttachNames = new List<DraftMessageAttachName>();
                    // Attachment names come from the separate messageAttachNames argument, not
                    // from inputMessage.
                    if (messageAttachNames != null && messageAttachNames.Count > 0)
                    {
                        foreach (MessageAttachName msgAttachName in messageAttachNames)
                        {
                            DraftMessageAttachName draftMsgAName = new DraftMessageAttachName();
                            draftMsgAName = DataUtil.MapObject(draftMsgAName, msgAttachName) as DraftMessageAttachName;
                            // The source MessageId is also stored as OriginalMessageID, which
                            // keeps each draft attachment name linked to the message it came from.
                            draftMsgAName.OriginalMessageID = msgAttachName.MessageId;
                            draftMessage.DraftAttachNames.Add(draftMsgAName);
                        }
                    }

                    // Attachments are collected from two sources into this one list. The message's
                    // own NewAttachments come first, then the extra newMessageAttach items. For
                    // example, two attachments plus one extra give three entries, with the extra
                    // one last.
                    draftMessage.DraftAttachments = new List<DraftMessageAttach>();

                    //Streaming Attachments in the "draftMessage.NewMessage"
                    if (inputMessage.NewAttachments != null && inputMessage.NewAttachments.Count > 0)
                    {
                        foreach (NewMessageAttach newMgsAttach in inputMessage.NewAttachments)
                        {
                            DraftMessageAttach draftMgsAttach = new DraftMessageAttach();
                            draftMgsAttach = DataUtil.MapObject(draftMgsAttach, newMgsAttach) as DraftMessageAttach;
                            draftMessage.DraftAttachments.Add(draftMgsAttach);
                        }
                    }

                    //Streaming Attachments ("newMessageAttach")
                    if (newMessageAttach != null && newMessageAttach.Count > 0)
                    {
                        // No de-duplication is done, so an attachment found in both sources
                        // appears twice.
                        foreach (NewMessageAttach newMgsAttach in newMessageAttach)
                        {
                            DraftMessageAttach draftMgsAttach = new DraftMessageAttach();
                            draftMgsAttach = DataUtil.MapObject(draftMgsAttach, newMgsAttach) as DraftMessageAttach;
                            draftMessage.DraftAttachments.Add(draftMgsAttach);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                string message = "Error in  SELDANOR.MobileApps.Data.ViewModel.Draft.DraftViewModel.CopyMessageToDraftObject: " + err.Message +
                                 Environment.NewLine + err.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return draftMessage;
        }

        /// <summary>
        /// Create a new Draft Object. Same as "DraftEdit_Activity.CopyDraftToDraftObject"
        /// </summary>
        /// <param name="inputDraft">Draft to copy</param>
        public static DraftMessage CopyDraftToDraftObject(DraftMessage inputDraft)
        {
            // Stays null when inputDraft is null. Unlike CopyMessageToDraftObject, the loops below
            // do not check the source lists for null.
            DraftMessage draftMessage = null;
            try
            {
                if (inputDraft != null)
                {
                    draftMessage = new DraftMessage();

                    // The copy gets a new CreationDate below; all other mapped values come from
                    // inputDraft.
                    draftMessage = DataUtil.MapObject(draftMessage, inputDraft) as DraftMessage;
                    draftMessage.CreationDate = DateTime.Now;

                    //Streaming Rcpts
                    draftMessage.DraftRcpt = new List<DraftMessageRcpt>();
                    // A null DraftRcpt, DraftAttachNames or DraftAttachments on the input throws
                    // inside its loop. The catch reports it, and the partly built copy is
                    // returned.
                    foreach (DraftMessageRcpt newRcpt in inputDraft.DraftRcpt)
                    {
                        DraftMessageRcpt draftRcpt = new DraftMessageRcpt();
                        draftRcpt = DataUtil.MapObject(draftRcpt, newRcpt) as DraftMessageRcpt;
                        draftMessage.DraftRcpt.Add(draftRcpt);
                    }
                    // Fresh lists keep the copy independent of the source, so editing the
                    // recipients or attachments of one draft does not change the other.
                    draftMessage.DraftAttachNames = new List<DraftMessageAttachName>();

                    //Streaming Attach name
                    foreach (DraftMessageAttachName newAName in inputDraft.DraftAttachNames)
                    {
                        DraftMessageAttachName draftAName = new DraftMessageAttachName();

                        // OriginalMessageID is not set here, unlike the MessageAttachName path;
                        // whatever MapObject copies from the source draft name is kept.
                        draftAName = DataUtil.MapObject(draftAName, newAName) as DraftMessageAttachName;
                        draftMessage.DraftAttachNames.Add(draftAName);
                    }

                    draftMessage.DraftAttachments = new List<DraftMessageAttach>();
                    //Streaming Attachments
                    foreach (DraftMessageAttach newAttach in inputDraft.DraftAttachments)
                    {
                        DraftMessageAttach draftMgsAttach = new DraftMessageAttach();
                        draftMgsAttach = DataUtil.MapObject(draftMgsAttach, newAttach) as DraftMessageAttach;
                        draftMessage.DraftAttachments.Add(draftMgsAttach);
                    }
                }
            }
            catch (Exception err)
            {
                string message = "Error in  SELDANOR.MobileApps.Data.ViewModel.Draft.DraftViewModel.CopyDraftToDraftObject: " + err.Message +
                                 Environment.NewLine + err.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return draftMessage;
        }

        /// <summary>
        /// Create a new Attachment. Same as "(Attach_Activity.CreateNewAttachment)"
        /// </summary>
        /// <param name="name">Attach name</param>
        /// <param name="dataAsByte">"MessageAttach.Data" is "Base 64" string so "dataAsByte" needs to be converted first to "Bas64"</param>
        public static DraftMessageAttach CreateNewAttachment(string name, byte[] dataAsByte)
        {
            // Stays null when dataAsByte is null or has no bytes, so callers must check for null
            // before adding the attachment to a draft.
            DraftMessageAttach newAttach = null;
            try
            {
                if (dataAsByte != null && dataAsByte.Length != 0)
                {
                    newAttach = new DraftMessageAttach();
                    // DataUtil.CreateNewBaseData runs first on the new attachment, before its own
                    // fields are filled in.
                    DataUtil.CreateNewBaseData(newAttach);
                    newAttach.Name = name;
                    // Base64 encoding expands the data by about a third. For example, the three
                    // bytes 0x01 0x02 0x03 become the four characters "AQID".
                    string base64String = Convert.ToBase64String(dataAsByte);
                    newAttach.Data = base64String;
                }
            }
            catch (Exception err)
            {
                string message = "Error in SELDANOR.MobileApps.Data.ViewModel.Draft.DraftViewModel.CreateNewAttachment: " + err.Message +
                     Environment.NewLine + err.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return newAttach;
        }

        /// <summary>
        /// Create a new Attachment. Same as "(Attach_Activity.CreateNewAttachment)"
        /// </summary>
        /// <param name="name">Attach name</param>
        /// <param name="dataAsByte">"MessageAttach.Data" is "Base 64" string so "dataAsByte" needs to be converted first to "Bas64"</param>
        /// <param name="size">Size of the file</param>
        public static DraftMessageAttach CreateNewAttachment(string name, byte[] dataAsByte, long size)
        {
            // Same as the two-argument overload, except that it also records a size.
            DraftMessageAttach newAttach = null;
            try
            {
                if (dataAsByte != null && dataAsByte.Length != 0)
                {
                    newAttach = new DraftMessageAttach();
                    DataUtil.CreateNewBaseData(newAttach);
                    newAttach.Name = name;
                    string base64String = Convert.ToBase64String(dataAsByte);
                    newAttach.Data = base64String;
                    // The size is taken as supplied by the caller. It is not computed from
                    // dataAsByte.Length, so the two can differ.
                    newAttach.Size = size;
                }
            }
            catch (Exception err)
            {
                string message = "Error in SELDANOR.MobileApps.Data.ViewModel.Draft.DraftViewModel.CreateNewAttachment: " + err.Message +
                     Environment.NewLine + err.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return newAttach;
        }

        /// <summary>
        /// Copies a list of "MessageAttachName" to a list of "DraftMessageAttachName", Same as "(Draft_Msg_Activity.CopyAttachNamesToDraftAttachNames)"
        /// </summary>
        /// <param name="inputAttachNames">Input attachNames</param>
        public static List<DraftMessageAttachName> CopyAttachNamesToDraftAttachNames(List<MessageAttachName> inputAttachNames)
        {
            // A null input gives null, while an empty input gives an empty list. Callers can tell
            // these two cases apart.
            List<DraftMessageAttachName> draftAttachNames = null;
            try
            {
                if (inputAttachNames != null)
                {
                    draftAttachNames = new List<DraftMessageAttachName>();

                    //Streaming Attach names
                    if (inputAttachNames != null && inputAttachNames.Count > 0)
                    {
                        foreach (MessageAttachName msgAttachName in inputAttachNames)
                        {
                            DraftMessageAttachName draftMsgAName = new DraftMessageAttachName();
                            draftMsgAName = DataUtil.MapObject(draftMsgAName, msgAttachName) as DraftMessageAttachName;
                            // Keeps the link to the source message, as CopyMessageToDraftObject
                            // does for its attachment names.
                            draftMsgAName.OriginalMessageID = msgAttachName.MessageId;
                            draftAttachNames.Add(draftMsgAName);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                string message = "Error in  SELDANOR.MobileApps.Data.ViewModel.Draft.DraftViewModel.CopyAttachNamesToDraftAttachNames: " + err.Message +
                                 Environment.NewLine + err.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return draftAttachNames;
        }
        #endregion


        //METHODS USED BY SELDANOR.MobileApps.UI.Fragments.Draft.Msg_AddRcpts_Fragment (As used in the previous generation Draft_Address_Activity,Draft_Address_Group_Activity,Draft_Address_PageBook_Activity,Draft_Address_PageBook_Activity)
        #region Methods From Msg_AddRcpts_Fragment

        /// <summary>
        /// Creates a new DraftMessageRcpt. Same as "(Draft_Address_Activity.CreateNewBaseRcpt)"
        /// </summary>
        /// <param name="addressComm">"Address/Communication service object" used to create the data</param>
        /// <param name="sendMode">RcptMode: "To", "Cc", "Bcc"</param>
        public static DraftMessageRcpt CreateNewBaseRcpt(AddressComm addressComm, int sendMode)
        {
            // Stays null when addressComm is null.
            DraftMessageRcpt rcptMsg = null;
            try
            {
                if (addressComm != null)
                {
                    rcptMsg = new DraftMessageRcpt();
                    DataUtil.CreateNewBaseData(rcptMsg);

                    // The communication number, not the address's name, becomes the recipient's
                    // Address.
                    rcptMsg.Address = addressComm.Number;
                    // sendMode is stored unchecked; its value must follow the RcptMode convention
                    // described in the summary.
                    rcptMsg.RcptMode = sendMode;
                    rcptMsg.Service = addressComm.Service;
                    
                    // Without an Address object, Name, Key, RcptID and RootID are not set here.
                    // They keep whatever CreateNewBaseData gave them.
                    if (addressComm.Address != null)
                    {
                        rcptMsg.Name = addressComm.Address.Name;
                        rcptMsg.Key = addressComm.Address.Key;
                        rcptMsg.RcptID = addressComm.Address.ID;
                        rcptMsg.RootID = addressComm.Address.RootID;
                    }
                }
            }
            catch (Exception err)
            {
                string message = "Error in SELDANOR.MobileApps.Data.ViewModel.Draft.DraftViewModel.CreateNewBaseRcpt: " + err.Message +
                     Environment.NewLine + err.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return rcptMsg;
        }

        /// <summary>
        /// Creates a new DraftMessageRcpt. Same as "(Draft_Address_Activity.CreateNewBaseRcpt)"
        /// </summary>
        /// <param name="RcptID">Rcpt ID</param>
        /// <param name="AddressRootID">Address Root Id</param>
        /// <param name="Address">Address</param>
        /// <param name="KeyName">Key Name</param>
        /// <param name="Name">Name</param>
        /// <param name="Service">Service: Email, Page, Fax, Sms, etc.</param>
        /// <param name="RcptMode">RcptMode: "To", "Cc", "Bcc"</param>
        public static DraftMessageRcpt CreateNewBaseRcpt(Guid RcptID, Guid AddressRootID, string Address, string KeyName, string Name, int Service, int RcptMode)
        {
            // There are no null checks. Every argument is copied as given, and null strings stay
            // null.
            DraftMessageRcpt rcptMsg = null;
            try
            {
                // A new recipient is built on every call, so two calls with the same RcptID give
                // two separate objects with separate base data.
                rcptMsg = new DraftMessageRcpt();
                DataUtil.CreateNewBaseData(rcptMsg);

                rcptMsg.Address = Address;
                rcptMsg.Key = KeyName;
                rcptMsg.Name = Name;
                rcptMsg.RcptMode = RcptMode;
                rcptMsg.RootID = AddressRootID;
                rcptMsg.Service = Service;
                rcptMsg.RcptID = RcptID;
            }
            catch (Exception err)
            {
                string message = "Error in SELDANOR.MobileApps.Data.ViewModel.Draft.DraftViewModel.CreateNewBaseRcpt: " + err.Message +
                     Environment.NewLine + err.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return rcptMsg;
        }

        /// <summary>
        /// Get current count of Rcpts inside a Message
        /// </summary>
        public static int GetRcptCountInMessage()
        {
            // A null message, a null list and an empty list all give 0.
            int rcptCount = 0;
            try
            {
                if ((CopiedDraftMessage != null) && (CopiedDraftMessage.DraftRcpt != null) && (CopiedDraftMessage.DraftRcpt.Count > 0))
                {
                    // Counts every entry, including duplicates that share an ID.
                    rcptCount = CopiedDraftMessage.DraftRcpt.Count;
                }
            }
            catch (Exception err)
            {
                string message = "Error in SELDANOR.MobileApps.Data.ViewModel.Draft.DraftViewModel.GetRcptCountInMessage: " + err.Message +
                     Environment.NewLine + err.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return rcptCount;
        }

        /// <summary>
        /// Select "DraftMessageRcpt" inside a Message
        /// </summary>
        /// <param name="id">DraftMessageRcpt.ID</param>
        public static DraftMessageRcpt SelectRcptFromMessageById(Guid id)
        {
            DraftMessageRcpt rcptMsg = null;
            try
            {
                // Returns null when there is no copied message or it has no recipients.
                if ((CopiedDraftMessage != null) && (CopiedDraftMessage.DraftRcpt != null) && (CopiedDraftMessage.DraftRcpt.Count > 0))
                {
                    // List.Find returns the first recipient whose ID matches, or null when none
                    // does.
                    rcptMsg = CopiedDraftMessage.DraftRcpt.Find(i => i.ID == id);
                }
            }
            catch (Exception err)
            {
                string message = "Error in SELDANOR.MobileApps.Data.ViewModel.Draft.DraftViewModel.SelectRcptFromMessageById: " + err.Message +
                     Environment.NewLine + err.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return rcptMsg;
        }

        /// <summary>
        /// Insert "DraftMessageRcpt" to a message
        /// </summary>
        /// <param name="rcpt">Rcpt to insert</param>
        public static bool InsertRcptToMessage(DraftMessageRcpt rcpt)
        {
            // Stays false when either CopiedDraftMessage or rcpt is null.
            bool inserted = false;
            try 
	        {	        
                if ((CopiedDraftMessage != null) && (rcpt != null))
                {
                    // A missing recipient list is created on demand, so inserting into a fresh
                    // copy works.
                    if (CopiedDraftMessage.DraftRcpt == null)
                    {
                        CopiedDraftMessage.DraftRcpt = new List<DraftMessageRcpt>();
                    }

                    // There is no duplicate check. Inserting the same recipient twice gives two
                    // entries, and both calls return true.
                    CopiedDraftMessage.DraftRcpt.Add(rcpt);
                    // True after a successful Add, because Exists finds the recipient's ID in the
                    // list.
                    inserted = CopiedDraftMessage.DraftRcpt.Exists(i => i.ID == rcpt.ID);
                }   
	        }
	        catch (Exception err)
	        {
                string message = "Error in SELDANOR.MobileApps.Data.ViewModel.Draft.DraftViewModel.InsertRcptToMessage: " + err.Message +
                     Environment.NewLine + err.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
	        }
            return inserted;
        }

        /// <summary>
        /// Deletes a "DraftMessageRcpt" inside a message
        /// </summary>
        /// <param name="rcpt">Rcpt to delete</param>
        public static bool DeleteRcptFromMessage(DraftMessageRcpt rcpt)
        {
            // Stays false when there is no copied message, rcpt is null, or the list is null or
            // empty.
            bool deleted = false;
            try
            {
                if ((CopiedDraftMessage != null) && (rcpt != null) && (CopiedDraftMessage.DraftRcpt != null) && (CopiedDraftMessage.DraftRcpt.Count > 0))
                {
                    // Removes every entry with the recipient's ID, including duplicates left by
                    // InsertRcptToMessage.
                    CopiedDraftMessage.DraftRcpt.RemoveAll(i => i.ID == rcpt.ID);
                    // True whenever no entry with that ID remains. That includes the case where
                    // none was there to begin with: with recipients A and B, deleting C still
                    // returns true.
                    deleted = !CopiedDraftMessage.DraftRcpt.Exists(i => i.ID == rcpt.ID);
                }
            }
            catch (Exception err)
            {
                string message = "Error in SELDANOR.MobileApps.Data.ViewModel.Draft.DraftViewModel.DeleteRcptFromMessage: " + err.Message +
                     Environment.NewLine + err.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return deleted;
        }

        /// <summary>
        /// Delete all Rcpts inside a Message ("draftMessage", "newMessage")
        /// </summary>
        public static bool DeleteAllRcptFromMessage()
        {
            bool deleted = false;
            try
            {
                // Returns false only when there is no copied message. Clearing an already empty
                // list still returns true.
                if (CopiedDraftMessage != null)
                {
                    if (CopiedDraftMessage.DraftRcpt != null)
                    {
                        // The existing list is cleared in place, so any caller holding it from
                        // SelectAllRcptFromMessage sees it become empty.
                        CopiedDraftMessage.DraftRcpt.Clear();
                    }
                    else
                    {
                        // A null list is replaced with an empty one, leaving the message in the
                        // same state as after Clear.
                        CopiedDraftMessage.DraftRcpt = new List<DraftMessageRcpt>();
                    }
                    deleted = true;
                }
            }
            catch (Exception err)
            {
                string message = "Error in SELDANOR.MobileApps.Data.ViewModel.Draft.DraftViewModel.DeleteAllRcptFromMessage: " + err.Message +
                     Environment.NewLine + err.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return deleted;
        }

        /// <summary>
        /// Select all Rcpts inside a Message ("draftMessage", "newMessage")
        /// </summary>
        public static List<DraftMessageRcpt> SelectAllRcptFromMessage()
        {
            // Null, not an empty list, is returned when there are no recipients.
            List<DraftMessageRcpt> clonedMsgRcptList = null;
            try
            {
                if ((CopiedDraftMessage != null) && (CopiedDraftMessage.DraftRcpt != null) && (CopiedDraftMessage.DraftRcpt.Count > 0))
                {
                    // This is the message's own list, not a clone. Adding to or removing from it
                    // changes CopiedDraftMessage directly.
                    clonedMsgRcptList = CopiedDraftMessage.DraftRcpt;
                }
            }
            catch (Exception err)
            {
                string message = "Error in SELDANOR.MobileApps.Data.ViewModel.Draft.DraftViewModel.SelectAllRcptFromMessage: " + err.Message +
                     Environment.NewLine + err.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return clonedMsgRcptList;
        }

        #endregion

        //METHODS USED BY SELDANOR.MobileApps.UI.Fragments.Draft.Msg_EditRcpts_Fragment (As used in the previous generation Draft_Rcpt_Activity, Draft_Msg_Activity)
        #region Methods From Msg_EditRcpts_Fragment

        /// <summary>
        /// Gets the Draft Messages. Same as "(Draft_Rcpt_Activity.GetDraftMessages)"
        /// </summary>
        public static List<DraftMessage> GetDraftMessages()
        {
            // Null is returned when the data layer throws. Otherwise the result is whatever
            // GetAllRecordsWithChildren returns.
            List<DraftMessage> draftMsgList = null;
            try
            {
                draftMsgList = BaseSystemData.System5MobileBackroundServices.DraftMsgDataLayer.GetAllRecordsWithChildren();
            }
            catch (Exception err)
            {
                string message = "Error in SELDANOR.MobileApps.Data.ViewModel.Draft.DraftViewModel.GetDraftMessages: " + err.Message +
                                 Environment.NewLine + err.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return draftMsgList;
        }

        /// <summary>
        /// Sets a "DraftMessage" to Local Storage. Same as "(Edit_Draft_Msg_Activity.SetDraftMessageToLocalStorage)"
        /// </summary>
        /// <param name="draftMessage">"DraftMessage" object</param>
        public static bool SetDraftMessageToLocalStorage(DraftMessage draftMessage)
        {
            // Stays false for a null draft. Otherwise the data layer's own result is passed back.
            bool dataSaved = false;
            try
            {
                if (draftMessage != null)
                {
                    dataSaved = BaseSystemData.System5MobileBackroundServices.DraftMsgDataLayer.SetDraftMessageToLocalStorage(draftMessage);
                }
            }
            catch (Exception err)
            {
                string message = "Error in SELDANOR.MobileApps.Data.ViewModel.Draft.DraftViewModel.SetDraftMessageToLocalStorage: " + err.Message +
                     Environment.NewLine + err.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return dataSaved;
        }

        /// <summary>
        /// Deletes a "DraftMessage" on Local Storage.
        /// </summary>
        /// <param name="draftMessage">"DraftMessage" to delete</param>
        public static bool DeleteDraftMessageOnLocalStorage(DraftMessage draftMessage)
        {
            // Stays false for a null draft.
            bool dataDeleted = false;
            try
            {
                if (draftMessage != null)
                {
                    // Only the draft's ID is used, so any DraftMessage object with the same ID
                    // deletes the stored record.
                    dataDeleted = BaseSystemData.System5MobileBackroundServices.DraftMsgDataLayer.DeleteRecordByID(draftMessage.ID);
                }
            }
            catch (Exception err)
            {
                string message = "Error in SELDANOR.MobileApps.Data.ViewModel.Draft.DraftViewModel.DeleteDraftMessageOnLocalStorage: " + err.Message +
                     Environment.NewLine + err.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return dataDeleted;
        }
        #endregion

        //METHODS USED BY SELDANOR.MobileApps.UI.Fragments.Draft.Msg_AddRcpts_PageBook_Fragment and SELDANOR.MobileApps.UI.Fragments.Draft.Msg_AddRcpts_Record_Fragment (As used in the previous generation PageBook_RecordSearch_Activity,Draft_Address_PageBook_Activity,Draft_Address_Group_Activity)
        #region Methods From Msg_AddRcpts_PageBook_Fragment, DraftWorkflowRecordSearch_Activity and Draft_Adrress_PageBook_Activity
        /// <summary>
        /// Search objects records
        /// </summary>
        /// <param name="objectType">Type of the object</param>
        /// <param name="name">Name of the object</param>
        public static List<ObjectRec> GetObjects(ObjectType objectType, string name)
        {
            // Null is returned when DeviceData is missing or the data layer throws.
            List<ObjectRec> objects = null;
            try
            {
                DeviceConfig deviceData = BaseSystemData.DeviceData;
                if (deviceData != null)
                {
                    // The current device's DeviceID is passed with the type and name, so the
                    // search is made for this device.
                    objects = BaseSystemData.System5MobileBackroundServices.NewMsgDataLayer.GetObjects(deviceData.DeviceID, objectType, name);
                }
            }
            catch (Exception err)
            {
                string message = "Error in  SELDANOR.MobileApps.Data.ViewModel.Draft.DraftViewModel.GetCommGroup: " + err.Message +
                                 Environment.NewLine + err.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return objects;
        }

        #endregion

        //METHODS USED BY SELDANOR.MobileApps.UI.Fragments.Draft.DraftFragment
        #region Methods From DraftFragment

        public static void ResetVisitedFragments()
        {
            try
            {
                // Setting the field to null empties the back stack. The VisitedFragments getter
                // creates a new list on its next read.
                DraftViewModel.visitedFragments = null;
            }
            catch (Exception err)
            {
                string message = "Error in  SELDANOR.MobileApps.Data.ViewModel.Draft.DraftViewModel.ResetVisitedFragments: " + err.Message +
                                 Environment.NewLine + err.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Pushes a fragment onto the back stack unless the top entry is of the same type. Repeated
        /// navigation to the same screen therefore adds one entry: A then A leaves [A], while A, B,
        /// A leaves [A, B, A].
        /// </summary>
        public static void ValidateAndAddToListOfVisitedFragments(Fragment newFragment)
        {
            try
            {
                // Reading VisitedFragments never gives null, since the getter creates a list when
                // needed.
                if (VisitedFragments.Count > 0)
                {
                    // Only type names are compared, so a new instance of the screen already on top
                    // is dropped and the older instance stays.
                    if (newFragment != null && newFragment.GetType().Name != VisitedFragments.Last().GetType().Name)
                    {
                        VisitedFragments.Add(newFragment);
                    }
                }
                else 
                {
                    // When the list is empty, the fragment is added without the null check used
                    // above.
                    VisitedFragments.Add(newFragment);
                }
            }
            catch (Exception err)
            {
                string message = "Error in  SELDANOR.MobileApps.Data.ViewModel.Draft.DraftViewModel.ValidateAndAddToListOfVisitedFragments: " + err.Message +
                                 Environment.NewLine + err.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Works as a back step. It pops the current screen and shows the one below it, falling
        /// back to the draft main view when there is no such screen.
        /// </summary>
        public static void NavigateToNextFragment()
        {
            try
            {
                Fragment fragmentToNavigate = null;

                // This is the shared list, so the Remove below changes the back stack itself.
                List<Fragment> fragments = DraftViewModel.VisitedFragments;

                // At least two entries are needed: one for the current screen to pop and one to go
                // back to. With one or none, the draft main view is shown.
                if (fragments != null && fragments.Count > 1)
                {
                    // For example, [DraftFragment, Msg_EditRcpts_Fragment, Msg_AddRcpts_Fragment]
                    // becomes [DraftFragment, Msg_EditRcpts_Fragment], and Msg_EditRcpts_Fragment
                    // is the target.
                    fragments.Remove(fragments.Last());

                    Fragment lastFragment = fragments.Last();

                    if (lastFragment != null && MainFragment != null)
                    {
                        try
                        {
                            // The FragmentManager is asked for a fragment tagged with the target's
                            // type name. Any exception from the lookup is ignored and treated as
                            // not found.
                            fragmentToNavigate = MainFragment.FragmentManager.FindFragmentByTag<Fragment>(lastFragment.GetType().Name);
                        }
                        catch
                        { }

                        if (fragmentToNavigate == null)
                        {
                            // With no tagged instance found, the stored fragment object is used
                            // instead.
                            fragmentToNavigate = lastFragment;
                        }
                        string targetFragment = fragmentToNavigate.GetType().Name;

                        // The target's type name is passed as the tag, matching the name used by
                        // the lookup above.
                        Utils.NavFragment.NavigateToFragment(MainFragment.Activity, MainFragment, fragmentToNavigate, targetFragment);
                    }
                    else if (fragments != null && fragments.Count == 1)
                    {
                        Fragment fragment = fragments.FirstOrDefault();
                        if (fragment != null)
                        {
                            // A single remaining entry is shown with the tag "actualFragment_"
                            // rather than its type name.
                            Utils.NavFragment.NavigateToFragment(MainFragment.Activity, MainFragment, fragment, "actualFragment_");
                        }
                        else
                        {
                            GoToDraftMainView();
                        }
                    }
                    else
                    {
                        GoToDraftMainView();
                    }
                }
                else
                {
                    GoToDraftMainView();
                }

            }
            catch (Exception err)
            {
                string message = "Error in  SELDANOR.MobileApps.Data.ViewModel.Draft.DraftViewModel.NavigateToNextFragment: " + err.Message +
                                 Environment.NewLine + err.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

        }

        /// <summary>
        /// Does nothing while MainFragment is null.
        /// </summary>
        public static void GoToDraftMainView()
        {
            try
            {
                if (MainFragment != null)
                {
                    Fragment draftFragment = null;
                    try
                    {
                        // The lookup uses the tag "DraftFragment". Any exception from it is
                        // ignored and treated as not found.
                        draftFragment = MainFragment.FragmentManager.FindFragmentByTag<Fragment>("DraftFragment");
                    }
                    catch
                    { 
                    }

                    if (draftFragment == null)
                    {
                        // A new DraftFragment is created when no tagged one exists, so this method
                        // always has a target to show.
                        draftFragment = new DraftFragment();
                    }

                    // The fragment is shown under the tag "draftMainFragment_". The back stack in
                    // VisitedFragments is not changed here.
                    Utils.NavFragment.NavigateToFragment(MainFragment.Activity, MainFragment, draftFragment, "draftMainFragment_");
                }
            }
            catch (Exception err)
            {
                string message = "Error in  SELDANOR.MobileApps.Data.ViewModel.Draft.DraftViewModel.GoToDraftMainView: " + err.Message +
                                 Environment.NewLine + err.StackTrace;

                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        #endregion
    }
}
