/*
 * Carries one message entry of a folder or storage listing as a data contract. It declares no
 * Table or Column mapping of its own, so its values travel only through serialization.
 */
using SELDANOR.MobileData.Base;
using SELDANOR.MobileData.Enums;
using System;
using System.Runtime.Serialization;

namespace SELDANOR.MobileData.DataObjects.Comm
	{
	[DataContract]
	public class FolderAndStorageEntries : BaseDataObject
		{
		/// <summary>
		/// Unlike the Guid.Empty defaults in most classes here, each new instance gets a fresh
		/// random MessageID until a caller sets the real one.
		/// </summary>
		private Guid messageID = Guid.NewGuid();
		private int docNo = 0;
		private string sender = string.Empty;
		private string receiver = string.Empty;
		private string subject = string.Empty;
		/// <summary>
		/// Starts at DateTime.MinValue, so an entry with no date set compares earlier than any real
		/// date.
		/// </summary>
		private DateTime date = DateTime.MinValue;
		private bool inbound = false;
		private bool hasAttachments = false;

		[DataMember]
		public Guid MessageID
			{
			get { return messageID; }
			set { messageID = value; }
			}
		[DataMember]
		public int DocNo
			{
			get { return docNo; }
			set { docNo = value; }
			}
		[DataMember]
		public string Sender
			{
			get { return sender; }
			set { sender = value; }
			}
		[DataMember]
		public string Receiver
			{
			get { return receiver; }
			set { receiver = value; }
			}
		[DataMember]
		public string Subject
			{
			get { return subject; }
			set { subject = value; }
			}
		[DataMember]
		public DateTime Date
			{
			get { return date; }
			set { date = value; }
			}
		[DataMember]
		public bool Inbound
			{
			get { return inbound; }
			set { inbound = value; }
			}
		[DataMember]
		public bool HasAttachments
			{
			get { return hasAttachments; }
			set { hasAttachments = value; }
			}
		}
	}
