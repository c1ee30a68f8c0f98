namespace SELDANOR.MobileData.Enums
{
    /// <summary>
    /// The viewmode in which the calendar shuld display appointments
    /// </summary>
    /// <remarks>Daily and Week view are self expaling - WorkWeek view is a 5 days view - Month view is given from the calendar control - TimeLine is a list</remarks>
    public enum Calendar_ViewModes
    {
        /// <summary>
        /// View will start by daily view
        /// </summary>
        Daily,
        /// <summary>
        /// View will start by WorkWeek view
        /// </summary>
        WorkWeek,
        /// <summary>
        /// View will start by Week view
        /// </summary>
        Week,
        /// <summary>
        /// View will start by Month view
        /// </summary>
        Monthly,
        /// <summary>
        /// View will start by TimeLine view
        /// </summary>
        TimeLine
    }
}
