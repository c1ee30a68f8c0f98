using System;
using System.Collections.Generic;
using System.Linq;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.DataObjects.DeviceSystem;
using SELDANOR.MobileApps.Services.Hybrid;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileData.DataObjects.Comm;
using SELDANOR.MobileData.DataObjects.Workflow;
using WcfData = SELDANOR.MobileApps.AndroidWCFService;

namespace SELDANOR.MobileApps.Data.Layer.Comm
{
	/// <summary>
	/// Message data layer.
	/// </summary>
	public class MessageDataLayer : BaseLayer<Message>
	{
		#region Private members 

		private static MessageDataLayer uniqueInstance;
		private List<Message> allMessages;
		private List<Message> newMessagesFromWCF;
		private MessageAttachNameDataLayer attachNameDataLayer;
		private MessageRcptDataLayer rcptDataLayer;
		private bool hasAllMessagesChildObjects;
		private int allNewMessagesFromWCFCount = 0;
		private bool registerNotificationForUI = false;
		private List<InfoLogs> messageInfoLogs = new List<InfoLogs>();
		/// <summary>
		/// The value can be 0 (not set), 1 (add), 2 (update) or 3 (delete). This class never reads
		/// it.
		/// </summary>
		private int dataActionDefinition = 0; //1- add new , 2- update existing , 3- delete
		#endregion

		#region Constructor 

		public MessageDataLayer()
		{
			AttachNameDataLayer = new MessageAttachNameDataLayer();
			RcptDataLayer = new MessageRcptDataLayer();
		}

		#endregion

		#region Public properties 

		/// <summary>
		/// All messages from local storage.
		/// </summary>
		public List<Message> AllMessages
		{
			get { return allMessages; }
			set { allMessages = value; }
		}

		/// <summary>
		/// New message from wcf service.
		/// </summary>
		public List<Message> NewMessagesFromWCF
		{
			get { return newMessagesFromWCF; }
			set { newMessagesFromWCF = value; }
		}

		public List<InfoLogs> MessageInfoLogs
		{
			get { return messageInfoLogs; }
			set { messageInfoLogs = value; }
		}

		public MessageAttachNameDataLayer AttachNameDataLayer
		{
			get
			{
				// Created on demand so that a null set through the setter never reaches callers.
				if (attachNameDataLayer == null)
				{
					attachNameDataLayer = new MessageAttachNameDataLayer();
				}
				return attachNameDataLayer;
			}
			set { attachNameDataLayer = value; }
		}

		public MessageRcptDataLayer RcptDataLayer
		{
			get {
				// Created on demand so that a null set through the setter never reaches callers.
				if (rcptDataLayer == null)
				{
					rcptDataLayer = new MessageRcptDataLayer();
				}
				return rcptDataLayer;
			}
			set { rcptDataLayer = value; }
		}

		/// <summary>
		/// defines if messages have child objects.
		/// </summary>
		public bool HasAllMessagesChildObjects
		{
			get { return hasAllMessagesChildObjects; }
			set { hasAllMessagesChildObjects = value; }
		}

		/// <summary>
		/// Gets or sets the all new messages from WCF count.
		/// </summary>
		/// <value>The all new messages from WCF count.</value>
		public int AllNewMessagesFromWCFCount
		{
			get { return allNewMessagesFromWCFCount; }
			set { allNewMessagesFromWCFCount = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether we register notification for UI.
		/// </summary>
		/// <value><c>true</c> if we register notification for UI; otherwise, <c>false</c>.</value>
		public bool RegisterNotificationForUI
		{
			get { return registerNotificationForUI; }
			set { registerNotificationForUI = value; }
		}

		/// <summary>
		/// Action definition.
		/// 1- add new .
		/// 2- update existing 
		/// 3- delete.
		/// </summary>
		public int DataActionDefinition
		{
			get { return dataActionDefinition; }
			set { dataActionDefinition = value; }
		}
		#endregion

		#region Public methods 

		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <returns>The instance.</returns>
		public static MessageDataLayer getInstance()
		{
			// Lazy creation with no locking. Two threads calling this at the same moment could
			// each build a separate instance.
			if (uniqueInstance == null)
			{
				uniqueInstance = new MessageDataLayer();
			}
			return uniqueInstance;
		}

		/// <summary>
		/// Sets the msg data from WCF object.
		/// </summary>
		/// <param name="msgWCFData">Message WCF data.</param>
		private bool SetMsgDataFromWCFObject(List<WcfData.Message> msgWCFData)
		{
            // True once any fetched message was added to or replaced in AllMessages. An empty or
            // null input leaves the caches untouched and returns false.
            bool result = false;
            try
            {
                var messageListFromWCF = new List<Message>();
                if (msgWCFData != null && msgWCFData.Count > 0)
                {
                    foreach (WcfData.Message msgObject in msgWCFData)
                    {
                        Message messageObject = new Message();
                        messageObject.MapFromWCFObject(msgObject);
                        messageObject.HtmlText = DataUtil.SetHtmlAsReadOnly(msgObject.HtmlText);

                        // Null Rcpt, AttachNames and Books arrays are skipped here, as in
                        // SetMessageFromWCFObject.
                        if (msgObject.Rcpt != null)
                        foreach (var rcpt in msgObject.Rcpt)
                        {
                            MessageRcpt msgRcpt = new MessageRcpt();
                            msgRcpt.MapFromWCFObject(rcpt);
                            messageObject.Rcpt.Add(msgRcpt);
                        }

                        if (msgObject.AttachNames != null)
                        foreach (var attachObject in msgObject.AttachNames)
                        {
                            MessageAttachName msgAttach = new MessageAttachName();
                            msgAttach.MapFromWCFObject(attachObject);
                            messageObject.AttachNames.Add(msgAttach);
                        }
                        if (msgObject.Books != null)
                        foreach (var bookGuid in msgObject.Books)
                        {
                            messageObject.Books.Add(bookGuid);
                        }
                        messageListFromWCF.Add(messageObject);
                    }

                    // With an existing cache, fetched messages are merged into it. With no cache,
                    // the fetched list becomes the cache.
                    if (AllMessages != null && AllMessages.Count > 0)
                    {
                        foreach (var messageObject_ in messageListFromWCF)
                        {
                            // Match by ID: a message already cached is replaced in place rather
                            // than added twice, so the cache holds one entry per message ID.
                            var existMessageOnAllMessages = AllMessages.Find((i) => i.ID == messageObject_.ID);
                            if (existMessageOnAllMessages == null)
                            {
                                AllMessages.Add(messageObject_);
                                if (!result)
                                {
                                    result = true;
                                }
                            }
                            else
                            {
                                int msgAllIndex = AllMessages.IndexOf(existMessageOnAllMessages);
                                // IndexOf uses the same reference that Find returned, so it is
                                // only negative if the list changed in between.
                                if (msgAllIndex >= 0)
                                {
                                    AllMessages[msgAllIndex] = messageObject_;
                                    if (!result)
                                    {
                                        result = true;
                                    }
                                }
                            }

                            // NewMessagesFromWCF is merged by ID in the same way. It keeps growing
                            // across fetches until the caller resets it, so it can hold messages
                            // from more than one call.
                            if (NewMessagesFromWCF == null)
                            {
                                NewMessagesFromWCF = new List<Message>();
                            }
                            var existMessageOnNewMessages = NewMessagesFromWCF.Find((i) => i.ID == messageObject_.ID);
                            if (existMessageOnNewMessages == null)
                            {
                                NewMessagesFromWCF.Add(messageObject_);
                            }
                            else
                            {
                                int msgNewIndex = NewMessagesFromWCF.IndexOf(existMessageOnNewMessages);
                                if (msgNewIndex >= 0)
                                {
                                    NewMessagesFromWCF[msgNewIndex] = messageObject_;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Both properties point to the same list object here, so a later change to
                        // one list also shows up in the other.
                        AllMessages = messageListFromWCF;
                        NewMessagesFromWCF = messageListFromWCF;
                        result = true;
                    }


                    //sort the message by reference number 
                    var sortListById =  AllMessages.OrderByDescending(message => message.ReferencenNo).ToList();
					if (sortListById != null && sortListById.Count > 0)
					{
						AllMessages = sortListById;
					}
                }
            }
            catch (Exception ex)
            {
                string msg = "Error in SELDANOR.MobileApps.Data.DataLayer.Comm.MessageDataManager.SetMsgDataFromWCFObject: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
            }
            return result;
		}

		/// <summary>
		/// Sets the message info from WCF object.
		/// </summary>
		/// <returns>The message info from WCF object.</returns>
		/// <param name="messageWCFInfo">Message WCF info.</param>
		private DocInfo SetMsgInfoFromWCFObject(WcfData.DocInfo messageWCFInfo)
		{
			// Returns null when the input is null or when mapping throws. Callers must handle
			// null.
			DocInfo msgInfoDoc = null;
			try
			{
				if (messageWCFInfo != null)
				{
					msgInfoDoc = new DocInfo();

					msgInfoDoc.ReadBy = messageWCFInfo.ReadBy;
					msgInfoDoc.RepliedBy = messageWCFInfo.RepliedBy;
					msgInfoDoc.EditedBy = messageWCFInfo.EditedBy;
					msgInfoDoc.Comments = messageWCFInfo.Comments;
				}
			}
			catch (Exception ex)
			{
				string msg = "Error in SELDANOR.MobileApps.Data.DataLayer.Comm.MessageDataManager.SetMsgInfoFromWCFObject: " + ex.Message + Environment.NewLine + ex.StackTrace;
				BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
			}
			return msgInfoDoc;
		}

		/// <summary>
		/// Sets the message the object from WCF.
		/// </summary>
		/// <returns>The message object from WCF.</returns>
		/// <param name="wcfMessage">Message WCF.</param>
		private Message SetMessageFromWCFObject(WcfData.Message wcfMessage)
		{
            // Unlike the batch mapper, this one skips null or empty Rcpt, AttachNames and Books
            // arrays, so a partial message still maps.
            Message msgObject = null;
            try
            {
                if (wcfMessage != null)
                {
                    msgObject = new Message();
                    msgObject.MapFromWCFObject(wcfMessage);
                    msgObject.HtmlText = DataUtil.SetHtmlAsReadOnly(wcfMessage.HtmlText);

                    if (wcfMessage.Rcpt != null && wcfMessage.Rcpt.Length > 0)
                    {

                        foreach (var rcpt in wcfMessage.Rcpt)
                        {
                            MessageRcpt msgRcpt = new MessageRcpt();
                            msgRcpt.MapFromWCFObject(rcpt);
                            msgObject.Rcpt.Add(msgRcpt);
                        }
                    }

                    if (wcfMessage.AttachNames != null && wcfMessage.AttachNames.Length > 0)
                    {

                        foreach (var attachObject in wcfMessage.AttachNames)
                        {
                            MessageAttachName msgAttach = new MessageAttachName();
                            msgAttach.MapFromWCFObject(attachObject);
                            msgObject.AttachNames.Add(msgAttach);
                        }
                    }
                    if (wcfMessage.Books != null && wcfMessage.Books.Length > 0)
                    {

                        foreach (var bookGuid in wcfMessage.Books)
                        {
                            msgObject.Books.Add(bookGuid);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "Error in SELDANOR.MobileApps.Data.DataLayer.Comm.MessageDataManager.SetMessageFromWCFObject: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
            }
            return msgObject;
		}

		#region Methods to insert, update or delete message on local storage and backround service

		/// <summary>
		/// Inserts the new message.
		/// </summary>
		/// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
		/// <param name="newMessage">New message.</param>
		/// <param name="replaceOnStorage">Replace on storage.</param>
		public bool InsertOrReplaceMessage(Message newMessage, bool replaceOnStorage)
		{
			bool result = false;
			try
			{
				// Order matters. With replaceOnStorage the database is written first, and the
				// in-memory cache is updated only if that write succeeded. The result reflects the
				// database write; a message not yet cached is added to a loaded cache.
				if (replaceOnStorage)
				{
					result = InsertOrReplaceMessageOnLocalStorage(newMessage);

					if (result)
					{
						if (!InsertOrReplaceMessageOnBackroundService(newMessage) && AllMessages != null)
						{
							AllMessages.Add(newMessage);
						}
					}

				}
				else
				{
					// Without replaceOnStorage only the cache is touched. That returns false for a
					// message not already cached, because the cache step never adds new messages.
					result = InsertOrReplaceMessageOnBackroundService(newMessage);
				}

			}
			catch (Exception ex)
			{
				string msg = "Error in SELDANOR.MobileApps.Data.DataLayer.Comm.InsertOrReplaceMessage: " + ex.Message + Environment.NewLine + ex.StackTrace;
				BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
			}
			return result;
		}

		/// <summary>
		/// Deletes the message.
		/// </summary>
		/// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
		/// <param name="message">Message.</param>
		public bool DeleteMessage(Message message)
		{
			bool result = false;
			try
			{
				// The cache entry is removed before the database row. The row is deleted whether
				// or not the message was cached, and the result reflects the storage delete.
				DeleteMessageOnBackroundService(message);

				result = DeleteMessageOnLocalStorage(message);

			}
			catch (Exception ex)
			{
				string msg = "Error in SELDANOR.MobileApps.Data.DataLayer.Comm.MessageDataLayer.DeleteMessage (by message): " + ex.Message + Environment.NewLine + ex.StackTrace;
				BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
			}
			return result;
		}

		/// <summary>
		/// Deletes the message.
		/// </summary>
		/// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
		/// <param name="id">message id.</param>
		public bool DeleteMessage(Guid id)
		{
			bool result = false;
			try
			{
				DeleteMessageOnBackroundService(id);

				result = DeleteMessageOnLocalStorage(id);

			}
			catch (Exception ex)
			{
				string msg = "Error in SELDANOR.MobileApps.Data.DataLayer.Comm.MessageDataLayer.DeleteMessage (by id): " + ex.Message + Environment.NewLine + ex.StackTrace;
				BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
			}
			return result;
		}
		#endregion

		/// <summary>
		/// Gets the messages from local storage.
		/// </summary>
		/// <returns><c>true</c>, if messages from local storage was gotten, <c>false</c> otherwise.</returns>
		public bool GetMessagesFromLocalStorage()
		{
			bool result = false;
			try
			{
				// An empty result leaves AllMessages unchanged (possibly null) and returns false,
				// so an empty table does not clear a cache that is already loaded.
				var messagesList = GetRecordsBySQLQuery(GlobalConstants.getMessagesSQLCondition);
				if (messagesList != null && messagesList.Count > 0)
				{
					//sort the message by reference number 
					var sortListById = messagesList.OrderByDescending(message => message.ReferencenNo).ToList();
					if (sortListById != null && sortListById.Count > 0)
					{
						messagesList = sortListById;
					}
					AllMessages = messagesList;
					result = true;
				}
			}
			catch (Exception ex)
			{
				string msg = "Error in SELDANOR.MobileApps.Data.DataLayer.Comm.GetMessagesFromLocalStorage: " + ex.Message + Environment.NewLine + ex.StackTrace;
				BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
			}
			return result;
		}

		/// <summary>
		/// Gets the rcpt by message I.
		/// </summary>
		/// <returns>The rcpt by message I.</returns>
		/// <param name="messageId">Message identifier.</param>
		public List<MessageRcpt> GetRcptByMessageId(Guid messageId)
		{
			List<MessageRcpt> rcptList = null;
			try
			{
				// The Guid is formatted into the SQL text. Guid.ToString gives only hex digits and
				// hyphens, so the quoted value cannot break out of the string literal.
				string query = string.Format("SELECT * FROM {0} WHERE {1}='{2}'", "MessageRcpt",
														"MessageId", messageId);
				rcptList = RcptDataLayer.GetRecordsBySQLQuery(query);
			}
			catch (Exception ex)
			{
				string msg = "Error in SELDANOR.MobileApps.Data.Layer.Comm.MessageDataLayer.GetRcptByMessageId: " + ex.Message;
				BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
			}
			return rcptList;
		}

        #region Method to insert or replace , update and delete on local storage
        /// <summary>
        /// Inserts the or replace message.
        /// </summary>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        /// <param name="newMessage">New message.</param>
        public bool InsertOrReplaceMessageOnLocalStorage(Message newMessage)
        {
            bool result = false;
            try
            {
                // The true flag is passed on to SaveRecordWithChildren, which is expected to write
                // the related Rcpt and AttachNames rows along with the message.
                result = SaveRecordWithChildren(newMessage, true);
            }
            catch (Exception ex)
            {
                string msg = "Error in SELDANOR.MobileApps.Data.DataLayer.Comm.MessageDataLayer.InsertOrReplaceMessageOnLocalStorage: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
            }
            return result;
        }

        /// <summary>
        /// Deletes the message on local storage.
        /// </summary>
        /// <returns><c>true</c>, if message on local storage was deleted, <c>false</c> otherwise.</returns>
        /// <param name="message">Message.</param>
        public bool DeleteMessageOnLocalStorage(Message message)
        {
            bool result = false;
            try
            {
                // A null message throws here, and the catch turns that into a false result plus an
                // error notification.
                result = DeleteRecordByID(message.ID);
            }
            catch (Exception ex)
            {
                string msg = "Error in SELDANOR.MobileApps.Data.DataLayer.Comm.MessageDataLayer.DeleteMessageOnLocalStorage (by message): " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
            }
            return result;
        }

        /// <summary>
        /// Deletes the message on local storage.
        /// </summary>
        /// <returns><c>true</c>, if message on local storage was deleted, <c>false</c> otherwise.</returns>
        /// <param name="id">message id.</param>
        public bool DeleteMessageOnLocalStorage(Guid id)
        {
            bool result = false;
            try
            {
                result = DeleteRecordByID(id);
            }
            catch (Exception ex)
            {
                string msg = "Error in SELDANOR.MobileApps.Data.DataLayer.Comm.MessageDataLayer.DeleteMessageOnLocalStorage (by id): " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
            }
            return result;
        }

        #endregion

        /// <summary>
        /// Gets the message info.
        /// </summary>
        /// <returns>The message info.</returns>
        /// <param name="deviceID">Device I.</param>
        public DocInfo GetMessageInfo(string deviceID, Guid messageID)
		{
			DocInfo msgInfoDoc = null;
			try
			{
				// Offline returns null without making any call. Callers cannot tell "no network"
				// apart from "no info".
				if (WebService.IsConnectedToNetwork())
				{
					string strMsgId = messageID.ToString();
					WcfData.DocInfo messageInfoWCF = WebService.WcfService.MessageInfo(deviceID, strMsgId);
					if (messageInfoWCF != null)
					{
						msgInfoDoc = SetMsgInfoFromWCFObject(messageInfoWCF);
					}
				}
			}
			catch (Exception ex)
			{
				string msg = "Error in SELDANOR.MobileApps.Data.DataLayer.Comm.MessageDataManager.GetMessageInfo: " + ex.Message + Environment.NewLine + ex.StackTrace;
				BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
			}
			return msgInfoDoc;
		}

		/// <summary>
		/// Gets the set message comment.
		/// </summary>
		/// <returns>The set message comment.</returns>
		/// <param name="deviceID">Device I.</param>
		/// <param name="actionType">Action type 
		/// -1 = get current value;
		/// 1 = set new value.</param>
		/// <param name="messageID">Message id.</param>
		/// <param name="newValue">New value (for 
		/// (-1=) get current values please use emty string)
		/// else 
		/// RepliedBy, EditedBy, Comments, ReadBy 
		/// (example:  EditedBy:111;2,RepliedBy:oOo;14, ReadBy:35;65, Comments:pigs is fly)</param>
		public string GetSetMessageComment(string deviceID, int actionType, Guid messageID, string newValue)
		{
			string resultValue = string.Empty;
			try
			{
				string strMsgId = messageID.ToString();
				// If WcfService is null, the null-conditional gives null, not the string.Empty
				// default. Callers should check for both.
				resultValue = WebService.WcfService?.GetSetMessageComment(deviceID, actionType, strMsgId, newValue);
			}
			catch (Exception ex)
			{
				string msg = "Error in SELDANOR.MobileApps.Data.DataLayer.Comm.MessageDataManager.GetSetMessageComment: " + ex.Message + Environment.NewLine + ex.StackTrace;
				BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
			}
			return resultValue;
		}

		/// <summary>
		/// Gets the messages from wcf.
		/// </summary>
		/// <returns><c>true</c>, if messages from wcf was gotten, <c>false</c> otherwise.</returns>
		/// <param name="deviceID">Device I.</param>
		/// <param name="maxMessages">Max messages.</param>
		public bool GetMessagesFromWcf(string deviceID, int maxMessages)
		{
			bool result = false;
			try
			{
				WcfData.Message[] messageWCF = null;
				// The inner catch treats a failed call as a normal offline or Doze condition: it
				// is only written to the info logs, with no error notification, and the method
				// returns false.
				try
				{
					// check if webservice version is at least 3
					// if true call new version of MsgUpdate with HtmlText
					if (BaseSystemData.DeviceData.WebserviceVersion >= 3)
					{
						messageWCF = WebService.WcfService?.MsgUpdateV2(deviceID, maxMessages, true, false, BaseSystemData.DeviceData.IsHtmlTextEnabled);
					}
					else
					{
						messageWCF = WebService.WcfService?.MsgUpdate(deviceID, maxMessages, true, false);
					}


				}
				catch (Exception exception)
				{
					string msg = "Message update: connection to the server is not available or the android device is on Doze (standby) mode: " + Environment.NewLine + exception.StackTrace;
					BaseSystemData.InformationLayer.AddToInfoLogs(MessageInfoLogs, msg, false);
				}

				// A null or empty reply leaves every cache untouched and returns false.
				if (messageWCF != null && messageWCF.Length > 0)
				{
					var messageWCFList = new List<WcfData.Message>(messageWCF);
					result = SetMsgDataFromWCFObject(messageWCFList);
				}
			}
			catch (Exception ex)
			{
				string msg = "Error in SELDANOR.MobileApps.Data.DataLayer.Comm.MessageDataManager.GetMessagesFromWcf: " + ex.Message + Environment.NewLine + ex.StackTrace;
				BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
			}
			return result;
		}

		/// <summary>
		/// Gets the message.
		/// </summary>
		/// <returns>The message.</returns>
		/// <param name="deviceID">Device I.</param>
		/// <param name="messageID">ID of Message.</param>
		/// <param name="includingHtml">If set to <c>true</c> contains "Html" field. Otherwise "Html" Field is set to empty.</param>
		public Message GetMessage(string deviceID, Guid messageID, bool includingHtml)
		{
            Message msgObject = null;
            try
            {
                string msgId = messageID.ToString();

                WcfData.Message messageWCF = null;
                // includingHtml is only sent to version 3 and later servers. GetMessage on older
                // servers ignores it.
                if (BaseSystemData.DeviceData.WebserviceVersion >= 3)
                {
                    messageWCF = WebService.WcfService?.GetMessageV2(deviceID, msgId, includingHtml);
                }
                else
                {
                    messageWCF = WebService.WcfService?.GetMessage(deviceID, msgId);
                }
                // A null reply, or a null WcfService, comes back as a null message.
                msgObject = SetMessageFromWCFObject(messageWCF);
            }
            catch (Exception ex)
            {
                string msg = "Error in SELDANOR.MobileApps.Data.DataLayer.Comm.MessageDataManager.GetMessage: " + ex.Message + Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
            }
            return msgObject;
        }
        /// <summary>
        /// Gets the message by ID from local storage.
        /// This message is came from the MessageThread from message list on table view
        /// </summary>
        /// <returns>The message by ID.</returns>
        /// <param name="id">Identifier.</param>
        public Message GetMessageByID(Guid id)
		{
			Message msgObj = null;
			try
			{
				// This reads only the in-memory cache. If the cache was never loaded, AllMessages
				// is null, Find throws, and the catch returns null.
				msgObj = AllMessages.Find((i) => i.ID == id);
			}
			catch (Exception ex)
			{
				string msg = "Error in SELDANOR.MobileApps.Data.DataLayer.Comm.GetMessageByID: " + ex.Message;
				BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
			}
			return msgObj;
		}

		/// <summary>
		/// Inserts the or replace message on backround service.
		/// </summary>
		/// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
		/// <param name="newMessage">New message.</param>
		public bool InsertOrReplaceMessageOnBackroundService(Message newMessage)
		{
			bool result = false;
			try
			{
				// This only replaces a message that is already cached. A message that is not
				// cached is not added, and false is returned.
				if (AllMessages != null)
				{
					Message exitingMessage = AllMessages.Find((i) => i.ID == newMessage.ID);
					if (exitingMessage != null)
					{
						int msgIndex = AllMessages.IndexOf(exitingMessage);
						AllMessages[msgIndex] = newMessage;
						result = true;
					}
				}
			}
			catch (Exception ex)
			{
				string msg = "Error in SELDANOR.MobileApps.Data.DataLayer.Comm.InsertOrReplaceMessageOnBackroundService: " + ex.Message + Environment.NewLine + ex.StackTrace;
				BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
			}
			return result;
		}

		/// <summary>
		/// Delete message on backround service.
		/// </summary>
		/// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
		/// <param name="message">Message.</param>
		bool DeleteMessageOnBackroundService(Message message)
		{
			bool result = false;
			try
			{
				if (AllMessages != null && AllMessages.Count > 0)
				{
					// RemoveAll takes out every entry with a matching ID. The result is true when
					// at least one was removed.
					int messageDeleted = AllMessages.RemoveAll(i => i.ID == message.ID);
					result = (messageDeleted > 0) ? true : false;
				}
			}
			catch (Exception ex)
			{
				string msg = "Error in SELDANOR.MobileApps.Data.DataLayer.Comm.MessageDataLayer.DeleteMessageOnBackroundService (by message): " + ex.Message + Environment.NewLine + ex.StackTrace;
				BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
			}
			return result;
		}

		/// <summary>
		/// Delete message on backround service.
		/// </summary>
		/// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
		/// <param name="id">message id.</param>
		bool DeleteMessageOnBackroundService(Guid id)
		{
			bool result = false;
			try
			{
				if (AllMessages != null && AllMessages.Count > 0)
				{
					int messageDeleted = AllMessages.RemoveAll(i => i.ID == id);
					result = (messageDeleted > 0) ? true : false;
				}
			}
			catch (Exception ex)
			{
				string msg = "Error in SELDANOR.MobileApps.Data.DataLayer.Comm.MessageDataLayer.DeleteMessageOnBackroundService (by id): " + ex.Message + Environment.NewLine + ex.StackTrace;
				BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
			}
			return result;
		}

		/// <summary>
		/// Sets the messages notifications.
		/// </summary>
		/// <returns><c>true</c>, if messages notifications was set, <c>false</c> otherwise.</returns>
		/// <param name="isError">If set to <c>true</c> is error.</param>
		/// <param name="notificationMessage">Notification message.</param>
		public bool SetMessagesNotifications(bool isError, string notificationMessage)
		{
			bool result = false;

			try
			{
				// With no main activity, no notification is shown and false is returned. In that
				// case the running counter is not increased either.
				MainActivity activity = InterfaceService.MainStartActivity;

				if (activity != null)
				{
					SystemNotification sn = new SystemNotification();

					sn.IntendName = "MessageFragment";

					if (isError)
					{
						sn.NotificationText = notificationMessage;
						sn.ServiceId = GlobalConstants.MessageErrorNotificationId;
					}
					else
					{
						// The count adds up until the Messages list is shown (MessageFragment sets
						// it back to 0). For example, 3 earlier plus 2 now shows "5 message(s)
						// received". If NewMessagesFromWCF is null, this throws and the catch
						// returns false.
						AllNewMessagesFromWCFCount = AllNewMessagesFromWCFCount + NewMessagesFromWCF.Count;
						int newMessage = this.AllNewMessagesFromWCFCount;
						sn.NotificationText = newMessage.ToString() + " message(s) received";
						sn.ServiceId = GlobalConstants.MessageNotificationId;
					}
					result = NotificationService.SetAndroidNotifications(activity, sn);
				}
			}
			catch (Exception ex)
			{
				string msg = "Error in SELDANOR.MobileApps.Data.DataLayer.Comm.SetMessagesNotifications: " + ex.Message + Environment.NewLine + ex.StackTrace;
				BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
			}
			return result;
		}

		/// <summary>
		/// Sends the state of received messages.
		/// </summary>
		/// <returns><c>true</c>, if state of received messages was sent, <c>false</c> otherwise.</returns>
		/// <param name="deviceID">Device I.</param>
		/// <param name="newMessagesFromWCF">New messages from WCF.</param>
		public bool SendStateOfReceivedMessages(string deviceID, List<Message> newMessagesFromWCF)
		{
			bool result = false;
			try
			{
				// Nothing is sent when there are no messages or no network, and false is returned.
				if (newMessagesFromWCF != null && newMessagesFromWCF.Count > 0 && WebService.IsConnectedToNetwork())
				{
					var exchangeActions = new List<WcfData.ExchangeAction>();
					foreach (var message in newMessagesFromWCF)
					{
						// Each cached message sends one ExchangeAction with its ID and the fixed
						// codes BOT = 1 and EAT = 0.
						exchangeActions.Add(new WcfData.ExchangeAction() { OID = message.ID, BOT = 1, EAT = 0 });
					}

					var responseFromWCF = WebService.WcfService?.ConfirmReceivedObjects(deviceID, exchangeActions.ToArray());
					// A null WcfService gives a null reply, which becomes false.
					result = responseFromWCF.GetValueOrDefault();
				}
			}
			catch (Exception ex)
			{
				string msg = "Error in SELDANOR.MobileApps.Data.DataLayer.Comm.SendStateOfReceivedMessages: " + ex.Message + Environment.NewLine + ex.StackTrace;
				BaseSystemData.ExceptionLayer.CreateExceptionNotification(msg, true);
			}
			return result;
		}
        #endregion
	}


    
   
	/// <summary>
	/// Draft message attach data layer.
	/// </summary>
	public class DraftMessageAttachDataLayer : BaseLayer<DraftMessageAttach>
	{
		public DraftMessageAttachDataLayer()
		{

		}
	}

	/// <summary>
	/// New message attach data layer.
	/// </summary>
	public class NewMessageAttachDataLayer : BaseLayer<NewMessageAttach>
	{
		public NewMessageAttachDataLayer()
		{
		}
	}

	/// <summary>
	/// Draft message attach names data layer.
	/// </summary>
	public class DraftMessageAttachNameDataLayer : BaseLayer<DraftMessageAttachName>
	{
		public DraftMessageAttachNameDataLayer()
		{

		}
	}

	/// <summary>
	/// New messages attach infos data layer.
	/// </summary>
	public class NewMessageAttachInfoDataLayer : BaseLayer<NewMessageAttachInfo>
	{
		public NewMessageAttachInfoDataLayer()
		{

		}
	}

	/// <summary>
	/// Message rcpt data layer.
	/// </summary>
	public class MessageRcptDataLayer : BaseLayer<MessageRcpt>
	{
		public MessageRcptDataLayer()
		{
			
		}
	 }

}
