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
        GroupInvitation
    }
}
