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
        Failed
    }
}
