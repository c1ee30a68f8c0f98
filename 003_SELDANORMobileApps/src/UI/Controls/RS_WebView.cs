/*
 * Wraps an Android Context so that ShowToast can display a short-duration toast message with it.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Webkit;

namespace SELDANOR.MobileApps.UI.Controls
{
    public class RS_WebView
    {
        /// <summary>
        /// Public and settable, so the toast uses whichever context is set when ShowToast runs.
        /// </summary>
        public Context WebView_Context;

        public RS_WebView(Context context)
        {
            this.WebView_Context = context;
        }

        /// Show a toast
        public void ShowToast(string toast)
        {
            Toast.MakeText(this.WebView_Context, toast, ToastLength.Short).Show();
        }
    }
}
