/*
 * Row type for the SQLite table RecoveryDeviceConfig, holding one device's settings: device id,
 * two web service URLs, platform, log switches, the selected message, address and calendar books,
 * display and search options, record limits and sync intervals. Most properties pass straight
 * through to their fields, but six int getters accept only a fixed set of values and replace
 * anything else with a default. That replacement is written back into the field, so reading such a
 * property can change the object, while the setters accept any int.
 */
using System;
using SQLite;

namespace SELDANOR.MobileApps.Data.DataObjects.DeviceSystem
{
    [TableAttribute("RecoveryDeviceConfig")]
    public class RecoveryDeviceConfig
    {
        #region database fields
        private Guid primaryRecoveryDeviceID = Guid.NewGuid(); // Primary Key
        private string deviceID = string.Empty;
        private string webserviceURL = string.Empty;
        private string alternativeWebserviceURL = string.Empty;
        /// <summary>
        /// Unlike the other strings this one has no default, so it is null until set or loaded.
        /// </summary>
        private string devicePlatform;
        /// <summary>
        /// Data transfer starts enabled, while both log switches start disabled.
        /// </summary>
        private bool activeDatatransfer = true;
        private bool createInfoLogs = false;
        private bool createErrorLogs = false;
        private int deletedObjectsSynchronisationInterval = 1;
        /// <summary>
        /// Guid.Empty until a message book is chosen; the address and calendar book fields below
        /// start the same way.
        /// </summary>
        private Guid selectedMessageBook = Guid.Empty;
        private bool readOnlyOnDevice = false;
        private bool individualMessages = true;
        private bool searchInText = true;
        private bool replyOrEditWithHeader = false;
        private bool presetSender = false;
        private bool confirmSender = false;
        private bool showOnlyActiveJournals = false;
        /// <summary>
        /// Starts at 10000, which is in the allowed list of MaxRecordsOption, so a new object reads
        /// back unchanged.
        /// </summary>
        private int maxRecordsOption = 10000;
        private int messageSynchronisationInterval = 5;
        private bool showOnlyCompanies = false;
        private bool searchOnlyKeys = false;

        private Guid selectedAddressBook = Guid.Empty;
        private int addressSynchronisationInterval = 1;

        private Guid selectedCalendarBook = Guid.Empty;
        private int calendarMaxRecordsOption = 10000;
        /// <summary>
        /// Default 30, unlike the message interval's 5; both defaults are in their allowed lists.
        /// </summary>
        private int calendarSynchronisationInterval = 30;
        #endregion

        #region getter & setter
        [PrimaryKey, ColumnAttribute("PrimaryRecoveryDeviceID")]
        public Guid PrimaryRecoveryDeviceID { get { return primaryRecoveryDeviceID; } set { primaryRecoveryDeviceID = value; } }

        [ColumnAttribute("DeviceID")]
        public string DeviceID { get { return deviceID; } set { deviceID = value; } }

        [ColumnAttribute("WebserviceURL")]
        public string WebserviceURL { get { return webserviceURL; } set { webserviceURL = value; } }

        [ColumnAttribute("AlternativeWebserviceURL")]
        public string AlternativeWebserviceURL { get { return alternativeWebserviceURL; } set { alternativeWebserviceURL = value; } }

        [ColumnAttribute("DevicePlatform")]
        public string DevicePlatform { get { return devicePlatform; } set { devicePlatform = value; } }

        [ColumnAttribute("ActiveDatatransfer")]
        public bool ActiveDatatransfer { get { return activeDatatransfer; } set { activeDatatransfer = value; } }

        [ColumnAttribute("CreateInfoLogs")]
        public bool CreateInfoLogs { get { return createInfoLogs; } set { createInfoLogs = value; } }

        [ColumnAttribute("CreateErrorLogs")]
        public bool CreateErrorLogs { get { return createErrorLogs; } set { createErrorLogs = value; } }

        /// <summary>
        /// Only 1, 2 or 3 survive a read; any other value, such as 0 or 4, is overwritten with 1 in
        /// the field and 1 is returned.
        /// </summary>
        [ColumnAttribute("DeletedObjectsSynchronisationInterval")]
        public int DeletedObjectsSynchronisationInterval { get { if (deletedObjectsSynchronisationInterval != 1 && deletedObjectsSynchronisationInterval != 2 && deletedObjectsSynchronisationInterval != 3) { deletedObjectsSynchronisationInterval = 1; }; return deletedObjectsSynchronisationInterval; } set { deletedObjectsSynchronisationInterval = value; } }

        /// <summary>
        /// Accepts 5000, 7000, 10000, 15000 or 20000; anything else, for example 25000 or 0, is
        /// reset to 10000 on read. The calendar limit below also allows 25000, so the two lists
        /// differ.
        /// </summary>
        [ColumnAttribute("MaxRecordsOption")]
        public int MaxRecordsOption { get { if (maxRecordsOption != 5000 && maxRecordsOption != 7000 && maxRecordsOption != 10000 && maxRecordsOption != 15000 && maxRecordsOption != 20000) { maxRecordsOption = 10000; }; return maxRecordsOption; } set { maxRecordsOption = value; } }

        [ColumnAttribute("SelectedMessageBook")]
        public Guid SelectedMessageBook { get { return selectedMessageBook; } set { selectedMessageBook = value; } }

        [ColumnAttribute("ReadOnlyOnDevice")]
        public bool ReadOnlyOnDevice { get { return readOnlyOnDevice; } set { readOnlyOnDevice = value; } }

        [ColumnAttribute("IndividualMessages")]
        public bool IndividualMessages { get { return individualMessages; } set { individualMessages = value; } }

        [ColumnAttribute("SearchInText")]
        public bool SearchInText { get { return searchInText; } set { searchInText = value; } }

        [ColumnAttribute("ReplyOrEditWithHeader")]
        public bool ReplyOrEditWithHeader { get { return replyOrEditWithHeader; } set { replyOrEditWithHeader = value; } }

        [ColumnAttribute("PresetSender")]
        public bool PresetSender { get { return presetSender; } set { presetSender = value; } }

        [ColumnAttribute("ConfirmSender")]
        public bool ConfirmSender { get { return confirmSender; } set { confirmSender = value; } }

        [ColumnAttribute("ShowOnlyActiveJournals")]
        public bool ShowOnlyActiveJournals { get { return showOnlyActiveJournals; } set { showOnlyActiveJournals = value; } }

        /// <summary>
        /// Valid values are 1, 5 and 30; a stored 10 is read back as 5 and the field is left at 5.
        /// </summary>
        [ColumnAttribute("MessageSynchronisationInterval")]
        public int MessageSynchronisationInterval { get { if (messageSynchronisationInterval != 1 && messageSynchronisationInterval != 5 && messageSynchronisationInterval != 30) { messageSynchronisationInterval = 5; }; return messageSynchronisationInterval; } set { messageSynchronisationInterval = value; } }

        [ColumnAttribute("ShowOnlyCompanies")]
        public bool ShowOnlyCompanies { get { return showOnlyCompanies; } set { showOnlyCompanies = value; } }

        [ColumnAttribute("SearchOnlyKeys")]
        public bool SearchOnlyKeys { get { return searchOnlyKeys; } set { searchOnlyKeys = value; } }

        [ColumnAttribute("SelectedAddressBook")]
        public Guid SelectedAddressBook { get { return selectedAddressBook; } set { selectedAddressBook = value; } }

        /// <summary>
        /// Same 1, 2, 3 rule as the deleted-objects interval, with 1 as the fallback.
        /// </summary>
        [ColumnAttribute("AddressSynchronisationInterval")]
        public int AddressSynchronisationInterval { get { if (addressSynchronisationInterval != 1 && addressSynchronisationInterval != 2 && addressSynchronisationInterval != 3) { addressSynchronisationInterval = 1; }; return addressSynchronisationInterval; } set { addressSynchronisationInterval = value; } }

        [ColumnAttribute("SelectedCalendarBook")]
        public Guid SelectedCalendarBook { get { return selectedCalendarBook; } set { selectedCalendarBook = value; } }

        /// <summary>
        /// Six allowed limits from 5000 to 25000; an unlisted value such as 8000 becomes 10000 on
        /// read.
        /// </summary>
        [ColumnAttribute("CalendarMaxRecordsOption")]
        public int CalendarMaxRecordsOption { get { if (calendarMaxRecordsOption != 5000 && calendarMaxRecordsOption != 7000 && calendarMaxRecordsOption != 10000 && calendarMaxRecordsOption != 15000 && calendarMaxRecordsOption != 20000 && calendarMaxRecordsOption != 25000) { calendarMaxRecordsOption = 10000; }; return calendarMaxRecordsOption; } set { calendarMaxRecordsOption = value; } }

        /// <summary>
        /// Allows 1, 5 or 30 like the message interval, but falls back to 30 instead of 5, so an
        /// invalid 0 reads as 30.
        /// </summary>
        [ColumnAttribute("CalendarSynchronisationInterval")]
        public int CalendarSynchronisationInterval { get { if (calendarSynchronisationInterval != 1 && calendarSynchronisationInterval != 5 && calendarSynchronisationInterval != 30) { calendarSynchronisationInterval = 30; }; return calendarSynchronisationInterval; } set { calendarSynchronisationInterval = value; } }
        #endregion
    }
}
