/*
 * Holds an unsent message as one row of the DraftMessage table through sqlite-net, and as a data
 * contract for serialization. Its scalar values are stored as columns, and they are also written
 * as XML attributes when XmlSerializer is used. Its three child lists are one-to-many relations
 * whose rows point back through a MessageId foreign key, as DraftMessageAttach and
 * DraftMessageAttachName do. CascadeOperation.All lets the SQLite extensions' cascading calls
 * read, insert and delete those children together with the draft.
 */
using SELDANOR.MobileData.Base;
using SELDANOR.MobileData.Enums;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace SELDANOR.MobileData.DataObjects.Comm
	{
	[DataContract]
	[Table("DraftMessage")]
	public class DraftMessage : BaseDataObject
		{
		/// <summary>
		/// Both Guid fields start as Guid.Empty until a caller assigns a group or a source message.
		/// </summary>
		private Guid sendGroup = Guid.Empty;
		private Guid originalMessage = Guid.Empty;
		private string subject = string.Empty;
		private string address = string.Empty;
		private string text = string.Empty;
		private string htmlText = string.Empty;
		private bool isForward = false;
		private bool isReply = false;
		/// <summary>
		/// Starts true, so a new draft is marked for individual messages unless a caller clears it.
		/// </summary>
		private bool individualMessages = true;

		[DataMember]
		[XmlAttribute]
		[Column("SendGroup")]
		public Guid SendGroup
			{
			get { return sendGroup; }
			set { sendGroup = value; }
			}

		[DataMember]
		[XmlAttribute]
		[Column("OriginalMessage")]
		public Guid OriginalMessage
			{
			get { return originalMessage; }
			set { originalMessage = value; }
			}

		[DataMember]
		[XmlAttribute]
		[Column("Subject")]
		public string Subject
			{
			get { return subject; }
			set { subject = value; }
			}

		[DataMember]
		[XmlAttribute]
		[Column("Address")]
		public string Address
			{
			get { return address; }
			set { address = value; }
			}

		[DataMember]
		[XmlAttribute]
		[Column("Text")]
		public string Text
			{
			get { return text; }
			set { text = value; }
			}

		[DataMember]
		[XmlAttribute]
		[Column("HtmlText")]
		public string HtmlText
			{
			get { return htmlText; }
			set { htmlText = value; }
			}

		[DataMember]
		[XmlAttribute]
		[Column("IsForward")]
		public bool IsForward
			{
			get { return isForward; }
			set { isForward = value; }
			}

		[DataMember]
		[XmlAttribute]
		[Column("IsReply")]
		public bool IsReply
			{
			get { return isReply; }
			set { isReply = value; }
			}

		[DataMember]
		[XmlAttribute]
		[Column("IndividualMessages")]
		public bool IndividualMessages
			{
			get { return individualMessages; }
			set { individualMessages = value; }
			}
		/// <summary>
		/// The list fields below start as empty lists, so a new draft returns an empty list here
		/// rather than null; only assigning null through the setter changes that.
		/// </summary>
		[DataMember]
		[OneToMany(CascadeOperations = CascadeOperation.All)]
		[NotNull]
		public List<DraftMessageRcpt> DraftRcpt
			{
			get { return draftRcpt; }
			set { draftRcpt = value;}
			}
		[DataMember]
		[OneToMany(CascadeOperations = CascadeOperation.All)]
		[NotNull]
		public List<DraftMessageAttachName> DraftAttachNames
			{
			get { return draftAttachNames; }
			set { draftAttachNames = value;}
			}
		[DataMember]
		[OneToMany(CascadeOperations = CascadeOperation.All)]
		[NotNull]
		public List<DraftMessageAttach> DraftAttachments
			{
			get { return draftAttachments; }
			set { draftAttachments = value;}
			}

		/// <summary>
		/// Field initializers run before any constructor body, so these lists exist before any
		/// property is read, even though they are declared after the properties.
		/// </summary>
		private List<DraftMessageRcpt> draftRcpt = new List<DraftMessageRcpt>();
		private List<DraftMessageAttachName> draftAttachNames = new List<DraftMessageAttachName>();
		private List<DraftMessageAttach> draftAttachments = new List<DraftMessageAttach>();
		}
	}
