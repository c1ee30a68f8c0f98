/*
 * SystemMembersOnSession keeps in memory the Activity and Fragment currently in use, with no table
 * mapping, while SystemMembersOnDB is a row of the SQLite table SystemMembersOnDB that stores the
 * last selected send group id and the last saved load-config date under a Guid key.
 */
using System;

using Android.App;

using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileData.Base;
using SELDANOR.MobileData.DataObjects;
using SELDANOR.MobileData.DataObjects.Config;
using SQLite;

namespace SELDANOR.MobileApps.Data.DataObjects.DeviceSystem
{
    public class SystemMembersOnSession
    {
        private Activity activeActivity;
        private Fragment activeFragment;

        public Activity ActiveActivity { get { return activeActivity; } set { activeActivity = value; } }
        public Fragment ActiveFragment { get { return activeFragment; } set { activeFragment = value; } }

    }

    [TableAttribute("SystemMembersOnDB")]
    public class SystemMembersOnDB
    {
        private Guid id = Guid.NewGuid(); // Primary Key
        /// <summary>
        /// Guid.Empty until a send group id is stored.
        /// </summary>
        private Guid lastSelectedSendGroupId = Guid.Empty;
        /// <summary>
        /// DateTime.MinValue until a date is saved, so it compares earlier than any real date.
        /// </summary>
        private DateTime lastSavedLoadConfigDate = DateTime.MinValue;

        [PrimaryKey, ColumnAttribute("ID")]
        public Guid ID { get { return id; } set { id = value; } }

        [ColumnAttribute("LastSelectedSendGroupID")]
        public Guid LastSelectedSendGroupID { get { return lastSelectedSendGroupId; } set { lastSelectedSendGroupId = value; } }

        [ColumnAttribute("LastSavedLoadConfigDate")]
        public DateTime LastSavedLoadConfigDate { get { return lastSavedLoadConfigDate; } set { lastSavedLoadConfigDate = value; } }
    }

}
