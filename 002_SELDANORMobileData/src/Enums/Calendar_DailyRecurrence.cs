/*
 * Daily recurrence modes; None is zero, the value of an unset field.
 */
namespace SELDANOR.MobileData.Enums
{
    public enum Calendar_DailyRecurrence
    {
        None,
        ByDayInterval,
        EveryWorkday
    }
}
