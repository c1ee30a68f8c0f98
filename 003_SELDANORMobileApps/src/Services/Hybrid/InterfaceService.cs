/*
 * Shows long toasts on the UI thread, routes data packets from background work to the message,
 * address or calendar view models, and prepares the editor for a new message. The class is static,
 * and its fields are shared by every caller. MainStartActivity must be assigned elsewhere before
 * the one-argument toast method does anything. Every method catches its own exceptions and passes
 * a text with the stack trace to BaseSystemData.ExceptionLayer.CreateExceptionNotification, so
 * callers never see an exception from here.
 */
using System;
using Android.App;
using SELDANOR.MobileApps.Data.ViewModel.Comm;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;
using SELDANOR.MobileApps.Data.ViewModel.Client;
using SELDANOR.MobileApps.Data.ViewModel.Calendar;
using Android.Content;
using Java.Util;
using System.Reflection;
using Android.Preferences;
using Android.Util;
using Android.Widget;
using SELDANOR.MobileApps.Data.ViewModel.Editor;
using Android.Graphics;
using SELDANOR.MobileApps.Data.Layer.Comm;
using SELDANOR.MobileApps.Data.Layer.Config;

namespace SELDANOR.MobileApps.Services.Hybrid
{
    public static class InterfaceService
    {
        #region Launching Activity & Notification Methods
        /// <summary>
        /// Put Static Value
        /// </summary>
        public static MainActivity MainStartActivity = null;
        public static ClientEnums.ColorState_Pendings PendigState = ClientEnums.ColorState_Pendings.Pendings_InQueue_WithState_None;
        public static Color FunctionTaskBarColor = Color.White;

        /// <summary>
        /// Show Notification On UI(Toast)
        /// </summary>
        public static void ShowNotificationOnUI(string notification)
        {
            // The outer try only covers the null check and the posting of the lambda. The lambda
            // runs later on the UI thread, after this try block has exited, so it needs its own
            // handler.
            try
            {
                if (MainStartActivity != null)
                {
                    // Toasts have to be created on the UI thread. Posting through RunOnUiThread
                    // lets background service threads call this method directly.
                    MainStartActivity.RunOnUiThread(() =>
                    {
                        try
                        {
                            // The application context is used instead of the activity itself, so
                            // the toast does not depend on the activity's window.
                            Toast.MakeText(MainStartActivity.ApplicationContext, notification, ToastLength.Long).Show();
                        }
                        catch (Exception ex)
                        {
                            string message = "Error in SELDANOR.MobileApps.Services.Hybrid.InterfaceService.ShowNotificationOnUI (RunOnUiThread): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
                        }
                    }
                    );
                }
            }
            catch (Exception ex)
            {
                string message = "Error in SELDANOR.MobileApps.Services.Hybrid.InterfaceService.ShowNotificationOnUI: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }
        /// <summary>
        /// Show Notification On UI(Toast)
        /// </summary>
        public static void ShowNotificationOnUI(Activity newActivity, string notification)
        {
            // Same flow as the overload above, but it uses the activity the caller passes in
            // instead of the shared MainStartActivity. A null activity means nothing is shown.
            try
            {
                if (newActivity != null)
                {
                    newActivity.RunOnUiThread(() =>
                    {
                        try
                        {
                            Toast.MakeText(newActivity.ApplicationContext, notification, ToastLength.Long).Show();
                        }
                        catch (Exception ex)
                        {
                            string message = "Error in SELDANOR.MobileApps.Services.Hybrid.InterfaceService.ShowNotificationOnUI (RunOnUiThread): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                            BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
                        }
                    }
                    );
                }
            }
            catch (Exception ex)
            {
                string message = "Error in SELDANOR.MobileApps.Services.Hybrid.InterfaceService.ShowNotificationOnUI: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Function for data transfer to UI
        /// </summary>
        /// <param name="broadcastReceiverObject"></param>
        public static void SendDataToUI(BroadcastReceiverObject broadcastReceiverObject)
        {
            try
            {
                if (broadcastReceiverObject != null)
                {
                    string viewInterface = string.Empty;
                    // Module is a plain int compared against the enum casts. Example: a Module
                    // equal to (int)Calendar calls CalendarViewModel.UpdateFragment and records
                    // "Calendar". Any value outside the three cases updates nothing and leaves
                    // viewInterface empty.
                    switch (broadcastReceiverObject.Module)
                    {
                        case (int)(ClientEnums.Service_UI_Area.Messages):
                            MessagesViewModel.UpdateFragment(broadcastReceiverObject);
                            viewInterface = (ClientEnums.Service_UI_Area.Messages).ToString();
                            break;
                        case (int)(ClientEnums.Service_UI_Area.Addresses):
                            AdressesViewModel.UpdateFragment(broadcastReceiverObject);
                            viewInterface = (ClientEnums.Service_UI_Area.Addresses).ToString();
                            break;
                        case (int)(ClientEnums.Service_UI_Area.Calendar):
                            CalendarViewModel.UpdateFragment(broadcastReceiverObject);
                            viewInterface = (ClientEnums.Service_UI_Area.Calendar).ToString();
                            break;
                    }
                    // The log is written even when no case matched. The descriptive text is passed
                    // as the log tag and the timestamp as the message.
                    Android.Util.Log.Info("System5 UI - " +
                      "SELDANOR.MobileApps.Services.Hybrid.InterfaceService.SendDataToUI" + ": " +
                      "Data transfer event (View Interface)" + viewInterface + ")", DateTime.Now.ToString());
                }
            }
            catch (Exception ex)
            {
                string message = "Error in SELDANOR.MobileApps.Services.Hybrid.InterfaceService.SendDataToUI: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// Resets the editor's state for a new message whether or not a fragment is given. Only a
        /// non-null fragment also switches the action bar tab.
        /// </summary>
        public static void CreateNewMail(Fragment fragment)
        {
            try
            {
                // If BaseSystemData.DeviceData is null, reading IndividualMessages throws. The
                // catch then reports it, and IsNewMessage is left unset.
                EditorViewModel.CreateNewBaseMessage();
                EditorViewModel.IndividualRcpt = BaseSystemData.DeviceData.IndividualMessages;
                EditorViewModel.IsNewMessage = true;
                if (fragment != null)
                {
                    // These two editor flags are set only when a calling fragment exists, so a
                    // null fragment leaves them at their previous values.
                    EditorViewModel.PreventOverrideMessage = true;
                    EditorViewModel.CalledFragment = fragment;
                    ActionBar.Tab tab = null;
                    int hash;
                    // The tab to select is the one whose Tag equals 3.
                    hash = 3;
                    for (int index = 0; index < fragment.Activity.ActionBar.TabCount; index++)
                    {
                        ActionBar.Tab setTab = fragment.Activity.ActionBar.GetTabAt(index);
                        // The first tab with a matching tag wins. If the tag cannot be cast to
                        // int, the exception ends the loop and goes to the catch below.
                        if ((int)setTab.Tag == hash)
                        {
                            tab = setTab;
                            break;
                        }
                    }
                    // If no tab matches, the editor state above is still set, but the visible tab
                    // stays where it was.
                    if (tab != null)
                    {
                        fragment.Activity.ActionBar.SelectTab(tab);
                    }
                }
            }
            catch (Exception ex)
            {
                string message = "Error in SELDANOR.MobileApps.Services.Hybrid.InterfaceService.CreateNewMail: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        #endregion
    }
}
