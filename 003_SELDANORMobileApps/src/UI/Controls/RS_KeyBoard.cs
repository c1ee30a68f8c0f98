/*
 * Shows or hides the soft keyboard for a given view through the activity's InputMethodManager.
 * Both methods do nothing when either argument is null, and they log any exception instead of
 * throwing.
 */
using System;


using Android.App;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;


using SELDANOR.MobileApps.Data.Base;

namespace SELDANOR.MobileApps.UI.Controls
{
    public static class RS_KeyBoard
    {
        public static void ShowKeyboard(Activity activity, View boundView)
        {
            try
            {
                if (activity != null && boundView!=null)
                {
                    // Focus is requested before the forced ShowSoftInput. That call is followed by
                    // a forced toggle, which runs on every call.
                    boundView.RequestFocus();
                    InputMethodManager inputMethodManager = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
                    inputMethodManager.ShowSoftInput(boundView, ShowFlags.Forced);
                    inputMethodManager.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.ImplicitOnly);
                }
            }
            catch (Exception e)
            {
                String info = "Error in SELDANOR.MobileApps.UI.Controls.RS_KeyBoard.ShowKeyboard: "+ e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(info, true);
            }
        }

        public static void HideKeyboard(Activity activity, View boundView)
        {
            try
            {
                if (activity != null && boundView != null)
                {
                    // Focus moves to the view even though the keyboard is being hidden.
                    boundView.RequestFocus();
                    InputMethodManager inputMethodManager = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
                    // Hides the keyboard attached to the view's window, found through its window
                    // token. Flag 0 passes no extra hide options.
                    inputMethodManager.HideSoftInputFromWindow(boundView.WindowToken, 0);
                }
            }
            catch (Exception e)
            {
                String info = "Error in SELDANOR.MobileApps.UI.Controls.RS_KeyBoard.HideKeyboard: "+ e.Message + System.Environment.NewLine + e.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(info, true);
            }
        }
    }
}
