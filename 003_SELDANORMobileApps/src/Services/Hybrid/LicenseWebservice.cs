using Android.Content;
using Android.Net;
using SELDANOR.MobileApps.Data.Base;
using System;
using System.Threading;

namespace SELDANOR.MobileApps.Services.Hybrid
{
    /// <summary>
    /// This class contains all the logic to communicate with the WCF License Web service
    /// </summary>
    public static class LicenseWebservice
    {
        /// <summary>
        /// Valid WCF License Service instance available in the current application session.
        /// </summary>

        static WCFLicenseService.License wCFLicenseService;
        /// <summary>
        /// Created lazily on the first read while the device is online, then reused. Going offline
        /// drops the instance, so the next online read builds a new one with the current URL and a
        /// 30 second timeout.
        /// </summary>
        public static WCFLicenseService.License WCFLicenseService
        {
            get
            {
                try
                {
                    // The network check runs on every read, so a caller can get null here even
                    // after an earlier read returned an instance.
                    if (IsConnectedToNetwork())
                    {
                        if (wCFLicenseService == null)
                        {
                            wCFLicenseService = new WCFLicenseService.License
                            {
                                Url = GlobalConstants.WCFLicenseServiceURL,
                                UseDefaultCredentials = true,
                                Timeout = 30 * 1000
                            };
                        }
                    }
                    else
                    {
                        // Dropping the instance offline forces a rebuild later and means callers
                        // must handle null from this getter.
                        wCFLicenseService = null;
                    }
                }
                catch (Exception e)
                {
                    string exceptionMessage = "Error in SELDANOR.MobileApps.Services.Hybrid.LicenseWebservice.WCFLicenseService: " + e.Message + Environment.NewLine + e.StackTrace;
                    // Failures are reported and not rethrown, so the getter returns whatever
                    // instance it held before the error.
                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
                }
                return wCFLicenseService;
            }
            set
            {
                wCFLicenseService = value;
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
                // ActiveNetworkInfo is null when no network is active, and every check below
                // treats null as offline.
                networkInfo = ((ConnectivityManager)Android.App.Application.Context.GetSystemService(Context.ConnectivityService)).ActiveNetworkInfo;
            }
            catch (Exception e)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Services.Hybrid.LicenseWebservice.GetNetworkInfo: " + e.Message + Environment.NewLine + e.StackTrace;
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
                    // An active network can still be not connected, for example while it is
                    // connecting, so the active network alone is not enough.
                    isConnectedToNetwork = networkInfo.IsConnected;
                }
            }
            catch (Exception e)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Services.Hybrid.LicenseWebservice.IsConnectedToNetwork: " + e.Message + Environment.NewLine + e.StackTrace;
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
                    // This checks only the type of the active network, not whether it is
                    // connected, so it can be true while the connection is still coming up.
                    isConnectedToWiFi = networkInfo.Type == ConnectivityType.Wifi;

                }
            }
            catch (Exception e)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Services.Hybrid.LicenseWebservice.IsConnectedToWiFi: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
            return isConnectedToWiFi;
        }

        /// <summary>
        /// This method is used to reset the License Webservice and set instance as null.
        /// </summary>
        /// <returns>Boolean flag as true if webservice instance is reset else false</returns>
        public static bool ResetWCFService()
        {
            bool isWCFServiceReset = false;
            try
            {
                // Goes through the setter, so the next getter read builds a fresh instance if the
                // device is online.
                WCFLicenseService = null;
                isWCFServiceReset = true;
            }
            catch (Exception e)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Services.Hybrid.LicenseWebservice.ResetWCFService: " + e.Message + Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
            return isWCFServiceReset;
        }
    }
}
