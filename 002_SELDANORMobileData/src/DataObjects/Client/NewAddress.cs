/*
 * Holds a client address record stored in the SQLite table "NewAddress" and exposed as a data
 * contract. Most members are plain column properties. Comms cascades to NewAddressComm child rows.
 * Books is a list of Guids kept as JSON in the BooksBlob column and parsed lazily on read. Each
 * new BooksBlob value clears the read flag, so a blob that arrives after the list was first
 * touched is still considered on the next read. FullName joins the last and first names for
 * display.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SELDANOR.MobileData.Base;
using System.Linq;
using Newtonsoft.Json;

namespace SELDANOR.MobileData.DataObjects.Client
{
    [DataContract]
    [Table("NewAddress")]
    public class NewAddress : BaseDataObject
    {
		private Guid rootID = Guid.Empty;
		private Guid parentID = Guid.Empty;
		private int addrType;
		private string key = string.Empty;
		private string comment = string.Empty;
		private string countryID = string.Empty;
		private string natID = string.Empty;
		private bool isDeleted;
		private string attr = string.Empty;
		private Guid position = Guid.Empty;
		private Guid title = Guid.Empty;
		private long birthday;
		private string initials = string.Empty;
		private int gender;
		private string name = string.Empty;
		private string firstName = string.Empty;
		private string lastName = string.Empty;
		private string middleName = string.Empty;
		private string visAddress = string.Empty;
		private string visTown = string.Empty;
		private string visZip = string.Empty;
		private string poAddress = string.Empty;
		private string poTown = string.Empty;
		private string poZip = string.Empty;
		/// <summary>
		/// Starts as an empty list so the [NotNull] Comms property has a value before any child
		/// rows are attached.
		/// </summary>
		private List<NewAddressComm> comms = new List<NewAddressComm>();
		private List<Guid> books = new List<Guid>();
		/// <summary>
		/// JSON text of the Books list; assigning it clears booksBlobRead so the next Books read
		/// looks at it again.
		/// </summary>
		private string booksBlob = string.Empty;
		/// <summary>
		/// False whenever a blob is waiting to be considered. It is set after a parse attempt or a
		/// direct assignment to Books, and cleared by every BooksBlob assignment.
		/// </summary>
		private bool booksBlobRead;

		[DataMember]
		[Column("RootID")]
		public Guid RootID
		{
			get { return rootID; }
			set { rootID = value; }
		}

		[DataMember]
		[Column("ParentID")]
		public Guid ParentID
		{
			get { return parentID; }
			set { parentID = value; }
		}

		[DataMember]
		[Column("AddrType")]
		public Int32 AddrType
		{
			get { return addrType; }
			set { addrType = value; }
		}

		[DataMember]
		[Column("Key")]
		public string Key
		{
			get { return key; }
			set { key = value; }
		}

		[DataMember]
		[Column("Comment")]
		public string Comment
		{
			get { return comment; }
			set { comment = value; }
		}

		[DataMember]
		[Column("CountryID")]
		public string CountryID
		{
			get { return countryID; }
			set { countryID = value; }
		}

		[DataMember]
		[Column("NatID")]
		public string NatID
		{
			get { return natID; }
			set { natID = value; }
		}

		[DataMember]
		[Column("IsDeleted")]
		public Boolean IsDeleted
		{
			get { return isDeleted; }
			set { isDeleted = value; }
		}

		[DataMember]
		[Column("Attr")]
		public string Attr
		{
			get { return attr; }
			set { attr = value; }
		}

		[DataMember]
		[Column("Position")]
		public Guid Position
		{
			get { return position; }
			set { position = value; }
		}

		[DataMember]
		[Column("Title")]
		public Guid Title
		{
			get { return title; }
			set { title = value; }
		}

		[DataMember]
		[Column("Birthday")]
		public long Birthday
		{
			get { return birthday; }
			set { birthday = value; }
		}

		[DataMember]
		[Column("Initials")]
		public string Initials
		{
			get { return initials; }
			set { initials = value; }
		}

		[DataMember]
		[Column("Gender")]
		public Int32 Gender
		{
			get { return gender; }
			set { gender = value; }
		}

		[DataMember]
		[Column("Name")]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		[DataMember]
		[Column("FirstName")]
		public string FirstName
		{
			get { return firstName; }
			set { firstName = value; }
		}

		[DataMember]
		[Column("LastName")]
		public string LastName
		{
			get { return lastName; }
			set { lastName = value; }
		}

		[DataMember]
		[Column("MiddleName")]
		public string MiddleName
		{
			get { return middleName; }
			set { middleName = value; }
		}

		[DataMember]
		[Column("VisAddress")]
		public string VisAddress
		{
			get { return visAddress; }
			set { visAddress = value; }
		}

		[DataMember]
		[Column("VisTown")]
		public string VisTown
		{
			get { return visTown; }
			set { visTown = value; }
		}

		[DataMember]
		[Column("VisZip")]
		public string VisZip
		{
			get { return visZip; }
			set { visZip = value; }
		}

		[DataMember]
		[Column("PoAddress")]
		public string PoAddress
		{
			get { return poAddress; }
			set { poAddress = value; }
		}

		[DataMember]
		[Column("PoTown")]
		public string PoTown
		{
			get { return poTown; }
			set { poTown = value; }
		}

		[DataMember]
		[Column("PoZip")]
		public string PoZip
		{
			get { return poZip; }
			set { poZip = value; }
		}

		/// <summary>
		/// With CascadeOperation.All, SQLiteNetExtensions "with children" reads, writes and deletes
		/// on a NewAddress also apply to its NewAddressComm rows.
		/// </summary>
		[DataMember]
		[OneToMany(CascadeOperations = CascadeOperation.All)]
		[NotNull]
		public List<NewAddressComm> Comms
		{
			get { return comms; }
			set { comms = value; }
		}

		/// <summary>
		/// TextBlob makes SQLiteNetExtensions write this list into BooksBlob, while the getter
		/// below parses the column text itself.
		/// </summary>
		[DataMember]
		[TextBlob("BooksBlob")]
		public List<Guid> Books
		{
			get
			{
				if (!this.booksBlobRead && !string.IsNullOrWhiteSpace(this.BooksBlob))
				{
					// Deserializes only while the list is null or empty, so items already present
					// win over the blob. Each blob value is read at most once, so an empty list
					// with blob "[]" still returns an empty list.
					if (this.books == null || this.books.Count == 0) this.books = JsonConvert.DeserializeObject<List<Guid>>(this.BooksBlob);
					// For example, if Books holds three Guids and a new BooksBlob is then
					// assigned, the next read finds a non-empty list and keeps the three items,
					// only setting the flag again.
					this.booksBlobRead = true;
				}
				return this.books;
			}
			// Assigning the list marks the current blob as read, so it cannot overwrite these
			// items until a new BooksBlob is assigned.
			set { this.books = value; this.booksBlobRead = true; }
		}

		[Column("BooksBlob")]
		public string BooksBlob
		{
			get { return booksBlob; }
			// Clearing the flag lets a blob assigned after Books was read or set be considered on
			// the next read; it replaces the list only if the list is then null or empty.
			set { booksBlob = value; booksBlobRead = false; }
		}

		/// <summary>
		/// For example, LastName "Smith" with FirstName "Anna" gives "Smith, Anna". A first name
		/// alone gives ", Anna", and two empty names give "".
		/// </summary>
		public string FullName()
		{
			string ret = string.Empty;

			// On an exception the message goes to the console and the partial text is returned, so
			// callers always receive a string.
			try
			{
				if (!string.IsNullOrEmpty(this.LastName))
				{
					ret += this.LastName;
				}

				if (!string.IsNullOrEmpty(this.FirstName))
				{
					ret += ", " + this.FirstName;
				}
			}
			catch (Exception ex)
			{
				Console.Write("Error in SELDANOR.MobileData.DataObjects.Client.SetComponentsInDetailsMode: " + ex.Message);
			}
			return ret;
		}
	}
}
