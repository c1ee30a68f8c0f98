/*
 * Numeric codes for kinds of business object. Each value is an explicit number rather than a
 * running count, so each name keeps its number whatever its place in the list.
 */
namespace SELDANOR.MobileData.Enums
{
   public enum BusinessObjectTypes
    {
        none = 0,
        Comm_Message = 1,
        Client_Address = 2,
        /// <summary>
        /// The numbers do not follow list order; here 58 sits between 1 and 3.
        /// </summary>
        Shipping_Shipping = 58,
        Vessel_Vessel = 3,
        User_User = 5,
        Config_AddrBook = 9,
        Config_VoyBook = 10,
        Config_VslBook = 11,
        Config_MsgBook= 37,
        Config_AutoText = 62,
        Config_Config = 15,
        User_Config = 31,
        Access_Access = 21,
        Access_VesselNames = 22,
        WorkFlow_Comment = 43,
        Calendar_Appointment = 33,
        Calendar_Rights = 34,
        Calendar_Birthday = 75,
        Crew_HolidayScheme = 12,
        Attributes = 23,
        Alert_Message = 50,
        Filing_Folder = 38,
        Filing_Contents = 39,
        Attachment = 40,
        WorkFlow_Storage = 61,
        WorkFlow_Draft = 67,
        Global_Country = 18,
        Comm_SyncObject = 48,
        Comm_ClientMsg = 51,
        Notepad_Note = 49,
        Client_Group = 52,
        /// <summary>
        /// An entry added after this one without its own number would take 33, the value of
        /// Calendar_Appointment, and the two would compare equal.
        /// </summary>
        Config_Group = 32,

        // A message that is filed or copied into storage is the message itself
        MessageFolderEntry = Comm_Message
       
    }
}
