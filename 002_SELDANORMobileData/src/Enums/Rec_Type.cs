namespace SELDANOR.MobileData.Enums
{
    /// <summary>
    /// The topic of which the receipt is defined
    /// </summary>
    public enum Rec_Type
    {
        /// <summary>
        /// Receipt from messages - or unknown receipt
        /// </summary>
        None = 0,


        /// <summary>
        /// 'Receive from messages'
        /// </summary>
        Messages = 1,


        /// <summary>
        /// 'Receive from addresses'
        /// </summary>
        Addresses = 2,


        /// <summary>
        /// 'Receive from calendar'
        /// </summary>
        Calendar = 3,

        // The same topics under the names the callers use (the view models queue Message and
        // Address, TransferQueueLayer reads Message, Client and Calendar).
        Message = Messages,
        Address = Addresses,
        Client = Addresses
    }
}
