/*
 * Builds the shared text-input view from the RS_InputView layout and runs a modal input dialog
 * around it. CreateShowInputDialogAndDoAction fills the header, message and edit field, and wraps
 * the view in a dialog from RS_Dialog.CreateMainDialog. It wires the two buttons to the caller's
 * callbacks and then shows the dialog and the keyboard. Every method logs failures through the
 * exception layer and returns null or nothing rather than throwing.
 */
using System;


using Android.App;
using Android.Content;
using Android.Graphics;

using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;


using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Utils;

namespace SELDANOR.MobileApps.UI.Controls
{
    public static class RS_Input
    {
        public static View CreateInputView(Activity activity)
        {
            View inputView = null;
            try
            {
                // The view is inflated with no parent, so its root takes no layout parameters from
                // a container. If inflation fails, the error is logged and null is returned.
                inputView = activity.LayoutInflater.Inflate(Resource.Layout.RS_InputView, null);
         
            }
            catch (Exception e)
            {
                String info = "Error in SELDANOR.MobileApps.UI.Controls.RS_Input.CreateInputView: "+ e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(info, true);
            }
            return inputView;
        }

        public static View CreateDocomentNumberDialog(Fragment fragment)
        {
            View inputView = null;
            try
            {
                // Uses the same layout as CreateInputView, reached through the fragment's
                // activity. A fragment with no activity makes this throw, so the method logs the
                // error and returns null.
                inputView = fragment.Activity.LayoutInflater.Inflate(Resource.Layout.RS_InputView, null);

            }
            catch (Exception e)
            {
                String info = "Error in SELDANOR.MobileApps.UI.Controls.RS_Input.CreateEditTextView: "+ e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(info, true);
            }
            return inputView;
        }


        public static void CreateShowInputDialogAndDoAction(Activity parentActivity, string componentDescription, string fieldDescription, string fieldText, InputTypes inputType, Action<string> firstAction, Action<string> secondAction, bool withValidation)
        {
            try
            {
                // If inflation failed, this is null. The first FindViewById then throws into the
                // outer catch, so the failure is logged twice and no dialog appears.
                View inputView = RS_Input.CreateInputView(parentActivity);

                TextView titleDescription_TextView = inputView.FindViewById<TextView>(Resource.Id.headerDescription_TextView);
                titleDescription_TextView.Text = componentDescription;
                TextView fieldDescription_TextView = inputView.FindViewById<TextView>(Resource.Id.messageDescription_TextView);
                fieldDescription_TextView.Text = fieldDescription;
                EditText input_EditText = inputView.FindViewById<EditText>(Resource.Id.Rs_checkText);
                input_EditText.Text = fieldText;
                input_EditText.InputType = inputType;
                Button cancelOKInputValues_Button = inputView.FindViewById<Button>(Resource.Id.cancel_button);
                Button inputValues_Button = inputView.FindViewById<Button>(Resource.Id.add_button);

                Android.App.Dialog inputDialog_ = SELDANOR.MobileApps.UI.Controls.RS_Dialog.CreateMainDialog(parentActivity, inputView);
                // The cancel_button carries the accepting action. With validation on, empty text
                // keeps the dialog open and flashes the field red instead of calling firstAction.
                // These handlers run after this method returns, so exceptions inside them are not
                // caught by its catch block.
                cancelOKInputValues_Button.Click += delegate (object cancelButtonSender, EventArgs cancelButtonEventArgs)
                {
                    String valueInput = input_EditText.Text;
                    if (!withValidation || !String.IsNullOrEmpty(valueInput))
                    {
                        firstAction(valueInput);
                        RS_KeyBoard.HideKeyboard(parentActivity, input_EditText);
                        inputDialog_.Dismiss();
                    }
                    else
                    {
                        VisualUtil.SetEditViewBackroundFlashAnimation(parentActivity, input_EditText, Color.Red, Color.Transparent);
                    }
                };


                // The add_button always closes the dialog. secondAction is optional and receives
                // the current text.
                inputValues_Button.Click += delegate (object cancelButtonSender, EventArgs cancelButtonEventArgs)
                {
                    if (secondAction != null)
                    {
                        secondAction(input_EditText.Text);
                    }
                    RS_KeyBoard.HideKeyboard(parentActivity, input_EditText);
                    inputDialog_.Dismiss();
                };
                inputDialog_.Show();
                // Called after Show so that the field being focused belongs to a displayed window.
                RS_KeyBoard.ShowKeyboard(parentActivity, input_EditText);
            }
            catch (Exception e)
            {
                String info = "Error in SELDANOR.MobileApps.UI.Controls.RS_Input.CreateInputView: "+ e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(info, true);

            }

        }
    }
}
