/*
 * Pairs a Guid Id with a name as a data contract, defaulting to Guid.Empty and an empty string.
 */
using SELDANOR.MobileData.Enums;
using System;
using System.Runtime.Serialization;

namespace SELDANOR.MobileData.DataObjects.Workflow
	{
	[DataContract]
	public class ObjectRec
		{
		private Guid id = Guid.Empty;
		private string name = string.Empty;

		[DataMember]
		public Guid Id
			{
			get { return id; }
			set { id = value; }
			}
		[DataMember]
		public string Name
			{
			get { return name; }
			set { name = value; }
			}
		}
	}
