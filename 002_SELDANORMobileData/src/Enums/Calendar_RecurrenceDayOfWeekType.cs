namespace SELDANOR.MobileData.Enums
{
    /// <summary>
    /// These are sequential values, not flags, with Sunday as 1; do not mix them with the
    /// Calendar_RecurrenceDaysOfWeek bit values.
    /// </summary>
    public enum Calendar_RecurrenceDayOfWeekType
    {
        None,
        Sunday,
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
        Workday,
        // Any day of the month, counted from its first or last day
        Day
    }
}
