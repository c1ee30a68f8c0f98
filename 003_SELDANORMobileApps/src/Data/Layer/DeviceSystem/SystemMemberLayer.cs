/*
 * Loads and saves the member record. Reading returns the first stored record, or a new empty one
 * when none exists. Saving persists BaseSystemData.MemberDataOnDB, so callers must set that object
 * first. After a failed save, the table is dropped, recreated and written once more.
 */
using System;

using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;

namespace SELDANOR.MobileApps.Data.Layer.DeviceSystem
{
    public class SystemMemberLayer : BaseLayer<SystemMembersOnDB>
    {
        #region Constructor

        public SystemMemberLayer()
        {

        }

        #endregion

        #region GetData

        /// <summary>
        /// Null is returned only when reading or creating the record throws. An empty table yields
        /// a new default instance that is not saved.
        /// </summary>
        public SystemMembersOnDB GetMemberData()
        {

            SystemMembersOnDB memberInstance  = null;
            try
            {
                memberInstance = GetFirstRecord();
                if(memberInstance == null)
                {
                    memberInstance = new SystemMembersOnDB();
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.DeviceSystem.SystemMemberLayer.GetMemberData: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            return memberInstance;
        }

        #endregion

        #region Save Data

        public bool SaveMemberData()
        {
            bool result = false;

            try
            {
                // Without a member object in BaseSystemData, nothing is saved and false is
                // returned.
                if (BaseSystemData.MemberDataOnDB != null)
                {
                    SystemMembersOnDB memberDataOnDB = BaseSystemData.MemberDataOnDB;
                    result = SaveRecord(memberDataOnDB, true);
                    // A failed first save drops and recreates the table, losing all stored rows,
                    // then retries once; the retry's result is returned.
                    if (!result)
                    {
                        DeleteTable();
                        CreateTable();
                        result = SaveRecord(memberDataOnDB, true);
                    }
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.DeviceSystem.SystemMemberLayer.SaveOnLocalStorage: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return result;
        }

        #endregion
    }
}
