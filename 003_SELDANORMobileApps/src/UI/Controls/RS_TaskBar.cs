/*
 * Shows a message in the main activity's task bar.
 */
using System;


using Android.App;
using Android.Views;
using Android.Widget;


using SELDANOR.MobileApps.Data.Base;

using Color = Android.Graphics.Color;


namespace SELDANOR.MobileApps.UI.Controls
{
    public static class RS_TaskBar
    {

       public static void SetInformationArea(Activity activity, string messageInformation)
        {
            try
            {
                if (activity != null)
                {
                    // The direct cast throws for an activity that is not a MainActivity. That
                    // exception is caught and logged, and nothing is shown.
                    MainActivity mainActivity = (MainActivity)activity;
                    if (mainActivity != null)
                    {
                        // The bar is made visible first, then updated with the message and null
                        // for the remaining four arguments.
                        mainActivity.SetVisibilityOnTaskBar(true);
                        mainActivity.UpdateTaskBarAndSetAction(messageInformation, null, null, null, null);
                    }
                }
            }
            catch (Exception e)
            {
                String info = "Error in SELDANOR.MobileApps.UI.Components.Task.RS_Bar.SetInformationArea: "+ e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(info, true);
            }
        }
    }
}
