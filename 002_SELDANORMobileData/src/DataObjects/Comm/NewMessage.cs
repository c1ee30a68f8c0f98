/*
 * Describes an outgoing message being composed, stored in the NewMessage table with three kinds of
 * child rows: recipients, attachment info entries and attachment data. Each child row links back
 * to its NewMessage through a MessageId foreign key. CascadeOperation.All on the three lists lets
 * SQLiteNetExtensions save, load and delete the children together with the parent when its
 * WithChildren operations are used. IsEdit and Inbound are marked with both Ignore and
 * IgnoreDataMember, so they exist only in memory and are neither stored nor serialized.
 * NewMessageAttachInfo, also declared here, is a small child row holding OriginalMessageID and
 * SequenceNo.
 */
using System;
using SELDANOR.MobileData.Base;
using SELDANOR.MobileData.DataObjects.Client;
using SQLite;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using SQLiteNetExtensions.Attributes;
using System.Collections.Generic;

namespace SELDANOR.MobileData.DataObjects.Comm
{
	[DataContract]
	[Table("NewMessage")]
	public class NewMessage : BaseDataObject
	{
		private Guid sendGroup = Guid.Empty;
		private Guid originalMessage = Guid.Empty;

		private string subject = string.Empty;
		private string address = string.Empty;
		private string text = string.Empty;
		private string htmlText = string.Empty;	
		private bool isEdit;
		private bool isForward;
		private bool isReply;
		private bool inbound;
		/// <summary>
		/// IndividualMessages is the only flag that starts as true, so a NewMessage created without
		/// setting it is saved with true.
		/// </summary>
		private bool individualMessages = true;
		private List<NewMessageRcpt> newRcpt = new List<NewMessageRcpt>();
		private List<NewMessageAttachInfo> newAttachInfo = new List<NewMessageAttachInfo>();
		private List<NewMessageAttach> newAttachments = new List<NewMessageAttach>();

		/// <summary>
		/// XmlAttribute on the scalar properties makes XmlSerializer write them as attributes of
		/// the element rather than as child elements; the lists carry no such attribute.
		/// </summary>
		[DataMember]
		[XmlAttribute]
		[Column("SendGroup")]
		public Guid SendGroup
		{
			get { return this.sendGroup; }
			set { this.sendGroup = value; }
		}

		[DataMember]
		[XmlAttribute]
		[Column("OriginalMessage")]
		public Guid OriginalMessage
		{
			get { return this.originalMessage; }
			set { this.originalMessage = value; }
		}

		[DataMember]
		[XmlAttribute]
		[Column("Subject")]
		public string Subject
		{
			get { return this.subject; }
			set { this.subject = value; }
		}

		[DataMember]
		[XmlAttribute]
		[Column("Address")]
		public string Address
		{
			get { return this.address; }
			set { this.address = value; }
		}

		[DataMember]
		[XmlAttribute]
		[Column("Text")]
		public string Text
		{
			get { return this.text; }
			set { this.text = value; }
		}

		[DataMember]
		[XmlAttribute]
		[Column("HtmlText")]
		public string HtmlText
		{
			get { return this.htmlText; }
			set { this.htmlText = value; }
		}

		[Ignore]
		[IgnoreDataMember]
		public bool IsEdit
		{
			get { return this.isEdit; }
			set { this.isEdit = value; }
		}

		[DataMember]
		[XmlAttribute]
		[Column("IsForward")]
		public bool IsForward
		{
			get { return this.isForward; }
			set { this.isForward = value; }
		}

		[DataMember]
		[XmlAttribute]
		[Column("IsReply")]
		public bool IsReply
		{
			get { return this.isReply; }
			set { this.isReply = value; }
		}

		[DataMember]
		[XmlAttribute]
		[Column("IndividualMessages")]
		public bool IndividualMessages
		{
			get { return this.individualMessages; }
			set { this.individualMessages = value; }
		}

		[Ignore]
		[IgnoreDataMember]
		public bool Inbound
		{
			get { return this.inbound; }
			set { this.inbound = value; }
		}

		/// <summary>
		/// These setters take any list, null included, so the initial empty lists are only a
		/// default.
		/// </summary>
		[DataMember]
		[OneToMany(CascadeOperations = CascadeOperation.All)]
		[NotNull]
		public List<NewMessageRcpt> NewRcpt
		{
			get { return this.newRcpt; }
			set { this.newRcpt = value; }
		}

		[DataMember]
		[OneToMany(CascadeOperations = CascadeOperation.All)]
		[NotNull]
		public List<NewMessageAttachInfo> NewAttachInfo
		{
			get { return this.newAttachInfo; }
			set { this.newAttachInfo = value; }
		}

		[DataMember]
		[OneToMany(CascadeOperations = CascadeOperation.All)]
		[NotNull]
		public List<NewMessageAttach> NewAttachments
		{
			get { return this.newAttachments; }
			set { this.newAttachments = value; }
		}
	}

	[DataContract]
	[Table("NewMessageAttachInfo")]
	public class NewMessageAttachInfo : BaseDataObject
	{
		private Guid originalMessageID = Guid.Empty;
		private int sequenceNo;
		   
		[DataMember]
		[Column("OriginalMessageID")]
		public Guid OriginalMessageID
		{
			get { return this.originalMessageID; }
			set { this.originalMessageID = value; }
		}
			   
		[DataMember]
		[Column("SequenceNo")]
		public int SequenceNo 
		{ 
			 get { return this.sequenceNo; } 
			 set { this.sequenceNo = value; } 
		}

		/// <summary>
		/// Like the other child rows, NewMessageAttachInfo leaves MessageId and Message out of
		/// DataContract serialization, since they carry no DataMember.
		/// </summary>
		[ForeignKey(typeof(NewMessage))]
		public Guid MessageId { get; set; }

		/// <summary>
		/// The many to one relationship for NewMessage to NewMessageAttachInfo
		/// Used to get the msg for the attachment info
		/// </summary>
		[ManyToOne]
		public NewMessage Message { get; set; }
  }
}
