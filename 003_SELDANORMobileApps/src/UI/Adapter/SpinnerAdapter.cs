using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using SELDANOR.MobileData.DataObjects.Client;
using SELDANOR.MobileData.DataObjects.Config;
using System.Collections.Generic;

namespace SELDANOR.MobileApps.UI.Adapter
{
    /// <summary>
    /// Spinner adapter.
    /// </summary>
    public class SpinnerForSystemConfigAdapter : BaseAdapter<SystemConfig>
    {
        /// <summary>
        /// The list is held by reference, so changes the caller makes to it show up on the next
        /// redraw, but only after NotifyDataSetChanged is called.
        /// </summary>
        private List<SystemConfig> systemConfig;
        private Activity context;

        /// <summary>
        /// Initializes a new instance of the SpinnerForSystemConfigAdapter class.
        /// </summary>
        /// <param name="context">Provider the current context.</param>
        /// <param name="systemConfig">Provider the spinner items.</param>
        public SpinnerForSystemConfigAdapter(Fragment context, List<SystemConfig> systemConfig) 
            : base()
        {
            // Only the hosting Activity is kept. If the fragment is not attached yet, Activity is
            // null and inflating a row will fail later.
            this.context = context.Activity;
            this.systemConfig = systemConfig;
        }

        /// <summary>
        /// An index outside 0 to Count minus 1 throws from the list indexer. Nothing here checks
        /// the range.
        /// </summary>
        public override SystemConfig this[int position] {
            get { return systemConfig[position]; }
        }
        public override int Count {
            get { return systemConfig.Count; }
        }
        /// <summary>
        /// The row id is the position, so ids are not stable across reordering and HasStableIds
        /// must stay false.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Overriden to provide an associated View for every item within a layout.
        /// </summary>
        /// <param name="position">Position of the chosen item.</param>
        /// <param name="convertView">Converted view.</param>
        /// <param name="parent">Container to hold the view.</param>
        /// <returns>Styled View.</returns>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Android hands back a recycled row when it has one. The name text is overwritten
            // every time so an old item's name never shows.
            View view = convertView;
            if (view == null)
            { // no view to re-use, create new
                view = context.LayoutInflater.Inflate(Resource.Layout.SimpleSpinnerItem, null);
            }

            // A null Name shows as an empty row rather than failing.
            view.FindViewById<TextView>(Resource.Id.SimpleSpinnerItem_Name).Text = systemConfig[position].Name;
            return view;
        }

        /// <summary>
        /// Design the spinner when a dropdown is selected.
        /// </summary>
        /// <param name="position">Position of the chosen item.</param>
        /// <param name="convertView">Converted view.</param>
        /// <param name="parent">Container to hold the view.</param>
        /// <returns></returns>
        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            // The dropdown uses the platform layout, whose TextView has the id Text1, not the
            // app's SimpleSpinnerItem id.
            View view = convertView;
            if (view == null)
            {
                // no view to re-use, create new
                view = context.LayoutInflater.Inflate(Android.Resource.Layout.SimpleSpinnerDropDownItem, null);
            }

            view.FindViewById<TextView>(Android.Resource.Id.Text1).Text = systemConfig[position].Name;
            return view;
        }
    }

    /// <summary>
    /// Spinner adapter.
    /// </summary>
    public class SpinnerAdapter : ArrayAdapter<string>
    {
        /// <summary>
        /// The same list is passed to the ArrayAdapter base, so Count and the base's item lookup
        /// read one shared list.
        /// </summary>
        private List<string> stringArray;
        private Activity context;

        /// <summary>
        /// Initializes a new instance of the SpinnerAdapter class.
        /// </summary>
        /// <param name="context">Provider the current context.</param>
        /// <param name="stringArray">Provider the spinner items.</param>
        public SpinnerAdapter(Fragment context, List<string> stringArray) 
            : base(context.Activity, Android.Resource.Layout.SimpleSpinnerDropDownItem, stringArray)
        {
            this.context = context.Activity;
            this.stringArray = stringArray;
        }
        /// <summary>
        /// This override reads the local reference. If the list is ever swapped instead of changed
        /// in place, Count and the base adapter would disagree.
        /// </summary>
        public override int Count {
            get { return stringArray.Count; }
        }
        public override long GetItemId(int position)
        {
            return position;
        }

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
                view = context.LayoutInflater.Inflate(Resource.Layout.SimpleSpinnerItem, null);
            }

            // GetView and GetDropDownView bind by position directly and do not use the base
            // class's item binding.
            view.FindViewById<TextView>(Resource.Id.SimpleSpinnerItem_Name).Text = stringArray[position];
            return view;
        }

        /// <summary>
        /// Design the spinner when a dropdown is selected.
        /// </summary>
        /// <param name="position">Position of the chosen item.</param>
        /// <param name="convertView">Converted view.</param>
        /// <param name="parent">Container to hold the view.</param>
        /// <returns></returns>
        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            if (view == null)
            {
                // no view to re-use, create new
                view = context.LayoutInflater.Inflate(Android.Resource.Layout.SimpleSpinnerDropDownItem, null);
            }

            view.FindViewById<TextView>(Android.Resource.Id.Text1).Text = stringArray[position];
            return view;
        }
    }
}
