/*
 * Shows alert dialogs built from the RS_NotificationAlert layout, with a state icon, a header, a
 * scrollable message and an OK button. The two shorter overloads use the state enum's name as the
 * header and forward to the full overloads. The full overloads build and show the dialog, and the
 * one with an Action runs it when OK is pressed. The most recently created dialog is kept in the
 * static RS_Dialog property and cleared when OK is pressed.
 */
using System;

using Android.App;
using Android.Text.Method;
using Android.Views;
using Android.Widget;


using SELDANOR.MobileApps.Data.Base;
using ClientEnums = SELDANOR.MobileApps.Data.Base.ClientEnums;

namespace SELDANOR.MobileApps.UI.Controls
{
    public static class RS_Notification
    {
        /// <summary>
        /// Holds only the last dialog created by the full overloads. Pressing OK on any
        /// notification sets it to null, even while a later one is still open.
        /// </summary>
        public static Dialog RS_Dialog { get; set; }

        public static void CreateAlertNotification(Activity activity, Enum notificationState, String notificationMessage)
        {

            try
            {
                // The header is the enum member's name; for example, Warning gives "Warning". A
                // null state throws here, and the exception is logged.
                CreateAlertNotification(activity, notificationState, notificationState.ToString(), notificationMessage);
            }
            catch (Exception e)
            {
                String info = "Error in SELDANOR.MobileApps.UI.Controls.RS_Notification.CreateAlertDetailsNotification (1): "+ e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(info, true);
            }

        }

        public static void CreateAlertNotification(Activity activity, Enum notificationState, String notificationMessage, Action action)
        {

            try
            {
                // Same as the overload above, but the Action is forwarded so that it runs when OK
                // is pressed.
                CreateAlertNotification(activity, notificationState, notificationState.ToString(), notificationMessage, action);
            }
            catch (Exception e)
            {
                String info = "Error in SELDANOR.MobileApps.UI.Controls.RS_Notification.CreateAlertNotification (2): "+ e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(info, true);
            }

        }



        public static void CreateAlertNotification(Activity activity, Enum notificationState, String notificationDescription, String notificationMessage)
        {

            try
            {

                // Inflated without a parent. The icon, text views and OK button are all looked up
                // inside this view.
                View notificationAlert = activity.LayoutInflater.Inflate(Resource.Layout.RS_NotificationAlert, null);
  
                ImageView notificationState_ImageView = notificationAlert.FindViewById<ImageView>(Resource.Id.notificationState_ImageView);

                // Enum.Equals matches only the same enum type and value, so states from another
                // enum never match. Any unmatched state leaves the layout's default image.
                if (notificationState.Equals(ClientEnums.Notification_State.Information))
                {
                    notificationState_ImageView.SetImageResource(Resource.Drawable.Information_);
                }
                else if (notificationState.Equals(ClientEnums.Notification_State.Warning))
                {
                    notificationState_ImageView.SetImageResource(Resource.Drawable.Warning_);
                }
                else if (notificationState.Equals(ClientEnums.Notification_State.Exception))
                {
                    notificationState_ImageView.SetImageResource(Resource.Drawable.Exception_);
                }

                TextView notificationDescription_TextView = notificationAlert.FindViewById<TextView>(Resource.Id.headerDescription_TextView);

                notificationDescription_TextView.Text = notificationDescription;

                TextView notificationMessage_TextView = notificationAlert.FindViewById<TextView>(Resource.Id.messageDescription_TextView);
                // Lets a long message scroll within the text view.
                notificationMessage_TextView.MovementMethod = new ScrollingMovementMethod();
                notificationMessage_TextView.Text = notificationMessage;

                // RS_Dialog.CreateMainDialog wraps the view. Show is called next, so the method
                // returns with the alert visible.
                Android.App.Dialog notificationDialog_ = SELDANOR.MobileApps.UI.Controls.RS_Dialog.CreateMainDialog(activity, notificationAlert);

                notificationDialog_.Show();

                Button notificationOK_Button = notificationAlert.FindViewById<Button>(Resource.Id.notificationOK_Button);
                // The OK handler is attached after Show. It dismisses the dialog and clears
                // RS_Dialog.
                notificationOK_Button.Click += delegate { notificationDialog_.Dismiss(); RS_Dialog = null; };

                // If anything fails before this line, RS_Dialog keeps its previous value.
                RS_Dialog = notificationDialog_;

            }
            catch (Exception e)
            {
                String info = "Error in SELDANOR.MobileApps.UI.Controls.RS_Notification.CreateAlertDetailsNotification (3): "+ e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(info, true);
            }

        }
        

        /// <summary>
        /// Builds the same dialog as the overload without an Action; only the OK handler differs.
        /// </summary>
        public static void CreateAlertNotification(Activity activity, Enum notificationState, String notificationDescription, String notificationMessage, Action action)
        {
            try
            {
               
                View notificationAlert = activity.LayoutInflater.Inflate(Resource.Layout.RS_NotificationAlert, null);
                ImageView notificationState_ImageView = notificationAlert.FindViewById<ImageView>(Resource.Id.notificationState_ImageView);

                if (notificationState.Equals(ClientEnums.Notification_State.Information))
                {
                    notificationState_ImageView.SetImageResource(Resource.Drawable.Information_);
                }
                else if (notificationState.Equals(ClientEnums.Notification_State.Warning))
                {
                    notificationState_ImageView.SetImageResource(Resource.Drawable.Warning_);
                }
                else if (notificationState.Equals(ClientEnums.Notification_State.Exception))
                {
                    notificationState_ImageView.SetImageResource(Resource.Drawable.Exception_);
                }

                TextView notificationDescription_TextView = notificationAlert.FindViewById<TextView>(Resource.Id.headerDescription_TextView);

                notificationDescription_TextView.Text = notificationDescription;

                TextView notificationMessage_TextView = notificationAlert.FindViewById<TextView>(Resource.Id.messageDescription_TextView);
                notificationMessage_TextView.MovementMethod = new ScrollingMovementMethod();
                notificationMessage_TextView.Text = notificationMessage;

                Android.App.Dialog notificationDialog_ = SELDANOR.MobileApps.UI.Controls.RS_Dialog.CreateMainDialog(activity, notificationAlert);

                notificationDialog_.Show();

                Button notificationOK_Button = notificationAlert.FindViewById<Button>(Resource.Id.notificationOK_Button);
                // On OK, the handler dismisses the dialog, runs the optional action, then clears
                // RS_Dialog. An exception from the action escapes the handler, because this catch
                // block no longer applies when it runs.
                notificationOK_Button.Click += delegate
                {
                    notificationDialog_.Dismiss();
                    if (action != null)
                    {
                        action();
                    }

                    RS_Dialog = null;
                };
                // Assigned after Show, replacing any earlier notification's dialog.
                RS_Dialog = notificationDialog_;
            }
            catch (Exception e)
            {
                String info = "Error in SELDANOR.MobileApps.UI.Controls.RS_Notification.CreateAlertDetailsNotification (4): "+ e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(info, true);
            }

        }

     

    }

   
}
