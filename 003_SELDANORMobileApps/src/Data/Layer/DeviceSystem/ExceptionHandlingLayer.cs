/*
 * Writes error messages to the Android log and, when the device configuration allows it, stores
 * them as ErrorLogs records through the base layer's SaveRecord. It also loads the stored error
 * records into BaseSystemData.ExceptionHandlingData. The notification overloads run their
 * log-and-save steps while holding LockEHObject, so concurrent callers on one instance write one
 * at a time. Failures inside this class go straight to the Android log rather than back through
 * CreateExceptionNotification.
 */
using System;
using System.Collections.Generic;

using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;

namespace SELDANOR.MobileApps.Data.Layer.DeviceSystem
{
    public class ExceptionHandlingLayer : BaseLayer<ErrorLogs>
    {
        /// <summary>
        /// The CreateExceptionNotification overloads lock on this object, so replacing it while a
        /// call holds the old one lets a second writer in at once.
        /// </summary>
        public object LockEHObject
        {
            get { return lockEHObject; }
            set { lockEHObject = value; }
        }
        /// <summary>
        /// Each instance gets its own lock object, so two separate ExceptionHandlingLayer instances
        /// do not exclude each other.
        /// </summary>
        private object lockEHObject = new object();

        #region Constructor
        public ExceptionHandlingLayer()
        {
        }

        #endregion

        #region GetData

        /// <summary>
        /// Returns true whenever the query yields a non-null list. An empty list also counts as
        /// success and replaces the shared error data. On an exception the result stays false.
        /// </summary>
        public bool GetExceptionNotificationDataFromLocalStorage()
        {
            bool getResult = false;
            try
            {
                List<ErrorLogs> exceptionNotificationInstance = GetRecordsBySQLQuery(GlobalConstants.getErrorsSQLCondition);
                if (exceptionNotificationInstance != null)
                {
                    BaseSystemData.ExceptionHandlingData = exceptionNotificationInstance;
                    getResult = true;
                }
                else
                {
                    getResult = false;
                }
            }
            catch (Exception ex)
            {
                // The error goes only to the Android log, so a failed load never tries to store a
                // new error record.
                Android.Util.Log.Error("SELDANOR.MobileApps.Data.DataLayer.DeviceSystem.ExceptionHandlingLayer.CreateExceptionNotification", ex.Message);
            }
            return getResult;
        }

        #endregion

        #region ExceptionHandling

        /// <summary>
        /// The message always reaches the Android log. It is stored only when saveOnLocalStorage is
        /// set, DeviceData is loaded with CreateErrorLogs enabled, and the message is not null or
        /// whitespace. Exceptions are caught here and never reach the caller.
        /// </summary>
        public void CreateExceptionNotification(string exceptionMessage, bool saveOnLocalStorage)
        {
            bool lockTaken = false;
            try
            {
                // The ref flag is set only once the lock is really held, so the finally block
                // releases it only in that case.
                System.Threading.Monitor.Enter(LockEHObject, ref lockTaken);
                Android.Util.Log.Error("System5", exceptionMessage);
                if (saveOnLocalStorage)
                {
                    // While DeviceData is still null, nothing is stored even when saving was
                    // requested.
                    if ((BaseSystemData.DeviceData != null) && (BaseSystemData.DeviceData.CreateErrorLogs))
                    {
                        if (!string.IsNullOrWhiteSpace(exceptionMessage))
                        {
                            SaveExceptionNotification_LocalStorage(exceptionMessage);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.DeviceSystem.ExceptionHandlingLayer.CreateExceptionNotification: " + ex.Message + Environment.NewLine + ex.StackTrace;
                Android.Util.Log.Error("System 5", errorMessage);
            }
            finally
            {
                if (lockTaken) System.Threading.Monitor.Exit(LockEHObject);
            }
        }

        /// <summary>
        /// Same as the two-argument overload with saveOnLocalStorage set.
        /// </summary>
        public void CreateExceptionNotification(string exceptionMessage)
        {
            CreateExceptionNotification(exceptionMessage, true);
        }

        /// <summary>
        /// Follows the same lock, log and save steps as the two-argument overload.
        /// </summary>
        public void CreateExceptionNotification(string exceptionMessage, Type intendType, int? notificationId, bool saveOnLocalStorage)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(LockEHObject, ref lockTaken);
                Android.Util.Log.Error("System 5", exceptionMessage);
                if (saveOnLocalStorage)
                {
                    if ((BaseSystemData.DeviceData != null) && (BaseSystemData.DeviceData.CreateErrorLogs))
                    {
                        if (!string.IsNullOrWhiteSpace(exceptionMessage))
                        {
                            SaveExceptionNotification_LocalStorage(exceptionMessage);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.DeviceSystem.ExceptionHandlingLayer.CreateExceptionNotification: " + ex.Message + Environment.NewLine + ex.StackTrace;
                Android.Util.Log.Error("System 5", errorMessage);
            }
            finally
            {
                if (lockTaken) System.Threading.Monitor.Exit(LockEHObject);
            }
        }

        /// <summary>
        /// Takes no lock of its own; when called through CreateExceptionNotification, the caller
        /// already holds LockEHObject. A failed save is written to the Android log and swallowed.
        /// </summary>
        public void SaveExceptionNotification_LocalStorage(string exceptionText)
        {
            try
            {
                ErrorLogs errorLogs = new ErrorLogs();
                errorLogs.ExceptionMessage = exceptionText;
                SaveRecord(errorLogs, false);
            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message + Environment.NewLine + ex.StackTrace;
                Android.Util.Log.Error("SELDANOR.MobileApps.Data.DataLayer.DeviceSystem.ExceptionHandlingLayer.SaveExceptionNotification_LocalStorage", errorMessage);
            }
        }

        #endregion
    }
}
