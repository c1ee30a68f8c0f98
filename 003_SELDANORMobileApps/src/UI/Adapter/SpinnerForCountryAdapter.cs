/*
 * Supplies Country entries to a spinner. GetView builds the closed spinner's display from a custom
 * layout showing the name. GetDropDownView builds each entry of the open list from the platform's
 * simple drop-down item layout and its Text1 view. Both reuse a recycled view when one is passed.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileData.DataObjects.Config;

namespace SELDANOR.MobileApps.UI.Adapter
{
  public class SpinnerForCountryAdapter : BaseAdapter<Country>
  {

    // ---------------------------------------------------------------------
    //  Global variable
    // ---------------------------------------------------------------------

    #region Global variable

    Activity context;
    /// <summary>
    /// This initial empty list is replaced by the constructor's argument.
    /// </summary>
    List<Country> countries = new List<Country>();

    #endregion


    public SpinnerForCountryAdapter(Fragment context, List<Country> countries)
    {
      // The fragment must be attached, since its Activity supplies the LayoutInflater.
      this.context = context.Activity;
      this.countries = countries;
    }

    public override Country this[int position]
    {
      get { return countries[position]; }
    }

    public override int Count
    {
      get { return countries.Count; }
    }

    public override long GetItemId(int position)
    {
      // Ids equal positions, so a selected id is a list index.
      return position;
    }

    public override View GetView(int position, View convertView, ViewGroup parent)
    {

      View view = convertView; // re-use an existing view, if one is available

      if (view == null) // otherwise create a new one  
        view = context.LayoutInflater.Inflate(Resource.Layout.country_list_row_line_1, null);

      view.FindViewById<TextView>(Resource.Id.name).Text = countries[position].Name;

      return view;
    }

    public override View GetDropDownView(int position, View convertView, ViewGroup parent)
    {
      View view = convertView;

      if (view == null)
      {
        // The platform layout is used here, so the open list takes the standard drop-down look
        // while the closed view uses the app layout.
        view = context.LayoutInflater.Inflate(Android.Resource.Layout.SimpleSpinnerDropDownItem, null);
      }

      view.FindViewById<TextView>(Android.Resource.Id.Text1).Text = countries[position].Name;

      return view;
    }

  }

}
