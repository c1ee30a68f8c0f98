namespace SELDANOR.MobileData.Enums
{
    /// <summary>
    /// The monthly recurrence kept in Calendar.MR as the editor's monthly toggle names it; the
    /// values are those of Calendar_MonthlyRecurrence.
    /// </summary>
    public enum Calendar_RecurrenceMonthlyType
    {
        DayOfMonth = (int)Calendar_MonthlyRecurrence.ByDayNumber,
        DayOfWeek = (int)Calendar_MonthlyRecurrence.ByDayType
    }
}
