/*
 * Carries one member of a group as a data contract with no base class or table. It holds a name,
 * an address, a key, a root ID, a recipient ID and the int values Service and RcptMode.
 */
using System;
using System.Runtime.Serialization;

namespace SELDANOR.MobileData.DataObjects.Groups
	{
	[DataContract]
	public class CommGroupEntry
		{
		private string name = string.Empty;
		private string address = string.Empty;
		private string key = string.Empty;
		private Guid rootID = Guid.Empty;
		private Guid rcptID = Guid.Empty;
		/// <summary>
		/// Service and RcptMode are plain ints that start at 0; the code that sets them decides
		/// what each value means.
		/// </summary>
		private int service = 0;
		private int rcptMode = 0;

		[DataMember]
		public string Name
			{
			get { return name; }
			set { name = value; }
			}

		[DataMember]
		public string Address
			{
			get { return address; }
			set { address = value; }
			}

		[DataMember]
		public string Key
			{
			get { return key; }
			set { key = value; }
			}

		[DataMember]
		public Guid RootID
			{
			get { return rootID; }
			set { rootID = value; }
			}

		[DataMember]
		public Guid RcptID
			{
			get { return rcptID; }
			set { rcptID = value; }
			}

		[DataMember]
		public int Service
			{
			get { return service; }
			set { service = value; }
			}

		[DataMember]
		public int RcptMode
			{
			get { return rcptMode; }
			set { rcptMode = value; }
			}
		}
	}
