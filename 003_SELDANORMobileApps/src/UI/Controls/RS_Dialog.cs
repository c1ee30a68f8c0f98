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
using SELDANOR.MobileApps.UI;

namespace SELDANOR.MobileApps.UI.Controls
{
    /// <summary>
    /// This class is used to call default Dialog controls which are required throughout the RS Mobile Apps
    /// </summary>
    public static class RS_Dialog
    {
        /// <summary>
        /// This C# method is used to inflate the main dialog control to display any dialog messages
        /// </summary>
        /// <param name="activity">The non-fragment activity that contains the calls to generate the dialog</param>
        /// <param name="dialogView">The dialog view to set into the dialog</param>
        /// <returns>Returns the main dialog as set of the dialog view</returns>
        public static Dialog CreateMainDialog(Activity activity, View dialogView)
        {
            // Stays null on failure, which makes the callers' Show throw inside their own catch
            // blocks.
            Dialog mainDialog = null;

            try
            {
                // The activity must still be running, or the later Show fails.
                var _dialogBuilder = new AlertDialog.Builder(activity);
                _dialogBuilder.SetView(dialogView);
                mainDialog = _dialogBuilder.Create();

                // This blocks dismissal by an outside tap, but the back key still cancels the
                // dialog.
                mainDialog.SetCanceledOnTouchOutside(false);
            }
            catch (Exception CreateMainDialogException)
            {
                string _errorMessage = "Error in RS.MobileApps.UI.Controls.RS_Dialog.CreateMainDialog: " + CreateMainDialogException.Message + System.Environment.NewLine + CreateMainDialogException.StackTrace; 
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(_errorMessage, true);
            }

            return mainDialog;
        }

    }
}
