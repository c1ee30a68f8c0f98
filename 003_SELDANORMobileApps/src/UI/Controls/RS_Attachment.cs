/*
 * Inflates the attachment layout through the given fragment's activity and returns the view,
 * reporting any failure through the shared exception layer instead of throwing.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using SELDANOR.MobileData.Enums;
using SELDANOR.MobileData.Base;
using SELDANOR.MobileData.DataObjects.Client;
using SELDANOR.MobileData.DataObjects.Config;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileApps.UI.Adapter;
using SELDANOR.MobileApps.Data.Base;

namespace SELDANOR.MobileApps.UI.Controls
{
    /// <summary>
    /// Attachment factory.
    /// </summary>
    public static class RS_Attachment
    {
        /// <summary>
        /// Creates attachment view visual component.
        /// </summary>
        /// <param name="fragment">SELDANOR fragment reference.</param>
        /// <returns>View RS_Attachment_MainForm</returns>
        public static View CreateAttachmentView(Android.App.Fragment fragment)
        {
            View view_ = null;
            try
            {
                // The view is inflated with no parent, so the caller must attach it. A fragment
                // without an activity throws here and ends up in the catch.
                view_ = fragment.Activity.LayoutInflater.Inflate(Resource.Layout.RS_Attachment, null);
            }
            catch (Exception exception_)
            {
                string message_ = "Error in SELDANOR.MobileApps.UI.Controls.RS_Attachment.CreateAttachmentView: " + exception_.Message + Environment.NewLine + exception_.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message_, true);
            }
            // This is null whenever inflation failed, so callers must check it before use.
            return view_;
        }
    }
}
