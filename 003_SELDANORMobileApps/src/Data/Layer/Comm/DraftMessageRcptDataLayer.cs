/*
 * Data layer for draft-message recipient records; it adds nothing to the BaseLayer it inherits.
 */
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Services.Hybrid;
using SELDANOR.MobileData.DataObjects.Comm;

namespace SELDANOR.MobileApps.Data.Layer.Comm
{
    public class DraftMessageRcptDataLayer : BaseLayer<DraftMessageRcpt>
    {
        public DraftMessageRcptDataLayer()
        {
        }
    }
}
