namespace SELDANOR.MobileData.Enums
{
    /// <summary>
    /// The comm services that are usable in MobileData
    /// </summary>
    public enum Client_CommServices
    {
        /// <summary>
        /// Not a valid comm service (default)
        /// </summary>
        None = 0,

        /// <summary>
        /// Can send an email
        /// </summary>
        Email = 1,

        /// <summary>
        /// Can send a fax / use it's tel no
        /// </summary>
        Fax = 2,

        /// <summary>
        /// Can use the mobile phone number
        /// </summary>
        Mobile = 3,


        /// <summary>
        /// Can send a sita message
        /// </summary>
        Sita = 4,



        /// <summary>
        /// Can send a telex message
        /// </summary>
        Telex = 6,

        /// <summary>
        /// Can call the switchboard no
        /// </summary>
        Switchboard = 21,

        /// <summary>
        /// Can use the phone no
        /// </summary>
        Phone = 22,

        /// <summary>
        /// Can send a Comtext text
        /// </summary>
        Comtext = 23,

        /// <summary>
        /// Can send an Internal text
        /// </summary>
        Internal = 24,

        /// <summary>
        /// Can call a Ftp address
        /// </summary>
        Ftp = 25,

        /// <summary>
        /// Can call a homepage
        /// </summary>
        Homepage = 26,

        /// <summary>
        /// Can skype address
        /// </summary>
        Skype = 27,

        /// <summary>
        /// Can call a IP Phone no
        /// </summary>
        IpPhone = 28,

        /// <summary>
        /// Can call a Direct Line no
        /// </summary>
        DirectLine = 29,

        /// <summary>
        /// A not defined other comm service
        /// </summary>
        Other = 30
    }
}
