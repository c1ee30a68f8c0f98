/*
 * Stores one communication entry for a client address in the SQLite table "AddressComm" and
 * exposes it as a data contract. It is linked to its parent Address through the AddressId foreign
 * key and the Address navigation property. Every string setter ignores null, so those fields keep
 * their string.Empty defaults or their previous value and are never null.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;
using System.Runtime.Serialization;
using SELDANOR.MobileData.Base;

namespace SELDANOR.MobileData.DataObjects.Client
{
	[DataContract]
	[Table("AddressComm")]
	public class AddressComm : BaseDataObject
	{
		private int service;
		private string countryID = string.Empty;
		private string areaCode = string.Empty;
		private string number = string.Empty;
		private string receivedID = string.Empty;
		private string comment = string.Empty;
		private bool afterOffice;
		/// <summary>
		/// Nothing in this class keeps AsDefault unique among the entries of one address.
		/// </summary>
		private bool asDefault;
		/// <summary>
		/// DialNumber is stored as its own column; this class does not build it from CountryID,
		/// AreaCode or Number.
		/// </summary>
		private string dialNumber = string.Empty;

		[DataMember]
		[Column("Service")]
		public Int32 Service
		{
			get { return service; }
			set { service = value; }
		}

		[DataMember]
		[Column("CountryID")]
		public string CountryID
		{
			get { return this.countryID; }
			set
			{
				// Assigning null leaves the previous value in place instead of clearing it, so a
				// field is cleared by assigning string.Empty; the same rule holds for each string
				// setter below.
				if (value != null) this.countryID = value;
			}
		}

		[DataMember]
		[Column("AreaCode")]
		public string AreaCode
		{
			get { return this.areaCode; }
			set
			{
				if (value != null) this.areaCode = value;
			}
		}

		[DataMember]
		[Column("Number")]
		public string Number
		{
			get { return this.number; }
			set
			{
				if (value != null) this.number = value;
			}
		}

		[DataMember]
		[Column("ReceivedID")]
		public string ReceivedID
		{
			get { return this.receivedID; }
			set
			{
				if (value != null) this.receivedID = value;
			}
		}

		[DataMember]
		[Column("Comment")]
		public string Comment
		{
			get { return this.comment; }
			set
			{
				if (value != null) this.comment = value;
			}
		}

		[DataMember]
		[Column("AfterOffice")]
		public Boolean AfterOffice
		{
			get { return this.afterOffice; }
			set { this.afterOffice = value; }
		}

		[DataMember]
		[Column("AsDefault")]
		public Boolean AsDefault
		{
			get { return this.asDefault; }
			set { this.asDefault = value; }
		}

		[DataMember]
		[Column("DialNumber")]
		public string DialNumber
		{
			get { return this.dialNumber; }
			set
			{
				if (value != null) this.dialNumber = value;
			}
		}

		// Foreign key (one to many)
		[ForeignKey(typeof(Address))]
		public Guid AddressId { get; set; }

		// Many to one relationship with Address
		[ManyToOne]
		public Address Address { get; set; }
	}
}
