/*
 * Keeps an in-memory, sorted list of addresses in step with local storage and with address batches
 * pulled from the server over the WCF service. GetAddressesFromLocalStorage fills AllAdressess
 * from storage. AddressUpdate fetches a batch when the network is up and hands it to
 * SetAddrDataFromWCFObject, which maps the WCF objects to local ones, merges them by ID into
 * AllAdressess and NewAdressesFromWCF, deletes entries flagged ToBeDeleted and re-sorts. The
 * public insert and delete methods change storage first and touch the list only when that
 * succeeds. SetAddressNotifications and SendStateOfReceivedAddresses report a received batch to
 * the Android notification area and back to the server.
 */
using Newtonsoft.Json;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;
using SELDANOR.MobileApps.Services.Hybrid;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileData.DataObjects.Client;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SELDANOR.MobileApps.Data.Layer.Client
{
    public class AdressDataLayer : BaseLayer<Address>
    {
        /// <summary>
        /// Working list of addresses. Loads from storage and the end of each server merge replace
        /// it with a new list instance, while the upsert and delete helpers edit it in place, so a
        /// reference held elsewhere sees the in-place edits but not the replacements.
        /// </summary>
        private List<Address> allAdressess = new List<Address>();
        public List<Address> AllAdressess
        {
            get
            {
                return this.allAdressess;
            }
            set
            {
                this.allAdressess = value;
            }
        }

        private bool hasAllAddressesChildObjects;
        public bool HasAllAddressesChildObjects
        {
            get
            {
                return this.hasAllAddressesChildObjects;
            }
            set
            {
                this.hasAllAddressesChildObjects = value;
            }
        }

        /// <summary>
        /// Addresses received from the server, upserted by ID across successive merges while
        /// AllAdressess is non-empty, and replaced by the whole batch when AllAdressess is empty;
        /// SetAddressNotifications adds its count to the running total.
        /// </summary>
        private List<Address> newAdressesFromWCF = new List<Address>();
        public List<Address> NewAdressesFromWCF
        {
            get
            {
                return this.newAdressesFromWCF;
            }
            set
            {
                this.newAdressesFromWCF = value;
            }
        }

        /// <summary>
        /// Receives informational messages through InformationLayer.AddToInfoLogs, such as a failed
        /// server call in AddressUpdate.
        /// </summary>
        private List<InfoLogs> addressInfoLogs= new List<InfoLogs>();
        public List<InfoLogs> AddressInfoLogs
        {
            get
            {
                return this.addressInfoLogs;
            }
            set
            {
                this.addressInfoLogs = value;
            }
        }

        private AdressCommDataLayer commDataLayer;
        /// <summary>
        /// Created on first read if null; the constructor already sets it, so the lazy branch only
        /// runs after a caller assigns null.
        /// </summary>
        public AdressCommDataLayer CommDataLayer
        {
            get
            {
                if (this.commDataLayer == null)
                {
                    this.commDataLayer = new AdressCommDataLayer();
                }
                return this.commDataLayer;
            }
            set
            {
                this.commDataLayer = value;
            }
        }

        public AdressDataLayer()
        {
            this.CommDataLayer = new AdressCommDataLayer();
        }

        
        private int allNewAddrFromWCFCount;
        public int AllNewAddrFromWCFCount
        {
            get
            {
                return this.allNewAddrFromWCFCount;
            }
            set
            {
                this.allNewAddrFromWCFCount = value;
            }
        }


        private bool registerNotificationForUI;
        public bool RegisterNotificationForUI
        {
            get
            {
                return this.registerNotificationForUI;
            }
            set
            {
                this.registerNotificationForUI = value;
            }
        }


        private int dataActionDefinition;
        public int DataActionDefinition
        {
            get
            {
                return this.dataActionDefinition;
            }
            set
            {
                this.dataActionDefinition = value;
            }
        }

        /// <summary>
        /// Queries storage with GlobalConstants.getAddressesSQLCondition and replaces AllAdressess
        /// only when at least one row comes back, returning true in that case; on an empty result,
        /// a null result or an exception the previous list is kept and false is returned.
        /// </summary>
        public bool GetAddressesFromLocalStorage()
        {
            bool retVall = false;
            try
            {
                List<Address> addressess = GetRecordsBySQLQuery(Data.Base.GlobalConstants.getAddressesSQLCondition);
                if (addressess != null && addressess.Count > 0)
                {
                    // Ordering uses each Key after DataUtil.RemoveCharactersFromString, not the
                    // raw Key; the same ordering is applied at the end of every server merge.
                    addressess = addressess.OrderBy(address => Utils.DataUtil.RemoveCharactersFromString(address.Key)).ToList();
                    this.AllAdressess = addressess;
                    retVall = true;
                }
            }
            catch (Exception ex)
            {
                string exMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Client.AdressDataLayer.GetAddressesFromLocalStorage: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exMessage, true);
            }
            return retVall;
        }

        /// <summary>
        /// Reads the AddressComm rows whose AddressId equals the given ID through CommDataLayer;
        /// returns null if the query throws, otherwise whatever GetRecordsBySQLQuery returns.
        /// </summary>
        public List<AddressComm> GetCommNumberListFromAddressById(Guid adressId)
        {
            List<AddressComm> addressCommList = null;
            try
            {
                // The Guid is formatted with its default hyphenated string form and placed inside
                // single quotes in the WHERE clause.
                string sqlCommand = string.Format("SELECT * FROM {0} WHERE {1}='{2}'", "AddressComm", nameof(AddressComm.AddressId), adressId);
                addressCommList = this.CommDataLayer.GetRecordsBySQLQuery(sqlCommand);
            }
            catch (Exception ex)
            {
                string exMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Client.AdressDataLayer.GetCommNumberListFromAddressById: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exMessage, true);
            }
            return addressCommList;
        }

        /// <summary>
        /// Saves the address together with its child records through SaveRecordWithChildren; any
        /// exception is reported and turns into false.
        /// </summary>
        private bool InsertOrReplaceAddressOnLocalStorage(Address newAddress)
        {
            bool retval = false;
            try
            {
                retval = SaveRecordWithChildren(newAddress, true);
            }
            catch (Exception ex)
            {
                string exMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Client.AdressDataLayer.InsertOrReplaceAddressOnLocalStorage: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exMessage, true);
            }
            return retval;
        }

        /// <summary>
        /// Only the address's ID is used; a null address throws inside the try, is reported and
        /// gives false.
        /// </summary>
        private bool DeleteAddressOnLocalStorage(Address address)
        {
            bool retval = false;
            try
            {
                retval = DeleteRecordByID(address.ID);
            }
            catch (Exception ex)
            {
                string exMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Client.AdressDataLayer.DeleteAddressOnLocalStorage (by address): " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exMessage, true);
            }
            return retval;
        }

        /// <summary>
        /// Same as the Address overload but takes the ID directly.
        /// </summary>
        private bool DeleteAddressOnLocalStorage(Guid id)
        {
            bool retval = false;
            try
            {
                retval = DeleteRecordByID(id);
            }
            catch (Exception ex)
            {
                string exMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Client.AdressDataLayer.DeleteAddressOnLocalStorage (by id): " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exMessage, true);
            }
            return retval;
        }

        /// <summary>
        /// Pulls up to maxAddresses addresses for the device from the WCF service and returns the
        /// result of merging them. It returns false when there is no network, when WcfService is
        /// null, when the call fails, or when the server sends no addresses.
        /// </summary>
        public bool AddressUpdate(String deviceID, int maxAddresses)
        {
            bool retval = false;

            try
            {
                if (WebService.IsConnectedToNetwork())
                {
                    SELDANOR.MobileApps.AndroidWCFService.Address[] addressAWSResult = null;
                    // A failing call is recorded only as an info log in AddressInfoLogs, not as an
                    // exception notification, and leaves the result null so the method falls
                    // through and returns false.
                    try
                    {
                        addressAWSResult = WebService.WcfService?.AddressUpdate(deviceID, maxAddresses, false);
                    }
                    catch (Exception ex)
                    {

                        string addrInfo = "Address update: connection to the server is not available or the android device is on Doze (standby) mode: " + Environment.NewLine + ex.StackTrace;

                        BaseSystemData.InformationLayer.AddToInfoLogs(this.AddressInfoLogs, addrInfo,false);
                    }

                    // An empty array is treated like no answer, so the lists are left as they are.
                    if (addressAWSResult != null && addressAWSResult.Length > 0)
                    {
                        List<SELDANOR.MobileApps.AndroidWCFService.Address> awsAddresses = new List<SELDANOR.MobileApps.AndroidWCFService.Address>(addressAWSResult);
                        retval = SetAddrDataFromWCFObject(awsAddresses);
                    }

                }
            }
            catch (Exception ex)
            {
                string exMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Client.AdressDataLayer.AddressUpdate: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exMessage, true);
            }

            return retval;
        }

        /// <summary>
        /// Looks in the in-memory list only, never in storage; returns null when no entry has that
        /// ID or when AllAdressess is null, since the resulting exception is caught and reported.
        /// </summary>
        private Address GetAddressByID(Guid id)
        {
            Address address = null;
            try
            {
                address = this.AllAdressess.Find((i => i.ID == id));
            }
            catch (Exception ex)
            {
                string exMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Client.AdressDataLayer.GetAddressByID: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exMessage, true);
            }
            return address;
        }


        /// <summary>
        /// Upserts into AllAdressess by ID: the first entry with the same ID is replaced at its
        /// current position, otherwise the address is appended. The list is not re-sorted here, so
        /// it may be out of Key order until the next load or merge.
        /// </summary>
        private bool InsertOrReplaceAddressOnBackroundService(Address newAddress)
        {
            bool retVal = false;
            try
            {
                // A null list is replaced by a new empty one before the upsert, so this path never
                // fails on a missing list.
                if (this.AllAdressess == null)
                {
                    this.AllAdressess = new List<Address>();
                }

                if (this.AllAdressess.Count == 0)
                {
                    this.AllAdressess.Add(newAddress);
                }

                else
                {
                    Address address = this.AllAdressess.Find((i => i.ID == newAddress.ID));
                    if (address != null)
                    {
                        int index = this.AllAdressess.IndexOf(address);
                        this.AllAdressess[index] = newAddress;
                    }
                    else
                    {
                        this.AllAdressess.Add(newAddress);
                    }
                    retVal = true;
                }
            }
            catch (Exception ex)
            {
                string exMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Client.AdressDataLayer.ReplaceAddressOnBackroundService: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exMessage, true);
            }

            return retVal;
        }

        /// <summary>
        /// Removes every entry with the same ID, so two duplicates give RemoveAll a count of 2 and
        /// still return true; a null or empty list, or no match, returns false.
        /// </summary>
        private bool DeleteAddressOnBackroundService(Address address)
        {
            bool retVal = false;
            try
            {
                if (this.AllAdressess != null && this.AllAdressess.Count > 0)
                {
                    retVal = this.AllAdressess.RemoveAll(i => i.ID == address.ID) > 0;
                }
            }
            catch (Exception ex)
            {
                string exMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Client.AdressDataLayer.ReplaceAddressOnBackroundService (by address): " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exMessage, true);
            }
            return retVal;
        }

        /// <summary>
        /// Same removal as the Address overload, matching on the given ID.
        /// </summary>
        private bool DeleteAddressOnBackroundService(Guid id)
        {
            bool retVal = false;
            try
            {
                if (this.AllAdressess != null && this.AllAdressess.Count > 0)
                {
                    retVal = this.AllAdressess.RemoveAll(i => i.ID == id) > 0;
                }
            }
            catch (Exception ex)
            {
                string exMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Client.AdressDataLayer.ReplaceAddressOnBackroundService (by id): " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exMessage, true);
            }
            return retVal;
        }

        /// <summary>
        /// Runs the same query-and-sort as GetAddressesFromLocalStorage but with
        /// getAddressesWithCommServiceEmailSQLCondition, and returns the list to the caller instead
        /// of storing it in AllAdressess. It returns null if the query throws.
        /// </summary>
        public List<Address> GetAddressesFromLocalStorageWithCommServiceEmail()
        {
            List<Address> addressess = null;
            try
            {
                addressess = GetRecordsBySQLQuery(Data.Base.GlobalConstants.getAddressesWithCommServiceEmailSQLCondition);
                if (addressess != null && addressess.Count > 0)
                {
                    addressess = addressess.OrderBy(address => Utils.DataUtil.RemoveCharactersFromString(address.Key)).ToList();
                }
            }
            catch (Exception ex)
            {
                string exMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Client.AdressDataLayer.GetAddressesFromLocalStorageWithCommServiceEmail: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exMessage, true);
            }
            return addressess;
        }

        /// <summary>
        /// Change the record on storage and on the backround service - after receiving new adresses from the server  <br />
        /// </summary>
        /// <param name="newAddress"></param>
        /// <returns></returns>
        public bool InsertOrReplaceAddress(Address newAddress, bool replaceOnStorage)
        {
            bool retVal = false;
            try
            {
                // With replaceOnStorage the list is changed only after the storage save succeeds,
                // so a failed save leaves both untouched and returns false; without it only the
                // in-memory list is updated.
                if (replaceOnStorage)
                {
                    if (InsertOrReplaceAddressOnLocalStorage(newAddress))
                    {
                        retVal = InsertOrReplaceAddressOnBackroundService(newAddress);
                    }

                }
                else
                {
                    retVal = InsertOrReplaceAddressOnBackroundService(newAddress);
                }

            }
            catch (Exception ex)
            {
                string exMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Client.AdressDataLayer.InsertOrReplaceAddress: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exMessage, true);
            }
            return retVal;
        }

        /// <summary>
        /// Fills Comms from storage only when the address has none; an address that already has
        /// Comms is left unchanged.
        /// </summary>
        public void AddCommToAddress(Address adress)
        {
            try
            {
                if (adress.Comms == null || adress.Comms.Count == 0)
                {
                    string sqlCommand = string.Format("SELECT * FROM {0} WHERE {1}='{2}'", "AddressComm", nameof(AddressComm.AddressId), adress.ID);

                    // A fresh BaseLayer<AddressComm> runs the query here instead of CommDataLayer;
                    // AdressCommDataLayer adds nothing to that base class, so the query behaves
                    // the same.
                    BaseLayer<AddressComm> baseLayer = new BaseLayer<AddressComm>();
                    // Comms is overwritten with the query result even when it is null or empty, so
                    // a caller may find Comms set to null afterwards.
                    adress.Comms = baseLayer.GetRecordsBySQLQuery(sqlCommand);

                    // The address is pushed into AllAdressess only when communication rows were
                    // found, replacing any entry with the same ID.
                    if (adress.Comms != null && adress.Comms.Count > 0)
                    {
                        InsertOrReplaceAddressOnBackroundService(adress);
                    }
                }
            }
            catch (Exception ex)
            {
                string exMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Client.AdressDataLayer.AddCommToAddress: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exMessage, true);
            }
        }

        /// <summary>
        /// Delete the record on storage and on the backround service - after receiving new adresses from the server <br />
        /// Return true if both remove operations are succesfull
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public bool DeleteAddress(Address address)
        {
            // Storage is deleted first. If that fails, the in-memory entry is kept and false is
            // returned. If it succeeds but the list has no match, the stored row is still gone
            // while false is returned.
            bool retVal = false;
            try
            {
                if (DeleteAddressOnLocalStorage(address))
                {
                    retVal = DeleteAddressOnBackroundService(address);
                }
            }
            catch (Exception ex)
            {
                string exMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Client.AdressDataLayer.DeleteAddress (by address): " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exMessage, true);
            }
            return retVal;
        }

        /// <summary>
        /// Delete the stored record with children  - after receiving new adresses from the server <br />
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool DeleteAddress(Guid id)
        {
            // Same order and results as the Address overload, matching on the given ID.
            bool retVal = false;
            try
            {
                if (DeleteAddressOnLocalStorage(id))
                {
                    retVal = DeleteAddressOnBackroundService(id);
                }
            }
            catch (Exception ex)
            {
                string exMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Client.AdressDataLayer.DeleteAddress (by id): " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exMessage, true);
            }
            return retVal;
        }

        /// <summary>
        /// Returns true when at least one received address was added to or replaced in
        /// AllAdressess, or when the batch became the whole list. A null or empty input returns
        /// false and changes nothing. Nothing is written to storage here; only entries flagged
        /// ToBeDeleted reach storage, through DeleteAddress.
        /// </summary>
        public bool SetAddrDataFromWCFObject(List<SELDANOR.MobileApps.AndroidWCFService.Address> addrWCFData)
        {
            bool retval = false;
            try
            {
                List<Address> addressess = new List<Address>();

                if (addrWCFData != null && addrWCFData.Count > 0)
                {
                    //here we ne the data in onbjects Address and AddressComm (all object must exist before saving) 
                    //and NOT in json form (wcfObject) to save
                    // WCFObjects => Objects
                    foreach (SELDANOR.MobileApps.AndroidWCFService.Address addrWCF in addrWCFData)
                    {
                        // Every address in the batch is mapped before any list is touched. A null
                        // Comms or Books on a WCF address throws inside this loop, the catch
                        // reports it, and the method returns false with both lists unchanged.
                        Address addrRecord = new Address();
                        addrRecord.MapFromWCFObject(addrWCF);

                        foreach (SELDANOR.MobileApps.AndroidWCFService.AddressComm addrCommWCF in addrWCF.Comms)
                        {
                            AddressComm addrComm = new AddressComm();
                            addrComm.MapFromWCFObject(addrCommWCF);

                            addrRecord.Comms.Add(addrComm);
                        }

                        foreach (Guid journeyPlanId in addrWCF.Books)
                        {
                            addrRecord.Books.Add(journeyPlanId);
                        }

                        addressess.Add(addrRecord);
                    }

                    //update the static list - UI do not have a copy of the data
                    if (AllAdressess != null && AllAdressess.Count > 0)
                    {
                        // A null list is replaced by a new one before the merge loop, so the Find
                        // below cannot fail on a missing list.
                        if (NewAdressesFromWCF == null)
                        {
                            this.NewAdressesFromWCF = new List<Address>();
                        }

                            // Each received address is upserted by ID into AllAdressess and into
                            // NewAdressesFromWCF separately. Example: AllAdressess holds A and B
                            // and the batch holds B' and C; AllAdressess becomes A, B', C,
                            // NewAdressesFromWCF gains B' and C, and the result is true.
                            foreach (Address addrRecord in addressess)
                            {
                                //get and check if the record already exist on the saved state
                                Address savedAddress = this.AllAdressess.Find(i => i.ID == addrRecord.ID);
                                if (savedAddress == null)
                                {
                                    //no operation on storage is executed on background service - just list change is neccessary
                                    this.AllAdressess.Add(addrRecord);

                                    //register that at least one new address commes from the server
                                if (!retval)
                                {
                                    retval = true;
                                }
                            }

                                else
                                {
                                    int addrIndex = this.AllAdressess.IndexOf(savedAddress);
                                    if (addrIndex >= 0)
                                    {
                                        this.AllAdressess[addrIndex] = addrRecord;

                                        if (!retval)
                                        {
                                            retval = true;
                                        }
                                    }
                                }

                                //control new commes from the server independendly from update
                                Address newFromWCFAddress = this.NewAdressesFromWCF.Find(i => i.ID == addrRecord.ID);
                                // Same upsert as above but on NewAdressesFromWCF, so an address
                                // sent twice by the server is counted once.
                                if (newFromWCFAddress == null)
                                {
                                    this.NewAdressesFromWCF.Add(addrRecord);
                                }
                                else
                                {
                                    int newFromWCFAddrIndex = this.NewAdressesFromWCF.IndexOf(newFromWCFAddress);
                                    if (newFromWCFAddrIndex >= 0)
                                    {
                                        this.NewAdressesFromWCF[newFromWCFAddrIndex] = addrRecord;
                                    }
                                }
                            }


                    }

                    else
                    {
                        // With no current addresses, the whole batch becomes both lists and the
                        // result is true.
                        AllAdressess = addressess;
                        // Both properties now point to the same list instance, so removals made by
                        // DeleteAddress below also drop those entries from NewAdressesFromWCF. The
                        // sort at the end then gives AllAdressess a new instance.
                        this.NewAdressesFromWCF = addressess;
                        retval = true;
                    }
                    //control if deleted objects exist
                    foreach (Address addrRecord in AllAdressess.ToList())
                    {
                        if (addrRecord.ToBeDeleted)
                        {
                            DeleteAddress(addrRecord);
                        }
                    }

                    // The sorted copy replaces the list only when it is non-empty. If every entry
                    // was deleted, the current empty list instance is kept.
                    List<Address> sortedList = AllAdressess.OrderBy(address => SELDANOR.MobileApps.Utils.DataUtil.RemoveCharactersFromString(address.Key)).ToList();
                    if (sortedList != null && sortedList.Count > 0)
                    {
                        AllAdressess = sortedList;
                    }
                    
                }
                                
            }
            catch(Exception ex)
            {
                string exMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Client.AdressDataLayer.SetAddrDataFromWCFObject: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exMessage, true);
            }
            return retval;
        }        


        /// <summary>
        /// Posts an Android notification aimed at AddressFragment through NotificationService. It
        /// returns false without posting when MainStartActivity is null, otherwise it returns what
        /// SetAndroidNotifications returns.
        /// </summary>
        public bool SetAddressNotifications(bool isError, String notificationMessage)
        {
            bool retVal = false;
            try
            {
                
                MainActivity act = InterfaceService.MainStartActivity;

                if (act != null)
                {
                    SystemNotification systemNotification = new SystemNotification();

                    systemNotification.IntendName = "AddressFragment";

                    // The error branch shows the given message under the error notification ID.
                    // The success branch ignores notificationMessage and builds its own text from
                    // the running total.
                    if (isError)
                    {
                        systemNotification.NotificationText = notificationMessage;
                        systemNotification.ServiceId = GlobalConstants.AddressErrorNotificationId;
                    }
                    else
                    {
                        // Adds to the running total until the Addresses list is shown (AddressFragment
                        // sets it back to 0). Example: 3 earlier plus 2 now shows "5 address(es) received".
                        this.AllNewAddrFromWCFCount = this.AllNewAddrFromWCFCount + this.NewAdressesFromWCF.Count;
                        systemNotification.NotificationText = this.AllNewAddrFromWCFCount + " address(es) received";
                        systemNotification.ServiceId = GlobalConstants.AddressNotificationId;
                    }

                    retVal = NotificationService.SetAndroidNotifications(act, systemNotification);
                }
                
            }
            catch (Exception ex)
            {
                string exMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Client.AdressDataLayer.SetAddressNotifications: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exMessage, true);
            }
            return retVal;
        }

        /// <summary>
        /// Confirms receipt to the server with one ExchangeAction per given address, each carrying
        /// the address ID and marked as received without error. It returns false for a null or
        /// empty list, when offline, when WcfService is null or on an exception; otherwise it
        /// returns the server's answer.
        /// </summary>
        public bool SendStateOfReceivedAddresses(String deviceID, List<Address> newAddressesFromWCF)
        {
            bool retVal = false;
            try
            {
                if (newAddressesFromWCF != null && newAddressesFromWCF.Count > 0)
                {
                    if (WebService.IsConnectedToNetwork())
                    {
                        List<SELDANOR.MobileApps.AndroidWCFService.ExchangeAction> exActions = new List<SELDANOR.MobileApps.AndroidWCFService.ExchangeAction>();
                        foreach (Address address in newAddressesFromWCF)
                        {
                            SELDANOR.MobileApps.AndroidWCFService.ExchangeAction exAction = new SELDANOR.MobileApps.AndroidWCFService.ExchangeAction();

                            exAction.OID = address.ID;
                            exAction.BOT = 2; // BOT - Business object type ID
                            exAction.EAT = 0; // 0 - OK; 1 - error on client for received object;

                            exActions.Add(exAction);
                        }

                        // The null-conditional call yields a null bool when WcfService is missing,
                        // and ?? turns that into false.
                        retVal = WebService.WcfService?.ConfirmReceivedObjects(deviceID, exActions.ToArray()) ?? false;
                    }
                }

                
            }
            catch (Exception ex)
            {
                string exMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Client.AdressDataLayer.SendStateOfReceivedAddresses: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exMessage, true);
            }
            return retVal;
        }
    }
}
