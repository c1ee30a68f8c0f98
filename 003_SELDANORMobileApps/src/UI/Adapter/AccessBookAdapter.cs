using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileData.DataObjects.Books;
using System;
using System.Collections.Generic;

namespace SELDANOR.MobileApps.UI.Adapter
{
    /// <summary>
    /// Access book adapter
    /// </summary>
    public class AccessBookAdapter : BaseAdapter<IAccessBook>
    {
        /// <summary>
        /// This is held by reference. Changes need NotifyDataSetChanged to show.
        /// </summary>
        private List<IAccessBook> accessBooks;
        private Activity context;

        /// <summary>
        /// Initializes a new instance of the AccessBookAdapter class.
        /// </summary>
        /// <param name="context">Provider the current context.</param>
        /// <param name="accessBooks">Access books.</param>
        public AccessBookAdapter(Fragment context, List<IAccessBook> accessBooks)
        {
            this.context = context.Activity;
            this.accessBooks = accessBooks;
        }

        #region Functions
        public override IAccessBook this[int position] {
            get { return accessBooks[position]; }
        }

        public override int Count {
            get { return accessBooks.Count; }
        }

        /// <summary>
        /// The position is used as the id, so ids are not stable.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
        #endregion

        /// <summary>
        /// Overriden to provide an associated View for every item within a layout.
        /// </summary>
        /// <param name="position">Position of the chosen item.</param>
        /// <param name="convertView">Converted view.</param>
        /// <param name="parent">Container to hold the view.</param>
        /// <returns>Styled View.</returns>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            if (view == null) 
            { // no view to re-use, create new
                // This is the platform one-line layout, whose text view is Text1.
                view = context.LayoutInflater.Inflate(Android.Resource.Layout.SimpleListItem1, null);
            }

            try
            {
                // The text comes from the book's Name() method, so each IAccessBook type supplies
                // its own label.
                view.FindViewById<TextView>(Android.Resource.Id.Text1).Text = accessBooks[position].Name();
            }
            catch (Exception ex)
            {
                // Unlike the other adapters, this report has no stack trace.
                string message = "Error in SELDANOR.MobileApps.UI.Adapter.AccessBookAdapter.GetView: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return view;
        }
    }
}
