/*
 * Holds the shared session state for the address screens. This state covers which addresses the
 * user may see, the current selection, the chosen access book, the search settings and a stack of
 * visited fragments used to step back through the address views. The address data itself lives in
 * the background service's address data layer: the list getters fetch from it on every read, and
 * the insert, delete and transfer-queue methods forward to that service. SelectedAdresses rebuilds
 * its list under a lock on each read and keeps only addresses that carry the selected access book.
 * Edits are made on an object from CreateNewAddress or on an existing address, then passed to
 * SetModifiedAddressToTransferQueue, which queues the change and restarts the transfer timers.
 * Most methods catch their own exceptions, report them through the exception layer and return a
 * default such as null, false or zero.
 */
using Android.App;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;
using SELDANOR.MobileApps.Data.ViewModel.Config;
using SELDANOR.MobileApps.Services.Hybrid;
using SELDANOR.MobileApps.UI.Controls;
using SELDANOR.MobileApps.UI.Fragments.Address;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileData.Base;
using SELDANOR.MobileData.DataObjects;
using SELDANOR.MobileData.DataObjects.Books;
using SELDANOR.MobileData.DataObjects.Client;
using SELDANOR.MobileData.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using static SELDANOR.MobileApps.Data.Base.GlobalConstants;

namespace SELDANOR.MobileApps.Data.ViewModel.Client
{
    /// <summary>
    /// All state is held in private static fields, so one copy is shared by every fragment and
    /// thread in the process and is changed only through the public setters and methods of this
    /// class.
    /// </summary>
    public static class AdressesViewModel
    {
        /// <summary>
        /// Holds the list last built by the SelectedAdresses getter; that getter swaps in a new
        /// list whenever the service has addresses, so a value stored through the setter lasts only
        /// until such a read.
        /// </summary>
        private static List<Address> selectedAdresses = new List<Address>();
        /// <summary>
        /// Set by callers; whenever it has items it takes precedence over SelectedAdresses in
        /// SelectedAddressPosition, SetFirstAddressAsSelected and SetLastAddressAsSelected.
        /// </summary>
        private static List<Address> filteredAdresses = new List<Address>();
        /// <summary>
        /// The address the screens treat as current; ResetSelectedAddress swaps it for the
        /// service's object with the same ID.
        /// </summary>
        private static Address selectedMainAdress = null;
        private static Address selectedCompanyStructureAddress = null;
        /// <summary>
        /// Only stored and returned by this class; nothing here fills it.
        /// </summary>
        private static Address clonedMainAdress = null;
        /// <summary>
        /// Filled once from the user config by the AccessBooks getter, and only while it is null or
        /// empty.
        /// </summary>
        private static List<IAccessBook> accessBooks = new List<IAccessBook>();
        /// <summary>
        /// The book that decides which addresses SelectedAdresses keeps and which book new
        /// addresses and transfer-queue entries are tied to.
        /// </summary>
        private static IAccessBook selectedAccessBook = null;
        /// <summary>
        /// Replaced by a fresh list on every read of PropertiesToSearch.
        /// </summary>
        private static List<string> propertiesToSearch = new List<string>();
        private static Fragment mainFragment = null;
        /// <summary>
        /// Back stack of address fragments; the last entry is the view currently shown, and
        /// NavigateToNextFragment pops it to return to the one before.
        /// </summary>
        private static List<Fragment> visitedFragments = new List<Fragment>();
        private static bool firstTimeCheck = true;
        private static int gridViewFirstVisiblePosition = 0;
        /// <summary>
        /// Starts as None and is only stored here for the address screens.
        /// </summary>
        private static ClientEnums.SearchMode_AddressMain searchMode = ClientEnums.SearchMode_AddressMain.None;
        /// <summary>
        /// Guards the rebuild inside SelectedAdresses and is exposed through
        /// AdressesSessionLockObject so other code can lock on the same object.
        /// </summary>
        private static object adressesSessionLockObject = new object();
        private static bool isNewJournalView = false;

        /// <summary>
        /// Get all addresses
        /// </summary>
        public static List<Address> AllAdressess
        {
            get
            {
                // Not cached: every read asks the background service again and yields null when
                // the service is absent.
                return GetAllAddressesFromBackroundService();
            }
        }

        /// <summary>
        /// Gets the list of all selected adresses
        /// </summary>
        public static List<Address> SelectedAdresses
        {
            get
            {
                // The lock makes two threads that read at the same time rebuild selectedAdresses
                // one after the other instead of adding into the same list together.
                lock (AdressesSessionLockObject)
                {
                    try
                    {
                        // Read once into a local so the whole rebuild works from a single fetch.
                        List<Address> allAddresses = AllAdressess;
                        if (allAddresses != null && allAddresses.Count > 0)
                        {
                            // Loops over a copy, so changes the background service makes to its
                            // own list during the loop cannot break the enumeration.
                            List<Address> localaAddresses = allAddresses.ToList();
                            if (localaAddresses != null && localaAddresses.Count > 0)
                            {
                                // A new list is built instead of clearing the old one, so a caller
                                // still holding the previous list keeps it unchanged.
                                selectedAdresses = new List<Address>();
                                foreach (Address addr in localaAddresses)
                                {
                                    // With ShowOnlyCompanies set, only addresses whose AddrType
                                    // equals Company go on to the book check; otherwise all do.
                                    // For example, with three addresses of which two are companies
                                    // and one of those carries the selected book, exactly one
                                    // address is kept.
                                    if (BaseSystemData.DeviceData.ShowOnlyCompanies)
                                    {
                                        if (addr.AddrType == (int)AddressTypes.Company)
                                        {
                                            Address validAddress = ValidateNewAddress(addr);
                                            if (validAddress != null)
                                            {
                                                selectedAdresses.Add(validAddress);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        Address validAddress = ValidateNewAddress(addr);
                                        if (validAddress != null)
                                        {
                                            selectedAdresses.Add(validAddress);
                                        }
                                    }
                                }                                    
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // If a step fails, the getter still returns selectedAdresses, which may
                        // then hold only the addresses added before the failure.
                        string exDetails = "Error in SELDANOR.MobileApps.Data.ViewModel.Client.AdressesViewModel.FilteredAdresses: " + ex.Message + Environment.NewLine + ex.StackTrace;
                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exDetails, true);
                    }
                }
                // When the service yields null or an empty list, selectedAdresses is left as it
                // was and its previous contents are returned.
                return selectedAdresses;
            }
            set
            {
                // A list set here is replaced by the next read that finds addresses in the
                // service.
                selectedAdresses = value;
            }
        }

        /// <summary>
        /// Gets the list of all filtered adresses
        /// </summary>
        public static List<Address> FilteredAdresses
        {
            get
            {
                return filteredAdresses;
            }
            set
            {
                filteredAdresses = value;
            }
        }

        /// <summary>
        /// Get the selected addres 
        /// </summary>
        public static Address SelectedMainAdress
        {
            get
            {
                return selectedMainAdress;
            }
            set
            {
                selectedMainAdress = value;
            }
        }

        public static Address SelectedCompanyStructureAddress
        {
            get
            {
                return selectedCompanyStructureAddress;
            }
            set
            {
                selectedCompanyStructureAddress = value;
            }
        }

        public static Address ClonedMainAdress
        {
            get
            {
                return clonedMainAdress;
            }
            set
            {
                clonedMainAdress = value;
            }
        }

        /// <summary>
        /// Get the list of Access Books
        /// </summary>
        public static List<IAccessBook> AccessBooks
        {
            get
            {
                try
                {
                    // Once the cache holds books it is never rebuilt, so later changes to the user
                    // config's book list are not seen here.
                    if (accessBooks == null || accessBooks.Count == 0)
                    {
                        // The books are gathered into a local first, so if AddRange throws (for
                        // example on a null book list) the cache keeps its old value and that
                        // value is returned after the error is reported.
                        List<IAccessBook> books = new List<IAccessBook>();
                        books.AddRange(UserConfigViewModel.UserConfig.AddrBooks);
                        accessBooks = books;
                    }
                }
                catch (Exception ex)
                {
                    string exDetails = "Error in SELDANOR.MobileApps.Data.ViewModel.Client.AdressesViewModel.AccessBooks: " + ex.Message + Environment.NewLine + ex.StackTrace;
                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(exDetails, true);
                }
                return accessBooks;
            }
        }

        /// <summary>
        /// Set the selected access book
        /// </summary>
        public static IAccessBook SelectedAccessBook
        {
            get
            {
                return selectedAccessBook;
            }
            set
            {
                // Changing the book changes what the next read of SelectedAdresses returns,
                // because ValidateNewAddress filters against it.
                selectedAccessBook = value;
            }
        }

        /// <summary>
        /// Gives the index of SelectedMainAdress in FilteredAdresses when that list has items,
        /// otherwise in SelectedAdresses, and 0 when neither has items. IndexOf yields -1 when the
        /// address is absent: with a filtered list [A, B, C], selecting B gives 1 and selecting an
        /// address outside it gives -1.
        /// </summary>
        public static int SelectedAddressPosition
        {
            get
            {
                int selectedPos = 0;
                try
                {
                    if (FilteredAdresses != null && FilteredAdresses.Count > 0 && FilteredAdresses != null)
                    {
                        selectedPos = FilteredAdresses.IndexOf(SelectedMainAdress);
                    }
                    else if (SelectedAdresses != null && SelectedAdresses.Count > 0 && SelectedMainAdress != null)
                    {
                        // Reading SelectedAdresses here rebuilds that list, but it holds the same
                        // Address objects the service returned, so the current selection can still
                        // be found in it.
                        selectedPos = SelectedAdresses.IndexOf(SelectedMainAdress);
                    }
                }
                catch (Exception ex)
                {
                    string exDetails = "Error in SELDANOR.MobileApps.Data.ViewModel.Client.AdressesViewModel.SelectedAddressPosition: " + ex.Message + Environment.NewLine + ex.StackTrace;
                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(exDetails, true);
                }
                return selectedPos;
            }
        }

        public static List<string> PropertiesToSearch
        {
            get
            {
                // Key, LastName and FirstName are added on every successful read; Name is added
                // only when the device is not set to search keys alone.
                propertiesToSearch = new List<string>();
                try
                {                    
                    propertiesToSearch.Add("Key");
                    propertiesToSearch.Add("LastName");
                    propertiesToSearch.Add("FirstName");
                    if (!BaseSystemData.DeviceData.SearchOnlyKeys)
                    {
                        propertiesToSearch.Add("Name");
                    }
                }
                catch (Exception ex)
                {
                    string exDetails = "Error in SELDANOR.MobileApps.Data.ViewModel.Client.AdressesViewModel.PropertiesToSearch: " + ex.Message + Environment.NewLine + ex.StackTrace;
                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(exDetails, true);
                }
                return propertiesToSearch;
            }
        }

        public static Fragment MainFragment
        {
            get
            {
                return mainFragment;
            }
            set
            {
                // Null assignments are ignored, so once set, MainFragment keeps pointing at the
                // last non-null fragment given to it.
                if (value != null)
                {
                    mainFragment = value;
                }
            }
        }

        public static List<Fragment> VisitedFragments
        {
            get
            {
                // Recreated when null, so after ResetVisitedFragments the next read returns an
                // empty list instead of null.
                if (visitedFragments == null)
                {
                    visitedFragments = new List<Fragment>();
                }
                return visitedFragments;
            }
            set
            {
                visitedFragments = value;
            }
        }

        public static bool FirstTimeCheck
        {
            get
            {
                return firstTimeCheck;
            }
            set
            {
                firstTimeCheck = value;
            }
        }

        public static int GridViewFirstVisiblePosition
        {
            get
            {
                return gridViewFirstVisiblePosition;
            }
            set
            {
                gridViewFirstVisiblePosition = value;
            }
        }

        /// <summary>
        /// Get or set the search state of the address
        /// </summary>
        public static ClientEnums.SearchMode_AddressMain SearchMode
        {
            get
            {
                return searchMode;
            }
            set
            {
                searchMode = value;
            }
        }

        public static bool IsNewJournalView
        {
            get
            {
                return isNewJournalView;
            }
            set
            {
                isNewJournalView = value;
            }
        }

        public static object AdressesSessionLockObject
        {
            get
            {
                // Makes sure a non-null object is always handed out, because lock on a null
                // reference throws.
                if (adressesSessionLockObject == null)
                {
                    adressesSessionLockObject = new object();
                }
                return adressesSessionLockObject;
            }
        }

        /// <summary>
        /// Get the addresses from background service. If the background service exists
        /// the addresses of its address data layer are returned, otherwise null.
        /// </summary>
        /// <returns>List<Address></returns>
        public static List<Address> GetAllAddressesFromBackroundService()
        {
            List<Address> addresses = null;
            try
            {
                // A missing service gives null, which SelectedAdresses handles the same way as an
                // empty list.
                if (BaseSystemData.System5MobileBackroundServices != null)
                {
                    addresses = BaseSystemData.System5MobileBackroundServices.AddrDataLayer.AllAdressess;
                }
            }
            catch (Exception ex)
            {
                string exDetails = "Error in SELDANOR.MobileApps.Data.ViewModel.Client.AdressesViewModel.GetAllAddressesFromBackroundService: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exDetails, true);
            }
            return addresses;
        }

        // Task runner
        public static bool Start_Task_NewAddresses()
        {
            bool succcess = false;
            bool isStartedHere = false;
            try
            {
                // IsAddressTimerRunning lets only one address task run through this method at a
                // time; a call that finds the flag already set does nothing and returns false.
                if (BaseSystemData.System5MobileBackroundServices.IsAddressTimerRunning == false)
                {
                    BaseSystemData.System5MobileBackroundServices.IsAddressTimerRunning = true;
                    isStartedHere = true;
                    // The result is whatever Task_Addresses reports; an exception, including a
                    // missing background service, leaves it false.
                    succcess = BaseSystemData.System5MobileBackroundServices.Task_Addresses();
                }
            }
            catch (Exception ex)
            {
                string exDetails = "Error in SELDANOR.MobileApps.Data.ViewModel.Client.AdressesViewModel.Start_Task_NewAddresses: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exDetails, true);
            }
            finally
            {
                // Only the call that set the flag clears it; one skipped by the guard leaves the
                // active run's flag alone.
                if (isStartedHere)
                {
                    BaseSystemData.System5MobileBackroundServices.IsAddressTimerRunning = false;
                }
            }
            return succcess;
        }

        /// <summary>
        /// After making any changes to the Address properties (from UI) this method 
        /// has to be called. Will set the changed address to the Transfer Queue 
        /// and, unless it is deleted, to the local storage. Afterwards the transfer 
        /// timers are restarted so the changes are sent to the server.
        /// How to call: To insert new address use the method AdressesViewModel.CreateNewAddress(...); 
        /// to update do not recreate the object, just update the object properties
        /// Examples:
        /// New record -> var newAddress  = AdressesViewModel.CreateNewAddress(true, null, AddressTypes.Company); newAddress.Name = "new company name"; AdressesViewModel.SetModifiedAddressToTransferQueue(newAddress, Enums.Action.New);
		/// Modified record -> AdressesViewModel.SelectedMainAdress.Name = "new company name"; AdressesViewModel.SetModifiedAddressToTransferQueue(AdressesViewModel.SelectedMainAdress, Enums.Action.Update);
        /// </summary>
        /// <param name="modifiedAddress"></param>
        /// <param name="action"></param>
        /// <returns></returns>
        public static bool SetModifiedAddressToTransferQueue(Address modifiedAddress, SELDANOR.MobileData.Enums.Action action)
        {
            bool success = false;
            try
            {
                if (modifiedAddress != null)
                {
                    // Only New, Update and Delete get a log description; other actions are queued
                    // with an empty one. For an Update of an address whose Key is K1, the text
                    // becomes the updated-address description followed by " (K1 )".
                    string description = string.Empty;
                    if (action == SELDANOR.MobileData.Enums.Action.New)
                    {
                        description = DescriptionForTQLogs_NewAddress;
                    }
                    else if (action == SELDANOR.MobileData.Enums.Action.Update)
                    {
                        description = DescriptionForTQLogs_UpdatedAddress;
                    }
                    else if (action == SELDANOR.MobileData.Enums.Action.Delete)
                    {
                        description = DescriptionForTQLogs_DeletedAddress;
                    }

                    if (!string.IsNullOrEmpty(description))
                    {
                        description = description + " (" + modifiedAddress.Key + " )";
                    }

                    // The queue entry records the action, the record type Address, the address ID,
                    // its RootID and the selected access book's ID; when SetTransferQueue returns
                    // false nothing more happens and the method returns false.
                    if (BaseSystemData.System5MobileBackroundServices.TransqDataLayer.SetTransferQueue(action, SELDANOR.MobileData.Enums.Rec_Type.Address, modifiedAddress.ID, modifiedAddress.RootID, SelectedAccessBook.ID(), description))
                    {
                        // A deleted address is only queued, and that is its success, so the caller
                        // removes it from the device at once. Local storage is written only for
                        // New and Update.
                        success = action == SELDANOR.MobileData.Enums.Action.Delete;
                        if (action != SELDANOR.MobileData.Enums.Action.Delete)
                        {
                            // For New and Update the result becomes the local storage outcome, so
                            // a change that was queued but not written to storage reports false.
                            success = BaseSystemData.System5MobileBackroundServices.NewAddrDataLayer.SetNewAddressToLocalStorage(modifiedAddress);
                        }

                        // RESET THE LAST TIME RUN OBJECTS, IN THIS WAY WE ARE NOT GOING TO HAVE TIMER TIME INTERVAL
                        DeviceConfig deviceData = BaseSystemData.DeviceData;
                        // The timers are restarted whenever queueing succeeded, whatever the
                        // storage write returned.
                        if (deviceData != null)
                        {
                            // With multithreaded transfer, the transfer-queue and address timers
                            // are started directly. Otherwise their last-run times are cleared, UI
                            // notification on the address data layer is switched off, and the
                            // single main timer is started.
                            if (deviceData.MultithreadingDatatransfer)
                            {
                                BaseSystemData.System5MobileBackroundServices.StartTransferQueueTimer();
                                BaseSystemData.System5MobileBackroundServices.StartAddressTimer(false);
                            }
                            else
                            {
                                BaseSystemData.System5MobileBackroundServices.LastAddressTimerRun = DateTime.MinValue;
                                BaseSystemData.System5MobileBackroundServices.LastTransferQueueTimerRun = DateTime.MinValue;

                                BaseSystemData.System5MobileBackroundServices.AddrDataLayer.RegisterNotificationForUI = false;
                                BaseSystemData.System5MobileBackroundServices.StartMainTimer();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string exDetails = "Error in SELDANOR.MobileApps.Data.SessionStorage.Client.EditorSessionData.SetMessageReadStateToTransferQueue: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exDetails, true);
            }
            return success;
        }

        /// <summary>
        /// Builds a separate Address from the original. Base data is copied by
        /// DataUtil.CloneBaseData, and when that returns false the result is null. The fields are
        /// then copied one by one. Books is assigned by reference, so the clone and the original
        /// share the same Books collection. Comm numbers get new objects through
        /// CloneCommunicationNumber, and any that fail to clone are left out.
        /// </summary>
        public static Address CloneAddress(Address originalAddress)
        {
            Address clonedAdress = null;
            try
            {
                if (originalAddress != null)
                {
                    clonedAdress = new Address();
                    if (DataUtil.CloneBaseData(originalAddress, clonedAdress))
                    {
                        clonedAdress.RootID = originalAddress.RootID;
                        clonedAdress.ParentID = originalAddress.ParentID;
                        clonedAdress.Position = originalAddress.Position;
                        clonedAdress.Title = originalAddress.Title;
                        clonedAdress.Key = originalAddress.Key;
                        clonedAdress.Name = originalAddress.Name;
                        clonedAdress.FirstName = originalAddress.FirstName;
                        clonedAdress.LastName = originalAddress.LastName;
                        clonedAdress.MiddleName = originalAddress.MiddleName;
                        clonedAdress.VisAddress = originalAddress.VisAddress;
                        clonedAdress.VisTown = originalAddress.VisTown;
                        clonedAdress.VisZip = originalAddress.VisZip;
                        clonedAdress.PoAddress = originalAddress.PoAddress;
                        clonedAdress.PoTown = originalAddress.PoTown;
                        clonedAdress.PoZip = originalAddress.PoZip;
                        clonedAdress.AddrType = originalAddress.AddrType;
                        clonedAdress.Gender = originalAddress.Gender;
                        clonedAdress.Birthday = originalAddress.Birthday;
                        clonedAdress.CountryID = originalAddress.CountryID;
                        clonedAdress.NatID = originalAddress.NatID;
                        clonedAdress.Comment = originalAddress.Comment;
                        clonedAdress.Attr = originalAddress.Attr;
                        clonedAdress.Books = originalAddress.Books;

                        clonedAdress.Initials = originalAddress.Initials;

                        // Each comm number is cloned on its own so that edits to the clone's
                        // numbers do not change the original's.
                        if (originalAddress.Comms != null && originalAddress.Comms.Count > 0)
                        {
                            foreach (AddressComm apiCommNumber in originalAddress.Comms)
                            {
                                AddressComm clonedCommNumber = CloneCommunicationNumber(apiCommNumber);
                                if (clonedCommNumber != null)
                                {
                                    clonedAdress.Comms.Add(clonedCommNumber);
                                }
                            }
                        }
                    }
                    else
                    {
                        clonedAdress = null;
                    }
                }
            }
            catch (Exception ex)
            {
                string exDetails = "Error in SELDANOR.MobileApps.Data.ViewModel.Client.AdressesViewModel.CloneAddress: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exDetails, true);
            }
            return clonedAdress;
        }

        /// <summary>
        /// Copies one comm number into a new AddressComm the same way CloneAddress copies an
        /// address: base data first, then each field, with null when the base copy fails or the
        /// input is null.
        /// </summary>
        public static AddressComm CloneCommunicationNumber(AddressComm originalCommNumber)
        {
            AddressComm clonedCommNumber = null;
            try
            {
                if (originalCommNumber != null)
                {
                    if (clonedCommNumber == null)
                    {
                        clonedCommNumber = new AddressComm();
                    }
                    if (DataUtil.CloneBaseData(originalCommNumber, clonedCommNumber))
                    {
                        clonedCommNumber.Service = originalCommNumber.Service;
                        clonedCommNumber.CountryID = originalCommNumber.CountryID;
                        clonedCommNumber.AreaCode = originalCommNumber.AreaCode;
                        clonedCommNumber.Number = originalCommNumber.Number;
                        clonedCommNumber.ReceivedID = originalCommNumber.ReceivedID;
                        clonedCommNumber.Comment = originalCommNumber.Comment;
                        clonedCommNumber.AfterOffice = originalCommNumber.AfterOffice;
                        clonedCommNumber.AsDefault = originalCommNumber.AsDefault;
                        clonedCommNumber.DialNumber = originalCommNumber.DialNumber;
                        clonedCommNumber.AddressId = originalCommNumber.AddressId;
                    }
                    else
                    {
                        clonedCommNumber = null;
                    }
                }
            }
            catch (Exception ex)
            {
                string exDetails = "Error in SELDANOR.MobileApps.Data.ViewModel.Client.AdressesViewModel.CloneCommunicationNumber: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exDetails, true);
            }
            return clonedCommNumber;
        }

        /// <summary>
        /// Returns a new address with fresh base data, tied to the selected access book when there
        /// is one. On an exception after construction, the partly set-up object is still returned
        /// rather than null.
        /// </summary>
        public static Address CreateNewAddress(bool isRootAddress, Address rootOrParentAddress, SELDANOR.MobileData.Enums.AddressTypes addressType)
        {
            Address newAddress = null;
            try
            {
                newAddress = new Address();
                // RootID is copied from ID further down for root addresses, so the base data has
                // to be created before that.
                DataUtil.CreateNewBaseData(newAddress);

                // Adding the selected book makes the new address pass ValidateNewAddress and
                // appear in SelectedAdresses; with no book selected it is filtered out of that
                // list.
                if (SelectedAccessBook != null)
                {
                    if (newAddress.Books == null)
                    {
                        newAddress.Books = new List<Guid>();
                    }
                    newAddress.Books.Add(SelectedAccessBook.ID());
                }

                // A root address is always a Company and is its own root, whatever addressType
                // says. A child takes addressType, the parent's RootID and the parent's ID as
                // ParentID. For example, under company P (ID p, RootID p) a contact gets RootID p
                // and ParentID p, and one under that contact C (ID c) gets RootID p and ParentID
                // c. Without a parent both IDs stay as the base data left them.
                if (isRootAddress)
                {
                    newAddress.AddrType = (int)AddressTypes.Company;
                    newAddress.RootID = newAddress.ID; // es wird in den Wurzel ObjektID gesetzt !
                }
                else
                {
                    newAddress.AddrType = (int)addressType;
                    if (rootOrParentAddress != null)
                    {
                        newAddress.RootID = rootOrParentAddress.RootID;
                        newAddress.ParentID = rootOrParentAddress.ID;
                    }
                }
            }
            catch (Exception ex)
            {
                string exDetails = "Error in SELDANOR.MobileApps.Data.ViewModel.Client.AdressesViewModel.CreateCommunicationNumber: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exDetails, true);
            }
            return newAddress;
        }

        /// <summary>
        /// Returns a new comm number with only base data set; AddressId and the other fields are
        /// left for the caller.
        /// </summary>
        public static AddressComm CreateCommunicationNumber()
        {
            AddressComm newCommunicationNumber = null;
            try
            {
                newCommunicationNumber = new AddressComm();
                DataUtil.CreateNewBaseData(newCommunicationNumber);
            }
            catch (Exception ex)
            {
                string exDetails = "Error in SELDANOR.MobileApps.Data.ViewModel.Client.AdressesViewModel.CreateCommunicationNumber: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exDetails, true);
            }
            return newCommunicationNumber;
        }

        /// <summary>
        /// Will check if the address exists and will insert or replace the new one
        /// </summary>
        /// <param name="newAddress"></param>
        /// <returns></returns>
        public static bool InsertOrReplaceAddress(Address newAddress, bool replaceOnStorage)
        {
            bool success = false;
            try
            {
                // Forwards to the address data layer; without a background service the method
                // returns false and nothing is stored.
                if(BaseSystemData.System5MobileBackroundServices != null)
                {
                    success = BaseSystemData.System5MobileBackroundServices.AddrDataLayer.InsertOrReplaceAddress(newAddress, replaceOnStorage);
                }
            }
            catch (Exception ex)
            {
                string exDetails = "Error in SELDANOR.MobileApps.Data.ViewModel.Client.AdressesViewModel.InsertOrReplaceAddress: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exDetails, true);
            }
            return success;
        }

        public static void SetFirstAddressAsSelected()
        {
            try
            {
                // FilteredAdresses takes precedence; only when it is null or empty is the first of
                // the rebuilt SelectedAdresses chosen, and the selection is cleared when both are
                // empty.
                List<Address> filteredList = FilteredAdresses;
                if (filteredList != null && filteredList.Count > 0)
                {
                    SelectedMainAdress = filteredList.FirstOrDefault();
                }
                else
                {
                    List<Address> allAdresses = SelectedAdresses;
                    if (allAdresses != null && allAdresses.Count > 0)
                    {
                        SelectedMainAdress = allAdresses.FirstOrDefault();
                    }
                    else
                    {
                        SelectedMainAdress = null;
                    }
                }
            }
            catch (Exception ex)
            {
                string exDetails = "Error in SELDANOR.MobileApps.Data.ViewModel.Client.AdressesViewModel.SetFirstAddressAsSelected: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exDetails, true);
            }
        }

        public static void SetLastAddressAsSelected()
        {
            try
            {
                // Same order of lists as SetFirstAddressAsSelected, taking the last entry instead
                // of the first.
                List<Address> filteredList = FilteredAdresses;
                if (filteredList != null && filteredList.Count > 0)
                {
                    SelectedMainAdress = filteredList.LastOrDefault();
                }
                else
                {
                    List<Address> allAdresses = SelectedAdresses;
                    if (allAdresses != null && allAdresses.Count > 0)
                    {
                        SelectedMainAdress = allAdresses.LastOrDefault();
                    }
                    else
                    {
                        SelectedMainAdress = null;
                    }
                }
            }
            catch (Exception ex)
            {
                string exDetails = "Error in SELDANOR.MobileApps.Data.ViewModel.Client.AdressesViewModel.SetLastAddressAsSelected: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exDetails, true);
            }
        }

        /// <summary>
        /// Will delete the address from the address list
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static bool DeleteAddress(Address address)
        {
            bool success = false;
            try
            {
                // Only removes the address through the address data layer; it queues nothing for
                // transfer to the server.
                if (BaseSystemData.System5MobileBackroundServices != null)
                {
                    success = BaseSystemData.System5MobileBackroundServices.AddrDataLayer.DeleteAddress(address);
                }
            }
            catch (Exception ex)
            {
                string exDetails = "Error in SELDANOR.MobileApps.Data.ViewModel.Client.AdressesViewModel.DeleteAddress: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exDetails, true);
            }
            return success;
        }

        /// <summary>
        /// Called after finish editing
        /// </summary>
        /// <returns></returns>
        public static bool ResetSelectedAddress()
        {
            // Points SelectedMainAdress back at the service's object with the same ID, so that
            // after editing the selection matches the stored data.
            bool succeed = false;
            try
            {
                if (SelectedMainAdress != null)
                {
                    // If no address with that ID exists the selection becomes null and false is
                    // returned. If AllAdressess is null, Find throws, the error is reported and
                    // the selection is left unchanged.
                    SelectedMainAdress = AllAdressess.Find(i => i.ID == SelectedMainAdress.ID);
                    succeed = (SelectedMainAdress != null);
                }
            }
            catch (Exception ex)
            {
                string exDetails = "Error in SELDANOR.MobileApps.Data.ViewModel.Client.AdressesViewModel.ResetSelectedAddress: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exDetails, true);
            }
            return succeed;
        }

        public static List<AddressComm> GetCommNumberListFromAddressById(Guid adressId)
        {
            List<AddressComm> commLIst = null;
            try
            {
                // The Guid is formatted in its default form, giving a query of the form SELECT *
                // FROM AddressComm WHERE AddressId='xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx'.
                var sqlStatement = string.Format("SELECT * FROM {0} WHERE {1}='{2}'", "AddressComm", "AddressId", adressId);

                var acessObj = new MobileApps.Data.Base.BaseLayer<AddressComm>();
                // Reads straight from local storage rather than from the in-memory addresses; the
                // result is null if the query throws.
                commLIst = acessObj.GetRecordsBySQLQuery(sqlStatement);
            }
            catch (Exception ex)
            {
                string exDetails = "Error in SELDANOR.MobileApps.Data.ViewModel.Client.AdressesViewModel.GetCommNumberListFromAddressById: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exDetails, true);
            }
            return commLIst;
        }

        public static int GetCommNumberCountInAddress(Address address)
        {
            int commNumberCount = 0;
            try
            {
                // A null address or a null Comms list counts as zero.
                if (address != null && address.Comms != null && address.Comms.Count > 0)
                {
                    commNumberCount = address.Comms.Count;
                }
            }
            catch (Exception ex)
            {
                string exDetails = "Error in SELDANOR.MobileApps.Data.ViewModel.Client.AdressesViewModel.GetCommNumberCountInAddress: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exDetails, true);
            }
            return commNumberCount;
        }

        /// <summary>
        /// Appends the comm number to the in-memory address with the given ID as returned by the
        /// service; nothing is persisted or queued here. There is no check for an existing entry
        /// with the same ID, so adding the same number twice gives two entries.
        /// </summary>
        public static bool AddCommNumbersToAddress(Guid adressId, AddressComm newCommNumber)
        {
            bool added = false;
            try
            {
                if (newCommNumber != null && AllAdressess != null && AllAdressess.Count > 0)
                {
                    int index = AllAdressess.FindIndex(i => i.ID == adressId);
                    if (index >= 0)
                    {
                        if (AllAdressess[index].Comms == null)
                        {
                            AllAdressess[index].Comms = new List<AddressComm>();
                        }
                        AllAdressess[index].Comms.Add(newCommNumber);
                        added = true;
                    }
                    else
                    {
                        // When no address has that ID, an alert is shown on MainFragment's
                        // activity and false is returned.
                        RS_Notification.CreateAlertNotification(MainFragment.Activity, ClientEnums.Notification_State.Exception, "Error! Address is not exists!");
                    }
                }
            }
            catch (Exception ex)
            {
                string exDetails = "Error in SELDANOR.MobileApps.Data.ViewModel.Client.AdressesViewModel.AddCommNumbersToAddress: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exDetails, true);
            }
            return added;
        }

        /// <summary>
        /// Swaps in the comm number whose ID matches newCommNumber.ID; if the address has no Comms
        /// list yet, a new list holding the number is created instead.
        /// </summary>
        public static bool ReplaceCommNumbersInAddress(Guid adressId, AddressComm newCommNumber)
        {
            bool added = false;
            try
            {
                if (newCommNumber != null && AllAdressess != null && AllAdressess.Count > 0)
                {
                    int index = AllAdressess.FindIndex(i => i.ID == adressId);
                    if (index >= 0)
                    {
                        if (AllAdressess[index].Comms == null)
                        {
                            AllAdressess[index].Comms = new List<AddressComm>();
                            AllAdressess[index].Comms.Add(newCommNumber);
                        }
                        else
                        {
                            int indexCommNumber = AllAdressess[index].Comms.FindIndex(i => i.ID == newCommNumber.ID);
                            if(indexCommNumber >= 0)
                            {
                                AllAdressess[index].Comms[indexCommNumber] = newCommNumber;
                            }
                        }
                        // The result is true whenever the address is found; when its list holds no
                        // number with that ID, the list is left unchanged.
                        added = true;
                    }
                    else
                    {
                        RS_Notification.CreateAlertNotification(MainFragment.Activity, ClientEnums.Notification_State.Exception, "Error! Address is not exists!");
                    }
                }
            }
            catch (Exception ex)
            {
                string exDetails = "Error in SELDANOR.MobileApps.Data.ViewModel.Client.AdressesViewModel.ReplaceCommNumbersInAddress: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exDetails, true);
            }
            return added;
        }

        public static bool DeleteCommNumberFromAddress(Address address, AddressComm commNumber)
        {
            bool succeed = false;
            try
            {
                if (address != null && commNumber != null)
                {
                    // Remove matches by object equality, while the check afterwards matches by ID.
                    // So if another entry with the same ID remains, the result is false. A null
                    // Comms list throws and also gives false.
                    address.Comms.Remove(commNumber);
                    succeed = !address.Comms.Exists(i => i.ID == commNumber.ID);
                }
            }
            catch (Exception ex)
            {
                string exDetails = "Error in SELDANOR.MobileApps.Data.SessionStorage.Client.DeleteCommNumberFromAddress: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exDetails, true);
            }
            return succeed;
        }

        public static bool DeleteCommNumberFromAddressList(List<Address> addressList, AddressComm commNumber)
        {
            bool succeed = false;
            try
            {
                if (addressList != null && addressList.Count > 0 && commNumber != null)
                {
                    // Removes at most one matching entry from each address's list; the result is
                    // true if any address had one removed.
                    foreach(Address addr in addressList)
                    {
                        if(addr.Comms.Remove(commNumber))
                        {
                            succeed = true;
                        } 
                    }
                }
            }
            catch (Exception ex)
            {
                string exDetails = "Error in SELDANOR.MobileApps.Data.SessionStorage.Client.DeleteCommNumberFromAddress: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exDetails, true);
            }
            return succeed;
        }

        public static bool DeleteAllCommNumbersFromAddress(Address address)
        {
            bool succeed = false;
            try
            {
                // Any non-null address ends with an empty, non-null Comms list and returns true.
                // An existing list is cleared in place, so other holders of that list see it empty
                // as well.
                if (address != null)
                {
                    if (address.Comms != null)
                    {
                        address.Comms.Clear();
                    }
                    else
                    {
                        address.Comms = new List<AddressComm>();
                    }
                    succeed = true;
                }
            }
            catch (Exception ex)
            {
                string exDetails = "Error in SELDANOR.MobileApps.Data.SessionStorage.Client.DeleteAllCommNumbersFromAddress: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exDetails, true);
            }
            return succeed;
        }

        public static void ResetVisitedFragments()
        {
            try
            {
                // Setting null is enough, because the VisitedFragments getter recreates an empty
                // list on the next read.
                VisitedFragments = null;
            }
            catch (Exception ex)
            {
                string exDetails = "Error in SELDANOR.MobileApps.Data.ViewModel.Client.AdressesViewModel.ResetVisitedFragments: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exDetails, true);
            }
        }

        public static void ValidateAndAddToListOfVisitedFragments(Fragment newFragment)
        {
            try
            {
                // Compares type names with the last entry, so opening the same kind of fragment
                // twice in a row adds it only once. For example, with [AddressFragment,
                // DetailFragment], another DetailFragment is not added but an AddressFragment is,
                // giving three entries.
                if (VisitedFragments.Count > 0)
                {
                    if (newFragment != null && newFragment.GetType().Name != VisitedFragments.Last().GetType().Name)
                    {
                        VisitedFragments.Add(newFragment);
                    }
                }
                else
                {
                    VisitedFragments.Add(newFragment);
                }
            }
            catch (Exception ex)
            {
                string exDetails = "Error in SELDANOR.MobileApps.Data.ViewModel.Client.AdressesViewModel.ValidateAndAddToListOfVisitedFragments: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exDetails, true);
            }
        }

        /// <summary>
        /// Steps back: it drops the current last entry and shows the new last one. For example,
        /// [Main, List, Detail] becomes [Main, List] and List is shown. With fewer than two entries
        /// it goes to the main address view instead.
        /// </summary>
        public static void NavigateToNextFragment()
        {
            try
            {
                Fragment fragmentToShow = null;

                List<Fragment> visitedFragments = VisitedFragments;
                if (visitedFragments != null && visitedFragments.Count > 1)
                {
                    visitedFragments.Remove(visitedFragments.Last());
                    Fragment nextFragment = visitedFragments.Last();
                    if (nextFragment != null && MainFragment != null)
                    {
                        try
                        {
                            // The fragment's type name is used as the tag both for this lookup and
                            // for the navigation below, so an instance already held by the
                            // fragment manager is reused; any error in the lookup counts as not
                            // found.
                            fragmentToShow = MainFragment.FragmentManager.FindFragmentByTag<Fragment>(nextFragment.GetType().Name);
                        }
                        catch
                        {
                        }
                        if (fragmentToShow == null)
                        {
                            // Falls back to the instance stored on the stack when the fragment
                            // manager has none under that tag.
                            fragmentToShow = nextFragment;
                        }
                        string fragmentTag = fragmentToShow.GetType().Name;
                        NavFragment.NavigateToFragment(MainFragment.Activity, MainFragment, fragmentToShow, fragmentTag);
                    }
                    else
                    {
                        GoToAddressMainView();
                    }
                }
                else
                {
                    GoToAddressMainView();
                }
            }
            catch (Exception ex)
            {
                string exDetails = "Error in SELDANOR.MobileApps.Data.ViewModel.Client.AdressesViewModel.NavigateToNextFragment: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exDetails, true);
            }
        }

        /// <summary>
        /// Does nothing without a MainFragment; otherwise it reuses the fragment tagged
        /// AddressFragment or creates a new AddressFragment when none is found or the lookup fails.
        /// </summary>
        public static void GoToAddressMainView()
        {
            try
            {
                if (MainFragment != null)
                {
                    Fragment fragmentToShow = null;

                    try
                    {
                        fragmentToShow = MainFragment.FragmentManager.FindFragmentByTag<Fragment>("AddressFragment");
                    }
                    catch
                    {
                    }

                    if (fragmentToShow == null)
                    {
                        fragmentToShow = new AddressFragment();
                    }
                    NavFragment.NavigateToFragment(MainFragment.Activity, MainFragment, fragmentToShow, "mainAddressFragment_");
                }
            }
            catch (Exception ex)
            {
                string exDetails = "Error in SELDANOR.MobileApps.Data.ViewModel.Client.AdressesViewModel.GoToAddressMainView: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exDetails, true);
            }
        }

        public static void UpdateFragment(BroadcastReceiverObject broadcastReceiverObject)
        {
            try
            {
                if (broadcastReceiverObject != null)
                {
                    // New or background-updated data refreshes the view only when MainFragment is
                    // exactly an AddressFragment (a subclass does not match) and is visible,
                    // passing on the toast flag. Any other action only shows the
                    // synchronisation-complete message when that flag is set.
                    if (broadcastReceiverObject.Action == (int)BroadcastReceiverObject.BroadcastAction.NewDataDelivered || broadcastReceiverObject.Action == (int)BroadcastReceiverObject.BroadcastAction.UpdateCurrentDataInBackground)
                    {
                        if (MainFragment != null && MainFragment.GetType() == typeof(AddressFragment))
                        {
                            AddressFragment fragment = (AddressFragment)MainFragment;
                            if (fragment != null && fragment.IsVisible)
                            {
                                fragment.UpdateViewFromExternal(broadcastReceiverObject.ReceiveToastNotificationToUI);
                            }
                        }
                    }
                    else
                    {
                        if (broadcastReceiverObject.ReceiveToastNotificationToUI)
                        {
                            InterfaceService.ShowNotificationOnUI(Info_SynchronisationComplete);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string exDetails = "Error in SELDANOR.MobileApps.Data.ViewModel.Client.AdressesViewModel.UpdateFragment: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exDetails, true);
            }
        }

        /// <summary>
        /// Same refresh rule as the overload taking a broadcast object, but it never asks for a
        /// toast and ignores every other action.
        /// </summary>
        public static void UpdateFragment(int serviceAction)
        {
            try
            {
                if (serviceAction == (int)BroadcastReceiverObject.BroadcastAction.NewDataDelivered || serviceAction == (int)BroadcastReceiverObject.BroadcastAction.UpdateCurrentDataInBackground)
                {
                    if (MainFragment != null && MainFragment.GetType() == typeof(AddressFragment))
                    {
                        AddressFragment fragment = (AddressFragment)MainFragment;
                        if (fragment != null && fragment.IsVisible)
                        {
                            fragment.UpdateViewFromExternal(false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string exDetails = "Error in SELDANOR.MobileApps.Data.ViewModel.Client.AdressesViewModel.UpdateFragment: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exDetails, true);
            }
        }

        /// <summary>
        /// Returns the same object it was given, not a copy, when its Books contain the selected
        /// access book's ID. It returns null when no book is selected, when Books is null or when
        /// no entry matches. For example, Books {b1, b2} with b2 selected returns the address, and
        /// {b1} returns null.
        /// </summary>
        public static Address ValidateNewAddress(Address newAddress)
        {
            try
            {
                if (SelectedAccessBook != null)
                {
                    SelectedAccessBook.ID();
                    Guid accessBookId = SelectedAccessBook.ID();
                    if (newAddress.Books != null)
                    {
                        foreach (Guid bId in newAddress.Books)
                        {
                            if (bId == accessBookId)
                            {
                                return newAddress;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string exDetails = "Error in SELDANOR.MobileApps.Data.ViewModel.Client.AdressesViewModel.ValidateNewAddress: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exDetails, true);
            }
            return null;
        }

        /// <summary>
        /// Counts every matching book entry, so an address listing the ID twice adds 2. For
        /// example, addresses with Books {b}, {b, c} and {c}, checked against b, give 2; a null or
        /// empty list gives 0.
        /// </summary>
        public static int ValidateAllAddressesByBookId(List<Address> allAddresses, Guid accessBookID)
        {
            int validAddresses = 0;
            try
            {
                if (allAddresses != null && allAddresses.Count > 0)
                {
                    foreach (Address newAddress in allAddresses)
                    {
                        if (newAddress.Books != null)
                        {
                            foreach (Guid bId in newAddress.Books)
                            {
                                if (bId == accessBookID)
                                {
                                    validAddresses += 1;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string exDetails = "Error in SELDANOR.MobileApps.Data.ViewModel.Client.AdressesViewModel.ValidateAllAddressesByBookId: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exDetails, true);
            }
            return validAddresses;
        }
    }
}
