/*
 * A SQLite row and data-contract record for one exception to a calendar entry. It holds its own
 * time span, text fields and a deleted flag, and is tied to its parent Calendar through
 * CalendarId.
 */
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System.Runtime.Serialization;
using SELDANOR.MobileData.Base;

namespace SELDANOR.MobileData.DataObjects.Calendar
{
    [DataContract]
    [Table("CalendarException")]
    public class CalendarException : BaseDataObject
    {
        private bool isDeleted;

        [DataMember]
        [Column("IsDeleted")]
        public bool IsDeleted
        { get => isDeleted; set => isDeleted = value; }
        /// <summary>
        /// Start and End default to the local time at construction, so a pair left unset spans zero
        /// length.
        /// </summary>
        private DateTime start = DateTime.Now;
        [DataMember]
        [Column("Start")]
        public DateTime Start
        { get => start; set => start = value; }
        private DateTime end = DateTime.Now;
        [DataMember]
        [Column("End")]
        public DateTime End
        { get => end; set => end = value; }
        private int recurrenceIndex;
        [DataMember]
        [Column("RecurrenceIndex")]
        public int RecurrenceIndex
        { get => recurrenceIndex; set => recurrenceIndex = value; }
        /// <summary>
        /// Text fields start as empty strings, not null.
        /// </summary>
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
        private string description = string.Empty;

        [DataMember]
        [Column("Description")]
        public string Description
        { get => description; set => description = value; }
        //Setup the parent relationship
        [ForeignKey(typeof(Calendar))]
        public Guid CalendarId { get; set; }

        /// <summary>
        /// CalendarId and Calendar have no DataMember, so data-contract serialization leaves out
        /// the parent link. SQLiteNetExtensions fills Calendar from CalendarId instead of storing
        /// it as a column.
        /// </summary>
        [ManyToOne]
        public Calendar Calendar { get; set; }
    }
}
