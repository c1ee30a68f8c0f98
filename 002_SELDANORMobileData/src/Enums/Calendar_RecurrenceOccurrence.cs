namespace SELDANOR.MobileData.Enums
{
    using System.ComponentModel;

    /// <summary>
    /// Which occurrence of a day in the month Calendar.RO means; it counts from 1, and 5 is the
    /// last one. The editor lists the descriptions.
    /// </summary>
    public enum Calendar_RecurrenceOccurrence
    {
        [Description("First")]
        First = 1,

        [Description("Second")]
        Second = 2,

        [Description("Third")]
        Third = 3,

        [Description("Fourth")]
        Fourth = 4,

        [Description("Last")]
        Last = 5
    }
}
