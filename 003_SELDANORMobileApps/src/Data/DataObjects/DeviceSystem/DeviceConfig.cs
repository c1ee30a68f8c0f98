/*
 * Holds one device's configuration as a row of the SQLite-net table DeviceConfig: service
 * addresses and version, logging and transfer switches, and settings for messages, addresses and
 * calendar. Every column is a public property over a private field, and the field's initializer is
 * the default a new instance starts with. Six integer properties accept any value through their
 * setter but check it when read: a value outside that property's allowed set is overwritten in the
 * field with a fallback, and the fallback is returned. SystemConfigLayer keeps one instance in
 * BaseSystemData.DeviceData, and WebserviceVersion decides which message call the folder layer
 * makes.
 */
using System;
using SQLite;
namespace SELDANOR.MobileApps.Data.DataObjects.DeviceSystem
{
    /// <summary>
    /// The Table and Column attributes map the class and each property to these names in the
    /// database, so renaming a property without its attribute leaves the column name unchanged.
    /// </summary>
    [Table("DeviceConfig")]
    public class DeviceConfig
    {
        /// <summary>
        /// Each new instance draws a fresh Guid here, so an object that is never given a key still
        /// has its own primary key value.
        /// </summary>
        private Guid primaryDeviceID = Guid.NewGuid();
        private string deviceID = string.Empty;
        private string webserviceURL = string.Empty;
        private string alternativeWebserviceURL = string.Empty;
        /// <summary>
        /// This is the only string field without an initializer, so DevicePlatform is null rather
        /// than empty until it is assigned.
        /// </summary>
        private string devicePlatform;
        /// <summary>
        /// Stays 0 until set; the folder layer calls the newer message operation only when this is
        /// 3 or higher, so 0, 1 and 2 all take the older call.
        /// </summary>
        private int webserviceVersion;
        private string webserviceComment = string.Empty;
        private bool activeDatatransfer = true;
        private bool createInfoLogs;
        private bool createErrorLogs;
        private bool multithreadingDatatransfer = true;
        /// <summary>
        /// The default 1 is also the getter's fallback; only 1, 2 and 3 survive a read.
        /// </summary>
        private int deletedObjectsSynchronisationInterval = 1;
        private bool isHtmlTextEnabled;
        /// <summary>
        /// Guid.Empty until a book id is assigned; the address and calendar book fields below work
        /// the same way.
        /// </summary>
        private Guid selectedMessageBook = Guid.Empty;
        private bool readOnlyOnDevice;
        private bool individualMessages = true;
        private bool searchInText = true;
        private bool replyOrEditWithHeader;
        private bool presetSender = true;
        private bool confirmSender;
        private bool showOnlyActiveJournals;
        /// <summary>
        /// 10000 is both the default and the getter's fallback, and it is one of the six accepted
        /// values 5000, 7000, 10000, 15000, 20000 and 25000.
        /// </summary>
        private int maxRecordsOption = 10000;
        /// <summary>
        /// Accepted values are 1, 5 and 30; the default 5 is reused as the fallback.
        /// </summary>
        private int messageSynchronisationInterval = 5;
        private bool showOnlyCompanies;
        private bool searchOnlyKeys;
        private Guid selectedAddressBook = Guid.Empty;
        private int addressSynchronisationInterval = 1;
        private Guid selectedCalendarBook = Guid.Empty;
        private int calendarMaxRecordsOption = 10000;
        /// <summary>
        /// Accepts the same set as the message interval (1, 5, 30), but both the default and the
        /// fallback here are 30.
        /// </summary>
        private int calendarSynchronisationInterval = 30;
        private int calendarVersion;
        #region "Constructors & Destructors"
        /// <summary>
        /// SQLite-net needs a public parameterless constructor to create instances when it reads
        /// rows; all defaults come from the field initializers.
        /// </summary>
        public DeviceConfig() { }
        #endregion
        #region "Properties"
        /// <summary>
        /// PrimaryDeviceID is the table key; DeviceID below is a separate plain column.
        /// </summary>
        [PrimaryKey]
        [Column("PrimaryDeviceID")]
        public Guid PrimaryDeviceID
        {
            get { return primaryDeviceID; }
            set { primaryDeviceID = value; }
        }
        [Column("DeviceID")]
        public string DeviceID
        {
            get { return deviceID; }
            set { deviceID = value; }
        }
        [Column("WebserviceURL")]
        public string WebserviceURL
        {
            get { return webserviceURL; }
            set { webserviceURL = value; }
        }
        [Column("AlternativeWebserviceURL")]
        public string AlternativeWebserviceURL
        {
            get { return alternativeWebserviceURL; }
            set { alternativeWebserviceURL = value; }
        }
        [Column("DevicePlatform")]
        public string DevicePlatform
        {
            get { return devicePlatform; }
            set { devicePlatform = value; }
        }
        [Column("WebserviceVersion")]
        public int WebserviceVersion
        {
            get { return webserviceVersion; }
            set { webserviceVersion = value; }
        }
        [Column("WebserviceComment")]
        public string WebserviceComment
        {
            get { return webserviceComment; }
            set { webserviceComment = value; }
        }
        [Column("ActiveDatatransfer")]
        public bool ActiveDatatransfer
        {
            get { return activeDatatransfer; }
            set { activeDatatransfer = value; }
        }
        [Column("CreateInfoLogs")]
        public bool CreateInfoLogs
        {
            get { return createInfoLogs; }
            set { createInfoLogs = value; }
        }
        [Column("CreateErrorLogs")]
        public bool CreateErrorLogs
        {
            get { return createErrorLogs; }
            set { createErrorLogs = value; }
        }
        [Column("MultithreadingDatatransfer")]
        public bool MultithreadingDatatransfer
        {
            get { return multithreadingDatatransfer; }
            set { multithreadingDatatransfer = value; }
        }
        [Column("DeletedObjectsSynchronisationInterval")]
        public int DeletedObjectsSynchronisationInterval
        {
            get
            {
                // The value is checked when read, not when written. After setting 7 the field
                // still holds 7; the first read resets it to 1 and returns 1, so an invalid value
                // never leaves this getter.
                if (deletedObjectsSynchronisationInterval != 1 && deletedObjectsSynchronisationInterval != 2 && deletedObjectsSynchronisationInterval != 3)
                {
                    deletedObjectsSynchronisationInterval = 1;
                }
                return deletedObjectsSynchronisationInterval;
            }
            set { deletedObjectsSynchronisationInterval = value; }
        }
        [Column("IsHtmlTextEnabled")]
        public bool IsHtmlTextEnabled
        {
            get { return isHtmlTextEnabled; }
            set { isHtmlTextEnabled = value; }
        }
        [Column("MaxRecordsOption")]
        public int MaxRecordsOption
        {
            get
            {
                // Example: a stored 8000 is not among the six accepted counts, so the getter
                // writes 10000 back into the field and returns it; 15000 passes through unchanged.
                if (maxRecordsOption != 5000 && maxRecordsOption != 7000 && maxRecordsOption != 10000 && maxRecordsOption != 15000 && maxRecordsOption != 20000 && maxRecordsOption != 25000)
                {
                    maxRecordsOption = 10000;
                }
                return maxRecordsOption;
            }
            set { maxRecordsOption = value; }
        }
        [Column("SelectedMessageBook")]
        public Guid SelectedMessageBook
        {
            get { return selectedMessageBook; }
            set { selectedMessageBook = value; }
        }
        [Column("ReadOnlyOnDevice")]
        public bool ReadOnlyOnDevice
        {
            get { return readOnlyOnDevice; }
            set { readOnlyOnDevice = value; }
        }
        [Column("IndividualMessages")]
        public bool IndividualMessages
        {
            get { return individualMessages; }
            set { individualMessages = value; }
        }
        [Column("SearchInText")]
        public bool SearchInText
        {
            get { return searchInText; }
            set { searchInText = value; }
        }
        [Column("ReplyOrEditWithHeader")]
        public bool ReplyOrEditWithHeader
        {
            get { return replyOrEditWithHeader; }
            set { replyOrEditWithHeader = value; }
        }
        [Column("PresetSender")]
        public bool PresetSender
        {
            get { return presetSender; }
            set { presetSender = value; }
        }
        [Column("ConfirmSender")]
        public bool ConfirmSender
        {
            get { return confirmSender; }
            set { confirmSender = value; }
        }
        [Column("ShowOnlyActiveJournals")]
        public bool ShowOnlyActiveJournals
        {
            get { return showOnlyActiveJournals; }
            set { showOnlyActiveJournals = value; }
        }
        [Column("MessageSynchronisationInterval")]
        public int MessageSynchronisationInterval
        {
            get
            {
                // Example: 10 is rejected and becomes 5, while 30 is returned as is.
                if (messageSynchronisationInterval != 1 && messageSynchronisationInterval != 5 && messageSynchronisationInterval != 30)
                {
                    messageSynchronisationInterval = 5;
                }
                return messageSynchronisationInterval;
            }
            set { messageSynchronisationInterval = value; }
        }
        [Column("ShowOnlyCompanies")]
        public bool ShowOnlyCompanies
        {
            get { return showOnlyCompanies; }
            set { showOnlyCompanies = value; }
        }
        [Column("SearchOnlyKeys")]
        public bool SearchOnlyKeys
        {
            get { return searchOnlyKeys; }
            set { searchOnlyKeys = value; }
        }
        [Column("SelectedAddressBook")]
        public Guid SelectedAddressBook
        {
            get { return selectedAddressBook; }
            set { selectedAddressBook = value; }
        }
        [Column("AddressSynchronisationInterval")]
        public int AddressSynchronisationInterval
        {
            get
            {
                // Same rule as the deleted-objects interval: anything but 1, 2 or 3, including 0
                // or a negative number, is replaced by 1.
                if (addressSynchronisationInterval != 1 && addressSynchronisationInterval != 2 && addressSynchronisationInterval != 3)
                {
                    addressSynchronisationInterval = 1;
                }
                return addressSynchronisationInterval;
            }
            set { addressSynchronisationInterval = value; }
        }
        [Column("SelectedCalendarBook")]
        public Guid SelectedCalendarBook
        {
            get { return selectedCalendarBook; }
            set { selectedCalendarBook = value; }
        }
        [Column("CalendarMaxRecordsOption")]
        public int CalendarMaxRecordsOption
        {
            get
            {
                // Uses the same six accepted counts and the same 10000 fallback as
                // MaxRecordsOption, but keeps its own field so the two limits can differ.
                if (calendarMaxRecordsOption != 5000 && calendarMaxRecordsOption != 7000 && calendarMaxRecordsOption != 10000 && calendarMaxRecordsOption != 15000 && calendarMaxRecordsOption != 20000 && calendarMaxRecordsOption != 25000)
                {
                    calendarMaxRecordsOption = 10000;
                }
                return calendarMaxRecordsOption;
            }
            set { calendarMaxRecordsOption = value; }
        }
        [Column("CalendarSynchronisationInterval")]
        public int CalendarSynchronisationInterval
        {
            get
            {
                // Example: 5 passes through, while 0 or 60 is replaced by 30. The message interval
                // falls back to 5 instead.
                if (calendarSynchronisationInterval != 1 && calendarSynchronisationInterval != 5 && calendarSynchronisationInterval != 30)
                {
                    calendarSynchronisationInterval = 30;
                }
                return calendarSynchronisationInterval;
            }
            set { calendarSynchronisationInterval = value; }
        }
        [Column("CalendarVersion")]
        public int CalendarVersion
        {
            get { return calendarVersion; }
            set { calendarVersion = value; }
        }
        #endregion
    }
}
