// Stands in for the app's server ("System 5" web service): its data. The in-memory store loaded from seed.json
// (users with their devices, books and send groups; system configs; countries; folders; storage; objects;
// comm groups; messages, addresses and calendar entries), the per-device queues of the receive cycles, and the
// rules who sees what: a message is seen by the users holding one of its books, an address likewise, a
// calendar entry by the users holding the calendar book named by its OwnerID.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;
using SELDANOR.MobileApps.AndroidWCFService;

namespace SELDANOR.MobileApps.AndroidWCFService
{
    /// <summary>The rights every access book type carries.</summary>
    public interface IBook
    {
        Guid ID { get; }
        bool AllowEdit { get; }
        bool AllowInsert { get; }
        bool AllowDelete { get; }
        Guid UserConfigId { get; set; }
    }

    public partial class MsgBooks : IBook { }

    public partial class AddrBooks : IBook { }

    public partial class CalBooks : IBook { }

    public partial class VslBooks : IBook { }
}

namespace SELDANOR.Stubs.Server
{
    /// <summary>A user: ID is the person id, the UserConfig.ID and the ID of the personal calendar book.</summary>
    public class User
    {
        public Guid ID;
        public string UserName = "";
        public string Initials = "";
        public List<string> Devices = new List<string>();
        public string LastBotResult = "";
        public MsgBooks[] MsgBooks = new MsgBooks[0];
        public AddrBooks[] AddrBooks = new AddrBooks[0];
        public CalBooks[] CalBooks = new CalBooks[0];
        public VslBooks[] VslBooks = new VslBooks[0];
        public UserSendGroup[] SendGroups = new UserSendGroup[0];

        /// <summary>The book with this id among the given books of the user, or null.</summary>
        public static IBook Book(IEnumerable<IBook> books, Guid id)
        {
            return books.FirstOrDefault(b => b.ID == id);
        }
    }

    /// <summary>A send group, with the message book its outbound messages are filed in.</summary>
    public class UserSendGroup : SendGroup
    {
        public Guid Book;
    }

    /// <summary>A message with what the server keeps beside it: readers, repliers, editors, comments per person and attachment data (Base64) per sequence number.</summary>
    public class StoredMessage : Message
    {
        public List<Guid> ReadBy = new List<Guid>();
        public List<Guid> RepliedBy = new List<Guid>();
        public List<Guid> EditedBy = new List<Guid>();
        public Dictionary<Guid, string> Comments = new Dictionary<Guid, string>();
        public Dictionary<int, string> Data = new Dictionary<int, string>();
    }

    /// <summary>A folder entry (Owner = folder id) or storage entry (Owner = user id) of a message.</summary>
    public class Entry
    {
        public Guid ID;
        public Guid Owner;
        public Guid Message;
    }

    /// <summary>A vessel (Type 1) or auto-text (Type 2) the editor looks up.</summary>
    public class StoredObject
    {
        public Guid Id;
        public int Type;
        public string Name = "";
        public string Details = "";
    }

    public class StoredCommGroup
    {
        public Guid Id;
        public string Name = "";
        public string Folder = "";
        public List<CommGroupEntry> Members = new List<CommGroupEntry>();
    }

    /// <summary>What one device has still to fetch: objects until confirmed, read marks and deletions until delivered.</summary>
    public class DeviceQueues
    {
        public Guid User;
        public List<Guid> Messages = new List<Guid>();
        public List<Guid> Addresses = new List<Guid>();
        public List<Guid> Calendars = new List<Guid>();
        public List<MessageReadUpdate> ReadUpdates = new List<MessageReadUpdate>();
        public List<DeletObject> Deleted = new List<DeletObject>();
    }

    public class Store
    {
        /// <summary>DeletObject.ObjectType of each kind of object (BusinessObjectTypes).</summary>
        public const int MessageType = 1, AddressType = 2, CalendarType = 33;

        public WebserviceConfig Service = new WebserviceConfig();
        public string BotUrl = "";
        public List<User> Users = new List<User>();
        public List<SystemConfig> GlobalConfig = new List<SystemConfig>();
        public List<SystemConfig> AddressConfig = new List<SystemConfig>();
        public List<SystemConfig> CalendarConfig = new List<SystemConfig>();
        public List<Country> Countries = new List<Country>();
        public List<Folder> Folders = new List<Folder>();
        public List<Entry> FolderEntries = new List<Entry>();
        public List<Entry> StorageEntries = new List<Entry>();
        public List<StoredObject> Objects = new List<StoredObject>();
        public List<StoredCommGroup> CommGroups = new List<StoredCommGroup>();
        public List<StoredMessage> Messages = new List<StoredMessage>();
        public List<Address> Addresses = new List<Address>();
        public List<Calendar> Calendars = new List<Calendar>();

        /// <summary>Queues by device id (built at load from the users' devices).</summary>
        public Dictionary<string, DeviceQueues> Devices = new Dictionary<string, DeviceQueues>();

        /// <summary>Ids of the messages created per NewMessage.ID, so a resent NewMessage is not delivered twice.</summary>
        public Dictionary<Guid, List<Guid>> SentMessages = new Dictionary<Guid, List<Guid>>();

        static readonly JsonSerializerOptions json = new JsonSerializerOptions
        {
            IncludeFields = true,
            PropertyNameCaseInsensitive = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true,
            WriteIndented = true,
        };

        /// <summary>
        /// Reads the seed. Date strings may be relative: "today", "today-2", "monday+7T09:30" (monday = Monday of
        /// the current week), giving the local date and time as "yyyy-MM-ddTHH:mm:ss".
        /// </summary>
        public static Store Load(string path)
        {
            DateTime today = DateTime.Today;
            DateTime monday = today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
            string text = Regex.Replace(File.ReadAllText(path), "\"(today|monday)([+-]\\d+)?(?:T(\\d\\d):(\\d\\d))?\"", m =>
            {
                DateTime date = (m.Groups[1].Value == "today" ? today : monday).AddDays(m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0);
                if (m.Groups[3].Success)
                    date = date.AddHours(int.Parse(m.Groups[3].Value)).AddMinutes(int.Parse(m.Groups[4].Value));
                return "\"" + date.ToString("yyyy-MM-dd'T'HH:mm:ss") + "\"";
            });
            Store store = JsonSerializer.Deserialize<Store>(text, json);
            store.Devices = new Dictionary<string, DeviceQueues>(StringComparer.OrdinalIgnoreCase);
            foreach (User user in store.Users)
            {
                foreach (IBook book in user.MsgBooks.Concat<IBook>(user.AddrBooks).Concat(user.CalBooks).Concat(user.VslBooks))
                    book.UserConfigId = user.ID;
                foreach (UserSendGroup group in user.SendGroups)
                    group.UserConfigId = user.ID;
                foreach (string device in user.Devices)
                    store.Devices[device] = new DeviceQueues { User = user.ID };
            }
            foreach (StoredMessage message in store.Messages)
                store.Normalize(message);
            foreach (Address address in store.Addresses)
                store.Normalize(address);
            foreach (Calendar calendar in store.Calendars)
                store.Normalize(calendar);
            // Every device starts with all it may see pending, oldest message first.
            foreach (StoredMessage message in store.Messages.OrderBy(m => m.Date))
                store.Publish(MessageType, message.ID, new List<User>(), store.Readers(message));
            foreach (Address address in store.Addresses)
                store.Publish(AddressType, address.ID, new List<User>(), store.Readers(address));
            foreach (Calendar calendar in store.Calendars)
                store.Publish(CalendarType, calendar.ID, new List<User>(), store.Readers(calendar));
            return store;
        }

        public string ToJson()
        {
            return JsonSerializer.Serialize(this, json);
        }

        /// <summary>The user of a device id; an unknown device is refused with a SOAP fault.</summary>
        public User UserOf(string deviceID)
        {
            DeviceQueues queues;
            if (deviceID == null || !this.Devices.TryGetValue(deviceID, out queues))
                throw new SoapFault("Client", "Unknown device id '" + deviceID + "'.");
            return this.Users.First(u => u.ID == queues.User);
        }

        public User UserById(Guid id)
        {
            return this.Users.FirstOrDefault(u => u.ID == id);
        }

        /// <summary>The name of a person (global config entry, else user), or null.</summary>
        public string PersonName(Guid id)
        {
            SystemConfig person = this.GlobalConfig.FirstOrDefault(c => c.ID == id);
            User user = this.UserById(id);
            return person != null ? person.Name : user != null ? user.UserName : null;
        }

        public bool Sees(User user, object item)
        {
            if (item is Message)
                return (((Message)item).Books ?? new Guid[0]).Any(b => user.MsgBooks.Any(x => x.ID == b));
            if (item is Address)
                return (((Address)item).Books ?? new Guid[0]).Any(b => user.AddrBooks.Any(x => x.ID == b));
            return user.CalBooks.Any(x => x.ID == ((Calendar)item).OwnerID);
        }

        public List<User> Readers(object item)
        {
            return this.Users.Where(u => this.Sees(u, item)).ToList();
        }

        /// <summary>
        /// After an object changed: every device of a user who sees it now gets it queued (again) for its next
        /// update call; a device of a user who saw it before and no longer does gets a deletion instead.
        /// </summary>
        public void Publish(int type, Guid id, List<User> before, List<User> after)
        {
            foreach (DeviceQueues device in this.Devices.Values)
            {
                List<Guid> queue = type == MessageType ? device.Messages : type == AddressType ? device.Addresses : device.Calendars;
                if (after.Any(u => u.ID == device.User))
                {
                    if (!queue.Contains(id))
                        queue.Add(id);
                }
                else if (before.Any(u => u.ID == device.User))
                {
                    queue.Remove(id);
                    device.Deleted.Add(new DeletObject { ObjectID = id, ObjectType = type });
                }
            }
        }

        /// <summary>Gives the arrays the client loops over a value, child rows unique ids and their parent's id.</summary>
        public void Normalize(StoredMessage message)
        {
            message.Rcpt = message.Rcpt ?? new MessageRcpt[0];
            message.AttachNames = message.AttachNames ?? new MessageAttachName[0];
            message.Books = message.Books ?? new Guid[0];
            message.Text = message.Text ?? "";
            message.HtmlText = message.HtmlText ?? "";
            message.Subject = message.Subject ?? "";
            message.BooksBlob = "";
            message.Attachments = message.AttachNames.Length > 0;
            message.SYS_SYNC = message.SYS_SYNC == Guid.Empty ? Guid.NewGuid() : message.SYS_SYNC;
            UniqueIds(message.Rcpt);
            UniqueIds(message.AttachNames);
            foreach (MessageRcpt rcpt in message.Rcpt)
                rcpt.MessageId = message.ID;
            foreach (MessageAttachName attachment in message.AttachNames)
                attachment.MessageId = message.ID;
        }

        public void Normalize(Address address)
        {
            address.Comms = address.Comms ?? new AddressComm[0];
            address.Books = address.Books ?? new Guid[0];
            address.BooksBlob = "";
            address.SYS_SYNC = address.SYS_SYNC == Guid.Empty ? Guid.NewGuid() : address.SYS_SYNC;
            UniqueIds(address.Comms);
            foreach (AddressComm comm in address.Comms)
                comm.AddressId = address.ID;
            // The server keeps unset texts as "" (as the app's own data objects do), never null.
            foreach (object row in address.Comms.Prepend<object>(address))
                foreach (PropertyInfo property in row.GetType().GetProperties().Where(p => p.PropertyType == typeof(string) && p.CanWrite))
                    property.SetValue(row, property.GetValue(row) ?? "");
        }

        public void Normalize(Calendar calendar)
        {
            calendar.Exceptions = calendar.Exceptions ?? new CalendarException[0];
            calendar.SYS_SYNC = calendar.SYS_SYNC == Guid.Empty ? Guid.NewGuid() : calendar.SYS_SYNC;
            UniqueIds(calendar.Exceptions);
            foreach (CalendarException exception in calendar.Exceptions)
                exception.CalendarId = calendar.ID;
        }

        static void UniqueIds(IEnumerable<BaseDataObject> rows)
        {
            HashSet<Guid> seen = new HashSet<Guid>();
            foreach (BaseDataObject row in rows)
                if (row.ID == Guid.Empty || !seen.Add(row.ID))
                {
                    row.ID = Guid.NewGuid();
                    seen.Add(row.ID);
                }
        }

        /// <summary>
        /// A new T with the values (value types, strings, Guid arrays copied) of the same-named properties of
        /// source; other reference properties (child arrays, navigation properties) stay null.
        /// </summary>
        public static T Copy<T>(object source) where T : new()
        {
            T target = new T();
            foreach (PropertyInfo property in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                Type type = property.PropertyType;
                PropertyInfo from = source.GetType().GetProperty(property.Name, BindingFlags.Public | BindingFlags.Instance);
                if (!property.CanWrite || from == null || !from.CanRead || from.PropertyType != type)
                    continue;
                if (type.IsValueType || type == typeof(string))
                    property.SetValue(target, from.GetValue(source));
                else if (type == typeof(Guid[]))
                    property.SetValue(target, ((Guid[])from.GetValue(source))?.ToArray());
            }
            return target;
        }
    }
}
