/*
 * Lists stored information logs in a grid and lets the user view, reload, delete or export them.
 * Each resume registers the fragment with UserConfigViewModel, hides the task bar and reloads:
 * storage is read on a pool thread and, when the load reports data, the grid is bound on the UI
 * thread to the shared list BaseSystemData.InformationHandlingData. The export handler reads that
 * same list, and the clear handler sets it to null after a successful delete. Pull-to-refresh
 * reruns the reload, guarded by a busy flag and a monitor on the lock object.
 */
using System;
using Environment = System.Environment;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;

using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;
using SELDANOR.MobileApps.Data.ViewModel.Attributes;
using SELDANOR.MobileApps.Data.ViewModel.Config;
using SELDANOR.MobileApps.Data.ViewModel.Editor;
using SELDANOR.MobileApps.Services.Hybrid;
using SELDANOR.MobileApps.UI.Adapter;
using SELDANOR.MobileApps.UI.Controls;
using SELDANOR.MobileApps.Utils;

namespace SELDANOR.MobileApps.UI.Fragments.Config
{
  /// <summary>
  /// Every method catches its own exceptions and reports them through
  /// BaseSystemData.ExceptionLayer, so a failing step never propagates to Android.
  /// </summary>
  public class InfoLogFragment : Fragment
  {
    #region private and protected members

    #region lock object

    /// <summary>
    /// Taken by the swipe refresh handler around the reload call; the property below recreates it
    /// if it is ever null.
    /// </summary>
    private object infoLogLockObject = new object();

    #endregion lock object
    
    #endregion private and protected members

    #region public properties

    #region lock object

    public object InfoLogLockObject
    {
      get
      {
        if (infoLogLockObject == null)
        {
          infoLogLockObject = new object();
        }

        return infoLogLockObject;
      }
    }

    #endregion lock object

    #region bool properties

    /// <summary>
    /// Set while a swipe refresh is being handled so that further Refresh events return at once
    /// instead of starting another reload.
    /// </summary>
    private bool swipeRefreshLayoutInUse;
    public bool SwipeRefreshLayoutInUse
    {
      get
      {
        return swipeRefreshLayoutInUse;
      }
      set
      {
        swipeRefreshLayoutInUse = value;
      }
    }

    #endregion bool properties

    #endregion public properties

    #region common fragment methods

    /// <summary>
    /// Inflates with a null root and wires the buttons, grid and swipe layout; if any lookup
    /// throws, the rest stay unhooked but the view is still returned.
    /// </summary>
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      View view = inflater.Inflate(Resource.Layout.tabpage_infologs, null);

      try
      {
        this.Activity.ActionBar.Hide();

        Button buttonExportLogView = view.FindViewById<Button>(Resource.Id.Button_Menu_Export_ConfigLogView);
        buttonExportLogView.Click += Button_Export_ConfigLogView_Click;

        Button buttonClearLogView = view.FindViewById<Button>(Resource.Id.Button_Menu_Clear_ConfigLogView);
        buttonClearLogView.Click += Button_Clear_ConfigLogView_Click;

        GridView gridView = view.FindViewById<GridView>(Resource.Id.GridView_Logs_ConfigLogView);
        gridView.ItemClick += GridView_ShowLogs_InfoLogView_ItemClick;

        SwipeRefreshLayout swipeRefreshLayout_ShowLogsView = view.FindViewById<SwipeRefreshLayout>(Resource.Id.SwipeRefreshLayout_Logs_ConfigLogView);
        swipeRefreshLayout_ShowLogsView.Refresh += SwipeRefreshLayout_ShowLogs_InfoLogView_Refresh;
      }
      catch (Exception exp)
      {
        string exceptionMessage = "Error in " + GetType().FullName + ".OnCreateView: " + exp.Message + Environment.NewLine + exp.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
      }

      return view;
    }

    /// <summary>
    /// Runs on every resume, so the log list is reloaded each time the user comes back to this
    /// page.
    /// </summary>
    public override void OnResume()
    {
      base.OnResume();

      try
      {
        UserConfigViewModel.MainFragment = this;
        UserConfigViewModel.ValidateAndAddToListOfVisitedFragments(this);

        SetInformationArea();
        GetInfoLogsFromLocalStorage();
      }
      catch (Exception exp)
      {
        string exceptionMessage = "Error in " + GetType().FullName + ".OnResume: " + exp.Message + Environment.NewLine + exp.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
      }
    }

    #endregion common fragment methods

		#region common methods

		/// <summary>
		/// Returns right after queuing the work; the grid is only updated later from the UI
		/// callback, so callers cannot rely on fresh data when this returns.
		/// </summary>
		private void GetInfoLogsFromLocalStorage()
		{
			try
			{
			  ((MainActivity)Activity).ProgressDialog.Show();
      
			  // Loading runs on a pool thread so storage access does not block the UI; the
			  // progress dialog shown before is dismissed from the UI callback, or on the UI
			  // thread when SetInfoLogsFromLocalStorage throws.
			  MainActivity loadingActivity_ = (MainActivity)Activity;
			  ThreadPool.QueueUserWorkItem(oSF =>
			  {
			    try
			    {
			      bool isInfoLogDataExists_ = BaseSystemData.InformationLayer.SetInfoLogsFromLocalStorage();

			      Activity.RunOnUiThread(() =>
			      {
			        try
			        {
			          ((MainActivity)Activity).ProgressDialog.Dismiss();

			          // When the load reports no data, SetGridView is skipped and the grid keeps
			          // whatever adapter it already had.
			          if (isInfoLogDataExists_)
			          {
			            SetGridView();
			          }
			        }
			        catch (Exception exp)
			        {
			          string exceptionMessage = "Error in " + GetType().FullName + ".GetInfoLogsFromLocalStorage (RunOnUIThread): " + exp.Message + Environment.NewLine + exp.StackTrace;
			          BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
			        }
			      });
			    }
			    catch (Exception exp)
			    {
			      string exceptionMessage = "Error in " + GetType().FullName + ".GetInfoLogsFromLocalStorage (Thread Pool): " + exp.Message + Environment.NewLine + exp.StackTrace;
			      BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
			      DataUtil.RunActionOnUiThread(loadingActivity_, () => loadingActivity_.ProgressDialog.Dismiss());
			    }
			  });
			}
			catch (Exception exp)
			{
				string exceptionMessage = "Error in " + GetType().FullName + ".GetInfoLogsFromLocalStorage: " + exp.Message + Environment.NewLine + exp.StackTrace;
				BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
			}
		}

		/// <summary>
		/// Builds a new adapter over the shared list each time; it needs View, so it can only work
		/// after OnCreateView has returned a view.
		/// </summary>
		private void SetGridView()
		{
		  try
		  {
		    GridView gridView = View.FindViewById<GridView>(Resource.Id.GridView_Logs_ConfigLogView);
		    gridView.Adapter = new InfoLogGridAdapter(this, BaseSystemData.InformationHandlingData);
		  }
		  catch (Exception exp)
		  {
		    string exceptionMessage = "Error in " + GetType().FullName + ".SetGridView: " + exp.Message + Environment.NewLine + exp.StackTrace;
		    BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
		  }
		}

		/// <summary>
		/// The direct cast throws InvalidCastException if the host is not a MainActivity; that is
		/// caught and reported below.
		/// </summary>
		private void SetInformationArea()
		{
			try
			{
				Activity currentActivity_ = Activity;
				if (currentActivity_ != null)
				{
					MainActivity mainActivity_ = (MainActivity)currentActivity_;
					if (mainActivity_ != null)
					{
						mainActivity_.SetVisibilityOnTaskBar(false);
					}
				}
			}
			catch (Exception exp)
			{
				string exceptionMessage = "Error in " + GetType().FullName + ".SetInformationArea: " + exp.Message + Environment.NewLine + exp.StackTrace;
				BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
			}
		}

		/// <summary>
		/// The grid item is a Java wrapper; its "Instance" property is read by reflection to reach
		/// the InfoLogs, and if the property is missing or holds another type, nothing is shown.
		/// </summary>
		private void GridView_ShowLogs_InfoLogView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			try
			{
				Java.Lang.Object infoLogJavaObject_ = ((GridView)sender).GetItemAtPosition(e.Position);
        PropertyInfo infoLogObject_ = infoLogJavaObject_.GetType().GetProperty("Instance");
        if (infoLogObject_ != null)
				{
          InfoLogs infoLog_ = infoLogObject_.GetValue(infoLogJavaObject_, null) as InfoLogs;
          if (infoLog_ != null)
					{
            RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Information, infoLog_.InfoMessage);
				  }
				}
			}
			catch (Exception exp)
			{
				string exceptionMessage = "Error in " + GetType().FullName + ".GridView_ShowLogs_InfoLogView_ItemClick: " + exp.Message + Environment.NewLine + exp.StackTrace;
				BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
			}
		}
    
    #endregion common methods

    #region event handling

    /// <summary>
    /// Opens a yes/no warning dialog; the real work happens in the button delegates, which run
    /// after this method has returned and outside its try block.
    /// </summary>
    private void Button_Clear_ConfigLogView_Click(object sender, EventArgs e)
    {
      try
      {
        View yesNoCancelView_ = RS_YesNoCancel.CreateYesNoCancelView(this.Activity, false, ClientEnums.Notification_State.Warning, GlobalConstants.SecurityQuestion_DeleteAllInfoLogs);
        Dialog yesNoDialog = RS_Dialog.CreateMainDialog(this.Activity, yesNoCancelView_);
        yesNoDialog.Show();

        Button buttonNoClick_NotificationView = yesNoCancelView_.FindViewById<Button>(Resource.Id.Button_No_YesNoCancelView);
        buttonNoClick_NotificationView.Click += delegate (object buttonNoSender, EventArgs buttonNoEventArgs)
        {
          yesNoDialog.Dismiss();
        };

        Button buttonYesClick_NotificationView = yesNoCancelView_.FindViewById<Button>(Resource.Id.Button_Yes_YesNoCancelView);
        buttonYesClick_NotificationView.Click += delegate (object buttonYesSender, EventArgs buttonYesEventArgs)
        {
          // The grid adapter and shared list are cleared only when the delete reports success;
          // after that, export reports the log as empty until a reload fills it again. The dialog
          // is closed in either case.
          if (BaseSystemData.InformationLayer.DeleteAllRecords())
          {
            GridView gridView = View.FindViewById<GridView>(Resource.Id.GridView_Logs_ConfigLogView);
            gridView.Adapter = null;
            BaseSystemData.InformationHandlingData = null;
          }

          yesNoDialog.Dismiss();
        };
      }
      catch (Exception exp)
      {
        string exceptionMessage = "Error in " + GetType().FullName + ".Button_Clear_ConfigLogView_Click: " + exp.Message + Environment.NewLine + exp.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
      }
    }

	  /// <summary>
	  /// Only the confirmation menu is shown here; each log becomes one text line, and the chosen
	  /// action receives that text.
	  /// </summary>
	  private void Button_Export_ConfigLogView_Click(object sender, EventArgs e)
	  {
		  try
		  {
			  List<InfoLogs> infoLogs_ = BaseSystemData.InformationHandlingData;

			  if (infoLogs_ != null && infoLogs_.Count > 0)
			  {
				  string infoText_ = string.Empty;

          foreach (InfoLogs infoLog in infoLogs_)
				  {
					  // Each line is the date in dd.MM.yyyy HH:mm form plus the literal text "
					  // UTC; ", then the message, a semicolon and a newline; for example, a log at
					  // 14:07 with message "A" and "B" on two lines yields "dd.MM.yyyy 14:07 UTC;
					  // A B;".
					  infoText_ += infoLog.CreationDate.ToString("dd.MM.yyyy HH:mm") + " UTC; ";
					  // Newlines inside a message are replaced by spaces so that every log stays
					  // on a single line of the export.
					  string infoMesage_ = infoLog.InfoMessage.Replace(Environment.NewLine, " ");
					  infoText_ += infoMesage_ + ";";
					  infoText_ += Environment.NewLine;
				  }
				
                // "Open with" passes the text and the InfoLog_File name to ExternalApp.
                Action actionForOpenInExternApp_ = new Action(() =>
                {
                    ExternalApp.StartExternalApp(this, true, infoText_, GlobalConstants.InfoLog_File);
                });

				// "Send as message" first asks for confirmation when
				// EditorViewModel.PreventOverrideMessage is set; the cancel action is null, so
				// cancelling does nothing.
				Action actionForStartInternalApp_ = new Action(() =>
				{
					if (EditorViewModel.PreventOverrideMessage)
					{
						RS_YesNoCancel.CreateOKCancelDialogAndDoAction(this.Activity, ClientEnums.Notification_State.Warning, GlobalConstants.SecurityQuestion_EditMessageAlreadyExists,
					      new Action(() => {SetInfoLogAsAttachmentInMail(infoText_); }), null);
					}
					else
					{
						SetInfoLogAsAttachmentInMail(infoText_);
					}
				});

                // Neither action runs until the user picks its button in this menu.
                RS_Menu.CreateMenuDialogAndDoAction(Activity, ClientEnums.Notification_State.Information, 
                                                    GlobalConstants.DialogText_ExportDialog, GlobalConstants.ButtonText_OpenWith, actionForOpenInExternApp_,
                                                    GlobalConstants.ButtonText_SendAsMessage, actionForStartInternalApp_);
              }
        else
			  {
				  // Reached when the shared list is null, for example after a clear, or has no
				  // entries.
				  RS_Notification.CreateAlertNotification(this.Activity, ClientEnums.Notification_State.Information, "Info Log", "Information logs are empty.");
			  }
		  }
		  catch (Exception exp)
		  {
			  string exceptionMessage = "Error in " + GetType().FullName + ".Button_Export_ConfigLogView_Click: " + exp.Message + Environment.NewLine + exp.StackTrace;
			  BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
		  }
	  }

	  /// <summary>
	  /// The flag makes overlapping Refresh events return early; a failure while reading or setting
	  /// it is only written to the Android log.
	  /// </summary>
	  private void SwipeRefreshLayout_ShowLogs_InfoLogView_Refresh(object sender, EventArgs tabEventArgs)
    {
      try
      {
        if (!SwipeRefreshLayoutInUse)
        {
          SwipeRefreshLayoutInUse = true;
        }
        else
        {
          return;
        }
      }
      catch (Exception exp)
      {
        Log.Error(GetType().FullName + ".SwipeRefreshLayout_ShowLogs_ConfigLogView_Refresh (SwipeRefreshLayoutInUse)", exp.Message + Environment.NewLine + exp.StackTrace);
      }

      // Declared outside the try so the finally block can stop the spinner even when the cast or
      // reload throws.
      SwipeRefreshLayout swipeRefreshLayout_showLogsView_ = null;

      try
      {
        Monitor.Enter(InfoLogLockObject);

        swipeRefreshLayout_showLogsView_ = (SwipeRefreshLayout)sender;

        // This only queues the background load, so the spinner stops, the lock is released and the
        // flag is reset before the data arrives; the progress dialog shown by the load covers the
        // wait.
        GetInfoLogsFromLocalStorage();
      }
      catch (Exception exp)
      {
        string exceptionMessage = "Error in " + GetType().FullName + ".SwipeRefreshLayout_showLogs_ConfigLogView_Refresh: " + exp.Message + Environment.NewLine + exp.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
      }
      finally
      {
        if (swipeRefreshLayout_showLogsView_ != null)
        {
          swipeRefreshLayout_showLogsView_.Refreshing = false;
        }

        Monitor.Exit(InfoLogLockObject);

        SwipeRefreshLayoutInUse = false;
      }
    }

	  /// <summary>
	  /// Writes the text to a temporary file, turns it into a file Uri, registers it as a temporary
	  /// attachment and opens a new mail; each step runs only if the previous one succeeded,
	  /// otherwise the method ends without a message.
	  /// </summary>
	  private void SetInfoLogAsAttachmentInMail(string infoText)
	  {
		  try
		  {
			 string folderAndFilePath_ = ReadWriteOnDevice.CreateNewTempTextFile(infoText, GlobalConstants.InfoLog_File);
			  if (!string.IsNullOrEmpty(folderAndFilePath_))
			  {
				  global::Android.Net.Uri fileWithPath_ = global::Android.Net.Uri.FromFile(new Java.IO.File(folderAndFilePath_));
				  if (fileWithPath_ != null)
				  {
					  if (AttachmentsViewModel.CreateNewTempAttachmentFromUri(this.Activity, fileWithPath_))
					  {
						  InterfaceService.CreateNewMail(this);
					  }
				  }
			  }
		  }
		  catch (Exception exp)
		  {
			  string exceptionMessage = "Error in " + GetType().FullName + ".SetInfoLogAsAttachmentInMail: " + exp.Message + Environment.NewLine + exp.StackTrace;
			  BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
		  }
	  }

    #endregion event handling
  }
}
