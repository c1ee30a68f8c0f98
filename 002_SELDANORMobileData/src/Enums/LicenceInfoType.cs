namespace SELDANOR.MobileData.Enums
{
    /// <summary>
    /// The licence info type
    /// </summary>
    public enum LicenceInfoType
    {

        /// <summary>
        /// Equals 0 - indicates that the login was accepted
        /// </summary>
        Accepted = 0,


        /// <summary>
        /// Equals 5 - indicates that a warning has occured
        /// </summary>
        Warning = 5,


        /// <summary>
        /// Equals 10 indicates that an error was due during login
        /// </summary>
        Error = 10
        
    }
}
