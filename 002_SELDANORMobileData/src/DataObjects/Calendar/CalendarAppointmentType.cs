using SELDANOR.MobileData.Enums;

namespace SELDANOR.MobileData.DataObjects.Calendar
{
    /// <summary>
    /// Kinds of calendar entries that the screens treat apart, in the numbers of
    /// Calendar.AppointmentType (Calendar_Appointment_Type): a special day is a whole day without
    /// stop time, recurrence or attendees (a birthday); a reminder is a task.
    /// </summary>
    public enum CalendarAppointmentType
    {
        SpecialDay = (int)Calendar_Appointment_Type.Birthday,
        Reminder = (int)Calendar_Appointment_Type.Task
    }
}
