/*
 * Lists SystemTransferQueue entries as rows with date, time, description and state description.
 * GetView reuses a recycled row or inflates a new one, then looks up and fills the four text
 * views. There is no exception handler here, so an exception while filling a row reaches the
 * caller.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using SELDANOR.MobileApps.Data.Base;
using Android.Graphics;
using SELDANOR.MobileData.DataObjects.Config;

namespace SELDANOR.MobileApps.UI.Adapter
{
  public class PendingsGridAdapter : BaseAdapter<SystemTransferQueue>
  {

    // ---------------------------------------------------------------------
    //  Global variable
    // ---------------------------------------------------------------------

    #region Global variable

    List<SystemTransferQueue> transferQueueData;
    /// <summary>
    /// Taken from the fragment's Activity and used only for its LayoutInflater.
    /// </summary>
    Activity context;
    #endregion

    public PendingsGridAdapter(Fragment context, List<SystemTransferQueue> transferQueueData)
    {
      // The fragment must be attached, since its Activity is null otherwise.
      this.context = context.Activity;
      this.transferQueueData = transferQueueData;
    }

    public override SystemTransferQueue this[int position]
    {
      get { return transferQueueData[position]; }
    }

    public override int Count
    {
      get { return transferQueueData.Count; }
    }

    public override long GetItemId(int position)
    {
      // Ids equal positions, not entry identities.
      return position;
    }

    public override View GetView(int position, View convertView, ViewGroup parent)
    {

      View view = convertView; // re-use an existing view, if one is available

      if (view == null) // otherwise create a new one  
        view = context.LayoutInflater.Inflate(Resource.Layout.pending_entry_grid_row, null);

      TextView date = view.FindViewById<TextView>(Resource.Id.CreationDate);
      TextView time = view.FindViewById<TextView>(Resource.Id.CreationTime);
      TextView description = view.FindViewById<TextView>(Resource.Id.Subject);
      TextView state = view.FindViewById<TextView>(Resource.Id.Text);

      // The stored Date is formatted without ToLocalTime, using the current culture's short date
      // and short time patterns.
      string creationDateString = transferQueueData[position].Date.ToShortDateString();
      string creationTimeString = transferQueueData[position].Date.ToShortTimeString();

      date.Text = creationDateString;
      time.Text = creationTimeString;
      description.Text = transferQueueData[position].Description;
      // The row shows the entry's ready-made StateDescription text.
      state.Text = transferQueueData[position].StateDescription;
      return view;
    }

  }

}
