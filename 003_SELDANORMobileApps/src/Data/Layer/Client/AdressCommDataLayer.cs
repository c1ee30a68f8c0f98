/*
 * Exposes AddressComm records through the generic BaseLayer storage operations without adding any
 * behaviour.
 */
using SELDANOR.MobileData.DataObjects.Client;
using SELDANOR.MobileApps.Data.Base;

namespace SELDANOR.MobileApps.Data.Layer.Client
{
    public class AdressCommDataLayer :BaseLayer<AddressComm>
    {
        public AdressCommDataLayer() : base()
        {
        }
    }
}
