namespace SELDANOR.MobileData.Enums
{
    /// <summary>
    /// Stored as a byte in Calendar.AppointmentType; the order sets the numbers, so append only.
    /// </summary>
    public enum Calendar_Appointment_Type
    {
        Personal,
        Invitation,
        Facility,
        Equipment,
        FixedHoliday,
        VariableHoliday,
        Birthday,
        Vacation,
        Group,
        GroupInvitation,
        Task,
        Delegate,

        // Names the editor uses for the existing types
        None = Personal,
        Facilitie = Facility,
        CalBook = Group,

        // Kinds of rows the calendar editor lists under an entry (recipients, attendees, resources);
        // they are never stored in Calendar.AppointmentType
        Phone = 12,
        Person,
        Attendee = Person,
        Resource
    }
}
