/*
 * Holds a stored message in three parts. Its scalar fields map to columns of the Message table.
 * Its recipients and attachment names are child rows in their own tables, linked back through
 * their MessageId foreign keys. Its Books list of Guids is held as JSON text in the BooksBlob
 * column. CascadeOperation.All carries inserts, reads and deletes on a Message over to its child
 * rows when SQLiteNetExtensions WithChildren operations are used. Books is parsed from BooksBlob
 * lazily, and Clone gives a shallow copy with new list instances.
 */
using System;
using System.Collections.Generic;
using SELDANOR.MobileData.Base;
using SELDANOR.MobileData.DataObjects.Client;
using SQLite;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using SQLiteNetExtensions.Attributes;
using Newtonsoft.Json;

namespace SELDANOR.MobileData.DataObjects.Comm
{
  // DataContract and DataMember attributes for all properties to allow serialization

	[DataContract]
	[Table("Message")]
	public class Message : BaseDataObject
	{
		private string subject =  string.Empty;
    private string text = string.Empty;
    private string htmlText = string.Empty;
    private string sender = string.Empty;
    private string senderName = string.Empty;
    private string senderKey = string.Empty;
    private Guid senderID = Guid.Empty;
    private DateTime date = DateTime.MinValue;             
    private bool inbound;
    private int referencenNo;
    private bool read;
    private bool attachments;
    private List<MessageRcpt> rcpt = new List<MessageRcpt>();
    private List<MessageAttachName> attachNames = new List<MessageAttachName>();
    private List<Guid> books = new List<Guid>();
		private string booksBlob = string.Empty;
		   
   [DataMember]
   [Column("ReferencenNo")]
   public int ReferencenNo 
   { 
      get { return this.referencenNo; } 
      set { this.referencenNo = value; } 
   }

   [DataMember]
   [Column("Subject")]
   public string Subject 
   { 
      get { return this.subject; } 
      set { this.subject = value; } 
   }

   [DataMember]
   [Column("Inbound")]
   public bool Inbound 
   { 
      get { return this.inbound; } 
      set { this.inbound = value; } 
   }

   [DataMember]
   [Column("Text")]
   public string Text 
   { 
      get { return this.text; } 
      set { this.text = value; } 
   }

   [DataMember]
   [Column("HtmlText")]
   public string HtmlText 
   { 
      get { return this.htmlText; } 
      set { this.htmlText = value; } 
   }

   [DataMember]
   [Column("Read")]
   public bool Read 
   { 
      get { return this.read; } 
      set { this.read = value; } 
   }

   [DataMember]
   [Column("Attachments")]
   public bool Attachments 
   { 
      get { return this.attachments; } 
      set { this.attachments = value; } 
   }

   [DataMember]
   [Column("Sender")]
   public string Sender 
   { 
      get { return this.sender; } 
      set { this.sender = value; }
   }

   [DataMember]
   [Column("SenderName")]
   public string SenderName 
   { 
      get { return this.senderName; } 
      set { this.senderName = value; }
   }

   [DataMember]
   [Column("SenderKey")]
   public string SenderKey 
   { 
      get { return this.senderKey; } 
      set { this.senderKey = value; }
   }

   [DataMember]
   [Column("SenderID")]
   public Guid SenderID 
   { 
      get { return this.senderID; } 
      set { this.senderID = value; }
   }

   [DataMember]
   [Column("Date")]
   public DateTime Date 
   { 
      get { return this.date; }
      set { this.date = value; }
   }

  /// <summary>
   /// Recipients list
   /// </summary>
   [DataMember]
   [OneToMany(CascadeOperations = CascadeOperation.All)]
   [NotNull]
	 public List<MessageRcpt> Rcpt
   {
     get { return this.rcpt; }
     set { this.rcpt = value; }
   }

   /// <summary>
   /// Attachment names list
   /// </summary>
   [DataMember]
   [OneToMany(CascadeOperations = CascadeOperation.All)]
   [NotNull]
   public List<MessageAttachName> AttachNames
   {
     get { return this.attachNames; }
     set { this.attachNames = value; }
   }

    /// <summary>
    /// Books list
    /// </summary>
    [DataMember]
    [TextBlob("BooksBlob")]
    public List<Guid> Books
    {
        get
        {
            // The getter loads from the blob only when BooksBlob is not blank and the list in
            // memory is null or empty; a list that already holds items is returned as it is.
            // Example: a Message read from the table has an empty books list and a BooksBlob
            // holding a JSON array of two Guids. The first read of Books parses the blob and
            // caches the two Guids, and later reads skip the parse.
            if (!string.IsNullOrWhiteSpace(BooksBlob))
            {
                if (books == null || books.Count == 0)
                {
                    books = JsonConvert.DeserializeObject<List<Guid>>(BooksBlob);
                }
            }

            return this.books;
        }
        set
        {
            // A null assignment is ignored, so the previous list is kept.
            if (value != null)
            {
                this.books = value;
            }
        }
    }

    /// <summary>
    /// BooksBlob is a plain column with no DataMember. The TextBlob attribute on Books names it as
    /// the text column that holds the serialized list.
    /// </summary>
    [Column("BooksBlob")]
		public string BooksBlob
		{
			get { return this.booksBlob; }
			set { this.booksBlob = value; }
		}

    public object Clone()
    {
      // MemberwiseClone copies field values, so at this point the clone shares the original's list
      // instances. The element objects stay shared even after the lists below are copied.
      Message m = (Message)MemberwiseClone();

      if (m != null)
      {
        // Each non-null list gets a copy of its own, so adding to it on one object does not
        // show on the other.
        if (Rcpt != null)
        {
          m.Rcpt = new List<MessageRcpt>(Rcpt);
        }

        if (AttachNames != null)
		{
			m.AttachNames = new List<MessageAttachName>(AttachNames);
		}

		// Reading this.Books goes through the getter, so a blob that has not yet been parsed is
		// parsed into the original before its items are copied.
		if (this.Books != null)
		{
			m.Books = new List<Guid>(this.Books);
		}
	}

 		return m;
    }
  }
}
