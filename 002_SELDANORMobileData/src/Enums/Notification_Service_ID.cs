/*
 * Notification service codes start at 100, so a default zero matches no member.
 */
namespace SELDANOR.MobileData.Enums
{
    public enum Notification_Service_ID
    {
        None = 100,
        Message = 101,
        Address = 102,
    }
}
