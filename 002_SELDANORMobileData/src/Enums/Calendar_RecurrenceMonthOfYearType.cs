namespace SELDANOR.MobileData.Enums
{
    /// <summary>
    /// The month kept in Calendar.RMOY, counted from 1 like DateTime.Month; the editor lists the
    /// member names.
    /// </summary>
    public enum Calendar_RecurrenceMonthOfYearType
    {
        January = 1,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December
    }
}
