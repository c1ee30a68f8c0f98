/*
 * Maps one send group, with a name and an address, to the SendGroup table. UserConfigId ties it to
 * its UserConfig and forms the inverse side of UserConfig.SendGroups.
 */
using SELDANOR.MobileData.Base;
using SELDANOR.MobileData.DataObjects.Config;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;
using System.Runtime.Serialization;

namespace SELDANOR.MobileData.DataObjects.Groups
	{
	[DataContract]
	[Table("SendGroup")]
	public class SendGroup : BaseDataObject
		{
		[DataMember]
		[Column("Name")]
		public string Name { get; set; }

		[DataMember]
		[Column("Address")]
		public string Address { get; set; }

		[ForeignKey(typeof(UserConfig))]
		public Guid UserConfigId { get; set; }

		[ManyToOne]
		public UserConfig UserConfig { get; set; }
		}
	}
