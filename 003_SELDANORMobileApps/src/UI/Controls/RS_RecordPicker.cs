/*
 * Inflates the record selector and record insert layouts and hides the parts the caller turns off.
 * Hidden parts are set to Gone, so they take no space in the layout. Both methods log the error
 * and return null when inflation fails.
 */
using System;


using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;


using SELDANOR.MobileApps.Data.Base;


using SELDANOR.MobileData.DataObjects.Books;

namespace SELDANOR.MobileApps.UI.Controls
{
    public class RS_RecordPicker
    {

        /// <summary>
        /// showSearchDialog false hides the rs_DataView container. showOK and showCancel control
        /// add_button and cancel_button.
        /// </summary>
        public static View CreateRecordSelectorView(Activity activity, bool showOK, bool showCancel, bool showSearchDialog)
        {
            View view = null;
            try
            {
                // Inflated without a parent. If a later step fails, such as a view ID not being
                // found, the partly configured view is still returned after logging.
                view = activity.LayoutInflater.Inflate(Resource.Layout.RS_RecordSelectorView, null);
                if (!showSearchDialog)
                {
                    view.FindViewById<RelativeLayout>(Resource.Id.rs_DataView).Visibility = ViewStates.Gone;
                }

                if (!showOK)
                {
                    view.FindViewById<Button>(Resource.Id.add_button).Visibility = ViewStates.Gone;
                }

                if (!showCancel)
                {
                    view.FindViewById<Button>(Resource.Id.cancel_button).Visibility = ViewStates.Gone;
                }
            }
            catch (Exception e)
            {
                String info = "Error in SELDANOR.MobileApps.UI.Controls.RS_RecordPicker.CreateRecordSelectorView: " + e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(info, true);
            }
            return view;
        }

    

        /// <summary>
        /// Follows the same pattern for the insert form, where showOK and showCancel control
        /// SaveFromForm_Button and CancelFromForm_Button.
        /// </summary>
        public static View CreateRecordInsertView(Activity activity, bool showOK, bool showCancel)
        {
            View view = null;
            try
            {
                view = activity.LayoutInflater.Inflate(Resource.Layout.RS_RecordInsertView, null);

                if (!showOK)
                {
                    view.FindViewById<Button>(Resource.Id.SaveFromForm_Button).Visibility = ViewStates.Gone;
                }

                if (!showCancel)
                {
                    view.FindViewById<Button>(Resource.Id.CancelFromForm_Button).Visibility = ViewStates.Gone;
                }
            }
            catch (Exception e)
            {
                String info = "Error in SELDANOR.MobileApps.UI.Controls.RS_RecordPicker.CreateRecordInsertView: " + e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(info, true);
            }
            return view;
        }
    }
}
