/*
 * Feeds a grid with one row per SystemConfig entry, showing the entry's Name. It uses the same
 * cal_configu_entries_grid_row layout and Name view as the calendar configuration grid. Each call
 * to GetView reuses or inflates a row, sets its background by position parity and then writes the
 * name, so a recycled row never keeps an old colour. Failures in any step are reported through the
 * shared exception layer, and the row is returned regardless.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using SELDANOR.MobileApps.Data.Base;
using Android.Graphics;
using SELDANOR.MobileData.DataObjects.Config;

namespace SELDANOR.MobileApps.UI.Adapter
{
  public class SystemConfigGridAdapter : BaseAdapter<SystemConfig>
  {

    // ---------------------------------------------------------------------
    //  Global variable
    // ---------------------------------------------------------------------

    #region Global variable

    Activity context;
    /// <summary>
    /// Held by reference, so the caller's changes to the list show on the next redraw.
    /// </summary>
    List<SystemConfig> systemConfig;

    #endregion

    public SystemConfigGridAdapter(Fragment context, List<SystemConfig> systemConfig)
    {
      // Only the host activity is kept, and the fragment must already be attached or its Activity
      // is null.
      this.context = context.Activity;
      this.systemConfig = systemConfig;
    }


    public override SystemConfig this[int position]
    {
      get { return systemConfig[position]; }
    }

    public override int Count
    {
      get { return systemConfig.Count; }
    }

    public override long GetItemId(int position)
    {
      // Ids are positions, so id 2 is the third row slot whatever entry is currently there.
      return position;
    }

    public override View GetView(int position, View convertView, ViewGroup parent)
    {

      View view = convertView; // re-use an existing view, if one is available

      if (view == null) // otherwise create a new one  
        view = context.LayoutInflater.Inflate(Resource.Layout.cal_configu_entries_grid_row, null);

      try
      {

        // Runs on every call because a recycled row still has the colour of its earlier position.
        view = SetBackroundColorForEachRowInGridView(view, position);
        view.FindViewById<TextView>(Resource.Id.Name).Text = systemConfig[position].Name;
  
      } 
      catch (Exception exception)
      {
        // The message is built from the runtime type name and, through reflection, the running
        // method name, followed by the exception text and stack trace.
        string exceptionMessage = "Error in " + this.GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
      }

      return view;
    }


    // ---------------------------------------------------------------------

    private View SetBackroundColorForEachRowInGridView(View view, int position)
    {

      try { 

        // Positions 0, 2 and 4 get white, while 1, 3 and 5 get the #EEF7FA tint.
        if (IsOdd(position))
          view.FindViewById<LinearLayout>(Resource.Id.LinearLayout01).SetBackgroundColor(Color.ParseColor("#EEF7FA"));
        else
          view.FindViewById<LinearLayout>(Resource.Id.LinearLayout01).SetBackgroundColor(Color.White);

      } 
      catch (Exception exception)
      {
        string exceptionMessage = "Error in " + this.GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
      }

      return view;
    }

    // ---------------------------------------------------------------------

    private Boolean IsOdd(int value)
    {

      Boolean isOdd = false;

      try
      {
        // The C# remainder keeps the sign, so -5 % 2 is -1, and the != 0 test still reports it as
        // odd.
        isOdd = value % 2 != 0;
      } 
      catch (Exception exception)
      {
        string exceptionMessage = "Error in " + this.GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
      }

      return isOdd;
    }

  }

}
