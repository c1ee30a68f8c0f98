/*
 * Config kinds where Unknown is zero, so an unset value reads as Unknown.
 */
namespace SELDANOR.MobileData.Enums
{
    public enum Global_Config_Type
    {
        Unknown = 0,

        Person = 1,

        Group = 2,
    }
}
