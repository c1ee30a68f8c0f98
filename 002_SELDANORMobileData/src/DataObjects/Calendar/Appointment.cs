/*
 * Holds one calendar appointment as a flat record that maps to the SQLite table "Appointment" and
 * serializes as a data contract. Each persisted property is a plain get/set over a private field
 * that has a default, so a new instance is usable before any property is assigned. The one
 * exception is NewDateGroupForDataGrid, which is kept out of both the table and the contract.
 * Clone produces a field-by-field copy.
 */
using System;
using System.Runtime.Serialization;
using SELDANOR.MobileData.Base;
using SQLite;

namespace SELDANOR.MobileData.DataObjects.Calendar
{
	[DataContract]
	[Table("Appointment")]
	public class Appointment : ICloneable
	{
		/// <summary>
		/// A fresh Guid per instance gives each new appointment its own primary key before it is
		/// first stored; loading or deserializing replaces it through the ID setter.
		/// </summary>
		private Guid id = Guid.NewGuid();
		private Guid calendarID = Guid.Empty;
		private bool readOnly = false;
		/// <summary>
		/// LabelID, OwnerID and StatusID start as random Guids rather than Guid.Empty, so an
		/// unassigned value does not compare equal to Guid.Empty.
		/// </summary>
		private Guid labelID = Guid.NewGuid();
		private Guid ownerID = Guid.NewGuid();
		private Guid rootID = Guid.Empty;
		private string owner = string.Empty;
		/// <summary>
		/// Start and stop are read from the local clock one after the other, so a new appointment
		/// has zero or near-zero length until both are set.
		/// </summary>
		private DateTime startDate = DateTime.Now;
		private DateTime stopDate = DateTime.Now;
		private bool allDay = false;
		private string subject = string.Empty;
		private string location = string.Empty;
		private bool hasReminder = false;
		/// <summary>
		/// The class stores this amount and UnitReminder side by side without interpreting them;
		/// any meaning is applied by callers.
		/// </summary>
		private long reminderBeforeStart = 0;
		private Byte unitReminder = 0;
		private Guid statusID = Guid.NewGuid();
		private bool isPrivate = false;
		private string description = string.Empty;
		private Byte appointmentType = 0;

		/// <summary>
		/// The recurrence fields are independent columns, and nothing here enforces a relation
		/// between IsRecurring, IsException and RecurrenceIndex.
		/// </summary>
		private bool isRecurring = false;
		private bool isException = false;
		private int recurrenceIndex = 0;

		/// <summary>
		/// A per-instance display flag held only in memory; a freshly loaded or deserialized
		/// appointment starts with it false.
		/// </summary>
		private bool newDateGroupForDataGrid = false;

		#region Properties

		/// <summary>
		/// Because ID is the primary key and Clone copies it, a clone refers to the same row as its
		/// source unless its ID is replaced.
		/// </summary>
		[DataMember]
		[PrimaryKey]
		[Column("ID")]
		public Guid ID
		{
			get { return id; }
			set { id = value; }
		}

		[DataMember]
		[Column("CalendarID")]
		public Guid CalendarID
		{
			get { return this.calendarID; }
			set { this.calendarID = value; }
		}

		[DataMember]
		[Column("ReadOnly")]
		public Boolean ReadOnly
		{
			get { return readOnly; }
			set { this.readOnly = value; }
		}

		[DataMember]
		[Column("LabelID")]
		public Guid LabelID
		{
			get { return this.labelID; }
			set { this.labelID = value; }
		}

		[DataMember]
		[Column("OwnerID")]
		public Guid OwnerID
		{
			get { return this.ownerID; }
			set { this.ownerID = value; }
		}

		[DataMember]
		[Column("RootID")]
		public Guid RootID
		{
			get { return this.rootID; }
			set { this.rootID = value; }
		}

		[DataMember]
		[Column("Owner")]
		public string Owner
		{
			get { return this.owner; }
			set { this.owner = value; }
		}

		[DataMember]
		[Column("StartDate")]
		public DateTime StartDate
		{
			get { return this.startDate; }
			set { this.startDate = value; }
		}

		[DataMember]
		[Column("StopDate")]
		public DateTime StopDate
		{
			get { return this.stopDate; }
			set { this.stopDate = value; }
		}

		[DataMember]
		[Column("AllDay")]
		public Boolean AllDay
		{
			get { return this.allDay; }
			set { this.allDay = value; }
		}

		[DataMember]
		[Column("Subject")]
		public string Subject
		{
			get { return this.subject; }
			set { this.subject = value; }
		}

		[DataMember]
		[Column("Location")]
		public string Location
		{
			get { return this.location; }
			set { this.location = value; }
		}

		[DataMember]
		[Column("HasReminder")]
		public Boolean HasReminder
		{
			get { return this.hasReminder; }
			set { this.hasReminder = value; }
		}

		[DataMember]
		[Column("ReminderBeforeStart")]
		public long ReminderBeforeStart
		{
			get { return this.reminderBeforeStart; }
			set { this.reminderBeforeStart = value; }
		}

		[DataMember]
		[Column("UnitReminder")]
		public Byte UnitReminder
		{
			get { return this.unitReminder; }
			set { this.unitReminder = value; }
		}

		[DataMember]
		[Column("StatusID")]
		public Guid StatusID
		{
			get { return this.statusID; }
			set { this.statusID = value; }
		}

		[DataMember]
		[Column("IsPrivate")]
		public Boolean IsPrivate
		{
			get { return this.isPrivate; }
			set { this.isPrivate = value; }
		}

		[DataMember]
		[Column("Description")]
		public string Description
		{
			get { return this.description; }
			set { this.description = value; }
		}

		[DataMember]
		[Column("AppointmentType")]
		public Byte AppointmentType
		{
			get { return this.appointmentType; }
			set { this.appointmentType = value; }
		}

		[DataMember]
		[Column("IsRecurring")]
		public Boolean IsRecurring
		{
			get { return this.isRecurring; }
			set { this.isRecurring = value; }
		}

		[DataMember]
		[Column("IsException")]
		public Boolean IsException
		{
			get { return this.isException; }
			set { this.isException = value; }
		}

		[DataMember]
		[Column("RecurrenceIndex")]
		public int RecurrenceIndex
		{
			get { return this.recurrenceIndex; }
			set { this.recurrenceIndex = value; }
		}

		/// <summary>
		/// [Ignore] keeps this out of the SQLite table and [IgnoreDataMember] keeps it out of
		/// serialization.
		/// </summary>
		[IgnoreDataMember]
		[Ignore]
		public Boolean NewDateGroupForDataGrid
		{
			get { return newDateGroupForDataGrid; }
			set { newDateGroupForDataGrid = value; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// MemberwiseClone gives a shallow copy, but every field is a value type or an immutable
		/// string, so changing the copy never affects the original.
		/// </summary>
		public Object Clone()
		{
			// The cast has no effect because the result is returned as Object, so callers must
			// cast back to Appointment.
			return (Appointment)this.MemberwiseClone();
		}

		#endregion
	}
}
