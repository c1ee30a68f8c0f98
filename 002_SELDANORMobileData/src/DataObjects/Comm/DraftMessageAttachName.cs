/*
 * Stores one attachment entry of a draft as a DraftMessageAttachName row, with a name, an int
 * size, a sequence number and the ID of a source message. MessageId links the row to its draft.
 */
using SELDANOR.MobileData.Base;
using SELDANOR.MobileData.Enums;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;
using System.Runtime.Serialization;

namespace SELDANOR.MobileData.DataObjects.Comm
	{
	[DataContract]
	[Table("DraftMessageAttachName")]
	public class DraftMessageAttachName : BaseDataObject
		{
		private string name = "";
		private int size = 0;
		private int sequence = 0;
		/// <summary>
		/// Starts as Guid.Empty and is a plain column, separate from MessageId, which is the key
		/// that links the row to its draft.
		/// </summary>
		private Guid originalMessageID = Guid.Empty;

		[DataMember]
		[Column("Name")]
		public string Name
			{
			get { return name; }
			set { name = value; }
			}
		[DataMember]
		[Column("Size")]
		public int Size
			{
			get { return size; }
			set { size = value; }
			}
		[DataMember]
		[Column("Sequence")]
		public int Sequence
			{
			get { return sequence; }
			set { sequence = value; }
			}
		[DataMember]
		[Column("OriginalMessageID")]
		public Guid OriginalMessageID
			{
			get { return originalMessageID; }
			set { originalMessageID = value; }
			}

		[ForeignKey(typeof(DraftMessage))]
		public Guid MessageId { get; set; }

		[ManyToOne]
		public DraftMessage Message { get; set; }
		}
	}
