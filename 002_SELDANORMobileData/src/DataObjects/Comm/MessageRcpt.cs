/*
 * Stores one recipient of a Message as a row of the MessageRcpt table; each scalar property is
 * both a column and a DataContract member, and its setter accepts any value, null included. A
 * Message loads as its Rcpt list the rows whose MessageId matches its key, and SQLiteNetExtensions
 * fills the Message property here from that same key.
 */
using System;
using SELDANOR.MobileData.Base;
using SQLite;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using SQLiteNetExtensions.Attributes;

namespace SELDANOR.MobileData.DataObjects.Comm
{
 
   [DataContract]
   [Table("MessageRcpt")]
	public class MessageRcpt : BaseDataObject
	{
    private string name = string.Empty;
    private string address = string.Empty;
    private string key = string.Empty;
    private Guid rootID = Guid.Empty;
    private Guid rcptID = Guid.Empty;
    private int service;
	  private int rcptMode;
	   	   
   [DataMember]
   [Column("RcptMode")]
   public int RcptMode 
   { 
      get { return this.rcptMode; } 
      set { this.rcptMode = value; } 
   }

   [DataMember]
   [Column("Service")]
   public int Service 
   { 
      get { return this.service; } 
      set { this.service = value; } 
   }

   [DataMember]
   [Column("Key")]
   public string Key 
   { 
      get { return this.key; } 
      set { this.key = value; } 
   }

    [DataMember]
    [Column("RootID")]
    public Guid RootID
    {
      get { return this.rootID; }
      set { this.rootID = value; }
    }

    [DataMember]
    [Column("RcptID")]
    public Guid RcptID
    {
      get { return this.rcptID; }
      set { this.rcptID = value; }
    }

   [DataMember]
   [Column("Address")]
   public string Address 
   { 
      get { return this.address; } 
      set { this.address = value; } 
   }

   [DataMember]
   [Column("Name")]
   public string Name 
   { 
      get { return this.name; } 
      set { this.name = value; } 
   }

   /// <summary>
   /// The back-reference to Message has no DataMember, so serializing a Message together with its
   /// Rcpt list does not follow each recipient back to the parent.
   /// </summary>
   [ForeignKey(typeof(Message))]
   public Guid MessageId { get; set; }

    /// <summary>
   /// The many to one relationship for Message and MessageRcpt
   /// Is used to get the message that the recipient belongs to
   /// </summary>
   [ManyToOne]
   public Message Message { get; set; }
   
  }

}
