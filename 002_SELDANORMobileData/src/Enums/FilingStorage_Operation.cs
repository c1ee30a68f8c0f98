namespace SELDANOR.MobileData.Enums
{
    /// <summary>
    /// The chosen operation to serach in client
    /// </summary>
    public enum FilingStorage_Operation
    {
        /// <summary>
        /// The first storage/Folder would be get
        /// </summary>
        GetFirst = 0,


        /// <summary>
        /// Next Storage/Folder would be get
        /// </summary>
        Get_Next = 1,


        /// <summary>
        /// The previously storage/folder would be get
        /// </summary>
        Get_Prev = 2,


        /// <summary>
        /// The last Storage/folder would be get
        /// </summary>
        Get_Last = 3
    }
}
