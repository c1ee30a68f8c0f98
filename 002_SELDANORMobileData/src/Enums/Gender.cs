namespace SELDANOR.MobileData.Enums
{
    /// <summary>
    /// Gender 
    /// </summary>
    /// <remarks>Setting the Gender is only an information for users of an application</remarks>
    public enum Gender
    {
        /// <summary>Gender unknown</summary>
        Unknown = 0,

        /// <summary>Gender the account holder is male</summary>
        Male = 1,

        /// <summary>Gender the account holder is female</summary>
        Female = 2
    }
}
