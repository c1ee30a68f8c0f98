using System;
using SQLite;
using System.Collections.Generic;
using SELDANOR.MobileData.Base;
using SQLiteNetExtensions.Attributes;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace SELDANOR.MobileData.DataObjects.Calendar
{
    /// <summary>
    /// An appointment row in the NewCalendar table, also a data contract for exchange. Scalar
    /// fields map to columns, the Exceptions list is a cascaded child table, and the Guid lists are
    /// stored as JSON text in sibling string columns.
    /// </summary>
    [DataContract]
    [Table("NewCalendar")]
    public class NewCalendar : BaseDataObject, ICloneable
    {
        private bool readOnly;
        [DataMember]
        [Column("ReadOnly")]
        public bool ReadOnly
        { get => readOnly; set => readOnly = value; }

        /// <summary>
        /// Each new instance gets a fresh random Guid. Code that relies on Guid.Empty to mean
        /// "unset" will not see it unless the value is assigned.
        /// </summary>
        private Guid labelID = Guid.NewGuid();

        [DataMember]
        [Column("LabelID")]
        public Guid LabelID
        { get => labelID; set => labelID = value; }
        /// <summary>
        /// The Activity/User/Organisation etc... who actually created this item. This will be a unique UUID across all SELDANOR systems
        /// </summary>
        private Guid ownerID = Guid.NewGuid();
        [DataMember]
        [Column("OwnerID")]
        public Guid OwnerID
        { get => ownerID; set => ownerID = value; }
        /// <summary>
        /// The Activity/User/Organisation etc...of the root object who actually created this item. This will be a unique UUID across all SELDANOR systems.
        /// This is used to store the real owner for parents.
        /// </summary>
        private Guid rootID = Guid.NewGuid();
        [DataMember]
        [Column("RootID")]
        public Guid RootID
        { get => rootID; set => rootID = value; }
        /// <summary>
        /// The Activity/User/Organisation etc... who actually created this item in text form
        /// </summary>
        private string owner = string.Empty;
        [DataMember]
        [Column("Owner")]
        public string Owner
        { get => owner; set => owner = value; }

        /// <summary>
        /// Defaults to the local time when the object is built. Unlike RecStop, PStartD and PStopD,
        /// the kind is kept as given.
        /// </summary>
        private DateTime startDate = DateTime.Now;

        [DataMember]
        [Column("StartDate")]
        public DateTime StartDate
        { get => startDate; set => startDate = value; }

        private DateTime stopDate = DateTime.Now;

        [DataMember]
        [Column("StopDate")]
        public DateTime StopDate
        { get => stopDate; set => stopDate = value; }
        private bool allDay;

        [DataMember]
        [Column("AllDay")]
        public bool AllDay
        { get => allDay; set => allDay = value; }
        private string subject = string.Empty;

        [DataMember]
        [Column("Subject")]
        public string Subject
        { get => subject; set => subject = value; }

        private string location = string.Empty;
        [DataMember]
        [Column("Location")]
        public string Location
        { get => location; set => location = value; }

        private bool hasReminder;

        [DataMember]
        [Column("HasReminder")]
        public bool HasReminder
        { get => hasReminder; set => hasReminder = value; }
        private long reminderBeforeStart;

        [DataMember]
        [Column("ReminderBeforeStart")]
        public long ReminderBeforeStart
        { get => reminderBeforeStart; set => reminderBeforeStart = value; }
        private byte unitReminder;

        [DataMember]
        [Column("UnitReminder")]
        public byte UnitReminder
        { get => unitReminder; set => unitReminder = value; }
        private Guid statusID = Guid.NewGuid();
        [DataMember]
        [Column("StatusID")]
        public Guid StatusID
        { get => statusID; set => statusID = value; }
        //The id for the event here is used to set who should see an event as pretty well every event has an owner, and a status which may 
        //be private, public, on the web portal etc etc
        private bool isPrivate;
        [DataMember]
        [Column("IsPrivate")]
        public bool IsPrivate
        { get => isPrivate; set => isPrivate = value; }

        private string description = string.Empty;

        [DataMember]
        [Column("Description")]
        public string Description
        { get => description; set => description = value; }
        private byte appointmentType;

        [DataMember]
        [Column("AppointmentType")]
        public byte AppointmentType
        {
            get => appointmentType; set => appointmentType = value;
        }

        private bool isRecurring;

        [DataMember]
        [Column("IsRecurring")]
        public bool IsRecurring
        { get => isRecurring; set => isRecurring = value; }
        /// <summary>
        /// The recurring information as laid out in RFC5545 see here https://tools.ietf.org/html/rfc5545#section-3.3.10 for reference
        /// </summary>
        private int dR;

        [DataMember]
        [Column("DR")]
        public int DR
        {
            get => dR; set => dR = value;
        }

        private int rD;

        [DataMember]
        [Column("RD")]
        public int RD
        {
            get => rD; set => rD = value;
        }
        private int rDOW;

        [DataMember]
        [Column("RDOW")]
        public int RDOW
        { get => rDOW; set => rDOW = value; }
        private int rW;

        [DataMember]
        [Column("RW")]
        public int RW
        { get => rW; set => rW = value; }
        private int mR;

        [DataMember]
        [Column("MR")]
        public int MR
        { get => mR; set => mR = value; }
        private int dOM;

        [DataMember]
        [Column("DOM")]
        public int DOM
        { get => dOM; set => dOM = value; }
        private int rM;

        [DataMember]
        [Column("RM")]
        public int RM
        { get => rM; set => rM = value; }
        private int rO;

        [DataMember]
        [Column("RO")]
        public int RO
        { get => rO; set => rO = value; }
        private int dOWT;

        [DataMember]
        [Column("DOWT")]
        public int DOWT
        { get => dOWT; set => dOWT = value; }
        private int yR;

        [DataMember]
        [Column("YR")]
        public int YR
        { get => yR; set => yR = value; }
        private int rMOY;

        [DataMember]
        [Column("RMOY")]
        public int RMOY
        { get => rMOY; set => rMOY = value; }
        private int rEnd;

        [DataMember]
        [Column("REnd")]
        public int REnd
        { get => rEnd; set => rEnd = value; }
        private int numOcc;

        [DataMember]
        [Column("NumOcc")]
        public int NumOcc
        { get => numOcc; set => numOcc = value; }
        /// <summary>
        /// The field starts out as local time. Only the setter normalises it to Utc, so an object
        /// that is never assigned keeps the local kind.
        /// </summary>
        private DateTime recStop = DateTime.Now;

        [DataMember]
        [Column("RecStop")]
        public DateTime RecStop
        {
            get => recStop;
            set
            {
                // The kind is forced to Utc without converting the clock time, so a local 09:00 is
                // stored as 09:00 Utc. Milliseconds and ticks are dropped, so a value read back
                // may differ from the one set by up to a second.
                recStop = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, DateTimeKind.Utc);
            }
        }

        private DateTime pStartD = DateTime.Now;

        [DataMember]
        [Column("PStartD")]
        public DateTime PStartD
        {
            get => pStartD;
            set
            {
                // Same rule as RecStop: the kind becomes Utc with no time-zone shift, and
                // sub-second precision is dropped.
                pStartD = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, DateTimeKind.Utc);
            }
        }

        private DateTime pStopD = DateTime.Now;

        [DataMember]
        [Column("PStopD")]
        public DateTime PStopD
        {
            get => pStopD;
            set
            {
                // Same rule as RecStop: the kind becomes Utc with no time-zone shift, and
                // sub-second precision is dropped.
                pStopD = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, DateTimeKind.Utc);
            }
        }
        private int rP;

        [DataMember]
        [Column("RP")]
        public int RP
        { get => rP; set => rP = value; }


        private string invCom = string.Empty;
        [DataMember]
        [Column("InvCom")]
        public string InvCom
        { get => invCom; set => invCom = value; }
        /// <summary>
        /// The status of an invitation represents the current state of how we know a user is attending. User has three ways of responding
        /// 1 - Accepted
        /// 2 - Rejected
        /// 3 - Tentative
        /// </summary>
        private int invStat;
        /// <summary>
        /// Per the summary, 1 accepted, 2 rejected and 3 tentative. The default of 0 is none of
        /// these.
        /// </summary>
        [DataMember]
        [Column("InvStat")]
        public int InvStat
        { get => invStat; set => invStat = value; }
        /// <summary>
        /// List of exceptions to the recurring appointment - currently we will need to store all instances of the recurring appointment for calendar delete purposes so no need
        /// to have a list of what cannot be deleted - may be needed for invites though
        /// Some systems need to store every occurrence of a recurring appointment (for Android, Outlook) others are capable of storing the equation and an ignore list
        /// If the bodyid doesnt match the rootbodies id then its an exception
        /// </summary>
        private List<NewCalendarException> exceptions = new List<NewCalendarException>();
        /// <summary>
        /// CascadeOperation.All makes the SQLiteNetExtensions WithChildren calls insert, read and
        /// delete the child NewCalendarException rows along with the appointment.
        /// </summary>
        [DataMember]
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        [NotNull]
        public List<NewCalendarException> Exceptions
        { get => exceptions; set => exceptions = value; }

        private string serialisedInvitations = string.Empty;
        /// <summary>
        /// Backing text for the Invitations TextBlob: SQLiteNetExtensions writes the JSON form of
        /// the list here and reads it back.
        /// </summary>
        [Column("SerialisedInvitations")]
        public string SerialisedInvitations
        { get => serialisedInvitations; set => serialisedInvitations = value; }
        /// <summary>
        /// Collection of invitations for the calendar appointment
        /// </summary>
        private List<Guid> invitations = new List<Guid>();
        [DataMember]
        [TextBlob(nameof(SerialisedInvitations))]
        public List<Guid> Invitations
        {
            get
            {
                // The JSON is only parsed when the list is null or empty. A list that already has
                // items is returned as is, even if this text has since changed.
                if (!string.IsNullOrWhiteSpace(SerialisedInvitations))
                {
                    if (invitations == null || invitations.Count == 0)
                    {
                        // Malformed JSON throws here. The text "null" makes the list null, and the
                        // next read will try to parse it again.
                        invitations = JsonConvert.DeserializeObject<List<Guid>>(SerialisedInvitations);
                    }
                }
                return invitations;
            }
            set => invitations = value;
        }

        private string serialisedFacilities = string.Empty;
        [Column("SerialisedFacilities")]
        public string SerialisedFacilities
        { get => serialisedFacilities; set => serialisedFacilities = value; }
        /// <summary>
        /// The room / etc... we are booking for example video conferencing so which is what we need to process the outlook processing further - we need to know what is online
        /// so its not used as outlook can be sent as the invitations go out - its more for ones that are internal such as what "rooms" are available
        /// </summary>
        private List<Guid> facilities = new List<Guid>();

        [DataMember]
        [TextBlob(nameof(SerialisedFacilities))]
        public List<Guid> Facilities
        {
            get
            {
                // Same lazy rule as Invitations: the JSON is parsed only while the list is null or
                // empty, and an existing list wins over the text.
                if (!string.IsNullOrWhiteSpace(SerialisedFacilities))
                {
                    if (facilities == null || facilities.Count == 0)
                    {
                        facilities = JsonConvert.DeserializeObject<List<Guid>>(SerialisedFacilities);
                    }
                }
                return facilities;
            }
            set => facilities = value;
        }

        private string serialisedEquipment = string.Empty;
        [Column("SerialisedEquipment")]
        public string SerialisedEquipment
        { get => serialisedEquipment; set => serialisedEquipment = value; }
        /// <summary>
        /// The equipment we need to perform our function
        /// </summary>
        private List<Guid> equipment = new List<Guid>();

        [DataMember]
        [TextBlob(nameof(SerialisedEquipment))]
        public List<Guid> Equipment
        {
            get
            {
                // Same lazy rule as Invitations: the JSON is parsed only while the list is null or
                // empty, and an existing list wins over the text.
                if (!string.IsNullOrWhiteSpace(SerialisedEquipment))
                {
                    if (equipment == null || equipment.Count == 0)
                    {
                        equipment = JsonConvert.DeserializeObject<List<Guid>>(SerialisedEquipment);
                    }
                }
                return equipment;
            }
            set => equipment = value;
        }

        /// <summary>
        /// MemberwiseClone copies every field. The four lists are then replaced with new lists
        /// whenever they are not null. A null list stays null on the clone.
        /// </summary>
        public object Clone()
        {
            var cloned = (NewCalendar)this.MemberwiseClone();

            if (cloned != null)
            {
                // Reading these properties may run the lazy JSON parse on this instance before the
                // list is copied.
                if (this.Exceptions != null)
                    cloned.Exceptions = new List<NewCalendarException>(this.Exceptions);
                if (this.Invitations != null)
                    cloned.Invitations = new List<Guid>(this.Invitations);
                if (this.Facilities != null)
                    cloned.Facilities = new List<Guid>(this.Facilities);
                if (this.Equipment != null)
                    cloned.Equipment = new List<Guid>(this.Equipment);
            }

            return cloned;
        }
    }
}
