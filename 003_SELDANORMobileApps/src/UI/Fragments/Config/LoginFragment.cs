/*
 * Drives the login configuration screen, where the user enters a device ID plus a primary and an
 * alternative web service URL and then connects. On resume the fields are filled from
 * BaseSystemData.DeviceData and UserConfigViewModel. On stop the two URL fields are written back
 * to UserConfigViewModel, so URL edits persist even without connecting. The connect button
 * validates the fields, stores the device data, shows the main activity's progress dialog and
 * fetches the user configuration on a thread-pool thread, then returns to the UI thread to either
 * start service tasks on another pool thread or show a warning. Apart from OnStart, each method
 * and each queued lambda catches its own exceptions and reports them through
 * BaseSystemData.ExceptionLayer rather than letting them propagate.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.ViewModel.Config;
using SELDANOR.MobileApps.UI.Controls;
using SELDANOR.MobileApps.Utils;
using System;
using System.Threading;

namespace SELDANOR.MobileApps.UI.Fragments.Config
{
    public class LoginFragment : Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Passing a null root means the layout is not attached to the container here; the
            // fragment framework attaches the returned view itself.
            View view = inflater.Inflate(Resource.Layout.fragment_config_login, null);

            try
            {
                Button button_webserver_connect = view.FindViewById<Button>(Resource.Id.button_WebserviceConnect_LoginView);
                // The handler is wired once per created view; if the button lookup throws, the
                // error is reported below and the view is still returned, just without a connect
                // action.
                button_webserver_connect.Click += Button_WebserviceConnectButton_LoginView_Click;
            }
            catch (Exception ex)
            {
                string exception_ = "Error in SELDANOR.MobileApps.UI.Fragments.Config.LoginFragment.OnCreateView: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception_, true);
            }

            return view;
        }

        public override void OnStart()
        {
            base.OnStart();
        }

        public override void OnResume()
        {
            base.OnResume();

            try
            {
                // Runs before the fields are filled, so the host's task bar state is set even if a
                // field lookup later throws and skips the remaining assignments.
                SetInformationArea();
                EditText editText_deviceId_LoginView_ = View.FindViewById<EditText>(Resource.Id.editText_deviceId_LoginView);
                // The fields are refilled on every resume, and OnStop saves only the URLs, so a
                // device ID typed but not connected is replaced here by DeviceData.DeviceID while
                // the URL text survives.
                editText_deviceId_LoginView_.Text = BaseSystemData.DeviceData.DeviceID;

                EditText editText_primaryUrl_LoginView_ = View.FindViewById<EditText>(Resource.Id.editText_primaryUrl_LoginView);
                editText_primaryUrl_LoginView_.Text = UserConfigViewModel.PrimaryURL;

                EditText editText_alternativeUrlEditText_LoginView_ = View.FindViewById<EditText>(Resource.Id.editText_alternativeUrlEditText_LoginView);
                editText_alternativeUrlEditText_LoginView_.Text = UserConfigViewModel.AlternativeURL;
            }
            catch (Exception ex)
            {
                string exception_ = "Error in SELDANOR.MobileApps.UI.Fragments.Config.LoginFragment.OnResume: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception_, true);
            }
        }

        public override void OnStop()
        {
            // View is still attached during OnStop, so the fields can be read after the base call.
            base.OnStop();

            try
            {
                EditText editText_primaryUrl_LoginView_ = View.FindViewById<EditText>(Resource.Id.editText_primaryUrl_LoginView);
                // The raw text is stored, whitespace included, unlike the connect handler, which
                // strips whitespace before saving.
                UserConfigViewModel.PrimaryURL = editText_primaryUrl_LoginView_.Text;

                EditText editText_alternativeUrlEditText_LoginView_ = View.FindViewById<EditText>(Resource.Id.editText_alternativeUrlEditText_LoginView);
                UserConfigViewModel.AlternativeURL = editText_alternativeUrlEditText_LoginView_.Text;
            }
            catch (Exception ex)
            {
                string exception_ = "Error in SELDANOR.MobileApps.UI.Fragments.Config.LoginFragment.OnStop: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception_, true);
            }
        }

        #region INTERNAL METHODS

        private void SetInformationArea()
        {
            try
            {
                // The second cast succeeds only when the host is MainActivity; any other host or a
                // detached fragment skips the call silently.
                Activity mainActivity = Activity as Activity;
                if (mainActivity != null)
                {
                    MainActivity context = mainActivity as MainActivity;

                    if (context != null)
                    {
                        context.SetVisibilityOnTaskBar(false);
                    }
                }
            }
            catch (Exception ex)
            {
                string exception_ = "Error in  SELDANOR.MobileApps.UI.Fragments.Config.LoginFragment.SetInformationArea: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception_, true);
            }
        }

        #endregion #INTERNAL METHODS

        #region BUTTON - EVENTS

        private void Button_WebserviceConnectButton_LoginView_Click(object sender, EventArgs e)
        {
            try
            {
                // When validation fails nothing further happens here, because ValidateDeviceData
                // has already flashed the empty fields as feedback.
                if (ValidateDeviceData())
                {
                    // If the host is not MainActivity, control falls to the else branch below and
                    // the user sees the "Cannot save data" warning.
                    MainActivity mainActivity_ = Activity as MainActivity;

                    if (mainActivity_ != null)
                    {
                        EditText editText_deviceId_LoginView_ = View.FindViewById<EditText>(Resource.Id.editText_deviceId_LoginView);
                        // Both URLs pass through DataUtil.RemoveWhiteSpaceFromString before
                        // saving, while the device ID is passed exactly as typed.
                        string url = DataUtil.RemoveWhiteSpaceFromString (View.FindViewById<EditText>(Resource.Id.editText_primaryUrl_LoginView).Text);

                        EditText editText_alternativeUrlEditText_LoginView_ = View.FindViewById<EditText>(Resource.Id.editText_alternativeUrlEditText_LoginView);
                        string alternative_url = DataUtil.RemoveWhiteSpaceFromString(editText_alternativeUrlEditText_LoginView_.Text);

                        // The connect sequence starts only when SetDeviceData reports success; on
                        // false the handler ends with no message of its own.
                        if (UserConfigViewModel.SetDeviceData(editText_deviceId_LoginView_.Text, url, alternative_url, true))
                        {
                            // The dialog is shown on the UI thread before work is queued and is
                            // dismissed only inside the RunOnUiThread callback below.
                            mainActivity_.ProgressDialog.Show();

                            ThreadPool.QueueUserWorkItem(
                                (MessageMainThread_OnStartFragment) =>
                                {
                                    try
                                    {
                                        ClientEnums.TransferState_UserConfig transferState_ = ClientEnums.TransferState_UserConfig.error;
                                        // This call runs on a pool thread, so the UI thread stays
                                        // responsive while the configuration is fetched and the
                                        // tabs are set.
                                        transferState_ = SELDANOR.MobileApps.Data.ViewModel.Config.UserConfigViewModel.GetUserConfigDataAndSetTabs(true, false);

                                        // Activity is read again after the fetch because the
                                        // fragment may have been detached meanwhile; when it is
                                        // null, the result is dropped and no UI work is posted.
                                        if( Activity != null ) 
                                        { 
                                            // Dismissing the dialog, hiding the keyboard and
                                            // updating the action bar touch views, so they must
                                            // run on the UI thread.
                                            Activity.RunOnUiThread(() =>
                                            {
                                                try
                                                {
                                                    mainActivity_.ProgressDialog.Dismiss();

                                                    // Only loaded_from_webserver counts as success;
                                                    // every other state, including error, leads to the
                                                    // warning in the else branch.
                                                    if (transferState_ == ClientEnums.TransferState_UserConfig.loaded_from_webserver)
                                                    {
                                                        RS_KeyBoard.HideKeyboard(Activity, editText_alternativeUrlEditText_LoginView_);
                                                        RS_ActionBar.UpdateActionBar(true);

                                                        // StartServiceTasks is pushed to another pool thread
                                                        // so the UI callback returns at once; its failures
                                                        // are caught and reported separately there.
                                                        ThreadPool.QueueUserWorkItem(
                                                        (ConfigMainFragment_StartTransferQueue) =>
                                                        {
                                                            try
                                                            {
                                                                mainActivity_.StartServiceTasks();
                                                            }
                                                            catch (Exception ex_ThreadPool_)
                                                            {
                                                                string exception_ = "Error in  SELDANOR.MobileApps.UI.Fragments.Config.ConfigMainFragment.Button_WebserviceConnectButton_LoginView_Click (ThreadPool2): " + ex_ThreadPool_.Message + System.Environment.NewLine + ex_ThreadPool_.StackTrace;
                                                                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception_, true);
                                                            }
                                                        });
                                                    }
                                                    else
                                                    {
                                                        // One message covers all non-success states, because
                                                        // the transfer state alone does not distinguish
                                                        // permission, URL or availability problems here.
                                                        RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Warning, "You don't have permissions, your Webservice-URL is wrong or the Webservice is not available !");
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    string exception_ = "Error in  SELDANOR.MobileApps.UI.Fragments.Config.ConfigMainFragment.Button_WebserviceConnectButton_LoginView_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                                                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception_, true);
                                                }
                                            });
                                        }
                                    }
                                    catch (Exception ex_ThreadPool_)
                                    {
                                        string exception_ = "Error in  SELDANOR.MobileApps.UI.Fragments.Config.LoginFragment.Button_WebserviceConnectButton_LoginView_Click (ThreadPool): " + ex_ThreadPool_.Message + System.Environment.NewLine + ex_ThreadPool_.StackTrace;
                                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception_, true);
                                    }
                                }
                            );
                            
                        }
                    }
                    else
                    {
                        RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Warning, "Cannot save data!" + System.Environment.NewLine + "Please check the logs.");
                    }
                }
            }
            catch (Exception ex)
            {
                string exception_ = "Error in  SELDANOR.MobileApps.UI.Fragments.Config.LoginFragment.Button_WebserviceConnectButton_LoginView_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception_, true);
            }
        }

        #endregion #BUTTON - EVENTS

        #region VALIDATE

        private bool ValidateDeviceData()
        {
            // Starts as false, so an exception during the field lookups returns false and the
            // caller does not attempt to connect.
            bool validData_ = false;

            try
            {
                EditText editText_deviceId_LoginView = View.FindViewById<EditText>(Resource.Id.editText_deviceId_LoginView);

                // Each field is checked and marked separately before the combined test, so when
                // both are empty both flash red in the same pass.
                if (string.IsNullOrEmpty(editText_deviceId_LoginView.Text))
                {
                    VisualUtil.SetEditViewBackroundFlashAnimation(Activity, editText_deviceId_LoginView, Color.Red, Color.White);
                }
                else
                {
                    // Resetting to transparent clears any red flash left by an earlier failed
                    // attempt once the field is filled.
                    editText_deviceId_LoginView.SetBackgroundColor(Color.Transparent);
                }

                EditText editText_primaryUrl_LoginView = View.FindViewById<EditText>(Resource.Id.editText_primaryUrl_LoginView);

                if (string.IsNullOrEmpty(editText_primaryUrl_LoginView.Text))
                {
                    VisualUtil.SetEditViewBackroundFlashAnimation(Activity, editText_primaryUrl_LoginView, Color.Red, Color.White);
                }
                else
                {
                    editText_primaryUrl_LoginView.SetBackgroundColor(Color.Transparent);
                }

                // Only the device ID and primary URL are required; the alternative URL may be
                // empty, and whitespace-only text counts as filled because IsNullOrEmpty does not
                // trim.
                if (!string.IsNullOrEmpty(editText_deviceId_LoginView.Text)
                    && !string.IsNullOrEmpty(editText_primaryUrl_LoginView.Text))
                {
                    validData_ = true;
                }
            }
            catch (Exception ex)
            {
                string exception_ = "Error in  SELDANOR.MobileApps.UI.Fragments.Config.LoginFragment.ValidateDeviceData: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception_, true);
            }

            return validData_;
        }

        #endregion VALIDATE
    }
}
