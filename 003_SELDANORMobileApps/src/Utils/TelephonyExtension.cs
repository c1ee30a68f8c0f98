/*
 * Extension methods on Activity that hand a phone number to the system dialer or to a messaging
 * app through intents. A null or empty number does nothing, and exceptions are reported through
 * the app's exception layer instead of being thrown.
 */
using System;
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Net;
using Android.Support.V4.Content;
using Android.Content.PM;
using Android.Support.V4.App;

using SELDANOR.MobileApps.Data.Base;

namespace SELDANOR.MobileApps.Utils
{
    /// <summary>
    /// Telephony helpers for calls and text messages.
    /// </summary>
    public static class TelephonyExtension
    {
        /// <summary>
        /// This method call the current phone number.
        /// </summary>
        public static void CallNumber(this Activity activity, string telNumber)
        {
            try
            {
                // On Android 6 and later CALL_PHONE must be granted at runtime. When it is missing
                // the permission is requested with code 0 and no call is placed, so the caller
                // must call again after the user grants it.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.M && ContextCompat.CheckSelfPermission(activity, Manifest.Permission.CallPhone) != Permission.Granted)
                {
                    ActivityCompat.RequestPermissions(activity, new String[] { Manifest.Permission.CallPhone }, 0);
                }
                else
                {
                    if (!string.IsNullOrEmpty(telNumber))
                    {
                        // ACTION_CALL starts the call immediately rather than only showing the
                        // number in the dialer, which is why the permission above is required.
                        Intent callIntent = new Intent(Intent.ActionCall);
                        callIntent.SetData(Android.Net.Uri.Parse("tel:" + telNumber));
                        activity.StartActivity(callIntent);
                    }
                }
            }
            catch (Exception ex)
            {
                string err_msg = "Error in SELDANOR.MobileApps.UI.Controls.RS_CallApp.CallNumber: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(err_msg, true);
            }
        }

        /// <summary>
        /// Opens the messaging app to send a SMS message to the given number.
        /// </summary>
        public static void SendMessage(this Activity activity, string telNumber)
        {
            try
            {
                if (!String.IsNullOrEmpty(telNumber))
                {
                    // ACTION_SENDTO with an smsto: URI opens a messaging app with the recipient
                    // filled in and leaves sending to the user, so no permission check is done
                    // here.
                    Intent smsIntent = new Intent(Intent.ActionSendto);
                    smsIntent.SetData(Android.Net.Uri.Parse("smsto:" + telNumber));
                    activity.StartActivity(smsIntent);
                }
            }
            catch (Exception ex)
            {
                string err_msg = "Error in SELDANOR.MobileApps.UI.Controls.RS_CallApp.SendMessage: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(err_msg, true);
            }
        }
    }
}
