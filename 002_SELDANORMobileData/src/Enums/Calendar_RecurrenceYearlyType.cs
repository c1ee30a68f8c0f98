namespace SELDANOR.MobileData.Enums
{
    /// <summary>
    /// The yearly recurrence kept in Calendar.YR as the editor's yearly toggle names it: a day of
    /// a month, or a day type within a month of the year. The values are those of
    /// Calendar_YearlyRecurrence.
    /// </summary>
    public enum Calendar_RecurrenceYearlyType
    {
        DayOfMonth = (int)Calendar_YearlyRecurrence.SpecificDate,
        MonthOfYear = (int)Calendar_YearlyRecurrence.ByDayType
    }
}
