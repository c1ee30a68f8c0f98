/*
 * Describes one object placed in storage as a data contract, with the object's ID and type, a tag,
 * the storage ID and the storage date.
 */
using SELDANOR.MobileData.Base;
using SELDANOR.MobileData.Enums;
using System;
using System.Runtime.Serialization;

namespace SELDANOR.MobileData.DataObjects.Workflow
	{
	[DataContract]
	public class Storage : BaseDataObject
		{
		private Guid objectID = Guid.Empty;
		private Guid storageID = Guid.Empty;
		private DateTime storageDate = DateTime.MinValue;
		private string description = string.Empty;
		/// <summary>
		/// Enum fields start at their zero member, while both Guid fields start as Guid.Empty and
		/// StorageDate as DateTime.MinValue.
		/// </summary>
		private BusinessObjectTypes objectType;
		private BusinessObjectTypes tag;

		[DataMember]
		public BusinessObjectTypes ObjectType
			{
			get { return objectType; }
			set { objectType = value; }
			}
		[DataMember]
		public BusinessObjectTypes Tag
			{
			get { return tag; }
			set { tag = value; }
			}
		[DataMember]
		public Guid ObjectID
			{
			get { return objectID; }
			set { objectID = value; }
			}
		[DataMember]
		public Guid StorageID
			{
			get { return storageID; }
			set { storageID = value; }
			}
		[DataMember]
		public DateTime StorageDate
			{
			get { return storageDate; }
			set { storageDate = value; }
			}
		}
	}
