/*
 * Keeps a recovery copy of the device configuration in its own table, where RecoveryDeviceConfig
 * mirrors DeviceConfig property by property. Reading takes the first stored record, caches it in
 * BaseSystemData.RecoveryDeviceData and turns it into a new DeviceConfig. Writing builds a
 * RecoveryDeviceConfig from a DeviceConfig, caches it the same way and saves it. The two copy
 * blocks each transfer the same 25 properties; a property added to these types must be added to
 * both blocks, or it will not survive a save-and-load round trip. Failures are reported through
 * ExceptionLayer with saving requested.
 */
using System;

using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;

namespace SELDANOR.MobileApps.Data.Layer.DeviceSystem
{
    public class RecoverySystemConfigLayer : BaseLayer<RecoveryDeviceConfig>
    {
        #region Constructors

        public RecoverySystemConfigLayer()
        {

        }

        #endregion

        #region GetData

        /// <summary>
        /// Returns null when no record is stored or when an exception occurs before the result is
        /// created.
        /// </summary>
        public DeviceConfig GetRecoveryDeviceData()
        {
            DeviceConfig result = null;
            try
            {
                // Only the first record returned by the base layer is read; any others are
                // ignored.
                RecoveryDeviceConfig recDeviceConfig = GetFirstRecord();
                if (recDeviceConfig != null)
                {
                    // The cache holds the stored record itself, not the DeviceConfig built below,
                    // so later edits to the returned config do not change the cache.
                    BaseSystemData.RecoveryDeviceData = recDeviceConfig;
                    result = new DeviceConfig();
                    {
                        result.ActiveDatatransfer = recDeviceConfig.ActiveDatatransfer;
                        result.AddressSynchronisationInterval = recDeviceConfig.AddressSynchronisationInterval;
                        result.ConfirmSender = recDeviceConfig.ConfirmSender;
                        result.CreateErrorLogs = recDeviceConfig.CreateErrorLogs;
                        result.CreateInfoLogs = recDeviceConfig.CreateInfoLogs;
                        result.DeletedObjectsSynchronisationInterval = recDeviceConfig.DeletedObjectsSynchronisationInterval;
                        result.DeviceID = recDeviceConfig.DeviceID;
                        result.DevicePlatform = recDeviceConfig.DevicePlatform;
                        result.IndividualMessages = recDeviceConfig.IndividualMessages;
                        result.MaxRecordsOption = recDeviceConfig.MaxRecordsOption;
                        result.MessageSynchronisationInterval = recDeviceConfig.MessageSynchronisationInterval;
                        result.PresetSender = recDeviceConfig.PresetSender;
                        result.ReadOnlyOnDevice = recDeviceConfig.ReadOnlyOnDevice;
                        result.ReplyOrEditWithHeader = recDeviceConfig.ReplyOrEditWithHeader;
                        result.SearchInText = recDeviceConfig.SearchInText;
                        result.SearchOnlyKeys = recDeviceConfig.SearchOnlyKeys;
                        result.CalendarMaxRecordsOption = recDeviceConfig.CalendarMaxRecordsOption;
                        result.CalendarSynchronisationInterval = recDeviceConfig.CalendarSynchronisationInterval;
                        result.SelectedCalendarBook = recDeviceConfig.SelectedCalendarBook;
                        result.SelectedAddressBook = recDeviceConfig.SelectedAddressBook;
                        result.SelectedMessageBook = recDeviceConfig.SelectedMessageBook;
                        result.ShowOnlyActiveJournals = recDeviceConfig.ShowOnlyActiveJournals;
                        result.ShowOnlyCompanies = recDeviceConfig.ShowOnlyCompanies;
                        result.WebserviceURL = recDeviceConfig.WebserviceURL;
                        result.AlternativeWebserviceURL = recDeviceConfig.AlternativeWebserviceURL;
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.DeviceSystem.RecoverySystemConfigManager.GetRecoveryDeviceData: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            return result;
        }

        #endregion

        #region SaveData

        /// <summary>
        /// A null argument returns false and changes nothing.
        /// </summary>
        public bool SetRecoveryDeviceData(DeviceConfig newDeviceData)
        {
            bool result = false;

            try
            {
                if (newDeviceData != null)
                {
                    RecoveryDeviceConfig recDeviceConfig = new RecoveryDeviceConfig();
                    {
                        recDeviceConfig.ActiveDatatransfer = newDeviceData.ActiveDatatransfer;
                        recDeviceConfig.AddressSynchronisationInterval = newDeviceData.AddressSynchronisationInterval;
                        recDeviceConfig.ConfirmSender = newDeviceData.ConfirmSender;
                        recDeviceConfig.CreateErrorLogs = newDeviceData.CreateErrorLogs;
                        recDeviceConfig.CreateInfoLogs = newDeviceData.CreateInfoLogs;
                        recDeviceConfig.DeletedObjectsSynchronisationInterval = newDeviceData.DeletedObjectsSynchronisationInterval;
                        recDeviceConfig.DeviceID = newDeviceData.DeviceID;
                        recDeviceConfig.DevicePlatform = newDeviceData.DevicePlatform;
                        recDeviceConfig.IndividualMessages = newDeviceData.IndividualMessages;
                        recDeviceConfig.MaxRecordsOption = newDeviceData.MaxRecordsOption;
                        recDeviceConfig.MessageSynchronisationInterval = newDeviceData.MessageSynchronisationInterval;
                        recDeviceConfig.PresetSender = newDeviceData.PresetSender;
                        recDeviceConfig.ReadOnlyOnDevice = newDeviceData.ReadOnlyOnDevice;
                        recDeviceConfig.ReplyOrEditWithHeader = newDeviceData.ReplyOrEditWithHeader;
                        recDeviceConfig.SearchInText = newDeviceData.SearchInText;
                        recDeviceConfig.SearchOnlyKeys = newDeviceData.SearchOnlyKeys;
                        recDeviceConfig.SelectedAddressBook = newDeviceData.SelectedAddressBook;
                        recDeviceConfig.CalendarMaxRecordsOption = newDeviceData.CalendarMaxRecordsOption;
                        recDeviceConfig.CalendarSynchronisationInterval = newDeviceData.CalendarSynchronisationInterval;
                        recDeviceConfig.SelectedMessageBook = newDeviceData.SelectedMessageBook;
                        recDeviceConfig.SelectedCalendarBook = newDeviceData.SelectedCalendarBook;
                        recDeviceConfig.ShowOnlyActiveJournals = newDeviceData.ShowOnlyActiveJournals;
                        recDeviceConfig.ShowOnlyCompanies = newDeviceData.ShowOnlyCompanies;
                        recDeviceConfig.WebserviceURL = newDeviceData.WebserviceURL;
                        recDeviceConfig.AlternativeWebserviceURL = newDeviceData.AlternativeWebserviceURL;
                    }
                    // The cache is updated before saving, so it holds the new values even if both
                    // save attempts below fail.
                    BaseSystemData.RecoveryDeviceData = recDeviceConfig;
                    result = SaveRecord(recDeviceConfig, true);
                    // When the first save fails, the table is dropped and recreated, and the save
                    // is tried once more. Every row previously stored in the table is lost, and
                    // the retry's result is returned. For example, if the first save returns
                    // false, DeleteTable and CreateTable run, and a second SaveRecord that returns
                    // true gives true.
                    if (!result)
                    {
                        DeleteTable();
                        CreateTable();
                        result = SaveRecord(recDeviceConfig, true);
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.DeviceSystem.RecoverySystemConfigManager.SetRecoveryDeviceData: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            return result;
        }

        #endregion       

    }
}
