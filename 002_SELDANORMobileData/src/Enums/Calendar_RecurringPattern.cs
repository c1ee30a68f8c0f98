namespace SELDANOR.MobileData.Enums
{
    /// <summary>
    /// The daily recurrence kept in Calendar.DR, under the names of the recurrence summary; the
    /// values are those of Calendar_DailyRecurrence.
    /// </summary>
    public enum Calendar_RecurringPattern
    {
        Day = (int)Calendar_DailyRecurrence.ByDayInterval,
        Workday = (int)Calendar_DailyRecurrence.EveryWorkday
    }
}
