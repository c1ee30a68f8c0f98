using System;

using Android.App;
using Android.Widget;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Content.Res;
using Android.Graphics;

using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Utils;

namespace SELDANOR.MobileApps.UI.Controls
{
    /// <summary>
    /// This class is used to call default Button controls which are required throughout the RS Mobile Apps
    /// </summary>
    public static class RS_Button
    {
        /// <summary>
        /// This C# method is used to inflate the default Material IconText Button UI Control
        /// </summary>
        /// <param name="fragment">The fragment being used to create the Material IconText Button UI Control</param>
        /// <returns>Returns the default Material IconText Button UI Control view</returns>
        public static View CreateButtonView(Fragment fragment)
        {
            // Stays null on failure; the error is reported and null is returned to the caller.
            View buttonView = null;

            try
            {
                // Inflated without a parent, so the caller must add the view to a container
                // itself.
                buttonView = fragment.Activity.LayoutInflater.Inflate(Resource.Layout.RS_UI_Control_Button, null);
            }
            catch (Exception CreateButtonViewException)
            {
                string _errorMessage = "Error in RS.MobileApps.UI.Controls.RS_Button.CreateButtonView: " + CreateButtonViewException.Message + System.Environment.NewLine + CreateButtonViewException.StackTrace; 
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(_errorMessage, true);
            }

            return buttonView;
        }
    }
}
