namespace SELDANOR.MobileData.Enums
{
    /// <summary>
    /// The message inf type with which the client want to set the message inf
    /// </summary>
    public enum Comm_MessageInfo
    {
        /// <summary>
        /// The message inf will be set like a message comment
        /// </summary>
        Get_Message_Comment = 1,

        /// <summary>
        /// The comment can get from the set message inf
        /// </summary>
        Set_Message_Comment = 2
    }
}
