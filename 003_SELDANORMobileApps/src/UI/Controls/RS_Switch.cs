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
    /// This class is used to call default Switch controls which are required throughout the RS Mobile Apps
    /// </summary>
    public static class RS_Switch
    {
        /// <summary>
        /// This C# method is used to inflate the default Switch UI Control
        /// </summary>
        /// <param name="fragment">The fragment being used to create the Switch UI Control</param>
        /// <returns>Returns the default Switch UI Control view</returns>
        public static View CreateSwitchView(Fragment fragment)
        {
            // Stays null on failure.
            View switchView = null;

            try
            {
                // Inflated without a parent; the caller attaches the view.
                switchView = fragment.Activity.LayoutInflater.Inflate(Resource.Layout.RS_UI_Control_Switch, null);
            }
            catch (Exception CreateSwitchViewException)
            {
                string _errorMessage = "Error in RS.MobileApps.UI.Controls.RS_Switch.CreateSwitchView: " + CreateSwitchViewException.Message + System.Environment.NewLine + CreateSwitchViewException.StackTrace; 
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(_errorMessage, true);
            }

            return switchView;
        }


        /// <summary>
        /// This C# method is used to inflate the change the current state on a passed in Switch component
        /// </summary>
        /// <param name="fragment">The fragment the component is part of</param>
        /// <param name="switchComponentId">The Switch component to update the state on</param>
        /// <param name="switchStatusComponentId">The Switch Status component to update the state on</param>
        /// <param name="toggleState">The state to change the component to</param>
        /// <returns>True/False to determine if the UI was updated or not to send to the calling function</returns>
        public static bool ChangeStateOnSwitch(Fragment fragment, int switchComponentId, int switchStatusComponentId, bool toggleState)
        {
            // Stays false if the call throws; the inner method also reports its own exceptions and
            // does not rethrow.
            bool switchChanged = false;

            try
            {
                // Null texts keep the status text unchanged, and the switch is treated as enabled.
                switchChanged = ChangeStateOnSwitch(fragment, switchComponentId, switchStatusComponentId, toggleState, null, null);
            }
            catch (Exception ChangeStateOnSwitchException)
            {
                string _errorMessage = "Error in RS.MobileApps.UI.Controls.RS_Switch.ChangeStateOnComponent: " + ChangeStateOnSwitchException.Message + System.Environment.NewLine + ChangeStateOnSwitchException.StackTrace; 
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(_errorMessage, true);
            }

            return switchChanged;
        }


        /// <summary>
        /// This C# method is used to inflate the change the current state on a passed in Switch component
        /// </summary>
        /// <param name="fragment">The fragment the component is part of</param>
        /// <param name="switchComponentId">The Switch component to update the state on</param>
        /// <param name="switchStatusComponentId">The Switch Status component to update the state on</param>
        /// <param name="toggleState">The state to change the component to</param>
        /// <param name="isSwitchEnabled">Should the switch be enabled or disabled</param>
        /// <returns>True/False to determine if the UI was updated or not to send to the calling function</returns>
        public static bool ChangeStateOnSwitch(Fragment fragment, int switchComponentId, int switchStatusComponentId, bool toggleState, bool isSwitchEnabled)
        {
            // Stays false on failure.
            bool switchChanged = false;

            try
            {
                // Passing null for both texts leaves the status text as it is.
                switchChanged = ChangeStateOnSwitch(fragment, switchComponentId, switchStatusComponentId, toggleState, null, null, isSwitchEnabled);
            }
            catch (Exception ChangeStateOnSwitchException)
            {
                string _errorMessage = "Error in RS.MobileApps.UI.Controls.RS_Switch.ChangeStateOnComponent: " + ChangeStateOnSwitchException.Message + System.Environment.NewLine + ChangeStateOnSwitchException.StackTrace; 
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(_errorMessage, true);
            }

            return switchChanged;
        }


        /// <summary>
        /// This C# method is used to inflate the change the current state on a passed in Switch component
        /// </summary>
        /// <param name="fragment">The fragment the component is part of</param>
        /// <param name="switchComponentId">The Switch component to update the state on</param>
        /// <param name="switchStatusComponentId">The Switch Status component to update the state on</param>
        /// <param name="toggleState">The state to change the component to</param>
        /// <param name="textOn">The Switch selected Status text view update</param>
        /// <param name="textOff">The Switch not selected Status text view update</param>
        /// <returns>True/False to determine if the UI was updated or not to send to the calling function</returns>
        public static bool ChangeStateOnSwitch(Fragment fragment, int switchComponentId, int switchStatusComponentId, bool toggleState, 
            string textOn, string textOff)
        {
            // Stays false on failure.
            bool switchChanged = false;

            try
            {
                // Passing true for isSwitchEnabled means a checked switch gets the primary colour.
                switchChanged = ChangeStateOnSwitch(fragment, switchComponentId, switchStatusComponentId, toggleState, textOn, textOff, true);
            }
            catch (Exception ChangeStateOnSwitchException)
            {
                string _errorMessage = "Error in RS.MobileApps.UI.Controls.RS_Switch.ChangeStateOnComponent: " + ChangeStateOnSwitchException.Message + System.Environment.NewLine + ChangeStateOnSwitchException.StackTrace; 
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(_errorMessage, true);
            }

            return switchChanged;
        }


        /// <summary>
        /// This C# method is used to inflate the change the current state on a passed in Switch component
        /// </summary>
        /// <param name="fragment">The fragment the component is part of</param>
        /// <param name="switchComponentId">The Switch component to update the state on</param>
        /// <param name="switchStatusComponentId">The Switch Status component to update the state on</param>
        /// <param name="toggleState">The state to change the component to</param>
        /// <param name="textOn">The Switch selected Status text view update</param>
        /// <param name="textOff">The Switch not selected Status text view update</param>
        /// <param name="isSwitchEnabled">Should the switch be enabled or disabled</param>
        /// <returns>True/False to determine if the UI was updated or not to send to the calling function</returns>
        public static bool ChangeStateOnSwitch(Fragment fragment, int switchComponentId, int switchStatusComponentId, bool toggleState, 
            string textOn, string textOff, bool isSwitchEnabled)
        {
            // Becomes true only when both the switch and the status view are found. A missing
            // status view still updates the switch but returns false.
            bool switchChanged = false;

            try
            {
                // fragment.View is null before the fragment's view exists. The resulting exception
                // is reported, and false is returned.
                Switch _switch = fragment.View.FindViewById<Switch>(switchComponentId);
                TextView _switchStatus = fragment.View.FindViewById<TextView>(switchStatusComponentId);

                if (_switch != null)
                {
                    // Setting Checked fires any CheckedChange handler the caller attached, before
                    // the colours below are applied.
                    _switch.Checked = toggleState;

                    // A checked but disabled switch takes the off branch, so it looks the same as
                    // an unchecked one.
                    if (_switch.Checked && isSwitchEnabled)
                    {
                        Color switchOnColour = DataUtil.GetAndroidColorByHexId(fragment.Activity, Resource.Color.colorPrimary);
                        // SrcAtop tints the switch drawables directly. The tint stays on the
                        // drawable until a later call changes it, so both branches always set a
                        // colour.
                        _switch.ThumbDrawable.SetColorFilter(switchOnColour, PorterDuff.Mode.SrcAtop);
                        _switch.TrackDrawable.SetColorFilter(switchOnColour, PorterDuff.Mode.SrcAtop);

                        if (_switchStatus != null)
                        {
                            _switchStatus.SetTextColor(DataUtil.GetAndroidColorByHexId(fragment.Activity, Resource.Color.colorPrimary));
                            _switchStatus.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);

                            switchChanged = true;
                        }
                    }
                    else
                    {
                        Color switchOffColour = DataUtil.GetAndroidColorByHexId(fragment.Activity, Resource.Color.colorPrimaryLight);
                        _switch.ThumbDrawable.SetColorFilter(switchOffColour, PorterDuff.Mode.SrcAtop);
                        _switch.TrackDrawable.SetColorFilter(switchOffColour, PorterDuff.Mode.SrcAtop);

                        if (_switchStatus != null)
                        {
                            _switchStatus.SetTextColor(DataUtil.GetAndroidColorByHexId(fragment.Activity, Resource.Color.colorDarkGrey));
                            _switchStatus.SetTypeface(null, Android.Graphics.TypefaceStyle.Normal);

                            switchChanged = true;
                        }
                    }

                    // Only a non-empty text replaces the status label; null or empty keeps the
                    // current text.
                    if (_switch.Checked)
                    {
                        if (!string.IsNullOrEmpty(textOn))
                        {
                            // This is not null-checked. A missing status view throws here whenever
                            // textOn is given, and the error is reported after the colours were
                            // already applied.
                            _switchStatus.Text = textOn;
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(textOff))
                        {
                            _switchStatus.Text = textOff;
                        }
                    }
                }
            }
            catch (Exception ChangeStateOnSwitchException)
            {
                string _errorMessage = "Error in RS.MobileApps.UI.Controls.RS_Switch.ChangeStateOnComponent: " + ChangeStateOnSwitchException.Message + System.Environment.NewLine + ChangeStateOnSwitchException.StackTrace; 
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(_errorMessage, true);
            }

            return switchChanged;
        }


    }
}
