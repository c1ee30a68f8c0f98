/*
 * Binds FolderAndStorageEntries messages to rows that show sender or receiver, subject, document
 * number and local date and time. Each row also gets an envelope icon for direction, an attachment
 * image and a gray highlight when it is the selected entry. GetView fills the text views, then
 * runs three helpers in order: direction sets the icon and a base background, attachment toggles
 * the image, and selection may repaint the background gray. Because the direction helper sets a
 * background on every call, a recycled row that was gray loses it before the selection check runs.
 * Each helper catches its own exceptions, reports them through the shared exception layer and
 * returns the view as far as it got.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileData.DataObjects.Comm;
using Android.Graphics;

namespace SELDANOR.MobileApps.UI.Adapter
{
  public class FolderEntriesGridAdapter : BaseAdapter<FolderAndStorageEntries>
  {

    // ---------------------------------------------------------------------
    //  Global variable
    // ---------------------------------------------------------------------

    #region Global variable

    Activity context;
    /// <summary>
    /// Held by reference, so the caller's later edits to the list show up on the next redraw.
    /// </summary>
    List<FolderAndStorageEntries> entries;

    #endregion


    // ---------------------------------------------------------------------
    //  Properties
    // ---------------------------------------------------------------------


    #region Properties

    public List<FolderAndStorageEntries> Entries
    {
      get { return entries; }
      // The setter swaps the list reference without notifying the view.
      set { entries = value; }
    }


    FolderAndStorageEntries selectedEntrie;
    /// <summary>
    /// Compared with rows by ID, not object identity. Null means no row is highlighted.
    /// </summary>
    public FolderAndStorageEntries SelectedEntrie
    {
      get { return selectedEntrie; }
      set { selectedEntrie = value; }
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
    /// <param name="context">Context</param>
    /// <param name="entries">List of Entries.</param>
    /// <param name="selectedEntrie">The selected entrie.</param>
    public FolderEntriesGridAdapter(Fragment context, List<FolderAndStorageEntries> entries, FolderAndStorageEntries selectedEntrie)
    {
      // Only the host activity is kept, and the fragment must be attached at this point.
      this.context = context.Activity;
      Entries = entries;
      SelectedEntrie = selectedEntrie;
    }

    // ---------------------------------------------------------------------

    public override FolderAndStorageEntries this[int position]
    {
      get { return Entries[position]; }
    }

    // ---------------------------------------------------------------------

    public override int Count
    {
      get { return Entries.Count; }
    }

    // ---------------------------------------------------------------------

    public override long GetItemId(int position)
    {
      // Ids equal positions, so they do not follow an entry when the list is reordered.
      return position;
    }

    // ---------------------------------------------------------------------
    public override View GetView(int position, View convertView, ViewGroup parent)
    {

      View view = convertView; // re-use an existing view, if one is available

      // Recycled rows keep their old text, icons and colours until every step below has
      // overwritten them.
      if (view == null) // otherwise create a new one  
        view = context.LayoutInflater.Inflate(Resource.Layout.folder_entry_grid_row, null);

      try { 

          TextView senderOrReceiver = view.FindViewById<TextView>(Resource.Id.SenderOrReceiver);
          TextView subject = view.FindViewById<TextView>(Resource.Id.Subject);
          TextView docNo = view.FindViewById<TextView>(Resource.Id.DocNo);
          TextView date = view.FindViewById<TextView>(Resource.Id.Date);

          // Inbound entries show the sender and outbound entries show the receiver.
          senderOrReceiver.Text = SelectSenderOrReceiver(Entries[position]);
          subject.Text = Entries[position].Subject;
          docNo.Text = Entries[position].DocNo.ToString();
          // Date and time go on two lines joined by \r\n, both after ToLocalTime. For example,
          // 22:30 UTC on a device two hours ahead shows the next day's date above 00:30.
          date.Text = Entries[position].Date.ToLocalTime().ToShortDateString() + "\r\n" + Entries[position].Date.ToLocalTime().ToShortTimeString();

          // This must run before the selection step, because it resets RelativeLayoutMessage to
          // white or tint and would otherwise undo the gray.
          view = IsIncommingOrOutgoing(view, Entries[position].Inbound);

          view = HasAttachment(view, Entries[position].HasAttachments);

          // Runs last so its gray overrides the direction colour.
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

    private View IsIncommingOrOutgoing(View view, Boolean inbound)
    {

      try
      {
      
        // Inbound gets a blue envelope on white, and outbound gets a green envelope on the #EEF7FA
        // tint.
        if (inbound) 
        {
          view.FindViewById<ImageView>(Resource.Id.SymbolForIsClosed).SetImageResource(Resource.Drawable.ic_envelop_blue);
          view.FindViewById<RelativeLayout>(Resource.Id.RelativeLayoutMessage).SetBackgroundColor(Color.White);
        }
        else
        {
          view.FindViewById<ImageView>(Resource.Id.SymbolForIsClosed).SetImageResource(Resource.Drawable.ic_envelop_green);
          view.FindViewById<RelativeLayout>(Resource.Id.RelativeLayoutMessage).SetBackgroundColor(Color.ParseColor("#EEF7FA"));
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

    private View HasAttachment(View view, Boolean attachments)
    {

      try  
      {
      
        // Invisible still reserves the image's space, unlike Gone, so the other views in a row do
        // not shift when there is no attachment.
        if (attachments) { view.FindViewById<ImageView>(Resource.Id.ImageAttachment).Visibility = ViewStates.Visible; }
        else { view.FindViewById<ImageView>(Resource.Id.ImageAttachment).Visibility = ViewStates.Invisible; } 
      } 
      catch (Exception exception)
      {
        string exceptionMessage = "Error in " + this.GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
      }

      return view;
    }

    // ---------------------------------------------------------------------

    private string SelectSenderOrReceiver(FolderAndStorageEntries message_)
    {

      // Starts empty, so a failure such as a null entry yields an empty string.
      string message = string.Empty;

      try
      {
        // A null Sender or Receiver is passed on as null.
        if (message_.Inbound) { message = message_.Sender; } else { message = message_.Receiver; }
      } 
      catch (Exception exception)
      {
        string exceptionMessage = "Error in " + this.GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
      }

      return message;
    }

    // ---------------------------------------------------------------------

    private View SetBackroundColorToSelectedMessage(View view, int position)
    {

      try
      {

        // With no selection the colour from the direction step stays.
        if (SelectedEntrie != null)
        {

          Guid selectedId = SelectedEntrie.ID;
          Guid messageId = Entries[position].ID;

          // Only the message layout turns gray. The envelope and attachment images set earlier are
          // left as they are.
          if (messageId == SelectedEntrie.ID) { view.FindViewById<RelativeLayout>(Resource.Id.RelativeLayoutMessage).SetBackgroundColor(Color.LightGray); }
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

  
    #endregion

  }

}
