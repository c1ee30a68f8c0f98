namespace SELDANOR.MobileData.Enums
{
    /// <summary>
    /// The configurationarea which the client want to configure
    /// </summary>
    public enum ConfigAreaTypeType
    {

        /// <summary>
        /// Never defined/none configurationarea
        /// </summary>
        None = 0,


        /// <summary>
        /// Signature of the user is configured
        /// </summary>
        GlobalConfig = 1,


        /// <summary>
        /// The user address like Tel No or Street is configured
        /// </summary>
        AddressConfig = 2,


        /// <summary>
        /// Personal setting to manipulate the Calendar
        /// </summary>
        CalendarConfig = 3,


        // The same areas under the names the config layer stores them with
        global = GlobalConfig,
        addressBook = AddressConfig,
        calendar = CalendarConfig
    }
}
