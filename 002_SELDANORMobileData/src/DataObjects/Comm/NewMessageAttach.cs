using System;
using SELDANOR.MobileData.Base;
using SQLite;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using SQLiteNetExtensions.Attributes;


namespace SELDANOR.MobileData.DataObjects.Comm
{
  /// <summary>
  /// Attachment content for an outgoing message. It is kept as text in its own table and cascaded
  /// through NewMessage.NewAttachments.
  /// </summary>
  [DataContract]
  [Table("NewMessageAttach")]
	public class NewMessageAttach : BaseDataObject
	{
    private string name = string.Empty;
    private string data = string.Empty;
		/// <summary>
		/// Size is a long here, while MessageAttachName.Size is an int.
		/// </summary>
		private long size;
   
    /// <summary>
    /// Name of attachment
    /// </summary>
    [DataMember]
    [Column("Name")]
    public string Name 
    { 
      get { return this.name; } 
      set { this.name = value; } 
    }
    
    /// <summary>
    /// Data of attachment
    /// </summary>
    [DataMember]
    [Column("Data")]
    public string Data 
    { 
      get { return this.data; } 
      set { this.data = value; } 
    }
    
    /// <summary>
    /// Size of attachment
    /// </summary>
    [DataMember]
    [Column("Size")]
    public long Size 
    { 
      get { return this.size; } 
      set { this.size = value; } 
    }

    /// <summary>
    /// Links the row to NewMessage.NewAttachments. The cascade deletes it together with its
    /// message.
    /// </summary>
    [ForeignKey(typeof(NewMessage))]
    public Guid MessageId { get; set; }

     /// <summary>
    /// The many to one relationship for NewMessage to NewMessageAttach
    /// Used to get the msg for the attachment
    /// </summary>
    [ManyToOne]
    public NewMessage Message { get; set; }
	}
}
