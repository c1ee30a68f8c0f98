/*
 * Plain data holders for messages passed inside the app: BroadcastReceiverObject carries a module
 * number, an action number, serialized data as text and an optional toast text with its flag, and
 * SystemNotification carries a notification text, an intent name and a service id. Neither class
 * checks or converts any value; every property reads and writes its field directly.
 */
using System;

namespace SELDANOR.MobileApps.Data.DataObjects.DeviceSystem
{
    public class BroadcastReceiverObject
    {
        /// <summary>
        /// Actions that bring data for the screen: the data loaded from the local storage, or new and
        /// changed data from the web service; the values are those of ClientEnums.ServiceAction.
        /// </summary>
        public enum BroadcastAction
        {
            NewDataDelivered = (int)SELDANOR.MobileApps.Data.Base.ClientEnums.ServiceAction.Task_LAD_TRUE,
            UpdateCurrentDataInBackground = (int)SELDANOR.MobileApps.Data.Base.ClientEnums.ServiceAction.Task_WCF_Ad_TRUE
        }

        private int module;
        /// <summary>
        /// Stored as a plain int, so it can hold values outside BroadcastAction; compare it with a
        /// BroadcastAction member by casting that member to int.
        /// </summary>
        private int action;
        private string serializedData = string.Empty;
        private bool receiveToastNotificationToUI = false;
        private string notificationText = string.Empty;

        public int Module { get { return module; } set { module = value; } }
        public int Action { get { return action; } set { action = value; } }
        public string SerializedData { get { return serializedData; } set { serializedData = value; } }
        public bool ReceiveToastNotificationToUI { get { return receiveToastNotificationToUI; } set { receiveToastNotificationToUI = value; } }
        public string NotificationText { get { return notificationText; } set { notificationText = value; } }
    }

        public class SystemNotification
    {
        private string notificationText = string.Empty;
        private string intendName;
        /// <summary>
        /// Stays 100 unless a caller sets another id.
        /// </summary>
        private int serviceId = 100;

        public string NotificationText { get { return notificationText; } set { notificationText = value; } }
        public string IntendName { get { return intendName; } set { intendName = value; } }
        public int ServiceId { get { return serviceId; } set { serviceId = value; } }
    }
}
