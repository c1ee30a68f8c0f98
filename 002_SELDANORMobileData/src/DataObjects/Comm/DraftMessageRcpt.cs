/*
 * Stores one recipient of a DraftMessage as a row of the DraftMessageRcpt table, with the same
 * columns as MessageRcpt and NewMessageRcpt. Unlike NewAddressComm, its setters store whatever
 * they are given, null included, so the empty-string and Guid.Empty defaults hold only until a
 * caller assigns something else. MessageId ties the row to its DraftMessage, and
 * SQLiteNetExtensions resolves the Message property from that key.
 */
using System;
using SELDANOR.MobileData.Base;
using SELDANOR.MobileData.DataObjects.Client;
using SQLite;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using SQLiteNetExtensions.Attributes;

namespace SELDANOR.MobileData.DataObjects.Comm
{
  [DataContract]
  [Table("DraftMessageRcpt")]
  public class DraftMessageRcpt : BaseDataObject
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
    /// MessageId and Message have no DataMember, so a serialized recipient carries neither the
    /// parent key nor the draft itself.
    /// </summary>
    [ForeignKey(typeof(DraftMessage))]
    public Guid MessageId { get; set; }

    /// <summary>
    /// The many to one relationship for DraftMessage and DraftMessageRcpt
    /// Is used to get the draft message that the recipient belongs to
    /// </summary>
    [ManyToOne]
    public DraftMessage Message { get; set; }

  }
}
