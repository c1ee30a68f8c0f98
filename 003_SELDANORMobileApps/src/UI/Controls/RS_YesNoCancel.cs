using System;

using Android.App;
using Android.Widget;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Content.Res;
using Android.Graphics;

using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileApps.UI;

namespace SELDANOR.MobileApps.UI.Controls
{
    /// <summary>
    /// This class is used to call default Yes/No/Cancel controls which are required throughout the RS Mobile Apps
    /// </summary>
    public static class RS_YesNoCancel
    {
        /// <summary>
        /// This C# method is used to inflate the Yes/No/Cancel Notification control to display an alert requesting a Yes/No/Cancel action
        /// </summary>
        /// <param name="activity">The non-fragment activity that contains the calls to generate the notification</param>
        /// <param name="showCancel">Displays the Cancel button if set to true, otherwise it will hide the Cancel button</param>
        /// <param name="notificationState">The notification state to determine what image is shown</param>
        /// <param name="notificationMessage">The message to be easily added to be displayed instead of having to use a seperate finds function</param>
        /// <returns>Returns the Notification layout which can then be set into the alert dialog</returns>
        public static View CreateYesNoCancelView(Activity activity, bool showCancel, System.Enum notificationState, string notificationMessage)
        {
            // Stays null if inflation fails. A failure after inflation returns a partly filled
            // view rather than null.
            View yesNoCancelNotification = null;

            try
            {
                yesNoCancelNotification = activity.LayoutInflater.Inflate(Resource.Layout.RS_UI_Control_YesNoCancel, null);

                //Set notification description
                TextView _notificationDescription = yesNoCancelNotification.FindViewById<TextView>(Resource.Id.alertNotificationTitleText);
                // The title shows the enum name from ToString, such as the state name itself,
                // because this overload takes no separate description.
                _notificationDescription.Text = notificationState.ToString();

                //Set notification image
                ImageView _notificationImage = yesNoCancelNotification.FindViewById<ImageView>(Resource.Id.alertNotificationImage);
                
                // Only the three Notification_State values change the icon. Any other enum value
                // leaves the layout's default image.
                if (((System.Enum)notificationState).Equals(SELDANOR.MobileApps.Data.Base.ClientEnums.Notification_State.Information))
                {
                    _notificationImage.SetImageResource(Resource.Drawable.RS_UI_Alert_Notification_Icon_Information);
                }
                else if (((System.Enum)notificationState).Equals(SELDANOR.MobileApps.Data.Base.ClientEnums.Notification_State.Warning))
                {
                    _notificationImage.SetImageResource(Resource.Drawable.RS_UI_Alert_Notification_Icon_Warning);
                }
                else if (((System.Enum)notificationState).Equals(SELDANOR.MobileApps.Data.Base.ClientEnums.Notification_State.Exception))
                {
                    _notificationImage.SetImageResource(Resource.Drawable.RS_UI_Alert_Notification_Icon_Exclamation);
                }

                //Set notification message
                TextView _notificationMessage = yesNoCancelNotification.FindViewById<TextView>(Resource.Id.alertNotificationBodyText);
                _notificationMessage.Text = notificationMessage;


                // With showCancel false the Cancel button is collapsed, and new layout parameters
                // right-align the button found by the alertNotificationNO id. With showCancel true
                // the layout is left as inflated.
                if (!showCancel)
                {
                    //Change Yes button container and remove margins
                    Button _buttonCancel = yesNoCancelNotification.FindViewById<Button>(Resource.Id.alertNotificationCANCEL);
                    _buttonCancel.Visibility = ViewStates.Gone;

                    Button _buttonYes = yesNoCancelNotification.FindViewById<Button>(Resource.Id.alertNotificationNO);

                    // The height of 150 is in raw pixels. The description overload converts 50 dp
                    // instead, so button height differs between the two overloads on most screen
                    // densities.
                    var _yesLayout = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, 150);
                    // The new LayoutParams replace any rules and margins the XML gave this button;
                    // only right alignment and the height remain.
                    _yesLayout.AddRule(LayoutRules.AlignParentRight);
                    _buttonYes.LayoutParameters = _yesLayout;
                }
            }
            catch (Exception CreateYesNoCancelViewException)
            {
                string _errorMessage = "Error in RS.MobileApps.UI.Controls.RS_YesNoCancel.CreateAlertNotification: " + CreateYesNoCancelViewException.Message + 
                    System.Environment.NewLine + CreateYesNoCancelViewException.StackTrace; 
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(_errorMessage, true);
            }

            return yesNoCancelNotification;
        }



        /// <summary>
        /// This C# method is used to inflate the Yes/No/Cancel Notification control to display an alert requesting a Yes/No action with a description
        /// </summary>
        /// <param name="activity">The non-fragment activity that contains the calls to generate the notification</param>
        /// <param name="showCancel">Displays the Cancel button if set to true, otherwise it will hide the Cancel button</param>
        /// <param name="notificationState">The notification state to determine what image is shown</param>
        /// <param name="description">The alert notification description which displays the alert header</param>
        /// <param name="notificationMessage">The notification message to be easily added to be displayed instead of having to use a seperate finds function</param>
        /// <returns>Returns the Notification layout which can then be set into the alert dialog</returns>
        public static View CreateYesNoCancelView(Activity activity, bool showCancel, System.Enum notificationState, string description, string notificationMessage)
        {
            // Stays null if inflation fails; a failure after inflation returns a partly filled
            // view.
            View yesNoCancelNotification = null;

            try
            {
                yesNoCancelNotification = activity.LayoutInflater.Inflate(Resource.Layout.RS_UI_Control_YesNoCancel, null);

                //Set notification image
                ImageView _notificationImage = yesNoCancelNotification.FindViewById<ImageView>(Resource.Id.alertNotificationImage);
                
                if (((System.Enum)notificationState).Equals(SELDANOR.MobileApps.Data.Base.ClientEnums.Notification_State.Information))
                {
                    _notificationImage.SetImageResource(Resource.Drawable.RS_UI_Alert_Notification_Icon_Information);
                }
                else if (((System.Enum)notificationState).Equals(SELDANOR.MobileApps.Data.Base.ClientEnums.Notification_State.Warning))
                {
                    _notificationImage.SetImageResource(Resource.Drawable.RS_UI_Alert_Notification_Icon_Warning);
                }
                else if (((System.Enum)notificationState).Equals(SELDANOR.MobileApps.Data.Base.ClientEnums.Notification_State.Exception))
                {
                    _notificationImage.SetImageResource(Resource.Drawable.RS_UI_Alert_Notification_Icon_Exclamation);
                }
                
                //Set notification description
                TextView _notificationDescription = yesNoCancelNotification.FindViewById<TextView>(Resource.Id.alertNotificationTitleText);
                _notificationDescription.Text = description;

                //Set notification message
                TextView _notificationMessage = yesNoCancelNotification.FindViewById<TextView>(Resource.Id.alertNotificationBodyText);
                _notificationMessage.Text = notificationMessage;


                if (!showCancel)
                {
                    //Change Yes button container and remove margins
                    Button _buttonCancel = yesNoCancelNotification.FindViewById<Button>(Resource.Id.alertNotificationCANCEL);
                    _buttonCancel.Visibility = ViewStates.Gone;

                    Button _buttonYes = yesNoCancelNotification.FindViewById<Button>(Resource.Id.alertNotificationNO);
                    // Converted from dp, so the button keeps the same physical height on every
                    // screen density.
                    int _buttonHeight = DataUtil.ConvertDpToPx(50);

                    var _yesLayout = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, _buttonHeight);
                    _yesLayout.AddRule(LayoutRules.AlignParentRight);
                    _buttonYes.LayoutParameters = _yesLayout;
                }
            }
            catch (Exception CreateYesNoCancelViewException)
            {
                string _errorMessage = "Error in RS.MobileApps.UI.Controls.RS_YesNoCancel.CreateAlertNotification: " + CreateYesNoCancelViewException.Message + 
                    System.Environment.NewLine + CreateYesNoCancelViewException.StackTrace; 
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(_errorMessage, true);
            }

            return yesNoCancelNotification;
        }


        /// <summary>
        /// Shows a Yes/No dialog and executes the matching action once a button is pressed
        /// </summary>
        /// <param name="parentActivity">The activity that contains the calls to generate the dialog</param>
        /// <param name="notificationState">The notification state to determine what image is shown</param>
        /// <param name="text">The notification message</param>
        /// <param name="firstAction">The action executed when Yes is pressed</param>
        /// <param name="secondAction">The action executed when No is pressed</param>
        public static void CreateOKCancelDialogAndDoAction(Activity parentActivity, System.Enum notificationState, string text, System.Action firstAction, System.Action secondAction = null)
        {
            try
            {
                // showCancel is false, so only the two buttons under the NO and YES ids remain on
                // screen.
                View yesNoCancelNotification = RS_YesNoCancel.CreateYesNoCancelView(parentActivity, false, notificationState, text);

                // A null view from CreateYesNoCancelView makes FindViewById below throw. That
                // exception is caught and reported after the dialog has already been shown.
                Dialog yesNoDialog = RS_Dialog.CreateMainDialog(parentActivity, yesNoCancelNotification);
                yesNoDialog.Show();

                //Cancel Dialog
                Button _buttonNo = yesNoCancelNotification.FindViewById<Button>(Resource.Id.alertNotificationNO);
                // The No action runs before Dismiss, so an exception from secondAction leaves the
                // dialog open.
                _buttonNo.Click += (buttonNoSender, buttonNoEventArgs) =>
                {
                    secondAction?.Invoke();
                    yesNoDialog.Dismiss();
                };

                //Yes Dialog
                Button _buttonYes = yesNoCancelNotification.FindViewById<Button>(Resource.Id.alertNotificationYES);
                // Actions are null-checked, so a null action just closes the dialog.
                _buttonYes.Click += (buttonYesSender, buttonYesEventArgs) =>
                {
                    firstAction?.Invoke();
                    yesNoDialog.Dismiss();
                };

                //Cancel Alert Dialog
                yesNoDialog.CancelEvent += (buttonYesSender, buttonYesEventArgs) =>
                {
                    yesNoDialog.Dismiss();
                };
            }
            catch (Exception cancelYesNoDialogException)
            {
                string _errorMessage = "Error in RS.MobileApps.UI.Controls.RS_YesNoCancel.CreateOKCancelDialogAndDoAction: " + cancelYesNoDialogException.Message + 
                    System.Environment.NewLine + cancelYesNoDialogException.StackTrace;
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(_errorMessage, true);
            }
        }


        /// <summary>
        /// Shows a Yes/No dialog with custom button texts and a description and executes the matching action once a button is pressed
        /// </summary>
        /// <param name="parentActivity">The activity that contains the calls to generate the dialog</param>
        /// <param name="okText">The text of the Yes button</param>
        /// <param name="noText">The text of the No button</param>
        /// <param name="notificationState">The notification state to determine what image is shown</param>
        /// <param name="description">The notification header</param>
        /// <param name="text">The notification message</param>
        /// <param name="firstAction">The action executed when Yes is pressed</param>
        /// <param name="secondAction">The action executed when No is pressed</param>
        public static void CreateOKCancelDialogAndDoAction(Activity parentActivity, string okText, string noText, System.Enum notificationState, 
            string description, string text, System.Action firstAction, System.Action secondAction = null)
        {
            try
            {
                // Same flow as the three-text overload, except the header shows the description,
                // not the state name.
                View yesNoCancelNotification = RS_YesNoCancel.CreateYesNoCancelView(parentActivity, false, notificationState, description, text);

                Dialog yesNoDialog = RS_Dialog.CreateMainDialog(parentActivity, yesNoCancelNotification);
                yesNoDialog.Show();

                //Cancel Dialog
                Button _buttonNo = yesNoCancelNotification.FindViewById<Button>(Resource.Id.alertNotificationNO);
                // The label is set after CreateYesNoCancelView, so it replaces whatever text the
                // layout gives this button.
                _buttonNo.Text = noText;
                _buttonNo.Click += (buttonNoSender, buttonNoEventArgs) =>
                {
                    secondAction?.Invoke();
                    yesNoDialog.Dismiss();
                };

                //Yes Dialog
                Button _buttonYes = yesNoCancelNotification.FindViewById<Button>(Resource.Id.alertNotificationYES);
                _buttonYes.Text = okText;
                _buttonYes.Click += (buttonYesSender, buttonYesEventArgs) =>
                {
                    firstAction?.Invoke();
                    yesNoDialog.Dismiss();
                };

                //Cancel Alert Dialog
                yesNoDialog.CancelEvent += (buttonYesSender, buttonYesEventArgs) =>
                {
                    yesNoDialog.Dismiss();
                };
            }
            catch (Exception cancelYesNoDialogException)
            {
                string _errorMessage = "Error in RS.MobileApps.UI.Controls.RS_YesNoCancel.CreateOKCancelDialogAndDoAction: " + cancelYesNoDialogException.Message + 
                    System.Environment.NewLine + cancelYesNoDialogException.StackTrace;
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(_errorMessage, true);
            }
        }
    }
}
