/*
 * Shows the locally stored transfer queue records as a grid and lets the user delete one record,
 * delete all of them, or requeue a failed one. Loading happens in GetTransferQueuesFromService: it
 * reads the records from the background service's data layer on a thread-pool thread, sorts them
 * newest first, then builds the grid adapter, toggles the delete-all button and updates the task
 * bar count on the UI thread. Every change a single-record action makes goes through
 * UpdateTransferQueue or DeleteTransferQueue, which reload the list only when the data layer
 * reports success. The shared state is the static BaseSystemData service object; the fragment
 * keeps no fields of its own and finds its controls again through View on each use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.App;
using Android.Support.V4.Widget;

using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileApps.UI.Controls;
using SELDANOR.MobileData.Enums;
using SELDANOR.MobileData.DataObjects.Config;

using SwipeRefreshLayout = Android.Support.V4.Widget.SwipeRefreshLayout;
using SELDANOR.MobileApps.UI.Adapter;

namespace SELDANOR.MobileApps.UI.Fragments.Pending
{
    /// <summary>
    /// Holds no fields, so grid contents, button visibility and the task bar count are rebuilt from
    /// the data layer on each load rather than cached here.
    /// </summary>
    public class PendingFragment : Fragment
    {
        #region Protected functions

        /// <summary>
        /// Handlers are wired here, once for each inflated view, so a recreated view gets a fresh
        /// set and the old view's handlers go away with it; no data is loaded here, that starts in
        /// OnResume or OnStartFragment.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The layout is inflated without a parent; the returned view becomes the fragment's
            // View, which SetGridView and the load callback later search by id.
            View inflatedView = inflater.Inflate(Resource.Layout.UI_Layout_Pending, null);

            // A failure while wiring controls is only reported; the inflated view is still
            // returned, so the screen appears even if some handlers are missing.
            try
            {
                // Initialises ActionBar-Tab
                RS_ActionBar.ReplaceActionTab(Activity.ActionBar.SelectedTab, this);

                // Get Controls
                Button buttonDeleteAllPendingViewId = inflatedView.FindViewById<Button>(Resource.Id.UI_Button_DeleteAll_PendingView);
                GridView pendingGridViewId_ = inflatedView.FindViewById<GridView>(Resource.Id.UI_GridView_ShowPending_PendingView);   
                SwipeRefreshLayout swipeRefreshLayoutId = inflatedView.FindViewById<SwipeRefreshLayout>(Resource.Id.UI_SwipeRefreshLayout_ShowMessagesPendingView);

                // Set EventHandling
                buttonDeleteAllPendingViewId.Click += Button_DeleteAll_PendingView_Click;
                pendingGridViewId_.ItemClick += ShowPendingGridView_ItemClick;
                swipeRefreshLayoutId.Refresh += SwipeRefreshLayout_ShowMessages_PendingView_Refresh;
            }
            catch (Exception ex)
            {
                // Every catch block in this class builds the same kind of text, the method name
                // followed by the exception message and stack trace, and passes it to
                // CreateExceptionNotification with true.
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Pending.PendingFragment.OnCreateView: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

            return inflatedView;
        }

        /// <summary>
        /// Only forwards to the base class; loading is left to OnResume.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
        }

        /// <summary>
        /// Runs each time the fragment returns to the foreground, so the list is reloaded after
        /// another screen or app may have changed the queue.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            try
            {
                // Foreground_UI_Area is set only when the service connection succeeds and the
                // service object exists; the reload below runs either way and checks the service
                // again itself.
                if (BaseSystemData.ConnectToAndroidService())
                {
                    if (BaseSystemData.System5MobileBackroundServices != null)
                    {
                        BaseSystemData.System5MobileBackroundServices.Foreground_UI_Area = ClientEnums.UI_Area.PendingFragment;
                    }
                }

                GetTransferQueuesFromService();                
            }
            catch (Exception ex)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Pending.PendingFragment.OnStartFragment: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Only forwards to the base class; a load already queued still posts its result to the UI
        /// thread after the fragment pauses.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();            
        }

        public override void OnStop()
        {
            base.OnStop();
        }
        #endregion

        #region Public Methodes

        /// <summary>
        /// A public entry point that reloads the list from outside the lifecycle; unlike OnResume
        /// it ignores the connection result and leaves Foreground_UI_Area as it is.
        /// </summary>
        public void OnStartFragment()
        {
            try
            {
                BaseSystemData.ConnectToAndroidService();
                                                
                // Load all missions in the background thread.
                GetTransferQueuesFromService();
            }
            catch (Exception ex)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Pending.PendingFragment.OnStartFragment: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }

        }

        #endregion

        #region Private functions

        #region LoadData

        /// <summary>
        /// Shows the activity's progress dialog, reads and sorts the records off the UI thread,
        /// then applies them on the UI thread; each path that gets past showing the dialog ends by
        /// dismissing it, either in the UI callback's finally or in the background catch.
        /// </summary>
        private void GetTransferQueuesFromService()
        {
            MainActivity mainActivity_;

            try
            {
                // The host activity must be a MainActivity, because the progress dialog and the
                // task bar belong to it.
                mainActivity_ = (MainActivity)Activity;

                if (mainActivity_ != null)
                {
                    mainActivity_.ProgressDialog.Show();

                    // The delegate's parameter is never read; the work item only needs somewhere
                    // to run the data layer call so the UI thread is not blocked.
                    ThreadPool.QueueUserWorkItem(
                    delegate (object PendingFragment_GetTransferQueuesFromService)
                    {
                        try
                        {
                            // Starts as an empty list, so a missing service, a missing data layer,
                            // a null result or zero records all reach the UI step as a count of 0,
                            // which hides the delete-all button and shows "0 pending(s)".
                            List<SystemTransferQueue> sortedTransferQueue_ = new List<SystemTransferQueue>();

                            if (BaseSystemData.System5MobileBackroundServices != null && BaseSystemData.System5MobileBackroundServices.TransqDataLayer != null)
                            {
                                List<SystemTransferQueue> transferQueue = BaseSystemData.System5MobileBackroundServices.TransqDataLayer.GetAllTransferQueueRecords();

                                if (transferQueue != null && transferQueue.Count > 0)
                                {
                                    // Newest first: records dated 10:00, 12:00 and 11:00 are shown
                                    // as 12:00, 11:00, 10:00.
                                    sortedTransferQueue_ = transferQueue.OrderByDescending(entry => entry.Date).ToList();
                                }
                            }

                            // Grid, button and task bar are Android views, so they are only
                            // touched from this UI-thread callback and never from the pool thread.
                            Activity.RunOnUiThread(() =>
                            {
                                try
                                {
                                    // Replaces the adapter even for an empty list, so rows from an
                                    // earlier load disappear.
                                    SetGridView(sortedTransferQueue_);

                                    // The button is looked up again through View instead of being
                                    // kept in a field from OnCreateView.
                                    Button buttonDeleteAllPendingViewId = View.FindViewById<Button>(Resource.Id.UI_Button_DeleteAll_PendingView);                                    

                                    // The delete-all button is shown only when at least one record
                                    // exists.
                                    if (sortedTransferQueue_ != null && sortedTransferQueue_.Count > 0)
                                    {
                                        VisualUtil.EnableDisableComponent(buttonDeleteAllPendingViewId, ViewStates.Visible);
                                    }
                                    else
                                    {
                                        VisualUtil.EnableDisableComponent(buttonDeleteAllPendingViewId, ViewStates.Invisible);
                                    }

                                    SetInformationArea(sortedTransferQueue_.Count);
                                }
                                catch (Exception ex)
                                {
                                    string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Pending.PendingFragment.GetTransferQueuesFromService (RunOnUiThread): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
                                }
                                finally
                                {
                                    // In finally so the dialog closes whether or not the grid
                                    // update threw.
                                    mainActivity_.ProgressDialog.Dismiss();
                                }
                            });
                        }
                        catch (Exception ex)
                        {
                            // Covers failures before the UI callback was posted, for example in
                            // the data layer read, so the dialog does not stay open.
                            mainActivity_.ProgressDialog.Dismiss();

                            string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Pending.PendingFragment.GetTransferQueuesFromService (ThreadPool): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
                        }
                    }
                    );
                }
            }
            catch (Exception ex)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Pending.PendingFragment.GetTransferQueuesFromService: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Writes a changed record back through the data layer; a true result triggers a full
        /// reload so the grid shows the new state and order, while false leaves the grid untouched.
        /// </summary>
        private void UpdateTransferQueue(SystemTransferQueue transferQueue)
        {
            try
            {
                if (BaseSystemData.System5MobileBackroundServices != null && BaseSystemData.System5MobileBackroundServices.TransqDataLayer != null)
                {
                    bool updated = BaseSystemData.System5MobileBackroundServices.TransqDataLayer.UpdateTransferQueueRecord(transferQueue);

                    if (updated)
                    {
                        GetTransferQueuesFromService();
                    }
                }
            }
            catch (Exception ex)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Pending.PendingFragment.UpdateTransferQueue: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Deletes by the record's ID, not by the object, and reloads only when the data layer
        /// reports that a record was deleted.
        /// </summary>
        private void DeleteTransferQueue(SystemTransferQueue transferQueue)
        {
            try
            {
                if (BaseSystemData.System5MobileBackroundServices != null && BaseSystemData.System5MobileBackroundServices.TransqDataLayer != null)
                {
                    bool deleted = BaseSystemData.System5MobileBackroundServices.TransqDataLayer.DeleteTransferQueueRecordById(transferQueue.ID);

                    if (deleted)
                    {
                        GetTransferQueuesFromService();
                    }
                }
            }
            catch (Exception ex)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Pending.PendingFragment.DeleteTransferQueue: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }
        #endregion

        #region UserInterface

        /// <summary>
        /// Builds a new PendingsGridAdapter for each load instead of updating the old one, passing
        /// this fragment and the list.
        /// </summary>
        private void SetGridView(List<SystemTransferQueue> transferQueueList)
        {
            try
            {
                GridView pendingGridViewId_ = View.FindViewById<GridView>(Resource.Id.UI_GridView_ShowPending_PendingView);
                pendingGridViewId_.Adapter = new PendingsGridAdapter(this, transferQueueList);
            }
            catch (Exception ex)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Pending.PendingFragment.SetGridView: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Formats the count for the activity's task bar, for example 3 becomes "3 pending(s)", and
        /// makes the task bar visible before setting the text.
        /// </summary>
        private void SetInformationArea(int pendingsCount)
        {
            try
            {
                // With no attached activity nothing is updated, so a load that finishes after
                // detaching changes no task bar.
                Activity activity_ = Activity;

                if (activity_ != null)
                {
                    MainActivity mainActivity_ = (MainActivity)activity_;

                    if (mainActivity_ != null)
                    {
                        string content = pendingsCount.ToString() + " pending(s)";

                        mainActivity_.SetVisibilityOnTaskBar(true);
                        mainActivity_.UpdateTaskBarAndSetAction(content);
                    }
                }
            }
            catch (Exception ex)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Pending.PendingFragment.SetInformationArea: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }
        #endregion

        #region EventHandling

        /// <summary>
        /// Asks for confirmation first; the delegate passed to the dialog helper is what deletes
        /// the records, and it runs only if the user confirms.
        /// </summary>
        private void Button_DeleteAll_PendingView_Click(object sender, EventArgs e)
        {
            try
            {
                RS_YesNoCancel.CreateOKCancelDialogAndDoAction(Activity, ClientEnums.Notification_State.Warning, GlobalConstants.SecurityQuestion_DeleteAllPendings, delegate ()
                {
                    if (BaseSystemData.System5MobileBackroundServices != null && BaseSystemData.System5MobileBackroundServices.TransqDataLayer != null)
                    {
                        // Deletes every record in one call instead of record by record.
                        bool deleted = BaseSystemData.System5MobileBackroundServices.TransqDataLayer.DeleteAllRecords();

                        if (deleted)
                        {                            
                            // After a successful delete the adapter is cleared, the button
                            // hidden and the taskbar count set to 0, without reloading.
                            Activity.RunOnUiThread(() =>
                            {                      
                                try
                                {
                                    // Clears the grid by removing its adapter instead of loading
                                    // an empty list from the data layer.
                                    GridView pendingGridViewId_ = View.FindViewById<GridView>(Resource.Id.UI_GridView_ShowPending_PendingView);
                                    pendingGridViewId_.Adapter = null;
                                    SetInformationArea(0);

                                    // The sender of the click is the delete-all button itself, so
                                    // it can be hidden without another lookup.
                                    Button buttonDeleteAllPendingViewId = (Button)sender;

                                    if (buttonDeleteAllPendingViewId != null)
                                    {
                                        VisualUtil.EnableDisableComponent(buttonDeleteAllPendingViewId, ViewStates.Invisible);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Pending.PendingFragment.Button_DeleteAll_PendingView_Click (RunOnUiThread): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
                                }
                            });
                        }
                    }
                },
                    null
                    );
            }
            catch (Exception ex)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Pending.PendingFragment.Button_DeleteAll_PendingView_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Opens a menu for the tapped record: the first button closes it, the second deletes after
        /// a yes/no question, and the third, shown only for failed records, requeues after a yes/no
        /// question.
        /// </summary>
        private void ShowPendingGridView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // GetItemAtPosition returns a Java object wrapper, so the record is taken from its
                // Instance property by reflection.
                Java.Lang.Object userData = ((GridView)sender).GetItemAtPosition(e.Position);

                PropertyInfo pi = userData.GetType().GetProperty("Instance");

                // If the wrapper has no Instance property nothing happens and no menu opens.
                if (pi != null)
                {
                    SystemTransferQueue transferQueue = pi.GetValue(userData, null) as SystemTransferQueue;
                                                
                    // The menu view and its dialog are created fresh on each tap, so the handlers
                    // below attach to new buttons and do not pile up across taps.
                    Android.Views.View viewMenu = RS_Menu.CreateMenuView(Activity);
                    Dialog dialogMenu = RS_Dialog.CreateMainDialog(Activity, viewMenu);
                    dialogMenu.Show();

                    TextView textViewTitleInMenu = viewMenu.FindViewById<TextView>(Resource.Id.UI_TextView_Title_Menu3);
                    textViewTitleInMenu.Text = "Select action";

                    ImageView imageViewTitleInMenu = viewMenu.FindViewById<ImageView>(Resource.Id.UI_ImageView_Title_Menu3);
                    imageViewTitleInMenu.SetImageResource(Resource.Drawable.Ic_Action_Submit_Light_Large);

                    // Button1 only closes the menu and changes nothing.
                    viewMenu.FindViewById<Button>(Resource.Id.UI_Button_Button1_Menu3).Click += (buttonNoSender, buttonNoEventArgs) =>
                    {
                        dialogMenu.Dismiss();
                    };

                    Button buttonDelete = viewMenu.FindViewById<Button>(Resource.Id.UI_Button_Button2_Menu3);
                    // The row that holds Button2 is made visible together with the button, since
                    // the button inside it would not show while its row is hidden.
                    viewMenu.FindViewById<LinearLayout>(Resource.Id.UI_LinearLayout_Button2_Menu3).Visibility = ViewStates.Visible;

                    buttonDelete.Text = GlobalConstants.ButtonText_Delete;
                    buttonDelete.Visibility = ViewStates.Visible;
                    // The menu is closed right after the confirmation dialog is opened, so the
                    // confirmation is the only dialog left open.
                    buttonDelete.Click += (buttonFunction1Sender, buttonFunction1EventArgs) =>
                    {                        
                        View viewYesNoCancel = RS_YesNoCancel.CreateYesNoCancelView(Activity, false, ClientEnums.Notification_State.Warning, GlobalConstants.SecurityQuestion_DeletePending);
                        Dialog yesNoDialog_ = RS_Dialog.CreateMainDialog(Activity, viewYesNoCancel);
                        yesNoDialog_.Show();

                        viewYesNoCancel.FindViewById<Button>(Resource.Id.UI_Button_No_YesNoCancel).Click += (buttonNoSender, buttonNoEventArgs) =>
                        {
                            yesNoDialog_.Dismiss();
                        };

                        viewYesNoCancel.FindViewById<Button>(Resource.Id.UI_Button_Yes_YesNoCancel).Click += (buttonYesSender, buttonYesEventArgs) =>
                        {                                                    
                            // The delete runs before the confirmation closes; if it succeeds,
                            // DeleteTransferQueue reloads the grid.
                            DeleteTransferQueue(transferQueue);

                            yesNoDialog_.Dismiss();
                        };

                        dialogMenu.Dismiss();
                    };


                    Button buttonRetry = viewMenu.FindViewById<Button>(Resource.Id.UI_Button_Button3_Menu3);
                    LinearLayout linearLayoutRetry = viewMenu.FindViewById<LinearLayout>(Resource.Id.UI_LinearLayout_Button3_Menu3);
                    
                    // State is stored as an int, so it is compared with the Failed enum value cast
                    // to int; retry is offered only in that case.
                    if (transferQueue.State == (int)MobileData.Enums.State.Failed)
                    {
                        buttonRetry.Text = GlobalConstants.ButtonText_Retry;
                        buttonRetry.Visibility = ViewStates.Visible;
                        linearLayoutRetry.Visibility = ViewStates.Visible;

                        buttonRetry.Click += (buttonFunction1Sender, buttonFunction1EventArgs) =>
                        {                        
                            View viewYesNoCancel = RS_YesNoCancel.CreateYesNoCancelView(Activity, false, ClientEnums.Notification_State.Warning, GlobalConstants.SecurityQuestion_Retry);
                            Dialog yesNoDialog_ = RS_Dialog.CreateMainDialog(Activity, viewYesNoCancel);
                            yesNoDialog_.Show();

                            viewYesNoCancel.FindViewById<Button>(Resource.Id.UI_Button_No_YesNoCancel).Click += (buttonNoSender, buttonNoEventArgs) =>
                            {
                                yesNoDialog_.Dismiss();
                            };

                            viewYesNoCancel.FindViewById<Button>(Resource.Id.UI_Button_Yes_YesNoCancel).Click += (buttonYesSender, buttonYesEventArgs) =>
                            {
                                // The record is reset before saving: State becomes Queued, its
                                // description is taken from the enum, Attempts goes back to 0 and
                                // Date is set to now. Because the grid sorts by Date descending, a
                                // requeued record moves to the top after the reload.
                                transferQueue.State = (int)MobileData.Enums.State.Queued;
                                transferQueue.StateDescription = DataUtil.GetDescriptionFromEnum((MobileData.Enums.State)transferQueue.State);
                                transferQueue.Attempts = 0;
                                transferQueue.Date = DateTime.Now;

                                // The changes are made to the record object the adapter handed out
                                // and are saved through UpdateTransferQueue, which reloads the
                                // grid on success.
                                UpdateTransferQueue(transferQueue);

                                yesNoDialog_.Dismiss();
                            };

                            dialogMenu.Dismiss();
                        };
                    }
                    else
                    {
                        // For other states the button and its row are Gone, so they take no space
                        // in the menu.
                        buttonRetry.Visibility = ViewStates.Gone;
                        linearLayoutRetry.Visibility = ViewStates.Gone;
                    }
                }
                
            }
            catch (Exception ex)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Pending.PendingFragment.ShowPendingGridView_ItemClick: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        /// <summary>
        /// Starts a reload and clears the swipe spinner at once, because loading is queued to the
        /// thread pool and shows its own progress dialog.
        /// </summary>
        private void SwipeRefreshLayout_ShowMessages_PendingView_Refresh(object sender, EventArgs tabEventArgs)
        {
            try
            {
                SwipeRefreshLayout swipeRefreshLayoutId = (SwipeRefreshLayout)sender;
                GetTransferQueuesFromService();
                // Runs right after the work item is queued, not when loading ends; the progress
                // dialog covers the wait.
                swipeRefreshLayoutId.Refreshing = false;
            }
            catch (Exception ex)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Fragments.Pending.PendingFragment.SwipeRefreshLayout_ShowMessages_PendingView_Refresh: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
            }
        }

        #endregion

        #endregion
    }
}
