/*
 * Holds process-wide settings and texts for the mobile app. These are recurrence codes taken from
 * the shared enums, notification IDs, timer and alarm intervals, paging limits, user-facing
 * button, dialog and message strings, HTML markers for the message editor, and ready-made SQL
 * statements for the local SQLite database. The class has no methods and no field reads another
 * field, so other code uses each value on its own. The SQL texts are built with string.Format in
 * the static initializer. The delete statements embed a tick-count cutoff taken from DateTime.Now
 * at that moment.
 */
using System;

namespace SELDANOR.MobileApps.Data.Base
{
	/// <summary>
	/// Every member but the RECURRENCE_ values (consts, as they are case labels) is a mutable public
	/// static field rather than a const. Assigning any of them at
	/// runtime changes the value for the whole process, and values computed from the clock are
	/// fixed when the type is first touched.
	/// </summary>
	public static class GlobalConstants
	{
		public static string SystemVersionDescription = "System 5 Android App";

        // Calendar
        public static int ActualCalendarVersion = 2;

        // Recurrence values kept in Calendar.DR, MR, YR and REnd (the numbers of the MobileData enums)
        public const int RECURRENCE_DAILY_EVERY_X_DAYS = (int)SELDANOR.MobileData.Enums.Calendar_DailyRecurrence.ByDayInterval;
        /// <summary>
        /// Because these are consts computed from enum members, the compiler copies their numbers
        /// into every assembly that reads them. If the enum numbering changes, code in other
        /// assemblies keeps the old numbers until it is rebuilt. Each group maps a different enum,
        /// so compare a stored value only with the group that belongs to the field it came from.
        /// </summary>
        public const int RECURRENCE_DAILY_EVERY_WORKDAY = (int)SELDANOR.MobileData.Enums.Calendar_DailyRecurrence.EveryWorkday;
        public const int RECURRENCE_MONTH_SPECIFIC_DAY_NUMBER = (int)SELDANOR.MobileData.Enums.Calendar_MonthlyRecurrence.ByDayNumber;
        public const int RECURRENCE_MONTH_SPECIFIC_DAY_TYPE = (int)SELDANOR.MobileData.Enums.Calendar_MonthlyRecurrence.ByDayType;
        public const int RECURRENCE_YEAR_SPECIFIC_DATE = (int)SELDANOR.MobileData.Enums.Calendar_YearlyRecurrence.SpecificDate;
        public const int RECURRENCE_YEAR_SPECIFIC_DAY_TYPE = (int)SELDANOR.MobileData.Enums.Calendar_YearlyRecurrence.ByDayType;
        public const int RECURRENCE_END_NEVER = (int)SELDANOR.MobileData.Enums.Calendar_RecurrenceEnd.Never;
        public const int RECURRENCE_END_AFTER_NUMBER_OF_OCCURRENCE = (int)SELDANOR.MobileData.Enums.Calendar_RecurrenceEnd.NumOccurrences;
        public const int RECURRENCE_END_BY_DATE = (int)SELDANOR.MobileData.Enums.Calendar_RecurrenceEnd.EndDate;

        // Class name in error texts
        public static string CalendarEditorFragment_String = "SELDANOR.MobileApps.UI.Fragments.Calendar.CalendarEditorFragment";

		// NotificationIDs
		public static int MainNotificationId = 100;
		/// <summary>
		/// Each area uses a base ID and the next number for its error notification, and the areas
		/// sit ten apart: 100/101, 110/111, 120/121, 130/131. Android replaces a shown notification
		/// when another is posted with the same ID, so a new ID must not reuse any of these
		/// numbers.
		/// </summary>
		public static int MainErrorNotificationId = 101;
		public static int MessageNotificationId = 110;
		public static int MessageErrorNotificationId = 111;
		public static int AddressNotificationId = 120;
		public static int AddressErrorNotificationId = 121;
		public static int CalendarNotificationId = 130;
		public static int CalendarErrorNotificationId = 131;

		// Times and DateTimes
        public static DateTime MinDateTime = new DateTime(1900,1,1);
		/// <summary>
		/// These are minute-precision bounds of one day in HH:mm form, and the span they describe
		/// ends one minute before the next midnight.
		/// </summary>
		public static string MinTime = "00:00";
		public static string MaxTime = "23:59";

		// Service
        public static string ServiceBase_Name = "system5mobile.services.System5Service";

		public static string WCFLicenseServiceURL = "http://license.vendor.example/LicenseService/license.asmx";

		public static string ServiceBroadcastReceiverName = "system5mobile.broadcastreceiver.System5Receiver";
		/// <summary>
		/// Both values are 60000 ms (one minute), so a first delay and a repeat interval taken from
		/// these two fields match.
		/// </summary>
		public static int SetInexactRepeating_TriggerAtMillis = 60000; // in millisecond
		public static int SetInexactRepeating_IntervalMillis = 60000; // in millisecond

		public static bool SetIntent_IsAlarmManager = false;

		/// <summary>
		/// The intervals grow in steps: 500 ms, then 2500 ms (5 times VeryShort), 60000 ms (24
		/// times Short) and 300000 ms (5 times Middle). They are int, so any value assigned at
		/// runtime must stay below about 2.1 billion ms, roughly 24.8 days.
		/// </summary>
		public static int TimerInterval_VeryShort = 500; // in millisecond
		public static int TimerInterval_Short = 2500; // in millisecond
		public static int TimerInterval_Middle = 60000; // in millisecond = 1 min
		public static int TimerInterval_Long = 300000; // in millisecond = 5 min

		// MaxRecords for SQLite.Net Extension
		public static int MaxRecords = 20;
        // Tastenquartett
        public static int MaxMessages = 20;
        // Adressbuch
        public static int MaxAddresses = 20;
        // Planning
        public static int MaxCalendarEntries = 20;

        public static int MaxRecordsToDelete = 1000;

        public static int ReloadFromWCFForLoadConfigIntervalInWeeks = 1; // 1 week

		// Options Menu
		public static string ButtonText_OK = "OK";
		/// <summary>
		/// Strings are immutable, so assigning a new text to one of these fields changes what later
		/// reads return, while a reference read earlier still holds the old string.
		/// </summary>
		public static string ButtonText_Yes = "Yes";
		public static string ButtonText_No = "No";
		public static string ButtonText_Cancel = "Cancel";
        public static string ButtonText_Delete = "Delete";
        public static string ButtonText_DeleteOnlyOnDevice = "Delete (only Device)";
        /// <summary>
        /// ButtonText_DeleteSeries holds the same text as ButtonText_Series, and
        /// ButtonText_DeleteOccurence differs from ButtonText_Occurrence only in spelling. They are
        /// separate fields, so changing one does not change the other.
        /// </summary>
        public static string ButtonText_DeleteSeries = "Series";
        public static string ButtonText_DeleteOccurence = "Occurence";
        public static string ButtonText_Close = "Close";
        public static string ButtonText_Discard = "Discard";
        public static string ButtonText_Retry = "Retry";
		public static string ButtonText_DeleteAllRecipients = "Delete All Recipients";
		public static string ButtonText_InternalMessage = "Internal";
		public static string ButtonText_ManualMessage = "Manual";
		public static string ButtonText_DeleteAllCommNumbers = "Delete All Numbers";
		public static string ButtonText_Person = "Person";
		public static string ButtonText_Department = "Department";
		public static string ButtonText_Location = "Location";
        public static string ButtonText_Save = "Save";
        public static string ButtonText_SaveAsDraft = "Save as Draft";
        public static string ButtonText_CrearMessage = "Clear Message";
        public static string ButtonText_OpenWith = "Open with ..";
        public static string ButtonText_Series = "Series";
        public static string ButtonText_Occurrence = "Occurrence";
        public static string ButtonText_SendAsMessage = "Send as message";
        public static string ButtonText_CloseApp = "Close App";
        public static string ButtonText_UpdateAndCloseApp = "Update and Close App";

        // Menu
        public static string Menu = "Menu";
        public static string Details = "Details";
        public static string Edit = "Edit";
        public static string Next = "Next";
        public static string Save = "Save";

        public static string CompanyStructure = "Company Structure";

        // Labels
        public static string Label_From = "From";
        public static string Label_Subject = "Subject";
        public static string Label_Date = "Date";
        public static string Label_Load = "Load...";

        // Titles
        public static string RecordPickerDescription_SelectSender = "Select sender";
        public static string RecordPickerDescription_SelectRcpt = "Select address";
        public static string RecordPickerDescription_SelectIntRcpt = "Select user";
        public static string RecordPickerDescription_SelectCommNumber = "Select Communication Number";
        public static string RecordPickerDescription_SendGroups = "Send groups";
        public static string RecordPickerDescription_Vessel = "Add vessel";
        public static string RecordPickerDescription_AutoText = "Add auto text";
        public static string RecordPickerDescription_Address = "Add address";

		// Switch
		public static string SwitchText_Recipients = "Recipients";
		public static string SwitchText_SwitchStatusIndividual = "Individual";
		public static string SwitchText_SwitchStatusNotIndividual = "Not Individual";
		public static string SwitchText_SwitchStatusOn = "On";
		public static string SwitchText_SwitchStatusOff = "Off";

        // DialogFragment Titles
        public static string DialogText_SaveDialog = "Save Dialog";
        public static string DialogText_CloseDialog = "Close Dialog";
        public static string DialogText_ExportDialog = "Export Dialog";
        public static string DialogText_SelectDefault = "Select ...";
        public static string DialogText_SaveSettingsAndCloseApp = "Save Settings and close App";
        public static string DialogText_ExitApp = "Exit";

        // Security Questions
		public static string SecurityQuestion_EndApplication = "Are you sure you want end the application?";
		public static string SecurityQuestion_CancelCalendarEditor = "Are you sure you want to cancel?";
        public static string SecurityQuestion_EndEditMode = "Are you sure you want end edit mode?";
		/// <summary>
		/// Environment.NewLine is not a compile-time constant, so this concatenation runs in the
		/// static initializer and puts the platform's line break between the two sentences.
		/// </summary>
		public static string SecurityQuestion_RestartTheAppAfterChangeSettings = "To confirm this settings you must restart the application now." +
            Environment.NewLine +
            "Otherwise try it again later.";

        public static string SecurityQuestion_SendMessage = "Send Message";
        public static string SecurityQuestion_SaveMessage = "Save Message as Draft?";
        public static string SecurityQuestion_DeleteAllRcpt = "Are you sure you want to delete all recipients?";
        public static string SecurityQuestion_SubjectIsEmpty = "Are you sure you want send this message without a subject?";
        public static string SecurityQuestion_TextIsEmpty = "Are you sure you want send this message without a text?";

        public static string Warning_SwitchboardMissing = "Call not possible. Switchboard is missing.";
        public static string Warning_NotPermission_Delete = "You dont have permission to delete this message!";

        public static string SecurityQuestion_DeleteMessage = "Delete Message?";

        // Infos:
        public static string Info_MessageIsDeleted = "Message is deleted!";
        public static string Info_MessageIsDeletedOnLocalDB = "Message is deleted on local DB!";
        public static string Info_MessageIsNotDeletedOnLocalDB = "Message is NOT deleted on local DB! Please check the ErrorLog";
        public static string Info_MessageIsNotDeleted = "Message is NOT deleted! Please check the ErrorLog";

        public static string SecurityQuestion_DeleteAddress = "Delete Address?";
		public static string SecurityQuestion_SaveAddress = "Save Address?";
		public static string SecurityQuestion_DeleteAllCommNumbers = "Are you sure you want to delete all CommNumbers?";

		// Infos
		public static string Info_SendSMS = "Send SMS";
		public static string Info_Call = "Call";

		// Calendar
		public static string SecurityQuestion_SaveAppointment = "Save Appointment?";
		public static string Info_CalendarIsDeleted = "Appointment is deleted!";
		public static string Info_CalendarIsNotDeleted = "Appointment is NOT deleted! Please check the ErrorLog";
		public static string Info_CalendarIsUpdated = "Appointment is updated!";
		public static string Info_CalendarIsNotUpdated = "Appointment is NOT updated! Please check the ErrorLog";
        public static string Info_CalendarIsNotDeletedOnLocalDB = "Appointment is NOT deleted on local DB! Please check the ErrorLog";
        public static string Info_CalendarIsDeletedOnLocalDB = "Appointment is deleted on local DB!";
        
		// CalendarEditor
		public static string Warning_DeletedObjectIsRemoved = "This is deleted appointment! This appointment is removed from device.";

        // System Security Questions
        public static string SecurityQuestion_EditMessageAlreadyExists = "An editor is already open. Do you wish to discard the old message?";
        public static string SecurityQuestion_WithAttachments = "Do you want to include the original attachments?";
        public static string SecurityQuestion_DeleteAttachment = "Delete Attachment?";

        public static string SecurityQuestion_PlaceToSelectedFolder = "Do you really want to place this record to selected folder?";
        public static string SecurityQuestion_DeleteEntrie = "Delete Entry?";

		// BOT
		public static int BotWebViewID = 13579;
		/// <summary>
		/// The first two Bot errors repeat the same closing sentence as literal text rather than
		/// sharing it, so a change to that sentence has to be made in both.
		/// </summary>
		public static string Error_BotUrlIsNotWalid = "You cannot use Bot service, because the Bot URL is not valid!" +
            System.Environment.NewLine +
            "Please contact your administrator for assistance.";
        public static string Error_WrongWCFService = "You cannot use Bot service, because the required version of the System5 Webservice (Version 2) is not installed!" +
            System.Environment.NewLine +
            "Please contact your administrator for assistance.";
		public static string Error_ConnectionToTheNetwork = "You cannot use Bot service." +
            System.Environment.NewLine +
            "Network is not connected!";
        public static string Warning_BotRequestIsEmpty = "No vessels from bot!";

        // Queue
        public static string SecurityQuestion_DeleteAllPendings = "Delete all Pendings?";
        public static string SecurityQuestion_DeletePending = "Delete Pending?";
        public static string SecurityQuestion_Retry = "Are you sure you want to retry this pending?";

        // Draft
        public static string SecurityQuestion_DeleteDraft = "Delete Darft?";

        // Update
        public static string SecurityQuestion_DeleteAllInfoLogs = "Delete all InfoLogs?";
        public static string SecurityQuestion_DeleteAllErrorLogs = "Delete all ErrorLogs?";
        /// <summary>
        /// These five fields start with a lowercase letter, unlike the other SecurityQuestion_
        /// fields, and C# names are case sensitive, so callers must use this exact casing.
        /// </summary>
        public static string securityQuestion_NotPermission_Edit =  "You dont have permission to edit?";
        public static string securityQuestion_NotPermission_Delete = "You dont have permission to delete?";
        public static string securityQuestion_WaitForConfirmWithServer_Edit = "Already changed! Plese wait for confirmation with server.";
        public static string securityQuestion_WaitForConfirmWithServer_Delete = "Already changed! Plese wait for confirmation with server or delete only on device.";
        public static string securityQuestion_NotPermission_Insert = "You dont have permission to insert?";

        public static string Info_SynchronisationComplete = "Synchronisation is complete";
        public static string Info_NotAccessible = "Webserver is not accessible!";
        public static string Info_ChangedToPrimaryURL = "WCF-Service: Changed to pramary URL";
        public static string Info_ChangedToAlternativeURL = "WCF-Service: Changed to alternative URL";
        public static string Info_JournalsIsOn = "'Show only actives Journals' is on. You don't have any active journals." +
            Environment.NewLine + "Please check your configuration.";
        public static string Info_DataTransferNotActivated = "Data transfer is not activated!";
        public static string Info_SystemDataIsLoading = "Please wait while system data is loading!";
        /// <summary>
        /// Warning_Licence and Error_Licence hold identical text, so a reader can tell them apart
        /// only by which field was read, not by comparing the strings.
        /// </summary>
        public static string Warning_Licence = "Your licence could not be verified!" +
            Environment.NewLine +
            "Please contact your administrator for assistance.";
        public static string Error_Licence = "Your licence could not be verified!" +
            Environment.NewLine +
            "Please contact your administrator for assistance.";

        public static string IgnorAttribute = "Ignore";

        // Message
        // always at the end of footer!
        public static string footerDescription = "###FOOTER###";
		public static string originalMessageDescription = " - - - - - - - - - - Original Message - - - - - - - - - - - ";

		/// <summary>
		/// The two markers differ only by contenteditable='true', the HTML attribute that lets the
		/// user edit an element's content. The read-only marker is the bare tag with its closing
		/// bracket, so searching for it does not match the editable form, which has the attribute
		/// before the bracket.
		/// </summary>
		public static string ReadOnlyHtmlCondition = "<body>";
		public static string EditableHtmlCondition = "<body contenteditable='true'>";

		// Description
		public static string DescriptionForTQLogs_NewMessageTo = "New Message to ";
		/// <summary>
		/// Every prefix in this group, including the address and calendar ones below, ends with a
		/// space, so text appended directly to it stays separated from the prefix.
		/// </summary>
		public static string DescriptionForTQLogs_ReplyMessageTo = "Reply Message to ";
		public static string DescriptionForTQLogs_ForwardMessageTo = "Forward Message to ";
		public static string DescriptionForTQLogs_ReadingMessageInformation = "Reading Message Information ";
		public static string DescriptionForTQLogs_DeletedMessage = "Delete Message ";

		public static string DescriptionForTQLogs_NewAddress = "New Address ";
		public static string DescriptionForTQLogs_UpdatedAddress = "UpdatedAddress ";
		public static string DescriptionForTQLogs_DeletedAddress = "DeleteAddress ";

		public static string DescriptionForTQLogs_NewCalendar = "New Calendar ";
		public static string DescriptionForTQLogs_UpdatedCalendar = "Update Calendar ";
		public static string DescriptionForTQLogs_DeletedCalendar = "Delete Calendar ";

		// SQLite.Net Extension
		public static string Maindatabase = "System5App.db3";

        /// <summary>
        /// This formats to SELECT * FROM ErrorLogs ORDER BY CreationDate DESC, which lists the
        /// newest entry first. The table and column names are literal arguments, so the statement
        /// text is fixed once the type is initialized.
        /// </summary>
        public static string getErrorsSQLCondition = string.Format("SELECT * FROM {0} ORDER BY {1} DESC", "ErrorLogs", "CreationDate");
        // remove errors with a creation date older than one day
        public static string deletOlderErrorsSQLCondition = string.Format("DELETE FROM {0} WHERE {1} < {2}", "ErrorLogs", "CreationDate", DateTime.Now.AddDays(-1).Ticks);

		/// <summary>
		/// This formats to SELECT * FROM InfoLogs ORDER BY CreationDate DESC, matching the error
		/// log query above with the table name swapped.
		/// </summary>
		public static string getInfoSQLCondition = string.Format("SELECT * FROM {0} ORDER BY {1} DESC", "InfoLogs", "CreationDate");
        // remove info with a creation date older than one day
        public static string deletOlderInfoSQLCondition = string.Format("DELETE FROM {0} WHERE {1} < {2}", "InfoLogs", "CreationDate", DateTime.Now.AddDays(-1).Ticks);

        /// <summary>
        /// This formats to SELECT * FROM Message with no filter and no ORDER BY, so SQLite returns
        /// the rows in whatever order it reads them.
        /// </summary>
        public static string getMessagesSQLCondition = string.Format("SELECT * FROM {0}", "Message");

        public static string getAddressesSQLCondition = string.Format("SELECT * FROM {0}", "Address");
        /// <summary>
        /// This formats to SELECT * FROM Address WHERE ((SELECT ID FROM AddressComm WHERE
        /// AddressComm.AddressId=Address.ID AND AddressComm.Service=1) is not null). The inner
        /// query is correlated on Address.ID. SQLite gives a scalar subquery its first row, or NULL
        /// when nothing matches. An address is therefore kept when at least one comm row with that
        /// service points to it and that row's ID is not NULL.
        /// </summary>
        public static string getAddressesWithCommServiceEmailSQLCondition = string.Format("SELECT * FROM {0} WHERE (" +
                                                     "(SELECT {1} FROM {2} WHERE {3}={4} AND {5}={6}) is not null)",
                                                            "Address",
                                                            "ID",
                                                            "AddressComm",
                                                            "AddressComm.AddressId", "Address.ID",
                                                            "AddressComm.Service", 1); // condition: only commservice .... email

        /// <summary>
        /// This has the same shape as the query above but without the Service filter. An address is
        /// kept when any AddressComm row points to it, so addresses with no communication entries
        /// are left out.
        /// </summary>
        public static string getAddressDetailsAndEditorSQLCondition = string.Format("SELECT * FROM {0} WHERE (" +
                                                               "(SELECT {1} FROM {2} WHERE {3}={4}) is not null)",
                                                                  "Address",
                                                                  "ID",
                                                                  "AddressComm",
                                                                  "AddressComm.AddressId", "Address.ID");

        /// <summary>
        /// Calling ToString on a string returns the same text, so this formats to SELECT * FROM
        /// Appointment.
        /// </summary>
        public static string GetAppointmentsSQLCondition = String.Format("SELECT * FROM {0}".ToString(), "Appointment");

        /// <summary>
        /// The State test is built as the text "State = 2" and placed after NOT, which gives SELECT
        /// * FROM SystemTransferQueue WHERE NOT State = 2 ORDER BY Date. In SQLite, NOT binds more
        /// loosely than =, so this reads as NOT (State = 2). A row whose State is NULL evaluates to
        /// NULL and is also left out. The remaining rows come back in ascending Date order.
        /// </summary>
        public static string getPendingsSQLCondition = String.Format("SELECT * FROM {0} WHERE NOT {1} ORDER BY {2}", "SystemTransferQueue", "State = " + 2.ToString(), "Date");
        /// <summary>
        /// The cutoff is DateTime.Now.AddDays(-1).Ticks, written into the text as an integer count
        /// of 100-nanosecond units since year 1, so Date is compared as a number. For example, if
        /// the type is first used at 09:00, the statement removes rows dated before 09:00 of the
        /// previous day every time it runs, however much later that is. The ErrorLogs and InfoLogs
        /// delete statements above use the same cutoff form on CreationDate.
        /// </summary>
        public static string deletOlderPendingsSQLCondition = string.Format("DELETE FROM {0} WHERE {1} < {2}", "SystemTransferQueue", "Date", DateTime.Now.AddDays(-1).Ticks);

		public static string InfoLog_File = "InfoLog.txt";
		public static string ErrorLog_File = "ÉrrorLog.txt";

	}
}
