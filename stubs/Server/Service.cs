// Stands in for the app's server ("System 5" web service) and its licence service: one handler per web method
// of the app's proxies BasicHttpBinding_IService and WCFLicenseService.License, with the same name and
// signature. Every answer is computed from the store and every write changes it: messages sent are delivered
// to their internal recipients, read marks reach the reader's other devices, inserted, changed and deleted
// addresses and calendar entries reach every device whose user holds the book, and objects wait in each
// device's queue until ConfirmReceivedObjects names them (deletions and read marks until delivered).
using System;
using System.Collections.Generic;
using System.Linq;
using SELDANOR.MobileApps.AndroidWCFService;

namespace SELDANOR.Stubs.Server
{
    public class Service
    {
        /// <summary>LicenceInfoType.Error: the licence stand-in refuses every device.</summary>
        const int LicenceError = 10;

        /// <summary>Client_CommServices dialled with the country prefix: Fax, Mobile, Switchboard, Phone.</summary>
        static readonly int[] PhoneServices = { 2, 3, 21, 22 };

        public Service(Store store)
        {
            this.Store = store;
        }

        public Store Store { get; }

        #region Licence service

        public int DeviceGetLicence(string deviceID)
        {
            return LicenceError;
        }

        #endregion

        #region Service state and configuration

        public bool GetServiceState()
        {
            return true;
        }

        public bool GetPermissionServiceState(string deviceID)
        {
            return deviceID != null && this.Store.Devices.ContainsKey(deviceID);
        }

        public WebserviceConfig GetServiceVersion(string deviceID)
        {
            this.Store.UserOf(deviceID);
            return this.Store.Service;
        }

        public string GetBotURL(string deviceID)
        {
            this.Store.UserOf(deviceID);
            return this.Store.BotUrl;
        }

        public UserConfig GetUserConfig(string deviceID)
        {
            User user = this.Store.UserOf(deviceID);
            return new UserConfig
            {
                ID = user.ID,
                UserName = user.UserName,
                Initials = user.Initials,
                MsgBooks = user.MsgBooks,
                AddrBooks = user.AddrBooks,
                CalBooks = user.CalBooks,
                VslBooks = user.VslBooks,
                SendGroups = user.SendGroups.Select(g => Store.Copy<SendGroup>(g)).ToArray(),
            };
        }

        public SystemConfig[] GetGlobalConfig(string deviceID)
        {
            this.Store.UserOf(deviceID);
            return this.Store.GlobalConfig.ToArray();
        }

        public SystemConfig[] GetAddressConfig(string deviceID)
        {
            this.Store.UserOf(deviceID);
            return this.Store.AddressConfig.ToArray();
        }

        public SystemConfig[] GetCalendarConfig(string deviceID)
        {
            this.Store.UserOf(deviceID);
            return this.Store.CalendarConfig.ToArray();
        }

        public Country[] GetCountries(string deviceID)
        {
            this.Store.UserOf(deviceID);
            return this.Store.Countries.ToArray();
        }

        #endregion

        #region Receive cycles

        public Message[] MsgUpdate(string deviceID, int maxMessages, bool option1, bool option2)
        {
            return this.MsgUpdateV2(deviceID, maxMessages, option1, option2, false);
        }

        public Message[] MsgUpdateV2(string deviceID, int maxMessages, bool option1, bool option2, bool isHtmlTextEnabled)
        {
            User user = this.Store.UserOf(deviceID);
            List<Guid> queue = this.Store.Devices[deviceID].Messages;
            queue.RemoveAll(id => this.FindMessage(id) == null);
            return queue.Take(Limit(maxMessages)).Select(id => this.Render(user, this.FindMessage(id), isHtmlTextEnabled)).ToArray();
        }

        public Address[] AddressUpdate(string deviceID, int maxAddresses, bool option1)
        {
            User user = this.Store.UserOf(deviceID);
            List<Guid> queue = this.Store.Devices[deviceID].Addresses;
            queue.RemoveAll(id => this.FindAddress(id) == null);
            return queue.Take(Limit(maxAddresses)).Select(id => this.Render(user, this.FindAddress(id))).ToArray();
        }

        public Calendar[] CalendarUpdate(string deviceID, int maxRecords, bool option1)
        {
            this.Store.UserOf(deviceID);
            List<Guid> queue = this.Store.Devices[deviceID].Calendars;
            queue.RemoveAll(id => this.FindCalendar(id) == null);
            return queue.Take(Limit(maxRecords)).Select(id => this.Render(this.FindCalendar(id))).ToArray();
        }

        /// <summary>Takes the named objects (EAT 0 = received) out of the device's message, address and calendar queues.</summary>
        public bool ConfirmReceivedObjects(string deviceID, ExchangeAction[] actions)
        {
            this.Store.UserOf(deviceID);
            DeviceQueues queues = this.Store.Devices[deviceID];
            foreach (ExchangeAction action in actions ?? new ExchangeAction[0])
                if (action != null && action.EAT == 0)
                {
                    queues.Messages.Remove(action.OID);
                    queues.Addresses.Remove(action.OID);
                    queues.Calendars.Remove(action.OID);
                }
            return true;
        }

        public MessageReadUpdate[] MessageReadUpdate(string deviceID, int maxRecords)
        {
            this.Store.UserOf(deviceID);
            return Dequeue(this.Store.Devices[deviceID].ReadUpdates, maxRecords);
        }

        public DeletObject[] GetDeletedObjects(string deviceID, int maxRecords, bool option1)
        {
            this.Store.UserOf(deviceID);
            return Dequeue(this.Store.Devices[deviceID].Deleted, maxRecords);
        }

        #endregion

        #region Messages

        public Message GetMessage(string deviceID, string messageId)
        {
            return this.GetMessageV2(deviceID, messageId, false);
        }

        public Message GetMessageV2(string deviceID, string messageId, bool includingHtml)
        {
            User user = this.Store.UserOf(deviceID);
            StoredMessage message = this.FindMessage(ParseId(messageId));
            return message == null ? null : this.Render(user, message, includingHtml);
        }

        public DocInfo MessageInfo(string deviceID, string messageId)
        {
            this.Store.UserOf(deviceID);
            StoredMessage message = this.FindMessage(ParseId(messageId));
            if (message == null)
                return null;
            return new DocInfo
            {
                ReadBy = this.Names(message.ReadBy),
                RepliedBy = this.Names(message.RepliedBy),
                EditedBy = this.Names(message.EditedBy),
                Comments = string.Join(Environment.NewLine, message.Comments.Select(c => this.Store.PersonName(c.Key) + ": " + c.Value)),
            };
        }

        /// <summary>actionType 1 (Comm_MessageInfo Get) reads the caller's comment on the message, 2 (Set) stores newValue as it.</summary>
        public string GetSetMessageComment(string deviceID, int actionType, string messageId, string newValue)
        {
            User user = this.Store.UserOf(deviceID);
            StoredMessage message = this.FindMessage(ParseId(messageId));
            if (message == null)
                throw new SoapFault("Client", "Unknown message '" + messageId + "'.");
            if (actionType == 2)
            {
                if (string.IsNullOrEmpty(newValue))
                    message.Comments.Remove(user.ID);
                else
                    message.Comments[user.ID] = newValue;
            }
            string comment;
            return message.Comments.TryGetValue(user.ID, out comment) ? comment : "";
        }

        /// <summary>Marks the message read for the caller's user; the user's other devices learn it through MessageReadUpdate.</summary>
        public bool SetMessageToRead(string deviceID, string messageId)
        {
            User user = this.Store.UserOf(deviceID);
            StoredMessage message = this.FindMessage(ParseId(messageId));
            if (message == null)
                return false;
            if (!message.ReadBy.Contains(user.ID))
            {
                message.ReadBy.Add(user.ID);
                message.SYS_SYNC = Guid.NewGuid();
                foreach (KeyValuePair<string, DeviceQueues> device in this.Store.Devices)
                    if (device.Value.User == user.ID && !device.Key.Equals(deviceID, StringComparison.OrdinalIgnoreCase))
                        device.Value.ReadUpdates.Add(new MessageReadUpdate { MessageID = message.ID, SysSync = message.SYS_SYNC });
            }
            return true;
        }

        /// <summary>
        /// Creates the message (one per recipient with IndividualMessages), filed in the send group's book and in
        /// the inbox (first message book) of every internal recipient, or in the send group's book of a recipient
        /// address that is a send group's address; returns how many messages were made. A NewMessage.ID already
        /// sent is not sent again.
        /// </summary>
        public int SendMessageExtV2(string deviceID, NewMessage message)
        {
            User user = this.Store.UserOf(deviceID);
            if (message == null)
                throw new SoapFault("Client", "No message given.");
            List<Guid> created;
            if (message.ID != Guid.Empty && this.Store.SentMessages.TryGetValue(message.ID, out created))
                return created.Count;

            UserSendGroup group = user.SendGroups.FirstOrDefault(g => g.ID == message.SendGroup)
                ?? user.SendGroups.FirstOrDefault(g => Same(g.Address, message.Address)) ?? user.SendGroups.FirstOrDefault();
            Guid senderBook = group != null && user.MsgBooks.Any(b => b.ID == group.Book) ? group.Book : user.MsgBooks.Select(b => b.ID).FirstOrDefault();

            // New attachments first, then those of original messages that the message takes over.
            List<Tuple<string, int, string>> attachments = new List<Tuple<string, int, string>>();
            foreach (NewMessageAttach attachment in (message.NewAttachments ?? new NewMessageAttach[0]).Where(a => a != null))
                attachments.Add(Tuple.Create(attachment.Name ?? "", (int)attachment.Size, attachment.Data ?? ""));
            foreach (NewMessageAttachInfo info in (message.NewAttachInfo ?? new NewMessageAttachInfo[0]).Where(a => a != null))
            {
                StoredMessage source = this.FindMessage(info.OriginalMessageID);
                MessageAttachName name = source == null ? null : source.AttachNames.FirstOrDefault(a => a.Sequence == info.SequenceNo);
                string data;
                if (name != null)
                    attachments.Add(Tuple.Create(name.Name, name.Size, source.Data.TryGetValue(name.Sequence, out data) ? data : ""));
            }

            NewMessageRcpt[] recipients = (message.NewRcpt ?? new NewMessageRcpt[0]).Where(r => r != null).ToArray();
            List<NewMessageRcpt[]> parts = message.IndividualMessages && recipients.Length > 1
                ? recipients.Select(r => new[] { r }).ToList() : new List<NewMessageRcpt[]> { recipients };
            created = new List<Guid>();
            foreach (NewMessageRcpt[] part in parts)
            {
                StoredMessage sent = new StoredMessage
                {
                    ID = created.Count == 0 && message.ID != Guid.Empty ? message.ID : Guid.NewGuid(),
                    ReferencenNo = this.Store.Messages.Select(m => m.ReferencenNo).DefaultIfEmpty(0).Max() + 1,
                    Subject = message.Subject ?? "",
                    Text = message.Text ?? "",
                    HtmlText = message.HtmlText ?? "",
                    Sender = !string.IsNullOrEmpty(message.Address) ? message.Address : group != null ? group.Address : "",
                    SenderName = user.UserName,
                    SenderKey = user.Initials,
                    SenderID = user.ID,
                    Date = DateTime.Now,
                };
                List<Guid> books = new List<Guid>();
                if (senderBook != Guid.Empty)
                    books.Add(senderBook);
                List<MessageRcpt> rcpts = new List<MessageRcpt>();
                foreach (NewMessageRcpt recipient in part)
                {
                    MessageRcpt rcpt = Store.Copy<MessageRcpt>(recipient);
                    rcpt.ID = Guid.NewGuid();
                    User internalUser = recipient.RcptID == Guid.Empty ? null : this.Store.UserById(recipient.RcptID);
                    if (internalUser != null && internalUser.MsgBooks.Length > 0)
                    {
                        books.Add(internalUser.MsgBooks[0].ID);
                        if (string.IsNullOrEmpty(rcpt.Name))
                            rcpt.Name = internalUser.UserName;
                    }
                    foreach (User other in this.Store.Users)
                        books.AddRange(other.SendGroups.Where(g => Same(g.Address, recipient.Address) && g.Book != Guid.Empty).Select(g => g.Book));
                    rcpts.Add(rcpt);
                }
                sent.Rcpt = rcpts.ToArray();
                sent.Books = books.Distinct().ToArray();
                sent.AttachNames = attachments.Select((a, i) => new MessageAttachName { ID = Guid.NewGuid(), Name = a.Item1, Size = a.Item2, Sequence = i + 1 }).ToArray();
                for (int i = 0; i < attachments.Count; i++)
                    sent.Data[i + 1] = attachments[i].Item3;
                Stamp(sent, null, user);
                this.Store.Normalize(sent);
                this.Store.Messages.Add(sent);
                created.Add(sent.ID);
                this.Store.Publish(Store.MessageType, sent.ID, new List<User>(), this.Store.Readers(sent));
            }

            StoredMessage original = this.FindMessage(message.OriginalMessage);
            if (original != null && message.IsReply && !original.RepliedBy.Contains(user.ID))
                original.RepliedBy.Add(user.ID);
            if (original != null && message.IsEdit && !original.EditedBy.Contains(user.ID))
                original.EditedBy.Add(user.ID);
            if (message.ID != Guid.Empty)
                this.Store.SentMessages[message.ID] = created;
            return created.Count;
        }

        public string GetAttachmentAsFile(string deviceID, string messageId, int sequenceNo)
        {
            this.Store.UserOf(deviceID);
            StoredMessage message = this.FindMessage(ParseId(messageId));
            string data;
            return message != null && message.Data.TryGetValue(sequenceNo, out data) ? data : "";
        }

        #endregion

        #region Deleting, addresses and calendar entries

        /// <summary>
        /// recType 1 (message) and 2 (address, with the addresses below it) leave the book accessBookId, and are
        /// gone once in no book; 3 (calendar entry) is deleted. Needs AllowDelete on the book.
        /// </summary>
        public bool DeleteObject(string deviceID, Guid recId, Guid accessBookId, int recType)
        {
            User user = this.Store.UserOf(deviceID);
            if (recType == Store.MessageType)
            {
                StoredMessage message = this.FindMessage(recId);
                IBook book = message == null ? null : DeletingBook(user.MsgBooks, accessBookId, message.Books);
                if (book == null)
                    return false;
                List<User> before = this.Store.Readers(message);
                message.Books = message.Books.Where(b => b != book.ID).ToArray();
                Stamp(message, message, user);
                this.Store.Publish(Store.MessageType, message.ID, before, this.Store.Readers(message));
                return true;
            }
            if (recType == Store.AddressType)
            {
                Address address = this.FindAddress(recId);
                IBook book = address == null ? null : DeletingBook(user.AddrBooks, accessBookId, address.Books);
                if (book == null)
                    return false;
                List<Address> removed = new List<Address> { address };
                for (int i = 0; i < removed.Count; i++)
                    removed.AddRange(this.Store.Addresses.Where(a => a.ParentID == removed[i].ID && !removed.Contains(a)));
                foreach (Address item in removed)
                {
                    List<User> before = this.Store.Readers(item);
                    item.Books = item.Books.Where(b => b != book.ID).ToArray();
                    Stamp(item, item, user);
                    if (item.Books.Length == 0)
                        this.Store.Addresses.Remove(item);
                    this.Store.Publish(Store.AddressType, item.ID, before, this.Store.Readers(item));
                }
                return true;
            }
            if (recType == 3 || recType == Store.CalendarType)
            {
                Calendar calendar = this.FindCalendar(recId);
                IBook book = calendar == null ? null : User.Book(user.CalBooks, calendar.OwnerID);
                if (book == null || !book.AllowDelete)
                    return false;
                List<User> before = this.Store.Readers(calendar);
                this.Store.Calendars.Remove(calendar);
                this.Store.Publish(Store.CalendarType, calendar.ID, before, new List<User>());
                if (calendar.RootID == Guid.Empty)
                {
                    calendar.Invitations = new Guid[0];
                    this.Invite(calendar);
                }
                return true;
            }
            return false;
        }

        public bool InsertAddress(string deviceID, NewAddress address)
        {
            return this.SaveAddress(deviceID, address);
        }

        public bool ChangeAddress(string deviceID, NewAddress address)
        {
            return this.SaveAddress(deviceID, address);
        }

        public bool InsertCalendar(string deviceID, NewCalendar calendar)
        {
            return this.SaveCalendar(deviceID, calendar);
        }

        public bool ChangeCalendar(string deviceID, NewCalendar calendar)
        {
            return this.SaveCalendar(deviceID, calendar);
        }

        /// <summary>
        /// Inserts or replaces the address (by ID) in the books it names that the user holds (or the user's first
        /// book allowing inserts); needs AllowInsert (new) or AllowEdit (existing) on each. Books of other users
        /// the address is in are kept.
        /// </summary>
        bool SaveAddress(string deviceID, NewAddress source)
        {
            User user = this.Store.UserOf(deviceID);
            if (source == null || source.ID == Guid.Empty)
                return false;
            Address old = this.FindAddress(source.ID);
            Guid[] books = (source.Books ?? new Guid[0]).Where(b => User.Book(user.AddrBooks, b) != null).Distinct().ToArray();
            if (books.Length == 0)
                books = old != null ? old.Books.Where(b => User.Book(user.AddrBooks, b) != null).ToArray()
                    : user.AddrBooks.Where(b => b.AllowInsert).Select(b => b.ID).Take(1).ToArray();
            if (books.Length == 0 || books.Any(b => old == null ? !User.Book(user.AddrBooks, b).AllowInsert : !User.Book(user.AddrBooks, b).AllowEdit))
                return false;

            Address address = Store.Copy<Address>(source);
            address.Books = (old == null ? new Guid[0] : old.Books.Where(b => User.Book(user.AddrBooks, b) == null)).Concat(books).ToArray();
            address.Comms = (source.Comms ?? new NewAddressComm[0]).Where(c => c != null).Select(c => Store.Copy<AddressComm>(c)).ToArray();
            Stamp(address, old, user);
            this.Store.Normalize(address);
            List<User> before = old == null ? new List<User>() : this.Store.Readers(old);
            if (old != null)
                this.Store.Addresses[this.Store.Addresses.IndexOf(old)] = address;
            else
                this.Store.Addresses.Add(address);
            this.Store.Publish(Store.AddressType, address.ID, before, this.Store.Readers(address));
            return true;
        }

        /// <summary>
        /// Inserts or replaces the calendar entry (by ID) in the calendar book OwnerID (the user's personal book when
        /// empty); needs AllowInsert (new) or AllowEdit (existing) on it.
        /// </summary>
        bool SaveCalendar(string deviceID, NewCalendar source)
        {
            User user = this.Store.UserOf(deviceID);
            if (source == null || source.ID == Guid.Empty)
                return false;
            Calendar old = this.FindCalendar(source.ID);
            Guid owner = source.OwnerID != Guid.Empty ? source.OwnerID : old != null ? old.OwnerID : user.ID;
            IBook book = User.Book(user.CalBooks, owner);
            if (book == null || !(old == null ? book.AllowInsert : book.AllowEdit))
                return false;
            if (old != null && old.OwnerID != owner && (User.Book(user.CalBooks, old.OwnerID) == null || !User.Book(user.CalBooks, old.OwnerID).AllowEdit))
                return false;

            Calendar calendar = Store.Copy<Calendar>(source);
            calendar.OwnerID = owner;
            if (string.IsNullOrEmpty(calendar.Owner))
                calendar.Owner = owner == user.ID ? user.UserName : ((CalBooks)book).Name;
            calendar.Exceptions = (source.Exceptions ?? new NewCalendarException[0]).Where(e => e != null).Select(e => Store.Copy<CalendarException>(e)).ToArray();
            Stamp(calendar, old, user);
            this.Store.Normalize(calendar);
            List<User> before = old == null ? new List<User>() : this.Store.Readers(old);
            if (old != null)
                this.Store.Calendars[this.Store.Calendars.IndexOf(old)] = calendar;
            else
                this.Store.Calendars.Add(calendar);
            this.Store.Publish(Store.CalendarType, calendar.ID, before, this.Store.Readers(calendar));
            if (calendar.RootID == Guid.Empty)
                this.Invite(calendar);
            return true;
        }

        /// <summary>
        /// An entry inviting users (Invitations naming a user's personal calendar book) gets a copy in each invited
        /// user's book (RootID = the entry) that keeps the invited user's answer (InvStat, InvCom, PStartD, PStopD);
        /// copies of users no longer invited are removed.
        /// </summary>
        void Invite(Calendar root)
        {
            List<Guid> invited = (root.Invitations ?? new Guid[0]).Where(id => id != root.OwnerID && this.Store.UserById(id) != null).ToList();
            foreach (Calendar copy in this.Store.Calendars.Where(c => c.RootID == root.ID && !invited.Contains(c.OwnerID)).ToList())
            {
                List<User> before = this.Store.Readers(copy);
                this.Store.Calendars.Remove(copy);
                this.Store.Publish(Store.CalendarType, copy.ID, before, new List<User>());
            }
            foreach (Guid id in invited)
            {
                Calendar old = this.Store.Calendars.FirstOrDefault(c => c.RootID == root.ID && c.OwnerID == id);
                Calendar copy = this.Render(root);
                copy.ID = old != null ? old.ID : Guid.NewGuid();
                copy.RootID = root.ID;
                copy.OwnerID = id;
                copy.Owner = this.Store.UserById(id).UserName;
                copy.SYS_SYNC = Guid.NewGuid();
                foreach (CalendarException exception in copy.Exceptions)
                    exception.ID = Guid.NewGuid();
                copy.InvStat = old != null ? old.InvStat : 0;
                copy.InvCom = old != null ? old.InvCom : "";
                copy.PStartD = old != null ? old.PStartD : root.StartDate;
                copy.PStopD = old != null ? old.PStopD : root.StopDate;
                this.Store.Normalize(copy);
                if (old != null)
                    this.Store.Calendars[this.Store.Calendars.IndexOf(old)] = copy;
                else
                    this.Store.Calendars.Add(copy);
                this.Store.Publish(Store.CalendarType, copy.ID, new List<User>(), this.Store.Readers(copy));
            }
        }

        /// <summary>The book, held by the user with AllowDelete, that the object leaves: accessBookId if the object is in it, else the first such book the object is in.</summary>
        static IBook DeletingBook(IEnumerable<IBook> userBooks, Guid accessBookId, Guid[] objectBooks)
        {
            List<IBook> candidates = userBooks.Where(b => b.AllowDelete && objectBooks.Contains(b.ID)).ToList();
            return candidates.FirstOrDefault(b => b.ID == accessBookId) ?? candidates.FirstOrDefault();
        }

        #endregion

        #region Filing and storage

        public Folder[] GetRootFolder(string deviceID)
        {
            return this.GetFolder(deviceID, "");
        }

        public Folder[] GetFolder(string deviceID, string parentFolderId)
        {
            this.Store.UserOf(deviceID);
            Guid parent = ParseId(parentFolderId);
            return this.Store.Folders.Where(f => f.Parent == parent).Select(this.Render).ToArray();
        }

        public Folder CreateFolder(string deviceID, string parentFolderId, string newFolderName)
        {
            User user = this.Store.UserOf(deviceID);
            Guid parent = ParseId(parentFolderId);
            if (string.IsNullOrWhiteSpace(newFolderName) || (parent != Guid.Empty && !this.Store.Folders.Any(f => f.ID == parent)))
                return null;
            Folder folder = new Folder { ID = Guid.NewGuid(), Name = newFolderName.Trim(), Parent = parent };
            Stamp(folder, null, user);
            this.Store.Folders.Add(folder);
            return this.Render(folder);
        }

        public bool PlaceInFolder(string deviceID, string folderId, int objectType, string recId)
        {
            this.Store.UserOf(deviceID);
            Guid folder = ParseId(folderId);
            Guid message = ParseId(recId);
            if (!this.Store.Folders.Any(f => f.ID == folder) || this.FindMessage(message) == null)
                return false;
            if (!this.Store.FolderEntries.Any(e => e.Owner == folder && e.Message == message))
                this.Store.FolderEntries.Add(new Entry { ID = Guid.NewGuid(), Owner = folder, Message = message });
            return true;
        }

        public bool CopyIntoStorage(string deviceID, int objectType, string objectId)
        {
            User user = this.Store.UserOf(deviceID);
            StoredMessage message = this.FindMessage(ParseId(objectId));
            if (message == null)
                return false;
            this.Store.StorageEntries.Add(new Entry { ID = Guid.NewGuid(), Owner = user.ID, Message = message.ID });
            return true;
        }

        public bool DeleteStorageEntry(string deviceID, string entryId)
        {
            User user = this.Store.UserOf(deviceID);
            Guid id = ParseId(entryId);
            return this.Store.StorageEntries.RemoveAll(e => e.ID == id && e.Owner == user.ID) > 0;
        }

        /// <summary>
        /// The entries of a folder (recType 0, sourceId = folder id) or of the user's storage (recType 1), newest
        /// message first; operation 0 gives the first page, 1 the page after the entry currentRecordId.
        /// </summary>
        public FolderAndStorageEntries[] GetMsgObjects(string deviceID, int recType, int operation, string sourceId, string currentRecordId, int maxRecords)
        {
            User user = this.Store.UserOf(deviceID);
            IEnumerable<Entry> entries = recType == 0 ? this.Store.FolderEntries.Where(e => e.Owner == ParseId(sourceId)) : this.Store.StorageEntries.Where(e => e.Owner == user.ID);
            List<FolderAndStorageEntries> list = entries.Where(e => this.FindMessage(e.Message) != null).Select(e => this.Render(user, e)).OrderByDescending(e => e.Date).ToList();
            if (operation == 1)
            {
                int index = list.FindIndex(e => e.ID == ParseId(currentRecordId));
                list = index < 0 ? new List<FolderAndStorageEntries>() : list.Skip(index + 1).ToList();
            }
            return list.Take(Limit(maxRecords)).ToArray();
        }

        #endregion

        #region Editor lookups

        /// <summary>Vessels (1) and auto-texts (2) of the store, or the user's addresses (3), whose name contains name.</summary>
        public ObjectRec[] GetObjects(string deviceID, int objectType, string name)
        {
            User user = this.Store.UserOf(deviceID);
            if (objectType == 3)
                return this.Store.Addresses.Where(a => this.Store.Sees(user, a) && Matches(a.Name, name)).Select(a => new ObjectRec { Id = a.ID, Name = a.Name }).ToArray();
            return this.Store.Objects.Where(o => o.Type == objectType && Matches(o.Name, name)).Select(o => new ObjectRec { Id = o.Id, Name = o.Name }).ToArray();
        }

        public string GetObjectDetails(string deviceID, int objectType, string objectId)
        {
            User user = this.Store.UserOf(deviceID);
            Guid id = ParseId(objectId);
            if (objectType == 3)
            {
                Address address = this.FindAddress(id);
                if (address == null || !this.Store.Sees(user, address))
                    return "";
                Country country = this.Store.Countries.FirstOrDefault(c => c.CountryCode == address.CountryID);
                IEnumerable<string> lines = new[] { address.Name, address.VisAddress, ((address.VisZip ?? "") + " " + (address.VisTown ?? "")).Trim(), country == null ? null : country.Name }
                    .Concat(address.Comms.Select(c => (PhoneServices.Contains(c.Service) && country != null ? country.PhonePrefix + " " + (c.AreaCode ?? "") + " " : "") + (c.Number ?? "")));
                return string.Join(Environment.NewLine, lines.Where(l => !string.IsNullOrWhiteSpace(l)));
            }
            StoredObject item = this.Store.Objects.FirstOrDefault(o => o.Type == objectType && o.Id == id);
            return item == null ? "" : item.Details;
        }

        public string GetLastSearchBotResult(string deviceID, int objectType)
        {
            return this.Store.UserOf(deviceID).LastBotResult;
        }

        public CommGroup[] GetCommGroup(string deviceID, string name)
        {
            this.Store.UserOf(deviceID);
            return this.Store.CommGroups.Where(g => Matches(g.Name, name)).Select(g => new CommGroup { Id = g.Id, Name = g.Name, Entries = g.Members.Count, Folder = g.Folder }).ToArray();
        }

        public CommGroupEntry[] GetCommGroupDetails(string deviceID, string commGroupId)
        {
            this.Store.UserOf(deviceID);
            StoredCommGroup group = this.Store.CommGroups.FirstOrDefault(g => g.Id == ParseId(commGroupId));
            return group == null ? new CommGroupEntry[0] : group.Members.ToArray();
        }

        #endregion

        #region Helpers

        StoredMessage FindMessage(Guid id)
        {
            return this.Store.Messages.FirstOrDefault(m => m.ID == id);
        }

        Address FindAddress(Guid id)
        {
            return this.Store.Addresses.FirstOrDefault(a => a.ID == id);
        }

        Calendar FindCalendar(Guid id)
        {
            return this.Store.Calendars.FirstOrDefault(c => c.ID == id);
        }

        /// <summary>The message as the user sees it: its books among the user's, Inbound and Read for the user, HTML only when asked for.</summary>
        Message Render(User user, StoredMessage message, bool html)
        {
            Message result = Store.Copy<Message>(message);
            result.Books = message.Books.Where(b => user.MsgBooks.Any(x => x.ID == b)).ToArray();
            result.BooksBlob = "";
            result.Inbound = message.SenderID != user.ID;
            result.Read = message.SenderID == user.ID || message.ReadBy.Contains(user.ID);
            result.HtmlText = html ? message.HtmlText ?? "" : "";
            result.Rcpt = message.Rcpt.Select(r => Store.Copy<MessageRcpt>(r)).ToArray();
            result.AttachNames = message.AttachNames.Select(a => Store.Copy<MessageAttachName>(a)).ToArray();
            result.Attachments = result.AttachNames.Length > 0;
            return result;
        }

        Address Render(User user, Address address)
        {
            Address result = Store.Copy<Address>(address);
            result.Books = address.Books.Where(b => user.AddrBooks.Any(x => x.ID == b)).ToArray();
            result.BooksBlob = "";
            result.Comms = address.Comms.Select(c => Store.Copy<AddressComm>(c)).ToArray();
            return result;
        }

        Calendar Render(Calendar calendar)
        {
            Calendar result = Store.Copy<Calendar>(calendar);
            result.Exceptions = calendar.Exceptions.Select(e => Store.Copy<CalendarException>(e)).ToArray();
            return result;
        }

        Folder Render(Folder folder)
        {
            Folder result = Store.Copy<Folder>(folder);
            result.HasChildren = this.Store.Folders.Any(f => f.Parent == folder.ID);
            return result;
        }

        FolderAndStorageEntries Render(User user, Entry entry)
        {
            StoredMessage message = this.FindMessage(entry.Message);
            return new FolderAndStorageEntries
            {
                ID = entry.ID,
                SYS_SYNC = message.SYS_SYNC,
                MessageID = message.ID,
                DocNo = message.ReferencenNo,
                Sender = string.IsNullOrEmpty(message.SenderName) ? message.Sender : message.SenderName,
                Receiver = string.Join(", ", message.Rcpt.Select(r => string.IsNullOrEmpty(r.Name) ? r.Address : r.Name)),
                Subject = message.Subject,
                Date = message.Date,
                Inbound = message.SenderID != user.ID,
                HasAttachments = message.AttachNames.Length > 0,
            };
        }

        string Names(IEnumerable<Guid> persons)
        {
            return string.Join(", ", persons.Select(this.Store.PersonName).Where(n => n != null));
        }

        /// <summary>Creation (kept from the old version), change and a new SYS_SYNC, which the client reads as "confirmed by the server".</summary>
        static void Stamp(BaseDataObject item, BaseDataObject old, User user)
        {
            DateTime now = DateTime.Now;
            item.CreationDate = old != null ? old.CreationDate : now;
            item.CreatedBy = old != null ? old.CreatedBy : user.UserName;
            item.ChangedDate = now;
            item.ChangedBy = user.UserName;
            item.SYS_SYNC = Guid.NewGuid();
        }

        static T[] Dequeue<T>(List<T> queue, int max)
        {
            T[] items = queue.Take(Limit(max)).ToArray();
            queue.RemoveRange(0, items.Length);
            return items;
        }

        static int Limit(int max)
        {
            return max > 0 ? max : int.MaxValue;
        }

        static Guid ParseId(string id)
        {
            Guid result;
            return Guid.TryParse(id, out result) ? result : Guid.Empty;
        }

        static bool Same(string a, string b)
        {
            return !string.IsNullOrWhiteSpace(a) && string.Equals(a.Trim(), (b ?? "").Trim(), StringComparison.OrdinalIgnoreCase);
        }

        static bool Matches(string value, string filter)
        {
            return string.IsNullOrWhiteSpace(filter) || (value ?? "").IndexOf(filter.Trim(), StringComparison.OrdinalIgnoreCase) >= 0;
        }

        #endregion
    }
}
