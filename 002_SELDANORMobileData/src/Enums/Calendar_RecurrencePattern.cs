namespace SELDANOR.MobileData.Enums
{
    /// <summary>
    /// Recurrence Pattern of a calendar element e.g. an appointment
    /// </summary>
    public enum Calendar_RecurrencePattern
    {
        /// <summary>
        /// No regularly occuring appointment 
        /// </summary>
        None,
        /// <summary>
        /// Daily occuring appointment
        /// </summary>
        Daily,
        /// <summary>
        /// Weekly occuring appointment
        /// </summary>
        Weekly,
        /// <summary>
        /// Monthly occuring appointment
        /// </summary>
        Monthly,
        /// <summary>
        /// Yearly occuring appointment
        /// </summary>
        Yearly,
        /// <summary>
        /// Occuring every few minutes (the editor offers it; no occurrences are built for it)
        /// </summary>
        Minutely,
        /// <summary>
        /// Monthly occuring appointment, same as Monthly
        /// </summary>
        MonthlyRelative = Monthly
    }
}
