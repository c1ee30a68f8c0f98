using System;


using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileData.DataObjects.Calendar;
namespace SELDANOR.MobileApps.Data.Layer.Calendar
{
    /// <summary>
    /// This is a layeroject that works with newCalendarException as a Domain Object.
    /// </summary>
    public class NewCalendarExceptionDataLayer : BaseLayer<NewCalendarException>
    {
        /// <summary>
        /// Adds no behaviour of its own. All storage operations for NewCalendarException come from
        /// BaseLayer.
        /// </summary>
        public NewCalendarExceptionDataLayer()
        {
        }
    }
}
