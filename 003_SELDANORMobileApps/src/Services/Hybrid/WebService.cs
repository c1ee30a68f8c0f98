using Android.Content;
using Android.Net;
using Android.Widget;
using SELDANOR.MobileApps.AndroidWCFService;
using SELDANOR.MobileApps.Data.Base;
using System;
using System.Collections.Generic;
using System.Threading;

namespace SELDANOR.MobileApps.Services.Hybrid
{
    /// <summary>
    /// This class contains all the logic to communicate with the WCF Web service
    /// </summary>
    public static class WebService
    {
        private static bool isFirstImplementation = true;

        private static List<Data.DataObjects.DeviceSystem.InfoLogs> wcfServiceInfoLogs = new List<Data.DataObjects.DeviceSystem.InfoLogs>();

        /// <summary>
        /// Valid WCF Service instance available in the current application session.
        /// </summary>
        private static BasicHttpBinding_IService wcfService;
        /// <summary>
        /// Returns a reachable service or null. A held instance is kept only while GetServiceState
        /// answers true. Otherwise the primary is probed first and then the alternative, so the
        /// primary wins whenever both answer. Each read may make up to three network calls, each
        /// bounded by the 60 second timeout.
        /// </summary>
        public static BasicHttpBinding_IService WcfService
        {
            get
            {
                // Shared by all three probes, so each later branch sees whether an earlier probe
                // succeeded.
                bool serviceState = false;
                try
                {
                    if (IsConnectedToNetwork())
                    {
                        if (wcfService != null)
                        {
                            try
                            {
                                serviceState = wcfService.GetServiceState();
                            }
                            catch { }
                            if (!serviceState)
                            {
                                wcfService = null;
                            }
                        }

                        if (wcfService == null)
                        {
                            if (PrimaryWcfService != null)
                            {
                                try
                                {
                                    serviceState = PrimaryWcfService.GetServiceState();
                                }
                                catch (Exception) { }
                                // A switch is logged only after the first session access. At
                                // startup, choosing the primary or alternative is normal and not a
                                // change.
                                if (serviceState)
                                {
                                    wcfService = PrimaryWcfService;

                                    if (!IsFirstImplementation)
                                    {
                                        // AddToInfoLogs returning true starts a fresh list. The
                                        // new list object is then passed to later calls.
                                        if (BaseSystemData.InformationLayer.AddToInfoLogs(WcfServiceInfoLogs, GlobalConstants.Info_ChangedToPrimaryURL, true))
                                            WcfServiceInfoLogs = new List<Data.DataObjects.DeviceSystem.InfoLogs>();
                                    }
                                }
                            }
                            // Reached both when the primary is missing or failed, and when no
                            // primary URL is configured at all.
                            if (!serviceState && AlternativeWcfService != null)
                            {
                                try
                                {
                                    serviceState = AlternativeWcfService.GetServiceState();
                                }
                                catch { }
                                if (serviceState)
                                {
                                    wcfService = AlternativeWcfService;

                                    if (!IsFirstImplementation)
                                    {
                                        if (BaseSystemData.InformationLayer.AddToInfoLogs(WcfServiceInfoLogs, GlobalConstants.Info_ChangedToAlternativeURL, true))
                                            WcfServiceInfoLogs = new List<Data.DataObjects.DeviceSystem.InfoLogs>();
                                    }
                                }
                            }
                        }
                        if (wcfService == null)
                        {
                            // Runs on every read that finds no reachable service, so repeated
                            // reads repeat the notice and the log entry.
                            InterfaceService.ShowNotificationOnUI(GlobalConstants.Info_NotAccessible);

                            if (BaseSystemData.InformationLayer.AddToInfoLogs(WcfServiceInfoLogs, GlobalConstants.Info_NotAccessible, true))
                                WcfServiceInfoLogs = new List<Data.DataObjects.DeviceSystem.InfoLogs>();
                        }

                        // Set only after an online read, so reads made while offline leave the
                        // flag unchanged and no switch is logged yet.
                        if (IsFirstImplementation)
                        {
                            IsFirstImplementation = false;
                        }
                    }

                    else
                    {
                        // Only the selected service is dropped while offline. The primary and
                        // alternative instances stay cached with their URLs.
                        wcfService = null;
                    }
                }
                catch (Exception e)
                {
                    string exceptionMessage = "Error in SELDANOR.MobileApps.Services.Hybrid.WebService.WcfService: " + e.Message + Environment.NewLine + e.StackTrace;
                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
                }
                return wcfService;
            }
            set
            {
                wcfService = value;
            }
        }

        /// <summary>
        /// Primary WCF Service instance available in the current application session to communicate with WCF.
        /// </summary>

        private static BasicHttpBinding_IService primarywcfService;
        /// <summary>
        /// Built once from the device's web service URL. Returns null while that URL is empty. A
        /// later change of the URL takes effect only after ResetWCFService clears this instance.
        /// </summary>
        public static BasicHttpBinding_IService PrimaryWcfService
        {
            get
            {
                try
                {
                    if (primarywcfService == null && !string.IsNullOrEmpty(BaseSystemData.DeviceData.WebserviceURL))
                    {
                        primarywcfService = new BasicHttpBinding_IService
                        {

                            Url = BaseSystemData.DeviceData.WebserviceURL,
                            UseDefaultCredentials = true,
                            Timeout = 60 * 1000
                        };
                    }
                }

                catch (Exception e)
                {
                    string exceptionMessage = "Error in SELDANOR.MobileApps.Services.Hybrid.WebService.PrimaryWcfService: " + e.Message + Environment.NewLine + e.StackTrace;
                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
                }
                return primarywcfService;
            }
            set
            {
                primarywcfService = value;
            }
        }

        /// <summary>
        /// Alternative WCF Service instance available in the current application session to communicate with WCF.
        /// </summary>
        private static BasicHttpBinding_IService alternativeWcfService;
        /// <summary>
        /// Same rules as the primary. A missing alternative URL just disables the fallback.
        /// </summary>
        public static BasicHttpBinding_IService AlternativeWcfService
        {
            get
            {
                try
                {
                    if (alternativeWcfService == null && !string.IsNullOrEmpty(BaseSystemData.DeviceData.AlternativeWebserviceURL))
                    {
                        alternativeWcfService = new BasicHttpBinding_IService
                        {
                            Url = BaseSystemData.DeviceData.AlternativeWebserviceURL,
                            UseDefaultCredentials = true,
                            Timeout = 60 * 1000
                        };
                    }
                }

                catch (Exception e)
                {
                    string exceptionMessage = "Error in SELDANOR.MobileApps.Services.Hybrid.WebService.AlternativeWcfService: " + e.Message + Environment.NewLine + e.StackTrace;
                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
                }
                return alternativeWcfService;
            }
            set
            {
                alternativeWcfService = value;
            }
        }

        /// <summary>
        /// Flag indicating whether the service is being accessed for the first time in the current session
        /// </summary>
        public static bool IsFirstImplementation
        {
            get
            {
                return isFirstImplementation;
            }

            set
            {
                isFirstImplementation = value;
            }
        }

        /// <summary>
        /// List to record informations in Info Logs
        /// </summary>
        public static List<Data.DataObjects.DeviceSystem.InfoLogs> WcfServiceInfoLogs
        {
            get
            {
                return wcfServiceInfoLogs;
            }

            set
            {
                wcfServiceInfoLogs = value;
            }
        }

        /// <summary>
        /// This method gets the network info of active network.
        /// </summary>
        /// <returns>NetworkInfo object that contains network information for active network connection.</returns>
        public static NetworkInfo GetNetworkInfo()
        {
            NetworkInfo networkInfo = null;
            try
            {
                networkInfo = ((ConnectivityManager)Android.App.Application.Context.GetSystemService(Context.ConnectivityService)).ActiveNetworkInfo;
            }
            catch (Exception e)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Services.Hybrid.WebService.GetNetworkInfo: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
            return networkInfo;
        }

        /// <summary>
        /// This method is used to verify that device is connected to network or not
        /// </summary>
        /// <returns>Boolean flag as true if device is connected to any network else false</returns>
        public static bool IsConnectedToNetwork()
        {
            bool isConnectedToNetwork = false;
            try
            {
                NetworkInfo networkInfo = GetNetworkInfo();
                if (networkInfo != null)
                {
                    isConnectedToNetwork = networkInfo.IsConnected;
                }
            }
            catch (Exception e)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Services.Hybrid.WebService.IsConnectedToNetwork: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
            return isConnectedToNetwork;
        }

        /// <summary>
        /// This method is used to verify that device is connected to network with WiFi or not.
        /// </summary>
        /// <returns>Boolean flag as true if device is connected to WiFi else false</returns>
        public static bool IsConnectedToWiFi()
        {
            bool isConnectedToWiFi = false;
            try
            {
                NetworkInfo networkInfo = GetNetworkInfo();
                if (networkInfo != null)
                {
                    isConnectedToWiFi = networkInfo.Type == ConnectivityType.Wifi;

                }
            }
            catch (Exception e)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Services.Hybrid.WebService.IsConnectedToWiFi: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
            return isConnectedToWiFi;
        }
        /// <summary>
        /// This method is used to verify that device is connected to roaming or not
        /// </summary>
        /// <returns>Boolean flag as true if device is connected to roaming else false</returns>
        public static bool IsConnectedToRoaming()
        {
            bool isConnectedToRoaming = false;
            try
            {
                NetworkInfo networkInfo = GetNetworkInfo();
                if (networkInfo != null)
                {
                    isConnectedToRoaming = networkInfo.IsRoaming;
                }
            }
            catch (Exception e)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Services.Hybrid.WebService.IsConnectedToRoaming: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
            return isConnectedToRoaming;
        }

        /// <summary>
        /// This method returns the type of connection i.e. mobile data, wifi.
        /// </summary>
        /// <returns>Connection type name or empty string if no active network is available</returns>
        public static string GetConnectionType()
        {
            string connType = String.Empty;
            try
            {
                NetworkInfo networkInfo = GetNetworkInfo();
                if (networkInfo != null)
                {
                    // Returns the enum name of the active network type, or an empty string when
                    // there is no active network.
                    connType = networkInfo.Type.ToString();
                }
            }
            catch (Exception e)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Services.Hybrid.WebService.GetConnectionType: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
            return connType;
        }

        /// <summary>
        /// This Method is used to verify that device is connected to Webserver or not.
        /// </summary>
        /// <returns>Boolean flag as true if device is connected to Webserver else false</returns>
        public static bool IsConnectedToWebserver()
        {
            bool isConnectedToWebserver = false;
            try
            {
                if (IsConnectedToNetwork())
                {
                    // Null from WcfService raises a NullReferenceException, which is reported and
                    // gives false. Reading WcfService already probes the service, so this line
                    // calls GetServiceState a second time.
                    isConnectedToWebserver = WcfService.GetServiceState();
                }
            }
            catch (Exception e)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Services.Hybrid.WebService.IsConnectedToWebserver: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
            return isConnectedToWebserver;
        }

        /// <summary>
        /// This Method is used to verify that device is connected to Webserver with Primary URL or not.
        /// </summary>
        /// <returns>Boolean flag as true if device is connected to Webserver else false</returns>
        public static bool IsConnectedWithPrimaryURL()
        {
            bool isConnectedWithPrimaryURL = false;
            try
            {
                if (IsConnectedToNetwork())
                {
                    // Null when no primary URL is configured. That exception is caught, reported
                    // and returns false.
                    isConnectedWithPrimaryURL = PrimaryWcfService.GetServiceState();
                }
            }
            catch (Exception e)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Services.Hybrid.WebService.IsConnectedWithPrimaryURL: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
            return isConnectedWithPrimaryURL;
        }

        /// <summary>
        /// This Method is used to verify that device is connected to Webserver with Alternative URL or not.
        /// </summary>
        /// <returns>Boolean flag as true if device is connected to Webserver else false</returns>
        public static bool IsConnectedWithAlternativeURL()
        {
            bool isConnectedWithAlternativeURL = false;
            try
            {
                if (IsConnectedToNetwork())
                {
                    // Null when no alternative URL is configured. That exception is caught,
                    // reported and returns false.
                    isConnectedWithAlternativeURL = AlternativeWcfService.GetServiceState();
                }
            }
            catch (Exception e)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Services.Hybrid.WebService.IsConnectedWithAlternativeURL: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
            return isConnectedWithAlternativeURL;
        }


            /// <summary>
            /// This method is used to verify that is user permission service is running or not.
            /// </summary>
            /// <returns>Boolean flag as true if user permission service is running else false</returns>
            public static bool GetPermissionServiceState()
        {
            bool permiisionState = false;
            try
            {
                if(IsConnectedToNetwork())
                {
                    var deviceData = BaseSystemData.DeviceData;
                    // Without a device ID the server is not queried and the result is false.
                    if (deviceData != null && !string.IsNullOrEmpty(deviceData.DeviceID))
                    {
                        // A null WcfService throws here, and the catch reports it and returns
                        // false.
                        permiisionState = WcfService.GetPermissionServiceState(deviceData.DeviceID);
                    }
                }
            }
            catch(Exception e)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Services.Hybrid.WebService.GetPermissionServiceState: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
            return permiisionState;
        }

        /// <summary>
        /// This method is used to get current version of webservice
        /// </summary>
        /// <returns>Webservice configuration or null if it is not available</returns>
        public static MobileData.DataObjects.Config.WebserviceConfig GetServiceVersion(string deviceID)
        {
            MobileData.DataObjects.Config.WebserviceConfig webService = null;
            try
            {
                // Each reference to WcfService runs the full selection again, so this null check
                // and the call below may see different instances.
                if (IsConnectedToNetwork() && !string.IsNullOrEmpty(deviceID) && WcfService != null)
                {
                    var service = WcfService.GetServiceVersion(deviceID);
                    try
                    {
                        if (service != null)
                        {
                            webService = new MobileData.DataObjects.Config.WebserviceConfig();
                            // Mapping errors are swallowed without a report and leave webService
                            // null, and callers cannot tell this apart from the service returning
                            // nothing.
                            webService.MapFromWCFObject(service);
                        }
                    }
                    catch(Exception) { }
                }
            }
            catch (Exception e)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Services.Hybrid.WebService.GetServiceVersion: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
            return webService;
        }

        /// <summary>
        /// This method is used to reset all URL instances
        /// </summary>
        /// <returns> Returns True when all instance set to null</returns>
        public static bool ResetWCFService()
        {
            bool isWCFServiceReset = false;
            try
            {
                // All three instances are cleared, so the next WcfService read rebuilds them from
                // the current device URLs and probes them again.
                WcfService = null;
                PrimaryWcfService = null;
                AlternativeWcfService = null;
                isWCFServiceReset = true;
            }
            catch (Exception e)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Services.Hybrid.WebService.ResetWCFService: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
            return isWCFServiceReset;
        }
    }
}
