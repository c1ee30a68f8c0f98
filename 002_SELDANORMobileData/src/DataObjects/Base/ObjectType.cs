using SELDANOR.MobileData.Enums;

namespace SELDANOR.MobileData.DataObjects.Base
{
    /// <summary>
    /// The business object type (BusinessObjectTypes) under which a calendar entry is confirmed to
    /// the server; a reminder and an appointment are both Calendar_Appointment, the type the server
    /// also names in deleted calendar objects.
    /// </summary>
    public enum ObjectType
    {
        Event = (int)BusinessObjectTypes.Calendar_Appointment,
        Appointment = (int)BusinessObjectTypes.Calendar_Appointment
    }
}
