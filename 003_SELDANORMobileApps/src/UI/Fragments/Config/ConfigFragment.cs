/*
 * Drives the device settings screen: it shows the stored device configuration, lets the user
 * change it through switches, drop-down pop-up menus and URL input dialogs, and starts
 * configuration loads, a sync and the log and connection screens. OnResume fills the controls from
 * BaseSystemData.DeviceData, and each change handler writes the new value back into that same
 * shared object and, for sync settings, restarts the matching background timers. All switches
 * share one CheckedChange handler and all drop-down arrows share one click handler, each telling
 * views apart by Id. OnStop queues BaseSystemData.SystemLayer.SetDeviceData on the thread pool,
 * the only persistence call in this class. Most methods catch their own exceptions and report them
 * through BaseSystemData.ExceptionLayer instead of letting them escape.
 */
using System;
using System.Threading;

using Android.App;
using Android.OS;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;

using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;
using SELDANOR.MobileApps.Data.Layer.Comm;
using SELDANOR.MobileApps.Data.ViewModel.Config;
using SELDANOR.MobileApps.Services.Hybrid;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileApps.UI.Controls;



namespace SELDANOR.MobileApps.UI.Fragments.Config
{
	/// <summary>
	/// Android fragment that declares no fields: its state lives in BaseSystemData and in the
	/// inflated view. Methods that need a control look it up again through View.FindViewById, and
	/// they read DeviceData afresh each time, so a value changed elsewhere is picked up on the next
	/// fill.
	/// </summary>
	public class ConfigFragment : Fragment 
	{
        // Reads the licence off the UI thread; a warning or an error is shown to the user once a run.
        public override void OnCreate(Bundle savedInstanceState)
        {
            // The base call comes first, as Android fragments expect, before any background work
            // is queued.
            base.OnCreate(savedInstanceState);
            // Activity is copied into a local so the worker lambda uses the activity attached at
            // creation time instead of reading the fragment's Activity property from a pool
            // thread, where it can already be null if the fragment has been detached meanwhile.
            Activity activity = Activity;

            // Reading BaseSystemData.LicenceInfo happens on a pool thread so whatever that getter
            // does cannot hold up creation of the fragment; only the alert itself is posted back
            // to the UI thread.
            ThreadPool.QueueUserWorkItem(state =>
            {
                // The licence state is read once into a local, so the check below and both choices
                // inside the alert use the same value even if the shared property changes in
                // between.
                SELDANOR.MobileData.Enums.LicenceInfoType licenceInfo = BaseSystemData.LicenceInfo;

                // Only Warning and Error lead to an alert; any other LicenceInfoType value is
                // ignored. WasLicenceInfoVisibleToTheUser is shared, so once it is true no later
                // ConfigFragment instance shows the alert again while the flag stays set.
                if ((licenceInfo == SELDANOR.MobileData.Enums.LicenceInfoType.Warning || licenceInfo == SELDANOR.MobileData.Enums.LicenceInfoType.Error) && !BaseSystemData.WasLicenceInfoVisibleToTheUser)
                {
                    // The flag is set before the alert is posted, so a later OnCreate whose worker
                    // reads the flag after this point does not queue a second alert while the
                    // first is still waiting for the UI thread.
                    BaseSystemData.WasLicenceInfoVisibleToTheUser = true;
                    // State and text follow the same choice: Error maps to
                    // Notification_State.Exception with GlobalConstants.Error_Licence, Warning
                    // maps to Notification_State.Warning with GlobalConstants.Warning_Licence. The
                    // alert goes through RunOnUiThread because views may only be created on the UI
                    // thread.
                    activity.RunOnUiThread(() => RS_Notification.CreateAlertNotification(activity, licenceInfo == SELDANOR.MobileData.Enums.LicenceInfoType.Error ? ClientEnums.Notification_State.Exception : ClientEnums.Notification_State.Warning,
                        licenceInfo == SELDANOR.MobileData.Enums.LicenceInfoType.Error ? GlobalConstants.Error_Licence : GlobalConstants.Warning_Licence));
                }
            });
        }

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
            // The layout is inflated with a null root, so it is not attached to container here;
            // Android attaches the returned view itself after OnCreateView returns.
            View view_ = inflater.Inflate(Resource.Layout.ConfigGlobalFrame, null);

            // One try block covers all wiring: if any FindViewById returns null, the resulting
            // NullReferenceException stops the remaining subscriptions, the error is reported, and
            // the partly wired view is still returned.
            try
            {
                #region initialize views

                // Startup
                Activity.ActionBar.Show();

                // The five action buttons each get their own handler; on this screen they are the
                // entry points for loading configuration, starting a sync and opening the info
                // log, connection info and error log screens.
                view_.FindViewById<Button>(Resource.Id.Button_Action_LoadConfig).Click += Button_Action_LoadConfig_Click;
                view_.FindViewById<Button>(Resource.Id.Button_Action_SynchronizeNow).Click += Button_Action_SynchronizeNow_Click;
                view_.FindViewById<Button>(Resource.Id.Button_Action_InfoLog).Click += Button_Action_InfoLog_Click;
                view_.FindViewById<Button>(Resource.Id.Button_Action_ConnectionInfo).Click += Button_Action_ConnectionInfo_Click;
                view_.FindViewById<Button>(Resource.Id.Button_Action_ErrorLog).Click += Button_Action_ErrorLog_Click;
                // Tapping the info icon shows the stored web service version and comment; it does
                // not refresh them.
                view_.FindViewById<ImageView>(Resource.Id.ImageView_WebserviceInfo).Click += ImageView_WebserviceInfo_Click;
                // Tapping the URL text itself only toggles it between one line and its wrapped
                // length, while the pencil icon on the next line opens the edit dialog that
                // changes the stored value.
                view_.FindViewById<TextView>(Resource.Id.TextView_URLText_ConfigMainView).Click += TextView_URLText_ConfigMainView_Click;
                view_.FindViewById<ImageView>(Resource.Id.ImageView_UrlEdit).Click += ImageView_UrlEdit_Click;
                // Same pairing for the alternative URL: TextView_URL2Text_ConfigMainView_Click
                // only changes layout, ImageView_Url2Edit_Click changes AlternativeWebserviceURL.
                view_.FindViewById<TextView>(Resource.Id.TextView_URL2Text_ConfigMainView).Click += TextView_URL2Text_ConfigMainView_Click;
                view_.FindViewById<ImageView>(Resource.Id.ImageView_Url2Edit).Click += ImageView_Url2Edit_Click;

                // Basic Page - Record
                view_.FindViewById<Switch>(Resource.Id.Switch_Toggle_ComponentDialogSwitch_ActiveDatatransfer).CheckedChange += Switch_Toggle_ComponentDialogSwitch_CheckedChange;
                // All switches on this screen subscribe to the same
                // Switch_Toggle_ComponentDialogSwitch_CheckedChange handler, which tells them
                // apart by Id; adding a switch needs a subscription here, a branch in that handler
                // and a fill call in SetDataToComponents.
                view_.FindViewById<Switch>(Resource.Id.Switch_Toggle_ComponentDialogSwitch_CreateInfoLogs).CheckedChange += Switch_Toggle_ComponentDialogSwitch_CheckedChange;
                view_.FindViewById<Switch>(Resource.Id.Switch_Toggle_ComponentDialogSwitch_CreateErrorLogs).CheckedChange += Switch_Toggle_ComponentDialogSwitch_CheckedChange;
                view_.FindViewById<Switch>(Resource.Id.Switch_Toggle_ComponentDialogSwitch_MutliThreadingDatatransfer).CheckedChange += Switch_Toggle_ComponentDialogSwitch_CheckedChange;
                view_.FindViewById<Switch>(Resource.Id.Switch_Toggle_ComponentDialogSwitch_IsHtmlTextEnabled).CheckedChange += Switch_Toggle_ComponentDialogSwitch_CheckedChange;
                // All drop-down arrows share
                // ImageView_DropDown_ComponentDialogDescriptionTextSelector_Click, which picks
                // from the arrow's Id both the enum listed in the pop-up and the handler that
                // receives the choice.
                view_.FindViewById<ImageView>(Resource.Id.ImageView_DropDown_ComponentDialogDescriptionTextSelector_SyncIntervMessages).Click += ImageView_DropDown_ComponentDialogDescriptionTextSelector_Click;
                view_.FindViewById<ImageView>(Resource.Id.ImageView_DropDown_ComponentDialogDescriptionTextSelector_SyncIntervAddresses).Click += ImageView_DropDown_ComponentDialogDescriptionTextSelector_Click;
                view_.FindViewById<ImageView>(Resource.Id.ImageView_DropDown_ComponentDialogDescriptionTextSelector_SyncIntervCalendar).Click += ImageView_DropDown_ComponentDialogDescriptionTextSelector_Click;
                view_.FindViewById<ImageView>(Resource.Id.ImageView_DropDown_ComponentDialogDescriptionTextSelector_SyncIntervDeletedObjects).Click += ImageView_DropDown_ComponentDialogDescriptionTextSelector_Click;
                // The messaging max-records arrow and the calendar one further down go to the same
                // branch of the drop-down handler, which passes the arrow's Id on so the right
                // setting is changed.
                view_.FindViewById<ImageView>(Resource.Id.ImageView_DropDown_ComponentDialogDescriptionTextSelector_SetMaxRecords).Click += ImageView_DropDown_ComponentDialogDescriptionTextSelector_Click;
                view_.FindViewById<Switch>(Resource.Id.Switch_Toggle_ComponentDialogSwitch_ReadOnlyOnDevice).CheckedChange += Switch_Toggle_ComponentDialogSwitch_CheckedChange;
                
                // Message Page
                view_.FindViewById<Switch>(Resource.Id.Switch_Toggle_ComponentDialogSwitch_IndividualMessages).CheckedChange += Switch_Toggle_ComponentDialogSwitch_CheckedChange;
                view_.FindViewById<Switch>(Resource.Id.Switch_Toggle_ComponentDialogSwitch_SearchInText).CheckedChange += Switch_Toggle_ComponentDialogSwitch_CheckedChange;
                view_.FindViewById<Switch>(Resource.Id.Switch_Toggle_ComponentDialogSwitch_ReplyOrEditWithHeader).CheckedChange += Switch_Toggle_ComponentDialogSwitch_CheckedChange;
                view_.FindViewById<Switch>(Resource.Id.Switch_Toggle_ComponentDialogSwitch_PresetSender).CheckedChange += Switch_Toggle_ComponentDialogSwitch_CheckedChange;
                view_.FindViewById<Switch>(Resource.Id.Switch_Toggle_ComponentDialogSwitch_ConfirmSender).CheckedChange += Switch_Toggle_ComponentDialogSwitch_CheckedChange;

                // Customer Page
                view_.FindViewById<Switch>(Resource.Id.Switch_Toggle_ComponentDialogSwitch_ShowOnlyActiveJournals).CheckedChange += Switch_Toggle_ComponentDialogSwitch_CheckedChange;
                view_.FindViewById<Switch>(Resource.Id.Switch_Toggle_ComponentDialogSwitch_ShowOnlyCompany).CheckedChange += Switch_Toggle_ComponentDialogSwitch_CheckedChange;
                view_.FindViewById<Switch>(Resource.Id.Switch_Toggle_ComponentDialogSwitch_SearchOnlyKeys).CheckedChange += Switch_Toggle_ComponentDialogSwitch_CheckedChange;

                // Calendar Page
                view_.FindViewById<ImageView>(Resource.Id.ImageView_DropDown_ComponentDialogDescriptionTextSelector_SetMaxRecordsCalendar).Click += ImageView_DropDown_ComponentDialogDescriptionTextSelector_Click;
                #endregion // initialize views
            }
            catch (Exception ex)
            {
                //CreateExceptionMessage exception
                string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.OnCreateView: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }

            // The view is returned even after a caught exception, so the screen still appears; the
            // fill methods later reach these controls through the fragment's View property, which
            // is this root once Android has attached it.
            return view_;
		}

        /// <summary>
        /// Runs each time the screen comes to the foreground, so the controls are refilled from
        /// DeviceData on every return rather than only once after creation.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            try
            {
                // The foreground area is only reported when ConnectToAndroidService returns true
                // and the services object exists; otherwise the rest of OnResume still fills the
                // screen.
                if (BaseSystemData.ConnectToAndroidService())
                {
                    if (BaseSystemData.System5MobileBackroundServices != null)
                        BaseSystemData.System5MobileBackroundServices.Foreground_UI_Area = ClientEnums.UI_Area.ConfigFragment;
                }

                // The visited-fragment list is cleared first, then this fragment is added and set
                // as MainFragment, so after each resume it is the first entry of that list.
                UserConfigViewModel.ResetVisitedFragments();
                UserConfigViewModel.ValidateAndAddToListOfVisitedFragments(this);
                UserConfigViewModel.MainFragment = this;

                //Set data to ui
                SetDataToComponents();
                // SetInformationArea and DisableFuteredComponents run after the controls are
                // filled; all three rely on View, which exists here because OnCreateView runs
                // before OnResume in the fragment lifecycle.
                SetInformationArea();
                // Despite its name, DisableFuteredComponents makes both configuration table
                // layouts visible.
                DisableFuteredComponents();
            }
            catch (Exception ex)
            {
                //CreateExceptionMessage exception
                string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.OnResume: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

		/// <summary>
		/// Saving happens here rather than in each change handler: the handlers in this class only
		/// change fields of BaseSystemData.DeviceData in memory, and leaving the screen is what
		/// queues writing them to storage.
		/// </summary>
		public override void OnStop()
		{
			// Always call the superclass first
			base.OnStop();
			
            // The outer try only guards queueing the work item; an exception from SetDeviceData
            // occurs later on the pool thread, after this block has been left, and is caught by
            // the inner try instead.
            try
            {
                //Set system data to storage
                System.Threading.ThreadPool.QueueUserWorkItem(ConfigFragment_OnStop => 
                {
                    // The save runs on a pool thread so the storage write does not hold up the UI
                    // thread during the stop transition; nothing waits for it to finish.
                    try
                    {
                        // change SystemData and save it on Storage
                        BaseSystemData.SystemLayer.SetDeviceData();
                    }
                    catch (Exception ex)
                    {
                        //CreateExceptionMessage exception
                        string exception = "Error in  SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.OnStop (ThreadPool): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
                    }
                });
            }
            catch (Exception ex)
            {
                //CreateExceptionMessage exception
                string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.OnStop: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
		}


        /// <summary>
        /// Copies each DeviceData setting into its control. Calling it again is harmless: the text
        /// helpers only write when the text differs, and setting a switch to its stored value makes
        /// the shared CheckedChange handler find DeviceData already equal and do nothing.
        /// </summary>
        public void SetDataToComponents()
        {
            try
            {
                // DeviceData is read once into a local for the switch and option values, while the
                // version, ID and URL helpers read BaseSystemData.DeviceData again themselves.
                DeviceConfig deviceData_ = BaseSystemData.DeviceData;

                // A null DeviceData skips all filling and shows an exception-style alert instead,
                // leaving the controls at their layout defaults.
                if (deviceData_ != null)
                {
                    //Inflate Versions
                    SetBuildVersion();
                    // SetWebserviceVersion may call BaseSystemData.ValidateWebserviceVersion when
                    // no version is known yet, so this fill step can do more than copy a value.
                    SetWebserviceVersion();

                    // Inflate UUID
                    SetUUID();

                    //Inflate Url and Alternative Url
                    SetURL();
                    // Each Set helper has its own catch, so a failure in one label is reported and
                    // the following switches and selectors are still filled.
                    SetAlternativeURL();

                    // Inflate activ data transfer
                    ChangeStateOnComponent(Resource.Id.Switch_Toggle_ComponentDialogSwitch_ActiveDatatransfer, Resource.Id.Text_ComponentDialogSwitchStatus__ActiveDatatransfer, deviceData_.ActiveDatatransfer);

                    // Inflate create info logs
                    ChangeStateOnComponent(Resource.Id.Switch_Toggle_ComponentDialogSwitch_CreateInfoLogs, Resource.Id.Text_ComponentDialogSwitchStatus__CreateInfoLogs, deviceData_.CreateInfoLogs);

                    // Inflate create error logs
                    ChangeStateOnComponent(Resource.Id.Switch_Toggle_ComponentDialogSwitch_CreateErrorLogs, Resource.Id.Text_ComponentDialogSwitchStatus__CreateErrorLogs, deviceData_.CreateErrorLogs);

                    // Inflate multithreading
                    if (ChangeStateOnComponent(Resource.Id.Switch_Toggle_ComponentDialogSwitch_MutliThreadingDatatransfer, Resource.Id.Text_ComponentDialogSwitchStatus__MutliThreadingDatatransfer, deviceData_.MultithreadingDatatransfer))
                    {
                        // The multithreading status label gets explicit text on top of the
                        // colouring, and only when ChangeStateOnComponent found both the switch
                        // and this label. The same two strings are written by the switch handler's
                        // confirm and cancel paths, so the three places must stay in step.
                        TextView selectedTextView_ = View.FindViewById<TextView>(Resource.Id.Text_ComponentDialogSwitchStatus__MutliThreadingDatatransfer);

                        // true shows "Multithreading", false shows "Single Thread".
                        if (deviceData_.MultithreadingDatatransfer)
                            selectedTextView_.Text = "Multithreading";
                        else
                            selectedTextView_.Text = "Single Thread";
                    }

                    // Inflate IsHtmlTextEnabled
                    ChangeStateOnComponent(Resource.Id.Switch_Toggle_ComponentDialogSwitch_IsHtmlTextEnabled, Resource.Id.Text_ComponentDialogSwitchStatus__IsHtmlEnable, deviceData_.IsHtmlTextEnabled);

                    // Inflate sync interval messages
                    SetDataTo_SyncIntervalComponent(deviceData_.MessageSynchronisationInterval, ClientEnums.Service_UI_Area.Messages);

                    // Inflate sync interval addresses
                    SetDataTo_SyncIntervalComponent(deviceData_.AddressSynchronisationInterval, ClientEnums.Service_UI_Area.Addresses);

                    // Inflate sync interval calendar
                    SetDataTo_SyncIntervalComponent(deviceData_.CalendarSynchronisationInterval, ClientEnums.Service_UI_Area.Calendar);

                    // Inflate sync interval deleted objects
                    SetDataTo_SyncIntervalComponent(deviceData_.DeletedObjectsSynchronisationInterval, ClientEnums.Service_UI_Area.DeletedObjects);

                    // Inflate maximum record for messaging
                    SetDataTo_MaxRecordsComponent((ClientEnums.MaxRecords_GlobalConfig)deviceData_.MaxRecordsOption, View.FindViewById<TextView>(Resource.Id.Text_ComponentDialogDescriptionText_SetMaxRecords));

                    // Inflate ReadOnly
                    ChangeStateOnComponent(Resource.Id.Switch_Toggle_ComponentDialogSwitch_ReadOnlyOnDevice, Resource.Id.Text_ComponentDialogSwitchStatus_ReadOnlyOnDevice, deviceData_.ReadOnlyOnDevice);

                    // Inflate IndividualMessages
                    ChangeStateOnComponent(Resource.Id.Switch_Toggle_ComponentDialogSwitch_IndividualMessages, Resource.Id.Text_ComponentDialogSwitchStatus_IndividualMessages, deviceData_.IndividualMessages);

                    // Inflate SearchInText
                    ChangeStateOnComponent(Resource.Id.Switch_Toggle_ComponentDialogSwitch_SearchInText, Resource.Id.Text_ComponentDialogSwitchStatus__SearchInText, deviceData_.SearchInText);

                    // Inflate ReplyWithHeader
                    ChangeStateOnComponent(Resource.Id.Switch_Toggle_ComponentDialogSwitch_ReplyOrEditWithHeader, Resource.Id.Text_ComponentDialogSwitchStatus__ReplyOrEditWithHeader, deviceData_.ReplyOrEditWithHeader);

                    // Inflate PresetSender
                    ChangeStateOnComponent(Resource.Id.Switch_Toggle_ComponentDialogSwitch_PresetSender, Resource.Id.Text_ComponentDialogSwitchStatus_PresetSender, deviceData_.PresetSender);

                    // Inflate ConfirmSender
                    ChangeStateOnComponent(Resource.Id.Switch_Toggle_ComponentDialogSwitch_ConfirmSender, Resource.Id.Text_ComponentDialogSwitchStatus_ConfirmSender, deviceData_.ConfirmSender);

                    // Inflate ShowOnlyActiveJournals
                    ChangeStateOnComponent(Resource.Id.Switch_Toggle_ComponentDialogSwitch_ShowOnlyActiveJournals, Resource.Id.Text_ComponentDialogSwitchStatus_ShowOnlyActiveJournals, deviceData_.ShowOnlyActiveJournals);

                    // Inflate ShowOnlyCompany
                    ChangeStateOnComponent(Resource.Id.Switch_Toggle_ComponentDialogSwitch_ShowOnlyCompany, Resource.Id.Text_ComponentDialogSwitchStatus_ShowOnlyCompanies, deviceData_.ShowOnlyCompanies);

                    // Inflate SearchOnlyKeys
                    ChangeStateOnComponent(Resource.Id.Switch_Toggle_ComponentDialogSwitch_SearchOnlyKeys, Resource.Id.Text_ComponentDialogSwitchStatus_SearchOnlyKeys, deviceData_.SearchOnlyKeys);

                    // Inflate maximum record for calendar
                    SetDataTo_MaxRecordsComponent((ClientEnums.MaxRecords_GlobalConfig)deviceData_.CalendarMaxRecordsOption, View.FindViewById<TextView>(Resource.Id.Text_ComponentDialogDescriptionText_SetMaxRecordsCalendar));
                }
                else
                {
                    //Show notification
                    RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Exception, "The system data of application is empty! Please contact the support...");
                }
            }
            catch (Exception ex)
            {
                //CreateExceptionMessage exception
                string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.InflateComponents: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        #region set data to component

        /// <summary>
        /// Shows GlobalConstants.SystemVersionDescription followed by the build number in
        /// parentheses; with a BuildVersion of 42 the label reads the description, a space and
        /// "(42)".
        /// </summary>
        private void SetBuildVersion()
        {
            try
            {
                View.FindViewById<TextView>(Resource.Id.Text_UserConfigResult_Version_Result).Text = GlobalConstants.SystemVersionDescription +
                    " (" + BaseSystemData.BuildVersion + ")";
            }
            catch (Exception ex)
            {
                //CreateExceptionMessage exception
                string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.SetBuildVersion: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        // Inflate web service version
        private void SetWebserviceVersion()
        {
            try
            {
                // Starts empty and is always replaced by one of the two texts below before it is
                // shown.
                string serviceVersion_ = string.Empty;

                // A WebserviceVersion of 0 means no version is known; only then is
                // ValidateWebserviceVersion called, and the value is tested again afterwards
                // because that call is what may set it.
                if (BaseSystemData.DeviceData.WebserviceVersion == 0)
                    BaseSystemData.ValidateWebserviceVersion();

                // If the version is still 0 after validation, the label shows "[Device not
                // connected]"; otherwise a version of 3, for example, is shown as "Version 3".
                if (BaseSystemData.DeviceData.WebserviceVersion == 0)
                    serviceVersion_ = "[Device not connected]";
                else
                    serviceVersion_ = "Version " + BaseSystemData.DeviceData.WebserviceVersion.ToString();

                View.FindViewById<TextView>(Resource.Id.Text_UserConfigResult_Version_Webservice_Result).Text = serviceVersion_;
            }
            catch (Exception ex)
            {
                //CreateExceptionMessage exception
                string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.SetWebserviceVersion: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Copies the device identifier into its label without any formatting.
        /// </summary>
        private void SetUUID() 
        {
            try
            {
                View.FindViewById<TextView>(Resource.Id.Text_UserConfigResult_UUID_Result).Text = BaseSystemData.DeviceData.DeviceID;
            }
            catch (Exception ex)
            {
                //CreateExceptionMessage exception
                string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.SetUUID: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Also called from the URL edit callback after a new value is stored, so the label and
        /// DeviceData.WebserviceURL stay in step.
        /// </summary>
        private void SetURL()
        {
            try
            {
                View.FindViewById<TextView>(Resource.Id.TextView_URLText_ConfigMainView).Text = BaseSystemData.DeviceData.WebserviceURL;
            }
            catch (Exception ex)
            {
                //CreateExceptionMessage exception
                string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.SetURL: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Alternative-URL counterpart of SetURL, called again from ImageView_Url2Edit_Click's
        /// callback after each edit.
        /// </summary>
        private void SetAlternativeURL()
        {
            try
            {
                View.FindViewById<TextView>(Resource.Id.TextView_URL2Text_ConfigMainView).Text = BaseSystemData.DeviceData.AlternativeWebserviceURL;
            }
            catch (Exception ex)
            {
                //CreateExceptionMessage exception
                string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.SetAlternativeURL: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Turns a stored sync-interval option number into its enum description and shows it. The
        /// area argument chooses both the enum type used for the cast and the target label; an area
        /// other than Messages, Addresses, Calendar or DeletedObjects leaves both null and nothing
        /// is written.
        /// </summary>
        private void SetDataTo_SyncIntervalComponent(int selectedOption, ClientEnums.Service_UI_Area type)
        {
            try
            {
                // Negative options are skipped and the label keeps its text; 0 and above are cast
                // to the area's enum, and a C# enum cast accepts the number whether or not it
                // names a defined member.
                if (selectedOption >= 0)
                {
                    // Typed as Enum so one variable can hold whichever of the four interval enums
                    // is chosen below and be passed to DataUtil.GetDescriptionFromEnum.
                    Enum selectedOption_ = null;
                    TextView selectedTextView_ = null;

                    //Set data to messages component
                    if (type == ClientEnums.Service_UI_Area.Messages)
                    {
                        // For example, a stored MessageSynchronisationInterval of 2 becomes the
                        // SyncIntervalMessages_GlobalConfig member with value 2, and that member's
                        // description becomes the label text.
                        selectedOption_ = (ClientEnums.SyncIntervalMessages_GlobalConfig)selectedOption;
                        selectedTextView_ = View.FindViewById<TextView>(Resource.Id.Text_ComponentDialogDescriptionText_SyncIntervMessages);
                    }
                    else if (type == ClientEnums.Service_UI_Area.Addresses)
                    {
                        selectedOption_ = (ClientEnums.SyncIntervalAddresses_GlobalConfig)selectedOption;
                        selectedTextView_ = View.FindViewById<TextView>(Resource.Id.Text_ComponentDialogDescriptionText_SyncIntervAddresses);
                    }
                    else if (type == ClientEnums.Service_UI_Area.Calendar)
                    {
                        selectedOption_ = (ClientEnums.SyncIntervalCalendar_GlobalConfig)selectedOption;
                        selectedTextView_ = View.FindViewById<TextView>(Resource.Id.Text_ComponentDialogDescriptionText_SyncIntervCalendar);
                    }
                    else if (type == ClientEnums.Service_UI_Area.DeletedObjects)
                    {
                        selectedOption_ = (ClientEnums.SyncIntervalDeletedObjects_GlobalConfig)selectedOption;
                        selectedTextView_ = View.FindViewById<TextView>(Resource.Id.Text_ComponentDialogDescriptionText_SyncIntervDeletedObjects);
                    }

                    //Set data to component
                    if (selectedOption_ != null && selectedTextView_ != null)
                    {
                        // An empty or null description leaves the current text in place rather
                        // than blanking the label.
                        string selectedOptionDescription_ = DataUtil.GetDescriptionFromEnum(selectedOption_);

                        if (!string.IsNullOrEmpty(selectedOptionDescription_))
                        {
                            // The nested checks amount to writing the description whenever the
                            // label differs from it, including when the label is empty; an equal
                            // label is left untouched.
                            if (!string.IsNullOrEmpty(selectedTextView_.Text))
                            {
                                if (selectedTextView_.Text != selectedOptionDescription_)
                                    selectedTextView_.Text = selectedOptionDescription_;
                            }
                            else
                                selectedTextView_.Text = selectedOptionDescription_;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                //CreateExceptionMessage exception
                string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.SetDataTo_SyncIntervalComponent: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Shows and refreshes the host activity's task bar. Activity is null when the fragment is
        /// detached, in which case nothing happens; a host that is not MainActivity makes the cast
        /// throw, and the catch below reports it.
        /// </summary>
        private void SetInformationArea()
        {
            try
            {
                Activity activity_ = Activity;

                if (activity_ != null)
                {
                    MainActivity mainActivity_ = (MainActivity)activity_;
                    if (mainActivity_ != null)
                    {
                        mainActivity_.SetVisibilityOnTaskBar(true);
                        mainActivity_.UpdateTaskBarAndSetAction();
                    }
                }
            }
            catch (Exception ex)
            {
                //CreateExceptionMessage exception
                string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.SetInformationArea: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Sets both configuration table layouts to Visible on every resume. If an Id is missing
        /// from the layout, FindViewById returns null and the assignment throws into the catch: a
        /// missing first layout leaves both unchanged, a missing second one leaves only the first
        /// changed.
        /// </summary>
        private void DisableFuteredComponents()
        {
            try
            {
                //Make SystemConfigTableLayout hight
                View sysConfigTableLayout_ = View.FindViewById(Resource.Id.ComponentDialogTableLayout_UserConfig);
                View sysConfigTableLayout2_ = View.FindViewById(Resource.Id.ComponentDialogTableLayout_UserConfig2);

                sysConfigTableLayout_.Visibility = ViewStates.Visible;
                sysConfigTableLayout2_.Visibility = ViewStates.Visible; 
            }
            catch (Exception ex)
            {
                //CreateExceptionMessage exception
                string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.DisableFuteredComponents: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }
        #endregion // set data to component


        #region action buttons

        // Action load configuration
        void Button_Action_LoadConfig_Click(object sender, EventArgs e)
        {
			// Declared outside the try so the worker lambda, its catch and the UI callback all use
			// the same host reference to close the progress dialog.
			MainActivity mainActivity_ = null;


			try 
            {
				// The host must be MainActivity because its ProgressDialog is used; another host
				// type makes the cast throw into the outer catch before anything is shown or
				// queued.
				mainActivity_ = (MainActivity)Activity;
				// The progress dialog is opened on the UI thread before the work is queued; the UI
				// callback's finally and the worker's catch are the places that dismiss it again.
				if (mainActivity_ != null)
                {
					//Open progressbar
					mainActivity_.ProgressDialog.Show ();

                    //Start sync data thread
                    System.Threading.ThreadPool.QueueUserWorkItem(MessageMainThread_OnStartFragment =>
                    {
                        try
                        {
                            // GetUserConfigDataAndSetTabs runs on the pool thread and reports
                            // where the configuration came from; only loaded_from_webserver counts
                            // as success, and only then does the background services object reload
                            // its configuration with GetConfigDataFromStarageOrWebserver(true).
                            ClientEnums.TransferState_UserConfig userConfigState_ = UserConfigViewModel.GetUserConfigDataAndSetTabs(true, false);
                            if (userConfigState_ == ClientEnums.TransferState_UserConfig.loaded_from_webserver)
                                BaseSystemData.System5MobileBackroundServices.GetConfigDataFromStarageOrWebserver(true);

                            // Activity is read again after the load; if the fragment has been
                            // detached meanwhile it is null and no UI callback is posted.
                            if (Activity != null)
                            {
                                Activity.RunOnUiThread(() =>
                                {
                                    try
                                    {
                                        // Any result other than loaded_from_webserver, whatever
                                        // its cause, is shown to the user as an unreachable web
                                        // service; success refreshes the action bar instead.
                                        if (userConfigState_ == ClientEnums.TransferState_UserConfig.loaded_from_webserver)
                                            RS_ActionBar.UpdateActionBar(true);
                                        else
                                            RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Warning, "Your System 5 Web Service is unreachable. Please contact your System 5 Administrator.");
                                    }
                                    catch (Exception ex)
                                    {
                                        //CreateExceptionMessage exception
                                        string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.Button_Action_LoadConfig_Click (RunOnUiThread): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                                        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
                                    }
                                    finally
                                    {
                                        //Close progressbar
                                        mainActivity_.ProgressDialog.Dismiss();
                                    }
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                            //CreateExceptionMessage exception
                            string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.Button_Action_LoadConfig_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);

                            //Close progressbar
                            mainActivity_.RunOnUiThread(() => mainActivity_.ProgressDialog.Dismiss());
                        }
                    });
				}
			}
			catch (Exception ex) 
            {
                //CreateExceptionMessage exception
                string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.Button_Action_LoadConfig_Click (ThreadPool): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
			}
        }

        // Action synchronize now
        void Button_Action_SynchronizeNow_Click(object sender, EventArgs e)
        {
            try
            {
                // The synchronisation itself is requested by StartAllTimers; the progress dialog
                // that follows only runs an action showing the "Synchronisation started!" notice.
                BaseSystemData.System5MobileBackroundServices.StartAllTimers();

                RS_ProgressDialog.CreateProgressDialogAndDoAction(Activity, 3, () => {
                    InterfaceService.ShowNotificationOnUI(Activity, "Synchronisation started!");
                }, null);
            }
            catch (Exception ex)
            {
                //CreateExceptionMessage exception
                string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.ConfigGlobalFragment.Button_Action_SynchronizeNow_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        // Action Info Log
        void Button_Action_InfoLog_Click(object sender, EventArgs e)
        {
            // A new InfoLogFragment is created on every tap and handed with the host activity to
            // NavFragment.NavigateToFragment, so the log screen never reuses an earlier instance.
            try
            {
                //Open fragment
                NavFragment.NavigateToFragment(Activity, new InfoLogFragment());
            }
            catch (Exception ex)
            {
                //CreateExceptionMessage exception
                string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.ConfigGlobalFragment.Button_Action_InfoLog_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        // Action Connection Info
        void Button_Action_ConnectionInfo_Click(object sender, EventArgs e)
        {
            // Same navigation pattern with a fresh ConnInfoFragment for each tap.
            try
            {
                //Open fragment
                NavFragment.NavigateToFragment(Activity, new ConnInfoFragment());
            }
            catch (Exception ex)
            {
                //CreateExceptionMessage exception
                string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.ConfigGlobalFragment.Button_Action_ConnectionInfo_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        // Action Error Log
        void Button_Action_ErrorLog_Click(object sender, EventArgs e)
        {
            // Same navigation pattern with a fresh ErrorLogFragment for each tap.
            try
            {
                //Open fragment
                NavFragment.NavigateToFragment(Activity, new ErrorLogFragment());
            }
            catch (Exception ex)
            {
                //CreateExceptionMessage exception
                string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.ConfigGlobalFragment.Button_Action_ErrorLog_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        // Action edit url 
        void ImageView_UrlEdit_Click(object sender, EventArgs e)
        {
            try
            {
                // The input dialog is prefilled with the current WebserviceURL and uses the
                // visible-password text variation, so the address is shown as typed. The callback
                // strips whitespace with DataUtil.RemoveWhiteSpaceFromString before storing, so a
                // pasted value with a trailing space or line break is stored without it.
                RS_Input.CreateShowInputDialogAndDoAction(Activity, "Edit URL", "URL",
                                                BaseSystemData.DeviceData.WebserviceURL, InputTypes.TextVariationVisiblePassword,
                                                (String newURL) => {
                                                    //Modify value
                                                    BaseSystemData.DeviceData.WebserviceURL = DataUtil.RemoveWhiteSpaceFromString(newURL);

                                                    //Update UIs
                                                    SetURL();

                                                    // WebService.ResetWCFService is called only after
                                                    // the new address is stored and the label refreshed;
                                                    // the stored change itself reaches storage through
                                                    // OnStop.
                                                    WebService.ResetWCFService();
                                                },
                                                null, true);
            }
            catch (Exception ex)
            {
                //CreateExceptionMessage exception
                string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.ConfigGlobalFragment.ImageView_UrlEdit_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        // Action edit alternative url 
        void ImageView_Url2Edit_Click(object sender, EventArgs e)
        {
            try
            {
                // Same flow as ImageView_UrlEdit_Click but for AlternativeWebserviceURL; the final
                // argument here is false where the primary URL dialog passes true.
                RS_Input.CreateShowInputDialogAndDoAction(Activity, "Edit Alternative URL", "URL",
                                                BaseSystemData.DeviceData.AlternativeWebserviceURL, InputTypes.TextVariationVisiblePassword,
                                                (String newAlternativeURL) => {

                                                    //Modify value
                                                    BaseSystemData.DeviceData.AlternativeWebserviceURL = DataUtil.RemoveWhiteSpaceFromString(newAlternativeURL);

                                                    //Update UIs
                                                    SetAlternativeURL();

                                                    // As with the primary URL, the reset follows the
                                                    // store, so anything it triggers sees the new
                                                    // alternative address in DeviceData.
                                                    WebService.ResetWCFService();
                                                },
                                                null, false);
            }
            catch (Exception ex)
            {
                //CreateExceptionMessage exception
                string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.ConfigGlobalFragment.ImageView_Url2Edit_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        // Action Click Webservice Info 
        void ImageView_WebserviceInfo_Click(object sender, EventArgs e)
        {
            try
            {
                // The title is built from the cached WebserviceVersion, so an unknown version
                // shows as "Webservice Version 0"; unlike SetWebserviceVersion, nothing here tries
                // to validate the version first.
                string title_ = "Webservice Version " + BaseSystemData.DeviceData.WebserviceVersion.ToString();

                RS_Notification.CreateAlertNotification(Activity, ClientEnums.Notification_State.Information,
                                    title_, BaseSystemData.DeviceData.WebserviceComment);
            }
            catch (Exception ex)
            {
                //CreateExceptionMessage exception
                string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.ConfigGlobalFragment.ImageView_WebserviceInfo_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        // Action Click DropDown - ComponentDialogDescriptionTextSelector
        void ImageView_DropDown_ComponentDialogDescriptionTextSelector_Click(object sender, EventArgs e)
        {
            // Declared outside the try because the max-records lambda below captures it and reads
            // its Id later, when a menu item is clicked.
            ImageView imageView_ = null;

            try
            {
                // The cast relies on OnCreateView wiring only ImageViews to this handler.
                imageView_ = (ImageView) sender;
                if (imageView_ != null)
                {
                    // enumType_ decides which options the pop-up lists and popupMenuItemClick_
                    // which method receives the choice; both stay null for an unknown Id, which
                    // ends the method before any menu is built.
                    Type enumType_ = null;
                    EventHandler<PopupMenu.MenuItemClickEventArgs> popupMenuItemClick_ = null;

                    //Call popup action for "Sync Interval Messages"
                    if (imageView_.Id == Resource.Id.ImageView_DropDown_ComponentDialogDescriptionTextSelector_SyncIntervMessages)
                    {
                        enumType_ = typeof(ClientEnums.SyncIntervalMessages_GlobalConfig);
                        // Using += on the null delegate simply assigns this handler.
                        popupMenuItemClick_ += this.ActionSyncIntervMessagesPopupMenu_MenuItemClick;
                    }

                    //Call popup action for "Sync Interval Addresses"
                    if (imageView_.Id == Resource.Id.ImageView_DropDown_ComponentDialogDescriptionTextSelector_SyncIntervAddresses)
                    {
                        enumType_ = typeof(ClientEnums.SyncIntervalAddresses_GlobalConfig);
                        popupMenuItemClick_ += this.ActionSyncIntervAddressesPopupMenu_MenuItemClick;
                    }

                    //Call popup action for "Sync Interval Calendar"
                    if (imageView_.Id == Resource.Id.ImageView_DropDown_ComponentDialogDescriptionTextSelector_SyncIntervCalendar)
                    {
                        enumType_ = typeof(ClientEnums.SyncIntervalCalendar_GlobalConfig);
                        popupMenuItemClick_ += this.ActionSyncIntervCalendarPopupMenu_MenuItemClick;
                    }

                    //Call popup action for "Sync Interval Deleted Objects"
                    if (imageView_.Id == Resource.Id.ImageView_DropDown_ComponentDialogDescriptionTextSelector_SyncIntervDeletedObjects)
                    {
                        enumType_ = typeof(ClientEnums.SyncIntervalDeletedObjects_GlobalConfig);
                        popupMenuItemClick_ += this.ActionSyncIntervDeletedObjectsPopupMenu_MenuItemClick;
                    }

                    //Call popup action for "Max Records" for activities or calendar
                    else if (imageView_.Id == Resource.Id.ImageView_DropDown_ComponentDialogDescriptionTextSelector_SetMaxRecords ||
                        imageView_.Id == Resource.Id.ImageView_DropDown_ComponentDialogDescriptionTextSelector_SetMaxRecordsCalendar)
                    {
                        enumType_ = typeof(ClientEnums.MaxRecords_GlobalConfig);
                        // Both max-records arrows share one enum and one handler; the lambda
                        // passes the arrow's Id so ActionSetMaxRecordsPopupMenu_MenuItemClick can
                        // tell MaxRecordsOption from CalendarMaxRecordsOption.
                        popupMenuItemClick_ += (object popupViewSender, PopupMenu.MenuItemClickEventArgs popupViewEventArgs) =>
                        {
                            this.ActionSetMaxRecordsPopupMenu_MenuItemClick(popupViewSender, popupViewEventArgs, imageView_.Id);
                        };
                    }

                    //Check if popup should opend
                    if (enumType_ == null || popupMenuItemClick_ == null)
                        return;

                    //Create popup menu
                    if (enumType_ != null)
                    {
                        ImageView sender_ = (ImageView)sender;
                        // RS_PopupMenu builds the menu from the enum type; the menu handlers cast
                        // the clicked item's ItemId straight back to that enum, so they depend on
                        // each item's id being its member's numeric value.
                        var popupMenu_ = RS_PopupMenu.CreatePopupMenu(new PopupMenu(Activity, sender_), enumType_, true);
                        // A new PopupMenu is created on every tap, so the handler is attached once
                        // to a fresh menu and never subscribed twice to the same one.
                        popupMenu_.MenuItemClick += popupMenuItemClick_;
                        popupMenu_.Show();
                    }
                }
            }
            catch (Exception ex)
            {
                //CreateExceptionMessage exception
                string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.ImageView_DropDown_ComponentDialogDescriptionTextSelector_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Applies a chosen message sync interval. A negative ItemId returns at once without
        /// dismissing the menu, choosing the current value only dismisses it, and a new value
        /// updates the label, stores the number in DeviceData and reschedules message
        /// synchronisation.
        /// </summary>
        private void ActionSyncIntervMessagesPopupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs)
		{
			try 
            {
				PopupMenu selectedmenu_ = (PopupMenu) sender;
				// ItemId is taken as the enum value: an item id of 2 becomes
				// SyncIntervalMessages_GlobalConfig value 2, and 2 is the number stored in
				// MessageSynchronisationInterval.
				int optionId_ = menuItemClickEventArgs.Item.ItemId;

				//Get OptionValue
				ClientEnums.SyncIntervalMessages_GlobalConfig? selectedOption_ = null;
				if (optionId_ >= 0)
					selectedOption_ = (ClientEnums.SyncIntervalMessages_GlobalConfig) optionId_; 

                //Check option value
                if (!selectedOption_.HasValue)
                    return;

                if (selectedOption_.HasValue)
                {
                    int optionResult_ = (int)selectedOption_;

                    if (optionResult_ >= 0)
                    {
                        // Comparing with the stored interval first means re-selecting the active
                        // option touches neither the label nor the timers.
                        if (BaseSystemData.DeviceData.MessageSynchronisationInterval != optionResult_)
                        {
                            string perechtage_ = DataUtil.GetDescriptionFromEnum(selectedOption_);

                            //Update ui
                            View.FindViewById<TextView>(Resource.Id.Text_ComponentDialogDescriptionText_SyncIntervMessages).Text = perechtage_;

                            // The label is updated before DeviceData; both change only in memory
                            // here, and OnStop is what writes DeviceData to storage.
                            BaseSystemData.DeviceData.MessageSynchronisationInterval = optionResult_;

                            DeviceConfig deviceConfig_ = BaseSystemData.DeviceData;
                            if (deviceConfig_ != null)
                            {
                                // How the new interval takes effect depends on the transfer mode.
                                // With multithreading, the message area's own timer is restarted.
                                // In single-thread mode, the last-run time is set to
                                // DateTime.MinValue, making the time since the last message run as
                                // large as it can be, and the shared main timer is restarted.
                                if (deviceConfig_.MultithreadingDatatransfer)
                                {
                                    //Start new timer without run synchronisation anyway
                                    BaseSystemData.System5MobileBackroundServices.StartMessageTimer(false);
                                }
                                else
                                {
                                    //Reset sync time
                                    BaseSystemData.System5MobileBackroundServices.LastMessageTimerRun = DateTime.MinValue;

                                    //Start customer synchronisation after new sync interval
                                    MessageDataLayer.getInstance().RegisterNotificationForUI = false;
                                    // RegisterNotificationForUI on the message data layer is
                                    // switched off before the main timer restarts; the address and
                                    // calendar handlers do the same through their own data layers,
                                    // the deleted-objects handler does not.
                                    BaseSystemData.System5MobileBackroundServices.StartMainTimer();
                                }
                            }
                        }
                    }
                }

				// The menu is dismissed explicitly here; the early return for a negative ItemId
				// skips this line.
				selectedmenu_.Dismiss();
			}
			catch (Exception ex) 
            {
                //CreateExceptionMessage exception
                string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.ActionSyncIntervMessagesPopupMenu_MenuItemClick: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
			}
        }

        /// <summary>
        /// Address counterpart of the message handler: same validation and no-change check, but it
        /// writes AddressSynchronisationInterval, calls StartAddressTimer(false) in multithreading
        /// mode, and in single-thread mode resets LastAddressTimerRun and uses AddrDataLayer before
        /// the main timer restarts.
        /// </summary>
        private void ActionSyncIntervAddressesPopupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs)
		{
			try 
            {
				PopupMenu selectedmenu_ = (PopupMenu) sender;
				int optionId_ = menuItemClickEventArgs.Item.ItemId;

				//Get OptionValue
				ClientEnums.SyncIntervalAddresses_GlobalConfig? selectedOption__ = null;
				if (optionId_ >= 0)
					selectedOption__ = (ClientEnums.SyncIntervalAddresses_GlobalConfig) optionId_; 

                //Check option value
                if (!selectedOption__.HasValue)
					return;

                if (selectedOption__.HasValue)
                {
                    int optionResult_ = (int)selectedOption__;

                    if (optionResult_ >= 0)
                    {
                        // As for messages, re-selecting the current address interval changes
                        // nothing and only dismisses the menu.
                        if (BaseSystemData.DeviceData.AddressSynchronisationInterval != optionResult_)
                        {
                            string perechtage_ = DataUtil.GetDescriptionFromEnum(selectedOption__);

                            //Update ui
                            View.FindViewById<TextView>(Resource.Id.Text_ComponentDialogDescriptionText_SyncIntervAddresses).Text = perechtage_;

                            BaseSystemData.DeviceData.AddressSynchronisationInterval = optionResult_;

                            DeviceConfig deviceConfig_ = BaseSystemData.DeviceData;
                            if (deviceConfig_ != null)
                            {
                                if (deviceConfig_.MultithreadingDatatransfer)
                                {
                                    //Start new timer without run synchronisation anyway
                                    BaseSystemData.System5MobileBackroundServices.StartAddressTimer(false);
                                }
                                else
                                {
                                    //Reset sync time
                                    BaseSystemData.System5MobileBackroundServices.LastAddressTimerRun = DateTime.MinValue;

                                    //Start customer synchronisation after new sync interval
                                    BaseSystemData.System5MobileBackroundServices.AddrDataLayer.RegisterNotificationForUI = false;
                                    BaseSystemData.System5MobileBackroundServices.StartMainTimer();
                                }
                            }
                        }
                    }
                }

				selectedmenu_.Dismiss();
			}
			catch (Exception ex) 
            {
                //CreateExceptionMessage exception
                string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.ActionSyncIntervAddressesPopupMenu_MenuItemClick: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Calendar counterpart of the message handler: it writes CalendarSynchronisationInterval,
        /// calls StartCalendarTimer(false) with multithreading, and otherwise resets
        /// LastCalendarTimerRun and uses CalDataLayer before restarting the main timer.
        /// </summary>
        private void ActionSyncIntervCalendarPopupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs)
        {
            try
            {
                PopupMenu selectedmenu_ = (PopupMenu)sender;
                int optionId_ = menuItemClickEventArgs.Item.ItemId;

                //Get OptionValue
                ClientEnums.SyncIntervalCalendar_GlobalConfig? selectedOption_ = null;
                if (optionId_ >= 0)
                    selectedOption_ = (ClientEnums.SyncIntervalCalendar_GlobalConfig)optionId_;

                //Check option value
                if (!selectedOption_.HasValue)
                    return;

                if (selectedOption_.HasValue)
                {
                    int optionResult_ = (int)selectedOption_;

                    if (optionResult_ >= 0)
                    {
                        // As for messages, re-selecting the current calendar interval changes
                        // nothing and only dismisses the menu.
                        if (BaseSystemData.DeviceData.CalendarSynchronisationInterval != optionResult_)
                        {
                            string perechtage_ = DataUtil.GetDescriptionFromEnum(selectedOption_);

                            //Update ui
                            View.FindViewById<TextView>(Resource.Id.Text_ComponentDialogDescriptionText_SyncIntervCalendar).Text = perechtage_;

                            BaseSystemData.DeviceData.CalendarSynchronisationInterval = optionResult_;

                            DeviceConfig deviceConfig_ = BaseSystemData.DeviceData;
                            if (deviceConfig_ != null)
                            {
                                if (deviceConfig_.MultithreadingDatatransfer)
                                {
                                    //Start new timer without run synchronisation anyway
                                    BaseSystemData.System5MobileBackroundServices.StartCalendarTimer(false);
                                }
                                else
                                {
                                    //Reset sync time
                                    BaseSystemData.System5MobileBackroundServices.LastCalendarTimerRun = DateTime.MinValue;

                                    //Start customer synchronisation after new sync interval
                                    BaseSystemData.System5MobileBackroundServices.CalDataLayer.RegisterNotificationForUI = false;
                                    BaseSystemData.System5MobileBackroundServices.StartMainTimer();
                                }
                            }
                        }
                    }
                }

                selectedmenu_.Dismiss();
            }
            catch (Exception ex)
            {
                //CreateExceptionMessage exception
                string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.ActionSyncIntervCalendarPopupMenu_MenuItemClick: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Deleted-objects counterpart of the interval handlers; here StartDeletedObjectsTimer
        /// takes no argument, and the single-thread path changes no data layer's
        /// RegisterNotificationForUI before restarting the main timer.
        /// </summary>
        private void ActionSyncIntervDeletedObjectsPopupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs)
        {
            try
            {
                PopupMenu selectedmenu_ = (PopupMenu)sender;
                int optionId_ = menuItemClickEventArgs.Item.ItemId;

                //Get OptionValue
                ClientEnums.SyncIntervalDeletedObjects_GlobalConfig? selectedOption_ = null;
                if (optionId_ >= 0)
                    selectedOption_ = (ClientEnums.SyncIntervalDeletedObjects_GlobalConfig)optionId_;

                //Check option value
                if (!selectedOption_.HasValue)
                    return;

                if (selectedOption_.HasValue)
                {
                    int optionResult_ = (int)selectedOption_;

                    if (optionResult_ >= 0)
                    {
                        // As in the other interval handlers, re-selecting the current
                        // deleted-objects interval changes nothing and only dismisses the menu.
                        if (BaseSystemData.DeviceData.DeletedObjectsSynchronisationInterval != optionResult_)
                        {
                            string perechtage_ = DataUtil.GetDescriptionFromEnum(selectedOption_);

                            //Update ui
                            View.FindViewById<TextView>(Resource.Id.Text_ComponentDialogDescriptionText_SyncIntervDeletedObjects).Text = perechtage_;

                            BaseSystemData.DeviceData.DeletedObjectsSynchronisationInterval = optionResult_;

                            DeviceConfig deviceConfig_ = BaseSystemData.DeviceData;
                            if (deviceConfig_ != null)
                            {
                                if (deviceConfig_.MultithreadingDatatransfer)
                                {
                                    //Start new timer without run synchronisation anyway
                                    BaseSystemData.System5MobileBackroundServices.StartDeletedObjectsTimer();
                                }
                                else
                                {
                                    //Reset sync time
                                    BaseSystemData.System5MobileBackroundServices.LastDeletedObjectsTimerRun = DateTime.MinValue;

                                    //Start customer synchronisation after new sync interval
                                    BaseSystemData.System5MobileBackroundServices.StartMainTimer();
                                }
                            }
                        }
                    }
                }

                selectedmenu_.Dismiss();
            }
            catch (Exception ex)
            {
                //CreateExceptionMessage exception
                string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.ActionSyncIntervDeletedObjectsPopupMenu_MenuItemClick: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

		/// <summary>
		/// Handles both max-records menus; viewID, the arrow that opened the menu, selects the
		/// setting. A changed MaxRecordsOption reschedules deleted-objects synchronisation and a
		/// changed CalendarMaxRecordsOption reschedules calendar synchronisation, each by the same
		/// multithreading or single-thread rule as the interval handlers.
		/// </summary>
		private void ActionSetMaxRecordsPopupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs menuItemClickEventArgs, int viewID)
        {
			try 
			{
				PopupMenu selectedmenu_ = (PopupMenu) sender;
                ClientEnums.MaxRecords_GlobalConfig? selectedOption_ = null;

				int optionId_ = menuItemClickEventArgs.Item.ItemId;
				if (optionId_ >= 0)
					selectedOption_ = (ClientEnums.MaxRecords_GlobalConfig) optionId_;

                //Check option value
                if (!selectedOption_.HasValue)
                    return;

                if (selectedOption_.HasValue)
                {
                    int optionResult_ = (int)selectedOption_;

                    if (optionResult_ >= 0)
                    {
                        // The description is computed once, before it is known which of the two
                        // labels receives it.
                        string newValue_ = DataUtil.GetDescriptionFromEnum(selectedOption_);

                        //Check maximum record action
                        if (viewID == Resource.Id.ImageView_DropDown_ComponentDialogDescriptionTextSelector_SetMaxRecords)
                        {
                            // Only a changed value updates the label, DeviceData and timers; the
                            // same option again just dismisses the menu.
                            if (BaseSystemData.DeviceData.MaxRecordsOption != optionResult_)
                            {
                                View.FindViewById<TextView>(Resource.Id.Text_ComponentDialogDescriptionText_SetMaxRecords).Text = newValue_;

                                //Actually only used for monster and others
                                BaseSystemData.DeviceData.MaxRecordsOption = optionResult_;

                                //Apply change for deleted objects synchronisation
                                DeviceConfig deviceConfig_ = BaseSystemData.DeviceData;
                                if (deviceConfig_ != null)
                                {
                                    if (deviceConfig_.MultithreadingDatatransfer)
                                    {
                                        //Start new timer without run synchronisation anyway
                                        BaseSystemData.System5MobileBackroundServices.StartDeletedObjectsTimer();
                                    }
                                    else
                                    {
                                        //Reset sync time
                                        BaseSystemData.System5MobileBackroundServices.LastDeletedObjectsTimerRun = DateTime.MinValue;

                                        //Start customer synchronisation after new sync interval
                                        BaseSystemData.System5MobileBackroundServices.StartMainTimer();
                                    }
                                }
                            }
                        }
                        //Check calendar maximum record action
                        else if (viewID == Resource.Id.ImageView_DropDown_ComponentDialogDescriptionTextSelector_SetMaxRecordsCalendar)
                        {
                            // Same no-change rule for the calendar limit, which in single-thread
                            // mode resets LastCalendarTimerRun before the main timer restarts.
                            if (BaseSystemData.DeviceData.CalendarMaxRecordsOption != optionResult_)
                            {
                                View.FindViewById<TextView>(Resource.Id.Text_ComponentDialogDescriptionText_SetMaxRecordsCalendar).Text = newValue_;

                                //Actually only used for monster and others
                                BaseSystemData.DeviceData.CalendarMaxRecordsOption = optionResult_;

                                //Apply change for calendar synchronisation
                                DeviceConfig deviceConfig_ = BaseSystemData.DeviceData;
                                if (deviceConfig_ != null)
                                {
                                    if (deviceConfig_.MultithreadingDatatransfer)
                                    {
                                        //Start new timer without run synchronisation anyway
                                        BaseSystemData.System5MobileBackroundServices.StartCalendarTimer(false);
                                    }
                                    else
                                    {
                                        //Reset sync time
                                        BaseSystemData.System5MobileBackroundServices.LastCalendarTimerRun = DateTime.MinValue;

                                        //Start customer synchronisation after new sync interval
                                        BaseSystemData.System5MobileBackroundServices.StartMainTimer();
                                    }
                                }
                            }
                        }
                    }
                }

				// A viewID matching neither arrow still reaches this line, so the menu closes with
				// nothing changed.
				selectedmenu_.Dismiss();
			}
			catch (Exception ex) 
			{
				//CreateExceptionMessage exception
				string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.ActionSetMaxRecordsPopupMenu_MenuItemClick: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
				BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
			}
        }

        #endregion // action buttons

        #region ToggleButtons - ComponentDialog



        /// <summary>
        /// Single CheckedChange handler for every switch. Each branch compares the switch with its
        /// stored DeviceData flag and does nothing when they agree, which keeps programmatic
        /// Checked changes from SetDataToComponents or ChangeStateOnComponent from counting as user
        /// edits. When they differ, the flag is stored only if ChangeStateOnComponent found both
        /// the switch and its status label.
        /// </summary>
        void Switch_Toggle_ComponentDialogSwitch_CheckedChange(object sender, EventArgs e)
        {
            Switch switch_toggle_ComponentDialogSwitch_;

            try
            {
                // The cast relies on OnCreateView wiring only Switch views to this handler.
                switch_toggle_ComponentDialogSwitch_ = (Switch)sender;
                if (switch_toggle_ComponentDialogSwitch_ != null)
                {
                    //Return for active data transfer
                    if (switch_toggle_ComponentDialogSwitch_.Id == Resource.Id.Switch_Toggle_ComponentDialogSwitch_ActiveDatatransfer)
                    {
                        if (BaseSystemData.DeviceData.ActiveDatatransfer != switch_toggle_ComponentDialogSwitch_.Checked)
                        {
                            // ChangeStateOnComponent sets Checked to the value it already has, so
                            // it raises no second event; it is called for the colouring and for
                            // its result.
                            if (ChangeStateOnComponent(Resource.Id.Switch_Toggle_ComponentDialogSwitch_ActiveDatatransfer, 
                                                       Resource.Id.Text_ComponentDialogSwitchStatus__ActiveDatatransfer, 
                                                       switch_toggle_ComponentDialogSwitch_.Checked))
                            {
                                BaseSystemData.DeviceData.ActiveDatatransfer = switch_toggle_ComponentDialogSwitch_.Checked;

                                // The stored flag is already updated when the timers react:
                                // switching on starts all timers, switching off calls
                                // StopAllTimersOnSoftMode.
                                if (switch_toggle_ComponentDialogSwitch_.Checked)
                                    BaseSystemData.System5MobileBackroundServices.StartAllTimers();
                                else
                                    BaseSystemData.System5MobileBackroundServices.StopAllTimersOnSoftMode();
                            }
                        }
                    }
                    
                    //Return for info logs
                    else if (switch_toggle_ComponentDialogSwitch_.Id == Resource.Id.Switch_Toggle_ComponentDialogSwitch_CreateInfoLogs)
                    {
                        if (BaseSystemData.DeviceData.CreateInfoLogs != switch_toggle_ComponentDialogSwitch_.Checked)
                        {
                            if (ChangeStateOnComponent(Resource.Id.Switch_Toggle_ComponentDialogSwitch_CreateInfoLogs, 
                                                       Resource.Id.Text_ComponentDialogSwitchStatus__CreateInfoLogs, 
                                                       switch_toggle_ComponentDialogSwitch_.Checked))
                            {
                                // Info and error logging flags only change DeviceData; no timer or
                                // service is touched.
                                BaseSystemData.DeviceData.CreateInfoLogs = switch_toggle_ComponentDialogSwitch_.Checked;
                            }
                        }
                    }

                    //Return for error logs
                    else if (switch_toggle_ComponentDialogSwitch_.Id == Resource.Id.Switch_Toggle_ComponentDialogSwitch_CreateErrorLogs)
                    {
                        if (BaseSystemData.DeviceData.CreateErrorLogs != switch_toggle_ComponentDialogSwitch_.Checked)
                        {
                            if (ChangeStateOnComponent(Resource.Id.Switch_Toggle_ComponentDialogSwitch_CreateErrorLogs, 
                                                       Resource.Id.Text_ComponentDialogSwitchStatus__CreateErrorLogs, 
                                                       switch_toggle_ComponentDialogSwitch_.Checked))
                            {
                                BaseSystemData.DeviceData.CreateErrorLogs = switch_toggle_ComponentDialogSwitch_.Checked;
                            }
                        }
                    }

                    //Return for multithreading datatransfer
                    else if (switch_toggle_ComponentDialogSwitch_.Id == Resource.Id.Switch_Toggle_ComponentDialogSwitch_MutliThreadingDatatransfer)
                    {
                        if (BaseSystemData.DeviceData.MultithreadingDatatransfer != switch_toggle_ComponentDialogSwitch_.Checked)
                        {
                            // The mode is not applied directly: the switch has already flipped,
                            // but DeviceData keeps the old value until the user confirms in an
                            // OK/Cancel dialog whose confirm button closes the app. Until one of
                            // the two callbacks runs, the switch and the stored flag disagree.
                            RS_YesNoCancel.CreateOKCancelDialogAndDoAction(Activity, GlobalConstants.ButtonText_CloseApp, 
                                                                                           GlobalConstants.ButtonText_Cancel, 
                                                                                           ClientEnums.Notification_State.Warning, 
                                                                                           GlobalConstants.DialogText_SaveSettingsAndCloseApp, 
                                                                                           GlobalConstants.SecurityQuestion_RestartTheAppAfterChangeSettings,
                                                                                           delegate
                            {
                                // On confirm, the work is wrapped in an action and run through
                                // DataUtil.RunActionOnUiThread because it touches views.
                                Action switchSettings_ = () =>
                                {
                                    if (ChangeStateOnComponent(Resource.Id.Switch_Toggle_ComponentDialogSwitch_MutliThreadingDatatransfer, 
                                                               Resource.Id.Text_ComponentDialogSwitchStatus__MutliThreadingDatatransfer, 
                                                               switch_toggle_ComponentDialogSwitch_.Checked))
                                    {

                                        //Switch to new datatransferstate
                                        BaseSystemData.System5MobileBackroundServices.StopAllTimersOnSoftMode(); //Stop all optional datatransfer
                                        // Timers are stopped with StopAllTimersOnSoftMode before
                                        // the flag changes, so the stop happens under the old
                                        // mode; the new value is taken from the switch, which
                                        // still shows the user's choice.
                                        BaseSystemData.DeviceData.MultithreadingDatatransfer = switch_toggle_ComponentDialogSwitch_.Checked;

                                        try
                                        {
                                            // The label is updated before the task is finished;
                                            // finishing the activity takes the fragment through
                                            // OnStop, which queues the save of DeviceData with the
                                            // new mode.
                                            TextView selectedTextView_ = View.FindViewById<TextView>(Resource.Id.Text_ComponentDialogSwitchStatus__MutliThreadingDatatransfer);

                                            if (switch_toggle_ComponentDialogSwitch_.Checked)
                                                selectedTextView_.Text = "Multithreading";
                                            else
                                                selectedTextView_.Text = "Single Thread";

                                            //Close App - Update Version
                                            Activity.FinishAndRemoveTask();
                                        }
                                        catch { }
                                    }
                                };
                                DataUtil.RunActionOnUiThread(Activity, switchSettings_);
                            },
                                                                                     new Action(delegate
                            {
                                //Restore toggle state
                                Action switchBack_ = () =>
                                {
                                    // Cancelling flips Checked back. That raises CheckedChange
                                    // again, but the stored flag now equals the switch, so the
                                    // re-entrant call does nothing and the dialog is not shown a
                                    // second time.
                                    switch_toggle_ComponentDialogSwitch_.Checked = !switch_toggle_ComponentDialogSwitch_.Checked;

                                    // The colouring and the status text are then restored to match
                                    // the unchanged mode.
                                    if(ChangeStateOnComponent(Resource.Id.Switch_Toggle_ComponentDialogSwitch_MutliThreadingDatatransfer, 
                                                              Resource.Id.Text_ComponentDialogSwitchStatus__MutliThreadingDatatransfer, 
                                                              switch_toggle_ComponentDialogSwitch_.Checked))
                                    {
                                        TextView textViewMultiThreading_ = View.FindViewById<TextView>(Resource.Id.Text_ComponentDialogSwitchStatus__MutliThreadingDatatransfer);

                                        if (switch_toggle_ComponentDialogSwitch_.Checked)
                                            textViewMultiThreading_.Text = "Multithreading";
                                        else
                                            textViewMultiThreading_.Text = "Single Thread";  
                                    }
                                };

                                DataUtil.RunActionOnUiThread(Activity, switchBack_);
                            }));
                        }
                    }

                    //Return for Html enabled
                    else if (switch_toggle_ComponentDialogSwitch_.Id == Resource.Id.Switch_Toggle_ComponentDialogSwitch_IsHtmlTextEnabled)
                    {

                        if (BaseSystemData.DeviceData.IsHtmlTextEnabled != switch_toggle_ComponentDialogSwitch_.Checked)
                        {
                            if (ChangeStateOnComponent(Resource.Id.Switch_Toggle_ComponentDialogSwitch_IsHtmlTextEnabled, 
                                                       Resource.Id.Text_ComponentDialogSwitchStatus__IsHtmlEnable, 
                                                       switch_toggle_ComponentDialogSwitch_.Checked))
                            {
                                // The HTML text flag only changes DeviceData; nothing is
                                // restarted.
                                BaseSystemData.DeviceData.IsHtmlTextEnabled = switch_toggle_ComponentDialogSwitch_.Checked;
                            }
                        }
                    }

                    //Return for ReadOnly
                    if (switch_toggle_ComponentDialogSwitch_.Id == Resource.Id.Switch_Toggle_ComponentDialogSwitch_ReadOnlyOnDevice)
                    {
                        // The read-only, message, customer and search branches follow the same
                        // compare, restyle and store pattern; since each Id belongs to one switch,
                        // only one branch acts per event.
                        if (BaseSystemData.DeviceData.ReadOnlyOnDevice != switch_toggle_ComponentDialogSwitch_.Checked)
                        {
                            // These branches pass the sender's own Id to ChangeStateOnComponent;
                            // it equals the resource Id tested above, so the effect is the same as
                            // naming the resource.
                            if (ChangeStateOnComponent(switch_toggle_ComponentDialogSwitch_.Id, Resource.Id.Text_ComponentDialogSwitchStatus_ReadOnlyOnDevice, 
                                                       switch_toggle_ComponentDialogSwitch_.Checked))
                            {
                                BaseSystemData.DeviceData.ReadOnlyOnDevice = switch_toggle_ComponentDialogSwitch_.Checked;
                            }
                        }
                    }

                    //Return for IndividualMessages
                    else if (switch_toggle_ComponentDialogSwitch_.Id == Resource.Id.Switch_Toggle_ComponentDialogSwitch_IndividualMessages)
                    {
                        if (BaseSystemData.DeviceData.IndividualMessages != switch_toggle_ComponentDialogSwitch_.Checked)
                        {
                            if (ChangeStateOnComponent(switch_toggle_ComponentDialogSwitch_.Id, Resource.Id.Text_ComponentDialogSwitchStatus_IndividualMessages, 
                                                       switch_toggle_ComponentDialogSwitch_.Checked))
                            {
                                BaseSystemData.DeviceData.IndividualMessages = switch_toggle_ComponentDialogSwitch_.Checked;
                            }
                        }
                    }

                    //Return for SearchInText
                    if (switch_toggle_ComponentDialogSwitch_.Id == Resource.Id.Switch_Toggle_ComponentDialogSwitch_SearchInText)
                    {
                        if (BaseSystemData.DeviceData.SearchInText != switch_toggle_ComponentDialogSwitch_.Checked)
                        {
                            if (ChangeStateOnComponent(switch_toggle_ComponentDialogSwitch_.Id, Resource.Id.Text_ComponentDialogSwitchStatus__SearchInText, 
                                                       switch_toggle_ComponentDialogSwitch_.Checked))
                            {
                                // Search and message flags, like the ones below, only change
                                // DeviceData and restart no timers.
                                BaseSystemData.DeviceData.SearchInText = switch_toggle_ComponentDialogSwitch_.Checked;
                            }
                        }
                    }

                    //Return for ReplyOrEditWithHeader
                    else if (switch_toggle_ComponentDialogSwitch_.Id == Resource.Id.Switch_Toggle_ComponentDialogSwitch_ReplyOrEditWithHeader)
                    {
                        if (BaseSystemData.DeviceData.ReplyOrEditWithHeader != switch_toggle_ComponentDialogSwitch_.Checked)
                        {
                            if (ChangeStateOnComponent(switch_toggle_ComponentDialogSwitch_.Id, Resource.Id.Text_ComponentDialogSwitchStatus__ReplyOrEditWithHeader, 
                                                       switch_toggle_ComponentDialogSwitch_.Checked))
                            {
                                BaseSystemData.DeviceData.ReplyOrEditWithHeader = switch_toggle_ComponentDialogSwitch_.Checked;
                            }
                        }
                    }

                    //Return for PresetSender
                    else if (switch_toggle_ComponentDialogSwitch_.Id == Resource.Id.Switch_Toggle_ComponentDialogSwitch_PresetSender)
                    {
                        if (BaseSystemData.DeviceData.PresetSender != switch_toggle_ComponentDialogSwitch_.Checked)
                        {
                            if (ChangeStateOnComponent(switch_toggle_ComponentDialogSwitch_.Id, Resource.Id.Text_ComponentDialogSwitchStatus_PresetSender, 
                                                       switch_toggle_ComponentDialogSwitch_.Checked))
                            {
                                BaseSystemData.DeviceData.PresetSender = switch_toggle_ComponentDialogSwitch_.Checked;
                            }
                        }
                    }

                    //Return for ConfirmSender
                    else if (switch_toggle_ComponentDialogSwitch_.Id == Resource.Id.Switch_Toggle_ComponentDialogSwitch_ConfirmSender)
                    {
                        if (BaseSystemData.DeviceData.ConfirmSender != switch_toggle_ComponentDialogSwitch_.Checked)
                        {
                            if (ChangeStateOnComponent(switch_toggle_ComponentDialogSwitch_.Id, 
                                                       Resource.Id.Text_ComponentDialogSwitchStatus_ConfirmSender, 
                                                       switch_toggle_ComponentDialogSwitch_.Checked))
                            {
                                BaseSystemData.DeviceData.ConfirmSender = switch_toggle_ComponentDialogSwitch_.Checked;
                            }
                        }
                    }

                    //Return for ShowOnlyActiveJournals state
                    if (switch_toggle_ComponentDialogSwitch_.Id == Resource.Id.Switch_Toggle_ComponentDialogSwitch_ShowOnlyActiveJournals)
                    {
                        if (BaseSystemData.DeviceData.ShowOnlyActiveJournals != switch_toggle_ComponentDialogSwitch_.Checked)
                        {
                            if (ChangeStateOnComponent(switch_toggle_ComponentDialogSwitch_.Id, Resource.Id.Text_ComponentDialogSwitchStatus_ShowOnlyActiveJournals, 
                                switch_toggle_ComponentDialogSwitch_.Checked))
                            {
                                // Customer-page filters are stored the same way; whatever reads
                                // them picks up the new value from DeviceData.
                                BaseSystemData.DeviceData.ShowOnlyActiveJournals = switch_toggle_ComponentDialogSwitch_.Checked;
                            }
                        }
                    }

                    //Return for ShowOnlyCompanies state
                    if (switch_toggle_ComponentDialogSwitch_.Id == Resource.Id.Switch_Toggle_ComponentDialogSwitch_ShowOnlyCompany)
                    {
                        if (BaseSystemData.DeviceData.ShowOnlyCompanies != switch_toggle_ComponentDialogSwitch_.Checked)
                        {
                            if (ChangeStateOnComponent(Resource.Id.Switch_Toggle_ComponentDialogSwitch_ShowOnlyCompany, Resource.Id.Text_ComponentDialogSwitchStatus_ShowOnlyCompanies, 
                                                       switch_toggle_ComponentDialogSwitch_.Checked))
                            {
                                BaseSystemData.DeviceData.ShowOnlyCompanies = switch_toggle_ComponentDialogSwitch_.Checked;
                            }
                        }
                    }

                    //Return for SearchOnlyKeys
                    if (switch_toggle_ComponentDialogSwitch_.Id == Resource.Id.Switch_Toggle_ComponentDialogSwitch_SearchOnlyKeys)
                    {
                        if (BaseSystemData.DeviceData.SearchOnlyKeys != switch_toggle_ComponentDialogSwitch_.Checked)
                        {
                            if (ChangeStateOnComponent(Resource.Id.Switch_Toggle_ComponentDialogSwitch_SearchOnlyKeys, Resource.Id.Text_ComponentDialogSwitchStatus_SearchOnlyKeys, 
                                                       switch_toggle_ComponentDialogSwitch_.Checked))
                            {
                                BaseSystemData.DeviceData.SearchOnlyKeys = switch_toggle_ComponentDialogSwitch_.Checked;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                //CreateExceptionMessage exception
                string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.Switch_Toggle_ComponentDialogSwitch_CheckedChange: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        #endregion // ToggleButtons - ComponentDialog


        #region Labels (General) - ComponentDialog

        /// <summary>
        /// Toggles the URL label between one line and its full wrapped length. LineCount decides
        /// the direction: exactly 1 expands, more than 1 collapses, and 0, as for an empty or not
        /// yet laid out label, leaves it alone.
        /// </summary>
        void TextView_URLText_ConfigMainView_Click(object sender, EventArgs e)
		{
            try
            {
                TextView textView_ = (TextView)sender;
               
                if (textView_ != null)
                {
                    // The view that VisualUtil.GetParentView returns for level 1 has its height
                    // changed together with the label's; if it returns null only SetSingleLine
                    // runs.
                    View parentView_ = VisualUtil.GetParentView(textView_, 1);

                    if (textView_.LineCount == 1)
                    {
                        textView_.SetSingleLine(false);

                        if (parentView_ != null)
                        {
                            // Expanding sets both heights to WrapContent so the row grows with the
                            // wrapped text.
                            parentView_.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                            textView_.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                        }
                    }
                    else if (textView_.LineCount > 1)
                    {
                        textView_.SetSingleLine(true);

                        if (parentView_ != null)
                        {
                            // Collapsing fixes the parent at 100, which LayoutParams takes as
                            // pixels, and lets the single-line label fill that height.
                            parentView_.LayoutParameters.Height = 100;
                            textView_.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                //CreateExceptionMessage exception
                string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.TextView_URLText_ConfigMainView_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Same toggle for the alternative URL label; only the label it is attached to differs.
        /// </summary>
        void TextView_URL2Text_ConfigMainView_Click(object sender, EventArgs e)
        {
            TextView textView_ = null;

            try
            {
                textView_ = (TextView)sender;

                if (textView_ != null)
                {
                    View parentView_ = VisualUtil.GetParentView(textView_, 1);

                    if (textView_.LineCount == 1)
                    {
                        textView_.SetSingleLine(false);

                        if (parentView_ != null)
                        {
                            parentView_.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                            textView_.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                        }
                    }
                    else if (textView_.LineCount > 1)
                    {
                        textView_.SetSingleLine(true);

                        if (parentView_ != null)
                        {
                            parentView_.LayoutParameters.Height = 100;
                            textView_.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                //CreateExceptionMessage exception
                string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.TextView_URL2Text_ConfigMainView_Click: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Same display rule as SetDataTo_SyncIntervalComponent, but the caller supplies the enum
        /// value and the label. A null option does nothing; a null label throws when its Text is
        /// read and is reported by the catch.
        /// </summary>
        private void SetDataTo_MaxRecordsComponent(Enum selectedOption, TextView selectedTextView)
        {
            try 
            {
                if (selectedOption != null)
                {
                    string selectedOptionDescription_ = DataUtil.GetDescriptionFromEnum(selectedOption);

                    if (!string.IsNullOrEmpty(selectedOptionDescription_))
                    {
                        string oldValue_ = selectedTextView.Text;
                        if (!string.IsNullOrEmpty(oldValue_))
                        {
                            if (oldValue_ != selectedOptionDescription_)
                                selectedTextView.Text = selectedOptionDescription_;
                        }
                        else
                            selectedTextView.Text = selectedOptionDescription_;
                    }
                }
            }
            catch (Exception ex) 
            {
                //CreateExceptionMessage exception
                string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Config.ConfigFragment.SetDataTo_MaxRecordsComponent: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }
        }

        /// <summary>
        /// Sets a switch to the given state and colours it and its status label to match. It
        /// returns true only when both views were found, and callers use that as the condition for
        /// storing a setting. A missing switch returns false with nothing changed; a missing label
        /// returns false after the switch itself was set and coloured.
        /// </summary>
        private bool ChangeStateOnComponent(int switchComponentId, int switchStatusComponentId, bool toggleState)
        {
            bool result_ = false;

            try
            {
                //Get components
                Switch selectedSwitch = View.FindViewById<Switch>(switchComponentId);
                TextView selectedTextView = View.FindViewById<TextView>(switchStatusComponentId);

                //Change state of component
                if (selectedSwitch != null)
                {
                    // Assigning Checked raises CheckedChange only when the value actually changes;
                    // on a first fill that re-enters the shared switch handler, which finds
                    // DeviceData already equal to the new state and returns without effect.
                    selectedSwitch.Checked = toggleState;

                    // The colour follows the switch's Checked value after the assignment, which
                    // equals toggleState.
                    if (selectedSwitch.Checked)
                    {
                        //State is evabled - Change Comonent (Secondary Color talon mint)
                        var color = DataUtil.GetAndroidColorByHexId(Activity, Resource.Color.rs_color_secondary_talon_mint);
                        // SrcAtop tints the thumb and track drawables in the chosen colour while
                        // keeping their shapes; the on state uses the secondary mint colour for
                        // switch and label alike.
                        selectedSwitch.ThumbDrawable.SetColorFilter(color, PorterDuff.Mode.SrcAtop);
                        selectedSwitch.TrackDrawable.SetColorFilter(color, PorterDuff.Mode.SrcAtop);

                        if (selectedTextView != null)
                        {
                            selectedTextView.SetTextColor(DataUtil.GetAndroidColorByHexId(Activity, Resource.Color.rs_color_secondary_talon_mint));
                            selectedTextView.SetTypeface(null, TypefaceStyle.Bold);

                            result_ = true;
                        }
                    }
                    else
                    {
                        //State is disabled - Change Comonent (Primary Color lavender)
                        var color = DataUtil.GetAndroidColorByHexId(Activity, Resource.Color.rs_color_primary_lavender);
                        // The off state uses lavender for the switch but the disabled text colour,
                        // in normal weight, for the label.
                        selectedSwitch.ThumbDrawable.SetColorFilter(color, PorterDuff.Mode.SrcAtop);
                        selectedSwitch.TrackDrawable.SetColorFilter(color, PorterDuff.Mode.SrcAtop);

                        if (selectedTextView != null)
                        {
                            selectedTextView.SetTextColor(DataUtil.GetAndroidColorByHexId(Activity, Resource.Color.textOnBackground_disabled));
                            selectedTextView.SetTypeface(null, TypefaceStyle.Normal);

                            result_ = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                //CreateExceptionMessage exception
                string exception = "Error in SELDANOR.MobileApps.UI.Fragments.Editor.EditorFragment.SwitchDialogForIndividualRcptComponent: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(exception, true);
            }

            // false also comes back when an exception was caught, so a failure here stops callers
            // from storing the setting.
            return result_;
        }
        #endregion // Labels (General) - ComponentDialog
    }
}
