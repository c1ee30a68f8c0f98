/*
 * Holds the app-wide state of the mobile client in static fields. That state covers device and
 * recovery configuration, the error and info log lists, member data, the licence value, lazily
 * built data-layer objects, one shared SQLite connection and the link to the background Android
 * service. Most properties only pass values through. The layer, member and database getters build
 * their object on first read and then return that same instance. DeviceData must be set before
 * GetLicenceInfo or ValidateWebserviceVersion does any work, and StartAndroidService must bind
 * before ConnectToAndroidService can cache the service. Each method catches its own exceptions,
 * reports them to ExceptionLayer and returns a default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Android.App;

using SELDANOR.MobileApps;
using SELDANOR.MobileApps.Data;
using SELDANOR.MobileApps.Data.ViewModel.Config;
using SELDANOR.MobileApps.Data.Layer.DeviceSystem;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;
using SELDANOR.MobileApps.Services.Backround;
using SELDANOR.MobileApps.Services.Hybrid;

using SELDANOR.MobileData.Enums;
using SELDANOR.MobileData.DataObjects.Config;

using SQLite;

using SQLite.Net;
using SQLite.Net.Interop;
using SQLite.Net.Platform.XamarinAndroid;

using Android.Net;
using Android.Content;
using Android.Util;

namespace SELDANOR.MobileApps.Data.Base
{
    /// <summary>
    /// Static, so every screen and service in the process reads and writes the same fields; there
    /// is no instance to create, pass around or dispose.
    /// </summary>
    public static class BaseSystemData
    {
        #region Data

        /// <summary>Licence.</summary>
        private static LicenceInfoType? licenceInfo = null;

        /// <summary>Device Specific data - unique per Device</summary>
        private static DeviceConfig deviceData = null;
        /// <summary>
        /// Reached only through RecoveryDeviceData with plain get/set; nothing in this class reads
        /// it for its own logic.
        /// </summary>
        private static RecoveryDeviceConfig recoveryDeviceData = null;

        /// <summary>Exception handling Data</summary>
        private static List<ErrorLogs> exceptionHandlingData = null;
        /// <summary>
        /// Info entries next to exceptionHandlingData; both stay null until someone assigns them
        /// through their properties.
        /// </summary>
        private static List<InfoLogs> informationHandlingData = null;

        /// <summary>Static System Data - restored from Webserver per Database restored</summary>
        private static SystemMembersOnDB memberDataOnDB = null;

        /// <summary>Dynamic User Session Data</summary>
        private static SystemMembersOnSession memberDataOnSession = null;

        // Instanciate the Layers
        private static SystemConfigLayer systemLayer = null;
        /// <summary>
        /// Each layer field starts null and is built on the first read of its property, so a layer
        /// exists only once some code has asked for it, and every later read gets that same object.
        /// </summary>
        private static RecoverySystemConfigLayer recoverySystemLayer = null;
        private static ExceptionHandlingLayer exceptionLayer = null;
        private static InformationHandlingLayer informationLayer = null;
        private static SystemMemberLayer sysMemberLayer = null;

        /// <summary>If true, it is for development this mobile app. Later this must have the value FALSE. Now it is TRUE to stop the local database </summary>
        public static bool isDevelopmentMode = true;

        /// <summary>if TRUE the data is loaded at the startup</summary>
        private static bool isSystemConfigSessionDataLoaded = false;

        /// <summary>if TRUE the data shall be removed from the device</summary>
        private static bool forceToRemoveOldDeviceDataOnLocalStorage = false;

        /// <summary>Build version - only set in for development</summary>
        private static string buildVersion = string.Empty;

        /// <summary>Here is stored - if this is already visible to the user</summary>
        private static bool wasLicenceInfoVisibleToTheUser = false;


        /// <summary>Connection between the system and the System5-MobileBackground-Services</summary>
        private static System5Service system5MobileBackroundServices = null;
        /// <summary>
        /// Created by StartAndroidService and read by ConnectToAndroidService, which takes the
        /// service instance from its ServiceBinder once IsConnected reports true.
        /// </summary>
        private static ServiceFragmentConnection<System5Service> system5MobileBackroundServicesConnection = null;


        #endregion

        #region  Properties

        /// <summary>Get Licence</summary>
        public static LicenceInfoType LicenceInfo
        {
            // The web service is asked only while the cached value is null, and the setter can't
            // put null back. If DeviceData was still null on that first read, GetLicenceInfo gives
            // 0 and that 0 stays cached for the rest of the process.
            get
            {
                // if the Licence is empty it will be restored
                if ((licenceInfo == null))
                {
                    licenceInfo = GetLicenceInfo();  // or license NOT_NEEDED (for DEV build)!
                }

                if (licenceInfo == null)
                {
                    licenceInfo = 0;   // License_Is_Not_Needed (for Development)
                }

                // Converts the nullable field to the enum; by this point both branches above have
                // left it non-null.
                return (LicenceInfoType)licenceInfo;
            }

            set
            {
                licenceInfo = value;
            }
        }


        /// <summary>DeviceData to the original command - no logic there</summary> 
        public static DeviceConfig DeviceData
        {
            get
            {
                return deviceData;
            }
            set
            {
                deviceData = value;
            }
        }

        public static RecoveryDeviceConfig RecoveryDeviceData
        {
            get
            {
                return recoveryDeviceData;
            }
            set
            {
                recoveryDeviceData = value;
            }
        }

        /// <summary>Error History - Command forwarder - no logic there</summary>
        public static List<ErrorLogs> ExceptionHandlingData
        {
            get
            {
                return exceptionHandlingData;
            }
            set
            {
                exceptionHandlingData = value;
            }
        }

        public static List<InfoLogs> InformationHandlingData
        {
            get
            {
                return informationHandlingData;
            }
            set
            {
                informationHandlingData = value;
            }
        }

        /// <summary>SystemMessages to the original command - no logic there</summary>
        public static SystemMembersOnDB MemberDataOnDB
        {
            // Loads through SysMemberLayer.GetMemberData on first read; if that call returns null,
            // the next read tries again.
            get
            {
                if (memberDataOnDB == null)
                {
                    memberDataOnDB = SysMemberLayer.GetMemberData();
                }

                return memberDataOnDB;
            }
            set
            {
                // A null assignment is ignored, so the cached member data can only be replaced by
                // another object, never cleared through this setter.
                if (value != null)
                {
                    memberDataOnDB = value;
                }
            }
        }

        public static SystemMembersOnSession MemberDataOnSession
        {
            get
            {
                // Nothing is loaded from storage here: a missing object, including one cleared by
                // assigning null, becomes a fresh empty SystemMembersOnSession, so callers never
                // get null back.
                if (memberDataOnSession == null)
                {
                    memberDataOnSession = new SystemMembersOnSession();
                }

                return memberDataOnSession;
            }
            set
            {
                memberDataOnSession = value;
            }
        }


        /// <summary>
        /// Set if the user is authenticated and the data ist loaded...
        /// </summary>
        /// <returns>True, if the user is authenticated</returns>
        public static bool IsAuthenticated
        {
            get
            {
                bool result = false;

                try
                {
                    // The result rests only on the two load flags of UserConfigViewModel; if
                    // reading them throws, the error is reported and false is returned.
                    if (UserConfigViewModel.IsDeviceDataLoaded && UserConfigViewModel.IsUserConfigDataLoaded)
                    {
                        result = true;
                    }
                }
                catch (Exception ex)
                {
                    // Same reporting pattern as the methods below: the class-qualified member
                    // name, the message and the stack trace go to ExceptionLayer in a single
                    // string.
                    string msg = "Error in SELDANOR.MobileApps.Data.Base.BaseSystemData.IsAuthenticated: " + ex.Message + Environment.NewLine + ex.StackTrace;
                    ExceptionLayer.CreateExceptionNotification(msg, true);
                }

                return result;

            }
        }

        /// <summary>If TRUE it is define as development-mode.</summary>
        public static bool IsDevelopmentMode
        {
            get
            {
                return isDevelopmentMode;
            }
            set
            {
                isDevelopmentMode = value;
            }
        }

        /// <summary>Tell if this App is already started and mode is ready.</summary>
        public static bool IsSystemConfigSessionDataLoaded
        {
            get
            {
                return isSystemConfigSessionDataLoaded;
            }
            set
            {
                isSystemConfigSessionDataLoaded = value;
            }
        }


        /// <summary>If TRUE, the device shall remove the old data at start up!.</summary>
        public static bool ForceToRemoveOldDeviceDataOnLocalStorage
        {
            get
            {
                return forceToRemoveOldDeviceDataOnLocalStorage;
            }
            set
            {
                forceToRemoveOldDeviceDataOnLocalStorage = value;
            }
        }

        /// <summary>Only in Development!</summary>
        public static string BuildVersion
        {
            get
            {
                return buildVersion;
            }
            set
            {
                buildVersion = value;
            }
        }

        /// <summary>Here is stored - if this is already visible to the user - we dont like this anymore!</summary>
        public static bool WasLicenceInfoVisibleToTheUser
        {
            get
            {
                return wasLicenceInfoVisibleToTheUser;
            }

            set
            {
                wasLicenceInfoVisibleToTheUser = value;
            }
        }

        /// <summary>
        /// Object to work with SystemLayer
        /// </summary>
        public static SystemConfigLayer SystemLayer
        {
            get
            {
                if (systemLayer == null)
                {
                    systemLayer = new SystemConfigLayer();
                }

                return systemLayer;
            }
        }

        public static RecoverySystemConfigLayer RecoverySystemLayer
        {
            get
            {
                if (recoverySystemLayer == null)
                {
                    recoverySystemLayer = new RecoverySystemConfigLayer();
                }

                return recoverySystemLayer;
            }
        }

        public static ExceptionHandlingLayer ExceptionLayer
        {
            get
            {
                if (exceptionLayer == null)
                {
                    exceptionLayer = new ExceptionHandlingLayer();
                }

                return exceptionLayer;
            }
        }

        public static InformationHandlingLayer InformationLayer
        {
            get
            {
                if (informationLayer == null)
                {
                    informationLayer = new InformationHandlingLayer();
                }

                return informationLayer;
            }
        }

        public static SystemMemberLayer SysMemberLayer
        {
            get
            {
                if (sysMemberLayer == null)
                {
                    sysMemberLayer = new SystemMemberLayer();
                }

                return sysMemberLayer;
            }
        }

        public static ServiceFragmentConnection<System5Service> System5MobileBackroundServicesConnection
        {
            get
            {
                return system5MobileBackroundServicesConnection;
            }
            set
            {
                system5MobileBackroundServicesConnection = value;
            }
        }

        public static System5Service System5MobileBackroundServices
        {
            get
            {
                return system5MobileBackroundServices;
            }

            set
            {
                system5MobileBackroundServices = value;
            }
        }


        /// <summary>
        /// One connection for the whole process, opened by the DatabaseInstance getter; nothing in
        /// this class closes it.
        /// </summary>
        private static SQLite.SQLiteConnection databaseInstance;

        public static SQLite.SQLiteConnection DatabaseInstance
        {
            get
            {
                try
                {
                    if (databaseInstance == null)
                    {
                        // The database file sits in the MyDocuments special folder under the name
                        // held in GlobalConstants.Maindatabase.
                        string path = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), GlobalConstants.Maindatabase);
                        SQLitePlatformAndroidN Platform = new SQLitePlatformAndroidN();
                        // Create makes the file when it is absent, ReadWrite allows writes and
                        // FullMutex puts SQLite in serialized mode for use from several threads;
                        // the final true stores DateTime values as ticks.
                        databaseInstance = new SQLite.SQLiteConnection(path, SQLite.SQLiteOpenFlags.Create | SQLite.SQLiteOpenFlags.FullMutex | SQLite.SQLiteOpenFlags.ReadWrite, true);
                    }
                }
                catch (Exception ex)
                {
                    string msg = "Error in SELDANOR.MobileApps.Data.Base.BaseSystemData.DatabaseInstance: " + ex.Message + Environment.NewLine + ex.StackTrace;
                    ExceptionLayer.CreateExceptionNotification(msg, true);
                }

                // If opening threw, the field is still null, so the caller receives null and the
                // next read tries to open the file again.
                return databaseInstance;
            }
        }

        #endregion

        #region Methodes


        /// <summary>
        /// Location: ConfigFragment.OnCreate(), BaseSystemData.LicenceInfo
        /// </summary>
        /// <returns>The licence info type.</returns>
        public static LicenceInfoType GetLicenceInfo()
        {
            // Stays 0 when DeviceData or its DeviceID is missing, when the service client is null
            // (the ?. turns the call into null), when the service returns null, or when the call
            // throws.
            LicenceInfoType result = 0; // default License_Is_Not_Needed (for Development)

            try
            {
                if (DeviceData != null)
                {
                    if (!string.IsNullOrEmpty(DeviceData.DeviceID))
                    {
                        int? webserviceLicenceInfo = LicenseWebservice.WCFLicenseService?.DeviceGetLicence(DeviceData.DeviceID);

                        if (webserviceLicenceInfo != null)
                        {
                            // The integer from the service is cast without checking for a declared
                            // member, so a number with no matching name is kept as that number.
                            result = (LicenceInfoType)webserviceLicenceInfo;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "Error in SELDANOR.MobileApps.Data.Base.BaseSystemData.GetLicenceInfo: " + ex.Message + Environment.NewLine + ex.StackTrace;
                ExceptionLayer.CreateExceptionNotification(msg, true);
            }

            return result;
        }



        /// <summary>
        /// Asks the web service for its version using this device's ID and copies Version and
        /// Comment onto DeviceData; while DeviceData is null nothing happens.
        /// </summary>
        public static void ValidateWebserviceVersion()
        {
            try
            {
                if (BaseSystemData.DeviceData != null)
                {
                    WebserviceConfig returnedWebserviceConfig = WebService.GetServiceVersion(BaseSystemData.DeviceData.DeviceID);

                    // Handle the objects to get or show the data
                    if (returnedWebserviceConfig != null)
                    {
                        DeviceData.WebserviceVersion = returnedWebserviceConfig.Version;
                        DeviceData.WebserviceComment = returnedWebserviceConfig.Comment;
                    }
                    else
                    {
                        // With no answer from the service, a version already stored (non-zero)
                        // keeps its comment; only a device that never received a version gets the
                        // placeholder text.
                        if (BaseSystemData.DeviceData.WebserviceVersion == 0)
                        {
                            DeviceData.WebserviceComment = "[Unknow webservice version. Please connect your device with webserver.]";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "Error in SELDANOR.MobileApps.Data.Base.BaseSystemData.ValidateWebserviceVersion: " + ex.Message + Environment.NewLine + ex.StackTrace;
                ExceptionLayer.CreateExceptionNotification(msg, true);
            }
        }


        /// <summary>
        /// Start the System5-MobileBackroundServices.
        /// </summary>
        public static void StartAndroidService(MainActivity mainActivity)
        {
            try
            {
                Log.Info("System5 UI - SELDANOR/MobileApps/Data/Base/BaseSystemData/StartAndroidService", System.DateTime.Now.ToString());

                // Stays null when the connection already reports IsConnected, and that also skips
                // the bind below, so a repeat call while connected neither starts nor binds.
                Intent serviceToStart = null;

                if (System5MobileBackroundServicesConnection == null)
                {
                    // Built once with the activity passed on the first call and reused by every
                    // later call.
                    System5MobileBackroundServicesConnection = new ServiceFragmentConnection<System5Service>(mainActivity);
                }

                if (!System5MobileBackroundServicesConnection.IsConnected)
                {
                    serviceToStart = new Intent(mainActivity, typeof(System5Service));
                    bool isServiceRunning = false;

                    // if the service is already started - disable the start...
                    ActivityManager manager = (ActivityManager)Android.App.Application.Context.GetSystemService(Context.ActivityService);

#pragma warning disable CS0618 // Typ oder Element ist veraltet
                    foreach (var service in manager.GetRunningServices(int.MaxValue))
#pragma warning restore CS0618 // Typ oder Element ist veraltet
                    {
                        // The loop doesn't stop at a match; a match only prevents StartService,
                        // and the bind step still runs.
                        if (service.Service.ClassName == "system5mobile.services.system5mobile")
                        {
                            isServiceRunning = true;
                            Log.Info("System5 UI - SELDANOR/MobileApps/Data/Base/BaseSystemData/StartAndroidService: Service system5mobile.services.system5mobile is already exist/running", System.DateTime.Now.ToString());
                        }
                    }

                    // Start service if not already started...
                    if (!isServiceRunning && serviceToStart != null)
                    {
                        mainActivity.StartService(serviceToStart);
                        Log.Info("System5 UI - SELDANOR/MobileApps/Data/Base/BaseSystemData/StartAndroidService: Start system5mobile.services.system5mobile service", System.DateTime.Now.ToString());
                    }
                }

                // Bind service to the activity
                if (serviceToStart != null)
                {
                    // With Bind.AutoCreate, Android creates the service during binding if it isn't
                    // running, so the bind also works when the start was skipped. The connection
                    // reports success later, so IsConnected may still be false right after this
                    // call, and ConnectToAndroidService is the later step that picks up the
                    // service.
                    mainActivity.BindService(serviceToStart, System5MobileBackroundServicesConnection, Bind.AutoCreate);
                    Log.Info("System5 UI - SELDANOR/MobileApps/Data/Base/BaseSystemData/StartAndroidService: Bind to system5mobile.services.system5mobile service", System.DateTime.Now.ToString());
                }
            }
            catch (Exception ex)
            {
                string msg = "Error in SELDANOR.MobileApps.Data.Base.BaseSystemData.StartAndroidService: " + ex.Message + Environment.NewLine + ex.StackTrace;
                ExceptionLayer.CreateExceptionNotification(msg, true);
            }
        }


        /// <summary>
        /// Returns true only when a connection exists, reports IsConnected and the service instance
        /// is cached. The instance is taken from the binder once and kept, so if the connection
        /// later drops the result turns false while the cached instance remains.
        /// </summary>
        public static bool ConnectToAndroidService()
        {
            bool result = false;

            try
            {
                if (System5MobileBackroundServicesConnection != null)
                {
                    // Hook up to the service once
                    if (System5MobileBackroundServicesConnection.IsConnected && System5MobileBackroundServices == null)
                    {
                        System5MobileBackroundServices = System5MobileBackroundServicesConnection.ServiceBinder.ActualService;
                    }
                }

                result = (System5MobileBackroundServicesConnection != null && System5MobileBackroundServicesConnection.IsConnected && System5MobileBackroundServices != null);
            }
            catch (Exception ex)
            {
                string msg = "Error in SELDANOR.MobileApps.Data.Base.BaseSystemData.ConnectToAndroidService: " + ex.Message + Environment.NewLine + ex.StackTrace;
                ExceptionLayer.CreateExceptionNotification(msg, true);
            }

            return result;
        }

        /// <summary>
        /// Call the service repeatly.
        /// </summary>
        public static bool SetAlarmManager(Activity activity, Intent intend, long triggerAtMillis, long intervalInMilliSec)
        {
            // Returns false only when scheduling threw; a true result says nothing about whether
            // the service ran.
            var result = (false);

            try
            {
                // Request code 0 with flags 0: a second call with an equal intent gets the same
                // PendingIntent, so its alarm replaces the earlier one rather than adding another.
                var pIntent = PendingIntent.GetService(activity, 0, intend, 0);
                var alarmManager = (AlarmManager)activity.GetSystemService(Context.AlarmService);
                // ElapsedRealtimeWakeup counts time since boot, including sleep, and wakes the
                // device, so triggerAtMillis is an elapsed-realtime value, not a clock time. For
                // example, current elapsed time plus 60000 with an interval of 60000 fires about
                // once a minute from one minute on.
                alarmManager.SetRepeating(AlarmType.ElapsedRealtimeWakeup, triggerAtMillis, intervalInMilliSec, pIntent);
                result = true;
            }
            catch (System.Exception ex)
            {
                string msg = "Error in SELDANOR.MobileApps.Data.Base.BaseSystemData.SetAlarmManager: " + ex.Message + Environment.NewLine + ex.StackTrace;
                ExceptionLayer.CreateExceptionNotification(msg, true);
            }

            return result;
        }
        #endregion
    }
}
