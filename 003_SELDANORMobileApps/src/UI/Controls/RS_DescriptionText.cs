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
    /// This class is used to call default EditText controls which are required throughout the RS Mobile Apps
    /// </summary>
    public static class RS_DescriptionText
    {
        /// <summary>
        /// This C# method is used to inflate the default Description Text UI Control
        /// </summary>
        /// <param name="fragment">The fragment being used to create the Description Text UI Control</param>
        /// <returns>Returns the default Description Text UI Control view</returns>
        public static View CreateDescriptionTextView(Fragment fragment)
        {
            // Stays null if the fragment is detached or inflation fails.
            View textView = null;

            try
            {
                // fragment.Activity is null while the fragment is detached. The resulting
                // exception is reported here, and null is returned.
                textView = fragment.Activity.LayoutInflater.Inflate(Resource.Layout.RS_UI_Control_Description_Text, null);
            }
            catch (Exception CreateDescriptionTextViewException)
            {
                string _errorMessage = "Error in RS.MobileApps.UI.Controls.RS_DescriptionText.CreateDescriptionTextView: " + CreateDescriptionTextViewException.Message + System.Environment.NewLine + CreateDescriptionTextViewException.StackTrace; 
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(_errorMessage, true);
            }

            return textView;
        }


        /// <summary>
        /// This C# method is used to inflate the Description Text With Clear UI Control
        /// which creates a Description Text control with a clear button
        /// </summary>
        /// <param name="activity">The activity used to inflate the UI Control</param>
        /// <returns>Returns a EditText view which will display the Description Text control with a Clear Button</returns>
        public static View CreateDescriptionTextClearView(Activity activity)
        {
            // Stays null on failure. The activity overloads in this class have the same contract
            // as the fragment ones.
            View textView = null;

            try
            {
                // Inflated without a parent. Layout parameters from the XML root only apply once
                // the caller adds the view to a container.
                textView = activity.LayoutInflater.Inflate(Resource.Layout.RS_UI_Control_Description_Text_With_Clear, null);
            }
            catch (Exception CreateDescriptionTextClearViewException)
            {
                string _errorMessage = "Error in RS.MobileApps.UI.Controls.RS_DescriptionText.CreateDescriptionTextClearView: " + CreateDescriptionTextClearViewException.Message + System.Environment.NewLine + CreateDescriptionTextClearViewException.StackTrace; 
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(_errorMessage, true);
            }

            return textView;
        }


        /// <summary>
        /// This C# method is used to inflate the Text Actions UI Control
        /// which creates a Text View with an Action option
        /// </summary>
        /// <param name="activity">The activity used to inflate the UI Control</param>
        /// <returns>Returns a Text View which will Text View with an Action options</returns>
        public static View CreateTextActionsView(Activity activity)
        {
            // Stays null on failure.
            View textView = null;

            try
            {
                textView = activity.LayoutInflater.Inflate(Resource.Layout.RS_UI_Control_Text_Actions, null);
            }
            catch (Exception CreateDescriptionTextActionsViewException)
            {
                string _errorMessage = "Error in RS.MobileApps.UI.Controls.RS_DescriptionText.CreateTextActionsView: " + CreateDescriptionTextActionsViewException.Message + System.Environment.NewLine + CreateDescriptionTextActionsViewException.StackTrace; 
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(_errorMessage, true);
            }

            return textView;
        }


        /// <summary>
        /// This C# method is used to inflate the Description Text With Expander UI Control
        /// which creates a Description Text control with an expander control to expand and collapse the layout
        /// </summary>
        /// <param name="fragment">The fragment used to inflate the UI Control</param>
        /// <returns>Returns a Description Text view which will display the Description Text control with an expander control</returns>
        public static View CreateDescriptionTextWithExpanderView(Fragment fragment)
        {
            // Stays null on failure.
            View textView = null;

            try
            {
                textView = fragment.Activity.LayoutInflater.Inflate(Resource.Layout.RS_UI_Control_Description_Text_With_Expander, null);
            }
            catch (Exception CreateDescriptionTextWithExpanderViewException)
            {
                string _errorMessage = "Error in RS.MobileApps.UI.Controls.RS_DescriptionText.CreateDescriptionTextWithExpanderView: " + CreateDescriptionTextWithExpanderViewException.Message + System.Environment.NewLine + CreateDescriptionTextWithExpanderViewException.StackTrace; 
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(_errorMessage, true);
            }

            return textView;
        }


        /// <summary>
        /// This C# method is used to inflate the DescriptionText with Spinner UI Control
        /// which creates a Description Text container which contains a MultiSelect Spinner
        /// </summary>
        /// <param name="fragment">The fragment being used to create the UI Control</param>
        /// <returns>Returns the container control to append the DescriptionText and MultiSelect Spinner</returns>
        public static View CreateDescriptionSpinnerView(Fragment fragment)
        {
            // Stays null on failure.
            View textView = null;

            try
            {
                // This inflates the same plain Description Text layout as
                // CreateDescriptionTextView, so the two methods return equivalent views.
                textView = fragment.Activity.LayoutInflater.Inflate(Resource.Layout.RS_UI_Control_Description_Text, null);
            }
            catch (Exception CreateDescriptionSpinnerViewException)
            {
                string _errorMessage = "Error in RS.MobileApps.UI.Controls.RS_DescriptionText.CreateDescriptionSpinnerView: " + CreateDescriptionSpinnerViewException.Message + System.Environment.NewLine + CreateDescriptionSpinnerViewException.StackTrace; 
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(_errorMessage, true);
            }

            return textView;
        }


        /// <summary>
        /// This C# method is used to inflate the DescriptionText with Selector UI Control
        /// which creates a Description Text container which contains a Material Icon Text Selector
        /// </summary>
        /// <param name="fragment">The fragment being used to create the UI Control</param>
        /// <returns>Returns the container control to append the DescriptionText and Material Icon Text Selector</returns>
        public static View CreateDescriptionSelectorView(Fragment fragment)
        {
            // Stays null on failure.
            View textView = null;

            try
            {
                // Uses the single-title layout, unlike the spinner variant above.
                textView = fragment.Activity.LayoutInflater.Inflate(Resource.Layout.RS_UI_Control_Description_Text_With_Single_Title, null);
            }
            catch (Exception CreateDescriptionSelectorViewException)
            {
                string _errorMessage = "Error in RS.MobileApps.UI.Controls.RS_DescriptionText.CreateDescriptionSelectorView: " + CreateDescriptionSelectorViewException.Message + System.Environment.NewLine + CreateDescriptionSelectorViewException.StackTrace; 
                Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(_errorMessage, true);
            }

            return textView;
        }
    }
}
