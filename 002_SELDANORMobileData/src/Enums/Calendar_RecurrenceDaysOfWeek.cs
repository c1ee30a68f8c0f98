/*
 * Days as powers of two, combined with OR, so Monday|Friday is 34; All is its own bit, 128.
 */
namespace SELDANOR.MobileData.Enums
{
    public enum Calendar_RecurrenceDaysOfWeek
    {
        None = 0,
        Sunday = 1,
        Monday = 2,
        Tuesday = 4,
        Wednesday = 8,
        Thursday = 16,
        Friday = 32, 
        Saturday = 64,
        All = 128
    }
}
