/*
 * Holds one queued transfer record in the SystemTransferQueue table. The record names an item by
 * type and ID, together with root, sync and book IDs, a profile, a state and an attempt count.
 * Unlike most classes here, it does not derive from BaseDataObject and declares its own Guid
 * primary key. Every Guid field, ID included, receives a new random value on construction, so each
 * fresh instance already has its own key before insert.
 */
using SELDANOR.MobileData.Base;
using SELDANOR.MobileData.Enums;
using SQLite;
using System;
using System.Runtime.Serialization;

namespace SELDANOR.MobileData.DataObjects.Config
	{
	[DataContract]
	[Table("SystemTransferQueue")]
	public class SystemTransferQueue
		{
		private Guid id = Guid.NewGuid();
		private int action;
		private int rec_Type;
		private Guid rec_ID = Guid.NewGuid();
		/// <summary>
		/// DateTime.Now gives local time, not UTC, and it is taken when the object is built rather
		/// than when it is stored.
		/// </summary>
		private DateTime date = DateTime.Now;
		private string description = string.Empty;
		private Guid profile_ID = Guid.NewGuid();
		private Guid rec_Root_ID = Guid.NewGuid();
		private Guid rec_Sync_ID = Guid.NewGuid();
		private Guid rec_Access_Book_ID = Guid.NewGuid();
		private int state;
		/// <summary>
		/// The default description is the name of State.None as text, while state starts at 0. The
		/// two are separate columns, and nothing in this class keeps them in step.
		/// </summary>
		private string stateDescription = SELDANOR.MobileData.Enums.State.None.ToString();
		private int attempts;

		[DataMember]
		[PrimaryKey]
		[Column("ID")]
		public Guid ID
			{
			get { return id; }
			set { id = value; }
			}

		[DataMember]
		[Column("Action")]
		public int Action
			{
			get { return action; }
			set { action = value; }
			}

		[DataMember]
		[Column("Rec_Type")]
		public int Rec_Type
			{
			get { return rec_Type; }
			set { rec_Type = value; }
			}

		[DataMember]
		[Column("Rec_ID")]
		public Guid Rec_ID
			{
			get { return rec_ID; }
			set { rec_ID = value; }
			}

		[DataMember]
		[Column("Date")]
		public DateTime Date
			{
			get { return date; }
			set { date = value; }
			}

		[DataMember]
		[Column("Description")]
		public string Description
			{
			get { return description; }
			set { description = value; }
			}

		[DataMember]
		[Column("Profile_ID")]
		public Guid Profile_ID
			{
			get { return profile_ID; }
			set { profile_ID = value; }
			}

		[DataMember]
		[Column("Rec_Root_ID")]
		public Guid Rec_Root_ID
			{
			get { return rec_Root_ID; }
			set { rec_Root_ID = value; }
			}

		[DataMember]
		[Column("Rec_Sync_ID")]
		public Guid Rec_Sync_ID
			{
			get { return rec_Sync_ID; }
			set { rec_Sync_ID = value; }
			}

		[DataMember]
		[Column("Rec_Access_Book_ID")]
		public Guid Rec_Access_Book_ID
			{
			get { return rec_Access_Book_ID; }
			set { rec_Access_Book_ID = value; }
			}

		[DataMember]
		[Column("State")]
		public int State
			{
			get { return state; }
			set { state = value; }
			}

		[DataMember]
		[Column("StateDescription")]
		public string StateDescription
			{
			get { return stateDescription; }
			set { stateDescription = value; }
			}

		[DataMember]
		[Column("Attempts")]
		public int Attempts
			{
			get { return attempts; }
			set { attempts = value; }
			}
		}
	}
