/*
 * Kinds of address record; Unknown is zero, the value of an unset field.
 */
namespace SELDANOR.MobileData.Enums
{
    public enum AddressTypes
    { 
        Unknown,
        Company,
        Location,
        Department,
        Person
    }
}
