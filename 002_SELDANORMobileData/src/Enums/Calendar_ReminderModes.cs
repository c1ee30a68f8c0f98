namespace SELDANOR.MobileData.Enums
{
    using System.Diagnostics.CodeAnalysis;


    /// <summary>
    /// Specifies how a calendar reminders should work i.e. which system should handle reminders
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public enum Calendar_ReminderModes
    {
        /// <summary>
        /// Default value - should work with most phone systems
        /// </summary>
        Default,
        /// <summary>
        /// Use the phones build in alert system - be aware for iPhones this does only work once
        /// </summary>
        AsAlert
    }
}
