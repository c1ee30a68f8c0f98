/*
 * Pairs a message ID with a SysSync Guid as a data contract. Both start as fresh random Guids, so
 * an instance carries no real IDs until both are set.
 */
using SELDANOR.MobileData.Enums;
using System;
using System.Runtime.Serialization;

namespace SELDANOR.MobileData.DataObjects.Sync
	{
	[DataContract]
	public class MessageReadUpdate
		{
		private Guid messageID = Guid.NewGuid();
		private Guid sysSync = Guid.NewGuid();

		[DataMember]
		public Guid MessageID
			{
			get { return messageID; }
			set { messageID = value; }
			}

		[DataMember]
		public Guid SysSync
			{
			get { return sysSync; }
			set { sysSync = value; }
			}
		}
	}
