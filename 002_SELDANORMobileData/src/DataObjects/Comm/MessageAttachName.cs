using System;
using SELDANOR.MobileData.Base;
using SQLite;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using SQLiteNetExtensions.Attributes;

namespace SELDANOR.MobileData.DataObjects.Comm
{

  // DataContract and DataMember attributes for all properties to allow serialization

  [DataContract]
  [Table("MessageAttachName")]
	public class MessageAttachName : BaseDataObject
	{
    /// <summary>
    /// Name starts empty rather than null.
    /// </summary>
    private string name = "";
		private int size;
    private int sequence;

    [DataMember]
    [Column("Name")]
    public string Name 
    { 
      get { return this.name; } 
      set { this.name = value; } 
    }

    [DataMember]
    [Column("Size")]
    public int Size 
    { 
      get { return this.size; } 
      set { this.size = value; }
    }

    [DataMember]
    [Column("Sequence")]
    public int Sequence 
    { 
      get { return this.sequence; } 
      set { this.sequence = value; }
    }

    /// <summary>
    /// This must equal the owning Message's key, or the row is not loaded into that message's
    /// AttachNames.
    /// </summary>
    [ForeignKey(typeof(Message))]
    public Guid MessageId { get; set; }

    /// <summary>
    /// The many to one relationship for Message and MessageAttachment
    /// Is used to get the Message that the attachment belongs to
    /// </summary>
    [ManyToOne]
    public Message Message { get; set; }
  }
}
