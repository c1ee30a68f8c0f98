namespace SELDANOR.MobileData.Enums
{
    /// <summary>
    /// The messaging services
    /// </summary>
    public enum Comm_MessageServices
    {
        /// <summary>
        /// Not defined messaging service
        /// </summary>
        None = 0,

        /// <summary>
        /// Email as messaging service
        /// </summary>
        Email = 1,


        /// <summary>
        /// Fax as messaging service
        /// </summary>
        Fax = 2,


        /// <summary>
        /// SMS as messaging service
        /// </summary>
        SMS = 3,


        /// <summary>
        /// SITA as messaging service
        /// </summary>
        Sita = 4,


        /// <summary>
        /// Internal as messaging service
        /// </summary>
        Internal = 5,


        /// <summary>
        /// Telex as messaging service
        /// </summary>
        Telex = 6,


        /// <summary>
        /// XMPP as messaging service
        /// </summary>
        XMPP = 7,


        /// <summary>
        /// Memo as messaging service
        /// </summary>
        Memo = 8
    }
}
