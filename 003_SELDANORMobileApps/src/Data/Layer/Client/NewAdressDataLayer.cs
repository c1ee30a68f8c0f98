/*
 * Stores NewAddress records with their NewAddressComm children and converts between three shapes.
 * A received Address is copied into a NewAddress for saving, and a NewAddress is copied into the
 * WCF NewAddress type for sending. Both conversions use MapObject for the root and for each Comm,
 * then rebuild the child Comms collection and the Books ID collection by hand. Each method catches
 * its own errors, reports them through BaseSystemData.ExceptionLayer, and returns null or false.
 */
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileData.DataObjects.Client;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SELDANOR.MobileApps.Data.Layer.Client
{
    public class NewAdressDataLayer : BaseLayer<NewAddress>
    {
        private List<NewAddress> newAdressess;
        public List<NewAddress> NewAdressess
        {
            get
            {
                return this.newAdressess;
            }
            set
            {
                this.newAdressess = value;
            }
        }

        public NewAdressDataLayer()
        {
            NewAdressCommDataLayer newAdressCommDataLayer = new NewAdressCommDataLayer();
        }

        /// <summary>
        /// Reads one stored NewAddress together with its children by ID; returns null if the read
        /// throws.
        /// </summary>
        public NewAddress GetNewAddressById(Guid id)
        {
            NewAddress newAddress = null;
            try
            {
                newAddress = GetRecordWithChildrenById(id);
            }
            catch(Exception ex)
            {
                string exMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Client.NewAdressDataLayer.GetNewAddressById: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exMessage, true);
            }
            return newAddress;
        }

        /// <summary>
        /// Saves the record and its children through SaveRecordWithChildren, with the same flag
        /// used for Address records; an exception turns into false.
        /// </summary>
        public bool SetNewAddressToLocalStorage(NewAddress newAddress)
        {
            bool retVal = false;
            try
            {
                retVal = SaveRecordWithChildren(newAddress, true);
            }
            catch(Exception ex)
            {
                string exMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Client.NewAdressDataLayer.SetNewAddressToLocalStorage: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exMessage, true);
            }
            return retVal;
        }

        /// <summary>
        /// Converts the Address with MapAddressToNewAddress first and saves only a non-null result,
        /// so a null address or a failed conversion returns false without writing anything.
        /// </summary>
        public bool SetNewAddressToLocalStorage(Address address)
        {
            bool retVal = false;
            try
            {
                NewAddress newAddress = MapAddressToNewAddress(address);
                if (newAddress != null)
                {
                    retVal = SaveRecordWithChildren(newAddress, true);
                }
            }
            catch (Exception ex)
            {
                string exMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Client.NewAdressDataLayer.SetNewAddressToLocalStorage: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exMessage, true);
            }
            return retVal;
        }

        /// <summary>
        /// Returns null for a null input. Otherwise the root is mapped first, because the Comms and
        /// Books arrays are then set on that mapped object.
        /// </summary>
        public SELDANOR.MobileApps.AndroidWCFService.NewAddress MapNewAddressToWCFObject(NewAddress newAddress)
        {
            SELDANOR.MobileApps.AndroidWCFService.NewAddress addressWCF = null;
            try
            {
                if (newAddress != null)
                {
                    //1. Map root
                    addressWCF = new SELDANOR.MobileApps.AndroidWCFService.NewAddress();
                    addressWCF = MapObject(addressWCF, newAddress) as SELDANOR.MobileApps.AndroidWCFService.NewAddress;

                    //2. Map child properties (objects)
                    List<SELDANOR.MobileApps.AndroidWCFService.NewAddressComm> newAddressCommListWCF = new List<SELDANOR.MobileApps.AndroidWCFService.NewAddressComm>();

                    foreach (NewAddressComm comm in newAddress.Comms)
                    {
                        SELDANOR.MobileApps.AndroidWCFService.NewAddressComm newAddressCommWCF = new SELDANOR.MobileApps.AndroidWCFService.NewAddressComm();
                        newAddressCommWCF = MapObject(newAddressCommWCF, comm) as SELDANOR.MobileApps.AndroidWCFService.NewAddressComm;
                        newAddressCommListWCF.Add(newAddressCommWCF);
                    }
                    // The WCF type holds arrays, so the hand-built list is converted with ToArray
                    // and replaces whatever MapObject put into Comms.
                    addressWCF.Comms = newAddressCommListWCF.ToArray();

                    List<Guid> newAddressListWCF = new List<Guid>();
                    foreach (Guid journeyPlanId in newAddress.Books)
                    {
                        newAddressListWCF.Add(journeyPlanId);
                    }
                    // Books is rebuilt as a new array of journey plan IDs copied one by one from
                    // the source.
                    addressWCF.Books = newAddressListWCF.ToArray();
                }

            }
            catch (Exception ex)
            {
                string exMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Client.NewAdressDataLayer.MapNewAddressToWCFObject: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exMessage, true);
            }
            return addressWCF;
        }

        /// <summary>
        /// Children are mapped before the root here, the reverse of MapNewAddressToWCFObject. Each
        /// AddressComm is copied into a new NewAddressComm through MapObject.
        /// </summary>
        public NewAddress MapAddressToNewAddress(Address address)
        {
            NewAddress newAddress = null;
            try
            {
                if (address != null)
                {
                    //1. Map child properties (objects)
                    List<NewAddressComm> newAddressCommList = new List<NewAddressComm>();

                    foreach (AddressComm comm in address.Comms)
                    {
                        NewAddressComm newAddressComm = new NewAddressComm();

                        newAddressComm = MapObject(newAddressComm, comm) as NewAddressComm;
                        newAddressCommList.Add(newAddressComm);
                    }

                    //2. Map root
                    newAddress = new NewAddress();
                    newAddress = MapObject(newAddress, address) as NewAddress;
                    // Assigned after MapObject, so the hand-built NewAddressComm list replaces
                    // anything MapObject copied into Comms.
                    newAddress.Comms = newAddressCommList;
                   
                    List<Guid> newAddressList = new List<Guid>();
                    foreach (Guid journeyPlanId in address.Books)
                    {
                        newAddressList.Add(journeyPlanId);
                    }
                    // A new list is built, so the NewAddress does not share its Books list with
                    // the source Address.
                    newAddress.Books = newAddressList;
                    
                }
                
            }
            catch (Exception ex)
            {
                string exMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Client.NewAdressDataLayer.MapAddressToNewAddress: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exMessage, true);
            }
            return newAddress;
        }
    }
}
