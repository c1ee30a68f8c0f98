/*
 * Hosts a chat web page inside a fragment and keeps the WebView alive across visits. OnResume
 * marks the bot screen as the foreground area, switches the window to resize for the keyboard and
 * starts GetWebChatConnectionData on a pool thread; that thread fetches connection data through
 * the background services when BotViewModel reports no connection, then posts DrawBotWebView to
 * the UI thread. DrawBotWebView builds the WebView once from BotViewModel.WebChatConnectionData
 * and afterwards reuses the instance that OnPause stores in BotViewModel.BotWebView, moving it
 * into this fragment's layout. OnPause also restores pan mode for the keyboard.
 */
using SELDANOR.MobileApps.UI.Controls;
using Android.App;
using Android.Graphics;
using Android.Views;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.ViewModel.Bot;
using SELDANOR.MobileApps.Services.Hybrid;
using SELDANOR.MobileApps.Utils;
using System;
using System.Threading;
using Fragment = Android.App.Fragment;
using Android.Widget;
using Android.Webkit;

namespace SELDANOR.MobileApps.UI.Fragments.Bot
{
    public class BotFragment : Fragment
    {
        /// <summary>
        /// Inflated with a null root, so no parent applies the layout parameters of the layout's
        /// top element; the view is returned even if replacing the action tab fails.
        /// </summary>
        public override View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            View gestureBasedView = inflater.Inflate(Resource.Layout.FragmentBot, null);

            try
            {
                // Passes the selected action bar tab and this fragment to
                // RS_ActionBar.ReplaceActionTab; a missing action bar throws here and is reported
                // below.
                RS_ActionBar.ReplaceActionTab(this.Activity.ActionBar.SelectedTab, this);
            }
            catch (Exception ex)
            {
                string error = "Error in SELDANOR.MobileApps.UI.Fragments.Pending.PendingFragment.OnCreateView: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }

            return gestureBasedView;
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
                // The foreground area is only recorded when the background service connection
                // succeeds and the service object exists.
                if (BaseSystemData.ConnectToAndroidService() && BaseSystemData.System5MobileBackroundServices != null)
                {
                    BaseSystemData.System5MobileBackroundServices.Foreground_UI_Area = ClientEnums.UI_Area.BotFragment;
                }

                // Resize mode lets the layout shrink when the keyboard opens; OnPause switches
                // back to pan mode.
                this.Activity.Window.SetSoftInputMode(SoftInput.AdjustResize);

                // Returns at once after queuing the work; the web view is drawn later on the UI
                // thread, after SetInformationArea has already run.
                GetWebChatConnectionData();

                SetInformationArea();
            }
            catch (Exception ex)
            {
                string error = "Error in SELDANOR.MobileApps.UI.Fragments.Pending.PendingFragment.OnStartFragment: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }
        }

        public override void OnPause()
        {
            base.OnPause();

            try
            {
                // Save the web view, so that it won't reload every time...
                BotViewModel.BotWebView = this.View.FindViewById<WebView>(GlobalConstants.BotWebViewID);

                // Set on pause the soft input mode, so that the layout won't resize in Android...
                this.Activity.Window.SetSoftInputMode(SoftInput.AdjustPan);
            }
            catch (Exception ex)
            {
                string error = "Error in SELDANOR.MobileApps.UI.Fragments.Bot.BotFragment.OnPause: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }
        }

        public override void OnStop()
        {
            base.OnStop();
        }

        /// <summary>
        /// Must run on the UI thread, since it removes and adds views; every call site posts it
        /// through DataUtil.RunActionOnUiThread.
        /// </summary>
        private void DrawBotWebView()
        {
            try
            {
                var linearLayout = this.View.FindViewById<LinearLayout>(Resource.Id.BotWebViewLayout);
                // Clears the container first so repeated calls never leave two web views in it.
                linearLayout.RemoveAllViews();

                WebView webView = null;

                if (BotViewModel.BotWebView == null)
                {
                    // Built on the application context rather than the fragment's activity, so the
                    // cached instance is not tied to any one activity.
                    webView = new WebView(global::Android.App.Application.Context);

                    webView.Id = GlobalConstants.BotWebViewID;

                    var linearlayout_Layout = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
                    // A negative top margin of 38 dp, converted to pixels for the device density,
                    // shifts the page upward by that amount.
                    linearlayout_Layout.TopMargin = DataUtil.ConvertDpToPx(-38);
                    webView.LayoutParameters = linearlayout_Layout;

                    webView.Settings.JavaScriptEnabled = true;

                    // The URL is loaded only when the view is first created; a cached view keeps
                    // the page it already has and is not reloaded on later draws.
                    webView.LoadUrl(BotViewModel.WebChatConnectionData);

                    BotViewModel.BotWebView = webView;
                }
                else
                {
                    webView = BotViewModel.BotWebView;

                    // Check if it is found in a layout and take it out of there...
                    var webViewParent = (LinearLayout)webView.Parent;
                    // An Android view can have only one parent, so it is detached from its
                    // previous container before AddView; the cast assumes that parent is a
                    // LinearLayout, and anything else throws and is reported.
                    if (webViewParent != null)
                    {
                        webViewParent.RemoveAllViews();
                    }
                }

                if (webView != null)
                {
                    linearLayout.AddView(webView);
                }
            }
            catch (Exception ex)
            {
                string error = "Error in SELDANOR.MobileApps.UI.Fragments.Bot.BotFragment.DrawBotWebView: "
                    + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }
        }

        private void GetWebChatConnectionData()
        {
            try
            {
                // A direct cast; an activity that is not a MainActivity throws and is reported by
                // the outer handler.
                var mainActivity_ = (MainActivity)this.Activity;

                if (mainActivity_ != null)
                {
                    System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(
                    delegate (Object BotFragment_GetWebChatConnectionData)
                     {
                         try
                         {
                             // Chat data is only requested from web service version 2 on; older
                             // versions get the wrong-service alert.
                             if (BaseSystemData.DeviceData.WebserviceVersion >= 2)
                             {
                                 if (WebService.IsConnectedToNetwork())
                                 {

                                     // When BotViewModel already reports a connection, the fetch
                                     // is skipped and the view is drawn from the data it holds.
                                     if (!BotViewModel.IsConnectedToTheWebservice)
                                     {
                                         var backgroundServices = BaseSystemData.System5MobileBackroundServices;
                                         if (backgroundServices != null)
                                         {
                                             // Runs synchronously on this pool thread, so the draw
                                             // below is posted only after the fetch returns.
                                             backgroundServices.GetWebChatConnectionData();
                                         }

                                         Action UIAction = delegate ()
                                         {
                                             // If the background services are unavailable nothing
                                             // is drawn, but the progress dialog is still
                                             // dismissed.
                                             if (backgroundServices != null)
                                             {
                                                 DrawBotWebView(); // Draw the WebView with the correct parameters...
                                             }

                                             mainActivity_.ProgressDialog.Dismiss();
                                         };
                                         DataUtil.RunActionOnUiThread(this.Activity, UIAction);
                                     }
                                     else
                                     {
                                         Action UIAction = delegate ()
                                         {
                                             DrawBotWebView(); // Draw the WebView with the correct parameters...
                                         };
                                         DataUtil.RunActionOnUiThread(this.Activity, UIAction);
                                     }
                                 }
                                 else
                                 {
                                     // With no network an alert is raised and no new web view is
                                     // created; only a previously cached one is shown again.
                                     Action UIAction = delegate ()
                                     {
                                         RS_Notification.CreateAlertNotification(this.Activity, ClientEnums.Notification_State.Exception, GlobalConstants.Error_ConnectionToTheNetwork);

                                         // Do this even if the webservice is down, so that we can reuse the data from the view model...
                                         if (BotViewModel.BotWebView != null)
                                         {
                                             DrawBotWebView(); // Draw the WebView with the correct parameters...
                                         }
                                     };
                                     DataUtil.RunActionOnUiThread(this.Activity, UIAction);
                                 }
                             }
                             else
                             {
                                 Action UIAction = delegate ()
                                 {
                                     RS_Notification.CreateAlertNotification(this.Activity, ClientEnums.Notification_State.Exception, GlobalConstants.Error_WrongWCFService);
                                 };
                                 DataUtil.RunActionOnUiThread(this.Activity, UIAction);
                             }
                         }
                         catch (Exception ex)
                         {
                             string error = "Error in SELDANOR.MobileApps.UI.Fragments.Bot.BotFragment.GetTransferQueuesFromService (ThreadPool): "
                                            + ex.Message + System.Environment.NewLine + ex.StackTrace;
                             BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
                         }
                     }));
                }
            }
            catch (Exception ex)
            {
                string error = "Error in SELDANOR.MobileApps.UI.Fragments.Bot.BotFragment.GetTransferQueuesFromService: "
                    + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }
        }

        private void SetInformationArea()
        {
            try
            {
                var currentActivity = this.Activity;

                if (currentActivity != null)
                {
                    // The cast throws for a host that is not a MainActivity, which is reported
                    // below; the null checks only cover a detached fragment.
                    var mainActivity = (MainActivity)currentActivity;

                    if (mainActivity != null)
                    {
                        mainActivity.SetVisibilityOnTaskBar(true);

                        mainActivity.UpdateTaskBarAndSetAction(null, (Color?)null, null, (Color?)null, null);
                    }
                }
            }
            catch (Exception ex)
            {
                string error = "Error in SELDANOR.MobileApps.UI.Fragments.Bot.BotFragment.SetInformationArea: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }
        }
    }
}
