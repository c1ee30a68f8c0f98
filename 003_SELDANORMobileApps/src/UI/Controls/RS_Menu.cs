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
    /// This class is used to display the legacy Android menu
    /// </summary>
    public static class RS_Menu
    {
        /// <summary>
        /// Creates the required menu view to use when creating dialogs
        /// </summary>
        /// <param name="activity">The non-fragment activity that contains the calls to generate the menu</param>
        /// <returns>A menu view which can be used when creating dialogs</returns>
        public static View CreateMenuView(Activity activity)
        {
            // Stays null when inflation throws; callers get null back after the error has been
            // reported, so they must check it before use.
            View alertNotification = null;

            try
            {
                // The root is null, so the view is inflated detached; RS_Dialog.CreateMainDialog
                // attaches it later through SetView.
                alertNotification = activity.LayoutInflater.Inflate(Resource.Layout.RS_UI_Control_Alert_Notification, null);
            }
            catch (Exception CreateMenuViewException)
            {
                string _errorMessage = "Error in RS.MobileApps.UI.Controls.RS_Menu.CreateMenuView: " + CreateMenuViewException.Message + System.Environment.NewLine + CreateMenuViewException.StackTrace; 
                // The failure is reported rather than rethrown, so the method returns normally
                // with a null view.
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(_errorMessage, true);
            }

            return alertNotification;
        }


        /// <summary>
        /// This creates and shows the menu dialog using the inputed parameters
        /// </summary>
        /// <param name="parentActivity">The activity that contains the calls to generate the menu</param>
        /// <param name="notificationState">The notification state of the alert to determine the correct image displayed</param>
        /// <param name="notificationMessage">The notification message of the alert</param>
        /// <param name="field_1">The first field of the alert</param>
        /// <param name="action_1">The first action of the alert</param>
        public static void CreateMenuDialogAndDoAction(Activity parentActivity, Enum notificationState, string notificationMessage, 
            string field_1, Action action_1)
        {
            // Every shorter overload ends in the eight-option overload, with the unused slots
            // given an empty label and a null action.
            try
            {
                // Slot 2 is passed as string.Empty and null, so only the first option button is
                // shown.
                CreateMenuDialogAndDoAction(parentActivity, notificationState, notificationMessage, field_1, action_1, string.Empty,
                    null);
            }
            catch (Exception CreateMenuDialogAndDoActionException)
            {
                string _errorMessage = "RS.MobileApps.UI.Controls.RS_Menu.CreateMenuDialogAndDoAction: " + CreateMenuDialogAndDoActionException.Message + System.Environment.NewLine + CreateMenuDialogAndDoActionException.StackTrace; 
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(_errorMessage, true);
            }
        }


        /// <summary>
        /// This creates and shows the menu dialog using the inputed parameters
        /// </summary>
        /// <param name="parentActivity">The activity that contains the calls to generate the menu</param>
        /// <param name="notificationState">The notification state of the alert to determine the correct image displayed</param>
        /// <param name="notificationMessage">The notification message of the alert</param>
        /// <param name="field_1">The first field of the alert</param>
        /// <param name="action_1">The first action of the alert</param>
        /// <param name="field_2">The second field of the alert</param>
        /// <param name="action_2">The second action of the alert</param>
        public static void CreateMenuDialogAndDoAction(Activity parentActivity, Enum notificationState, string notificationMessage, 
            string field_1, Action action_1, string field_2, Action action_2)
        {
            try
            {
                // Slot 3 is passed as empty and null, so options 3 through 8 stay hidden.
                CreateMenuDialogAndDoAction(parentActivity, notificationState, notificationMessage, field_1, action_1, field_2, action_2,
                    string.Empty, null);
            }
            catch (Exception CreateMenuDialogAndDoActionException)
            {
                string _errorMessage = "RS.MobileApps.UI.Controls.RS_Menu.CreateMenuDialogAndDoAction: " + CreateMenuDialogAndDoActionException.Message + System.Environment.NewLine + CreateMenuDialogAndDoActionException.StackTrace; 
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(_errorMessage, true);
            }
        }


        /// <summary>
        /// This creates and shows the menu dialog using the inputed parameters
        /// </summary>
        /// <param name="parentActivity">The activity that contains the calls to generate the menu</param>
        /// <param name="notificationState">The notification state of the alert to determine the correct image displayed</param>
        /// <param name="notificationMessage">The notification message of the alert</param>
        /// <param name="field_1">The first field of the alert</param>
        /// <param name="action_1">The first action of the alert</param>
        /// <param name="field_2">The second field of the alert</param>
        /// <param name="action_2">The second action of the alert</param>
        /// <param name="field_3">The third field of the alert</param>
        /// <param name="action_3">The third action of the alert</param>
        public static void CreateMenuDialogAndDoAction(Activity parentActivity, Enum notificationState, string notificationMessage, 
            string field_1, Action action_1, string field_2, Action action_2, string field_3, Action action_3)
        {
            try
            {
                // This passes eleven arguments after the activity, which binds to the four-option
                // overload with slot 4 empty. That overload then fills slots 5 and 6, and it
                // reaches the eight-option overload through the six-option one.
                CreateMenuDialogAndDoAction(parentActivity, notificationState, notificationMessage, field_1, action_1, field_2, action_2,
                    field_3, action_3, string.Empty, null);
            }
            catch (Exception CreateMenuDialogAndDoActionException)
            {
                string _errorMessage = "RS.MobileApps.UI.Controls.RS_Menu.CreateMenuDialogAndDoAction: " + CreateMenuDialogAndDoActionException.Message + System.Environment.NewLine + CreateMenuDialogAndDoActionException.StackTrace; 
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(_errorMessage, true);
            }
        }


        /// <summary>
        /// This creates and shows the menu dialog using the inputed parameters
        /// </summary>
        /// <param name="parentActivity">The activity that contains the calls to generate the menu</param>
        /// <param name="notificationState">The notification state of the alert to determine the correct image displayed</param>
        /// <param name="notificationMessage">The notification message of the alert</param>
        /// <param name="field_1">The first field of the alert</param>
        /// <param name="action_1">The first action of the alert</param>
        /// <param name="field_2">The second field of the alert</param>
        /// <param name="action_2">The second action of the alert</param>
        /// <param name="field_3">The third field of the alert</param>        
        /// <param name="action_3">The third action of the alert</param>
        /// <param name="field_4">The fourth field of the alert</param>
        /// <param name="action_4">The fourth action of the alert</param>
        public static void CreateMenuDialogAndDoAction(Activity parentActivity, Enum notificationState, string notificationMessage, 
            string field_1, Action action_1, string field_2, Action action_2, string field_3, Action action_3, string field_4, Action action_4)
        {
            try
            {
                // Slots 5 and 6 are given as empty and null; the six-option overload then adds
                // empty slots 7 and 8.
                CreateMenuDialogAndDoAction(parentActivity, notificationState, notificationMessage, field_1, action_1, field_2, action_2,
                    field_3, action_3, field_4, action_4, string.Empty, null, string.Empty, null);
            }
            catch (Exception CreateMenuDialogAndDoActionException)
            {
                string _errorMessage = "RS.MobileApps.UI.Controls.RS_Menu.CreateMenuDialogAndDoAction: " + CreateMenuDialogAndDoActionException.Message + System.Environment.NewLine + CreateMenuDialogAndDoActionException.StackTrace; 
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(_errorMessage, true);
            }
        }


        /// <summary>
        /// This creates and shows the menu dialog using the inputed parameters
        /// </summary>
        /// <param name="parentActivity">The activity that contains the calls to generate the menu</param>
        /// <param name="notificationState">The notification state of the alert to determine the correct image displayed</param>
        /// <param name="notificationMessage">The notification message of the alert</param>
        /// <param name="field_1">The first field of the alert</param>
        /// <param name="action_1">The first action of the alert</param>
        /// <param name="field_2">The second field of the alert</param>
        /// <param name="action_2">The second action of the alert</param>
        /// <param name="field_3">The third field of the alert</param>        
        /// <param name="action_3">The third action of the alert</param>
        /// <param name="field_4">The fourth field of the alert</param>
        /// <param name="action_4">The fourth action of the alert</param>
        /// <param name="field_5">The fifth field of the alert</param>
        /// <param name="action_5">The fifth action of the alert</param>
        /// <param name="field_6">The sixth field of the alert</param>
        /// <param name="action_6">The sixth action of the alert</param>
        public static void CreateMenuDialogAndDoAction(Activity parentActivity, Enum notificationState, string notificationMessage, 
            string field_1, Action action_1, string field_2, Action action_2, string field_3, Action action_3, string field_4, Action action_4,
            string field_5, Action action_5, string field_6, Action action_6)
        {
            try
            {
                // Slots 7 and 8 are filled with empty and null, which completes the eight-option
                // call.
                CreateMenuDialogAndDoAction(parentActivity, notificationState, notificationMessage, field_1, action_1, field_2, action_2,
                    field_3, action_3, field_4, action_4, field_5, action_5, field_6, action_6, string.Empty, null, string.Empty, null);
            }
            catch (Exception CreateMenuDialogAndDoActionException)
            {
                string _errorMessage = "RS.MobileApps.UI.Controls.RS_Menu.CreateMenuDialogAndDoAction: " + CreateMenuDialogAndDoActionException.Message + System.Environment.NewLine + CreateMenuDialogAndDoActionException.StackTrace; 
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(_errorMessage, true);
            }
        }


        /// <summary>
        /// This creates and shows the menu dialog using the inputed parameters
        /// </summary>
        /// <param name="parentActivity">The activity that contains the calls to generate the menu</param>
        /// <param name="notificationState">The notification state of the alert to determine the correct image displayed</param>
        /// <param name="notificationMessage">The notification message of the alert</param>
        /// <param name="field_1">The first field of the alert</param>
        /// <param name="action_1">The first action of the alert</param>
        /// <param name="field_2">The second field of the alert</param>
        /// <param name="action_2">The second action of the alert</param>
        /// <param name="field_3">The third field of the alert</param>        
        /// <param name="action_3">The third action of the alert</param>
        /// <param name="field_4">The fourth field of the alert</param>
        /// <param name="action_4">The fourth action of the alert</param>
        /// <param name="field_5">The fifth field of the alert</param>
        /// <param name="action_5">The fifth action of the alert</param>
        /// <param name="field_6">The sixth field of the alert</param>
        /// <param name="action_6">The sixth action of the alert</param>
        /// <param name="field_7">The seventh field of the alert</param>
        /// <param name="action_7">The seventh action of the alert</param>
        /// <param name="field_8">The eighth field of the alert</param>
        /// <param name="action_8">The eighth action of the alert</param>
        public static void CreateMenuDialogAndDoAction(Activity parentActivity, Enum notificationState, string notificationMessage, 
            string field_1, Action action_1, string field_2, Action action_2, string field_3, Action action_3, string field_4, Action action_4,
            string field_5, Action action_5, string field_6, Action action_6, string field_7, Action action_7, string field_8, Action action_8)
        {
            // The dialog is shown before its buttons are wired, and any failure after Show is only
            // reported. A fault partway through can therefore leave a visible dialog where some
            // buttons do nothing.
            try
            {
                // A null view from CreateMenuView makes the FindViewById calls below throw, and
                // that exception lands in this method's catch block.
                View alertNotification = CreateMenuView(parentActivity);
                Dialog mainDialog_ = RS_Dialog.CreateMainDialog(parentActivity, alertNotification);
                // The dialog cannot be closed by touching outside it, because CreateMainDialog
                // turns that off. The Cancel button and the option buttons are the ways to close
                // it.
                mainDialog_.Show();

                //Set notification message and state for menu
                TextView _notificationMessage = alertNotification.FindViewById<TextView>(Resource.Id.menuDialogTitleText);
                _notificationMessage.Text = notificationMessage;

                ImageView _notificationImage = alertNotification.FindViewById<ImageView>(Resource.Id.menuDialogHeaderIcon);

                // notificationState is typed as a plain Enum, so Equals matches only a boxed
                // Notification_State value. A value from any other enum falls through all three
                // branches, and the icon keeps its layout default.
                if (((System.Enum)notificationState).Equals(Data.Base.ClientEnums.Notification_State.Information))
                {
                    _notificationImage.SetImageResource(Resource.Drawable.RS_UI_Alert_Notification_Icon_Information);
                }
                else if (((System.Enum)notificationState).Equals(Data.Base.ClientEnums.Notification_State.Warning))
                {
                    _notificationImage.SetImageResource(Resource.Drawable.RS_UI_Alert_Notification_Icon_Warning);
                }
                else if (((System.Enum)notificationState).Equals(Data.Base.ClientEnums.Notification_State.Exception))
                {
                    _notificationImage.SetImageResource(Resource.Drawable.RS_UI_Alert_Notification_Icon_Exclamation);
                }

                //Function 1
                Button _buttonFunction1 = alertNotification.FindViewById<Button>(Resource.Id.alertNotificationFunction1);
                LinearLayout _buttonFunction1Spacer = alertNotification.FindViewById<LinearLayout>(Resource.Id.alertNotificationFunction1Separator);

                // The null action decides whether the option shows, not the label. An empty label
                // with a non-null action still gives a visible button with no text.
                if (action_1 != null)
                {
                    // The separator is shown or hidden together with its button, so the gap
                    // between options only appears when the option does.
                    _buttonFunction1.Visibility = ViewStates.Visible;
                    _buttonFunction1Spacer.Visibility = ViewStates.Visible;
                    _buttonFunction1.Text = field_1;

                    _buttonFunction1.Click += (buttonFunction1Sender, buttonFunction1EventArgs) =>
                    {
                        // The action runs before Dismiss. If the action throws, the dialog stays
                        // open, and the exception escapes the click handler instead of reaching
                        // this method's catch block.
                        action_1?.Invoke();
                        mainDialog_.Dismiss();
                    };
                }
                else
                {
                    // Gone, rather than Invisible, removes the unused option from the layout, so
                    // the visible options stay packed together.
                    _buttonFunction1.Visibility = ViewStates.Gone;
                    _buttonFunction1Spacer.Visibility = ViewStates.Gone;
                }

                //Function 2
                Button _buttonFunction2 = alertNotification.FindViewById<Button>(Resource.Id.alertNotificationFunction2);
                LinearLayout _buttonFunction2Spacer = alertNotification.FindViewById<LinearLayout>(Resource.Id.alertNotificationFunction2Separator);

                // Options 2 to 8 follow the same rule as option 1. A non-null action shows the
                // button and its separator, and a null action collapses both.
                if (action_2 != null)
                {
                    _buttonFunction2.Visibility = ViewStates.Visible;
                    _buttonFunction2Spacer.Visibility = ViewStates.Visible;
                    _buttonFunction2.Text = field_2;

                    _buttonFunction2.Click += (buttonFunction2Sender, buttonFunction2EventArgs) =>
                    {
                        action_2?.Invoke();
                        mainDialog_.Dismiss();
                    };
                }
                else
                {
                    _buttonFunction2.Visibility = ViewStates.Gone;
                    _buttonFunction2Spacer.Visibility = ViewStates.Gone;
                }

                //Function 3
                Button _buttonFunction3 = alertNotification.FindViewById<Button>(Resource.Id.alertNotificationFunction3);
                LinearLayout _buttonFunction3Spacer = alertNotification.FindViewById<LinearLayout>(Resource.Id.alertNotificationFunction3Separator);

                if (action_3 != null)
                {
                    _buttonFunction3.Visibility = ViewStates.Visible;
                    _buttonFunction3Spacer.Visibility = ViewStates.Visible;
                    _buttonFunction3.Text = field_3;

                    _buttonFunction3.Click += (buttonFunction3Sender, buttonFunction3EventArgs) =>
                    {
                        action_3?.Invoke();
                        mainDialog_.Dismiss();
                    };
                }
                else
                {
                    _buttonFunction3.Visibility = ViewStates.Gone;
                    _buttonFunction3Spacer.Visibility = ViewStates.Gone;
                }

                //Function 4
                Button _buttonFunction4 = alertNotification.FindViewById<Button>(Resource.Id.alertNotificationFunction4);
                LinearLayout _buttonFunction4Spacer = alertNotification.FindViewById<LinearLayout>(Resource.Id.alertNotificationFunction4Separator);

                if (action_4 != null)
                {
                    _buttonFunction4.Visibility = ViewStates.Visible;
                    _buttonFunction4Spacer.Visibility = ViewStates.Visible;
                    _buttonFunction4.Text = field_4;

                    _buttonFunction4.Click += (buttonFunction4Sender, buttonFunction4EventArgs) =>
                    {
                        action_4?.Invoke();
                        mainDialog_.Dismiss();
                    };
                }
                else
                {
                    _buttonFunction4.Visibility = ViewStates.Gone;
                    _buttonFunction4Spacer.Visibility = ViewStates.Gone;
                }

                //Function 5
                Button _buttonFunction5 = alertNotification.FindViewById<Button>(Resource.Id.alertNotificationFunction5);
                LinearLayout _buttonFunction5Spacer = alertNotification.FindViewById<LinearLayout>(Resource.Id.alertNotificationFunction5Separator);

                if (action_5 != null)
                {
                    _buttonFunction5.Visibility = ViewStates.Visible;
                    _buttonFunction5Spacer.Visibility = ViewStates.Visible;
                    _buttonFunction5.Text = field_5;

                    _buttonFunction5.Click += (buttonFunction5Sender, buttonFunction5EventArgs) =>
                    {
                        action_5?.Invoke();
                        mainDialog_.Dismiss();
                    };
                }
                else
                {
                    _buttonFunction5.Visibility = ViewStates.Gone;
                    _buttonFunction5Spacer.Visibility = ViewStates.Gone;
                }

                //Function 6
                Button _buttonFunction6 = alertNotification.FindViewById<Button>(Resource.Id.alertNotificationFunction6);
                LinearLayout _buttonFunction6Spacer = alertNotification.FindViewById<LinearLayout>(Resource.Id.alertNotificationFunction6Separator);

                if (action_6 != null)
                {
                    _buttonFunction6.Visibility = ViewStates.Visible;
                    _buttonFunction6Spacer.Visibility = ViewStates.Visible;
                    _buttonFunction6.Text = field_6;

                    _buttonFunction6.Click += (buttonFunction6Sender, buttonFunction6EventArgs) =>
                    {
                        action_6?.Invoke();
                        mainDialog_.Dismiss();
                    };
                }
                else
                {
                    _buttonFunction6.Visibility = ViewStates.Gone;
                    _buttonFunction6Spacer.Visibility = ViewStates.Gone;
                }

                //Function 7
                Button _buttonFunction7 = alertNotification.FindViewById<Button>(Resource.Id.alertNotificationFunction7);
                LinearLayout _buttonFunction7Spacer = alertNotification.FindViewById<LinearLayout>(Resource.Id.alertNotificationFunction7Separator);

                if (action_7 != null)
                {
                    _buttonFunction7.Visibility = ViewStates.Visible;
                    _buttonFunction7Spacer.Visibility = ViewStates.Visible;
                    _buttonFunction7.Text = field_7;

                    _buttonFunction7.Click += (buttonFunction7Sender, buttonFunction7EventArgs) =>
                    {
                        action_7?.Invoke();
                        mainDialog_.Dismiss();
                    };
                }
                else
                {
                    _buttonFunction7.Visibility = ViewStates.Gone;
                    _buttonFunction7Spacer.Visibility = ViewStates.Gone;
                }

                //Function 8
                Button _buttonFunction8 = alertNotification.FindViewById<Button>(Resource.Id.alertNotificationFunction8);
                LinearLayout _buttonFunction8Spacer = alertNotification.FindViewById<LinearLayout>(Resource.Id.alertNotificationFunction8Separator);

                if (action_8 != null)
                {
                    _buttonFunction8.Visibility = ViewStates.Visible;
                    _buttonFunction8Spacer.Visibility = ViewStates.Visible;
                    _buttonFunction8.Text = field_8;

                    _buttonFunction8.Click += (buttonFunction8Sender, buttonFunction8EventArgs) =>
                    {
                        action_8?.Invoke();
                        mainDialog_.Dismiss();
                    };
                }
                else
                {
                    _buttonFunction8.Visibility = ViewStates.Gone;
                    _buttonFunction8Spacer.Visibility = ViewStates.Gone;
                }

                //Cancel alert dialog
                Button _buttonNo = alertNotification.FindViewById<Button>(Resource.Id.menuDialogCANCEL);
                _buttonNo.Visibility = ViewStates.Visible;

                _buttonNo.Click += (buttonNoSender, buttonNoEventArgs) =>
                {
                    mainDialog_.Dismiss();
                };

            }
            catch(Exception CreateMenuDialogAndDoActionException)
            {
                string _errorMessage = "RS.MobileApps.UI.Controls.RS_Menu.CreateMenuDialogAndDoAction: " + CreateMenuDialogAndDoActionException.Message + System.Environment.NewLine + CreateMenuDialogAndDoActionException.StackTrace; 
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(_errorMessage, true);
            }
        }
    }
}
