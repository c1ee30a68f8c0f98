/*
 * A SQLite row and data-contract record for one exception to a recurring NewCalendar entry, with
 * its own span, text, recurrence index and deleted flag. NewCalendar.Exceptions maps these rows
 * one-to-many with cascade on all operations. Saving or deleting the parent with its children
 * therefore writes or removes these rows, which are matched through CalendarId.
 */
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System.Runtime.Serialization;
using SELDANOR.MobileData.Base;

namespace SELDANOR.MobileData.DataObjects.Calendar
{
    /// <summary>
    /// This will replace CalendarException. We go due to changes in calendar and 
    /// the changes required going the SQLiteNetExtensions route
    /// </summary>
    [DataContract]
    [Table("NewCalendarException")]
    public class NewCalendarException : BaseDataObject
    {
        private bool isDeleted;

        [DataMember]
        [Column("IsDeleted")]
        public bool IsDeleted
        { get => isDeleted; set => isDeleted = value; }
        /// <summary>
        /// Start and End default to the local construction time. Unlike the recurrence dates on
        /// NewCalendar, these setters keep the Kind of the value they are given.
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
        [ForeignKey(typeof(NewCalendar))]
        public Guid CalendarId { get; set; }

        /// <summary>
        /// NewCalendar.Clone copies Exceptions into a new list, but the NewCalendarException
        /// objects in it are shared between the original and the clone. Editing one through the
        /// clone also changes the original.
        /// </summary>
        [ManyToOne]
        public NewCalendar Calendar { get; set; }
    }
}
