/*
 * Group view rights; None is zero, the value of an unset field.
 */
namespace SELDANOR.MobileData.Enums
{
    public enum Calendar_GroupViewRights
    {
        None,
        ReadOnly,
        ReadWrite
    }
}
