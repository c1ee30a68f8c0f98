/*
 * Declares the data layer for AddrBooks records. It adds only an empty constructor, so all of its
 * storage behaviour comes from BaseLayer<AddrBooks>.
 */
using SELDANOR.MobileData.Enums;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileData.DataObjects;
using SELDANOR.MobileData.DataObjects.Config;
using SELDANOR.MobileData.DataObjects.Books;
using SELDANOR.MobileApps.Data.Layer.DeviceSystem;
using SELDANOR.MobileApps.Services.Hybrid;

namespace SELDANOR.MobileApps.Data.Layer.Config
{
    public class AddrBooksDataLayer : BaseLayer<AddrBooks>
    {
        #region Methods
        public AddrBooksDataLayer()
        {
        }
        #endregion Methods
    }
}
