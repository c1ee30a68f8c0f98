/*
 * Shows InfoLogs entries as rows of creation date, creation time and message, from a list handed
 * over with a fragment. GetView fills the three text views of a reused or newly inflated row,
 * reports any error through BaseSystemData.ExceptionLayer and still returns the view.
 */
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;
using System;
using System.Collections.Generic;

namespace SELDANOR.MobileApps.UI.Adapter
{
    public class InfoLogGridAdapter : BaseAdapter<InfoLogs>
    {
        //protected data members
         private List<InfoLogs> infoLogsData;
        private Activity context;

        public override InfoLogs this[int position]
        {
            get
            {
                return infoLogsData[position];
            }
        }

        public override Int32 Count
        {
            get
            {
                return infoLogsData.Count;
            }
        }

        //public methods
        public InfoLogGridAdapter(Fragment context, List<InfoLogs> infoLogs)
            : base()
        {
            // Only the fragment's Activity is stored, read once here; its LayoutInflater creates
            // every new row.
            this.context = context.Activity;
            this.infoLogsData = infoLogs;
        }

        /// <summary>
        /// The position doubles as the item ID.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView; // re-use an existing view, if one is available
            if (view == null) // otherwise create a new one
                view = context.LayoutInflater.Inflate(Resource.Layout.diag_infolog_entry, null);

            try
            {
                // Date and time are both taken from CreationDate but formatted separately, using
                // the current culture's short date and long time patterns.
                view.FindViewById<TextView>(Resource.Id.txt_infoLog_date).Text = this.infoLogsData[position].CreationDate.ToShortDateString();
                view.FindViewById<TextView>(Resource.Id.txt_infoLog_time).Text = this.infoLogsData[position].CreationDate.ToLongTimeString();
                view.FindViewById<TextView>(Resource.Id.txt_infoLog_message).Text = this.infoLogsData[position].InfoMessage;
            }
            catch (Exception ex)
            {
                String message = "Error in SELDANOR.MobileApps.UI.Adapter.InfoLogGridAdapter.GetView: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return view;
        }
    }
}
