/*
 * Exposes NewAddressComm records through the generic BaseLayer storage operations without adding
 * any behaviour.
 */
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileData.DataObjects.Client;

namespace SELDANOR.MobileApps.Data.Layer.Client
{
    public class NewAdressCommDataLayer : BaseLayer<NewAddressComm>
    {
        public NewAdressCommDataLayer() : base()
        {
        }
    }
}
