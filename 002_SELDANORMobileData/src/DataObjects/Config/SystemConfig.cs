/*
 * Maps one configuration entry to the SystemConfig table. It holds two names and four int values
 * (Order, ConfigType, Add and ConfigArea), which start as empty strings or 0.
 */
using SELDANOR.MobileData.Base;
using SQLite;
using System.Runtime.Serialization;

namespace SELDANOR.MobileData.DataObjects.Config
	{
	[DataContract]
	[Table("SystemConfig")]
	public class SystemConfig : BaseDataObject
		{
		private string name = string.Empty;
		private string shortName = string.Empty;
		private int order = 0;
		private int configType = 0;
		private int add = 0;
		private int configArea = 0;
		private int uuid = 0;

		[DataMember]
		[Column("Name")]
		public string Name
			{
			get { return name; }
			set { name = value; }
			}
		[DataMember]
		[Column("ShortName")]
		public string ShortName
			{
			get { return shortName; }
			set { shortName = value; }
			}
		[DataMember]
		[Column("Order")]
		public int Order
			{
			get { return order; }
			set { order = value; }
			}
		[DataMember]
		[Column("ConfigType")]
		public int ConfigType
			{
			get { return configType; }
			set { configType = value; }
			}
		[DataMember]
		[Column("Add")]
		public int Add
			{
			get { return add; }
			set { add = value; }
			}
		[DataMember]
		[Column("ConfigArea")]
		public int ConfigArea
			{
			get { return configArea; }
			set { configArea = value; }
			}

		/// <summary>
		/// UUID is neither stored as a column nor serialized, so it is lost on any round trip
		/// through the database or a data contract and comes back as 0.
		/// </summary>
		[Ignore]
		public int UUID 
			{
			get { return uuid; } 
			set { uuid = value; }
			}
		}
	}
