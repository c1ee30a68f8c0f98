namespace SELDANOR.MobileData.Enums
{
    /// <summary>
    /// The daily recurrence kept in Calendar.DR as the editor's daily toggle names it: Daily is
    /// every few days, Weekly is every workday of the week. The values are those of
    /// Calendar_DailyRecurrence.
    /// </summary>
    public enum Calendar_RecurrenceType
    {
        Daily = (int)Calendar_DailyRecurrence.ByDayInterval,
        Weekly = (int)Calendar_DailyRecurrence.EveryWorkday
    }
}
