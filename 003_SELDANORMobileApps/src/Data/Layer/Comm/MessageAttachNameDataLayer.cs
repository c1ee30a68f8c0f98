/*
 * Data layer for MessageAttachName records, adding nothing beyond its BaseLayer behaviour.
 */
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileData.DataObjects.Comm;
namespace SELDANOR.MobileApps.Data.Layer.Comm
{
    public class MessageAttachNameDataLayer : BaseLayer<MessageAttachName> { public MessageAttachNameDataLayer() : base() { } }
}
