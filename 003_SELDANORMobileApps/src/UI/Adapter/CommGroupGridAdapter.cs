/*
 * Shows a list of CommGroup objects as single-column grid rows, each holding the group's Name on a
 * background that alternates between a light tint and white by row position. GetView reuses or
 * inflates the row, colours it, then writes the name; an error in either step is reported through
 * BaseSystemData.ExceptionLayer and the view is still returned.
 */
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileData.DataObjects.Groups;
using System;
using System.Collections.Generic;

namespace SELDANOR.MobileApps.UI.Adapter
{
    public class CommGroupGridAdapter : BaseAdapter<CommGroup>
    {
        //protected data members
        private List<CommGroup> commGroups;
        private Activity context;

        public override CommGroup this[int position]
        {
            get
            {
                return commGroups[position];
            }
        }

        public override Int32 Count
        {
            get
            {
                return commGroups.Count;
            }
        }

        //public methods
        public CommGroupGridAdapter(Activity context, List<CommGroup> commGroups)
            : base()
        {
            this.context = context;
            // The list is kept by reference and read live by Count and the indexer, so it has to
            // be non-null before the list view asks for rows.
            this.commGroups = commGroups;
        }

        public override long GetItemId(int position)
        {
            //returns the item's position within the adapter
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView; // re-use an existing view, if one is available
            if (view == null) // otherwise create a new one
                view = context.LayoutInflater.Inflate(Resource.Layout.single_right_column_header_gridview_entry, null);

            try
            {
                // Colour and text are both written on every call, so a recycled view never keeps
                // another row's background or name.
                view = SetBackroundColorForEachRowInGridView(view, position);
                view.FindViewById<TextView>(Resource.Id.base_column_element).Text = commGroups[position].Name;
            }
            catch (Exception ex)
            {
                String message = "Error in SELDANOR.MobileApps.UI.Adapter.CommGroupGridAdapter.GetView: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return view;
        }

        /// <summary>
        /// Rows whose position DataUtil.IsOdd reports as odd get the light tint and the rest white;
        /// both branches set a colour, so a reused view is always repainted for its new position.
        /// </summary>
        private View SetBackroundColorForEachRowInGridView(View view, Int32 position)
        {
            try
            {
                if (DataUtil.IsOdd(position))
                {
                    view.FindViewById<LinearLayout>(Resource.Id.gridHeaderRow).SetBackgroundColor(Color.ParseColor("#EEF7FA"));
                }
                else
                    view.FindViewById<LinearLayout>(Resource.Id.gridHeaderRow).SetBackgroundColor(Color.White);
            }
            catch (Exception ex)
            {
                String message = "Error in SELDANOR.MobileApps.UI.Adapter.CommGroupGridAdapter.SetBackroundColorForEachRowInGridView: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return view;
        }
    }
}
