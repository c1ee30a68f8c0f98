namespace SELDANOR.MobileData.Enums
{
    /// <summary>
    /// The kind of a SystemConfig record (SystemConfig.ConfigType). One number serves all three
    /// config areas: person and group are Global_Config_Type Person and Group, Addr_Config_Type
    /// Position and Title, and Calendar_Config_Type Resources and Labels; calEntry, facility and
    /// equipment are Calendar_Config_Type Statuses, Facility and Equipment.
    /// </summary>
    public enum ConfigType
    {
        person = 1,
        group = 2,
        calEntry = 3,
        facility = 4,
        equipment = 5
    }
}
