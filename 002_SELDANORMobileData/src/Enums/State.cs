namespace SELDANOR.MobileData.Enums
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// The possible outcomes of an operation
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public enum State
    {
        /// <summary>
        /// Operation successful finished, No State
        /// </summary>
        [Description("No State")]
        None = 0,


        /// <summary>
        /// Operation was put in a waiting Queue
        /// </summary>
        [Description("Pending")]
        Pending,


        /// <summary>
        /// No Connection to Server
        /// </summary>
        [Description("Failed")]
        Failed,


        /// <summary>
        /// The record is being sent now; a record left in this state is sent again
        /// </summary>
        [Description("Busy")]
        Busy,


        /// <summary>
        /// Put back into the waiting queue (same as Pending)
        /// </summary>
        [Description("Pending")]
        Queued = Pending,


        /// <summary>
        /// Given up after too many attempts (same as Failed, which the pending query leaves out)
        /// </summary>
        [Description("Failed")]
        Error = Failed
    }
}
