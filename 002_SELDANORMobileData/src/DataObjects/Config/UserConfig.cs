/*
 * Maps one user's settings to the UserConfig table: a user name and initials as columns, plus five
 * one-to-many lists named AddrBooks, MsgBooks, CalBooks, VslBooks and SendGroups. With
 * CascadeOperation.All, the SQLite extensions' cascading read, insert and delete calls handle
 * these children together with the user. SendGroup points back to its user through its
 * UserConfigId foreign key.
 */
using SELDANOR.MobileData.Base;
using SELDANOR.MobileData.DataObjects.Books;
using SELDANOR.MobileData.DataObjects.Groups;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace SELDANOR.MobileData.DataObjects.Config
	{
	[DataContract]
	[Table("UserConfig")]
	public class UserConfig : BaseDataObject
		{
		/// <summary>
		/// UserName and Initials have no initializer, so they start as null, unlike the
		/// empty-string defaults in most other classes here.
		/// </summary>
		[DataMember]
		[Column("UserName")]
		public string UserName { get; set; }
		[DataMember]
		[Column("Initials")]
		public string Initials { get; set; }
		[DataMember]
		[OneToMany(CascadeOperations = CascadeOperation.All)]
		[NotNull]
		public List<AddrBooks> AddrBooks 
			{
			get { return addrBooks; } 
			set { addrBooks = value; } 
			}
		[DataMember]
		[OneToMany(CascadeOperations = CascadeOperation.All)]
		[NotNull]
		public List<MsgBooks> MsgBooks 
			{
			get { return msgBooks; } 
			set { msgBooks = value; }
			}
		[DataMember]
		[OneToMany(CascadeOperations = CascadeOperation.All)]
		[NotNull]
		public List<CalBooks> CalBooks 
			{
			get { return calBooks; }
			set { calBooks = value; }
			}
		[DataMember]
		[OneToMany(CascadeOperations = CascadeOperation.All)]
		[NotNull]
		public List<VslBooks> VslBooks 
			{
			get { return vslBooks; } 
			set { vslBooks = value; }
			}
		[DataMember]
		[OneToMany(CascadeOperations = CascadeOperation.All)]
		[NotNull]
		public List<SendGroup> SendGroups 
			{
			get { return sendGroups; } 
			set { sendGroups = value; }
			}

		/// <summary>
		/// The lists start empty, so a new UserConfig returns empty lists rather than null until a
		/// setter replaces them.
		/// </summary>
		private List<AddrBooks> addrBooks = new List<AddrBooks>();
		private List<MsgBooks> msgBooks = new List<MsgBooks>();
		private List<CalBooks> calBooks = new List<CalBooks>();
		private List<VslBooks> vslBooks = new List<VslBooks>();
		private List<SendGroup> sendGroups = new List<SendGroup>();
		}
	}
