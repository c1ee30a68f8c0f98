/*
 * Turns a SystemNotification into a posted Android notification whose tap opens MainActivity. The
 * intent carries IntendName under the extra key "MainActivityFragment". ServiceId serves as both
 * the PendingIntent request code and the notification id. A later call with the same ServiceId
 * therefore replaces the earlier notification, and UpdateCurrent refreshes the extra. The method
 * returns true only after Notify has run. Any failure is logged and yields false.
 */
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;
using System;

using Android.App;
using Android.Content;
using Android.Util;
using Android.Widget;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace SELDANOR.MobileApps.Services.Hybrid
{
    /// <summary>
    /// Class for Create and Show Android Notification
    /// </summary>
    public static class NotificationService
    {
        /// <summary>
        /// Creat Android Notification
        /// </summary>
        /// <param name="mainActivity"></param>
        /// <param name="systemNotification_"></param>
        /// <returns></returns>
        public static bool SetAndroidNotifications(MainActivity mainActivity, SystemNotification systemNotification_)
        {
            bool notificationFlag = false;
            try
            {
                // A null notification skips all work and returns false.
                if (systemNotification_ != null)
                {
                    // Get the Android Notification Manager
                    NotificationManager notificationManager = (NotificationManager)Android.App.Application.Context.GetSystemService(Context.NotificationService);
                    Intent intent = new Intent(mainActivity, typeof(MainActivity));
                    intent.PutExtra("MainActivityFragment", systemNotification_.IntendName);
                    // Request codes are matched per ServiceId. With UpdateCurrent, an existing
                    // PendingIntent with that code gets the new extra instead of a second intent
                    // being created.
                    PendingIntent pendingIntent = PendingIntent.GetActivity(mainActivity, systemNotification_.ServiceId, intent, PendingIntentFlags.UpdateCurrent);
                    // BigTextStyle shows the full text when the notification is expanded.
                    // AutoCancel removes the notification once it is tapped.
                    Notification notification = new Notification.Builder(mainActivity)
                                    .SetContentTitle("System5Mobile")
                                    .SetContentText(systemNotification_.NotificationText)
                                    .SetSmallIcon(Resource.Drawable.Mobile)
                                    .SetContentIntent(pendingIntent)
                                    .SetStyle(new Notification.BigTextStyle().BigText(systemNotification_.NotificationText))
                                    .SetAutoCancel(true)
                                    .Build();
                    // Passing the same id as the request code keeps each service at one visible
                    // notification.
                    notificationManager.Notify(systemNotification_.ServiceId, notification);
                    notificationFlag = true;
                }
            }
            catch (Exception ex)
            {
                // Errors are written only to the Android log and are not passed to the exception
                // layer used elsewhere.
                string message = ex.Message + System.Environment.NewLine + ex.StackTrace;
                Log.Error("SELDANOR.MobileApps.Data.Base.BaseDataLayer.SetAndroidNotifications", message);
            }
            return notificationFlag;
        }
    }
}
