/*
 * Calendar grouping modes; Date is zero, so it is the default.
 */
namespace SELDANOR.MobileData.Enums
{
    public enum Calendar_GroupModes
    {   Date, 
        Resource

    }
}
