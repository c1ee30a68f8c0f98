/*
 * Kinds of calendar configuration list; None is zero, the default.
 */
namespace SELDANOR.MobileData.Enums
{
    public enum Calendar_Config_Type
    {
        None,
        Resources,
        Labels,
        Statuses,
        Facility,
        Equipment
    }
}
