/*
 * Keeps a list of countries in memory, filled from the local database or from the WCF web service.
 * The server is used when a reload is asked for or when the database has nothing. GetCountries is
 * the entry point and does work only when AllCountries is empty or a reload is requested. It maps
 * server records through MapCountriesFromWCFObject and writes them to local storage on a
 * thread-pool thread through SaveCountriesOnLocalStorage. It then swaps the new list into
 * AllCountries. The three working methods report failures through BaseSystemData.ExceptionLayer
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileData.DataObjects;
using SELDANOR.MobileData.Enums;
using SELDANOR.MobileData.DataObjects.Config;
using SELDANOR.MobileApps.Services.Hybrid;
using SELDANOR.MobileApps.Data.Layer.DeviceSystem;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;
using Android.Net;

namespace SELDANOR.MobileApps.Data.Layer.Config
{
    public class CountriesDataLayer : BaseLayer<Country>
    {
        #region Variables
        /// <summary>
        /// Holds the result of GetCountries. It is replaced only by a non-empty list, so a failed
        /// reload keeps the countries loaded before.
        /// </summary>
        private List<Country> allCountries = new List<Country>();
        /// <summary>
        /// Holds pending information messages. GetCountries swaps in a new empty list whenever
        /// AddToInfoLogs returns true.
        /// </summary>
        private List<InfoLogs> countriesInfoLogs = new List<InfoLogs>();
        #endregion Variables

        #region Propertys
        public List<Country> AllCountries { get => allCountries; set => allCountries = value; }
        public List<InfoLogs> CountriesInfoLogs { get => countriesInfoLogs; set => countriesInfoLogs = value; }
        #endregion Propertys

        #region Methods
        public CountriesDataLayer()
        {
        }
        /// <summary>
        /// Returns false for a null list or when saving throws, and otherwise the result of
        /// SaveRecordsWithChildren. When GetCountries calls it, it runs on a thread-pool thread.
        /// </summary>
        private bool SaveCountriesOnLocalStorage(List<Country> countries)
        {
            bool state = false;
            try
            {
                if (countries != null)
                {
                    state = SaveRecordsWithChildren(countries);
                }
                else
                {
                    state = false;
                }
            }
            catch (Exception ex)
            {
                string exTxt = "Error in SELDANOR.MobileApps.Data.DataLayer.Config.CountriesDataLayer.SaveCountriesOnLocalStorage: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exTxt, true);
            }
            return state;
        }
        /// <summary>
        /// Builds local Country objects with a blank Country at index 0, so three server countries
        /// give four entries. A null input or a mapping failure is caught, and the method returns
        /// the blank entry plus whatever was mapped before the failure.
        /// </summary>
        private List<Country> MapCountriesFromWCFObject(List<SELDANOR.MobileApps.AndroidWCFService.Country> wcfCountries)
        {
            List<Country> countries = new List<Country>();
            try
            {
                //Empty Country
                Country emptyCountry = new Country();
                countries.Add(emptyCountry);
                foreach (SELDANOR.MobileApps.AndroidWCFService.Country item in wcfCountries)
                {
                    Country country = new Country();
                    country.MapFromWCFObject(item);
                    countries.Add(country);
                }
            }
            catch (Exception ex)
            {
                string exTxt = "Error in SELDANOR.MobileApps.Data.DataLayer.Config.CountriesDataLayer.MapCountriesFromWCFObject: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exTxt, true);
            }
            return countries;
        }
        #endregion Methods

        #region Methods - Get Countries
        /// <summary>
        /// Returns true when AllCountries holds at least one country after the call, including when
        /// the existing list was used untouched. With reloadCountries false and a non-empty cache,
        /// nothing is read. With it true, the local database is skipped and the server is asked
        /// directly.
        /// </summary>
        public bool GetCountries(string deviceID, bool reloadCountries)
        {
            List<Country> tempCountries_;
            bool state = false;
            try
            {
                if (AllCountries == null || AllCountries.Count == 0 || reloadCountries)
                {
                    tempCountries_ = new List<Country>();
                    #region Local DB
                    if (!reloadCountries)
                    {
                        tempCountries_ = GetAllRecordsWithChildren();

                        //Information notification
                        if (BaseSystemData.InformationLayer.AddToInfoLogs(CountriesInfoLogs, "Loaded Countries Config from local DB: " + (tempCountries_?.Count.ToString() ?? "0"), true))
                        {
                            CountriesInfoLogs = new List<InfoLogs>();
                        }
                    }
                    #endregion Local DB

                    #region Remote - Server
                    // This step runs on a reload or when the local read gave nothing. When the
                    // device is offline it is skipped, and tempCountries_ keeps what the local
                    // read returned, which is empty on a reload.
                    if (reloadCountries || tempCountries_ == null || tempCountries_.Count == 0)
                    {
                        if (WebService.IsConnectedToNetwork())
                        {
                            // The server array is copied into a new list. If the service or its
                            // answer is null, the list constructor throws, and the outer catch
                            // makes the method return false.
                            List<SELDANOR.MobileApps.AndroidWCFService.Country> wcfCountries = new List<SELDANOR.MobileApps.AndroidWCFService.Country>(WebService.WcfService?.GetCountries(deviceID));
                            if (wcfCountries.Count > 0)
                            {
                                tempCountries_ = MapCountriesFromWCFObject(wcfCountries);
                                // Because of the blank first entry, the mapped list always has at
                                // least one item here, so any server answer with countries gets
                                // logged and saved.
                                if (tempCountries_ != null && tempCountries_.Count > 0)
                                {
                                    #region  Save Countries
                                    //Information notification
                                    if (BaseSystemData.InformationLayer.AddToInfoLogs(CountriesInfoLogs, "Loaded Countries Config from Webserver (WCF): " + (tempCountries_?.Count.ToString() ?? "0"), true))
                                    {
                                        CountriesInfoLogs = new List<InfoLogs>();
                                    }

                                    //Save in the background
                                    System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(delegate (object CountriesDataManager_GetCountries)
                                    {
                                        try
                                        {
                                            SaveCountriesOnLocalStorage(tempCountries_);
                                        }
                                        catch (Exception ex)
                                        {
                                            string exTxt = "Error in SELDANOR.MobileApps.Data.DataLayer.Config.CountriesDataLayer.GetCountries (ThreadPool): " + ex.Message + Environment.NewLine + ex.StackTrace;
                                            //Exception message
                                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(exTxt, true);
                                        }
                                        return;
                                    }));
                                    #endregion  Save Countries
                                }
                            }
                        }
                    }
                    #endregion Remote Server
                    // Only a non-empty result replaces the cache, so the old list stays when both
                    // sources return nothing.
                    if (tempCountries_ != null && tempCountries_.Count > 0)
                    {
                        AllCountries = tempCountries_;
                    }
                }
                state = (AllCountries != null && AllCountries.Count > 0);
            }
            catch (Exception ex)
            {
                string exTxt = "Error in SELDANOR.MobileApps.Data.DataLayer.Config.CountriesDataLayer.GetCountries: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exTxt, true);
            }
            return state;
        }
        #endregion Get Countries
    }
}
