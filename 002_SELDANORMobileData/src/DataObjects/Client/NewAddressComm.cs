/*
 * Maps one communication entry of a NewAddress to a row of the NewAddressComm SQLite table and to
 * a DataContract for serialization. Every string field starts as the empty string, and its setter
 * ignores null and keeps the value it already had. The int and bool properties are stored as
 * given. AddressId holds the key of the owning NewAddress, and SQLiteNetExtensions uses it to fill
 * the Address property when relationships are loaded.
 */
using System;
using SELDANOR.MobileData.Base;
using SELDANOR.MobileData.DataObjects.Comm;
using SQLite;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using SQLiteNetExtensions.Attributes;
using Newtonsoft.Json;

namespace SELDANOR.MobileData.DataObjects.Client  
{
  [DataContract]
  [Table("NewAddressComm")]  
  public class NewAddressComm : BaseDataObject
  {
    private int service;
		/// <summary>
		/// CountryID, AreaCode, Number, ReceivedID, Comment and DialNumber all ignore a null
		/// assignment. For example, after CountryID = "AB" and then CountryID = null, the getter
		/// still returns "AB".
		/// </summary>
		private string countryID = string.Empty;
		private string areaCode = string.Empty;
		private string number = string.Empty;
		private string receivedID = string.Empty;
		private string comment = string.Empty;
		private bool afterOffice;
		private bool asDefault;
		private string dialNumber = string.Empty;   

	 	[DataMember]
    [Column("Service")]
    public int Service
    {
      get { return this.service; }
      set { this.service = value; }
		}

    [DataMember]
    [Column("CountryID")]
    public string CountryID
    { 
      get { return this.countryID; } 
      set
        {
          if (value != null)
          {
            this.countryID = value;
          }
        }
    }

    [DataMember]
    [Column("AreaCode")]
    public string AreaCode
    {
      get { return this.areaCode; }
      set
        {
          if (value != null)
          {
            this.areaCode = value;
          }
        }
    }

    [DataMember]
    [Column("Number")]
    public string Number
    {
      get { return this.number; }
      set
        {
          if (value != null)
          {
            this.number = value;
          }
        }
    }

    [DataMember]
    [Column("ReceivedID")]
    public string ReceivedID
    {
      get { return this.receivedID; }
      set
        {
          if (value != null)
          {
            this.receivedID = value;
          }
        }
    }

    [DataMember]
    [Column("Comment")]
    public string Comment
    {
      get { return this.comment; }
      set
        {
          if (value != null)
          {
            this.comment = value;
          }
        }
    }

    [DataMember]
    [Column("AfterOffice")]
    public bool AfterOffice
    {
      get { return this.afterOffice; }
      set { this.afterOffice = value; }
    }

    [DataMember]
    [Column("AsDefault")]
    public bool AsDefault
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
          if (value != null)
          {
              this.dialNumber = value;
          }
      }
   }

    /// <summary>
    /// AddressId and Address have no DataMember, so the link to the parent address is kept in the
    /// database but left out of DataContract serialization.
    /// </summary>
    [ForeignKey(typeof(NewAddress))]
		public Guid AddressId { get; set; }

		/// <summary>
		/// The many to one relationship for Address and NewAddressComm
		/// Is used to get the address of the comm.
		/// </summary>
		[ManyToOne]
		public NewAddress Address { get; set; }
  }
}
