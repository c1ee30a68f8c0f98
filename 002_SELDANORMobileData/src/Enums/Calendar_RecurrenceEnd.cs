namespace SELDANOR.MobileData.Enums
{
    /// <summary>
    /// Stored in Calendar.REnd; None is 0 and is different from Never.
    /// </summary>
    public enum Calendar_RecurrenceEnd
    {
        None,
        Never,
        NumOccurrences,
        EndDate,

        // The same ends under the names the calendar editor uses
        Forever = Never,
        NoEnds = Never,
        After = NumOccurrences,
        EndsByOcurrences = NumOccurrences,
        By = EndDate,
        EndsByDate = EndDate
    }
}
