/*
 * Binds FolderAndStorageEntries to rows of the message_file_entry_grid_row layout. Each row shows
 * sender or receiver, subject, document number and local date and time, plus a direction envelope,
 * an attachment image and a gray highlight for the selected entry. GetView fills the text, then
 * calls the direction, attachment and selection helpers in that order. The order matters: the
 * direction helper resets the background on every call, and the selection helper must paint
 * afterwards. StorageEntries and SelectedStorageEntrie are public and read on each GetView call.
 * Each helper catches its own exceptions and reports them with a fixed class and method text
 * rather than one built through reflection.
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
  public class StorageEntriesGridAdapter : BaseAdapter<FolderAndStorageEntries>
  {

    // ---------------------------------------------------------------------
    //  Global variable
    // ---------------------------------------------------------------------

    #region Global variable

    Activity context;
    /// <summary>
    /// The constructor replaces this initial empty list with its argument.
    /// </summary>
    List<FolderAndStorageEntries> storageEntries = new List<FolderAndStorageEntries>();
    #endregion


    // ---------------------------------------------------------------------
    //  Properties
    // ---------------------------------------------------------------------

    #region Properties

    public List<FolderAndStorageEntries> StorageEntries
    {
      get { return storageEntries; }
      // Swaps the list reference only, with no change notification.
      set { storageEntries = value; }
    }


    FolderAndStorageEntries selectedStorageEntrie;
    /// <summary>
    /// Matched against rows by Guid ID. Null means no highlight.
    /// </summary>
    public FolderAndStorageEntries SelectedStorageEntrie
    {
      get { return selectedStorageEntrie; }
      set { selectedStorageEntrie = value; }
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
    /// <param name="storageEntries">List of Entries.</param>
    /// <param name="selectedStorageEntrie">The selected entrie.</param>
    public StorageEntriesGridAdapter(Fragment context, List<FolderAndStorageEntries> storageEntries, FolderAndStorageEntries selectedStorageEntrie)
    {
      // The fragment must be attached so that its Activity, used for inflating rows, is not null.
      this.context = context.Activity;
      StorageEntries = storageEntries;
      SelectedStorageEntrie = selectedStorageEntrie;
    }

    // ---------------------------------------------------------------------

    public override FolderAndStorageEntries this[int position]
    {
      get { return StorageEntries[position]; }
    }

    // ---------------------------------------------------------------------

    public override int Count
    {
      get { return StorageEntries.Count; }
    }

    // ---------------------------------------------------------------------

    public override long GetItemId(int position)
    {
      // Ids equal positions and do not identify entries across list changes.
      return position;
    }

    // ---------------------------------------------------------------------
    public override View GetView(int position, View convertView, ViewGroup parent)
    {

      View view = convertView; // re-use an existing view, if one is available

      // Recycled rows keep earlier text and colours until the steps below overwrite each of them.
      if (view == null) // otherwise create a new one  
        view = context.LayoutInflater.Inflate(Resource.Layout.message_file_entry_grid_row, null);

      try {

        TextView senderOrReceiver = view.FindViewById<TextView>(Resource.Id.SenderOrReceiver);
        TextView subject = view.FindViewById<TextView>(Resource.Id.Subject);
        TextView docNo = view.FindViewById<TextView>(Resource.Id.DocNo);
        TextView date = view.FindViewById<TextView>(Resource.Id.Date);

        senderOrReceiver.Text = SelectSenderOrReceiver(StorageEntries[position]);
        subject.Text = StorageEntries[position].Subject;
        docNo.Text = StorageEntries[position].DocNo.ToString();
        // Both parts go through ToLocalTime, so an entry stored at 23:15 UTC on a device one hour
        // ahead shows the next day's date with 00:15 beneath it.
        date.Text = StorageEntries[position].Date.ToLocalTime().ToShortDateString() + "\r\n" + StorageEntries[position].Date.ToLocalTime().ToShortTimeString();

        // This must come before the selection step, because it sets the base background on every
        // row and so clears a gray left on a recycled view.
        view = IsIncommingOrOutgoing(view, StorageEntries[position].Inbound);

        view = HasAttachment(view, StorageEntries[position].HasAttachments);

        // Painted last so the gray replaces the direction colour.
        view = SetBackroundColorToSelectedMessage(view, position);

      } 
      catch (Exception exception)
      {
        string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Adapter.MessageGridAdapter.GetView: " + exception.Message + System.Environment.NewLine + exception.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
      } 

      return view;
    }

    // ---------------------------------------------------------------------

    private View IsIncommingOrOutgoing(View view, Boolean inbound)
    {

      try {

        // Inbound gets a blue envelope on white, and outbound a green envelope on the #EEF7FA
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
        string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Adapter.MessageGridAdapter.IsIncommingOrOutgoing: " + exception.Message + System.Environment.NewLine + exception.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
      }

      return view;
    }

    // ---------------------------------------------------------------------

    private View HasAttachment(View view, Boolean attachments)
    {

      try {

        // Invisible keeps the image's space in the layout, so neighbouring views stay in place
        // whether or not there is an attachment.
        if (attachments) { view.FindViewById<ImageView>(Resource.Id.ImageAttachment).Visibility = ViewStates.Visible; }
        else { view.FindViewById<ImageView>(Resource.Id.ImageAttachment).Visibility = ViewStates.Invisible; }

      } 
      catch (Exception exception)
      {
        string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Adapter.MessageGridAdapter.HasAttachment: " + exception.Message + System.Environment.NewLine + exception.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
      }

      return view;
    }

    // ---------------------------------------------------------------------

    private string SelectSenderOrReceiver(FolderAndStorageEntries message_)
    {

      // A failure, for example a null entry, leaves this empty string as the result.
      string message = string.Empty;

      try
      {
        // Inbound shows who sent the message and outbound shows whom it went to. A null field is
        // returned as null.
        if (message_.Inbound) { message = message_.Sender; } else { message = message_.Receiver; }   
      } 
      catch (Exception exception)
      {
        string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Adapter.MessageGridAdapter.SelectSenderOrReceiver: " + exception.Message + System.Environment.NewLine + exception.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
      }

      return message;
    }

    // ---------------------------------------------------------------------

    private View SetBackroundColorToSelectedMessage(View view, int position)
    {

      try
      {
      
        // With no selection the direction colour stays.
        if (SelectedStorageEntrie != null)
        { 

          Guid selectedId = SelectedStorageEntrie.ID;
          Guid messageId = StorageEntries[position].ID;

          // Compared by Guid value, so an equal ID on a different object still highlights. Only
          // RelativeLayoutMessage changes and the icons stay.
          if (messageId == SelectedStorageEntrie.ID)
          { view.FindViewById<RelativeLayout>(Resource.Id.RelativeLayoutMessage).SetBackgroundColor(Color.LightGray); }
        } 

      } 
      catch (Exception exception)
      {
        string exceptionMessage = "Error in SELDANOR.MobileApps.UI.Adapter.MessageGridAdapter.SetBackroundColorToSelectedMessage: " + exception.Message + System.Environment.NewLine + exception.StackTrace;
        BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage, true);
      }

      return view;
    }

    // ---------------------------------------------------------------------

   
    #endregion

  }

}
