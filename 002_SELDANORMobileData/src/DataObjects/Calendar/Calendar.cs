/*
 * An appointment record stored in the SQLite table Calendar and exchanged through its data
 * contract, built on BaseDataObject's ID and audit fields. Most members are plain backing-field
 * properties for timing, reminder and recurrence settings; three date setters also cut values to
 * whole seconds and mark them as UTC. Exceptions is a cascaded one-to-many child list.
 * Invitations, Facilities and Equipment are Guid lists kept as JSON text in string columns and
 * parsed lazily when read. Clone gives the copy its own lists, so changing the lists on one copy
 * leaves the other unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLiteNetExtensions.Attributes;
using SQLite;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using SELDANOR.MobileData.Base;

namespace SELDANOR.MobileData.DataObjects.Calendar
{
    /// <summary>
    /// The class object that represents calendar's appointment
    /// </summary>
    /// <remarks>
    /// The object derives from <see cref="BaseDataObject"/>.
    /// </remarks>
    [DataContract]
    [Table("Calendar")]
    public class Calendar : BaseDataObject, ICloneable
    {
        /// <summary>
        /// Determines if the data record can be edited
        /// </summary>
        [DataMember]
        [Ignore]
        [Column("ReadOnly")]
        public bool ReadOnly
        {
            // ReadOnly carries [Ignore], so SQLite-net keeps it out of the table despite the
            // Column name. It travels only through the data contract and is false on every row
            // read from the local database.
            get { return readOnly; }
            set
            {
                readOnly = value;
            }
        }
        private bool readOnly;

        /// <summary>
        /// LabelID, OwnerID and StatusID start as new random Guids, while RootID starts as
        /// Guid.Empty. On a new record, only RootID reads as empty.
        /// </summary>
        private Guid labelID = Guid.NewGuid();
        [DataMember]
        [Column("LabelID")]
        public Guid LabelID
        {
            get { return labelID; }
            set { labelID = value; }
        }

        private Guid ownerID = Guid.NewGuid();
        [DataMember]
        [Column("OwnerID")]
        public Guid OwnerID
        {
            get { return ownerID; }
            set { ownerID = value; }
        }

        private Guid rootID = Guid.Empty;
        [DataMember]
        [Column("RootID")]
        public Guid RootID
        {
            get { return rootID; }
            set { rootID = value; }
        }

        private string owner = string.Empty;
        [DataMember]
        [Column("Owner")]
        public string Owner
        {
            get { return owner; }
            set { owner = value; }
        }

        /// <summary>
        /// StartDate and StopDate each read DateTime.Now when the object is built, so a new record
        /// starts with an almost zero span until real times are set.
        /// </summary>
        private DateTime startDate = System.DateTime.Now;
        [DataMember]
        [Column("StartDate")]
        public DateTime StartDate
        {
            get { return startDate; }
            set { startDate = value; }
        }

        private DateTime stopDate = System.DateTime.Now;
        [DataMember]
        [Column("StopDate")]
        public DateTime StopDate
        {
            get { return stopDate; }
            set { stopDate = value; }
        }

        private bool allDay;
        [DataMember]
        [Column("AllDay")]
        public bool AllDay
        {
            get { return allDay; }
            set { allDay = value; }
        }

        private string subject = string.Empty;
        [DataMember]
        [Column("Subject")]
        public string Subject
        {
            get { return subject; }
            set { subject = value; }
        }

        private string location = string.Empty;
        [DataMember]
        [Column("Location")]
        public string Location
        {
            get { return location; }
            set { location = value; }
        }

        private bool hasReminder;
        [DataMember]
        [Column("HasReminder")]
        public bool HasReminder
        {
            get { return hasReminder; }
            set { hasReminder = value; }
        }

        private Int64 reminderBeforeStart;
        [DataMember]
        [Column("ReminderBeforeStart")]
        public Int64 ReminderBeforeStart
        {
            get { return reminderBeforeStart; }
            set { reminderBeforeStart = value; }
        }

        private byte unitReminder;
        [DataMember]
        [Column("UnitReminder")]
        public byte UnitReminder
        {
            get { return unitReminder; }
            set { unitReminder = value; }
        }

        private Guid statusID = Guid.NewGuid();
        [DataMember]
        [Column("StatusID")]
        public Guid StatusID
        {
            get { return statusID; }
            set { statusID = value; }
        }

        private bool isPrivate;
        [DataMember]
        [Column("IsPrivate")]
        public bool IsPrivate
        {
            get { return isPrivate; }
            set { isPrivate = value; }
        }

        private string description = string.Empty;
        [DataMember]
        [Column("Description")]
        public string Description
        {
            get { return description; }
            set { description = value; }
        }


        private byte appointmentType;
        [DataMember]
        [Column("AppointmentType")]
        public byte AppointmentType
        {
            get { return appointmentType; }
            set { appointmentType = value; }
        }

        private bool isRecurring;
        [DataMember]
        [Column("IsRecurring")]
        public bool IsRecurring
        {
            get { return isRecurring; }
            set { isRecurring = value; }
        }

        private int dR;  // Recurrence(Daily)
        [DataMember]
        [Column("DR")]
        public int DR // Daily Recurrence types
        {
            get { return dR; }
            set { dR = value; }
        }

        /// <summary>
        /// RD, RW and RM default to 1, while the other recurrence numbers default to 0.
        /// </summary>
        private int rD = 1;
        [DataMember]
        [Column("RD")]
        public int RD // RecurrenceDayInterval
        {
            get { return rD; }
            set { rD = value; }
        }

        private int rDOW = 0; // days of week (bit array)
        [DataMember]
        [Column("RDOW")]
        public int RDOW
        {
            get { return rDOW; }
            set { rDOW = value; }
        }

        private int rW = 1;  // Recurrence(Weekly)
        [DataMember]
        [Column("RW")]
        public int RW   // RecurrenceWeekInterval
        {
            get { return rW; }
            set { rW = value; }
        }


        private int mR;  // Recurrence(Monthly)
        [DataMember]
        [Column("MR")]
        public int MR   // recurMonthlyType
        {
            get { return mR; }
            set { mR = value; }
        }
        private int dOM;
        [DataMember]
        [Column("DOM")]
        public int DOM  // MonthlyDomValue1(RecurMonthlyDom)
        {
            get { return dOM; }
            set { dOM = value; }
        }
        private int rM = 1;
        [DataMember]
        [Column("RM")]
        public int RM  // MonthlyDomValue2(RecurMonthlyValue2)
        {
            get { return rM; }
            set { rM = value; }
        }
        private int rO = 0;
        [DataMember]
        [Column("RO")]
        public int RO  // MonthlyDowMode(RecurMonthlyMode)
        {
            get { return rO; }
            set { rO = value; }
        }
        private int dOWT = 0;
        [DataMember]
        [Column("DOWT")]
        public int DOWT    // MonthlyType(RecurrenceDayOfWeekType)
        {
            get { return dOWT; }
            set { dOWT = value; }
        }
        private int yR;  // Recurrence(yearly)
        [DataMember]
        [Column("YR")]
        public int YR
        {
            get { return yR; }
            set { yR = value; }
        }
        private int rMOY;
        [DataMember]
        [Column("RMOY")]
        public int RMOY // YearlyMonth
        {
            get { return rMOY; }
            set { rMOY = value; }
        }
        private int rEnd;
        [DataMember]
        [Column("REnd")]
        public int REnd // RecurrenceEnd
        {
            get { return rEnd; }
            set { rEnd = value; }
        }
        private int numOcc;
        [DataMember]
        [Column("NumOcc")]
        public int NumOcc // numOccurences
        {
            get { return numOcc; }
            set { numOcc = value; }
        }

        /// <summary>
        /// RecStop, PStartD and PStopD start from DateTime.Now in their field initialisers, which
        /// bypass the setters. Until first assigned, they keep local kind and fractions of a
        /// second.
        /// </summary>
        private DateTime recStop = System.DateTime.Now;
        [DataMember]
        [Column("RecStop")]
        public DateTime RecStop  //recurrence stop date, time to stop having recurring event
        {
            get { return recStop; }
            // Rebuilds the value from its parts: fractions of a second are dropped, and the kind
            // is relabelled Utc without converting the clock time. For example, a local
            // 14:30:15.250 is stored as 14:30:15 marked Utc.
            set { recStop = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, DateTimeKind.Utc); }
        }
        private int rP = 0;
        [DataMember]
        [Column("RP")]
        public int RP
        {
            get { return rP; }
            set { rP = value; }
        }
        private DateTime pStartD = System.DateTime.Now;
        [DataMember]
        [Column("PStartD")]
        public DateTime PStartD  //pattern Start Date
        {
            get { return pStartD; }
            // Same truncation to whole seconds and Utc relabelling as RecStop.
            set { pStartD = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, DateTimeKind.Utc); }
        }
        private DateTime pStopD = System.DateTime.Now;
        [DataMember]
        [Column("PStopD")]
        public DateTime PStopD  //pattern Stop Date
        {
            get { return pStopD; }
            // Same truncation to whole seconds and Utc relabelling as RecStop.
            set { pStopD = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, DateTimeKind.Utc); }
        }
        private string invCom = string.Empty;
        [DataMember]
        [Column("InvCom")]
        public string InvCom
        {
            get { return invCom; }
            set { invCom = value; }
        }
        private int invStat = 0;
        [DataMember]
        [Column("InvStat")]
        public int InvStat
        {
            get { return invStat; }
            set { invStat = value; }
        }

        /// <summary>
        /// The combined cascade flags let SQLiteNetExtensions' recursive read, insert and delete
        /// operations carry on into the exception rows of this appointment.
        /// </summary>
        [DataMember]
        [OneToMany(CascadeOperations = CascadeOperation.CascadeRead | CascadeOperation.CascadeInsert | CascadeOperation.CascadeDelete), NotNull]
        public List<CalendarException> Exceptions
        {
            get { return exceptions; }
            set { exceptions = value; }
        }
        /// <summary>
        /// Starts as an empty list, so callers can add exceptions without a null check; the setter
        /// can still store null.
        /// </summary>
        private List<CalendarException> exceptions = new List<CalendarException>();

        private string serialisedInvitations = string.Empty;
        [DataMember]
        [Column("SerialisedInvitations")]
        public string SerialisedInvitations
        {
            get { return serialisedInvitations; }
            set { serialisedInvitations = value; }
        }

        private List<Guid> invitations = new List<Guid>();
        /// <summary>
        /// SQLiteNetExtensions' TextBlob attribute names SerialisedInvitations as the text property
        /// that holds this list in the database.
        /// </summary>
        [DataMember]
        [TextBlob("SerialisedInvitations")]
        public List<Guid> Invitations
        {
            // The JSON text is parsed only when the text is not blank and the in-memory list is
            // null or empty. Once the list holds items, a later change to SerialisedInvitations is
            // not seen here. A parse error is swallowed and the current list is returned.
            get
            {
                try
                {
                    if (!string.IsNullOrWhiteSpace(SerialisedInvitations))
                    {
                        if (invitations == null || invitations.Count == 0)
                        {
                            invitations = JsonConvert.DeserializeObject<List<Guid>>(SerialisedInvitations);
                        }
                    }
                }
                catch
                {

                }
                return invitations;
            }
            // Stores the list and its JSON together. Setting null stores the text null, which the
            // getter then parses back to null. Setting an empty list stores [], and the getter
            // keeps returning an empty list.
            set
            {
                invitations = value;
                try
                {
                    SerialisedInvitations = JsonConvert.SerializeObject(value);
                }
                catch { }
            }
        }

        private string serialisedFacilities = string.Empty;
        /// <summary>
        /// Unlike SerialisedInvitations, this property has no DataMember, so only the Facilities
        /// list itself is part of the data contract.
        /// </summary>
        [Column("SerialisedFacilities")]
        public string SerialisedFacilities
        {
            get { return serialisedFacilities; }
            set { serialisedFacilities = value; }
        }

        private List<Guid> facilities = new List<Guid>();
        [DataMember]
        [TextBlob("SerialisedFacilities")]
        public List<Guid> Facilities
        {
            // Same lazy parse and swallowed errors as Invitations, applied to
            // SerialisedFacilities.
            get {
                try
                {
                    if (!string.IsNullOrWhiteSpace(SerialisedFacilities))
                    {
                        if (facilities == null || facilities.Count == 0)
                        {
                            facilities = JsonConvert.DeserializeObject<List<Guid>>(SerialisedFacilities);
                        }
                    }
                }
                catch
                {

                }
                return facilities;
            }
            set
            {
                facilities = value;
                try
                {
                    SerialisedFacilities = JsonConvert.SerializeObject(value);
                }
                catch { }
            }
        }

        private string serialisedEquipment = string.Empty;
        /// <summary>
        /// Like SerialisedFacilities, it has no DataMember, so only the Equipment list is in the
        /// data contract.
        /// </summary>
        [Column("SerialisedEquipment")]
        public string SerialisedEquipment
        {
            get { return serialisedEquipment; }
            set { serialisedEquipment = value; }
        }

        private List<Guid> equipment = new List<Guid>();
        [DataMember]
        [TextBlob("SerialisedEquipment")]
        public List<Guid> Equipment
        {
            get {
                // Parses SerialisedEquipment under the same null-or-empty rule as the other lists,
                // but without a try block, so malformed JSON throws to the caller.
                if (!string.IsNullOrWhiteSpace(SerialisedEquipment))
                {
                    if (equipment == null || equipment.Count == 0)
                    {
                        equipment = JsonConvert.DeserializeObject<List<Guid>>(SerialisedEquipment);
                    }
                }
                return equipment;
            }
            set
            {
                equipment = value;
            }
        }
        #region ICloneable Members

        /// <summary>
        /// MemberwiseClone shares list references, so each list is copied into a new list; null
        /// lists stay null.
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone copies every field, including ID, so the clone has the same primary
            // key as the original. Reading the lists below can itself trigger the lazy JSON parse
            // on the original. Assigning through the setters re-serialises Invitations and
            // Facilities into the clone's text fields. The new Exceptions list still holds the
            // same CalendarException objects.
            Calendar rec = this.MemberwiseClone() as Calendar;
            if (rec != null)
            {
                if (Exceptions != null)
                {
                    rec.Exceptions = new List<CalendarException>(Exceptions);
                }
                if (Invitations != null)
                {
                    rec.Invitations = new List<Guid>(Invitations);
                }
                if (Facilities != null)
                {
                    rec.Facilities = new List<Guid>(Facilities);
                }
                if (Equipment != null)
                {
                    rec.Equipment = new List<Guid>(Equipment);
                }
            }
            return rec;
        }
        #endregion


    }
}
