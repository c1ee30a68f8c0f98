/*
 * Maps one country to the Country table, with a name, a country code, an ISO code and a phone
 * prefix, all starting as empty strings.
 */
using SELDANOR.MobileData.Base;
using SQLite;
using System.Runtime.Serialization;

namespace SELDANOR.MobileData.DataObjects.Config
	{
	[DataContract]
	[Table("Country")]
	public class Country : BaseDataObject
		{
		private string name = string.Empty;
		private string countryCode = string.Empty;
		private string isoCode = string.Empty;
		private string phonePrefix = string.Empty;
		private int uuid = 0;

		[DataMember]
		[Column("Name")]
		public string Name 
			{
			get { return name; } 
			set { name = value; }
			}
		[DataMember]
		[Column("CountryCode")]
		public string CountryCode
			{
			get { return countryCode; }
			set { countryCode = value; }
			}
		[DataMember]
		[Column("ISOCode")]
		public string ISOCode 
			{
			get { return isoCode; }
			set { isoCode = value; }
			}
		[DataMember]
		[Column("PhonePrefix")]
		public string PhonePrefix
			{
			get { return phonePrefix; }
			set { phonePrefix = value; }
			}

		/// <summary>
		/// Ignore keeps UUID out of the table, and the missing DataMember keeps it out of
		/// serialization, so it exists only in memory and starts at 0.
		/// </summary>
		[Ignore]
		public int UUID 
			{
			get { return uuid; } 
			set { uuid = value; }
			}
		}
	}
