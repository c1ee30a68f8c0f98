/*
 * Lists SendGroup entries with the group name in bold and its address beside it, in the same row
 * layout as the communication number list with its instruction area hidden. Row colour in GetView
 * comes from the selection alone: light gray for the entry whose ID matches the group given to the
 * three-argument constructor, transparent for every other row. Errors are reported through
 * BaseSystemData.ExceptionLayer and the view is returned either way.
 */
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileData.DataObjects.Groups;
using System;
using System.Collections.Generic;

namespace SELDANOR.MobileApps.UI.Adapter
{
    public class SendGroupListViewAdapter : BaseAdapter<SendGroup>
    {
        //protected data members
        private List<SendGroup> sendGroupList;
        /// <summary>
        /// Null when the two-argument constructor is used, in which case every row is transparent.
        /// </summary>
        private SendGroup selectedSendGroup;

        private Activity context;
        public override SendGroup this[int position]
        {
            get
            {
                // Direct list access; a position outside the list throws
                // ArgumentOutOfRangeException.
                return sendGroupList[position];
            }
        }

        public override Int32 Count
        {
            get
            {
                return sendGroupList.Count;
            }
        }

        //public methods
        public SendGroupListViewAdapter(Fragment context, List<SendGroup> sendGroupList)
            : base()
        {
            // Only the fragment's Activity is kept, for its LayoutInflater in GetView.
            this.context = context.Activity;
            this.sendGroupList = sendGroupList;
        }

        public SendGroupListViewAdapter(Fragment context, List<SendGroup> sendGroupList, SendGroup selectedSendGroup)
            : base()
        {
            this.context = context.Activity;
            this.sendGroupList = sendGroupList;
            this.selectedSendGroup = selectedSendGroup;
        }

        /// <summary>
        /// The position doubles as the item ID, so IDs follow the row, not the group.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView; // re-use an existing view, if one is available
            if (view == null) // otherwise create a new one
                view = context.LayoutInflater.Inflate(Resource.Layout.custom_send_grid_simple_address_listview_entry, null);

            try
            {
                RelativeLayout relativelayout_message_email_comm_instruction = view.FindViewById<RelativeLayout>(Resource.Id.relativelayout_message_email_comm_instruction);

                // Hidden on every call, since recycled rows share this layout and nothing in this
                // adapter shows the block.
                relativelayout_message_email_comm_instruction.Visibility = ViewStates.Gone;

                //set bold font for Name
                view.FindViewById<TextView>(Resource.Id.base_column_element).SetTypeface(null, TypefaceStyle.Bold);
                // Name and Address are set on every call so a reused row shows only the current
                // group's text.
                view.FindViewById<TextView>(Resource.Id.base_column_element).Text = sendGroupList[position].Name;
                view.FindViewById<TextView>(Resource.Id.second_column_element).Text = sendGroupList[position].Address;

                // The selected row is coloured here; any other row has its background cleared.
                view = this.SetBackroundColorToSelectedAddress(view, position);
            }
            catch (Exception ex)
            {
                String message = "Error in SendGroupListViewAdapter.GetView: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return view;
        }

        private View SetBackroundColorForEachRowInGridView(View view, Int32 position)
        {
            try
            {
                if(this.IsOdd(position))
                {
                    view.FindViewById<RelativeLayout>(Resource.Id.RelativeLayout_gridview).SetBackgroundColor(Color.ParseColor("#EEF7FA"));
                }
                else
                    view.FindViewById<RelativeLayout>(Resource.Id.RelativeLayout_gridview).SetBackgroundColor(Color.White);
            }
            catch(Exception ex)
            {
                String message = "Error in SendGroupListViewAdapter.SetBackroundColorForEachRowInGridView: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return view;
        }

        private Boolean IsOdd(Int32 value)
        {
            Boolean result = false;

            try
            {
                result = value % 2 != 0;
            }
            catch(Exception ex)
            {
                String message = "Error in SendGroupListViewAdapter.IsOdd: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return result;
        }

        /// <summary>
        /// Matches on ID; rows that do not match get a transparent background.
        /// </summary>
        private View SetBackroundColorToSelectedAddress(View view, Int32 position)
        {
            try
            {
                // The null check runs first and short-circuits, so with no selected group the ID
                // comparison never runs and the row falls to the else branch.
                if (this.selectedSendGroup != null && this.selectedSendGroup.ID == this.sendGroupList[position].ID)
                {
                    view.FindViewById<RelativeLayout>(Resource.Id.RelativeLayout_gridview).SetBackgroundColor(Color.LightGray);
                }
                else
                {
                    // Transparent, unlike white, lets whatever lies behind the row show through.
                    view.FindViewById<RelativeLayout>(Resource.Id.RelativeLayout_gridview).SetBackgroundColor(Color.Transparent);
                }
            }
            catch (Exception ex)
            {
                String message = "Error in SendGroupListViewAdapter.SetBackroundColorToSelectedAddress: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return view;
        }
    }
}
