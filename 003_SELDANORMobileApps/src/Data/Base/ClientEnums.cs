/*
 * Defines the client's enumerations as types nested in ClientEnums, so code names them as
 * ClientEnums.Name. Menu, tab and option enums mostly number their members from 0 upward in
 * declaration order and give each member a Description text as its label. Several enums take their
 * numbers by cast from another enum instead of literals: from MobileData enums such as
 * Client_CommServices or Calendar_RecurrencePattern, or from each other, as ServiceAction does
 * from the *_Service_UI_Comm enums and Service_UI_Action. Where two members get the same number,
 * both names compile, but the value alone can't tell them apart.
 */
using System;
using System.Linq;
using System.ComponentModel;

namespace SELDANOR.MobileApps.Data.Base
{
    /// <summary>
    /// A plain class whose only members are the nested enums; it is a container, and there is
    /// nothing to create an instance of it for.
    /// </summary>
    public class ClientEnums
    {
        /// <summary>
        /// Severity scale from 0 to 3; Notification below reuses these numbers.
        /// </summary>
        public enum Notification_State
        {
            None        = 0,
            Information = 1,
            Warning     = 2,
            Exception   = 3
        };

        /// <summary>How the pending transfers are to be shown on the UI; the values are those of Notification_State.</summary>
        public enum Notification
        {
            /// <summary>
            /// Notification has no member for 1 (Information), so casting
            /// Notification_State.Information gives an unnamed Notification whose ToString is "1".
            /// </summary>
            None    = (int)Notification_State.None,
            Warning = (int)Notification_State.Warning,
            /// <summary>
            /// Error takes the number of Exception, 3, not the next free number, 2.
            /// </summary>
            Error   = (int)Notification_State.Exception
        }

        /// <summary>
        /// This are all messages for a notification. The Description is important, because 
        /// it permits to work with the Language-concept!
        /// </summary>
        public enum Notification_Message
        {
            /// <summary>This message is just here from the branch outside... there is no need to say anything to the user.</summary>
            [Description("Empty")]
            None                   = 0,

            /// <summary>
            /// Numbers run from 0 to 7 without gaps; a lookup for any number outside that range
            /// finds no member and so no Description text.
            /// </summary>
            [Description("Message not found!")]
            Message_Not_Found      = 1,

            [Description("Plese write just Numbers!")]
            Just_Numbers           = 2,

            [Description("Record is deleted!")]
            Record_Is_Deleted      = 3,

            [Description("Record is updated!")]
            Record_Is_Updated      = 4,

            [Description("Record is already attached!")]
            Record_Is_Exists       = 5,

            [Description("Please enter at least 3 characters to search")]
            Text_To_Short          = 6,

            [Description("Device has no connection to an newtwork!")]
            No_Connected_To_An_Network = 7
        }

        /// <summary>
        /// Numbered 0 to 11 in declaration order. MainMenu_TabItems copies Editor (3) from here,
        /// while UI_Area numbers differently (EditorFragment is 4), so a cast between the two
        /// doesn't keep the name.
        /// </summary>
        public enum ActionBar_Tabs
        {
            [Description("Messages")]
            Messages       = 0,

            [Description("Addresses")]
            Addresses      = 1,

            [Description("Calendar")]
            Calendar       = 2,

            [Description("Editor")]
            Editor         = 3,

            [Description("Filing")]
            Filing         = 4,

            [Description("Storage")]
            Storage        = 5,

            [Description("Drafts")]
            Drafts         = 6,

            [Description("Bot")]
            Bot            = 7,

            [Description("Pendings")]
            Pendings       = 8,

            [Description("Config")]
            Config         = 9,

            [Description("LogIn")]
            LogIn          = 10,

            [Description("Exit")]
            Exit           = 11
        }

        /// <summary>Tabs that a screen opens by their Tag; the values are those of ActionBar_Tabs.</summary>
        public enum MainMenu_TabItems
        {
            /// <summary>
            /// Only Editor is declared; any other tab number cast to this type stays unnamed.
            /// </summary>
            Editor = (int)ActionBar_Tabs.Editor
        }

        /// <summary>
        /// Three levels, 0 to 2; None is 0 and so also the default value.
        /// </summary>
        public enum ColorState_Pendings
        {
            Pendings_InQueue_WithState_None            = 0,
            Pendings_InQueue_WithState_Normal          = 1,
            Pendings_InQueue_WithState_TooMuch         = 2
        }

        /// <summary>
        /// None shows as "-" through its Description; the members run from 0 to 4.
        /// </summary>
        public enum CalendarInvitationStatus
        {
            [Description("-")]
            None     = 0,

            [Description("Accepted")]
            Accepted = 1,

            [Description("Declined")]
            Declined = 2,

            [Description("Proposal")]
            Proposal = 3,

            [Description("Personal Busy")]
            PersonalBusy = 4
        }

        /// <summary>This are all communcations with the service. The Description is important, because 
        /// it permits to work with the Language-concept!</summary>
        public enum Service_UI_Action
        {
            /// <summary>
            /// ServiceAction copies 1 and 2 from here into DatatransferInactive and
            /// PreTimerandEvaluationDataNotLoaded, so those share numbers with the local-storage
            /// and web-server data actions.
            /// </summary>
            None                        = 0,
            DatatransferNotActive       = 1,
            IsPreTimerDataNotLoaded     = 2
        }

        /// <summary>What a service task reports to the screens: the action of a broadcast and the
        /// DataActionDefinition of a data layer. Per area the values are those of the *_Service_UI_Comm
        /// enums: 1 data shown from the local storage, 2 new or changed data from the web service,
        /// 4 nothing on the local storage, 5 nothing from the web service. The screens take 1 and 2 as
        /// data to show (BroadcastReceiverObject.BroadcastAction, Action.DocumentChange/DocumentCreate)
        /// and set 3 once they have drawn it. The transfer queue area answers with Service_UI_Action.</summary>
        public enum ServiceAction
        {
            None                            = 0,
            /// <summary>
            /// DisplayAll, Task_LMSG_TRUE, Task_LAD_TRUE, Task_LCAL_TRUE and DatatransferInactive
            /// are all 1. A switch can hold only one case label per value, and ToString on 1
            /// returns one of these names with no fixed choice, so only the Service_UI_Area sent
            /// alongside can tell which one is meant.
            /// </summary>
            DisplayAll                      = (int)Messages_Service_UI_Comm.OldMessagesFromLocalStorage,
            Task_LMSG_TRUE                  = (int)Messages_Service_UI_Comm.OldMessagesFromLocalStorage,
            Task_LAD_TRUE                   = (int)Addresses_Service_UI_Comm.OldAddressesFromLocalStorage,
            Task_LCAL_TRUE                  = (int)Calendar_Service_UI_Comm.OldCalendarEntriesFromLocalStorage,
            /// <summary>
            /// All four web-server TRUE members, and PreTimerandEvaluationDataNotLoaded, equal 2.
            /// </summary>
            Task_WCF_MSG_New_TRUE           = (int)Messages_Service_UI_Comm.NewMessagesFromWebServer,
            Task_WCF_ReadUpdate_MSG_TRUE    = (int)Messages_Service_UI_Comm.NewMessagesFromWebServer,
            Task_WCF_Ad_TRUE                = (int)Addresses_Service_UI_Comm.NewAddressesFromWebServer,
            Task_WCF_Cal_TRUE               = (int)Calendar_Service_UI_Comm.NewCalendarEntriesFromWebServer,
            /// <summary>
            /// SetNoTransfers is 3, taken from Messages_Service_UI_Comm.NoMessages; it is the only
            /// member with that number.
            /// </summary>
            SetNoTransfers                  = (int)Messages_Service_UI_Comm.NoMessages,
            /// <summary>
            /// The local-storage FALSE members are all 4 and the web-server FALSE members are 5; no
            /// message member here carries 5.
            /// </summary>
            Task_LMSG_FALSE                 = (int)Messages_Service_UI_Comm.NoMessagesOnLocalStorage,
            Task_LAD_FALSE                  = (int)Addresses_Service_UI_Comm.NoAddressesOnLocalStorage,
            Task_LCAL_FALSE                 = (int)Calendar_Service_UI_Comm.NoCalendarEntriesOnLocalStorage,
            Task_WCF_Ad_FALSE               = (int)Addresses_Service_UI_Comm.NoAddressesFromWebServer,
            Task_WCF_Cal_FALSE              = (int)Calendar_Service_UI_Comm.NoCalendarEntriesFromWebServer,
            DatatransferInactive            = (int)Service_UI_Action.DatatransferNotActive,
            PreTimerandEvaluationDataNotLoaded = (int)Service_UI_Action.IsPreTimerDataNotLoaded
        }

        /// <summary>This are all communcations with the UI-Area. The Description is important, because 
        /// it permits to work with the Language-concept!</summary>
        public enum Service_UI_Area
        {
            /// <summary>
            /// Numbered 0 to 9 in declaration order; Messages, Addresses, Calendar and
            /// TransferQueue are the areas whose numbers ServiceAction draws on.
            /// </summary>
            None                = 0,
            MainActivityState   = 1,
            MainActivityExternal= 2,
            MainTimer           = 3,
            Messages            = 4,
            Addresses           = 5,
            Calendar            = 6,
            DeletedObjects      = 7,
            TransferQueue       = 8,
            ShowOnUI_Area       = 9
        }

        /// <summary>Definition of the timer.</summary>
        public enum TimerDefinition
        {
            /// <summary>
            /// Three timer kinds, 0 to 2; the Description texts only label them.
            /// </summary>
            [Description("Short Task")]
            Short_Task = 0,

            [Description("Long Tast")]
            Long_Task  = 1,

            [Description("TransferQueue short Tast")]
            Transfer_Quee_Short_Task = 2
        }

        /// <summary>
        /// From/To pairs for session storage (1 and 2), local storage (3 and 4) and WCF (5 and 6),
        /// then two WCF outcomes, 7 and 8.
        /// </summary>
        public enum Trannsfer_Service_State
        {
            None            = 0,
            FromSessionStorage = 1,
            ToSessionStorage   = 2,
            FromLocalStorage= 3,
            ToLocalStorage  = 4,
            FromWCF         = 5,
            ToWCF           = 6,
            WCFNotAviable   = 7,
            WCFNoData       = 8
        }

        /// <summary>
        /// Five states from 0 to 4, with error as the highest number.
        /// </summary>
        public enum TransferState_UserConfig
        {
            None                              = 0,
            loaded_from_local_storage         = 1,
            loaded_from_webserver             = 2,
            is_already_exists                 = 3,
            error                             = 4
        }

        /// <summary>Options of the main menu.</summary>
        public enum MainMenu_MessageJornal
        {
            /// <summary>
            /// Numbered 0 to 5 in declaration order; the Description texts are the menu labels.
            /// </summary>
            [Description("New Message")]
            New_Message          = 0,

            [Description("Go to Latest")]
            Goto_Latest_Message  = 1,

            [Description("Go to Document")]
            Goto_DocNo_Message   = 2,

            [Description("Go to Date")]
            Goto_Date_Message    = 3,

            [Description("Show All")]
            Show_All_Messages    = 4,

            [Description("Show Unread")]
            Show_Unread_Messages = 5
        }

        /// <summary>
        /// Three entries from 0 to 2 in declaration order.
        /// </summary>
        public enum AddressMainMenu
        {
            [Description("New Address")]
            New_Address        = 0,

            [Description("Go to First")]
            Goto_First_Address = 1,

            [Description("Go to Last")]
            Goto_Last_Address  = 2
        }

        /// <summary>Address types kept in Address.AddrType; an IDENT address is the organisation itself (AddressTypes.Company).</summary>
        public enum AddressType
        {
            /// <summary>
            /// Only IDENT is declared; any other AddrType number cast to this enum stays unnamed.
            /// </summary>
            IDENT = (int)SELDANOR.MobileData.Enums.AddressTypes.Company
        }

        /// <summary>The services of AddressComm.Service that are numbers to call; the values are those of
        /// Client_CommServices, an extension being dialled as a direct line.</summary>
        public enum CommService
        {
            /// <summary>
            /// Each number is copied from Client_CommServices, so a stored service value casts
            /// either way unchanged; Extension takes DirectLine's number, so the names differ while
            /// the value is the same.
            /// </summary>
            Fax         = (int)SELDANOR.MobileData.Enums.Client_CommServices.Fax,
            Mobile      = (int)SELDANOR.MobileData.Enums.Client_CommServices.Mobile,
            Switchboard = (int)SELDANOR.MobileData.Enums.Client_CommServices.Switchboard,
            Phone       = (int)SELDANOR.MobileData.Enums.Client_CommServices.Phone,
            Extension   = (int)SELDANOR.MobileData.Enums.Client_CommServices.DirectLine
        }

        /// <summary>
        /// Four entries from 0 to 3; only Edit_Address has a label ("Edit") that doesn't repeat its
        /// name.
        /// </summary>
        public enum MainMenu_AddressDetails
        {
            [Description("Add Address")]
            Add_Address               = 0,

            [Description("Delete Address")]
            Delete_Address            = 1,

            [Description("Edit")]
            Edit_Address              = 2,

            [Description("Company Structure")]
            Company_Structure_Address = 3
        }


        /// <summary>
        /// Two entries, 0 and 1.
        /// </summary>
        public enum MainMenu_Folders
        {
            [Description("New Folder")]
            New_Folder                = 0,

            [Description("Refresh selected Folder")]
            Refresh_Selected_Folder   = 1
        }

        /// <summary>
        /// Its one member, Delete, is 0 and so also the default value.
        /// </summary>
        public enum MainMenu_CalendarDetails
        {
            [Description("Delete")]
            Delete                  = 0
        }

        /// <summary>
        /// Four entries from 0 to 3 in declaration order.
        /// </summary>
        public enum MainMenu_CalendarJornal
        {
            [Description("New Appointment")]
            New_Appointment         = 0,

            [Description("Go to")]
            Goto_Date               = 1,

            [Description("Today")]
            Goto_Today              = 2,

            [Description("Refresh")]
            Refresh                 = 3
        }

        /// <summary>
        /// Eleven entries from 0 to 10 in declaration order.
        /// </summary>
        public enum MainMenu_MessageDetails
        {
            [Description("Edit")]
            Edit_Message            = 0,

            [Description("Forward")]
            Forward_Message         = 1,

            [Description("Reply")]
            Reply_Message           = 2,

            [Description("Reply All")]
            Reply_All_Message       = 3,

            [Description("Place in Folder")]
            Place_In_Folder         = 4,
            
            [Description("Add to Storage")]
            Add_To_Storage          = 5,

            [Description("Delete")]
            Delete                  = 6,

            [Description("Set Comment")]
            Set_Comment             = 7,

            [Description("Attachments")]
            Scroll_To_Attachments   = 8,

            [Description("Load HTML")]
            Loadt_HTML              = 9,

            [Description("Message Info")]
            MessageInfo             = 10
        }

        /// <summary>
        /// Values 0 to 3. SearchMode_AddressMain has the same names and numbers, yet the two are
        /// separate types and need a cast to convert.
        /// </summary>
        public enum SearchMode_MessageJornal
        {
            None                                  = 0,
            SearchMode                            = 1,
            SearchModeAndSearchTextIsChenged      = 2,
            SearchModeAndForceToSelectNoFilterData = 3
        }

        public enum SearchMode_AddressMain
        {
            None                                   = 0,
            SearchMode                             = 1,
            SearchModeAndSearchTextIsChenged       = 2,
            SearchModeAndForceToSelectNoFilterData = 3
        }


        /// <summary>
        /// The number equals the interval in minutes given by the Description: 1, 5 or 30.
        /// </summary>
        public enum SyncIntervalMessages_GlobalConfig
        {
            [Description("Every minute")]
            one_minute       = 1,

            [Description("Every 5 minutes")]
            five_minutes     = 5,

            [Description("Every 30 minutes")]
            thirty_minutes   = 30
        }

        /// <summary>
        /// Here the number counts hours, not minutes: 1, 2 or 3, as the Description says.
        /// </summary>
        public enum SyncIntervalDeletedObjects_GlobalConfig
        {
            [Description("Every hour")]
            every_hour        = 1,

            [Description("Every 2 hours")]
            every_two_hours   = 2,

            [Description("Every 3 hours")]
            every_three_hours = 3
        }

        /// <summary>
        /// Same minutes as the message intervals: 1, 5 or 30.
        /// </summary>
        public enum SyncIntervalCalendar_GlobalConfig
        {
            [Description("Every minute")]
            one_minute     = 1,

            [Description("Every 5 minutes")]
            five_minutes   = 5,

            [Description("Every 30 minutes")]
            thirty_minutes = 30
        }

        /// <summary>
        /// Hours again, as for deleted objects: 1, 2 or 3.
        /// </summary>
        public enum SyncIntervalAddresses_GlobalConfig
        {
            [Description("Every hour")]
            every_hour = 1,

            [Description("Every 2 hours")]
            every_two_hours = 2,

            [Description("Every 3 hours")]
            every_three_hours = 3
        }

        /// <summary>
        /// Each number is the record count itself and its Description is that number as text, for
        /// example ten_thousand = 10000 with the label "10000".
        /// </summary>
        public enum MaxRecords_GlobalConfig
        {
            [Description("5000")]
            five_thousand   = 5000,

            [Description("7000")]
            seven_thosand   = 7000,

            [Description("10000")]
            ten_thousand    = 10000,

            [Description("15000")]
            fifteen_thousand = 15000,

            [Description("20000")]
            twenty_thousand = 20000,

            [Description("25000")]
            twenty_five_thousand = 25000
        }


        /// <summary>
        /// Four positions from 0 to 3, with None as the default.
        /// </summary>
        public enum SelectedPosition_GridView
        {
            None             = 0,
            First_Record     = 1,
            Selected_Record  = 2,
            GridView_Position = 3
        }



        public enum FragmentTimerDefinition
        {
            /// <summary>
            /// No member has the number 2: the values go 0, 1, 3, 4, 5, so a cast from 2 gives an
            /// unnamed value.
            /// </summary>
            [Description("None")]
            None = 0,

            /// <summary>default timer set from outside in the Fragment - used on first refresh after ...</summary>
            [Description("No Data")]
            No_Data = 1,

            /// <summary>update according the delay/interval/repeat for this fragment - this is the default fragment update!</summary>
            [Description("Update Data")]
            Update_Data = 3,

            /// <summary>Fist step to get transfer-data to the webserver</summary>
            [Description("TransferQueue Step 1")]
            Start_TransferQueue_Step_1 = 4,

            /// <summary>Second step to get transfer-data to the webserver</summary>
            [Description("TransferQueue Step 2")]
            Start_TransferQueue_Step_2 = 5
        }


        public enum New_CalendarEditor
        {
            /// <summary>
            /// New_Appointment is 1 and New_Birthday is 0, against declaration order, so
            /// default(New_CalendarEditor) and an unset field are New_Birthday.
            /// </summary>
            [Description("New Appointment")]
            New_Appointment = 1,

            [Description("New Birthday")]
            New_Birthday = 0
        }

        public enum SelectedMode_CalendarEditor
        {
            /// <summary>
            /// Five modes from 0 to 4; None, as 0, is the default.
            /// </summary>
            [Description("None")]
            None = 0,

            [Description("New")]
            New_Calendar = 1,

            [Description("Edit Appointment")]
            Edit_Appointment = 2,
            
            [Description("Edit Occurance")]
            Edit_Occurance = 3,

            [Description("Edit Series")]
            Edit_Series = 4
        }

        public enum CanEdit_CalendarEditor
        {
            Not_Editable = 0,

            CanSet_State = 1,

            CanEdit      = 2,

            /// <summary>
            /// CanOnlyView is the same value as Not_Editable (both 0): a switch can't list both,
            /// and ToString on 0 may return either name.
            /// </summary>
            CanOnlyView  = Not_Editable
        }

        /// <summary>The recurrence pattern kept in Calendar.RP; the values are those of Calendar_RecurrencePattern.</summary>
        public enum Calendar_RecurringPattern
        {
            /// <summary>
            /// Numbers copied from Calendar_RecurrencePattern, name for name, so a stored RP value
            /// casts either way unchanged.
            /// </summary>
            Daily   = (int)SELDANOR.MobileData.Enums.Calendar_RecurrencePattern.Daily,
            Weekly  = (int)SELDANOR.MobileData.Enums.Calendar_RecurrencePattern.Weekly,
            Monthly = (int)SELDANOR.MobileData.Enums.Calendar_RecurrencePattern.Monthly,
            Yearly  = (int)SELDANOR.MobileData.Enums.Calendar_RecurrencePattern.Yearly
        }

        /// <summary>The monthly recurrence kept in Calendar.MR: a day number, or a day of a week; the values are those of Calendar_MonthlyRecurrence.</summary>
        public enum Calendar_MonthRecPattern
        {
            /// <summary>
            /// Day takes ByDayNumber and Week takes ByDayType from the monthly enum.
            /// </summary>
            Day  = (int)SELDANOR.MobileData.Enums.Calendar_MonthlyRecurrence.ByDayNumber,
            Week = (int)SELDANOR.MobileData.Enums.Calendar_MonthlyRecurrence.ByDayType
        }

        /// <summary>The yearly recurrence kept in Calendar.YR: a date, or a day of a week; the values are those of Calendar_YearlyRecurrence.</summary>
        public enum Calendar_YearRecPattern
        {
            /// <summary>
            /// Day takes SpecificDate and Week takes ByDayType from the yearly enum.
            /// </summary>
            Day  = (int)SELDANOR.MobileData.Enums.Calendar_YearlyRecurrence.SpecificDate,
            Week = (int)SELDANOR.MobileData.Enums.Calendar_YearlyRecurrence.ByDayType
        }

        /// <summary>The end of a recurrence kept in Calendar.REnd; the values are those of Calendar_RecurrenceEnd.</summary>
        public enum Calendar_RecurringPatternEnd
        {
            /// <summary>
            /// AfterDateEnds takes the number of NumOccurrences and ByDateEnds that of EndDate;
            /// NoEndDate is Never.
            /// </summary>
            NoEndDate     = (int)SELDANOR.MobileData.Enums.Calendar_RecurrenceEnd.Never,
            AfterDateEnds = (int)SELDANOR.MobileData.Enums.Calendar_RecurrenceEnd.NumOccurrences,
            ByDateEnds    = (int)SELDANOR.MobileData.Enums.Calendar_RecurrenceEnd.EndDate
        }

        #region Details

        /// <summary>
        /// Four entries from 0 to 3. AttachmentsForComponent_Editor shares Open (0) and Open with
        /// (1), but its 2 is Delete where this enum's 2 is Copy.
        /// </summary>
        public enum AttachmentsForComponent_MessageDetails
        {
            [Description("Open")]
            Open_Attachment           = 0,

            [Description("Open with")]
            Open_With_Attachment      = 1,

            [Description("Copy")]
            Copy_Attachment           = 2,

            [Description("Add to clipboard ")]
            Copy_Attachment_ToClipboard = 3

        }

        /// <summary>
        /// Three entries from 0 to 2.
        /// </summary>
        public enum MainMenu_DraftDetails
        {
            [Description("Edit")]
            Edit = 0,

            [Description("Delete")]
            Delete = 1,

            [Description("Attachments")]
            Attachments = 2
        }

        #endregion

        #region Editors

        /// <summary>
        /// Eight entries from 0 to 7 in declaration order.
        /// </summary>
        public enum MainMenu_Editor
        {
            [Description("Add Attachment")]
            Add_Attachment            = 0,

            [Description("Load original Recipients")]
            Original_Recipients       = 1,

            [Description("Send Groups")]
            SendGroups                = 2,

            [Description("Add Vessel")]
            Add_Vessel                = 3,

            [Description("Insert Vessel Search Result")]
            Insert_Vessel_Search      = 4,

            [Description("Add AutoText")]
            Add_Auto_Text             = 5,

            [Description("Add Address")]
            Add_Address               = 6,

            [Description("Clear Editor")]
            Clear_Editor              = 7
        }

        /// <summary>
        /// Add_Attachment is 0 as in MainMenu_Editor, but 1 here is Discard, not
        /// Original_Recipients.
        /// </summary>
        public enum MainMenu_DraftEditor
        {
            [Description("Add Attachment")]
            Add_Attachment            = 0,

            [Description("Discard")]
            Discard                   = 1

        }

        /// <summary>
        /// Define the buttons at the right corner of the UI-Menu
        /// </summary>
        public enum MenuActions_Editor
        {
            /// <summary>
            /// None is 0, so a field of this type that was never set means neither Send nor Save.
            /// </summary>
            [Description("None")]
            None = 0,

            [Description("Send")]
            Send = 1,

            [Description("Save")]
            Save = 2
        }

        /// <summary>The role of a message recipient row: the sender is kept with send mode None (Comm_SendModes).</summary>
        public enum MsgRecipient
        {
            /// <summary>
            /// Only Sender is declared; other send-mode numbers cast to this type stay unnamed.
            /// </summary>
            Sender = (int)SELDANOR.MobileData.Enums.Comm_SendModes.None
        }

        /// <summary>The searches of the bot; the values are business object types (BusinessObjectTypes).</summary>
        public enum BotTypes
        {
            /// <summary>
            /// Only the vessel search is declared; its number is that of Vessel_Vessel, so it can
            /// be passed on as that business object type by cast.
            /// </summary>
            SearchBot_Vessels = (int)SELDANOR.MobileData.Enums.BusinessObjectTypes.Vessel_Vessel
        }

        /// <summary>
        /// Three entries from 0 to 2; see the message-details attachment enum for how the numbers
        /// differ.
        /// </summary>
        public enum AttachmentsForComponent_Editor
        {
            [Description("Open")]
            Open_Attachment           = 0,

            [Description("Open with")]
            Open_With_Attachment      = 1,

            [Description("Delete")]
            Delete_Attachment         = 2
        }

        #endregion

        #region Service Returns

        /// <summary>
        /// Values 0 to 5. The address and calendar enums below follow the same layout position for
        /// position, so a number means the same stage in each area.
        /// </summary>
        public enum Messages_Service_UI_Comm
        {
            None                           = 0,
            OldMessagesFromLocalStorage    = 1,
            NewMessagesFromWebServer       = 2,
            NoMessages                     = 3,
            NoMessagesOnLocalStorage       = 4,
            NoMessagesFromWebServer        = 5
        }

        public enum Addresses_Service_UI_Comm
        {
            None                           = 0,
            OldAddressesFromLocalStorage   = 1,
            NewAddressesFromWebServer      = 2,
            NoAddresses                    = 3,
            NoAddressesOnLocalStorage      = 4,
            NoAddressesFromWebServer       = 5
        }

        public enum Calendar_Service_UI_Comm
        {
            None                           = 0,
            OldCalendarEntriesFromLocalStorage     = 1,
            NewCalendarEntriesFromWebServer        = 2,
            NoCalendarEntries                      = 3,
            NoCalendarEntriesOnLocalStorage        = 4,
            NoCalendarEntriesFromWebServer         = 5
        }


        #endregion

        #region MainActivity

        /// <summary>
        /// None (0) and Default (11) frame the ten fragments numbered 1 to 10.
        /// </summary>
        public enum UI_Area
        {
            None            = 0,
            MessageFragment = 1,
            AddressFragment = 2,
            CalendarFragment = 3,
            EditorFragment = 4,
            FolderFragment = 5,
            StorageFragment = 6,
            DraftFragment = 7,
            BotFragment = 8,
            PendingFragment = 9,
            ConfigFragment = 10,
            Default = 11
        }

        #endregion
    }
}
