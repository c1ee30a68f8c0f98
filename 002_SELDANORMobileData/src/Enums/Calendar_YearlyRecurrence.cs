namespace SELDANOR.MobileData.Enums
{
    /// <summary>
    /// Specifies the kind of yearly recurrence pattern on an appointment
    /// </summary>
    public enum Calendar_YearlyRecurrence
    {
        /// <summary>
        /// No yearly recurrence pattern
        /// </summary>
        None,
        /// <summary>
        /// Yearly occuring on a specific date e.g. 17th of February the 17th of February 2014
        /// </summary>
        SpecificDate,
        /// <summary>
        /// Yearly occuring by day type e.g. on the last sunday in februaryyear
        /// </summary>
        ByDayType
    }
}
