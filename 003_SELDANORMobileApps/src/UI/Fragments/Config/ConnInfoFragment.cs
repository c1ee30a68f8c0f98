using System;
using Environment = System.Environment;
using System.Timers;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Widget;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.ViewModel.Config;
using SELDANOR.MobileApps.Services.Hybrid;
using SELDANOR.MobileApps.UI.Controls;

namespace SELDANOR.MobileApps.UI.Fragments.Config
{
    /// <summary>
    /// Used to display connection information.
    /// </summary>
    public class ConnInfoFragment : Fragment
    {
        #region --- fields ---

        private Timer validatorTimer;
        private Boolean swipeRefreshLayoutInUse;
        private Object connInfoLogLockObject = new Object();

        #endregion

        #region --- properties ---

        /// <summary>
        /// Defines, and sets the Validatortimer.
        /// </summary>
        public Timer ValidatorTimer
        {
            get { return validatorTimer; }
            set { validatorTimer = value; }
        }

        /// <summary>
        /// Defines, and gets the ConnInfoLogLockObject.
        /// </summary>
        public Object ConnInfoLogLockObject
        {
            // Recreates the lock object if it has been set to null, so Monitor.Enter never gets
            // null.
            get { if (this.connInfoLogLockObject == null) { this.connInfoLogLockObject = new Object(); } return connInfoLogLockObject; }
        }

        /// <summary>
        /// Defines if thr SwipeRefreshLayout is in use or not.
        /// </summary>
        public Boolean SwipeRefreshLayoutInUse
        {
            get { return swipeRefreshLayoutInUse; }
            set { swipeRefreshLayoutInUse = value; }
        }

        #endregion

        #region --- events ---

        /// <summary>
        /// This event is fired when the fragment is created and show the config-connection-information.
        /// Create layout view.
        /// </summary>
        /// <param name="inflater"></param>
        /// <param name="container"></param>
        /// <param name="savedInstanceState"></param>
        /// <returns></returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_config_connection_information, null);

            try
            {
                //Action-Bar
                Activity.ActionBar.Hide();

                //SwipeRefreshLayout:
                SwipeRefreshLayout refresher = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipe_network_info_configconnectioninformation);
                refresher.Refresh += this.SwipeRefreshLayout_NetworkInfo_ConfigConnectionInformation_Refresh;
            }
            catch (Exception exception)
            {
                String error = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConnInfoFragment.OnCreateView: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }

            return view;
        }

        /// <summary>
        /// This event is fired when the fragment is resumed.
        /// Update Layout-Components.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            try
            {
                //Set MainFragment
                UserConfigViewModel.MainFragment = this;
                UserConfigViewModel.ValidateAndAddToListOfVisitedFragments(this);

                //Set Multiwindow-Symbol
                SetInformationArea();

                //Update Components
                this.SetComponentsAndUpdateView();
                this.UpdateComponentsPeriodically();
            }
            catch (Exception exception)
            {
                String error = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConnInfoFragment.OnResume: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }
        }

        /// <summary>
        /// This event is fired when the fragment is paused.
        /// Stop Timer-Threads.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

            try
            {
                //Stop ValidatorTimer if exists
                if (this.ValidatorTimer != null && this.ValidatorTimer.Enabled)
                {
                    this.ValidatorTimer.Enabled = false;
                }
            }
            catch (Exception exception)
            {
                String error = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConnInfoFragment.OnPause: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }
        }

        /// <summary>
        /// This event is fired when the fragment is stoped.
        /// Stop Timer-Threads.
        /// </summary>
        public override void OnStop()
        {
            base.OnStop();

            try
            {
                //Stop ValidatorTimer if exists
                if (this.ValidatorTimer != null && this.ValidatorTimer.Enabled)
                {
                    this.ValidatorTimer.Enabled = false;
                }
            }
            catch (Exception exception)
            {
                String error = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConnInfoFragment.OnStop: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }
        }

        #endregion
        
        #region --- methods ---

        /// <summary>
        /// Method is used to execute timer thread, in with the conn-layout-components are updated.
        /// </summary>
        public void UpdateComponentsPeriodically()
        {
            try
            {
                //if this-object has a running Timer, a stopped Timer or no Timer
                if (this.ValidatorTimer != null && this.ValidatorTimer.Enabled)
                {
                    return;
                }
                else if (this.ValidatorTimer != null && !this.ValidatorTimer.Enabled)
                {
                    this.ValidatorTimer.Enabled = true;
                    return;
                }
                else
                {
                    // The timer is created only once per fragment, so the Elapsed handler is
                    // attached once; later resumes just re-enable it instead of adding another
                    // handler.
                    this.ValidatorTimer = RS_Timer.GetMainTimerComponent();

                    //Intervall
                    this.ValidatorTimer.Interval = ((Double)10000);

                    //Elapsed
                    this.ValidatorTimer.Elapsed += delegate(Object oSender, ElapsedEventArgs eArgs) { this.SetComponentsAndUpdateView(); };
                }
            }
            catch (Exception exception)
            {
                String error = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConnInfoFragment.SetEditViewBackroundFlashAnimation: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }
        }

        /// <summary>
        /// Method is used to set conn-layout-components when the app is first opened and update them if they change value.
        /// </summary>
        public void SetComponentsAndUpdateView()
        {
            // The lock only covers reading the network state and queuing the work; the web server
            // checks run later on the thread pool, outside this lock.
            System.Threading.Monitor.Enter(this.ConnInfoLogLockObject);

            try
            {
                ///I -
                //Get connection-information
                //Check if CP is using network or not
                Boolean IsConnectedToNetwork_ = WebService.IsConnectedToNetwork();

                //CP is able to use wifi or not
                Boolean isConnectedToWiFi_ = WebService.IsConnectedToWiFi();

                //CP is able to use roaming or not
                Boolean isConnectedToRoaming_ = WebService.IsConnectedToRoaming();

                //Network-Type CP is using
                String connectionType_ = WebService.GetConnectionType();

                // Views may only be touched on the UI thread; the values are read first on the
                // calling thread and captured by the lambda.
                this.Activity.RunOnUiThread(() =>
                {
                    try
                    {
                        View.FindViewById<Switch>(Resource.Id.config_switch_is_online).Checked = IsConnectedToNetwork_;
                        View.FindViewById<Switch>(Resource.Id.config_switch_is_wifi).Checked = isConnectedToWiFi_;
                        View.FindViewById<Switch>(Resource.Id.config_switch_is_roaming).Checked = isConnectedToRoaming_;
                        View.FindViewById<TextView>(Resource.Id.config_textView_text_is_connected_to_value).Text = connectionType_;
                    }
                    catch (Exception exception)
                    {
                        String error = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConnInfoFragment.SetComponentsAndUpdateView (RunOnUiThread-->IsOnline): " + exception.Message + Environment.NewLine + exception.StackTrace;
                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
                    }
                });

                ///II -
                //ThreadPool-->Webservice-connection and - permissions
                System.Threading.ThreadPool.QueueUserWorkItem(oSF =>
                {
                    try
                    {
                        //CP is connected to webservice
                        Boolean isConnectedWithPrimaryURL_ = WebService.IsConnectedWithPrimaryURL();

                        Boolean isConnectedWithAlternativeURL_ = false;
                        Boolean hasPermissionOnWebserver_ = false;

                        // The alternative server is only tried when the primary one cannot be
                        // reached; otherwise its switch stays false.
                        if (!isConnectedWithPrimaryURL_)
                        {
                            isConnectedWithAlternativeURL_ = WebService.IsConnectedWithAlternativeURL();
                        }

                        // Permission is only asked for when one of the servers is reachable; with
                        // no connection the permission switch is shown as false.
                        if (isConnectedWithPrimaryURL_ || isConnectedWithAlternativeURL_)
                        {
                            hasPermissionOnWebserver_ = WebService.GetPermissionServiceState();
                        }

                        this.Activity.RunOnUiThread(() =>
                        {
                            try
                            {
                                View.FindViewById<Switch>(Resource.Id.config_switch_is_connected_to_prim_webserver).Checked = isConnectedWithPrimaryURL_;
                                View.FindViewById<Switch>(Resource.Id.config_switch_is_connected_to_sec_webserver).Checked = isConnectedWithAlternativeURL_;
                                View.FindViewById<Switch>(Resource.Id.config_switch_has_permission_on_webserver).Checked = hasPermissionOnWebserver_;
                            }
                            catch (Exception exception)
                            {
                                String error = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConnInfoFragment.SetComponentsAndUpdateView (RunOnUiThread-->IsConnToWebserver/HasPermissionOnWebserver_): " + exception.Message + Environment.NewLine + exception.StackTrace;
                                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
                            }
                        });
                    }
                    catch (Exception exception)
                    {
                        String error = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConnInfoFragment.SetComponentsAndUpdateView (ThreadPool-->IsConnectedToWebserver/HasPermissionOnWebserver): " + exception.Message + Environment.NewLine + exception.StackTrace;
                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
                    }
                });
            }
            catch (Exception exception)
            {
                String error = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConnInfoFragment.SetComponentsAndUpdateView: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }
            finally
            {
                System.Threading.Monitor.Exit(this.ConnInfoLogLockObject);
            }
        }

        /// <summary>
        /// This method handle multi window.
        /// </summary>
        private void SetInformationArea()
        {
            try
            {
                // A direct cast throws when the host activity is not a MainActivity; that case
                // lands in the catch below.
                var mainActivity_ = (MainActivity)this.Activity;
                if (mainActivity_ != null)
                {
                    mainActivity_.SetVisibilityOnTaskBar(false);
                }
            }
            catch (Exception exception)
            {
                String error = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConnInfoFragment.SetInformationArea: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }
        }
        
        #endregion

        #region --- eventhandlers ---
        
        /// <summary>
        /// This method is used to update SwitchButtons when the user refreshing the swiperefreshlayout.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="tabEventArgs"></param>
        private void SwipeRefreshLayout_NetworkInfo_ConfigConnectionInformation_Refresh(object sender, EventArgs tabEventArgs)
        {
            //I-Set -SRLinUse
            try
            {
                // Guards against a second refresh starting while one is still running; a repeated
                // refresh event returns at once.
                if (!SwipeRefreshLayoutInUse)
                {
                    SwipeRefreshLayoutInUse = true;
                }
                else
                {
                    //-Leave eH
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.Error("SELDANOR.MobileApps.UI.Fragments.Config.ErrorLogFragment.SwipeRefreshLayout_ShowLogs_ConfigLogView_Refresh (SwipeRefreshLayoutInUse)", ex.Message + Environment.NewLine + ex.StackTrace);
            }

            //Set SRL
            SwipeRefreshLayout refresher = null;
            try
            {
                // Monitor locks are re-entrant, so SetComponentsAndUpdateView can take the same
                // lock again on this thread without blocking.
                System.Threading.Monitor.Enter(this.ConnInfoLogLockObject);

                refresher = (SwipeRefreshLayout)sender;
                this.SetComponentsAndUpdateView();
            }
            catch (Exception exception)
            {
                String error = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConnInfoFragment.SwipeRefreshLayout_NetworkInfo_ConfigConnectionInformation_Refresh: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }
            finally
            {
                //Stop SRL-Refresh
                if (refresher != null)
                {
                    // Ends the spinner even when the update failed, so the layout never stays in
                    // its refreshing state.
                    refresher.Refreshing = false;
                }

                //-Set -SRLinUse
                System.Threading.Monitor.Exit(this.ConnInfoLogLockObject);
                // Cleared last, after the lock is released, so the next refresh can start.
                SwipeRefreshLayoutInUse = false;
            }
        }

        #endregion
    }
}
