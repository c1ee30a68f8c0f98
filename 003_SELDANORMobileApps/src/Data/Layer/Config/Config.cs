/*
 * Loads configuration records for the global, address-book and calendar areas. It reads the local
 * database first and asks the web service when the local copy is empty or a reload is requested.
 * Service records pass through MapConfigsFromWCFObject, which stamps their area, and are saved to
 * the local database on a thread-pool thread. They replace the in-memory list only if the load
 * produced entries. Filtered views of those lists are built lazily on the first read that finds
 * their source non-empty, then cached. The user configuration moves between the local database,
 * UserConfigViewModel and the service, and saving it first deletes all stored rows.
 */
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;
using SELDANOR.MobileApps.Data.ViewModel.Config;
using SELDANOR.MobileApps.Services.Hybrid;
using SELDANOR.MobileData.DataObjects.Books;
using SELDANOR.MobileData.DataObjects.Config;
using SELDANOR.MobileData.DataObjects.Groups;
using SELDANOR.MobileData.Enums;
using System;
using System.Collections.Generic;
using System.Threading;
using AndroidWCF = SELDANOR.MobileApps.AndroidWCFService;

namespace SELDANOR.MobileApps.Data.Layer.Config
{
    /// <summary>
    /// Holds one in-memory list per configuration area plus derived, filtered views of them. The
    /// Get*Config methods have to run before the filtered properties are read, because each
    /// filtered list is built only from what its source list holds at that moment.
    /// </summary>
    public class SystemConfigDataLayer : BaseLayer<SystemConfig>
    {
        /// <summary>
        /// Replaced as a whole by GetGlobalConfig, and only when a load yields at least one record.
        /// It starts as an empty list, not null.
        /// </summary>
        private List<SystemConfig> globalConfig = new List<SystemConfig>();
        public List<SystemConfig> GlobalConfig
        {
            get { return globalConfig; }
            set { globalConfig = value; }
        }
        private List<SystemConfig> globalConfigPerson = new List<SystemConfig>();
        /// <summary>
        /// Filled with the person-type entries of GlobalConfig on a read that finds it empty, then
        /// cached. Once non-empty it is not rebuilt when GlobalConfig is later replaced. If
        /// GlobalConfig has no person entries, the filter runs again on every read. Unlike the
        /// address and calendar views, no leading default entry is added.
        /// </summary>
        public List<SystemConfig> GlobalConfigPerson
        {
            get
            {
                if (globalConfigPerson == null || globalConfigPerson.Count == 0)
                {
                    // Recreates the list when the field is null so AddRange has a target.
                    if (globalConfigPerson == null) globalConfigPerson = new List<SystemConfig>();
                    if (GlobalConfig != null && GlobalConfig.Count > 0)
                    {
                        globalConfigPerson.AddRange(GlobalConfig.FindAll(i => i.ConfigType == (int)ConfigType.person));
                    }
                } return globalConfigPerson;
            }
        }
        private List<SystemConfig> globalConfigGroup = new List<SystemConfig>();
        /// <summary>
        /// Same lazy, cached filter as GlobalConfigPerson, keeping the group-type entries of
        /// GlobalConfig instead.
        /// </summary>
        public List<SystemConfig> GlobalConfigGroup
        {
            get
            {
                if (globalConfigGroup == null || globalConfigGroup.Count == 0)
                {
                    if (globalConfigGroup == null) globalConfigGroup = new List<SystemConfig>();
                    if (GlobalConfig != null && GlobalConfig.Count > 0)
                    {
                        globalConfigGroup.AddRange(GlobalConfig.FindAll(i => i.ConfigType == (int)ConfigType.group));
                    }
                } return globalConfigGroup;
            }
        }

        /// <summary>
        /// Address-book area records, replaced by GetAddressConfig only when a load returns
        /// entries. AddrConfigTitles and AddrConfigPositions are derived from it.
        /// </summary>
        private List<SystemConfig> addrConfig = new List<SystemConfig>();
        public List<SystemConfig> AddrConfig
        {
            get { return addrConfig; }
            set { addrConfig = value; }
        }
        private List<SystemConfig> addrConfigTitles = new List<SystemConfig>();
        /// <summary>
        /// Built once from AddrConfig: a new default SystemConfig first, then every group-type
        /// entry, so the count is matches plus one. For example, 3 group entries give 4 items with
        /// the default object at index 0. If AddrConfig is non-empty but has no group entries, the
        /// list still holds the single default item and is never rebuilt, since it is no longer
        /// empty.
        /// </summary>
        public List<SystemConfig> AddrConfigTitles
        {
            get
            {
                if (addrConfigTitles == null || addrConfigTitles.Count == 0)
                {
                    if (addrConfigTitles == null) addrConfigTitles = new List<SystemConfig>();
                    if (AddrConfig != null && AddrConfig.Count > 0)
                    {
                        // The default entry is added before the filter, so index 0 holds the
                        // default object whenever this list has been filled.
                        addrConfigTitles.Add(new SystemConfig());
                        addrConfigTitles.AddRange(AddrConfig.FindAll(i => i.ConfigType == (int)ConfigType.group));
                    }
                }
                return addrConfigTitles;
            }
        }
        private List<SystemConfig> addrConfigPositions = new List<SystemConfig>();
        /// <summary>
        /// Same pattern as AddrConfigTitles but filtered on the person type, again with a default
        /// entry at index 0 and build-once caching.
        /// </summary>
        public List<SystemConfig> AddrConfigPositions
        {
            get
            {
                if (addrConfigPositions == null || addrConfigPositions.Count == 0)
                {
                    if (addrConfigPositions == null) addrConfigPositions = new List<SystemConfig>();
                    if (AddrConfig != null && AddrConfig.Count > 0)
                    {
                        addrConfigPositions.Add(new SystemConfig());
                        addrConfigPositions.AddRange(AddrConfig.FindAll(i => i.ConfigType == (int)ConfigType.person));
                    }
                }
                return addrConfigPositions;
            }
        }

        /// <summary>
        /// Calendar area records, replaced by GetCalendarConfig only when a load returns entries.
        /// The five calendar views below all derive from it.
        /// </summary>
        private List<SystemConfig> calConfig = new List<SystemConfig>();
        public List<SystemConfig> CalConfig
        {
            get { return calConfig; }
            set { calConfig = value; }
        }
        private List<SystemConfig> calConfigResources = new List<SystemConfig>();
        /// <summary>
        /// Default entry followed by the person-type calendar entries. Built on the first read that
        /// finds CalConfig non-empty and kept afterwards, even if CalConfig is replaced.
        /// </summary>
        public List<SystemConfig> CalConfigResources
        {
            get
            {
                if (calConfigResources == null || calConfigResources.Count == 0)
                {
                    if (calConfigResources == null) calConfigResources = new List<SystemConfig>();
                    if (CalConfig != null && CalConfig.Count > 0)
                    {
                        calConfigResources.Add(new SystemConfig());
                        calConfigResources.AddRange(CalConfig.FindAll(i => i.ConfigType == (int)ConfigType.person));
                    }
                }
                return calConfigResources;
            }
        }
        private List<SystemConfig> calConfigLabels = new List<SystemConfig>();
        /// <summary>
        /// Default entry followed by the group-type calendar entries, with the same build-once
        /// caching as CalConfigResources.
        /// </summary>
        public List<SystemConfig> CalConfigLabels
        {
            get
            {
                if (calConfigLabels == null || calConfigLabels.Count == 0)
                {
                    if (calConfigLabels == null) calConfigLabels = new List<SystemConfig>();
                    if (CalConfig != null && CalConfig.Count > 0)
                    {
                        calConfigLabels.Add(new SystemConfig());
                        calConfigLabels.AddRange(CalConfig.FindAll(i => i.ConfigType == (int)ConfigType.group));
                    }
                }
                return calConfigLabels;
            }
        }
        private List<SystemConfig> calConfigStatuses = new List<SystemConfig>();
        /// <summary>
        /// Default entry followed by the calendar entries whose type is calEntry, cached once
        /// filled.
        /// </summary>
        public List<SystemConfig> CalConfigStatuses
        {
            get
            {
                if (calConfigStatuses == null || calConfigStatuses.Count == 0)
                {
                    if (calConfigStatuses == null) calConfigStatuses = new List<SystemConfig>();
                    if (CalConfig != null && CalConfig.Count > 0)
                    {
                        calConfigStatuses.Add(new SystemConfig());
                        calConfigStatuses.AddRange(CalConfig.FindAll(i => i.ConfigType == (int)ConfigType.calEntry));
                    }
                }
                return calConfigStatuses;
            }
        }
        private List<SystemConfig> calConfigFacility = new List<SystemConfig>();
        /// <summary>
        /// Default entry followed by the facility-type calendar entries, cached once filled.
        /// </summary>
        public List<SystemConfig> CalConfigFacility
        {
            get
            {
                if (calConfigFacility == null || calConfigFacility.Count == 0)
                {
                    if (calConfigFacility == null) calConfigFacility = new List<SystemConfig>();
                    if (CalConfig != null && CalConfig.Count > 0)
                    {
                        calConfigFacility.Add(new SystemConfig());
                        calConfigFacility.AddRange(CalConfig.FindAll(i => i.ConfigType == (int)ConfigType.facility));
                    }
                }
                return calConfigFacility;
            }
        }
        private List<SystemConfig> calConfigEquipment = new List<SystemConfig>();
        /// <summary>
        /// Default entry followed by the equipment-type calendar entries, cached once filled.
        /// </summary>
        public List<SystemConfig> CalConfigEquipment
        {
            get
            {
                if (calConfigEquipment == null || calConfigEquipment.Count == 0)
                {
                    if (calConfigEquipment == null) calConfigEquipment = new List<SystemConfig>();
                    if (CalConfig != null && CalConfig.Count > 0)
                    {
                        calConfigEquipment.Add(new SystemConfig());
                        calConfigEquipment.AddRange(CalConfig.FindAll(i => i.ConfigType == (int)ConfigType.equipment));
                    }
                }
                return calConfigEquipment;
            }
        }

        /// <summary>
        /// Log list passed to AddToInfoLogs by all three Get*Config methods. The address and
        /// calendar loaders swap it for a new empty list whenever that call returns true; the
        /// global loader ignores the result.
        /// </summary>
        private List<InfoLogs> configInfoLogs = new List<InfoLogs>();
        public List<InfoLogs> ConfigInfoLogs
        {
            get { return configInfoLogs; }
            set { configInfoLogs = value; }
        }

        /// <summary>
        /// Converts service records into local SystemConfig objects one by one and stamps each with
        /// the given area. That area value is what the local queries in the Get*Config methods
        /// select on. The try wraps the whole loop, so an exception on the third of five records
        /// returns the first two already mapped. A null input list makes the foreach throw, which
        /// is reported, and an empty list is returned.
        /// </summary>
        private List<SystemConfig> MapConfigsFromWCFObject(List<AndroidWCF.SystemConfig> wcfConfigs, ConfigAreaTypeType configArea)
        {
            List<SystemConfig> outConfigs = new List<SystemConfig>();
            try
            {
                foreach (AndroidWCF.SystemConfig wcfConfig in wcfConfigs)
                {
                    SystemConfig config = new SystemConfig();
                    config.MapFromWCFObject(wcfConfig);
                    config.ConfigArea = (int)configArea;

                    outConfigs.Add(config);
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Config.SystemConfigDataLayer.MapConfigsFromWCFObject: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            return outConfigs;
        }

        /// <summary>
        /// Returns true when GlobalConfig holds at least one record after the call, which can be
        /// the earlier list if a reload found nothing. With reloadGlobalConfig false and a list
        /// already loaded, nothing is read. With it false and nothing loaded, the local database is
        /// tried first. With it true, the local database is skipped and only the service is asked.
        /// </summary>
        public bool GetGlobalConfig(string deviceID, bool reloadGlobalConfig)
        {
            bool isLoaded = false;
            List<SystemConfig> tempGlobalConfigs_ = null;
            try
            {
                // The whole load is skipped when data is present and no reload was requested;
                // isLoaded is still computed from the current list below.
                if ((GlobalConfig == null || GlobalConfig.Count == 0) || reloadGlobalConfig)
                {
                    tempGlobalConfigs_ = new List<SystemConfig>();
                    if (!reloadGlobalConfig)
                    {
                        // Selects rows whose ConfigArea column equals the integer value of the
                        // global area, the same value MapConfigsFromWCFObject stamps on service
                        // records before they are saved.
                        string query = string.Format("SELECT * FROM {0} WHERE {1}='{2}'", "SystemConfig", "ConfigArea", (int)ConfigAreaTypeType.global);
                        tempGlobalConfigs_ = GetRecordsBySQLQuery(query);
                        BaseSystemData.InformationLayer.AddToInfoLogs(ConfigInfoLogs, "Loaded Global Config from local DB: " + (tempGlobalConfigs_ != null ? tempGlobalConfigs_.Count.ToString() : "0"), false);
                    }

                    // Falls back to the service when a reload was requested or the local query
                    // returned null or nothing. Without a network connection the method ends with
                    // whatever the local read gave.
                    if (reloadGlobalConfig || tempGlobalConfigs_ == null || tempGlobalConfigs_.Count == 0)
                    {
                        if (WebService.IsConnectedToNetwork())
                        {
                            // This service call has no inner try, unlike the address and calendar
                            // loaders, so a failure here is reported by the outer catch and
                            // GlobalConfig stays as it was.
                            List<AndroidWCF.SystemConfig> wcfGlobalConfigs = new List<AndroidWCF.SystemConfig>(WebService.WcfService?.GetGlobalConfig(deviceID));

                            if (wcfGlobalConfigs.Count > 0)
                            {
                                tempGlobalConfigs_ = MapConfigsFromWCFObject(wcfGlobalConfigs, ConfigAreaTypeType.global);
                                if (tempGlobalConfigs_ != null && tempGlobalConfigs_.Count > 0)
                                {
                                    BaseSystemData.InformationLayer.AddToInfoLogs(ConfigInfoLogs, "Loaded Global Config from Webserver (WCF): " + (tempGlobalConfigs_ != null ? tempGlobalConfigs_.Count.ToString() : "0"), false);
                                    // Saving runs on a thread-pool thread so the caller gets the
                                    // list without waiting for the database write. The lambda
                                    // captures the same list object that is assigned to
                                    // GlobalConfig below, so the saved records and the in-memory
                                    // ones are the same instances.
                                    ThreadPool.QueueUserWorkItem(new WaitCallback((SystemConfigDataLayer_GetGlobalConfig) =>
                                    {
                                        // The try inside the work item is needed because an
                                        // exception escaping a thread-pool callback would not
                                        // reach the outer catch and would end the process.
                                        try
                                        {
                                            SaveRecordsWithChildren(tempGlobalConfigs_);
                                        }
                                        catch (Exception ex)
                                        {
                                            string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Config.SystemConfigDataLayer.GetGlobalConfig (ThreadPool): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
                                        }
                                    }));
                                }
                            }
                        }
                    }
                    // Only a non-empty result replaces the current list, so a failed or empty
                    // reload leaves the previous configuration in place.
                    if (tempGlobalConfigs_ != null && tempGlobalConfigs_.Count > 0)
                    {
                        GlobalConfig = tempGlobalConfigs_;
                    }
                }
                isLoaded = GlobalConfig != null && GlobalConfig.Count > 0;
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Config.SystemConfigDataLayer.GetGlobalConfig: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            return isLoaded;
        }
        /// <summary>
        /// Same flow as GetGlobalConfig for the address-book area, with two differences. Exceptions
        /// from the service call itself are swallowed, so a failed request behaves like an empty
        /// reply. AddToInfoLogs is asked with true, and its result can reset ConfigInfoLogs.
        /// </summary>
        public bool GetAddressConfig(string deviceID, bool reloadAddressConfig)
        {
            bool isLoaded = false;
            List<SystemConfig> tempaddressConfigs_ = null;
            try
            {
                if ((AddrConfig == null || AddrConfig.Count == 0) || reloadAddressConfig)
                {
                    tempaddressConfigs_ = new List<SystemConfig>();

                    if (!reloadAddressConfig)
                    {
                        string query = string.Format("SELECT * FROM {0} WHERE {1}='{2}'", "SystemConfig", "ConfigArea", (int)ConfigAreaTypeType.addressBook);
                        tempaddressConfigs_ = GetRecordsBySQLQuery(query);
                        // When AddToInfoLogs returns true, the log list is replaced by a new empty
                        // one; the entry just added goes with the old list.
                        if (BaseSystemData.InformationLayer.AddToInfoLogs(ConfigInfoLogs, "Loaded Address Config from local DB: " + (tempaddressConfigs_ != null && tempaddressConfigs_.Count > 0 ? tempaddressConfigs_.Count.ToString() : "0"), true))
                        {
                            ConfigInfoLogs = new List<InfoLogs>();
                        }
                    }

                    if (reloadAddressConfig || tempaddressConfigs_ == null || tempaddressConfigs_.Count == 0)
                    {
                        if (WebService.IsConnectedToNetwork())
                        {
                            // Starts as an empty array so the length check below fails if the call
                            // throws. A null reply, including the one from a null WcfService
                            // through the ?. operator, is caught by the null check.
                            AndroidWCF.SystemConfig[] wcfGlobalConfigs = new AndroidWCF.SystemConfig[] { };

                            // The empty catch leaves the initial empty array in place when the
                            // request throws, so the method continues as if the service returned
                            // nothing.
                            try { wcfGlobalConfigs = WebService.WcfService?.GetAddressConfig(deviceID); } catch { }

                            if (wcfGlobalConfigs != null && wcfGlobalConfigs.Length > 0)
                            {
                                List<AndroidWCF.SystemConfig> lstAddrConfig = new List<AndroidWCF.SystemConfig>(wcfGlobalConfigs);
                                if (lstAddrConfig != null && lstAddrConfig.Count > 0)
                                {
                                    tempaddressConfigs_ = MapConfigsFromWCFObject(lstAddrConfig, ConfigAreaTypeType.addressBook);
                                    if (tempaddressConfigs_ != null && tempaddressConfigs_.Count > 0)
                                    {
                                        if (BaseSystemData.InformationLayer.AddToInfoLogs(ConfigInfoLogs, "Loaded Address Config from Webserver (WCF): " + (tempaddressConfigs_ != null && tempaddressConfigs_.Count > 0 ? tempaddressConfigs_.Count.ToString() : "0"), true))
                                        {
                                            ConfigInfoLogs = new List<InfoLogs>();
                                        }
                                        // Same background save as in GetGlobalConfig, persisting
                                        // the mapped address records with their area already set
                                        // so later local queries find them.
                                        ThreadPool.QueueUserWorkItem(new WaitCallback((SystemConfigDataLayer_GetAddressConfig) =>
                                        {
                                            try
                                            {
                                                SaveRecordsWithChildren(tempaddressConfigs_);
                                            }
                                            catch (Exception ex)
                                            {
                                                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Config.SystemConfigDataLayer.GetAddressConfig (ThreadPool): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
                                            }
                                        }));
                                    }
                                }
                            }
                        }
                    }
                    // As with the global list, an empty result keeps the earlier AddrConfig.
                    // AddrConfigTitles and AddrConfigPositions are not cleared here, so once built
                    // they keep their earlier contents.
                    if (tempaddressConfigs_ != null && tempaddressConfigs_.Count > 0)
                    {
                        AddrConfig = tempaddressConfigs_;
                    }
                }
                isLoaded = AddrConfig != null && AddrConfig.Count > 0;
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Config.SystemConfigDataLayer.GetAddressConfig: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            return isLoaded;
        }
        /// <summary>
        /// Calendar-area counterpart of GetAddressConfig, with the same local-first,
        /// service-fallback flow and the same swallowed errors around the service call. Returns
        /// true when CalConfig is non-empty after the call.
        /// </summary>
        public bool GetCalendarConfig(string deviceID, bool reloadCalendarConfig)
        {
            bool isLoaded = false;
            List<SystemConfig> tempCalendarConfigs_ = null;
            try
            {
                if ((CalConfig == null || CalConfig.Count == 0) || reloadCalendarConfig)
                {
                    tempCalendarConfigs_ = new List<SystemConfig>();
                    if (!reloadCalendarConfig)
                    {
                        string query = string.Format("SELECT * FROM {0} WHERE {1}='{2}'", "SystemConfig", "ConfigArea", (int)ConfigAreaTypeType.calendar);
                        tempCalendarConfigs_ = GetRecordsBySQLQuery(query);
                        if (BaseSystemData.InformationLayer.AddToInfoLogs(ConfigInfoLogs, "Loaded Calendar Config from local DB: " + (tempCalendarConfigs_ != null && tempCalendarConfigs_.Count > 0 ? tempCalendarConfigs_.Count.ToString() : "0"), true))
                        {
                            ConfigInfoLogs = new List<InfoLogs>();
                        }
                    }

                    if (reloadCalendarConfig || tempCalendarConfigs_ == null || tempCalendarConfigs_.Count == 0)
                    {
                        if (WebService.IsConnectedToNetwork())
                        {
                            AndroidWCF.SystemConfig[] wcfCalendarConfigs = new AndroidWCF.SystemConfig[] { };
                            // A thrown request leaves the empty array, and a null reply is
                            // rejected by the check below, so either one falls through to keep the
                            // local result.
                            try { wcfCalendarConfigs = WebService.WcfService?.GetCalendarConfig(deviceID); } catch { }
                            if (wcfCalendarConfigs != null && wcfCalendarConfigs.Length > 0)
                            {
                                List<AndroidWCF.SystemConfig> lstCalConfig = new List<AndroidWCF.SystemConfig>(wcfCalendarConfigs);
                                if (lstCalConfig != null && lstCalConfig.Count > 0)
                                {
                                    tempCalendarConfigs_ = MapConfigsFromWCFObject(lstCalConfig, ConfigAreaTypeType.calendar);
                                    if (tempCalendarConfigs_ != null && tempCalendarConfigs_.Count > 0)
                                    {
                                        if (BaseSystemData.InformationLayer.AddToInfoLogs(ConfigInfoLogs, "Loaded Calendar Config from Webserver (WCF): " + (tempCalendarConfigs_ != null && tempCalendarConfigs_.Count > 0 ? tempCalendarConfigs_.Count.ToString() : "0"), true))
                                        {
                                            ConfigInfoLogs = new List<InfoLogs>();
                                        }
                                        // Persists the mapped calendar records in the background,
                                        // with errors reported inside the work item.
                                        ThreadPool.QueueUserWorkItem(new WaitCallback((SystemConfigDataLayer_GetCalendarConfig) =>
                                        {
                                            try
                                            {
                                                SaveRecordsWithChildren(tempCalendarConfigs_);
                                            }
                                            catch (Exception ex)
                                            {
                                                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Config.SystemConfigDataLayer.GetCalendarConfig (ThreadPool): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
                                            }
                                        }));
                                    }
                                }
                            }
                        }
                    }
                    // CalConfig is replaced only by a non-empty list. The five derived calendar
                    // lists, once built, keep their contents.
                    if (tempCalendarConfigs_ != null && tempCalendarConfigs_.Count > 0)
                    {
                        CalConfig = tempCalendarConfigs_;
                    }
                }
                isLoaded = CalConfig != null && CalConfig.Count > 0;
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Config.SystemConfigDataLayer.GetCalendarConfig: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            return isLoaded;
        }
    }

    public class MsgBooksDataLayer : BaseLayer<MsgBooks>
    {
        public MsgBooksDataLayer() : base() { }
    }

    public class SendGroupDataLayer : BaseLayer<SendGroup>
    {
        public SendGroupDataLayer() : base() { }
    }

    /// <summary>
    /// Moves the single user configuration between the local database,
    /// UserConfigViewModel.UserConfig and the service. GetUserConfig fills the view model and
    /// SetUserConfig writes it back.
    /// </summary>
    public class UserConfigDataLayer : BaseLayer<UserConfig>
    {
        public UserConfigDataLayer() : base()
        {
            AddrBooksDataLayer ABDL = new AddrBooksDataLayer();
            CalBooksDataLayer CBDL = new CalBooksDataLayer();
            MsgBooksDataLayer MBDL = new MsgBooksDataLayer();
            VslBooksDataLayer VBDL = new VslBooksDataLayer();
            SendGroupDataLayer SDL = new SendGroupDataLayer();
        }
        /// <summary>
        /// Returns is_already_exists when the view model already holds a config and no overwrite is
        /// requested. It returns loaded_from_local_storage when the local table has a row and
        /// loaded_from_webserver when the service reply is applied. Every other case returns None,
        /// including errors. With overwriteLocalConfDataFromWCF true, the local table is not read
        /// and the service is the only source.
        /// </summary>
        public ClientEnums.TransferState_UserConfig GetUserConfig(string deviceID, bool overwriteLocalConfDataFromWCF)
        {
            ClientEnums.TransferState_UserConfig result = ClientEnums.TransferState_UserConfig.None;
            try
            {
                if (overwriteLocalConfDataFromWCF || UserConfigViewModel.UserConfig == null)
                {
                    List<UserConfig> lstUserConfig = null;
                    if (!overwriteLocalConfDataFromWCF)
                    {
                        lstUserConfig = GetAllRecordsWithChildren(); // <-- from local DB
                    }
                    if (!overwriteLocalConfDataFromWCF && lstUserConfig != null && lstUserConfig.Count > 0)
                    {
                        // Takes the first stored row. SetUserConfig deletes all rows before
                        // saving, so normally only one exists.
                        UserConfigViewModel.UserConfig = lstUserConfig[0];
                        result = ClientEnums.TransferState_UserConfig.loaded_from_local_storage;
                    }
                    else
                    {
                        if (overwriteLocalConfDataFromWCF) //--> if GetUserConfig should load from WCF...
                        {                                  //... > reset the current SELDANOR.MobileApps.Services.Hybrid.WebService.WcfService so the next request starts anew
                            // The reset happens before the network check, so it takes place even
                            // when the device turns out to be offline.
                            WebService.ResetWCFService();
                        }
                        if (WebService.IsConnectedToNetwork())
                        {
                            // The config is requested only if the permission-service state is
                            // true. A null WcfService gives null here, and GetValueOrDefault turns
                            // that into false.
                            bool? bIsPermissionServiceRunning = WebService.WcfService?.GetPermissionServiceState(deviceID);
                            if (bIsPermissionServiceRunning.GetValueOrDefault())
                            {
                                AndroidWCF.UserConfig wcfUserConfig = WebService.WcfService?.GetUserConfig(deviceID);
                                if (wcfUserConfig != null)
                                {
                                    // The result is set only when the view model accepts the
                                    // service object. If SetUserConfigFromWCFObject returns false,
                                    // the result stays None.
                                    if (UserConfigViewModel.SetUserConfigFromWCFObject(wcfUserConfig))
                                    {
                                        result = ClientEnums.TransferState_UserConfig.loaded_from_webserver;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    result = ClientEnums.TransferState_UserConfig.is_already_exists;
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Config.UserConfigDataLayer.GetUserConfig: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            return result;
        }
        /// <summary>
        /// Writes the view model's config to the local database and returns the save result. It
        /// returns false when there is no config or an exception occurs.
        /// </summary>
        public bool SetUserConfig()
        {
            bool bOut = false;
            try
            {
                if (UserConfigViewModel.UserConfig != null)
                {
                    UserConfig userConfig = UserConfigViewModel.UserConfig;
                    // Clearing first keeps the table to a single row, which GetUserConfig relies
                    // on when it reads index 0. If the save then throws, the table is left empty
                    // and false is returned.
                    DeleteAllRecords(); // <-- delete old user config
                    bOut = SaveRecordWithChildren(userConfig, true); // <-- save new user config
                }
                else
                {
                    bOut = false;
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Config.UserConfigDataLayer.SetUserConfig: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            return bOut;
        }
    }

    public class VslBooksDataLayer : BaseLayer<VslBooks>
    {
        public VslBooksDataLayer() : base() { }
    }
}
