namespace SELDANOR.MobileData.Enums
{
    /// <summary>
    /// The version of the webserviceinterface witch the client want to use
    /// </summary>
    public enum WebserviceVersion
    {

        /// <summary>
        /// Unknown Webservice version
        /// </summary>
        None,


        /// <summary>
        /// Webservice version 1
        /// </summary>
        Version1,


        /// <summary>
        /// Webservice version 2
        /// </summary>
        Version2,

        /// <summary>
        /// Webservice version 3
        /// </summary>
        Version3
    }
}
