/*
 * Kinds of address configuration entry; Unknown is zero, the default value.
 */
namespace SELDANOR.MobileData.Enums
{
    public enum Addr_Config_Type
    {
        Unknown,
        Position,
        Title
    }
}
