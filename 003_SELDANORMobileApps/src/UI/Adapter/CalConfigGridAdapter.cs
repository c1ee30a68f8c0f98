/*
 * Feeds a grid with one row per CalBooks entry, showing the entry's Name on a row whose background
 * alternates between white and a light tint. GetView reuses a recycled row view when the framework
 * passes one in and inflates a new row otherwise. It then recolours the row before setting the
 * text, so a recycled row never keeps the colour of the position it showed before. Any exception
 * while filling the row is reported through the shared exception layer, and the row is still
 * returned.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using SELDANOR.MobileApps.Data.Base;
using Android.Graphics;
using SELDANOR.MobileData.DataObjects.Books;

namespace SELDANOR.MobileApps.UI.Adapter
{
  public class CalConfigGridAdapter : BaseAdapter<CalBooks>
  {

    // ---------------------------------------------------------------------
    //  Global variable
    // ---------------------------------------------------------------------

    #region Global variable

    Activity context;
    /// <summary>
    /// The list is held by reference, not copied, so changes the caller makes to it are seen the
    /// next time the view asks for Count or a row.
    /// </summary>
    List<CalBooks> calConfig;

    #endregion

    public CalConfigGridAdapter(Fragment context, List<CalBooks> calConfig)
    {
      // Only the host activity is kept, and it is read once here. The fragment must already be
      // attached, because its Activity is null otherwise and inflating a row would then fail.
      this.context = context.Activity;
      this.calConfig = calConfig;
    }


    public override CalBooks this[int position]
    {
      get { return calConfig[position]; }
    }

    public override int Count
    {
      get { return calConfig.Count; }
    }

    public override long GetItemId(int position)
    {
      // Ids are plain positions, so id 3 means the fourth row slot, whatever entry sits there
      // after the list changes.
      return position;
    }

    public override View GetView(int position, View convertView, ViewGroup parent)
    {

      View view = convertView; // re-use an existing view, if one is available

      if (view == null) // otherwise create a new one  
        view = context.LayoutInflater.Inflate(Resource.Layout.cal_configu_entries_grid_row, null);

      try
      {
        // Recolouring happens on every call, recycled or not, because a reused row still carries
        // the colour of its earlier position.
        view = SetBackroundColorForEachRowInGridView(view, position);
        view.FindViewById<TextView>(Resource.Id.Name).Text = calConfig[position].Name;

      } 
      catch (Exception exception)
      {
        // The message names the runtime type and, through reflection, the running method, followed
        // by the exception text and stack trace.
        string exceptionMessage = "Error in " + this.GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
      }

      return view;
    }

    // ---------------------------------------------------------------------

    private View SetBackroundColorForEachRowInGridView(View view, int position)
    {

      try {

        // Even positions get white and odd positions the #EEF7FA tint, so rows 0, 1, 2 and 3 show
        // white, tint, white, tint.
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
        // In C# the remainder keeps the sign, so -3 % 2 is -1, which the != 0 test still counts as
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
