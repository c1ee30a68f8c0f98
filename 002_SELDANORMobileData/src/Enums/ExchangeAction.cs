namespace SELDANOR.MobileData.Enums
{
    /// <summary>
    /// The kind of custom action which should happen, by a hard-exchange
    /// </summary>
    public enum ExchangeAction
    {
        /// <summary>
        /// Indecates that the actual dataobject should be transfered to the Client
        /// </summary>
        TransferObject = 0,

        /// <summary>
        /// Indicates that the messages's read flag should be set to read
        /// </summary>
        MessageSetToRead = 1,

        /// <summary>
        /// Indicates that the actual dataobject should be deleted from the Client
        /// </summary>
        DeleteObject = 2
    }
}
