/*
 * Row type for the SQLite table ErrorLogs, holding one exception message keyed by a Guid and
 * stamped with a creation time.
 */
using System;

using SELDANOR.MobileData.Base;
using SQLite;

namespace SELDANOR.MobileApps.Data.DataObjects.DeviceSystem
{
    [TableAttribute("ErrorLogs")]
    public class ErrorLogs
    {
        #region database fields
        /// <summary>
        /// A fresh Guid is made for every new instance, so inserted rows get distinct keys without
        /// the caller setting one.
        /// </summary>
        private Guid exceptionHandlingID = Guid.NewGuid(); // Primary Key
        /// <summary>
        /// Local time from DateTime.Now, not UTC.
        /// </summary>
        private DateTime creationDate = DateTime.Now;
        private string exceptionMessage = string.Empty;
        #endregion

        #region getter & setter
        [PrimaryKey, ColumnAttribute("ExceptionHandlingID")]
        public Guid ExceptionHandlingID { get { return exceptionHandlingID; } set { exceptionHandlingID = value; } }

        [ColumnAttribute("ExceptionMessage")]
        public string ExceptionMessage { get { return exceptionMessage; } set { exceptionMessage = value; } }

        [ColumnAttribute("CreationDate")]
        public DateTime CreationDate { get { return creationDate; } set { creationDate = value; } }
        #endregion
    }
}
