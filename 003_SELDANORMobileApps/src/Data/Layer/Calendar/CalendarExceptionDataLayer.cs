using System;


using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileData.DataObjects.Calendar;

namespace SELDANOR.MobileApps.Data.Layer.Calendar
{
    /// <summary>
    /// This is a layeroject that works with CalendarExceptionObject as a Domain Object.
    /// </summary>
    public class CalendarExceptionDataLayer : BaseLayer<CalendarException>
    {
        /// <summary>
        /// Adds no behaviour of its own. All storage operations for CalendarException come from
        /// BaseLayer.
        /// </summary>
        public CalendarExceptionDataLayer()
        {
        }
    }
}
