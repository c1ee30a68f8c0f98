/*
 * Carries a group's ID, name, folder and entry count as a plain data contract with no base class
 * or table mapping. Entries is a stored number, not a count taken from a list.
 */
using System;
using System.Runtime.Serialization;

namespace SELDANOR.MobileData.DataObjects.Groups
	{
	[DataContract]
	public class CommGroup
		{
		private Guid id = Guid.Empty;
		private string name = string.Empty;
		private string folder = string.Empty;
		private int entries = 0;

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
		[DataMember]
		public int Entries
			{
			get { return entries; }
			set { entries = value; }
			}
		[DataMember]
		public string Folder
			{
			get { return folder; }
			set { folder = value; }
			}
		}
	}
