/*
 * Names one object by a Guid ID and an int type as a data contract; ObjectType starts at -1 and
 * ObjectID at a new random Guid until set.
 */
using SELDANOR.MobileData.Enums;
using System;
using System.Runtime.Serialization;

namespace SELDANOR.MobileData.DataObjects.Sync
	{
	[DataContract]
	public class DeletObject
		{
		private Guid objectID = Guid.NewGuid();
		private int objectType = -1;

		[DataMember]
		public Guid ObjectID
			{
			get { return objectID; }
			set { objectID = value; }
			}

		[DataMember]
		public int ObjectType
			{
			get { return objectType; }
			set { objectType = value; }
			}
		}
	}
