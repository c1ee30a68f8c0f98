namespace SELDANOR.MobileData.Enums
{
    /// <summary>
    /// The unit in which a period between two dates is counted; Weeks is the same unit as Week.
    /// </summary>
    public enum DateTimeDefinition
    {
        Millisecond,
        Second,
        Minute,
        Hour,
        Day,
        Week,
        Month,
        Year,
        Weeks = Week
    }
}
