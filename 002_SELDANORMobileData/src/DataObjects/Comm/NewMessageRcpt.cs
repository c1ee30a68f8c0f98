/*
 * Stores one recipient of a NewMessage as a row of the NewMessageRcpt table, with the same columns
 * as MessageRcpt and DraftMessageRcpt. Every scalar property is both a column and a DataContract
 * member. Each starts at the empty string or Guid.Empty, and its setter may overwrite that with
 * any value, null included. When a NewMessage is saved with its children, CascadeOperation.All on
 * its NewRcpt list stores these rows, linked to the parent by MessageId.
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
  [Table("NewMessageRcpt")]
  public class NewMessageRcpt : BaseDataObject
  {
    private string name = string.Empty;
    private string address = string.Empty;
    private string key = string.Empty;
    private Guid rootID = Guid.Empty;
    private Guid rcptID = Guid.Empty;
    private int service;
    private int rcptMode;

    [DataMember]
    [Column("Name")]
    public string Name
    {
      get { return this.name; }
      set { this.name = value; }
    }

    [DataMember]
    [Column("Address")]
    public string Address
    {
      get { return this.address; }
      set { this.address = value; }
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
    [Column("Service")]
    public int Service
    {
      get { return this.service; }
      set { this.service = value; }
    }

    [DataMember]
    [Column("RcptMode")]
    public int RcptMode
    {
      get { return this.rcptMode; }
      set { this.rcptMode = value; }
    }

    /// <summary>
    /// MessageId and Message have no DataMember, so they are stored and resolved in SQLite but left
    /// out of serialization.
    /// </summary>
    [ForeignKey(typeof(NewMessage))]
    public Guid MessageId { get; set; }

    /// <summary>
    /// The many to one relationship for NewMessage and NewMessageRcpt
    /// Is used to get the new message that the recipient belongs to
    /// </summary>
    [ManyToOne]
    public NewMessage Message { get; set; }

  }
}
