/*
 * Binds DraftMessage entries to rows that show creation date, subject and text, with rows
 * alternately white and tinted and the selected draft painted light gray. Unlike the
 * fragment-based adapters beside it, it is built from an Activity directly. The entry list and the
 * selected draft are public properties that GetView reads on each call, so assigning new values
 * changes what rows drawn later show. Within GetView the text is filled first and the two colour
 * helpers then run in a fixed order. Any exception is passed to the shared exception layer while
 * the partly filled row is still returned.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileData.DataObjects.Comm;
using Android.Graphics;
using SELDANOR.MobileApps.Utils;

namespace SELDANOR.MobileApps.UI.Adapter
{
  public class DraftsGridAdapter : BaseAdapter<DraftMessage>
  {

    // ---------------------------------------------------------------------
    //  Global variable
    // ---------------------------------------------------------------------

    #region Global variable

    Activity context;
    /// <summary>
    /// This initial empty list is replaced by whatever the constructor receives.
    /// </summary>
    List<DraftMessage> draftEntries = new List<DraftMessage>();

    #endregion


    // ---------------------------------------------------------------------
    //  Properties
    // ---------------------------------------------------------------------

    #region Properties

    public List<DraftMessage> DraftEntries
    {
      get { return draftEntries; }
      // The setter only swaps the list reference and raises no change notification by itself.
      set { draftEntries = value; }
    }


    DraftMessage selectedDraftEntrie;
    /// <summary>
    /// Rows are matched to this entry by ID, not by object identity. Null means no row is
    /// highlighted.
    /// </summary>
    public DraftMessage SelectedDraftEntrie
    {
      get { return selectedDraftEntrie; }
      set { selectedDraftEntrie = value; }
    }

    #endregion

    // ---------------------------------------------------------------------
    //  Methods
    // ---------------------------------------------------------------------

    #region Methods

    // ---------------------------------------------------------------------

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="activity">Context</param>
    /// <param name="draftEntries">List of Entries.</param>
    /// <param name="selectedDraftEntrie">The selected entrie.</param>
    public DraftsGridAdapter(Activity activity, List<DraftMessage> draftEntries, DraftMessage selectedDraftEntrie)
    {
      context = activity;
      DraftEntries = draftEntries;
      // Assigned through the properties, so the constructor and later callers store values the
      // same way.
      SelectedDraftEntrie = selectedDraftEntrie;
    }

    // ---------------------------------------------------------------------

    public override DraftMessage this[int position]
    {
      // Reads through the property, so an index past the end of the current list throws.
      get { return DraftEntries[position]; }
    }

    // ---------------------------------------------------------------------

    public override int Count
    {
      get { return DraftEntries.Count; }
    }

    // ---------------------------------------------------------------------

    public override long GetItemId(int position)
    {
      // Ids are positions, so an id names a row slot rather than a particular draft.
      return position;
    }

    // ---------------------------------------------------------------------

    public override View GetView(int position, View convertView, ViewGroup parent)
    {

      View view = convertView; // re-use an existing view, if one is available

      // A new row is inflated only when no recycled view is available. Recycled rows carry over
      // their old text and colours until the steps below overwrite them.
      if (view == null) // otherwise create a new one
        view = context.LayoutInflater.Inflate(Resource.Layout.draft_entry_grid_row, null);

      try
      {

        // Convert.ToDateTime turns the stored value into a DateTime. ToLocalTime then moves it to
        // the device zone, treating a value whose Kind is not Local as UTC, and only the culture's
        // short date is shown.
        view.FindViewById<TextView>(Resource.Id.CreationDate).Text = Convert.ToDateTime(DraftEntries[position].CreationDate).ToLocalTime().ToShortDateString();
        view.FindViewById<TextView>(Resource.Id.Subject).Text = DraftEntries[position].Subject;
        view.FindViewById<TextView>(Resource.Id.Text).Text = DraftEntries[position].Text;

        // Every row first gets its alternating color, so a recycled row loses an old gray, and then
        // the matching row is painted gray.
        view = SetBackroundColorForEachRowInGridView(view, position);
        // Swapping this call with the one above would let the alternating colour paint over the
        // gray.
        view = SetBackroundColorToSelectedMessage(view, position);
      
      } 
      catch (Exception exception)
      {
        string exceptionMessage = "Error in " + this.GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
      }

      return view;
    }

    // ---------------------------------------------------------------------

	  #endregion


    // ---------------------------------------------------------------------
    //  set background color
    // ---------------------------------------------------------------------

    #region set background color

    private View SetBackroundColorForEachRowInGridView(View view, int position)
    {

      try
      {

        // Rows for which DataUtil.IsOdd is true get the #EEF7FA tint on both layouts, and the rest
        // get white on both. Both layouts are set every time so neither keeps a colour from a
        // recycled row.
        if (DataUtil.IsOdd(position))
        {
          view.FindViewById<RelativeLayout>(Resource.Id.RelativeLayoutMain).SetBackgroundColor(Color.ParseColor("#EEF7FA"));
          view.FindViewById<RelativeLayout>(Resource.Id.RelativeLayout1).SetBackgroundColor(Color.ParseColor("#EEF7FA"));
        }
        else
        {
          view.FindViewById<RelativeLayout>(Resource.Id.RelativeLayoutMain).SetBackgroundColor(Color.White);
          view.FindViewById<RelativeLayout>(Resource.Id.RelativeLayout1).SetBackgroundColor(Color.White);
        }

      } 
      catch (Exception exception)
      {
        string exceptionMessage = "Error in " + this.GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
      }

      return view;
    }

    // ---------------------------------------------------------------------

    private View SetBackroundColorToSelectedMessage(View view, int position)
    {

      try
      {

        // With no selection nothing is changed, so the row keeps the alternating colour it was
        // just given.
        if (SelectedDraftEntrie != null)
        {

          Guid selectedId = SelectedDraftEntrie.ID;
          Guid draftId = DraftEntries[position].ID;

          // Guid equality is by value, so a selected draft that is a different object with the
          // same ID still highlights its row.
          if (draftId == SelectedDraftEntrie.ID)
          {
            // Both layouts are set, matching the two the alternating step colours, so no part of
            // the row keeps the white or tint.
            view.FindViewById<RelativeLayout>(Resource.Id.RelativeLayoutMain).SetBackgroundColor(Color.LightGray);
            view.FindViewById<RelativeLayout>(Resource.Id.RelativeLayout1).SetBackgroundColor(Color.LightGray);
          }
        }

      } 
      catch (Exception exception)
      {
        string exceptionMessage = "Error in " + this.GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
      }

      return view;
    }

    #endregion

  }

}
