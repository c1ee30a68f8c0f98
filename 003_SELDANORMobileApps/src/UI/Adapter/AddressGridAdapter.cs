/*
 * Binds a list of addresses to a grid. Each row shows a key or full name, a name, a type icon and
 * a background color. GetView inflates a row or reuses a recycled one, then runs several helpers
 * that each catch their own errors and return the same view. Row background color is set in two
 * passes: the alternating row color first, then a light gray override for the row whose ID matches
 * SelectedAddress. Addresses and SelectedAddress are public and settable, and the list is read
 * directly by Count and the indexer.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileData.DataObjects.Client;
using System;
using System.Collections.Generic;

namespace SELDANOR.MobileApps.UI.Adapter
{
    /// <summary>
    /// Custom address adapter for setup address grid view
    /// </summary>
    public class AddressGridAdapter : BaseAdapter<SELDANOR.MobileData.DataObjects.Client.Address>
    {
        /// <summary>
        /// Captured once in the constructor from the fragment's Activity. It is used only for its
        /// LayoutInflater in GetView.
        /// </summary>
        private Activity context;
        /// <summary>
        /// The list is stored by reference, not copied, so changes the caller makes to it show up
        /// at the next redraw.
        /// </summary>
        private List<SELDANOR.MobileData.DataObjects.Client.Address> addresses;
        /// <summary>
        /// List of addresses
        /// </summary>
        public List<Address> Addresses
        {
            get { return addresses; }
            set { addresses = value; }
        }

        /// <summary>
        /// Matched against rows by ID, not by reference, so a different instance with the same ID
        /// is still highlighted.
        /// </summary>
        private Address selectedAddress;
        /// <summary>
        /// Select address
        /// </summary>
        public Address SelectedAddress
        {
            get { return selectedAddress; }
            set { selectedAddress = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context"></param>
        /// <param name="addresses"></param>
        public AddressGridAdapter(Fragment context, List<SELDANOR.MobileData.DataObjects.Client.Address> addresses)
        {
            // The single-argument form leaves SelectedAddress null, so no row gets the gray
            // highlight.
            this.context = context.Activity;
            this.Addresses = addresses;
        }

        /// <summary>
        /// Constructor with selectedAddress for previous selection
        /// </summary>
        /// <param name="context"></param>
        /// <param name="addresses"></param>
        public AddressGridAdapter(Fragment context, List<SELDANOR.MobileData.DataObjects.Client.Address> addresses, SELDANOR.MobileData.DataObjects.Client.Address selectedAddress)
        {
            this.context = context.Activity;
            this.Addresses = addresses;
            this.SelectedAddress = selectedAddress;
        }

        /// <summary>
        /// Return an address for table row
        /// </summary>
        public override SELDANOR.MobileData.DataObjects.Client.Address this[int position] {
            // Indexes straight into the current list, so an out-of-range position throws.
            get { return Addresses[position]; }
        }

        /// <summary>
        /// Row counts
        /// </summary>
        public override int Count {
            // Count reads the list directly, so Addresses must not be null while the grid is
            // bound.
            get { return Addresses.Count; }
        }

        /// <summary>
        /// Row id (Position)
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public override long GetItemId(int position)
        {
            // The id is just the position, so it changes whenever rows are inserted or reordered.
            return position;
        }

        /// <summary>
        /// Create the grid view table.
        /// </summary>
        /// <param name="position"></param>
        /// <param name="convertView"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A recycled view still carries the previous row's colors, texts and icon. Each step
            // below must therefore set its values again rather than rely on layout defaults.
            View view = convertView; // re-use an existing view, if one is available
            if (view == null) // otherwise create a new one
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.AddressItem, null);
            }

            // One try covers all the filling steps. An exception thrown here stops the remaining
            // steps for this row, but the view is still returned.
            try
            {
                // Must run before the selection step. The selection step only ever sets gray and
                // relies on this step to reset the color of recycled rows that are no longer
                // selected.
                view = SetBackroundColorForEachRowInGridView(view, position);
                // Type 4 rows show the full name here, and other types show Key.
                view.FindViewById<TextView>(Resource.Id.AddressKey).Text = SetAddressDescription(position);
                view.FindViewById<TextView>(Resource.Id.AddressName).Text = Addresses[position].Name;
                // The whole address object is passed as the last argument, but the icon choice is
                // made from AddrType and Gender alone.
                view = SetAddrIcon(view, Addresses[position].AddrType, Addresses[position].Gender, Addresses[position]);
                // Runs last so its light gray wins over the alternating row color.
                view = SetBackroundColorToSelectedAddress(view, position);
                
            }
            catch (Exception ex)
            {
                string message = "Error in SELDANOR.MobileApps.UI.Adapter.AddressGridAdapter.GetView: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return view; // return view
        }

        /// <summary>
        /// Set the color of the row to white or light blue
        /// </summary>
        /// <param name="view"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        private View SetBackroundColorForEachRowInGridView(View view, int position)
        {
            try
            {

                // Rows where DataUtil.IsOdd(position) is true get the tinted color, and the others
                // get white. Both branches set a color, which clears any gray left on a recycled
                // view.
                if (DataUtil.IsOdd(position))
                {
                    view.FindViewById<RelativeLayout>(Resource.Id.addressListViewRow).SetBackgroundColor(Color.ParseColor("#EEF7FA"));
                }
                else
                {
                    view.FindViewById<RelativeLayout>(Resource.Id.addressListViewRow).SetBackgroundColor(Color.White);
                }
            }
            catch (Exception ex)
            {
                string message = "Error in SELDANOR.MobileApps.UI.Adapter.AddressGridAdapter.SetBackroundColorForEachRowInGridView: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return view;
        }

        /// <summary>
        /// Set icon in the header for an item type
        /// In other words, installations (sq) has icon etc.
        /// </summary>
        /// <param name="view"></param>
        /// <param name="addrType"></param>
        /// <param name="gender"></param>
        /// <returns></returns>
        private View SetAddrIcon(View view, int addrType, int gender, SELDANOR.MobileData.DataObjects.Client.Address test)
        {
            try
            {
                // Only AddrType values 0 to 4 set an image. Any other value leaves the image view
                // as it was, including an icon left over from a recycled row.
                if (addrType == 0)//Client
                {
                    view.FindViewById<ImageView>(Resource.Id.Address_Type_Icon).SetImageResource(Resource.Drawable.client40);
                }
                else if (addrType == 1)//Personnel
                {
                    view.FindViewById<ImageView>(Resource.Id.Address_Type_Icon).SetImageResource(Resource.Drawable.Personell41metroComponents);
                }
                else if (addrType == 2)//Agency
                {
                    view.FindViewById<ImageView>(Resource.Id.Address_Type_Icon).SetImageResource(Resource.Drawable.Agency41metroComponents);
                }
                else if (addrType == 3)//Installation
                {
                    view.FindViewById<ImageView>(Resource.Id.Address_Type_Icon).SetImageResource(Resource.Drawable.Installasation41metroComponents);
                }
                else if (addrType == 4)//Contact
                {
                    // Gender matters only when AddrType is 4. Gender values other than 0, 1 or 2
                    // also leave the image unchanged.
                    if (gender == 0)//Man
                    {
                        view.FindViewById<ImageView>(Resource.Id.Address_Type_Icon).SetImageResource(Resource.Drawable.male40);
                    }
                    else if (gender == 1)//Woman
                    {
                        view.FindViewById<ImageView>(Resource.Id.Address_Type_Icon).SetImageResource(Resource.Drawable.female40);
                    }
                    else if (gender == 2)//Other
                    {
                        view.FindViewById<ImageView>(Resource.Id.Address_Type_Icon).SetImageResource(Resource.Drawable.department40);
                    }
                }
            }
            catch (Exception ex)
            {
                string message = "Error in SELDANOR.MobileApps.UI.Adapter.AddressGridAdapter.SetAddrIcon: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return view;
        }

        /// <summary>
        /// Set the color of the row to ligh gray color if this address has been previously selected
        /// </summary>
        /// <param name="view"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        private View SetBackroundColorToSelectedAddress(View view, int position)
        {
            try
            {
                // With no selection, this step changes nothing and the alternating row color
                // stays.
                if (SelectedAddress != null)
                {
                    if (SelectedAddress.ID == Addresses[position].ID)
                    {
                        view.FindViewById<RelativeLayout>(Resource.Id.addressListViewRow).SetBackgroundColor(Color.LightGray);
                    }
                }
            }
            catch (Exception ex)
            {
                string message = "Error in SELDANOR.MobileApps.UI.Adapter.AddressGridAdapter.SetBackroundColorToSelectedAddress: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return view;
        }

        /// <summary>
        /// Create the description field for the rows in grid view
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        private string SetAddressDescription(int position)
        {
            // If reading the address fails, the catch leaves this empty string as the row's
            // description.
            string description = string.Empty;
            try
            {
                // Uses the same type code 4 that picks gender icons in SetAddrIcon. Those rows get
                // FullName(), and all other types show Key.
                if (Addresses[position].AddrType == 4)
                {
                    description = Addresses[position].FullName();
                }
                else
                {
                    description = Addresses[position].Key;
                }
            }
            catch (Exception ex)
            {
                string message = "Error in SELDANOR.MobileApps.UI.Adapter.AddressGridAdapter.SetAddressDescription: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return description;
        }

    }
}
