/*
 * Binds a list of messages to a grid and merges incoming messages into it. InsertOrUpdate matches
 * messages by ID, inserts or replaces them, re-sorts the list by ReferencenNo in descending order
 * and calls NotifyDataSetChanged. For each row, GetView fills in sender or recipient, subject,
 * reference number and local date and time. It then sets the direction icon and background, the
 * attachment and unread markers, and a gray highlight for the selected message. For outbound rows
 * without recipients, rendering a row can call MessageDataLayer and MessagesViewModel.
 */
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;
using SELDANOR.MobileApps.Data.Layer.Comm;
using SELDANOR.MobileApps.Data.ViewModel.Comm;
using SELDANOR.MobileData.DataObjects.Client;
using SELDANOR.MobileData.DataObjects.Comm;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SELDANOR.MobileApps.UI.Adapter
{
    /// <summary>
    /// Custom message adapter for setup message grid view
    /// </summary>
    public class MessageGridAdapter : BaseAdapter<SELDANOR.MobileData.DataObjects.Comm.Message>
    {
        /// <summary>
        /// Taken from the fragment in the constructor. When it is null, GetView falls back to the
        /// parent view's context for inflation.
        /// </summary>
        private Activity context;
        /// <summary>
        /// InsertOrUpdate can replace this list with a newly built one, so callers should read
        /// Messages again rather than keep the list they passed in.
        /// </summary>
        private List<Message> messages;
        /// <summary>
        /// Messages as a list
        /// When insert a new message this list must be updated for the grid view use
        /// </summary>
        public List<Message> Messages
        {
            get { return messages; }
            set { messages = value; }
        }
        /// <summary>
        /// Compared to rows by ID, not by reference. Null means no row is highlighted.
        /// </summary>
        private Message selectedMessage;
        /// <summary>
        /// Select last message if happen events to UI
        /// </summary>
        public Message SelectedMessage
        {
            get { return selectedMessage; }
            set { selectedMessage = value; }
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context"></param>
        /// <param name="messages"></param>
        public MessageGridAdapter(Fragment context, List<Message> messages, Message selectedMessage)
        {
            this.context = context.Activity;
            this.Messages = messages;
            this.SelectedMessage = selectedMessage;
        }

        /// <summary>
        /// Return a message for table row
        /// </summary>
        public override SELDANOR.MobileData.DataObjects.Comm.Message this[int position] {
            // Indexes straight into the current list, so an out-of-range position throws.
            get { return Messages[position]; }
        }

        /// <summary>
        /// Row counts
        /// </summary>
        public override int Count {
            get { return Messages.Count; }
        }

        /// <summary>
        /// Row id (Position)
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public override long GetItemId(int position)
        {
            // The id is the row position, so it changes after every insert and re-sort.
            return position;
        }

        /// <summary>
        /// Insert new messages to up of the GridView Adapter List
        /// </summary>
        /// <param name="newMessages"></param>
        /// <returns></returns>
        public bool InsertOrUpdate(List<Message> newMessages)
        {
            // Becomes true only when at least one ID was not already in the list. Updates that
            // only replace existing messages still redraw the grid but return false.
            bool newMessagesFlag = false;
            try
            {
                // Null or empty input returns false and skips the redraw.
                if (newMessages != null && newMessages.Count > 0)
                {
                    if (Messages == null)
                    {
                        Messages = new List<Message>();
                    }
                    if (Messages != null)
                    {
                        foreach (Message newMessage in newMessages)
                        {
                            // Messages are matched by ID. If newMessages holds the same ID twice,
                            // the second copy replaces the first.
                            Message message = Messages.Find(i => i.ID == newMessage.ID);
                            if (message == null)
                            {
                                // The insert position does not decide the final order, because the
                                // sort below sets it.
                                Messages.Insert(0, newMessage);
                                newMessagesFlag = true;
                            }
                            else
                            {
                                int index = Messages.IndexOf(message);
                                if (index >= 0)
                                {
                                    // The message is replaced in place, so an existing message
                                    // keeps its spot until the sort.
                                    Messages[index] = newMessage;
                                }
                            }
                        }
                        // Example: the list has refs 7 (ID a) and 5 (ID b), and the new batch has
                        // ID c with ref 6 and an updated ID b. Inserting c gives c6, a7, b5, then
                        // b is replaced, and the sort yields a7, c6, b5; the method returns true.
                        // OrderByDescending keeps equal refs in their current relative order.
                        List<Message> orderlist = Messages.OrderByDescending(message => message.ReferencenNo).ToList();
                        if (orderlist != null && orderlist.Count > 0)
                        {
                            // A new list object is assigned. The list the caller passed in got the
                            // inserts and replacements but not the new order.
                            Messages = orderlist;
                        }
                        //Update gridview
                        NotifyDataSetChanged();
                    }
                }
            }
            catch (Exception ex)
            {
                string message = "Error in SELDANOR.MobileApps.UI.Adapter.MessageGridAdapter.InsertOrUpdate: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return newMessagesFlag;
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
            View view = convertView; // re-use an existing view, if one is available
            if (view == null) // otherwise create a new one
            {
                // Inflates with a null root and uses the parent's context when no activity was
                // captured.
                view = (context != null ? context.LayoutInflater : LayoutInflater.From(parent.Context)).Inflate(Resource.Layout.MessageItem, null);
            }

            try
            {
                // For outbound rows with no recipients, this call can query the data layer while
                // the row is being drawn.
                view.FindViewById<TextView>(Resource.Id.MessageSender).Text = SelectSenderOrReceiver(Messages[position]);
                view.FindViewById<TextView>(Resource.Id.MessageSubject).Text = Messages[position].Subject;
                view.FindViewById<TextView>(Resource.Id.MessageRef).Text = Messages[position].ReferencenNo.ToString();
                // Both parts are converted with ToLocalTime first. A DateTime of unspecified kind
                // is treated as UTC by that call. Date and time appear on two lines.
                view.FindViewById<TextView>(Resource.Id.MessageDate).Text = Messages[position].Date.ToLocalTime().ToShortDateString() + "\r\n" + Messages[position].Date.ToLocalTime().ToShortTimeString();
                // Sets the direction background, which also clears any gray left on a recycled
                // view. The selection step at the end depends on this.
                view = IsIncommingOrOutgoing(view, Messages[position].Inbound);
                view = HasAttachment(view, Messages[position].Attachments);
                view = IsRead(view, Messages[position].Read);
                // Runs last so the light gray highlight overrides the direction color.
                view = SetBackroundColorToSelectedMessage(view, position);
            }
            catch (Exception ex)
            {
                string message = "Error in SELDANOR.MobileApps.UI.Adapter.MessageGridAdapter.GetView: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return view; // return view
        }

        /// <summary>
        /// Set the color of the new col background to white or light blue
        /// Also, we can see an icon
        /// </summary>
        /// <param name="view"></param>
        /// <param name="inbound"></param>
        /// <returns></returns>
        private View IsIncommingOrOutgoing(View view, bool inbound)
        {
            try
            {
                // Inbound rows get white and the incoming arrow. Outbound rows get the tinted
                // color and the outgoing arrow.
                if (inbound)
                {
                    view.FindViewById<ImageView>(Resource.Id.incoming).SetImageResource(Resource.Drawable.arrow_incoming_e26_orange);
                    view.FindViewById<RelativeLayout>(Resource.Id.messageListViewCol).SetBackgroundColor(Color.White);
                }
                else
                {
                    view.FindViewById<ImageView>(Resource.Id.incoming).SetImageResource(Resource.Drawable.arrow_outgoing_e26_blue);
                    view.FindViewById<RelativeLayout>(Resource.Id.messageListViewCol).SetBackgroundColor(Color.ParseColor("#EEF7FA"));
                }
            }
            catch (Exception ex)
            {
                string message = "Error in SELDANOR.MobileApps.UI.Adapter.MessageGridAdapter.IsIncommingOrOutgoing: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return view;
        }
        /// <summary>
        /// Set an icon if a message has attachments
        /// Otherwise, icon gone.
        /// </summary>
        /// <param name="view"></param>
        /// <param name="attachments"></param>
        /// <returns></returns>
        private View HasAttachment(View view, bool attachments)
        {
            try
            {
                if (attachments)
                {
                    view.FindViewById<ImageView>(Resource.Id.attachmentLogo).Visibility = ViewStates.Visible;
                }
                else
                {
                    // Invisible, unlike Gone, keeps the icon's space in the layout, so rows with
                    // and without attachments are laid out the same.
                    view.FindViewById<ImageView>(Resource.Id.attachmentLogo).Visibility = ViewStates.Invisible;//Use to indentation
                }
            }
            catch (Exception ex)
            {
                string message = "Error in SELDANOR.MobileApps.UI.Adapter.MessageGridAdapter.HasAttachment: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return view;
        }

        /// <summary>
        /// Select the sender or receiver by check "inbound". If is connection error select the receiver from receiver calsses by using MessageID.
        /// </summary>
        /// <param name="message_"></param>
        /// <returns></returns>
        private string SelectSenderOrReceiver(Message message_)
        {
            string viewText = string.Empty;
            try
            {
                // Inbound rows show Sender directly and never touch the data layer.
                if (message_.Inbound)//Inbound: sender
                {
                    viewText = message_.Sender;
                }
                else
                {
                    // Recipients are looked up only when the outbound message has none loaded. The
                    // result is written back onto the message object, so later redraws skip the
                    // lookup.
                    if (message_.Rcpt == null || message_.Rcpt.Count == 0)
                    {
                        message_.Rcpt = MessageDataLayer.getInstance().GetRcptByMessageId(message_.ID);

                        // No local recipients either, so a full copy is fetched through GetMessage
                        // and stored with InsertOrReplaceMessage. message_ itself keeps its empty
                        // recipient list, so this call returns an empty string.
                        if (message_.Rcpt == null || message_.Rcpt.Count == 0)
                        {
                            // Without device data there is no device ID for the fetch, so the row
                            // stays without a name.
                            if (BaseSystemData.DeviceData != null)
                            {
                                DeviceConfig deviceConfig = BaseSystemData.DeviceData;
                                Message messageFromServer = MessageDataLayer.getInstance().GetMessage(deviceConfig.DeviceID,
                                                                                                        message_.ID,
                                                                                                        BaseSystemData.DeviceData.IsHtmlTextEnabled);
                                if (messageFromServer != null)
                                {
                                    MessageDataLayer.getInstance().InsertOrReplaceMessage(messageFromServer, true);
                                }
                            }
                        }
                        else
                        {
                            // Recipients were found locally, so the now-complete message is passed
                            // to MessagesViewModel.ReplaceMessage.
                            MessagesViewModel.ReplaceMessage(message_, false);
                        }
                    }
                    // Only the first recipient is shown. Its Name is preferred, then its Address,
                    // and if both are empty the text stays empty.
                    if (message_.Rcpt != null && message_.Rcpt.Count > 0)
                    {
                        if (!string.IsNullOrEmpty(message_.Rcpt[0].Name))
                        {
                            viewText = message_.Rcpt[0].Name;
                        }
                        else if (!string.IsNullOrEmpty(message_.Rcpt[0].Address))
                        {
                            viewText = message_.Rcpt[0].Address;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string message = "Error in SELDANOR.MobileApps.UI.Adapter.MessageGridAdapter.SelectSenderOrReceiver: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return viewText;
        }

        /// <summary>
        /// Set an icon to message it has or not has been read.
        /// </summary>
        /// <param name="view"></param>
        /// <param name="read"></param>
        /// <returns></returns>
        private View IsRead(View view, bool read)
        {
            try
            {
                // Read messages hide the unread marker and unread ones show it. Both branches set
                // the visibility, which resets recycled rows.
                if (read)
                {
                    view.FindViewById<ImageView>(Resource.Id.isNotReadMailLogo).Visibility = ViewStates.Invisible;
                }
                else
                {
                    view.FindViewById<ImageView>(Resource.Id.isNotReadMailLogo).Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                string message = "Error in SELDANOR.MobileApps.UI.Adapter.MessageGridAdapter.IsRead: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return view;
        }


        /// <summary>
        /// Sets only light gray and never clears it. Recycled rows rely on IsIncommingOrOutgoing,
        /// called earlier in GetView, to reset the background before this runs.
        /// </summary>
        private View SetBackroundColorToSelectedMessage(View view, int position)
        {
            try
            {
                if (SelectedMessage != null)
                {
                    if (SelectedMessage.ID == Messages[position].ID)
                    {
                        view.FindViewById<RelativeLayout>(Resource.Id.messageListViewCol).SetBackgroundColor(Color.LightGray);
                    }
                }
            }
            catch (Exception ex)
            {
                string message = "Error in SELDANOR.MobileApps.UI.Adapter.MessageGridAdapter.SetBackroundColorToSelectedMessage: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return view;
        }

    }
}
