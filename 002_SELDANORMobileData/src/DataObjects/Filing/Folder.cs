/*
 * Describes one filing folder as a data contract, with a name, the parent folder's Guid
 * (Guid.Empty by default) and a HasChildren flag. Callers set that flag, since nothing here
 * computes it.
 */
using SELDANOR.MobileData.Base;
using System;
using System.Runtime.Serialization;

namespace SELDANOR.MobileData.DataObjects.Filing
	{
	[DataContract]
	public class Folder : BaseDataObject
		{
		private string name = string.Empty;
		private Guid parent = Guid.Empty;
		private bool hasChildren = false;

		[DataMember]
		public string Name
			{
			get { return name; }
			set { name = value; }
			}

		[DataMember]
		public Guid Parent
			{
			get { return parent; }
			set { parent = value; }
			}

		[DataMember]
		public bool HasChildren
			{
			get { return hasChildren; }
			set { hasChildren = value; }
			}
		}
	}
