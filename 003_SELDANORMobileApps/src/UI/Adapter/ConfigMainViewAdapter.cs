using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using SELDANOR.MobileApps.Data.Base;

namespace SELDANOR.MobileApps.UI.Adapter
{
    /// <summary>
    /// Adapter for update ConfigMainView
    /// </summary>
    public class ConfigMainViewAdapter : BaseAdapter<string>
    {
        /// <summary>
        /// These are book keys. Known keys are shown with readable labels in SetText.
        /// </summary>
        private List<string> userConfigBooks;
        private Activity context;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context"></param>
        /// <param name="userConfigBooks"></param>
        public ConfigMainViewAdapter(Fragment context, List<string> userConfigBooks)
        {
            this.context = context.Activity;
            this.userConfigBooks = userConfigBooks;
        }

        /// <summary>
        /// This Method returns a item at its position 
        /// </summary>
        public override string this[int position] {
            get { return userConfigBooks[position]; }
        }

        /// <summary>
        /// This Method returns the number of Items in the List
        /// </summary>
        public override int Count {
            get { return userConfigBooks.Count; }
        }

        /// <summary>
        /// This Method returns the position of the specific item.
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// This Method returns the View (definition) for the position.
        /// </summary>
        /// <param name="position"></param>
        /// <param name="convertView"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView; // re-use an existing view, if one is available
            if (view == null) // otherwise create a new one
            {
                // This is a plain platform row. The text and colours are set in SetText.
                view = context.LayoutInflater.Inflate(Android.Resource.Layout.SimpleListItem1, null);
            }

            try
            {
                TextView textview = view.FindViewById<TextView>(Android.Resource.Id.Text1);
                // SetText reads the TextView itself, so the lookup above it is not used.
                SetText(view, position);
            }
            catch (Exception ex)
            {
                string message = "Error in ConfigMainViewAdapter.GetView: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return view;
        }

        /// <summary>
        /// This Method sets text to View and sets its colours
        /// </summary>
        /// <param name="view"></param>
        /// <param name="position"></param>
        private void SetText(View view, int position)
        {
            try
            {
                TextView textview = view.FindViewById<TextView>(Android.Resource.Id.Text1);
                // The raw key is set first and then replaced for the known keys. Unknown keys are
                // shown as they are.
                textview.Text = userConfigBooks[position];
                // The comparison is exact and case-sensitive, so "msgbooks" would show raw.
                if (userConfigBooks[position] == "MsgBooks")
                {
                    textview.Text = "Messages";
                }
                else if (userConfigBooks[position] == "AddrBooks")
                {
                    textview.Text = "Addresses";
                }
                else if (userConfigBooks[position] == "CalBooks")
                {
                    textview.Text = "Calendar";
                }
                else if (userConfigBooks[position] == "VslBooks")
                {
                    textview.Text = "Vessels";
                }
                else
                {
                    textview.Text = userConfigBooks[position];
                }
                // Colours are set on every call so recycled rows do not keep an old stripe.
                textview.SetTextColor(Color.Black);
                // Odd positions are light blue and even positions white, matching the other lists.
                if (IsOdd(position))
                {
                    textview.SetBackgroundColor(Color.ParseColor("#EEF7FA"));
                }
                else
                {
                    textview.SetBackgroundColor(Color.White);
                }
            }
            catch (Exception ex)
            {
                string message = "Error in ConfigMainViewAdapter.SetText: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
        }

        /// <summary>
        /// This Method check number if odd value
        /// </summary>
        /// <param name="value"></param>
        /// <returns>bool</returns>
        private bool IsOdd(int value)
        {
            bool isOdd = false;
            try
            {
                // For negative odd values, % gives -1, which is still not zero, so they are also
                // counted as odd.
                isOdd = value % 2 != 0;
            }
            catch (Exception ex)
            {
                string message = "Error in ConfigMainViewAdapter.IsOdd: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return isOdd;
        }
    }
}
