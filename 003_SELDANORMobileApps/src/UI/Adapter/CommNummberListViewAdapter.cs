/*
 * Lists a client's AddressComm entries with the communication service name in bold and a formatted
 * number beside it. GetView fills the texts, hides the instruction area of the row layout, then
 * colours the row: first the alternating stripe by position, then light gray if the entry's ID
 * matches the selected entry passed to the constructor. That order matters because the selection
 * colour has to overwrite the stripe. SetService builds the number text, looking up the entry's
 * country in the background services' country list to get a phone prefix.
 */
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileData.DataObjects.Client;
using SELDANOR.MobileData.DataObjects.Config;
using SELDANOR.MobileData.Enums;
using System;
using System.Collections.Generic;

namespace SELDANOR.MobileApps.UI.Adapter
{
    public class CommNummberListViewAdapter : BaseAdapter<AddressComm>
    {
        //protected data members
        private List<AddressComm> addressCommList;
        /// <summary>
        /// Optional; only the three-argument constructor sets it, and while it is null no row is
        /// highlighted.
        /// </summary>
        private AddressComm selectedAddressComm;

        private Activity context;
        public override AddressComm this[int position]
        {
            get
            {
                return addressCommList[position];
            }
        }

        public override Int32 Count
        {
            get
            {
                return addressCommList.Count;
            }
        }

        //public methods
        public CommNummberListViewAdapter(Fragment context, List<AddressComm> addressCommList)
            : base()
        {
            // Only the fragment's Activity is kept, to reach its LayoutInflater in GetView; it is
            // read once here.
            this.context = context.Activity;
            this.addressCommList = addressCommList;
        }

        public CommNummberListViewAdapter(Fragment context, List<AddressComm> addressCommList, AddressComm selectedAddressComm)
            : base()
        {
            this.context = context.Activity;
            this.addressCommList = addressCommList;
            this.selectedAddressComm = selectedAddressComm;
        }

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
                // Casts the stored service number to Client_CommServices; Enum.ToString gives the
                // member name, or the plain number for a value with no named member.
                String serviceName = ((Client_CommServices)this.addressCommList[position].Service).ToString();

                //set bold font for Name
                view.FindViewById<TextView>(Resource.Id.base_column_element).SetTypeface(null, TypefaceStyle.Bold);
                view.FindViewById<TextView>(Resource.Id.base_column_element).Text = serviceName;

                view.FindViewById<TextView>(Resource.Id.second_column_element).Text = this.SetService(this.addressCommList[position]);

                // The same row layout is used by SendGroupListViewAdapter; the instruction block
                // is hidden on every call here.
                view.FindViewById<RelativeLayout>(Resource.Id.relativelayout_message_email_comm_instruction).Visibility = ViewStates.Gone;

                //set backround view
                view = this.SetBackroundColorForEachRowInGridView(view, position);
                // Runs after the stripe so a matching row ends up light gray while every other row
                // keeps its stripe colour.
                view = this.SetBackroundColorToSelectedAddress(view, position);
            }
            catch (Exception ex)
            {
                String message = "Error in CommNummberListViewAdapter.GetView: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return view;
        }

        //private methods
        private String SetService(AddressComm actualAddressComm)
        {
            String serviceNumber = string.Empty;

            try
            {
                // Starts as an empty list so a missing background service simply means no country
                // prefix.
                List<Country> allCountries = new List<Country>();
                if (BaseSystemData.System5MobileBackroundServices != null)
                {
                    allCountries = BaseSystemData.System5MobileBackroundServices.CountrDataLayer.AllCountries;
                }

                Country countryPrefix = null;
                if (allCountries != null && allCountries.Count > 0)
                {
                    // Matches the entry's CountryID against each country's CountryCode; with no
                    // match the prefix part stays empty.
                    countryPrefix = allCountries.Find(i => i.CountryCode == actualAddressComm.CountryID);
                }

                //is phone number
                if (actualAddressComm.Service == (Int32)Client_CommServices.DirectLine ||
                    actualAddressComm.Service == (Int32)Client_CommServices.Mobile ||
                    actualAddressComm.Service == (Int32)Client_CommServices.Phone)
                {
                    // With no country found the prefix is empty, so the text begins with the
                    // separating space.
                    serviceNumber = countryPrefix != null ? countryPrefix.PhonePrefix : String.Empty;
                    serviceNumber = serviceNumber + " " + actualAddressComm.AreaCode;
                    serviceNumber = serviceNumber + " " + actualAddressComm.Number;
                }
                //is fax homeoffice
                else if (actualAddressComm.Service == (Int32)Client_CommServices.Fax)
                {
                    serviceNumber = countryPrefix != null ? countryPrefix.PhonePrefix : String.Empty;
                    serviceNumber = serviceNumber + " " + actualAddressComm.Number;
                }
                else
                {
                    serviceNumber = actualAddressComm.Number;
                }

                //prefix has to exist in order to show comment
                if (!String.IsNullOrEmpty(serviceNumber))
                {
                    // Phone and fax results always hold at least their separating spaces, so the
                    // comment is dropped only for other services whose Number is null or empty.
                    serviceNumber += !String.IsNullOrEmpty(actualAddressComm.Comment) ? " / " + actualAddressComm.Comment : String.Empty;
                }
            }
            catch (Exception ex)
            {
                String message = "Error in CommNummberListViewAdapter.SetService: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return serviceNumber;
        }

        /// <summary>
        /// Odd positions get the light tint and even ones white; both branches set a colour so a
        /// recycled row gets the stripe for its new position.
        /// </summary>
        private View SetBackroundColorForEachRowInGridView(View view, Int32 position)
        {
            try
            {
                //check if position is an odd number (1, 3, 5, 7 etc.)
                if (this.IsOdd(position))
                {
                    view.FindViewById<RelativeLayout>(Resource.Id.RelativeLayout_gridview).SetBackgroundColor(Color.ParseColor("#EEF7FA"));
                }
                else
                    view.FindViewById<RelativeLayout>(Resource.Id.RelativeLayout_gridview).SetBackgroundColor(Color.White);
            }
            catch (Exception ex)
            {
                String message = "Error in CommNummberListViewAdapter.SetBackroundColorForEachRowInGridView: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return view;
        }

        private Boolean IsOdd(Int32 value)
        {
            Boolean result = false;

            try
            {
                // For row positions this is true for 1, 3, 5 and so on; C# % keeps the sign, so -1
                // also counts as odd.
                result = value % 2 != 0;
            }
            catch (Exception ex)
            {
                String message = "Error in CommNummberListViewAdapter.IsOdd: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return result;
        }
        /// <summary>
        /// Only paints the matching row and never resets others, relying on the stripe colour that
        /// GetView applies just before this call.
        /// </summary>
        private View SetBackroundColorToSelectedAddress(View view, Int32 position)
        {
            try
            {
                if (this.selectedAddressComm != null)
                {
                    if (this.selectedAddressComm.ID == this.addressCommList[position].ID)
                    {
                        view.FindViewById<RelativeLayout>(Resource.Id.RelativeLayout_gridview).SetBackgroundColor(Color.LightGray);
                    }
                }
            }
            catch (Exception ex)
            {
                String message = "Error in CommNummberListViewAdapter.SetBackroundColorToSelectedAddress: " + ex.Message;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return view;
        }
    }
}
