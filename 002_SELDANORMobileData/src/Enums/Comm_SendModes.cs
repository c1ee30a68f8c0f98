namespace SELDANOR.MobileData.Enums
{
    /// <summary>
    /// Specifies how to send a message
    /// </summary>
    public enum Comm_SendModes
    {
        /// <summary>
        /// The message will be lost
        /// </summary>
        None = 0,

        /// <summary>
        /// The message will be sendt as To
        /// </summary>
        To = 1,

        /// <summary>
        /// The message will be sendt as Cc
        /// </summary>
        Cc = 2,

        /// <summary>
        /// The message will be sendt as Bcc
        /// </summary>
        Bcc = 3,

        /// <summary>
        /// The message will be sendt as To with high priority
        /// </summary>
        To_HiPrio = 4,
    }
}
