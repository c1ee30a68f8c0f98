/*
 * Loads and saves the device configuration kept in BaseSystemData.DeviceData, using the
 * DeviceConfig table through the generic base layer and a recovery copy as backup. GetDeviceData
 * fills the shared value from the table first, then from the recovery copy, and otherwise with a
 * new object; SetDeviceData writes it back. When the recovery copy was used, a shared flag makes
 * the next SetDeviceData clear the table before saving.
 */
using System;
using SQLite;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;

namespace SELDANOR.MobileApps.Data.Layer.DeviceSystem
{
    public class SystemConfigLayer : Base.BaseLayer<DeviceConfig>
    {
        public SystemConfigLayer()
            : base()
        {

        }

        public bool GetDeviceData(string uuid)
        {
            bool status = false;
            try
            {
                // Once DeviceData is set, the call returns true without reading storage, and uuid
                // is not used.
                if (Base.BaseSystemData.DeviceData == null)
                {
                    DeviceConfig deviceData = GetFirstRecord();
                    if (deviceData != null)
                    {
                        Base.BaseSystemData.DeviceData = deviceData;
                        status = true;
                    }
                    else
                    {
                        // The table gave no row, so the recovery layer is tried; the flag set
                        // below makes the next save clear the table first.
                        deviceData = Base.BaseSystemData.RecoverySystemLayer.GetRecoveryDeviceData();
                        if (deviceData != null)
                        {
                            Base.BaseSystemData.DeviceData = deviceData;
                            Base.BaseSystemData.ForceToRemoveOldDeviceDataOnLocalStorage = true;
                            status = true;
                        }
                        else
                        {
                            Console.WriteLine("System Data is not exist on local storage!");
                            // DeviceData is still left non-null here, holding a new config whose
                            // DeviceID is the given uuid, yet the method returns false to show
                            // that nothing was loaded.
                            Base.BaseSystemData.DeviceData = new DeviceConfig() { DeviceID = uuid };
                            status = false;
                        }
                    }
                }
                else
                {
                    status = true;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported to the exception layer and not rethrown, so callers see
                // only the returned status.
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.DeviceSystem.SystemConfigLayer.GetDeviceData: " + ex.Message + Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            return status;
        }

        public bool SetDeviceData()
        {
            bool status = false;
            try
            {
                // Save device data
                DeviceConfig deviceData = BaseSystemData.DeviceData;
                // With no DeviceData there is nothing to write, and the method returns false.
                if (deviceData != null)
                {
                    if (Base.BaseSystemData.ForceToRemoveOldDeviceDataOnLocalStorage == true)
                    {
                        // The flag is cleared right after the delete, so later saves keep the rows
                        // already stored.
                        DeleteAllRecords();
                        Base.BaseSystemData.ForceToRemoveOldDeviceDataOnLocalStorage = false;
                    }
                    status = SaveRecord(deviceData, true);
                    if (status == false)
                    {
                        // If the first save fails, the table is dropped and recreated and the save
                        // is tried once more; a second failure leaves status false.
                        DeleteTable();
                        CreateTable();
                        status = SaveRecord(deviceData, true);
                    }
                    if (status == true)
                    {
                        // The recovery copy is refreshed only after a successful save, so the
                        // fallback in GetDeviceData holds the last stored config.
                        Base.BaseSystemData.RecoverySystemLayer.SetRecoveryDeviceData(deviceData);
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.DeviceSystem.SystemConfigLayer.SaveOnLocalStorage: " + ex.Message + Environment.NewLine + ex.StackTrace;
                Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, true);
            }
            return status;
        }

    }
}
