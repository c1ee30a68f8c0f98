namespace SELDANOR.MobileData.Enums
{
    /// <summary>
    /// The type of the currently loaded object
    /// </summary>
    public enum ObjectType
    {
        /// <summary>
        /// Equals 0 - no dataobject loaded
        /// </summary>
        None = 0,

        /// <summary>
        /// Equals 1 - a ships object loaded
        /// </summary>
        Vessel = 1,

        /// <summary>
        /// Equals 2 - a autotext object loaded
        /// </summary>
        AutoText = 2,

        /// <summary>
        /// Equals 3 - an address object loaded
        /// </summary>
        Address = 3,

        /// <summary>
        /// Same as None - the preset before an object type is chosen
        /// </summary>
        Default = None,

        /// <summary>
        /// Same as AutoText
        /// </summary>
        Auto_Text = AutoText
    }
}
