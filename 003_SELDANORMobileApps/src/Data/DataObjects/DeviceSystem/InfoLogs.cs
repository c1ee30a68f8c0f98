/*
 * Row type for the SQLite table InfoLogs, holding one informational message with a Guid key and a
 * creation time, laid out field for field like ErrorLogs.
 */
using System;

using SELDANOR.MobileData.Base;
using SQLite;

namespace SELDANOR.MobileApps.Data.DataObjects.DeviceSystem
{
    [TableAttribute("InfoLogs")]
    public class InfoLogs
    {
        #region database fields
        /// <summary>
        /// Each new instance gets its own Guid, so callers need not assign a key before inserting.
        /// </summary>
        private Guid infoHandlingID = Guid.NewGuid(); // Primary Key
        private DateTime creationDate = DateTime.Now;
        private string infoMessage = string.Empty;
        #endregion

        #region getter & setter
        [PrimaryKey, ColumnAttribute("InfoHandlingID")]
        public Guid InfoHandlingID { get { return infoHandlingID; } set { infoHandlingID = value; } }

        [ColumnAttribute("InfoMessage")]
        public string InfoMessage { get { return infoMessage; } set { infoMessage = value; } }

        [ColumnAttribute("CreationDate")]
        public DateTime CreationDate { get { return creationDate; } set { creationDate = value; } }
        #endregion
    }
}
