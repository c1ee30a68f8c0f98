/*
 * Receives broadcasts sent for one action string and turns each one into a ReceivedFromService
 * event for UI code. OnReceive reads the module, action, serialized data and toast flag extras,
 * logs the module name, and raises the event while holding a per-receiver lock. Deliveries on one
 * receiver are therefore handled one at a time, and subscribers run inside that lock. Errors go to
 * the shared exception layer, with the Android log as a fallback.
 */
using Android.App;
using Android.Util;
using Android.Content;
using System;
using System.Threading;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;
using static SELDANOR.MobileApps.Data.Base.ClientEnums;

namespace SELDANOR.MobileApps.Services.Backround
{
    /// <summary>
    /// Registered through attributes and not exported, so only broadcasts from within the app can
    /// reach it under the filtered action.
    /// </summary>
    [BroadcastReceiver(Enabled = true, Exported = false)]
    [IntentFilter(new[] { "system5mobile.broadcastreceiver.System5Receiver" })]
    public class ServiceBroadcastReceiver : BroadcastReceiver
    {
        #region Events

        // Raised once per received broadcast with the unpacked extras; nothing is raised while no
        // handler is attached.
        public event EventHandler<BroadcastReceiverObject> ReceivedFromService;

        #endregion

        object broadcastReceiverLockObject = new object();
        public object BroadcastReceiverLockObject
        {
            // Recreates the lock object if it is ever null, so Monitor always gets a non-null
            // object.
            get
            {
                if (broadcastReceiverLockObject == null)
                {
                    broadcastReceiverLockObject = new object();
                }
                return broadcastReceiverLockObject;
            }
        }

        #region BroadcastReceiver

        /// <summary>
        /// Handle the incoming Broadcast that our Service has been started
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="intent">Intent.</param>
        public override void OnReceive(Context context, Intent intent)
        {
            bool lockTaken = false;
            try
            {
                // The lockTaken form lets the finally block release the lock only if it was really
                // acquired, even when Enter is interrupted by an exception.
                Monitor.Enter(BroadcastReceiverLockObject, ref lockTaken);

                // Missing extras fall back to 0 for module and action, false for the flag, and
                // null for the data string.
                int serviceModule = intent.GetIntExtra("module", 0);
                int serviceAction = intent.GetIntExtra("action", 0);
                string serializedData = intent.GetStringExtra("serializedData");
                bool receiveToastNotificationToUI = intent.GetBooleanExtra("receiveToastNotificationToUI", false);

                try //for debugging purposes.
                {
                    // The cast only feeds the log line: an int with no matching Service_UI_Area
                    // name prints as its number, and any failure here is swallowed so it cannot
                    // stop delivery.
                    Service_UI_Area SUIA = (Service_UI_Area)serviceModule;
                    string serviceItemName = SUIA.ToString();
                    Log.Info("System5 ServiceBroadcastReceiver - SELDANOR.MobileApps.Services.Backround.ServiceBroadcastReceiver.OnReceive: " + serviceItemName, DateTime.Now.ToString()); 
                }
                catch 
                { 
                }
               
                //Send data to who is listening:
                OnReceivedFromService(serviceModule, serviceAction, serializedData, receiveToastNotificationToUI);
            }
            catch (Exception exp)
            {
                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.ServiceBroadcastReceiver.OnReceive: ", exp);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(BroadcastReceiverLockObject);
                }
            }
        }

        #endregion

        #region Event Handlers

        protected void OnReceivedFromService(int module, int action, string serializedData, bool receiveToastNotificationToUI)
        {
            try
            {
                if (ReceivedFromService != null)
                {
                    // The four values are packed into one event argument, so handlers receive them
                    // together.
                    BroadcastReceiverObject mExchObj = new BroadcastReceiverObject();
                    mExchObj.Module = module;
                    mExchObj.Action = action;
                    mExchObj.SerializedData = serializedData;
                    mExchObj.ReceiveToastNotificationToUI = receiveToastNotificationToUI;
                    ReceivedFromService(this, mExchObj);
                }
            }
            catch (Exception exp)
            {
                ExceptionHandling("Error in SELDANOR.MobileApps.Services.Backround.ServiceBroadcastReceiver.OnReceivedFromService: ", exp);
            }
        }

        #endregion

        #region Exception Handling

        // Reports through the shared exception layer; if that throws, the reporting failure's own
        // message goes to the Android error log, and a failure there is ignored.
        protected void ExceptionHandling(string area, Exception exp)
        {
            try
            {
                string completeErrorMessage = area + exp.Message + System.Environment.NewLine + exp.StackTrace;
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(completeErrorMessage, true);
            }
            catch (Exception exp_)
            {
                try
                {
                    string completeErrorMessage = exp_.Message + System.Environment.NewLine + exp_.StackTrace;
                    Log.Error("SELDANOR.MobileApps.Services.Backround.ServiceBroadcastReceiver.ExceptionHandling", completeErrorMessage);
                }
                catch
                { 
                }
            }
        }

        #endregion
    }
}
