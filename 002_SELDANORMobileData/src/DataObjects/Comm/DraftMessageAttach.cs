/*
 * Stores one attachment of a draft as a row of DraftMessageAttach, holding its name, its content
 * as a string and a long size.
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
	[Table("DraftMessageAttach")]
	public class DraftMessageAttach : BaseDataObject
		{
		private string name = string.Empty;
		private string data = string.Empty;
		private long size = 0;

		[DataMember]
		[Column("Name")]
		public string Name
			{
			get { return name; }
			set { name = value; }
			}
		[DataMember]
		[Column("Data")]
		public string Data
			{
			get { return data; }
			set { data = value; }
			}
		[DataMember]
		[Column("Size")]
		public long Size
			{
			get { return size; }
			set { size = value; }
			}

		/// <summary>
		/// MessageId holds the owning draft's key, and Message is the object that the SQLite
		/// extensions fill from that key when relations are loaded.
		/// </summary>
		[ForeignKey(typeof(DraftMessage))]
		public Guid MessageId { get; set; }

		[ManyToOne]
		public DraftMessage Message { get; set; }
		}
	}
