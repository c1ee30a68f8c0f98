/*
 * Holds shared static state for the settings screens: device identity, the loaded user
 * configuration, and a history of visited fragments used for back navigation.
 * GetConfigDataAndSetTabs resolves the UUID and calls GetDeviceDataFromLocalStorage. Once device
 * data is loaded it calls GetUserConfigDataAndSetTabs, which asks the data layer for the user
 * configuration, sets the loaded flags and refreshes the action bar. SetDeviceData and
 * SetUserConfigFromWCFObject write incoming values into the same shared state.
 * ValidateAndAddToListOfVisitedFragments builds the history, and NavigateToNextFragment pops it,
 * falling back to GoToConfigMainView. Each public method catches its own exceptions and reports
 * them through ExceptionLayer instead of throwing.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using SELDANOR.MobileApps.Data.Layer.Config;
using SELDANOR.MobileApps.UI.Fragments.Config;
using SELDANOR.MobileApps.UI.Controls;
using AndroidTimesSquare;
using Android.Views;
using Android.Content.Res;
using SELDANOR.MobileApps.Data.Base;
using System.Reflection;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileApps.Services.Hybrid;
using System.Threading;
using SELDANOR.MobileData.DataObjects.Config;
using SELDANOR.MobileData.Base;
using SELDANOR.MobileData.DataObjects.Books;
using System.Linq;
using SELDANOR.MobileData.DataObjects.Groups;

namespace SELDANOR.MobileApps.Data.ViewModel.Config
{
    /// <summary>
    /// Verantwortlich für die Bereitstellung der Daten/Business Objekte für den Endanwender der Benutzereinstellungen Objekte.
    /// Wichtiger Hinweis:
    ///     Alle Public-Methoden sind Threadsafe.
    ///     Alle Properties sind nicht threadsafe.
    /// </summary>
    public static class UserConfigViewModel
    {
        /// <summary>
        /// Filled from DataUtil.GetUUID when blank, then replaced by DeviceData.DeviceID once
        /// GetDeviceDataFromLocalStorage succeeds, so it can end up holding the stored ID rather
        /// than the one first computed.
        /// </summary>
        public static string UUID { get { return uuid; } set { uuid = value; } }
        private static string uuid = null;

        /// <summary>
        /// Set to true by GetDeviceDataFromLocalStorage and, asynchronously, to the result of
        /// SystemLayer.SetDeviceData by SetDeviceData's background work item; it is not reset to
        /// false elsewhere in this class.
        /// </summary>
        public static bool IsDeviceDataLoaded { get { return isDeviceDataLoaded; } set { isDeviceDataLoaded = value; } }
        private static bool isDeviceDataLoaded = false;

        public static Orientation SavedDeviceOrientation { get { return savedDeviceOrientation; } set { savedDeviceOrientation = value; } }
        private static Orientation savedDeviceOrientation = Orientation.Portrait;

        /// <summary>
        /// The setter also clears the cached access-book dictionary, including when null is
        /// assigned, so UserAccessBooks always rebuilds from whichever config was set last.
        /// </summary>
        public static SELDANOR.MobileData.DataObjects.Config.UserConfig UserConfig { get { return userConfig; } set { userConfig = value; userAccessBooks = null; } }
        private static SELDANOR.MobileData.DataObjects.Config.UserConfig userConfig = null;

        /// <summary>
        /// GetUserConfigDataAndSetTabs sets this to false for the None state and to true for each
        /// of the three loaded states.
        /// </summary>
        public static bool IsUserConfigDataLoaded { get { return isUserConfigDataLoaded; } set { isUserConfigDataLoaded = value; } }
        private static bool isUserConfigDataLoaded = false;

        /// <summary>
        /// One shared instance that GetUserConfigDataAndSetTabs uses to read, persist
        /// (SetUserConfig) and wipe (DeleteAllRecords) the user configuration.
        /// </summary>
        private static UserConfigDataLayer userConfigDataLayer = new UserConfigDataLayer();

        public static Dictionary<string, List<IAccessBook>> UserAccessBooks
        {
            get
            {
                // Built on first access after UserConfig was last set, from that UserConfig; later
                // changes to its book lists are not reflected here. Throws if
                // UserConfig is null at that time.
                if (userAccessBooks == null)
                {
                    // Keys are the fixed strings "MsgBooks", "AddrBooks", "CalBooks" and
                    // "VslBooks". Each value is a new list, so adding to or removing from it
                    // leaves UserConfig's own lists unchanged, although the book objects
                    // themselves are shared references. SendGroups are not included.
                    userAccessBooks = new Dictionary<string, List<IAccessBook>>();

                    var msgBooks = new List<IAccessBook>();
                    msgBooks.AddRange(UserConfig.MsgBooks);
                    userAccessBooks.Add("MsgBooks", msgBooks);

                    var addrBooks = new List<IAccessBook>();
                    addrBooks.AddRange(UserConfig.AddrBooks);
                    userAccessBooks.Add("AddrBooks", addrBooks);

                    var calBooks = new List<IAccessBook>();
                    calBooks.AddRange(UserConfig.CalBooks);
                    userAccessBooks.Add("CalBooks", calBooks);

                    var vslBooks = new List<IAccessBook>();
                    vslBooks.AddRange(UserConfig.VslBooks);
                    userAccessBooks.Add("VslBooks", vslBooks);
                }
                return userAccessBooks;
            }
        }
        /// <summary>
        /// Cache behind UserAccessBooks; null means it must be rebuilt on the next read.
        /// </summary>
        private static Dictionary<string, List<IAccessBook>> userAccessBooks = null;

        /// <summary>
        /// SetDeviceData has parameters with these same names that shadow the fields, so it writes
        /// to DeviceData and leaves these values as they were.
        /// </summary>
        public static string PrimaryURL { get { return primaryURL; } set { primaryURL = value; } }
        private static string primaryURL = string.Empty;
        public static string AlternativeURL { get { return alternativeURL; } set { alternativeURL = value; } }
        private static string alternativeURL = string.Empty;

        /// <summary>
        /// Null assignments are ignored, so once set this cannot be cleared. Its Activity and
        /// FragmentManager drive every navigation call in this class.
        /// </summary>
        public static Fragment MainFragment { get { return mainFragment; } set { if (value != null) { mainFragment = value; } } }
        private static Fragment mainFragment = null;

        /// <summary>
        /// The getter replaces a null list with a fresh empty one, so readers never receive null
        /// through the property. This is what lets ResetVisitedFragments simply assign null.
        /// </summary>
        public static List<Fragment> VisitedFragments { get { if (visitedFragments == null) { visitedFragments = new List<Fragment>(); } return visitedFragments; } set { visitedFragments = value; } }
        private static List<Fragment> visitedFragments = new List<Fragment>();

        /// <summary>
        /// Setzt die visitedFragments-List zurück, sprich die List wird auf null gesetzt.
        /// </summary>
        public static void ResetVisitedFragments()
        {
            try
            {
                // Assigning null rather than calling Clear means any caller still holding the old
                // list keeps its contents; the next read of VisitedFragments starts a new empty
                // list.
                VisitedFragments = null;
            }
            catch (Exception ex)
            {
                string pInternalErrorMsg = "Error in " + MethodInfo.GetCurrentMethod().ReflectedType.FullName + "." + MethodInfo.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(pInternalErrorMsg, true);
            }
        }

        /// <summary>
        /// Prüft die visitedFragments-List und fügt ggf. das neue Fragment hinzu.
        /// </summary>
        public static void ValidateAndAddToListOfVisitedFragments(Fragment newFragment)
        {
            try
            {
                //Gleiche Fragmente dürfen nicht doppelt in eine List sein.
                //Neue Fragmente werden am Ende der List eingefügt.
                if (VisitedFragments.Count > 0)
                {
                    // Only the last entry is compared, by type name, so repeats further back are
                    // allowed. For example, A, B, A is accepted, but A followed by A keeps a
                    // single A. A null fragment is skipped here.
                    if (newFragment != null && newFragment.GetType().Name != VisitedFragments.Last().GetType().Name)
                    {
                        VisitedFragments.Add(newFragment);
                    }
                }
                else
                {
                    // On an empty list the fragment is added without a null check, so the first
                    // entry can be null; NavigateToNextFragment handles this by checking for null
                    // before navigating.
                    VisitedFragments.Add(newFragment);
                }
            }
            catch (Exception ex)
            {
                string pInternalErrorMsg = "Error in " + MethodInfo.GetCurrentMethod().ReflectedType.FullName + "." + MethodInfo.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(pInternalErrorMsg, true);
            }
        }

        /// <summary>
        /// Navigiert zum vorherigen besüchten Fragment.
        /// </summary>
        public static void NavigateToNextFragment()
        {
            try
            {
                Fragment actualFragment = null;
                // Reading through the property guarantees a list instance, and this local then
                // shadows the static field for the rest of the method.
                var visitedFragments = VisitedFragments;

                // With two or more entries, the last one (the current screen) is dropped and the
                // new last entry becomes the target. For example, [Config, A, B] becomes [Config,
                // A], and the method navigates to A.
                if (visitedFragments != null && visitedFragments.Count > 1)
                {
                    //Das aktuelle Fragment wird aus der List entfernt.
                    visitedFragments.Remove(visitedFragments.Last());

                    //Get the actual fragment.
                    var lastFragment = visitedFragments.Last();
                    if (lastFragment != null && MainFragment != null)
                    {
                        //Der Referenz des letzen Fragments wird bei der Navigation zu diesem.Fragment verändert.
                        //Daher wird sicherheitshalber von FindFragmentByTag nach einem neuen Referenz gesucht.
                        //Falls Fragment nicht gefunden wurde, wird die daheigene Referenz behalten.
                        try
                        {
                            // The lookup tag is the type name, the same tag this method passes as
                            // back_stack_tag below. Any exception from the lookup is swallowed and
                            // treated as not found.
                            actualFragment = MainFragment.FragmentManager.FindFragmentByTag<Fragment>(lastFragment.GetType().Name);
                        }
                        catch { } //Keine Exception muss erfolgen!

                        // If no fragment is registered under that tag, the instance stored in the
                        // history is reused.
                        if (actualFragment == null) { actualFragment = lastFragment; }
                        var back_stack_tag = actualFragment.GetType().Name;

                        NavFragment.NavigateToFragment(MainFragment.Activity, MainFragment, actualFragment, back_stack_tag);
                    }
                    else
                    {
                        // Reached when the remaining entry is null or MainFragment is unset;
                        // GoToConfigMainView itself does nothing without MainFragment.
                        GoToConfigMainView();
                    }
                }
                else if (visitedFragments != null && visitedFragments.Count == 1)
                {
                    //In der VisitedFragments-List befindet sich der erste bzw. aktuelle Navigation-Fragment.
                    Fragment lastFragment = visitedFragments.FirstOrDefault();

                    if (lastFragment != null)
                    {
                        // Uses the fixed tag "actualFragment_" rather than a type name.
                        // MainFragment is not checked for null on this path, so a null host raises
                        // an exception that the outer catch reports.
                        NavFragment.NavigateToFragment(MainFragment.Activity, MainFragment, lastFragment, "actualFragment_");
                    }
                    else
                    {
                        GoToConfigMainView();
                    }
                }
                else
                {
                    // The history is empty, so the settings main screen is used as the fallback
                    // target.
                    GoToConfigMainView();
                }
            }
            catch (Exception ex)
            {
                string pInternalErrorMsg = "Error in " + MethodInfo.GetCurrentMethod().ReflectedType.FullName + "." + MethodInfo.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(pInternalErrorMsg, true);
            }
        }

        /// <summary>
        /// Wechselt zum Benutzereinstellungen-Main-Fragment.
        /// </summary>
        public static void GoToConfigMainView()
        {
            try
            {
                // Without a host fragment there is no FragmentManager or Activity to navigate
                // with, so the method does nothing.
                if (MainFragment != null)
                {
                    //Movement or Addition of Fragment
                    //--------------------------------
                    //Der Referenz des letzen Fragments wird bei der Navigation zu diesem.Fragment verändert.
                    //Daher wird sicherheitshalber von FindFragmentByTag nach einem neuen Referenz gesucht.
                    //Falls Fragment nicht gefunden wurde, wird die daheigene Referenz behalten.
                    Fragment configFragment = null;
                    try
                    {
                        // Looks up the tag "ConfigFragment", but navigation below uses the
                        // back-stack tag "mainConfigFragment_". When the lookup finds nothing, a
                        // new ConfigFragment is created on every call.
                        configFragment = MainFragment.FragmentManager.FindFragmentByTag<Fragment>("ConfigFragment");
                    }
                    catch { } //Keine Exception muss erfolgen!

                    if (configFragment == null) { configFragment = new ConfigFragment(); }
                    var back_stack_tag = "mainConfigFragment_";
                    NavFragment.NavigateToFragment(MainFragment.Activity, MainFragment, configFragment, back_stack_tag);
                }
            }
            catch (Exception ex)
            {
                string pInternalErrorMsg = "Error in " + MethodInfo.GetCurrentMethod().ReflectedType.FullName + "." + MethodInfo.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(pInternalErrorMsg, true);
            }
        }

        /// <summary>
        /// Lädt die Geräte- und Benutzereinstellungsdaten und aktualisiert die ActionBar.
        /// </summary>
        public static void GetConfigDataAndSetTabs(Activity activity, bool overwriteLocalConfData)
        {
            try
            {
                Android.Util.Log.Info("System5 UI - " + MethodInfo.GetCurrentMethod().ReflectedType.FullName + "." + MethodInfo.GetCurrentMethod().Name, DateTime.Now.ToString());

                // Loading runs only when forced or when the session is not yet authenticated. An
                // authenticated call with overwriteLocalConfData false does nothing beyond the log
                // line.
                if (overwriteLocalConfData || !BaseSystemData.IsAuthenticated)
                {
                    // The UUID is kept across calls and fetched from the device only while it is
                    // blank.
                    if (string.IsNullOrWhiteSpace(UUID))
                    {
                        UUID = DataUtil.GetUUID(activity);
                    }

                    if (!string.IsNullOrWhiteSpace(UUID))
                    {
                        GetDeviceDataFromLocalStorage();
                        // The flag is only ever set to true, so a true left over from an earlier
                        // successful load also lets this branch run.
                        if (IsDeviceDataLoaded)
                        {
                            GetUserConfigDataAndSetTabs(overwriteLocalConfData, true);
                        }
                        else
                        {
                            // This path passes the device-loaded flag (false here) to the action
                            // bar, whereas GetUserConfigDataAndSetTabs passes the authentication
                            // state.
                            RS_ActionBar.UpdateActionBar(IsDeviceDataLoaded);
                        }
                    }
                    else
                    {
                        // A missing UUID is reported twice: as an alert notification and as a
                        // message shown on the UI. Loading stops here.
                        string InternalErrorMsg = "UUID/Device ID is empty!" + Environment.NewLine + "in Area 'SELDANOR.MobileApps.Data.ViewModel.Config.UserConfigViewModel.GetConfigDataAndSetTab'";
                        RS_Notification.CreateAlertNotification(activity, ClientEnums.Notification_State.Exception, InternalErrorMsg);
                        InterfaceService.ShowNotificationOnUI(activity, InternalErrorMsg);
                    }
                }
            }
            catch (Exception ex)
            {
                string pInternalErrorMsg = "Error in " + MethodInfo.GetCurrentMethod().ReflectedType.FullName + "." + MethodInfo.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(pInternalErrorMsg, true);
            }
        }

        public static void GetDeviceDataFromLocalStorage()
        {
            try
            {
                // GetDeviceData is looked up by the current UUID. On success, UUID is overwritten
                // with the stored DeviceID so later calls use the stored value. On failure,
                // nothing in this class changes.
                if (BaseSystemData.SystemLayer.GetDeviceData(UUID))
                {
                    IsDeviceDataLoaded = true;
                    UUID = BaseSystemData.DeviceData.DeviceID;
                }
            }
            catch (Exception ex)
            {
                string pInternalErrorMsg = "Error in " + MethodInfo.GetCurrentMethod().ReflectedType.FullName + "." + MethodInfo.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(pInternalErrorMsg, true);
            }
        }

        /// <summary>
        /// Überprüft auf Vorhandene Daten.
        /// Liest ggf. die Benutzereinstellungen-Daten.
        /// </summary>
        /// <returns>Transferstatus der Benutzereinstellungen</returns>
        public static ClientEnums.TransferState_UserConfig GetUserConfigDataAndSetTabs(bool overwriteLocalConfData, bool getActionBar)
        {
            // Stays None if GetUserConfig throws. An exception thrown later keeps the state
            // already received, and that state is what gets returned.
            ClientEnums.TransferState_UserConfig pCheckState = ClientEnums.TransferState_UserConfig.None;
            try
            {
                // Uses DeviceData.DeviceID rather than UUID; the two match after a successful
                // GetDeviceDataFromLocalStorage.
                pCheckState = userConfigDataLayer.GetUserConfig(BaseSystemData.DeviceData.DeviceID, overwriteLocalConfData);
                if (pCheckState == ClientEnums.TransferState_UserConfig.None)
                {
                    // Assigning null to UserConfig also drops the UserAccessBooks cache, and
                    // DeleteAllRecords wipes the locally stored configuration, so nothing stale
                    // survives a None result.
                    IsUserConfigDataLoaded = false;
                    UserConfig = null;
                    userConfigDataLayer.DeleteAllRecords();

                    System.Console.WriteLine("User Config Data is not loaded! See lines below...");

                    if (getActionBar) { RS_ActionBar.UpdateActionBar(BaseSystemData.IsAuthenticated); }
                }
                else if (pCheckState == ClientEnums.TransferState_UserConfig.loaded_from_local_storage)
                {
                    IsUserConfigDataLoaded = true;
                    System.Console.WriteLine("User Config Data is loaded from Local Storage to Session Storage");

                    if (getActionBar) { RS_ActionBar.UpdateActionBar(BaseSystemData.IsAuthenticated); }
                }
                else if (pCheckState == ClientEnums.TransferState_UserConfig.loaded_from_webserver)
                {
                    IsUserConfigDataLoaded = true;
                    System.Console.WriteLine("User Config Data is loaded from Webservice to session Storage");

                    // Only data fetched from the webserver is persisted here. A failed save is
                    // only logged, and the method still returns loaded_from_webserver.
                    if (userConfigDataLayer.SetUserConfig())
                    {
                        System.Console.WriteLine("Config Data is transferred, confirmed and saved!");
                    }
                    else
                    {
                        System.Console.WriteLine("Cannot save user data!");
                    }
                    if (getActionBar) { RS_ActionBar.UpdateActionBar(BaseSystemData.IsAuthenticated); }
                }
                else if (pCheckState == ClientEnums.TransferState_UserConfig.is_already_exists)
                {
                    // The data is already present, so there is nothing to save or log; only the
                    // flag and the action bar are updated.
                    IsUserConfigDataLoaded = true;
                    if (getActionBar) { RS_ActionBar.UpdateActionBar(BaseSystemData.IsAuthenticated); }
                }
            }
            catch (Exception ex)
            {
                string pInternalErrorMsg = "Error in " + MethodInfo.GetCurrentMethod().ReflectedType.FullName + "." + MethodInfo.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(pInternalErrorMsg, true);
            }
            return pCheckState;
        }

        /// <summary>
        /// Setzt die DeviceData-Properity im SessionStorage.
        /// </summary>
        public static bool SetDeviceData(string deviceID, string primaryURL, string alternativeURL, bool overwriteLocalStorage)
        {
            bool status = false;
            try
            {
                // The session values are set synchronously, so they are visible to callers as soon
                // as this method returns.
                BaseSystemData.DeviceData.DeviceID = deviceID;
                BaseSystemData.DeviceData.WebserviceURL = primaryURL;
                BaseSystemData.DeviceData.AlternativeWebserviceURL = alternativeURL;

                if (overwriteLocalStorage)
                {
                    // Persistence runs on a thread-pool thread, so the returned true means only
                    // that the session values were set, not that storage succeeded.
                    // IsDeviceDataLoaded changes later, whenever the work item finishes. The
                    // lambda's parameter is the unused state object.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(ConfigSessionData_SetDeviceDataToLocalStorage =>
                    {
                        try
                        {
                            IsDeviceDataLoaded = BaseSystemData.SystemLayer.SetDeviceData();
                        }
                        catch (Exception ex)
                        {
                            string pInternalErrorMsg = "Error in SELDANOR.MobileApps.Data.ViewModel.Config.ConfigViewModel.SetDeviceData (ThreadPool): " + ex.Message + Environment.NewLine + ex.StackTrace;
                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(pInternalErrorMsg, true);
                        }
                    }));

                }
                status = true;
            }
            catch (Exception ex)
            {
                string pInternalErrorMsg = "Error in " + MethodInfo.GetCurrentMethod().ReflectedType.FullName + "." + MethodInfo.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(pInternalErrorMsg, true);
            }
            return status;
        }

        /// <summary>
        /// Setzt die UserConfig anhand des WCF-Objektes.
        /// </summary>
        /// <param name="userConfigWCFData">Benutzereinstellungen-Objekt aus dem Webservice</param>
        /// <returns>Status</returns>
        public static bool SetUserConfigFromWCFObject(SELDANOR.MobileApps.AndroidWCFService.UserConfig userConfigWCFData)
        {
            bool status = false;
            try
            {
                // Everything is mapped into a new object and assigned only at the end, so an
                // exception partway through leaves the previous UserConfig in place and returns
                // false.
                SELDANOR.MobileData.DataObjects.Config.UserConfig userCfg = new SELDANOR.MobileData.DataObjects.Config.UserConfig();
                userCfg.MapFromWCFObject(userConfigWCFData);

                // A null collection on the incoming object makes foreach throw. The catch turns
                // that into a false result, and no partial config is assigned.
                foreach (var item in userConfigWCFData.MsgBooks)
                {
                    MsgBooks msgBook = new MsgBooks();
                    msgBook.MapFromWCFObject(item);
                    userCfg.MsgBooks.Add(msgBook);
                }

                foreach (var item in userConfigWCFData.AddrBooks)
                {
                    AddrBooks addrBook = new AddrBooks();
                    addrBook.MapFromWCFObject(item);
                    userCfg.AddrBooks.Add(addrBook);
                }

                foreach (var item in userConfigWCFData.CalBooks)
                {
                    CalBooks calBook = new CalBooks();
                    calBook.MapFromWCFObject(item);
                    userCfg.CalBooks.Add(calBook);
                }

                foreach (var item in userConfigWCFData.VslBooks)
                {
                    VslBooks vslBook = new VslBooks();
                    vslBook.MapFromWCFObject(item);
                    userCfg.VslBooks.Add(vslBook);
                }

                // SendGroups are mapped into the config, but the UserAccessBooks dictionary does
                // not include them.
                foreach (var item in userConfigWCFData.SendGroups)
                {
                    SendGroup sg = new SendGroup();
                    sg.MapFromWCFObject(item);
                    userCfg.SendGroups.Add(sg);
                }

                // Replacing UserConfig makes UserAccessBooks rebuild on its next access.
                UserConfig = userCfg;
                status = true;
            }
            catch (Exception ex)
            {
                string pInternalErrorMsg = "Error in " + MethodInfo.GetCurrentMethod().ReflectedType.FullName + "." + MethodInfo.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(pInternalErrorMsg, true);
            }
            return status;
        }

        /// <summary>
        /// Prüft ob der User ein Interner Benutzer ist.
        /// </summary>
        /// <param name="senderId">ID des zu prüfenden Benutzers</param>
        /// <returns>Status</returns>
        public static bool IsInternalUser(Guid senderId)
        {
            bool status = false;
            try
            {
                // A sender counts as internal only if its ID is present in the global person
                // configuration held by the background services.
                var config = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.GlobalConfigPerson;

                // A null or empty person list leaves the result false without searching.
                if (config != null && config.Count > 0)
                {
                    // Find returns the first element whose ID equals senderId, or null if there is
                    // none; only the presence of a match matters here.
                    status = config.Find(item => item.ID == senderId) != null;
                }
            }
            catch (Exception ex)
            {
                string pInternalErrorMsg = "Error in " + MethodInfo.GetCurrentMethod().ReflectedType.FullName + "." + MethodInfo.GetCurrentMethod().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(pInternalErrorMsg, true);
            }
            return status;
        }
    }
}
