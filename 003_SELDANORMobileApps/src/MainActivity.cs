/*
 * Builds the main screen and keeps it in step with the background service. OnCreate installs the
 * exception handlers, builds the tabs from the user configuration, registers a receiver for the
 * service's broadcasts, starts the service and selects a tab named by the launching intent.
 * OnNewIntent does the same tab selection for later notifications. Each broadcast is sorted by
 * module: data goes on to the UI, transfer-queue states become toasts, and notification levels set
 * the pending state whose colour the task bar shows. StartServiceTasks starts the service's work
 * once per activity instance, and the back key goes to the view model of the selected tab.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;
using SELDANOR.MobileApps.Data.ViewModel.Calendar;
using SELDANOR.MobileApps.Data.ViewModel.Client;
using SELDANOR.MobileApps.Data.ViewModel.Comm;
using SELDANOR.MobileApps.Data.ViewModel.Config;
using SELDANOR.MobileApps.Data.ViewModel.Draft;
using SELDANOR.MobileApps.Data.ViewModel.Filing;
using SELDANOR.MobileApps.Data.ViewModel.Storage;
using SELDANOR.MobileApps.Services.Backround;
using SELDANOR.MobileApps.Services.Hybrid;
using SELDANOR.MobileApps.UI.Controls;
using SELDANOR.MobileApps.Utils;
using System;
using System.Threading;

namespace SELDANOR.MobileApps
{
    /// <summary>
    /// The activity Android starts: one fragment container under the tabs of the ActionBar, and
    /// the task bar. It starts the background service and hands its broadcasts on to the UI.
    /// </summary>
    [Activity(Label = "System5Mobile", MainLauncher = true, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, LaunchMode = LaunchMode.SingleTop)]
    public class MainActivity : Activity
    {
        /// <summary>
        /// Registered in OnCreate and unregistered in OnDestroy.
        /// </summary>
        private ServiceBroadcastReceiver serviceBroadcastReceiver;
        /// <summary>
        /// Used as a flag: 0 until StartServiceTasks wins the Interlocked.Exchange, then 1. It is
        /// never set back to 0 here, so the service work starts at most once per activity instance.
        /// </summary>
        private int serviceTasksStarted = 0;
        /// <summary>
        /// Run when the task bar's menu area is tapped. While it is null a tap does nothing.
        /// </summary>
        private Action taskBarMenuAction;

        /// <summary>
        /// Created in OnCreate, so it is null before that and stays null if setup fails before that
        /// step.
        /// </summary>
        public ProgressDialog ProgressDialog { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // These handlers are added before the try, so they are in place even if the rest of
            // the setup throws.
            AndroidEnvironment.UnhandledExceptionRaiser += DataUtil.AndroidUnhandledExceptionRaiser;
            AppDomain.CurrentDomain.UnhandledException += DataUtil.AppDomainUnhandledException;

            try
            {
                SetContentView(Resource.Layout.Main);
                ActionBar.NavigationMode = ActionBarNavigationMode.Tabs;
                InterfaceService.MainStartActivity = this;
                ProgressDialog = RS_ProgressDialog.CreateProgressDialogView(this);
                BaseSystemData.BuildVersion = DataUtil.GetBuildVersion(this);
                // The delegate reads taskBarMenuAction at click time, so a later
                // UpdateTaskBarAndSetAction changes what a tap does without adding another
                // handler.
                FindViewById<RelativeLayout>(Resource.Id.relativeLayout_Menu_MainTaskBar).Click += delegate { taskBarMenuAction?.Invoke(); };

                // The tabs must exist before SelectTabOfIntent runs below, since it searches the
                // ActionBar's tabs. With no tabs the search finds nothing.
                UserConfigViewModel.GetConfigDataAndSetTabs(this, false);

                // The receiver is registered before the service is started, so it can receive
                // broadcasts the service sends as it starts.
                serviceBroadcastReceiver = new ServiceBroadcastReceiver();
                serviceBroadcastReceiver.ReceivedFromService += ServiceBroadcastReceiver_ReceivedFromService;
                RegisterReceiver(serviceBroadcastReceiver, new IntentFilter(GlobalConstants.ServiceBroadcastReceiverName));

                BaseSystemData.StartAndroidService(this);
                SelectTabOfIntent(Intent);
            }
            catch (Exception e)
            {
                // Setup failures are reported as a notification instead of ending the app. Any
                // steps after the failing one are skipped.
                BaseSystemData.ExceptionLayer.CreateExceptionNotification("Error in " + typeof(MainActivity).FullName + ".OnCreate: " + e.Message + System.Environment.NewLine + e.StackTrace);
            }
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // With LaunchMode.SingleTop, a notification opened while this activity is on top
            // arrives here and not in OnCreate. The new intent is passed on directly because the
            // Intent property still holds the old one.
            SelectTabOfIntent(intent);
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Timers are restarted only when the service is reachable and the user is logged in.
            // Otherwise there is nothing to restart.
            if (BaseSystemData.ConnectToAndroidService() && BaseSystemData.IsAuthenticated)
            {
                BaseSystemData.System5MobileBackroundServices.RestartAllTimersIfNotActive();
            }
        }

        protected override void OnDestroy()
        {
            try
            {
                // Both cleanup steps share one try, so if unregistering throws, the service is not
                // unbound.
                UnregisterReceiver(serviceBroadcastReceiver);

                // Unbinding is done only for a connection that is present and connected.
                if (BaseSystemData.System5MobileBackroundServicesConnection != null && BaseSystemData.System5MobileBackroundServicesConnection.IsConnected)
                {
                    UnbindService(BaseSystemData.System5MobileBackroundServicesConnection);
                }
            }
            catch (Exception e)
            {
                BaseSystemData.ExceptionLayer.CreateExceptionNotification("Error in " + typeof(MainActivity).FullName + ".OnDestroy: " + e.Message + System.Environment.NewLine + e.StackTrace);
            }
            // Called outside the try so the base teardown runs even if cleanup failed.
            base.OnDestroy();
        }

        /// <summary>
        /// Starts the service's work once it is bound and the user is logged in; called by the
        /// service connection (UI thread) and by the login (a pool thread). Only the first call
        /// that finds both does anything.
        /// </summary>
        public void StartServiceTasks()
        {
            // The exchange is checked last, so a call made before the service is bound or before
            // login leaves the flag at 0 for a later call. If two callers both pass the first
            // checks, Exchange returns 0 to one, which goes on, and 1 to the other, which returns.
            if (!BaseSystemData.ConnectToAndroidService() || !BaseSystemData.IsAuthenticated || Interlocked.Exchange(ref serviceTasksStarted, 1) == 1)
            {
                return;
            }

            // Runs the work on a pool thread, so none of the three calls below runs on the
            // caller's thread, which may be the UI thread.
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    // If validation throws, the procedures below are not started and the flag
                    // stays at 1, so this instance does not try again.
                    BaseSystemData.ValidateWebserviceVersion();
                    BaseSystemData.System5MobileBackroundServices.StartCustomProzeduresOnAndroidService(false, true, BaseSystemData.IsDevelopmentMode);
                    BaseSystemData.System5MobileBackroundServices.StartSingleTaskForMessages();
                }
                catch (Exception e)
                {
                    BaseSystemData.ExceptionLayer.CreateExceptionNotification("Error in " + typeof(MainActivity).FullName + ".StartServiceTasks: " + e.Message + System.Environment.NewLine + e.StackTrace);
                }
            });
        }

        public void SetVisibilityOnTaskBar(bool visible)
        {
            // Gone takes the bar out of the layout so that other views take its space. Invisible
            // would keep the space.
            FindViewById<View>(Resource.Id.include_TaskBar_Main).Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// Fills the task bar: the function text, the state text with its colour, and the action
        /// of its menu area. The state shows the pendings' colour when no other is given.
        /// </summary>
        public void UpdateTaskBarAndSetAction(string information = null, Color? informationColor = null, string state = null, Color? stateColor = null, Action menuAction = null)
        {
            TextView function = FindViewById<TextView>(Resource.Id.textView_function_MainTaskBar);
            function.Text = information ?? string.Empty;
            function.SetTextColor(informationColor ?? InterfaceService.FunctionTaskBarColor);

            TextView stateView = FindViewById<TextView>(Resource.Id.textView_state_MainTaskBar);
            stateView.Text = state ?? string.Empty;
            stateView.SetTextColor(stateColor ?? PendingStateColor());
            // The "Pendings" label is empty while nothing is queued.
            FindViewById<TextView>(Resource.Id.textView_iconDescription_MainTaskBar).Text = InterfaceService.PendigState == ClientEnums.ColorState_Pendings.Pendings_InQueue_WithState_None ? string.Empty : "Pendings";
            // Passing no menuAction makes a later tap do nothing.
            taskBarMenuAction = menuAction;
        }

        /// <summary>
        /// Normal gives orange and TooMuch gives red. Every other state, None included, gives
        /// green.
        /// </summary>
        private static Color PendingStateColor()
        {
            switch (InterfaceService.PendigState)
            {
                case ClientEnums.ColorState_Pendings.Pendings_InQueue_WithState_Normal:
                    return Color.Orange;
                case ClientEnums.ColorState_Pendings.Pendings_InQueue_WithState_TooMuch:
                    return Color.Red;
                default:
                    return Color.Green;
            }
        }

        public override void OnBackPressed()
        {
            // base.OnBackPressed is never called, so the back key never closes the activity by
            // default. The selected tab's view model decides what happens.
            ActionBar.Tab tab = ActionBar.SelectedTab;

            if (tab == null)
            {
                return;
            }

            // A tab's Tag holds its ActionBar_Tabs value as an int. Values not listed below are
            // ignored.
            switch ((ClientEnums.ActionBar_Tabs)(int)tab.Tag)
            {
                case ClientEnums.ActionBar_Tabs.Messages:
                    MessagesViewModel.NavigateToNextFragment();
                    break;
                case ClientEnums.ActionBar_Tabs.Addresses:
                    AdressesViewModel.NavigateToNextFragment();
                    break;
                case ClientEnums.ActionBar_Tabs.Calendar:
                    CalendarViewModel.NavigateToNextFragment();
                    break;
                case ClientEnums.ActionBar_Tabs.Filing:
                    // Filing and Storage go through a single instance from getInstance, while the
                    // other tabs call static methods.
                    FolderViewModel.getInstance().NavigateToNextFragment();
                    break;
                case ClientEnums.ActionBar_Tabs.Storage:
                    StorageViewModel.getInstance().NavigateToNextFragment();
                    break;
                case ClientEnums.ActionBar_Tabs.Drafts:
                    DraftViewModel.NavigateToNextFragment();
                    break;
                case ClientEnums.ActionBar_Tabs.Config:
                    UserConfigViewModel.NavigateToNextFragment();
                    break;
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            // 0: CALL_PHONE, 1: WRITE_EXTERNAL_STORAGE, 2: READ_EXTERNAL_STORAGE. The action that
            // asked stays undone; the user repeats it once the permission is granted.
            if (grantResults.Length > 0 && grantResults[0] == Permission.Granted)
            {
                Toast.MakeText(this, "Permission granted, please repeat your action.", ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// A notification names the fragment to show in the extra "MainActivityFragment"
        /// (e.g. "MessageFragment"); its UI area is one above the tab's tag.
        /// </summary>
        private void SelectTabOfIntent(Intent intent)
        {
            ClientEnums.UI_Area area;
            // A null intent or a missing extra leaves fragmentName null, and no tab is selected.
            string fragmentName = intent == null ? null : intent.GetStringExtra("MainActivityFragment");

            // Enum.TryParse is case-sensitive here and also accepts numeric strings. Values equal
            // to None or Default, or outside them, are rejected. For example, an area whose value
            // is 3 selects the tab tagged 2.
            if (fragmentName != null && Enum.TryParse(fragmentName, out area) && area > ClientEnums.UI_Area.None && area < ClientEnums.UI_Area.Default)
            {
                for (int index = 0; index < ActionBar.TabCount; index++)
                {
                    ActionBar.Tab tab = ActionBar.GetTabAt(index);

                    // If no tab has the matching tag, the current selection stays.
                    if ((int)tab.Tag == (int)area - 1)
                    {
                        ActionBar.SelectTab(tab);
                        break;
                    }
                }
            }
        }

        private void ServiceBroadcastReceiver_ReceivedFromService(object sender, BroadcastReceiverObject broadcastReceiverObject)
        {
            // Module is an int sent by the service. Modules not listed below are ignored.
            switch ((ClientEnums.Service_UI_Area)broadcastReceiverObject.Module)
            {
                case ClientEnums.Service_UI_Area.Messages:
                case ClientEnums.Service_UI_Area.Addresses:
                case ClientEnums.Service_UI_Area.Calendar:
                    InterfaceService.SendDataToUI(broadcastReceiverObject);
                    break;
                case ClientEnums.Service_UI_Area.TransferQueue:
                    // Other TransferQueue actions produce nothing.
                    if (broadcastReceiverObject.Action == (int)ClientEnums.ServiceAction.DatatransferInactive)
                    {
                        Toast.MakeText(this, GlobalConstants.Info_DataTransferNotActivated, ToastLength.Long).Show();
                    }
                    else if (broadcastReceiverObject.Action == (int)ClientEnums.ServiceAction.PreTimerandEvaluationDataNotLoaded)
                    {
                        Toast.MakeText(this, GlobalConstants.Info_SystemDataIsLoading, ToastLength.Long).Show();
                    }
                    break;
                case ClientEnums.Service_UI_Area.ShowOnUI_Area:
                    ClientEnums.Notification notification = (ClientEnums.Notification)broadcastReceiverObject.Action;
                    // Error maps to TooMuch (red) and Warning to Normal (orange). Any other
                    // notification maps to None (green).
                    InterfaceService.PendigState = notification == ClientEnums.Notification.Error ? ClientEnums.ColorState_Pendings.Pendings_InQueue_WithState_TooMuch
                        : notification == ClientEnums.Notification.Warning ? ClientEnums.ColorState_Pendings.Pendings_InQueue_WithState_Normal : ClientEnums.ColorState_Pendings.Pendings_InQueue_WithState_None;
                    // Only the state text's colour is refreshed here. The "Pendings" label keeps
                    // its text until UpdateTaskBarAndSetAction runs again.
                    FindViewById<TextView>(Resource.Id.textView_state_MainTaskBar).SetTextColor(PendingStateColor());
                    break;
            }
        }
    }
}
