/*
 * Shows ErrorLogs entries as rows of creation date, creation time and exception message. Recycled
 * row views are reused, and any failure while filling a row is reported through the shared
 * exception layer.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using SELDANOR.MobileApps.Data.Base;
using Android.Graphics;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;

namespace SELDANOR.MobileApps.UI.Adapter
{
  public class ErrorLogGridAdapter : BaseAdapter<ErrorLogs>
  {

    // ---------------------------------------------------------------------
    //  Global variable
    // ---------------------------------------------------------------------

    #region Global variable

    List<ErrorLogs> logsData;
    /// <summary>
    /// Taken from the fragment's Activity at construction. It supplies the LayoutInflater for new
    /// rows.
    /// </summary>
    Activity context;
    #endregion

    public ErrorLogGridAdapter(Fragment context, List<ErrorLogs> logsData)
    {
      // The fragment must be attached when the adapter is built, since its Activity is null
      // otherwise.
      this.context = context.Activity;
      this.logsData = logsData;
    }

    public override ErrorLogs this[int position]
    {
      get { return logsData[position]; }
    }

    public override int Count
    {
      get { return logsData.Count; }
    }

    public override long GetItemId(int position)
    {
      // Ids equal positions and so do not follow an entry when the list changes.
      return position;
    }

    public override View GetView(int position, View convertView, ViewGroup parent)
    {

      View view = convertView; // re-use an existing view, if one is available

      if (view == null) // otherwise create a new one  
        view = context.LayoutInflater.Inflate(Resource.Layout.log_entry_grid_row, null);

      try
      {

        // CreationDate is formatted as stored, without ToLocalTime, using the current culture's
        // short date pattern here and its long time pattern on the next line.
        view.FindViewById<TextView>(Resource.Id.CreationDate).Text = logsData[position].CreationDate.ToShortDateString();
        view.FindViewById<TextView>(Resource.Id.CreationTime).Text = logsData[position].CreationDate.ToLongTimeString();
        view.FindViewById<TextView>(Resource.Id.Text).Text = logsData[position].ExceptionMessage;

      } 
      catch (Exception exception)
      {
        string exceptionMessage = "Error in " + this.GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
      }

      return view;
    }

  }

}
