namespace SELDANOR.MobileData.Enums
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// The color code for a filing that identifies if the filing is still coded or if it's locked
    /// </summary>
    public enum FilingContentColors
    {
        /// <summary>
        /// Indicates that a filing has no color set
        /// </summary>
        none = 0,


        ///<summary>
        /// Indicates that a filing is completed
        /// </summary>
        Red = 1,

        ///<summary>
        /// Indicates that a filing hasn't been filed
        /// </summary>
        Green = 2,

        ///<summary>
        /// Indicates that a filing is temporary locked
        /// </summary>
        Blue = 3,

        ///<summary>
        /// Indicates that a filing could be updated on server
        /// </summary>
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        Yellow = 4
    }
}
