/*
 * Builds timestamped InfoLogs records and stores them, one at a time or as a batch, through the
 * base layer. It also loads the stored records, either into BaseSystemData.InformationHandlingData
 * or as a returned list. Writes run under LockIHObject. Failures are passed to
 * BaseSystemData.ExceptionLayer.CreateExceptionNotification with saving requested, so they can end
 * up as stored error records. Of the save paths, only AddToInfoLogs checks
 * DeviceData.CreateInfoLogs; SaveInfoLogOnLocalStorage and SaveInfoLogs store regardless of that
 * setting.
 */
using System;
using System.Collections.Generic;

using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;


namespace SELDANOR.MobileApps.Data.Layer.DeviceSystem
{
    public class InformationHandlingLayer : BaseLayer<InfoLogs>
    {
        /// <summary>
        /// Monitor.Enter and Monitor.Exit both read this property, so they only pair correctly
        /// while it keeps returning the same object.
        /// </summary>
        public object LockIHObject
        {
            get { return lockIHObject; }
            set { lockIHObject = value; }
        }
        private object lockIHObject = new object();

        #region Constructor
        public InformationHandlingLayer()
        {

        }
        #endregion

        #region GetData

        /// <summary>
        /// Returns true for any non-null query result, including an empty one, which then replaces
        /// the shared info data. On an exception it returns false and the shared data is left
        /// unchanged.
        /// </summary>
        public bool SetInfoLogsFromLocalStorage()
        {
            bool getResult = false;
            try
            {
                List<InfoLogs> infoLogInstance = GetRecordsBySQLQuery(GlobalConstants.getInfoSQLCondition);
                if (infoLogInstance != null)
                {
                    BaseSystemData.InformationHandlingData = infoLogInstance;
                    getResult = true;
                }
                else
                {
                    getResult = false;
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.DeviceSystem.InformationHandlingLayer.SetInfoLogsFromLocalStorage: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            return getResult;
        }

        /// <summary>
        /// Returns whatever the query yields. The initial empty list is returned only if the query
        /// throws.
        /// </summary>
        public List<InfoLogs> GetInfoLogsFromLocalStorage()
        {
            List<InfoLogs> infoLogList = new List<InfoLogs>();

            try
            {
                infoLogList = GetRecordsBySQLQuery(GlobalConstants.getInfoSQLCondition);
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.DeviceSystem.InformationHandlingLayer.GetInfoLogsFromLocalStorage: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }

            return infoLogList;
        }

        #endregion
        #region InfoHandling

        /// <summary>
        /// Skips null, empty and whitespace-only messages. The new record gets the current local
        /// time from CreateBaseInfoLog.
        /// </summary>
        public void SaveInfoLogOnLocalStorage(string informationLogMessage)
        {
            try
            {
                System.Threading.Monitor.Enter(LockIHObject);
                if (!string.IsNullOrWhiteSpace(informationLogMessage))
                {
                    InfoLogs infoLog = CreateBaseInfoLog(informationLogMessage);
                    if (infoLog != null)
                    {
                        SaveRecord(infoLog, true);
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.DeviceSystem.InformationHandlingLayer.SaveInfoLogOnLocalStorage: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            finally
            {
                System.Threading.Monitor.Exit(LockIHObject);
            }
        }

        /// <summary>
        /// Copies the incoming list while holding the lock and saves the copy, so changes the
        /// caller makes to its own list later are not seen. A null argument makes the List
        /// constructor throw, which is reported, and the method returns false. An empty list
        /// returns false without saving.
        /// </summary>
        public bool SetInfoLogToLocalStorage(List<InfoLogs> infoLogs)
        {
            bool result = false;
            try
            {
                System.Threading.Monitor.Enter(LockIHObject);

                List<InfoLogs> lstInfoLog = new List<InfoLogs>(infoLogs);
                if ((lstInfoLog != null) && (lstInfoLog.Count > 0))
                {
                    result = SaveRecordsWithChildren(lstInfoLog);
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.DeviceSystem.InformationHandlingLayer.SetInfoLogToLocalStorage: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            finally
            {
                System.Threading.Monitor.Exit(LockIHObject);
            }
            return result;
        }

        /// <summary>
        /// Returns null for a null or empty message. A whitespace-only message still produces a
        /// record here, unlike in SaveInfoLogOnLocalStorage. CreationDate uses local time.
        /// </summary>
        public InfoLogs CreateBaseInfoLog(string informationLogMessage)
        {
            InfoLogs infoLog = null;
            try
            {
                if (!String.IsNullOrEmpty(informationLogMessage))
                {
                    infoLog = new InfoLogs();
                    infoLog.InfoMessage = informationLogMessage;
                    infoLog.CreationDate = DateTime.Now;
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.DeviceSystem.InformationHandlingLayer.CreateBaseInfoLog: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            return infoLog;
        }

        /// <summary>
        /// Does nothing and returns false unless DeviceData is loaded with CreateInfoLogs enabled.
        /// It appends the new entry to the caller's own list, then, if saving was requested, saves
        /// the whole list, including earlier entries. For example, three calls with false followed
        /// by one with true save all four records. The list is left unchanged after saving, and the
        /// result stays false when no save is requested.
        /// </summary>
        public bool AddToInfoLogs(List<InfoLogs> infoLogs, string informationLogMessage, bool recordToSaveOnLocalStorage)
        {
            bool result = false;
            try
            {
                if ((BaseSystemData.DeviceData != null) && (BaseSystemData.DeviceData.CreateInfoLogs))
                {
                    if (!String.IsNullOrEmpty(informationLogMessage))
                    {
                        InfoLogs infoLog = CreateBaseInfoLog(informationLogMessage);
                        if ((infoLog != null) && (infoLogs != null))
                        {
                            infoLogs.Add(infoLog);
                        }
                    }
                    if (recordToSaveOnLocalStorage)
                    {
                        if ((infoLogs != null) && (infoLogs.Count > 0))
                        {
                            result = SetInfoLogToLocalStorage(infoLogs);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.DeviceSystem.InformationHandlingLayer.AddInfoLogToTheList: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            return result;
        }

        /// <summary>
        /// A null or empty list returns false without taking the lock; otherwise it is the same as
        /// SetInfoLogToLocalStorage.
        /// </summary>
        public bool SaveInfoLogs(List<InfoLogs> infoLogs)
        {
            bool result = false;
            try
            {
                if ((infoLogs != null) && (infoLogs.Count > 0))
                {
                    result = SetInfoLogToLocalStorage(infoLogs);
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.DeviceSystem.InformationHandlingLayer.SaveInfoLogs: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            return result;
        }
        #endregion
    }
}
