/*
 * Shows ObjectRec records by Name in single-column grid rows, using the same header-row layout as
 * CommGroupGridAdapter and striping rows by position. GetView reuses or inflates the row, sets its
 * background, then its text; any exception is reported through BaseSystemData.ExceptionLayer and
 * the view is still returned.
 */
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileData.DataObjects.Workflow;
using System;
using System.Collections.Generic;

namespace SELDANOR.MobileApps.UI.Adapter
{
    public class ObjectRecGridAdapter : BaseAdapter<ObjectRec>
    {
        //protected data members
        private List<ObjectRec> objectRecords;
        private Activity context;

        public override ObjectRec this[int position]
        {
            get
            {
                return objectRecords[position];
            }
        }

        public override Int32 Count
        {
            get
            {
                return objectRecords.Count;
            }
        }

        //public methods
        public ObjectRecGridAdapter(Fragment context, List<ObjectRec> objectRecords)
            : base()
        {
            this.context = context.Activity;
            // Kept by reference; Count and the indexer read it live, so a null list makes them
            // throw.
            this.objectRecords = objectRecords;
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
                // Colour and name are written on every call, so a recycled row never shows data
                // from its previous position.
                view = SetBackroundColorForEachRowInGridView(view, position);
                view.FindViewById<TextView>(Resource.Id.base_column_element).Text = objectRecords[position].Name;
            }
            catch (Exception ex)
            {
                String message = "Error in SELDANOR.MobileApps.UI.Adapter.ObjectRecGridAdapter.GetView: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return view;
        }

        /// <summary>
        /// DataUtil.IsOdd decides the stripe: positions it reports as odd get the light tint, the
        /// rest white, and both branches set a colour so reused views are repainted.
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
                String message = "Error in SELDANOR.MobileApps.UI.Adapter.ObjectRecGridAdapter.SetBackroundColorForEachRowInGridView: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return view;
        }
    }
}
