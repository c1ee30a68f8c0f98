namespace SELDANOR.MobileData.Enums
{
    /// <summary>
    /// The type witch the application wants to navigate
    /// </summary>
    public enum FilingStorage_Type
    {
        ///<summary>
        /// Application want to navigate through Folders
        /// </summary>
        Folder = 0,


        /// <summary>
        /// Application want to navigate throw Storages
        /// </summary>
        Storage = 1
    }
}
