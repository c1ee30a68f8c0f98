/*
 * Working modes of a day; the lower-case none is the zero default.
 */
namespace SELDANOR.MobileData.Enums
{
    public enum Calendar_DayWorkingModes
    {
        none,
        Full,
        Halfday
    }
}
