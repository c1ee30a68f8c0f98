using System;
using Environment = System.Environment;
using System.Collections.Generic;
using System.Threading;
using System.Reflection;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Content;
using Android.Net;
using Android.Util;
using Android.Widget;
using Android.Support.V4.Widget;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;
using SELDANOR.MobileApps.Data.ViewModel.Attributes;
using SELDANOR.MobileApps.Data.ViewModel.Editor;
using SELDANOR.MobileApps.Data.ViewModel.Config;
using SELDANOR.MobileApps.Services.Hybrid;
using SELDANOR.MobileApps.UI.Adapter;
using SELDANOR.MobileApps.UI.Controls;
using SELDANOR.MobileApps.Utils;

namespace SELDANOR.MobileApps.UI.Fragments.Config
{
    /// <summary>
    /// Used to work with the config-error-logs informations.
    /// </summary>
    public class ErrorLogFragment : Fragment
    {
        #region --- fields ---

        private Boolean swipeRefreshLayoutInUse;
        private Object errorLogLockObject = new Object();

        #endregion

        #region --- properties ---

        /// <summary>
        /// Defines, and gets the ErrorLogLockObject.
        /// </summary>
        public Object ErrorLogLockObject
        {
            // Recreates the lock object if it has been set to null, so Monitor.Enter never gets
            // null.
            get { if (this.errorLogLockObject == null) { this.errorLogLockObject = new Object(); } return errorLogLockObject; }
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
        /// This event is fired when the fragment is created and show the error logs.
        /// Create layout view.
        /// </summary>
        /// <param name="inflater"></param>
        /// <param name="container"></param>
        /// <param name="savedInstanceState"></param>
        /// <returns></returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_config_error_log, null);

            try
            {
                //Action-Bar
                Activity.ActionBar.Hide();
                
                //Button_Export_Errors
                view.FindViewById<Button>(Resource.Id.config_button_export_errors).Click += this.Button_Export_ErrorLogView_Click;

                //Button_Clear
                view.FindViewById<Button>(Resource.Id.config_button_clear).Click += this.Button_Clear_ErrorLogView_Click;

                //GridView_Logs
                view.FindViewById<GridView>(Resource.Id.config_gridView_logs).ItemClick += this.GridView_ShowLogs_ConfigLogView_ItemClick;

                //SwipeRefreshLayout:
                SwipeRefreshLayout refresher = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipe_showLogs_configlogview);
                refresher.Refresh += this.SwipeRefreshLayout_showLogs_ConfigLogView_Refresh;
            }
            catch (Exception exception)
            {
                String error = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ErrorLogFragment.OnCreateView: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }

            return view;
        }

        /// <summary>
        /// This event is fired when the fragment is resumed.
        /// Gets the list of error logs.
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
                this.SetInformationArea();

                //Get logs from local-Storage
                this.GetLogsFromLocalStorage();
            }
            catch (Exception exception)
            {
                String error = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ErrorLogFragment.OnResume: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }
        }

        #endregion

        #region --- methods ---

        /// <summary>
        /// Method is used to get error logs from localStorage and fill GridView. 
        /// </summary>
        private void GetLogsFromLocalStorage()
        {
            try
            {
                ((MainActivity)this.Activity).ProgressDialog.Show();

                //ThreadPool
                System.Threading.ThreadPool.QueueUserWorkItem(oSF =>
                {
                    try
                    {
                        //Is Data in Local-Storage
                        Boolean isLogDataExists_ = false;
                        if (BaseSystemData.ExceptionLayer != null)
                        { 
                            // The result only says whether logs exist; the loaded entries are read
                            // later from BaseSystemData.ExceptionHandlingData.
                            isLogDataExists_ = BaseSystemData.ExceptionLayer.GetExceptionNotificationDataFromLocalStorage();
                        }

                        // The fragment may already be detached when loading ends, so Activity can
                        // be null here.
                        if (this.Activity != null)
                        {
                            this.Activity.RunOnUiThread(() =>
                            {
                                try
                                {
                                    ((MainActivity)this.Activity).ProgressDialog.Dismiss();

                                    //fill GridView
                                    if (isLogDataExists_)
                                    {
                                        this.SetGridView();
                                    }
                                }
                                catch (Exception exception)
                                {
                                    String error = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ErrorLogFragment.GetLogsFromLocalStorag (RunOnUIThread): " + exception.Message + Environment.NewLine + exception.StackTrace;
                                    BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
                                }
                            });
                        }
                        else
                        {
                            // Dismissing through a null Activity throws; the empty catch ignores
                            // that, since there is nothing left to update.
                            try { ((MainActivity)this.Activity).ProgressDialog.Dismiss(); }
                            catch {}
                        }
                    }
                    catch (Exception exception)
                    {
                        String error = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ErrorLogFragment.GetLogsFromLocalStorag (Thread Pool): " + exception.Message + Environment.NewLine + exception.StackTrace;
                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
                    }
                });
            }
            catch (Exception exception)
            {
                String error = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ErrorLogFragment.GetLogsFromLocalStorage: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }
        }

        /// <summary>
        /// Method is used to fill GridView with data from local-Storage.
        /// </summary>
        private void SetGridView()
        {
            try
            {
                // The adapter is built from the shared list that the load step filled, so this
                // must run after GetExceptionNotificationDataFromLocalStorage.
                View.FindViewById<GridView>(Resource.Id.config_gridView_logs).Adapter = new ErrorLogGridAdapter(this, BaseSystemData.ExceptionHandlingData);
            }
            catch (Exception exception)
            {
                String error = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ErrorLogFragment.SetGridView: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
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
                String error = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ErrorLogFragment.SetInformationArea: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }
        }
        
        #endregion

        #region --- eventhandlers ---

        /// <summary>
        /// This method is used to open a dialog with detail informations about the error-log.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridView_ShowLogs_ConfigLogView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                Java.Lang.Object itemAtPosition_ = ((GridView)sender).GetItemAtPosition(e.Position);

                // The grid item is a Java wrapper; its Instance property is read by reflection to
                // get the ErrorLogs object, and anything else is ignored.
                PropertyInfo lHContatesProperty = itemAtPosition_.GetType().GetProperty("Instance");
                if (lHContatesProperty != null)
                {
                    var errorLog_ = lHContatesProperty.GetValue(itemAtPosition_) as ErrorLogs;
                    if (errorLog_ != null)
                    {
                        RS_Notification.CreateAlertNotification(this.Activity, ClientEnums.Notification_State.Information, errorLog_.ExceptionMessage);
                    }
                }
            }
            catch (Exception exception)
            {
                String error = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ErrorLogFragment.GridView_ShowLogs_ConfigLogView_ItemClick: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }
        }

        /// <summary>
        /// This method is used to clear error logs.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Clear_ErrorLogView_Click(object sender, EventArgs e)
        {
            try
            {
                //View
                View yesNoView_ = RS_YesNoCancel.CreateYesNoCancelView(this.Activity, false, ClientEnums.Notification_State.Warning, GlobalConstants.SecurityQuestion_DeleteAllErrorLogs);

                //Dialog
                Dialog yesNoDialog = RS_Dialog.CreateMainDialog(this.Activity, yesNoView_);
                yesNoDialog.Show();

                //Defines the button no.
                yesNoView_.FindViewById<Button>(Resource.Id.button_conf_no).Click += delegate (Object buttonNoSender, EventArgs buttonNoEventArgs)
                {
                    yesNoDialog.Dismiss();
                };

                //Defines the button yes.
                yesNoView_.FindViewById<Button>(Resource.Id.button_conf_yes).Click += delegate (Object buttonYesSender, EventArgs buttonYesEventArgs)
                {
                    //local-storage
                    if (BaseSystemData.ExceptionLayer.DeleteAllRecords())
                    {
                        //Delete from Gridview-source
                        View.FindViewById<GridView>(Resource.Id.config_gridView_logs).Adapter = null;
                        BaseSystemData.ExceptionHandlingData = null;
                    }

                    yesNoDialog.Dismiss();
                };
            }
            catch (Exception exception)
            {
                String error = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ErrorLogFragment.Button_Clear_ErrorLogView_Click: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }
        }

        /// <summary>
        /// This method is used to export a text-file with all existing error logs.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Export_ErrorLogView_Click(object sender, EventArgs e)
        {
            try
            {
                //Get logs
                List<ErrorLogs> exceptionHandlingLogsList_ = BaseSystemData.ExceptionHandlingData;
                // A null or empty list shows a notice instead of the export menu.
                if (exceptionHandlingLogsList_ != null && exceptionHandlingLogsList_.Count > 0)
                {
                    //Log
                    String errorText_ = String.Empty;

                    foreach (ErrorLogs item in exceptionHandlingLogsList_)
                    {
                        // Each line holds the date, marked as UTC, and the message, both ending in
                        // a semicolon, for example "05.03.2021 14:07 UTC; Timeout;".
                        errorText_ += item.CreationDate.ToString("dd.MM.yyyy HH:mm") + " UTC; ";

                        // Line breaks inside a message are replaced by spaces so each log takes
                        // exactly one line in the export.
                        String message = item.ExceptionMessage.Replace(Environment.NewLine, " ");
                        errorText_ += message + ";";
                        errorText_ += Environment.NewLine;
                    }

                    //Create new Email  
                    //(1) Open with...
                    Action openWithAction_ = () =>
                    {
                        ExternalApp.StartExternalApp(this, true, errorText_, GlobalConstants.ErrorLog_File);
                    };
                    //(2)  Send as Message
                    Action sendAsMessageAction_ = () =>
                    {
                        //Check
                        if (EditorViewModel.PreventOverrideMessage)
                        {
                            RS_YesNoCancel.CreateOKCancelDialogAndDoAction(this.Activity, ClientEnums.Notification_State.Warning, GlobalConstants.SecurityQuestion_EditMessageAlreadyExists,
                            //Yes
                            (Action)(() =>
                            {
                                this.SetErrorLogAsAttachmentInMail(errorText_);
                            }), null);
                        }
                        else
                        {
                            this.SetErrorLogAsAttachmentInMail(errorText_);
                        }
                    };
                    //Try to export the error-log and create an new Email message
                    RS_Menu.CreateMenuDialogAndDoAction(this.Activity, ClientEnums.Notification_State.Information, GlobalConstants.DialogText_ExportDialog, GlobalConstants.ButtonText_OpenWith, openWithAction_, GlobalConstants.ButtonText_SendAsMessage, sendAsMessageAction_);
                }
                else
                {
                    RS_Notification.CreateAlertNotification(this.Activity, ClientEnums.Notification_State.Information, "Error Log", "Error logs are empty.");
                }
            }
            catch (Exception exception)
            {
                String error = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ErrorLogFragment.Button_Export_ErrorLogView_Click: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }
        }

        /// <summary>
        /// This method is used to update error logs when the user refreshing the swiperefreshlayout.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="tabEventArgs"></param>
        private void SwipeRefreshLayout_showLogs_ConfigLogView_Refresh(object sender, EventArgs tabEventArgs)
        {
            //I-Set - SRLinUse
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
                // The lock covers only queuing the load; the storage read itself runs later on the
                // thread pool, outside this lock.
                Monitor.Enter(this.ErrorLogLockObject);

                refresher = (SwipeRefreshLayout)sender;
                this.GetLogsFromLocalStorage();
            }
            catch (Exception exception)
            {
                String error = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ErrorLogFragment.SwipeRefreshLayout_ShowLogs_ConfigLogView_Refresh: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }
            finally
            {
                //Stop SRL-Refresh
                if (refresher != null)
                {
                    // The spinner stops as soon as the load has been queued, not when the logs
                    // have arrived; the progress dialog shows the rest of the load.
                    refresher.Refreshing = false;
                }

                //-Set -SRLinUse
                Monitor.Exit(this.ErrorLogLockObject);
                // Cleared last, after the lock is released, so the next refresh can start.
                SwipeRefreshLayoutInUse = false;
            }
        }

        /// <summary>
        /// Method is used to set error-log as attachment in Email.
        /// </summary>
        /// <param name="errorText"></param>
        private void SetErrorLogAsAttachmentInMail(String errorText)
        {
            try
            {
                // An empty or null path means no file was written, and no mail is started.
                var exportFile = ReadWriteOnDevice.CreateNewTempTextFile(errorText, GlobalConstants.ErrorLog_File);
                if (!String.IsNullOrEmpty(exportFile))
                {
                    // The attachment is taken from a file Uri built from the temporary file's
                    // path.
                    Android.Net.Uri fileUri_ = Android.Net.Uri.FromFile(new Java.IO.File(exportFile));

                    //Check if file exists
                    if (fileUri_ != null && AttachmentsViewModel.CreateNewTempAttachmentFromUri(this.Activity, fileUri_))
                    {
                        //Start activity
                        InterfaceService.CreateNewMail(this);
                    }
                }
            }
            catch (Exception exception)
            {
                String error = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ErrorLogFragment.SetInfoLogAsAttachmentInMail: " + exception.Message + Environment.NewLine + exception.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }
        }

        #endregion
    }
}
