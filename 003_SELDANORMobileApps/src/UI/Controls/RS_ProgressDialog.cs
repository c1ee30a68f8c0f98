/*
 * Builds spinner progress dialogs and runs work behind the dialog held by MainActivity. The two
 * timed helpers show MainActivity.ProgressDialog on the calling thread, hand the waiting or the
 * first action to a thread-pool thread, then post back through RunOnUiThread to dismiss the dialog
 * and run the remaining actions, so the UI-thread part always follows the background part.
 * Exceptions at each of the three levels, caller, pool thread and UI callback, are reported
 * through BaseSystemData.ExceptionLayer and are not rethrown.
 */
using Android.App;
using Android.Graphics;
using Android.Runtime;
using SELDANOR.MobileApps.Data.Base;
using System;
using System.Threading;

namespace SELDANOR.MobileApps.UI.Controls
{
    /// <summary>
    /// Holds only static helpers; instances carry no state.
    /// </summary>
    public class RS_ProgressDialog
    {
        #region Public static methods

        /// <summary>
        /// Create a default progress dialog view
        /// </summary>
        public static ProgressDialog CreateProgressDialogView(Activity activity)
        {
            // Stays null only if the constructor throws; if a later setter throws, the partly
            // configured dialog is returned.
            ProgressDialog progressDialog = null;

            try
            {
                progressDialog = new ProgressDialog(activity);
                progressDialog.Indeterminate = true;
                progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                progressDialog.SetMessage("Loading... Please wait...");
                // The Activity variant lets the user dismiss the dialog with Back; the Fragment
                // variant below sets this to false.
                progressDialog.SetCancelable(true);
            }
            catch (Exception ex)
            {
                string error = "Error in SELDANOR.MobileApps.UI.Controls.RS_ProgressDialog.CreateProgressDialogView: "
                    + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }

            // Returned without being shown; the caller decides when to call Show.
            return progressDialog;
        }

        /// <summary>
        /// Create a default progress dialog view
        /// </summary>
        public static ProgressDialog CreateProgressDialogView(Fragment fragment)
        {
            ProgressDialog progressDialog = null;

            try
            {
                // Built on the fragment's host activity, so the fragment is expected to be
                // attached when this is called.
                progressDialog = new ProgressDialog(fragment.Activity);
                progressDialog.Indeterminate = true;
                progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                progressDialog.SetMessage("Loading... Please wait...");
                // Not cancelable, unlike the Activity overload, so only code can close this
                // dialog.
                progressDialog.SetCancelable(false);
            }
            catch (Exception ex)
            {
                string error = "Error in SELDANOR.MobileApps.UI.Controls.RS_ProgressDialog.CreateProgressDialogView: "
                    + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }

            return progressDialog;
        }

        /// <summary>
        /// Create the progress dialog and do an action and close it if you want
        /// </summary>
        public static void CreateProgressDialogAndDoAction(Activity parentActivity, int timeInSeconds, Action firstAction, Action secondAction = null)
        {
            try
            {
                // A direct cast: an activity that is not a MainActivity throws
                // InvalidCastException, caught below, and nothing is shown; a null activity casts
                // to null and the method does nothing.
                var mainActivity_ = (MainActivity)parentActivity;

                if (mainActivity_ != null)
                {
                    // Shown on the caller's thread before any background work is queued, so it is
                    // visible for the whole wait.
                    mainActivity_.ProgressDialog.Show();

                    // The sleep runs on a pool thread so the UI thread stays free to draw the
                    // spinner during the wait.
                    System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(
                    delegate (Object VisualValidator_CreateProgressDialogAndDoAction)
                    {
                        try
                        {
                            // Keep the time between 3 and 30 seconds...
                            if (timeInSeconds < 3)
                            {
                                timeInSeconds = 3;
                            }
                            if (timeInSeconds > 30)
                            {
                                timeInSeconds = 30;
                            }

                            // After clamping, the wait is converted to milliseconds: a request of
                            // 1 second becomes 3 and sleeps 3000 ms, 45 becomes 30 and sleeps
                            // 30000 ms, 10 stays and sleeps 10000 ms.
                            int timeBeforeProgressIsDone = Convert.ToInt32(TimeSpan.FromSeconds(timeInSeconds).TotalMilliseconds);

                            // Sleep before hiding the progress dialog, but do it in a background thread...
                            Thread.Sleep(timeBeforeProgressIsDone);

                            if (parentActivity != null)
                            {
                                // Posting to the UI thread lets the dialog be dismissed and the
                                // actions touch views; the order is dismiss, then firstAction,
                                // then secondAction, and if firstAction throws, secondAction is
                                // skipped and the error is reported.
                                parentActivity.RunOnUiThread(delegate ()
                                {
                                    try
                                    {
                                        // First hide the progress dialog, for some reason it doesn't work in the background thread when it is an Android fragment...
                                        mainActivity_.ProgressDialog.Dismiss();

                                        if (firstAction != null)
                                        {
                                            firstAction();
                                        }

                                        if (secondAction != null)
                                        {
                                            secondAction();
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        string error = "Error in SELDANOR.MobileApps.UI.Controls.RS_Progress.CreateProgressDialogAndDoAction (RunOnUiThread): "
                                               + ex.Message + System.Environment.NewLine + ex.StackTrace;
                                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
                                    }
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                            string error = "Error in SELDANOR.MobileApps.UI.Controls.RS_ProgressDialog.CreateProgressDialogDialogAndDoAction (ThreadPool): "
                                + ex.Message + System.Environment.NewLine + ex.StackTrace;
                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                // Reached for a failed cast or a failure in Show or in queuing; the pool callback
                // and its UI callback report their own errors separately.
                string error = "Error in SELDANOR.MobileApps.UI.Controls.RS_ProgressDialog.CreateProgressDialogAndDoAction: "
                    + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }
        }

        /// <summary>
        /// Create the progress dialog, do the first action in the background and the second one when it is done...
        /// </summary>
        public static void CreateProgressDialogAndRepeatActionUntilConditionsSuccessful(Activity parentActivity, Action firstAction, Action secondAction)
        {
            try
            {
                // Same cast rule as above: a non-MainActivity is reported as an error and a null
                // activity does nothing.
                var mainActivity_ = (MainActivity)parentActivity;

                if (mainActivity_ != null)
                {
                    mainActivity_.ProgressDialog.Show();

                    // Unlike the timed variant there is no fixed wait: the dialog stays up for as
                    // long as firstAction takes to run on the pool thread.
                    System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(
                    delegate (Object VisualValidator_CreateProgressDialogAndRepeatActionUntilConditionsSuccessful)
                    {
                        try
                        {
                            // Do the first action in the background thread
                            if (firstAction != null)
                            {
                                // An exception here is logged, and the dialog is still dismissed and
                                // the second action still runs.
                                try
                                {
                                    // Runs on the pool thread, so it must not touch views; UI work
                                    // belongs in secondAction.
                                    firstAction();
                                }
                                catch (Exception ex)
                                {
                                    string error = "Error in SELDANOR.MobileApps.UI.Controls.RS_ProgressDialog.CreateProgressDialogAndRepeatActionUntilConditionsSuccessful (first action): "
                                        + ex.Message + System.Environment.NewLine + ex.StackTrace;
                                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
                                }
                            }

                            if (parentActivity != null)
                            {
                                // Posted only after firstAction has returned or failed, so
                                // secondAction runs after the first action has finished, on the UI
                                // thread, right after the dialog is dismissed.
                                parentActivity.RunOnUiThread(delegate ()
                                {
                                    try
                                    {
                                        // First hide the progress dialog, for some reason it doesn't work in the background thread when it is an Android fragment...
                                        mainActivity_.ProgressDialog.Dismiss();

                                        if (secondAction != null)
                                        {
                                            secondAction();
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        string error = "Error in SELDANOR.MobileApps.UI.Controls.RS_Progress.CreateProgressDialogAndRepeatActionUntilConditionsSuccessful (RunOnUiThread): "
                                               + ex.Message + System.Environment.NewLine + ex.StackTrace;
                                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
                                    }
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                            // Reached mainly if RunOnUiThread itself fails, since firstAction's
                            // errors are caught by the inner handler.
                            string error = "Error in SELDANOR.MobileApps.UI.Controls.RS_ProgressDialog.CreateProgressDialogAndRepeatActionUntilConditionsSuccessful (ThreadPool): "
                                + ex.Message + System.Environment.NewLine + ex.StackTrace;
                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                string error = "Error in SELDANOR.MobileApps.UI.Controls.RS_ProgressDialog.CreateProgressDialogAndRepeatActionUntilConditionsSuccessful: "
                    + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }
        }

        #endregion
    }
}
