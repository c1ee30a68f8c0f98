/*
 * Data layer for new-message recipient records; it relies entirely on the inherited BaseLayer
 * behaviour.
 */
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileData.DataObjects.Comm;

namespace SELDANOR.MobileApps.Data.Layer.Comm
{
    public class NewMessageRcptDataLayer : BaseLayer<NewMessageRcpt>
    {
        public NewMessageRcptDataLayer()
        {
           
        }
    }
}
