/*
 * Turns calendar entries, one-off or recurring, into concrete appointment occurrences and keeps
 * them in an in-memory list and in local storage through the base layer's record methods.
 * CreateAppointmentsFromCalendar gets occurrences from GetAppointmentsByCalendar, which either
 * copies a one-off entry or dispatches on the pattern fields RP, DR, MR and YR to daily, weekly,
 * monthly and yearly generators. The generators step a Java.Util.Calendar forward, build each
 * occurrence with CreateNewAppointment, apply per-occurrence exceptions matched by
 * RecurrenceIndex, and cut the result to the occurrence count or end date. The lookup, replace and
 * delete methods work on the shared Appointments list, which must be loaded or created first.
 * Apart from the constructor and property, each method catches its own exceptions, reports them
 * through BaseSystemData.ExceptionLayer and returns the result it had reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Utils;
using SELDANOR.MobileData.DataObjects.Calendar;
using SELDANOR.MobileData.Enums;
using Calendar_RecurrencePatternType = SELDANOR.MobileData.Enums.Calendar_RecurrencePattern;

namespace SELDANOR.MobileApps.Data.Layer.Calendar
{
    /// <summary>
    /// This class is data layer for all appointments
    /// </summary>
    public class AppointmentDataLayer : BaseLayer<MobileData.DataObjects.Calendar.Appointment>
    {

        #region Private Members

        /// <summary>
        /// Backing list for Appointments. It stays null until GetCalendarEntriesFromLocalStorage
        /// finds stored rows, CreateAppointmentsFromCalendar creates it, or a caller assigns it.
        /// GetAppointmentByID and DeleteAppointmentsByCalendarId dereference it without a null
        /// check, so on null they end in their catch and return null or false. The in-memory
        /// replace and delete methods check for null and simply return false.
        /// </summary>
        private List<MobileData.DataObjects.Calendar.Appointment> appointments;

        #endregion

        #region Public Members

        /// <summary>
        /// Adds nothing to the base constructor, so the appointment list is still null afterwards.
        /// </summary>
        public AppointmentDataLayer()
            : base()
        {

        }

        #endregion

        #region Properties

        /// <summary>
        /// Hands out the list object itself rather than a copy, so a caller that adds or removes
        /// items changes what the lookup, replace and delete methods of this layer see.
        /// </summary>
        public List<MobileData.DataObjects.Calendar.Appointment> Appointments
        {
            get { return appointments; }
            set { appointments = value; }
        }

        #endregion

        #region CRUD OPERATIONS

        /// <summary>
        /// Saves one appointment. With replaceOnStorage true it writes the appointment and its
        /// children to local storage first and updates the in-memory list only if that write
        /// succeeds; with false only the in-memory list is updated. Whenever the in-memory step
        /// runs, its result is what is returned, so the result is false when the list is null or
        /// empty or holds no entry with the same ID, even if the storage write succeeded.
        /// </summary>
        public bool InsertOrReplaceAppointment(MobileData.DataObjects.Calendar.Appointment newAppointment, bool replaceOnStorage)
        {
            bool result = false;

            try
            {
                if (replaceOnStorage)
                {
                    if (this.InsertOrReplaceAppointmentOnLocalStorage(newAppointment))
                    {
                        result = this.InsertOrReplaceAppointmentOnBackroundService(newAppointment);
                    }
                }
                else
                {
                    result = this.InsertOrReplaceAppointmentOnBackroundService(newAppointment);
                }
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.InsertOrReplaceAppointment: " + exc.Message +
                                 Environment.NewLine + exc.StackTrace;
                // The exception is reported with its message and stack trace and then swallowed,
                // so the caller only sees the unchanged false result; every later method in this
                // class closes with the same report-and-continue pattern.
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return result;
        }

        /// <summary>
        /// A null appointment returns false without touching memory or storage; any other
        /// appointment is deleted by its ID through the Guid overload.
        /// </summary>
        public bool DeleteAppointment(MobileData.DataObjects.Calendar.Appointment appointment)
        {
            bool result = false;

            try
            {
                if (appointment != null)
                {
                    result = this.DeleteAppointment(appointment.ID);
                }
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.DeleteAppointment (by appointment): " + exc.Message + Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return result;
        }

        /// <summary>
        /// Removes the ID from the in-memory list first and deletes the stored record only when
        /// that removal matched at least one entry, returning the storage delete's result. An ID
        /// that is stored but not in the in-memory list is therefore left in storage and false is
        /// returned, so the list must be loaded before stored records can be deleted through this
        /// method.
        /// </summary>
        public bool DeleteAppointment(Guid appointmentID)
        {
            bool result = false;

            try
            {
                if (this.DeleteAppointmentOnBackroundService(appointmentID))
                {
                    result = this.DeleteAppointmentOnLocalStorage(appointmentID);
                }
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.DeleteAppointment (by ID): " + exc.Message + Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return result;
        }

        /// <summary>
        /// Deletes the appointments of one calendar from memory and storage. It collects entries
        /// whose CalendarID equals the given ID and, when deleteRoot is true, also entries whose
        /// RootID equals it, then deletes each through DeleteAppointment. An entry matching both
        /// filters is collected twice, and its second delete finds nothing in memory and yields
        /// false. When nothing matches, false is returned.
        /// </summary>
        public bool DeleteAppointmentsByCalendarId(Guid calendarID, bool deleteRoot)
        {
            bool result = false;
            try
            {
                List<MobileData.DataObjects.Calendar.Appointment> appointmentsToDelete = new List<MobileData.DataObjects.Calendar.Appointment>();
                // FindAll returns a new list, so the collection iterated below is separate from
                // Appointments, which each DeleteAppointment call shrinks while the loop runs. A
                // null Appointments list throws here and ends in the catch.
                List<MobileData.DataObjects.Calendar.Appointment> appointmentsByCalendar = this.Appointments.FindAll(i => i.CalendarID == calendarID).ToList();
                if (appointmentsByCalendar != null && appointmentsByCalendar.Count > 0)
                {
                    appointmentsToDelete.AddRange(appointmentsByCalendar);
                }

                if (deleteRoot)
                {
                    List<MobileData.DataObjects.Calendar.Appointment> appointmentsByRoot = this.Appointments.FindAll(i => i.RootID == calendarID).ToList();
                    if (appointmentsByRoot != null && appointmentsByRoot.Count > 0)
                    {
                        appointmentsToDelete.AddRange(appointmentsByRoot);
                    }
                }

                if (appointmentsToDelete != null && appointmentsToDelete.Count > 0)
                {
                    foreach (MobileData.DataObjects.Calendar.Appointment appointmentToDelete in appointmentsToDelete)
                    {
                        // Each pass overwrites result, so the method reports only the last delete;
                        // e.g. three matches where the first two succeed and the third fails
                        // return false, and the reverse returns true.
                        result = this.DeleteAppointment(appointmentToDelete);
                    }
                }
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.CalendarDataLayer.DeleteAppointment (by ID): " + exc.Message + Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return result;
        }

        /// <summary>
        /// This method will get all appointments from local Database
        /// </summary>
        /// <returns>true if appointments were loaded, false if not</returns>
        public bool GetCalendarEntriesFromLocalStorage()
        {
            bool result = false;
            try
            {
                // The query condition comes from GlobalConstants.GetAppointmentsSQLCondition and
                // is run through the base layer's GetRecordsBySQLQuery; this local variable
                // shadows the field until the assignment below.
                List<MobileData.DataObjects.Calendar.Appointment> appointments = GetRecordsBySQLQuery(GlobalConstants.GetAppointmentsSQLCondition);

                // A null or empty query result leaves the current Appointments list as it was and
                // returns false, so an in-memory list built earlier survives a load that finds no
                // rows.
                if (appointments != null && appointments.Count > 0)
                {
                    this.Appointments = appointments;
                    result = true;
                }
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.GetCalendarEntriesFromLocalStorage: " + exc.Message +
                                 Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return result;
        }

        /// <summary>
        /// This method insert or replaces the appointment on local storage
        /// </summary>
        /// <param name="newAppointment">appointment to save on storage</param>
        /// <returns>true if the operation was performed, false if not</returns>
        public bool InsertOrReplaceAppointmentOnLocalStorage(MobileData.DataObjects.Calendar.Appointment newAppointment)
        {
            bool result = false;
            try
            {
                // Only local storage is written, together with the appointment's child records;
                // the in-memory list is left alone, which is why InsertOrReplaceAppointment pairs
                // this call with the in-memory replace.
                result = SaveRecordWithChildren(newAppointment, true);
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.InsertOrReplaceAppointmentOnLocalStorage: " + exc.Message +
                                 Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return result;
        }

        /// <summary>
        /// This method deletes the appointment on local storage
        /// </summary>
        /// <param name="appointment">appointment to delete from storage</param>
        /// <returns>true if the operation was performed, false if not</returns>
        public bool DeleteAppointmentOnLocalStorage(MobileData.DataObjects.Calendar.Appointment appointment)
        {
            bool result = false;
            try
            {
                // A null appointment throws on the ID access and the catch turns it into false.
                // Only the stored record is removed; the in-memory list keeps its entry.
                result = DeleteRecordByID(appointment.ID);
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.DeleteAppointmentOnLocalStorage (by appointment): " + exc.Message + Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return result;
        }

        /// <summary>
        /// This method deletes the appointment on local storage
        /// </summary>
        /// <param name="appointmentID">id of the appointment to delete from storage</param>
        /// <returns>true if the operation was performed, false if not</returns>
        public bool DeleteAppointmentOnLocalStorage(Guid appointmentID)
        {
            bool result = false;
            try
            {
                // Removes only the stored record with this ID. DeleteAppointment(Guid) calls this
                // after the in-memory removal has succeeded.
                result = DeleteRecordByID(appointmentID);
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.DeleteAppointmentOnLocalStorage (by ID): " + exc.Message + Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return result;
        }

        /// <summary>
        /// Searches only the in-memory list, never storage, and returns the first entry whose ID
        /// equals the argument, or null when none matches. A null list throws inside the try, and
        /// the exception is reported before null is returned.
        /// </summary>
        public MobileData.DataObjects.Calendar.Appointment GetAppointmentByID(Guid calendarID)
        {
            MobileData.DataObjects.Calendar.Appointment appointmentResult = null;
            try
            {
                appointmentResult = this.Appointments.Find(i => i.ID == calendarID);
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.GetAppointmentByID: " + exc.Message + Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return appointmentResult;

        }

        /// <summary>
        /// Replaces the in-memory entry whose ID matches the new appointment, keeping its position
        /// in the list, and returns true. When the list is null or empty or no entry has that ID,
        /// nothing changes and the result is false; no entry is appended in that case.
        /// </summary>
        public bool InsertOrReplaceAppointmentOnBackroundService(MobileData.DataObjects.Calendar.Appointment newAppointment)
        {
            bool result = false;

            try
            {
                if (Appointments != null && Appointments.Count > 0)
                {
                    MobileData.DataObjects.Calendar.Appointment existingCalendar =
                        Appointments.Find(i => i.ID == newAppointment.ID);

                    if (existingCalendar != null)
                    {
                        // The slot overwritten is that of the first entry with the ID; any later
                        // entries with the same ID keep their old data.
                        int index = Appointments.IndexOf(existingCalendar);
                        Appointments[index] = newAppointment;
                        result = true;
                    }
                }
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.InsertOrReplaceAppointmentOnBackroundService: " + exc.Message + Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return result;
        }

        /// <summary>
        /// Removes every in-memory entry carrying the appointment's ID and returns true when at
        /// least one was removed. A null or empty list returns false, and storage is never touched.
        /// </summary>
        private bool DeleteAppointmentOnBackroundService(MobileData.DataObjects.Calendar.Appointment appointment)
        {
            bool result = false;

            try
            {
                if (Appointments != null && Appointments.Count > 0)
                {
                    result = Appointments.RemoveAll(i => i.ID == appointment.ID) > 0;
                }
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.DeleteAppointmentOnBackroundService (by appointment): " + exc.Message + Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return result;
        }

        /// <summary>
        /// Used by DeleteAppointment(Guid) ahead of the storage delete. Because RemoveAll takes
        /// every match, a list holding the same ID twice loses both entries in one call, and the
        /// true result then lets the single stored record be deleted.
        /// </summary>
        private bool DeleteAppointmentOnBackroundService(Guid calendarID)
        {
            bool result = false;

            try
            {
                if (Appointments != null && Appointments.Count > 0)
                {
                    result = Appointments.RemoveAll(i => i.ID == calendarID) > 0;
                }
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.DeleteAppointmentOnBackroundService (by ID): " + exc.Message + Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return result;
        }

        #endregion

        #region Create Appointments

        /// <summary>
        /// This method creates all appointments from a list of calendar entries
        /// </summary>
        /// <param name="calendarEntries">is the front data layer object for calendar entries</param>
        /// <returns>true if the operation was performed correctly, false if not</returns>
        public bool CreateAppointmentsFromCalendar(List<MobileData.DataObjects.Calendar.Calendar> calendarEntries)
        {
            bool result = false;

            try
            {
                // The result becomes true as soon as any one calendar produces and saves
                // appointments, and later failures do not reset it; e.g. three calendars where
                // only the second saves still give true. A null or empty list returns false.
                if (calendarEntries != null && calendarEntries.Count > 0)
                {
                    foreach (MobileData.DataObjects.Calendar.Calendar calendar in calendarEntries)
                    {
                        if (this.CreateAppointmentsFromCalendar(calendar))
                        {
                            result = true;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.CreateAppointmentsFromCalendar: " + exc.Message + Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return result;
        }

        /// <summary>
        /// This method creates appointments from a calendar
        /// </summary>
        /// <param name="calendar">is the front data layer object for calendar entries</param>
        /// <returns>true if the operation was performed correctly, false if not</returns>
        public bool CreateAppointmentsFromCalendar(MobileData.DataObjects.Calendar.Calendar calendar)
        {
            bool result = false;

            try
            {
                // Occurrences are generated before anything is deleted. A calendar that yields
                // none, or yields null from a generator that rejects its interval, returns false
                // and leaves that calendar's existing appointments untouched.
                List<MobileData.DataObjects.Calendar.Appointment> appointments = this.GetAppointmentsByCalendar(calendar);
                if (appointments != null && appointments.Count > 0)
                {
                    // The list is created on demand so that the delete and AddRange below have a
                    // list to work on when nothing was loaded from storage.
                    if (Appointments == null)
                    {
                        Appointments = new List<MobileData.DataObjects.Calendar.Appointment>();
                    }

                    // This calendar's earlier occurrences are removed from memory and storage
                    // before the new set is added, so regenerating replaces them rather than
                    // duplicating them. Passing deleteRoot as false keeps entries that only share
                    // the calendar's ID as their RootID.
                    this.DeleteAppointmentsByCalendarId(calendar.ID, false);
                    Appointments.AddRange(appointments);
                    // The result reflects only the batch save of the new occurrences; they are
                    // already in the in-memory list even if that save fails.
                    result = SaveRecordsWithChildren(appointments);
                }
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.CreateAppointmentsFromCalendar: " + exc.Message + Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return result;
        }

        /// <summary>
        /// This method returns all appointments from a front data layer calendar object
        /// </summary>
        /// <param name="calendar">is the front data layer object</param>
        /// <returns>the list of appointments</returns>
        public List<MobileData.DataObjects.Calendar.Appointment> GetAppointmentsByCalendar(MobileData.DataObjects.Calendar.Calendar calendar)
        {
            List<MobileData.DataObjects.Calendar.Appointment> appointmentResults = new List<MobileData.DataObjects.Calendar.Appointment>();

            try
            {
                // A null calendar throws here and the catch returns the empty list. Recurring
                // calendars are expanded by pattern; others give a one-item list whose item is
                // null if CreateNewAppointment failed.
                if (calendar.IsRecurring)
                {
                    // The generator's list replaces the empty one and may itself be null when the
                    // pattern's interval field is below 1.
                    appointmentResults = this.GetRecurringAppointments(calendar);
                }
                else
                {
                    appointmentResults.Add(this.CreateNewAppointment(calendar));
                }
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.GetAppointmentsInDateRange: " + exc.Message +
                                 Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return appointmentResults;
        }

        /// <summary>
        /// Decodes a bit mask of days into .NET DayOfWeek values, reading bit 1 as Sunday, 2 as
        /// Monday, 4 as Tuesday, 8 as Wednesday, 16 as Thursday, 32 as Friday and 64 as Saturday,
        /// while 128 adds all seven days. The output lists Monday to Saturday, then Sunday, then
        /// the 128 block. For example, 2 | 16 gives Monday and Thursday, 128 | 2 gives eight
        /// entries with Monday twice, and 0 gives an empty list.
        /// </summary>
        public List<DayOfWeek> GetSystemDayOfWeek(int recurrenceDaysOfWeek)
        {
            List<DayOfWeek> dates = new List<DayOfWeek>();
            try
            {
                int currentDay = recurrenceDaysOfWeek;
                // Each bit is tested on its own, so any combination of days can be selected; bits
                // above 128 are ignored.
                if ((recurrenceDaysOfWeek & 2) == 2)
                    dates.Add(DayOfWeek.Monday);
                if ((currentDay & 4) == 4)
                    dates.Add(DayOfWeek.Tuesday);
                if ((currentDay & 8) == 8)
                    dates.Add(DayOfWeek.Wednesday);
                if ((currentDay & 16) == 16)
                    dates.Add(DayOfWeek.Thursday);
                if ((currentDay & 32) == 32)
                    dates.Add(DayOfWeek.Friday);
                if ((currentDay & 64) == 64)
                    dates.Add(DayOfWeek.Saturday);
                if ((currentDay & 1) == 1)
                    dates.Add(DayOfWeek.Sunday);
                if ((currentDay & 128) == 128)
                {
                    dates.Add(DayOfWeek.Monday);
                    dates.Add(DayOfWeek.Tuesday);
                    dates.Add(DayOfWeek.Wednesday);
                    dates.Add(DayOfWeek.Thursday);
                    dates.Add(DayOfWeek.Friday);
                    dates.Add(DayOfWeek.Saturday);
                    dates.Add(DayOfWeek.Sunday);
                }
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.GetSystemDayOfWeek: " + exc.Message +
                                 Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return dates;
        }

        /// <summary>
        /// Maps a single Calendar_RecurrenceDayOfWeekType value to the matching java.util.Calendar
        /// day constant. Any other value, such as Day or Workday, returns 0.
        /// </summary>
        public int GetJavaUtilDayOfWeek(int recurrenceDaysOfWeek)
        {
            int dates = 0;
            try
            {
                // The Java constants count Sunday as 1 through Saturday as 7, while .NET DayOfWeek
                // has Sunday as 0, so this separate mapping is needed when a weekday is set on a
                // Java.Util.Calendar.
                switch ((Calendar_RecurrenceDayOfWeekType)recurrenceDaysOfWeek)
                {
                    case Calendar_RecurrenceDayOfWeekType.Monday:
                        dates = (int)Java.Util.CalendarDay.Monday;
                        break;
                    case Calendar_RecurrenceDayOfWeekType.Tuesday:
                        dates = (int)Java.Util.CalendarDay.Tuesday;
                        break;
                    case Calendar_RecurrenceDayOfWeekType.Wednesday:
                        dates = (int)Java.Util.CalendarDay.Wednesday;
                        break;
                    case Calendar_RecurrenceDayOfWeekType.Thursday:
                        dates = (int)Java.Util.CalendarDay.Thursday;
                        break;
                    case Calendar_RecurrenceDayOfWeekType.Friday:
                        dates = (int)Java.Util.CalendarDay.Friday;
                        break;
                    case Calendar_RecurrenceDayOfWeekType.Saturday:
                        dates = (int)Java.Util.CalendarDay.Saturday;
                        break;
                    case Calendar_RecurrenceDayOfWeekType.Sunday:
                        dates = (int)Java.Util.CalendarDay.Sunday;
                        break;
                }
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.GetJavaUtilDayOfWeek: " + exc.Message +
                                 Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return dates;
        }

        /// <summary>
        /// Copies a one-off calendar entry into a new appointment, keeping the start as it is and
        /// passing the stop through DataUtil.DateTimeCorrection with false. The appointment's ID
        /// and RecurrenceIndex are not assigned here and keep what the Appointment constructor
        /// gives them. A null calendar throws inside the try, so null is returned.
        /// </summary>
        public MobileData.DataObjects.Calendar.Appointment CreateNewAppointment(MobileData.DataObjects.Calendar.Calendar calendar)
        {
            MobileData.DataObjects.Calendar.Appointment appointmentResult = null;
            try
            {
                DateTime allDayStop = DataUtil.DateTimeCorrection(calendar.StopDate, false);

                appointmentResult = new MobileData.DataObjects.Calendar.Appointment();
                appointmentResult.CalendarID = calendar.ID;
                appointmentResult.ReadOnly = calendar.ReadOnly;
                appointmentResult.LabelID = calendar.LabelID;
                appointmentResult.OwnerID = calendar.OwnerID;
                appointmentResult.Owner = calendar.Owner;
                appointmentResult.RootID = calendar.RootID;
                appointmentResult.Subject = calendar.Subject;
                appointmentResult.StartDate = calendar.StartDate;
                appointmentResult.StopDate = allDayStop;
                appointmentResult.AllDay = calendar.AllDay;
                appointmentResult.Location = calendar.Location;
                appointmentResult.HasReminder = calendar.HasReminder;
                appointmentResult.ReminderBeforeStart = calendar.ReminderBeforeStart;
                appointmentResult.UnitReminder = calendar.UnitReminder;
                appointmentResult.StatusID = calendar.StatusID;
                appointmentResult.IsPrivate = calendar.IsPrivate;
                appointmentResult.Description = calendar.Description;
                appointmentResult.AppointmentType = calendar.AppointmentType;
                appointmentResult.IsRecurring = calendar.IsRecurring;
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.CreateNewAppointment: " + exc.Message +
                                 Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return appointmentResult;
        }

        /// <summary>
        /// Builds one occurrence of a recurring entry on the given days. All-day entries run from
        /// 00:00:00 on the start day to 23:59:59 on the stop day; other entries take their time of
        /// day from the calendar's own StartDate and StopDate. Both results are marked UTC whatever
        /// kind the inputs have. For example, an entry from 09:30 to 10:15, with both arguments on
        /// the same day, gives that day from 09:30:00 to 10:15:00.
        /// </summary>
        public MobileData.DataObjects.Calendar.Appointment CreateNewAppointment(MobileData.DataObjects.Calendar.Calendar calendar, DateTime startAppointment, DateTime stopAppointment)
        {
            MobileData.DataObjects.Calendar.Appointment appointmentResult = null;
            try
            {
                DateTime startDateCorrected = DateTime.MinValue;
                DateTime stopDateCorrected = DateTime.MinValue;
                if (calendar.AllDay)
                {
                    startDateCorrected = new DateTime(startAppointment.Year, startAppointment.Month, startAppointment.Day, 0, 0, 0, DateTimeKind.Utc);
                    stopDateCorrected = new DateTime(stopAppointment.Year, stopAppointment.Month, stopAppointment.Day, 23, 59, 59, DateTimeKind.Utc);
                }
                else
                {
                    // Only the year, month and day of startAppointment and stopAppointment are
                    // used; any time they carry is discarded in favour of the calendar's times.
                    startDateCorrected = new DateTime(startAppointment.Year, startAppointment.Month, startAppointment.Day, calendar.StartDate.Hour, calendar.StartDate.Minute, calendar.StartDate.Second, DateTimeKind.Utc);
                    stopDateCorrected = new DateTime(stopAppointment.Year, stopAppointment.Month, stopAppointment.Day, calendar.StopDate.Hour, calendar.StopDate.Minute, calendar.StopDate.Second, DateTimeKind.Utc);
                }

                // Apart from the two dates, the fields copied are the same as in the one-off
                // overload, so both ways of creating an appointment produce the same set of
                // values.
                appointmentResult = new MobileData.DataObjects.Calendar.Appointment();
                appointmentResult.CalendarID = calendar.ID;
                appointmentResult.ReadOnly = calendar.ReadOnly;
                appointmentResult.LabelID = calendar.LabelID;
                appointmentResult.OwnerID = calendar.OwnerID;
                appointmentResult.Owner = calendar.Owner;
                appointmentResult.RootID = calendar.RootID;
                appointmentResult.Subject = calendar.Subject;
                appointmentResult.StartDate = startDateCorrected;
                appointmentResult.StopDate = stopDateCorrected;
                appointmentResult.AllDay = calendar.AllDay;
                appointmentResult.Location = calendar.Location;
                appointmentResult.HasReminder = calendar.HasReminder;
                appointmentResult.ReminderBeforeStart = calendar.ReminderBeforeStart;
                appointmentResult.UnitReminder = calendar.UnitReminder;
                appointmentResult.StatusID = calendar.StatusID;
                appointmentResult.IsPrivate = calendar.IsPrivate;
                appointmentResult.Description = calendar.Description;
                appointmentResult.AppointmentType = calendar.AppointmentType;
                appointmentResult.IsRecurring = calendar.IsRecurring;
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.CreateNewAppointment: " + exc.Message +
                                 Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return appointmentResult;
        }

        /// <summary>
        /// Overwrites the given appointment in place with the calendar's fields and stores
        /// startAppointment and stopAppointment as given, without the all-day or time-of-day
        /// handling that CreateNewAppointment applies, then returns the same object. ID,
        /// RecurrenceIndex and IsRecurring are left as they were. A null argument throws inside the
        /// try, and the passed reference is returned.
        /// </summary>
        public MobileData.DataObjects.Calendar.Appointment UpdateAppointment(MobileData.DataObjects.Calendar.Appointment appointment, MobileData.DataObjects.Calendar.Calendar calendar, DateTime startAppointment, DateTime stopAppointment)
        {
            try
            {
                appointment.CalendarID = calendar.ID;
                appointment.ReadOnly = calendar.ReadOnly;
                appointment.LabelID = calendar.LabelID;
                appointment.OwnerID = calendar.OwnerID;
                appointment.Owner = calendar.Owner;
                appointment.RootID = calendar.RootID;
                appointment.StartDate = startAppointment;
                appointment.StopDate = stopAppointment;
                appointment.AllDay = calendar.AllDay;
                appointment.Subject = calendar.Subject;
                appointment.Location = calendar.Location;
                appointment.HasReminder = calendar.HasReminder;
                appointment.ReminderBeforeStart = calendar.ReminderBeforeStart;
                appointment.UnitReminder = calendar.UnitReminder;
                appointment.StatusID = calendar.StatusID;
                appointment.IsPrivate = calendar.IsPrivate;
                appointment.Description = calendar.Description;
                appointment.AppointmentType = calendar.AppointmentType;
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.UpdateAppointment: " + exc.Message +
                                 Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return appointment;
        }

        /// <summary>
        /// Applies the calendar's exception for this occurrence, matched on RecurrenceIndex, so the
        /// index must be set before the call. A deleted exception turns the result into null, which
        /// the generators read as an occurrence to drop. Any other match marks the appointment as
        /// an exception, takes the exception's Start and corrected End, and overrides Subject,
        /// Location and Description only where the exception's text is non-empty. With no exception
        /// list or no match, the appointment comes back unchanged.
        /// </summary>
        public MobileData.DataObjects.Calendar.Appointment UpdateWithCalendarExceptions(MobileData.DataObjects.Calendar.Appointment appointment, MobileData.DataObjects.Calendar.Calendar calendar)
        {
            try
            {
                if (appointment != null && calendar != null && calendar.Exceptions != null && calendar.Exceptions.Count > 0)
                {
                    // Find returns the first exception with this index, so a second exception for
                    // the same index is never applied.
                    CalendarException calendarException = calendar.Exceptions.Find(i => i.RecurrenceIndex == appointment.RecurrenceIndex);
                    if (calendarException != null)
                    {
                        if (calendarException.IsDeleted)
                        {
                            appointment = null;
                        }
                        else
                        {
                            appointment.IsException = true;
                            appointment.StartDate = calendarException.Start;
                            // The exception's End goes through DataUtil.DateTimeCorrection with
                            // false, the same treatment the one-off CreateNewAppointment gives the
                            // stop date.
                            appointment.StopDate = DataUtil.DateTimeCorrection(calendarException.End, false);

                            if (!string.IsNullOrEmpty(calendarException.Subject))
                            {
                                appointment.Subject = calendarException.Subject;
                            }
                            if (!string.IsNullOrEmpty(calendarException.Location))
                            {
                                appointment.Location = calendarException.Location;
                            }
                            if (!string.IsNullOrEmpty(calendarException.Location))
                            {
                                appointment.Location = calendarException.Location;
                            }
                            if (!string.IsNullOrEmpty(calendarException.Description))
                            {
                                appointment.Description = calendarException.Description;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.UpdateWithCalendarExceptions: " + exc.Message +
                                 Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return appointment;
        }

        /// <summary>
        /// Reports whether the stored occurrences fall short of the recurrence. For a count-limited
        /// end it is true when fewer occurrences exist than NumOcc. For an end by date or a
        /// never-ending recurrence it looks at the latest StopDate and is true when that is at most
        /// one year from now and, in the end-by-date case, not after RecStop's date. A null or
        /// empty list returns false.
        /// </summary>
        public bool IsCalendarRecurrenceNeedsToBeExtended(MobileData.DataObjects.Calendar.Calendar calendar, List<Appointment> existingAppointments)
        {
            bool result = false;

            try
            {
                if (existingAppointments != null && existingAppointments.Count > 0)
                {
                    // For example, NumOcc 10 with 7 existing appointments returns true here.
                    if (calendar.REnd == GlobalConstants.RECURRENCE_END_AFTER_NUMBER_OF_OCCURRENCE && existingAppointments.Count < calendar.NumOcc)
                    {
                        result = true;
                    }
                    else if (calendar.REnd == GlobalConstants.RECURRENCE_END_BY_DATE || calendar.REnd == GlobalConstants.RECURRENCE_END_NEVER)
                    {
                        // Sorting ascending by StopDate puts the latest stop last, which is the
                        // value the checks below read.
                        List<Appointment> existingAppointmentsSorted = existingAppointments.OrderBy(appointment_ => appointment_.StopDate).ToList();
                        if (existingAppointmentsSorted != null && existingAppointmentsSorted.Count > 0)
                        {
                            // The horizon here is one year from the current local time, while the
                            // generators build up to two years ahead; e.g. a never-ending
                            // recurrence whose last stop is eighteen months away returns false.
                            DateTime currentDate = DateTime.Now.AddYears(1);
                            if (calendar.REnd == GlobalConstants.RECURRENCE_END_BY_DATE)
                            {
                                // Both limits must hold: the last stop is not after RecStop's date
                                // and not beyond the one-year horizon.
                                if (existingAppointmentsSorted.Last().StopDate <= calendar.RecStop.Date && existingAppointmentsSorted.Last().StopDate <= currentDate)
                                {
                                    result = true;
                                }
                            }
                            else if (calendar.REnd == GlobalConstants.RECURRENCE_END_NEVER && existingAppointmentsSorted.Last().StopDate <= currentDate)
                            {
                                result = true;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.IsCalendarRecurrenceNeedsToBeExtended: " + exc.Message +
                                 Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return result;
        }
        #endregion

        #region Recurrence Methods

        /// <summary>
        /// Dispatches on the pattern number RP to the daily, weekly, monthly or yearly generator.
        /// An unknown RP, a null calendar or a non-recurring one returns an empty list, while a
        /// generator may return null when its interval field is below 1.
        /// </summary>
        private List<MobileData.DataObjects.Calendar.Appointment> GetRecurringAppointments(MobileData.DataObjects.Calendar.Calendar calendar)
        {
            List<MobileData.DataObjects.Calendar.Appointment> appointmentResults = new List<MobileData.DataObjects.Calendar.Appointment>();

            try
            {
                if (calendar != null)
                {
                    if (calendar.IsRecurring)
                    {
                        switch (calendar.RP)
                        {
                            case (int)Calendar_RecurrencePatternType.Daily:
                                appointmentResults = this.DailyRecurrence(calendar);
                                break;
                            case (int)Calendar_RecurrencePatternType.Weekly:
                                appointmentResults = this.WeeklyRecurrence(calendar);
                                break;
                            case (int)Calendar_RecurrencePatternType.Monthly:
                                appointmentResults = this.MonthlyRecurrence(calendar);
                                break;
                            case (int)Calendar_RecurrencePatternType.Yearly:
                                appointmentResults = this.YearlyRecurrence(calendar);
                                break;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.GetRecurringAppointments: " + exc.Message +
                                 Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return appointmentResults;
        }

        /// <summary>
        /// Chooses between every-N-days and every-workday generation by DR; any other DR value
        /// gives an empty list.
        /// </summary>
        private List<MobileData.DataObjects.Calendar.Appointment> DailyRecurrence(MobileData.DataObjects.Calendar.Calendar calendar)
        {
            List<MobileData.DataObjects.Calendar.Appointment> appointmentResults = new List<MobileData.DataObjects.Calendar.Appointment>();
            try
            {
                if (calendar != null)
                {
                    if (calendar.IsRecurring)
                    {
                        switch (calendar.DR)
                        {
                            case GlobalConstants.RECURRENCE_DAILY_EVERY_X_DAYS:
                                appointmentResults = this.DailyRecurrenceByInterval(calendar);
                                break;
                            case GlobalConstants.RECURRENCE_DAILY_EVERY_WORKDAY:
                                appointmentResults = this.DailyRecurrenceForEveryWorkday(calendar);
                                break;

                        }
                    }
                }
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.DailyRecurrence: " + exc.Message +
                                 Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return appointmentResults;
        }

        /// <summary>
        /// Walks forward from the start date in steps of RD days, creating one occurrence per step
        /// until the end rule stops it: after NumOcc occurrences, after RecStop's date, or beyond
        /// two years from now. Each occurrence spans as many days as the original entry, gets its
        /// step number as RecurrenceIndex and is then checked against the calendar's exceptions.
        /// For example, a start on the 1st with RD 3 and NumOcc 4 gives the 1st, 4th, 7th and 10th
        /// with indexes 0 to 3.
        /// </summary>
        private List<MobileData.DataObjects.Calendar.Appointment> DailyRecurrenceByInterval(MobileData.DataObjects.Calendar.Calendar calendar)
        {
            List<MobileData.DataObjects.Calendar.Appointment> appointmentResults = new List<MobileData.DataObjects.Calendar.Appointment>();
            try
            {
                // An RD below 1 returns null rather than an empty list;
                // CreateAppointmentsFromCalendar treats that the same as no occurrences.
                if (calendar.RD < 1)
                {
                    return null;
                }

                DateTime startDate = calendar.StartDate.Date;
                // The corrected stop is used only to measure the entry's length in days.
                DateTime stopDate = DataUtil.DateTimeCorrection(calendar.StopDate, true);
                DateTime actualDate = startDate;
                DateTime lastCalendarDate = DateTime.MaxValue;
                // maxDate caps never-ending recurrences at two years from the current local time.
                DateTime maxDate = DateTime.Now.AddYears(2);
                DateTime endDate = calendar.RecStop.Date;
                // The entry's length in whole days, rounded to the nearest integer by
                // Convert.ToInt16. For example, a start on the 1st and a corrected stop at
                // midnight on the 3rd give 2, so each occurrence ends two days after it starts. A
                // length outside the Int16 range throws and ends in the catch with no occurrences.
                int daysToAdd = Convert.ToInt16((stopDate - startDate).TotalDays);
                int recurrenceIndex = 0;
                int countOccurrence = 0;

                // Calendar.Instance starts at the current moment and Set changes only the date, so
                // the Java calendar keeps today's time of day; the .Date taken after each
                // conversion drops it again. Java months are zero-based, hence Month - 1.
                Java.Util.Calendar javaCalendar = Java.Util.Calendar.Instance;
                javaCalendar.Set(actualDate.Year, actualDate.Month - 1, actualDate.Day);
                // lastCalendarDate is DateTime.MaxValue, so the loop ends only through one of the
                // breaks below.
                while (actualDate <= lastCalendarDate)
                {
                    countOccurrence += 1;
                    if ((int)calendar.REnd == GlobalConstants.RECURRENCE_END_AFTER_NUMBER_OF_OCCURRENCE)
                    {
                        // The counter is raised before this test, so the loop stops on pass NumOcc
                        // + 1 and exactly NumOcc steps are processed, deleted occurrences
                        // included.
                        if (countOccurrence > calendar.NumOcc)
                        {
                            break;
                        }

                        if (actualDate >= startDate.Date)
                        {
                            Appointment appointmentResult = this.CreateNewAppointment(calendar, actualDate, actualDate.AddDays(daysToAdd));
                            appointmentResult.RecurrenceIndex = recurrenceIndex;
                            // RecurrenceIndex must be set before the exception lookup, which
                            // matches on it. A null return means this occurrence was deleted, so
                            // it is not added, yet it still counts toward NumOcc.
                            appointmentResult = this.UpdateWithCalendarExceptions(appointmentResult, calendar);
                            if (appointmentResult != null)
                            {
                                appointmentResults.Add(appointmentResult);
                            }
                        }
                    }
                    else if (calendar.REnd == GlobalConstants.RECURRENCE_END_BY_DATE)
                    {
                        // The end date is compared by date only, so an occurrence on RecStop's own
                        // day is still created.
                        if (actualDate > endDate)
                        {
                            break;
                        }

                        if (actualDate >= startDate.Date)
                        {
                            Appointment appointmentResult = this.CreateNewAppointment(calendar, actualDate, actualDate.AddDays(daysToAdd));
                            appointmentResult.RecurrenceIndex = recurrenceIndex;
                            appointmentResult = this.UpdateWithCalendarExceptions(appointmentResult, calendar);
                            if (appointmentResult != null)
                            {
                                appointmentResults.Add(appointmentResult);
                            }
                        }
                    }
                    else if (calendar.REnd == GlobalConstants.RECURRENCE_END_NEVER)
                    {
                        // Same rule as the end-date branch, with the two-year horizon in place of
                        // RecStop.
                        if (actualDate > maxDate)
                        {
                            break;
                        }

                        if (actualDate >= startDate.Date)
                        {
                            Appointment appointmentResult = this.CreateNewAppointment(calendar, actualDate, actualDate.AddDays(daysToAdd));
                            appointmentResult.RecurrenceIndex = recurrenceIndex;
                            appointmentResult = this.UpdateWithCalendarExceptions(appointmentResult, calendar);
                            if (appointmentResult != null)
                            {
                                appointmentResults.Add(appointmentResult);
                            }
                        }
                    }
                    // The index rises on every step, including skipped or deleted ones, so it
                    // always equals the number of steps taken since the start date.
                    recurrenceIndex += 1;

                    // Adding days on the Java calendar rolls over month and year ends; e.g. the
                    // 30th of a 31-day month plus 3 days gives the 2nd of the next month.
                    javaCalendar.Add(Java.Util.CalendarField.DayOfMonth, calendar.RD);
                    // The Java date is converted back and cut to its date part before the next
                    // round of comparisons.
                    actualDate = DataUtil.ConvertJavaDateToSystemDateTime(javaCalendar.Time);
                    actualDate = actualDate.Date;
                }
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.DailyRecurrenceByInterval: " + exc.Message +
                                 Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return appointmentResults;
        }

        /// <summary>
        /// Generates one occurrence per weekday, starting on the start date itself and then
        /// stepping one day at a time past Saturdays and Sundays. End rules, occurrence length,
        /// indexing and exception handling are the same as in the interval version. The start date
        /// is used even when it falls on a weekend; only later dates skip weekends. For example, a
        /// Friday start with NumOcc 3 gives Friday, Monday and Tuesday.
        /// </summary>
        private List<MobileData.DataObjects.Calendar.Appointment> DailyRecurrenceForEveryWorkday(MobileData.DataObjects.Calendar.Calendar calendar)
        {
            List<MobileData.DataObjects.Calendar.Appointment> appointmentResults = new List<MobileData.DataObjects.Calendar.Appointment>();
            try
            {
                DateTime startDate = calendar.StartDate.Date;
                DateTime stopDate = DataUtil.DateTimeCorrection(calendar.StopDate, true);
                DateTime actualDate = calendar.StartDate.Date;
                DateTime lastCalendarDate = DateTime.MaxValue;
                DateTime maxDate = DateTime.Now.AddYears(2);
                int daysToAdd = Convert.ToInt16((stopDate - startDate).TotalDays);
                DateTime endDate = calendar.RecStop.Date;
                int recurrenceIndex = 0;
                int countOccurrence = 0;

                Java.Util.Calendar javaCalendar = Java.Util.Calendar.Instance;
                javaCalendar.Set(actualDate.Year, actualDate.Month - 1, actualDate.Day);

                while (actualDate <= lastCalendarDate)
                {
                    countOccurrence += 1;
                    if (calendar.REnd == GlobalConstants.RECURRENCE_END_AFTER_NUMBER_OF_OCCURRENCE)
                    {
                        if (countOccurrence > calendar.NumOcc)
                        {
                            break;
                        }

                        if (actualDate >= startDate.Date)
                        {
                            Appointment appointmentResult = this.CreateNewAppointment(calendar, actualDate, actualDate.AddDays(daysToAdd));
                            appointmentResult.RecurrenceIndex = recurrenceIndex;
                            appointmentResult = this.UpdateWithCalendarExceptions(appointmentResult, calendar);
                            if (appointmentResult != null)
                            {
                                appointmentResults.Add(appointmentResult);
                            }
                        }
                    }
                    else if (calendar.REnd == GlobalConstants.RECURRENCE_END_BY_DATE)
                    {
                        if (actualDate > endDate)
                        {
                            break;
                        }

                        if (actualDate >= startDate.Date)
                        {
                            Appointment appointmentResult = this.CreateNewAppointment(calendar, actualDate, actualDate.AddDays(daysToAdd));
                            appointmentResult.RecurrenceIndex = recurrenceIndex;
                            appointmentResult = this.UpdateWithCalendarExceptions(appointmentResult, calendar);
                            if (appointmentResult != null)
                            {
                                appointmentResults.Add(appointmentResult);
                            }
                        }
                    }
                    else if (calendar.REnd == GlobalConstants.RECURRENCE_END_NEVER)
                    {
                        if (actualDate > maxDate)
                        {
                            break;
                        }

                        if (actualDate >= startDate.Date)
                        {
                            Appointment appointmentResult = this.CreateNewAppointment(calendar, actualDate, actualDate.AddDays(daysToAdd));
                            appointmentResult.RecurrenceIndex = recurrenceIndex;
                            appointmentResult = this.UpdateWithCalendarExceptions(appointmentResult, calendar);
                            if (appointmentResult != null)
                            {
                                appointmentResults.Add(appointmentResult);
                            }
                        }
                    }
                    // As in the interval version, every produced weekday advances the index, so an
                    // exception for the third weekday has RecurrenceIndex 2.
                    recurrenceIndex += 1;

                    // After each one-day step, a Saturday moves on two days and a Sunday one, so
                    // the next date is always Monday to Friday; e.g. Friday plus one is Saturday,
                    // which becomes Monday.
                    javaCalendar.Add(Java.Util.CalendarField.DayOfMonth, 1);
                    int javaUtilDayOfWeek = javaCalendar.Get(Java.Util.CalendarField.DayOfWeek);
                    if (javaUtilDayOfWeek == (int)Java.Util.CalendarDay.Saturday)
                    {
                        javaCalendar.Add(Java.Util.CalendarField.DayOfMonth, 2);
                    }
                    else if (javaUtilDayOfWeek == (int)Java.Util.CalendarDay.Sunday)
                    {
                        javaCalendar.Add(Java.Util.CalendarField.DayOfMonth, 1);
                    }

                    actualDate = DataUtil.ConvertJavaDateToSystemDateTime(javaCalendar.Time);
                    actualDate = actualDate.Date;
                }
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.GetDatesForEveryWorkday: " + exc.Message +
                                 Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return appointmentResults;
        }

        /// <summary>
        /// Builds weekly occurrences separately for each day selected in RDOW: each day gets its
        /// own Java calendar on its first matching date and advances RW weeks at a time. The lists
        /// of all days are merged, sorted by start, given consecutive RecurrenceIndex values, run
        /// through the exceptions, and finally cut to NumOcc or to RecStop. An RW below 1 returns
        /// null.
        /// </summary>
        private List<MobileData.DataObjects.Calendar.Appointment> WeeklyRecurrence(MobileData.DataObjects.Calendar.Calendar calendar)
        {
            List<MobileData.DataObjects.Calendar.Appointment> appointmentResults = new List<MobileData.DataObjects.Calendar.Appointment>();
            try
            {
                if (calendar.RW < 1)
                {
                    return null;
                }
                // Holds .NET DayOfWeek values decoded from RDOW; a day that the mask lists twice
                // is also generated twice.
                List<DayOfWeek> javaDays = this.GetSystemDayOfWeek(calendar.RDOW);
                DateTime startDate = calendar.StartDate.Date;
                DateTime stopDate = DataUtil.DateTimeCorrection(calendar.StopDate, true);
                DateTime actualDate = calendar.StartDate.Date;
                DateTime lastCalendarDate = DateTime.MaxValue;
                DateTime maxDate = DateTime.Now.AddYears(2);
                int daysToAdd = Convert.ToInt16((stopDate - startDate).TotalDays);
                // For a count-limited end, each selected day gets an equal share of NumOcc,
                // rounded up. Each day's loop creates one occurrence more than its share before
                // its check fires, and the Take after sorting removes the surplus. For example,
                // NumOcc 5 on Monday and Thursday gives a share of 3, four occurrences per day and
                // eight in all, cut to five.
                int numberOfOccurrencesPerDay = (int)Math.Ceiling((double)calendar.NumOcc / javaDays.Count);

                int recurrenceIndex = 0;
                int countOccurrence = 0;

                if (javaDays != null && javaDays.Count > 0)
                {
                    foreach (DayOfWeek days in javaDays)
                    {
                        Java.Util.Calendar javaCalendar;
                        // Each day gets a fresh Java calendar from GetStartWeekDateOfRecurrence,
                        // already positioned on the returned date, which this loop then advances.
                        actualDate = this.GetStartWeekDateOfRecurrence(calendar, days, out javaCalendar);

                        while (actualDate <= lastCalendarDate)
                        {
                            countOccurrence += 1;
                            // No RecurrenceIndex is set yet; indexes are assigned only after all
                            // days are merged and sorted, so they number occurrences in date order
                            // across the selected days.
                            if (actualDate >= startDate.Date)
                            {
                                Appointment appointmentResult = this.CreateNewAppointment(calendar, actualDate, actualDate.AddDays(daysToAdd));
                                appointmentResults.Add(appointmentResult);
                            }

                            // Adding WeekOfYear moves the date by RW whole weeks, keeping the
                            // weekday.
                            javaCalendar.Add(Java.Util.CalendarField.WeekOfYear, calendar.RW);
                            actualDate = DataUtil.ConvertJavaDateToSystemDateTime(javaCalendar.Time);
                            actualDate = actualDate.Date;

                            // The end checks run after the advance, so the occurrence for the
                            // current date has already been created before a loop can stop. A
                            // first date past RecStop is removed by the date filter after sorting.
                            if (calendar.REnd == GlobalConstants.RECURRENCE_END_AFTER_NUMBER_OF_OCCURRENCE)
                            {
                                if (countOccurrence > numberOfOccurrencesPerDay)
                                {
                                    // Resetting the counter gives the next selected day its own
                                    // full share.
                                    countOccurrence = 0;
                                    break;
                                }
                            }

                            if (calendar.REnd == GlobalConstants.RECURRENCE_END_BY_DATE)
                            {
                                if (actualDate > calendar.RecStop.Date)
                                {
                                    break;
                                }
                            }

                            if (calendar.REnd == GlobalConstants.RECURRENCE_END_NEVER)
                            {
                                if (actualDate > maxDate)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }

                // The post-processing runs only when something was generated; an empty result is
                // returned as it is.
                if (appointmentResults != null && appointmentResults.Count > 0)
                {
                    // Sorting merges the per-day lists into one chronological sequence, so the
                    // index and the NumOcc cut below follow date order rather than day-of-week
                    // order.
                    appointmentResults = appointmentResults.OrderBy(appointment_ => appointment_.StartDate).ToList();

                    List<Appointment> appointmentResultsModified = new List<Appointment>();
                    int appointmentCalendarNull = 0;
                    foreach (Appointment appointmentResult in appointmentResults)
                    {
                        // Each occurrence is cloned before its index and exceptions are applied.
                        // When a deleted exception nulls the clone, that occurrence is counted so
                        // that the NumOcc cut can allow for it.
                        Appointment appointmentResultModified = (Appointment)appointmentResult.Clone();
                        if (appointmentResultModified != null)
                        {
                            appointmentResultModified.RecurrenceIndex = recurrenceIndex;
                            appointmentResultModified = this.UpdateWithCalendarExceptions(appointmentResultModified, calendar);
                            if (appointmentResultModified != null)
                            {
                                appointmentResultsModified.Add(appointmentResultModified);
                            }
                            else
                            {
                                appointmentCalendarNull += 1;
                            }
                        }

                        // The index advances for every sorted occurrence, deleted ones included,
                        // so survivors keep the index of their position in the full sequence. It
                        // starts at 0 because the generation loops never touched it.
                        recurrenceIndex += 1;
                    }

                    appointmentResults = appointmentResultsModified;

                    if (calendar.REnd == GlobalConstants.RECURRENCE_END_AFTER_NUMBER_OF_OCCURRENCE)
                    {
                        // The cut keeps NumOcc minus the number of deleted occurrences. For
                        // example, NumOcc 5 with one deleted keeps the first four survivors, and a
                        // zero or negative count gives an empty list through Take.
                        int appointmentsToTake = calendar.NumOcc - appointmentCalendarNull;
                        appointmentResults = appointmentResults.Take(appointmentsToTake).ToList();
                    }
                    else if (calendar.REnd == GlobalConstants.RECURRENCE_END_BY_DATE)
                    {
                        // For an end date, occurrences starting after RecStop's date are dropped;
                        // a never-ending recurrence keeps everything generated up to the two-year
                        // horizon.
                        appointmentResults = appointmentResults.FindAll(i => i.StartDate.Date <= calendar.RecStop.Date);
                    }
                }
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.DailyRecurrenceForEveryWorkday: " + exc.Message +
                                 Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return appointmentResults;
        }

        /// <summary>
        /// Returns the first date on the requested weekday for a weekly recurrence and leaves the
        /// out Java calendar on it. Days are numbered Monday 1 to Sunday 7 here, so a week runs
        /// Monday to Sunday. If the wanted day comes later in that week than the start date, the
        /// start's own week is used; if it comes earlier, the date first jumps RW weeks ahead and
        /// then steps back to that weekday. For example, a Thursday start asking for Tuesday with
        /// RW 2 gives the Tuesday twelve days later.
        /// </summary>
        public DateTime GetStartWeekDateOfRecurrence(MobileData.DataObjects.Calendar.Calendar appointment, DayOfWeek recurrenceStartDayOfWeek, out Java.Util.Calendar calendar)
        {
            calendar = Java.Util.Calendar.Instance;
            // If the start date cannot be read, the catch leaves this value, so the current local
            // time is returned with the calendar still at the current moment.
            DateTime actualDate = DateTime.Now;
            try
            {
                actualDate = appointment.StartDate.Date;
                calendar.Set(actualDate.Year, actualDate.Month - 1, actualDate.Day);
                Java.Util.Date tempJavaDate = calendar.Time;

                int systemDayOfWeek = (int)actualDate.DayOfWeek;
                int tempRecurrenceStartDayOfWeek = (int)recurrenceStartDayOfWeek;

                // .NET numbers Sunday 0; moving it to 7 puts Sunday at the end of the week, so the
                // comparisons treat it as coming after Saturday.
                if (actualDate.DayOfWeek == DayOfWeek.Sunday)
                {
                    systemDayOfWeek = 7;
                }
                if (recurrenceStartDayOfWeek == DayOfWeek.Sunday)
                {
                    tempRecurrenceStartDayOfWeek = 7;
                }
                if (systemDayOfWeek > tempRecurrenceStartDayOfWeek)
                {
                    calendar.Add(Java.Util.CalendarField.WeekOfYear, appointment.RW);
                    actualDate = DataUtil.ConvertJavaDateToSystemDateTime(calendar.Time);
                    actualDate = actualDate.Date;
                }

                // The loop moves one day per pass toward the wanted weekday and adjusts the number
                // with it; when both already match, the single pass changes nothing and the loop
                // ends.
                do
                {
                    if (systemDayOfWeek > tempRecurrenceStartDayOfWeek)
                    {
                        actualDate = actualDate.AddDays(-1);
                        systemDayOfWeek -= 1;
                    }
                    else if (systemDayOfWeek < tempRecurrenceStartDayOfWeek)
                    {
                        actualDate = actualDate.AddDays(1);
                        systemDayOfWeek += 1;
                    }
                }
                while (systemDayOfWeek != tempRecurrenceStartDayOfWeek);
                // The stepping above moved only actualDate, so the Java calendar is set again to
                // that date here; the caller's week additions then start from the returned date.
                calendar.Set(actualDate.Year, actualDate.Month - 1, actualDate.Day);
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.GetStartWeekDateOfRecurrence: " + exc.Message +
                                 Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return actualDate;
        }

        /// <summary>
        /// Chooses by MR between a fixed day number and a relative day such as the second Tuesday;
        /// any other MR value gives an empty list.
        /// </summary>
        private List<MobileData.DataObjects.Calendar.Appointment> MonthlyRecurrence(MobileData.DataObjects.Calendar.Calendar calendar)
        {
            List<MobileData.DataObjects.Calendar.Appointment> appointmentResults = new List<MobileData.DataObjects.Calendar.Appointment>();
            try
            {
                if (calendar != null)
                {
                    if (calendar.IsRecurring)
                    {
                        switch (calendar.MR)
                        {
                            case GlobalConstants.RECURRENCE_MONTH_SPECIFIC_DAY_NUMBER:
                                appointmentResults = this.MonthlyRecurrenceByDayNumber(calendar);
                                break;
                            case GlobalConstants.RECURRENCE_MONTH_SPECIFIC_DAY_TYPE:
                                appointmentResults = this.MonthlyRecurrenceByDayType(calendar);
                                break;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.MonthlyRecurrence: " + exc.Message +
                                 Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return appointmentResults;
        }

        /// <summary>
        /// Generates occurrences on day DOM of every RM-th month, starting from the first such day
        /// on or after the start date. In months shorter than DOM the occurrence falls on the
        /// month's last day, and the following month returns to DOM. After the loop the occurrences
        /// are sorted, indexed, run through the exceptions and cut to NumOcc or RecStop, as in the
        /// weekly generator. An RM below 1 returns null.
        /// </summary>
        private List<MobileData.DataObjects.Calendar.Appointment> MonthlyRecurrenceByDayNumber(MobileData.DataObjects.Calendar.Calendar calendar)
        {
            List<MobileData.DataObjects.Calendar.Appointment> appointmentResults = new List<MobileData.DataObjects.Calendar.Appointment>();
            try
            {
                if (calendar.RM < 1)
                {
                    return null;
                }

                DateTime startDate = calendar.StartDate.Date;
                DateTime stopDate = DataUtil.DateTimeCorrection(calendar.StopDate, true);

                DateTime actualDate = calendar.StartDate.Date;
                Java.Util.Calendar javaCalendar = null;

                DateTime maxDate = DateTime.Now.AddYears(2);
                int daysToAdd = Convert.ToInt16((stopDate - startDate).TotalDays);

                int recurrenceIndex = 0;
                int countOccurrence = 0;

                // The helper returns the first occurrence date and creates the Java calendar
                // positioned on it, which this loop then advances.
                actualDate = this.GetFirstDayOFMonthlyRecurrenceByDayNumber(calendar, out javaCalendar);
                // DateTime.MaxValue never fails this test, so only the breaks end the loop.
                while (actualDate <= DateTime.MaxValue)
                {
                    countOccurrence += 1;

                    // Occurrences get their RecurrenceIndex only after the loop, once they are
                    // sorted.
                    if (actualDate >= startDate.Date)
                    {
                        Appointment appointmentResult = this.CreateNewAppointment(calendar, actualDate, actualDate.AddDays(daysToAdd));
                        appointmentResults.Add(appointmentResult);
                    }

                    // Java clamps a month step to the shorter month's length, so the 31st plus one
                    // month can land on the 30th, or on the 28th or 29th.
                    javaCalendar.Add(Java.Util.CalendarField.Month, calendar.RM);
                    actualDate = DataUtil.ConvertJavaDateToSystemDateTime(javaCalendar.Time);
                    actualDate = actualDate.Date;

                    // The day is then set to DOM, or to the month's last day when the month is
                    // shorter. For example, DOM 31 with RM 1 from a January start gives the 31st,
                    // then the 28th or 29th in February, the 31st in March and the 30th in April.
                    int maxJavaMonthDays = javaCalendar.GetActualMaximum(Java.Util.CalendarField.DayOfMonth);
                    if (calendar.DOM > maxJavaMonthDays)
                    {
                        javaCalendar.Set(javaCalendar.Get(Java.Util.CalendarField.Year), actualDate.Month - 1, maxJavaMonthDays);
                    }
                    else if (calendar.DOM != actualDate.Day)
                    {
                        javaCalendar.Set(actualDate.Year, actualDate.Month - 1, calendar.DOM);
                    }

                    actualDate = DataUtil.ConvertJavaDateToSystemDateTime(javaCalendar.Time);
                    actualDate = actualDate.Date;

                    // The count is checked only after the next date is computed, so the loop
                    // creates NumOcc + 1 occurrences before it stops; the Take after sorting trims
                    // the extra one.
                    if (calendar.REnd == GlobalConstants.RECURRENCE_END_AFTER_NUMBER_OF_OCCURRENCE)
                    {
                        if (countOccurrence > calendar.NumOcc)
                        {
                            break;
                        }
                    }

                    if (calendar.REnd == GlobalConstants.RECURRENCE_END_BY_DATE)
                    {
                        if (actualDate > calendar.RecStop.Date)
                        {
                            break;
                        }
                    }

                    // This two-year cap applies whatever the end rule, so count-limited and
                    // date-limited recurrences also stop two years from now.
                    if (actualDate > maxDate)
                    {
                        break;
                    }
                }

                if (appointmentResults != null && appointmentResults.Count > 0)
                {
                    // The same post-processing as in the weekly generator follows: sort, clone,
                    // index from 0, apply exceptions and count deletions.
                    appointmentResults = appointmentResults.OrderBy(appointment_ => appointment_.StartDate).ToList();
                    List<Appointment> appointmentResultsModified = new List<Appointment>();
                    int appointmentCalendarNull = 0;
                    foreach (Appointment appointmentResult in appointmentResults)
                    {
                        Appointment appointmentResultModified = (Appointment)appointmentResult.Clone();
                        if (appointmentResultModified != null)
                        {
                            appointmentResultModified.RecurrenceIndex = recurrenceIndex;
                            appointmentResultModified = this.UpdateWithCalendarExceptions(appointmentResultModified, calendar);
                            if (appointmentResultModified != null)
                            {
                                appointmentResultsModified.Add(appointmentResultModified);
                            }
                            else
                            {
                                appointmentCalendarNull += 1;
                            }
                        }
                        recurrenceIndex += 1;
                    }

                    appointmentResults = appointmentResultsModified;

                    if (calendar.REnd == GlobalConstants.RECURRENCE_END_AFTER_NUMBER_OF_OCCURRENCE)
                    {
                        // Deleted occurrences reduce the number kept; e.g. NumOcc 6 with two
                        // deleted months keeps the first four survivors.
                        int appointmentsToTake = calendar.NumOcc - appointmentCalendarNull;
                        appointmentResults = appointmentResults.Take(appointmentsToTake).ToList();
                    }
                    else if (calendar.REnd == GlobalConstants.RECURRENCE_END_BY_DATE)
                    {
                        appointmentResults = appointmentResults.FindAll(i => i.StartDate.Date <= calendar.RecStop.Date);
                    }
                }
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.MonthlyRecurrenceByDayNumber: " + exc.Message +
                                 Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return appointmentResults;
        }

        /// <summary>
        /// Generates occurrences on a relative day of every RM-th month, such as the second Tuesday
        /// or the last workday, with DOWT choosing the kind of day and RO its order. The first date
        /// comes from GetDayOFMonthlyRecurrenceByDayType with isStartDate true; each later one
        /// steps the Java calendar RM months and lets the helper recompute the relative day within
        /// the month reached. End checks, the two-year cap, sorting, indexing, exceptions and
        /// trimming follow the by-day-number generator.
        /// </summary>
        private List<MobileData.DataObjects.Calendar.Appointment> MonthlyRecurrenceByDayType(MobileData.DataObjects.Calendar.Calendar calendar)
        {
            List<MobileData.DataObjects.Calendar.Appointment> appointmentResults = new List<MobileData.DataObjects.Calendar.Appointment>();
            try
            {
                if (calendar.RM < 1)
                {
                    return null;
                }

                DateTime startDate = calendar.StartDate.Date;
                DateTime stopDate = DataUtil.DateTimeCorrection(calendar.StopDate, true);

                DateTime actualDate = calendar.StartDate.Date;
                DateTime lastCalendarDate = DateTime.MaxValue;

                Java.Util.Calendar javaCalendar = null;

                DateTime maxDate = DateTime.Now.AddYears(2);
                int daysToAdd = Convert.ToInt16((stopDate - startDate).TotalDays);

                int recurrenceIndex = 0;
                int countOccurrence = 0;

                // With isStartDate true, the helper moves past the start month when the relative
                // day there lies before the start date.
                actualDate = this.GetDayOFMonthlyRecurrenceByDayType(calendar, actualDate, true, out javaCalendar);
                while (actualDate <= lastCalendarDate)
                {
                    countOccurrence += 1;

                    if (actualDate >= startDate.Date)
                    {
                        Appointment appointmentResult = this.CreateNewAppointment(calendar, actualDate, actualDate.AddDays(daysToAdd));
                        appointmentResults.Add(appointmentResult);
                    }

                    // Only the month reached matters here; the day is recomputed by the helper,
                    // which also replaces javaCalendar with a calendar positioned on the new date
                    // for the next step.
                    javaCalendar.Add(Java.Util.CalendarField.Month, calendar.RM);
                    actualDate = DataUtil.ConvertJavaDateToSystemDateTime(javaCalendar.Time);
                    actualDate = actualDate.Date;

                    // With isStartDate false, only a result outside the month triggers a further
                    // move; the start-date test does not apply to later months.
                    actualDate = this.GetDayOFMonthlyRecurrenceByDayType(calendar, actualDate, false, out javaCalendar);

                    if (calendar.REnd == GlobalConstants.RECURRENCE_END_AFTER_NUMBER_OF_OCCURRENCE)
                    {
                        if (countOccurrence > calendar.NumOcc)
                        {
                            break;
                        }
                    }

                    if (calendar.REnd == GlobalConstants.RECURRENCE_END_BY_DATE)
                    {
                        if (actualDate > calendar.RecStop.Date)
                        {
                            break;
                        }
                    }

                    if (actualDate > maxDate)
                    {
                        break;
                    }
                }

                if (appointmentResults != null && appointmentResults.Count > 0)
                {
                    appointmentResults = appointmentResults.OrderBy(appointment_ => appointment_.StartDate).ToList();
                    List<Appointment> appointmentResultsModified = new List<Appointment>();
                    int appointmentCalendarNull = 0;
                    foreach (Appointment appointmentResult in appointmentResults)
                    {
                        Appointment appointmentResultModified = (Appointment)appointmentResult.Clone();
                        if (appointmentResultModified != null)
                        {
                            appointmentResultModified.RecurrenceIndex = recurrenceIndex;
                            appointmentResultModified = this.UpdateWithCalendarExceptions(appointmentResultModified, calendar);
                            if (appointmentResultModified != null)
                            {
                                appointmentResultsModified.Add(appointmentResultModified);
                            }
                            else
                            {
                                appointmentCalendarNull += 1;
                            }
                        }

                        recurrenceIndex += 1;
                    }

                    appointmentResults = appointmentResultsModified;

                    if (calendar.REnd == GlobalConstants.RECURRENCE_END_AFTER_NUMBER_OF_OCCURRENCE)
                    {
                        int appointmentsToTake = calendar.NumOcc - appointmentCalendarNull;
                        appointmentResults = appointmentResults.Take(appointmentsToTake).ToList();
                    }
                    else if (calendar.REnd == GlobalConstants.RECURRENCE_END_BY_DATE)
                    {
                        appointmentResults = appointmentResults.FindAll(i => i.StartDate.Date <= calendar.RecStop.Date);
                    }
                }
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.MonthlyRecurrenceByDayType: " + exc.Message +
                                 Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return appointmentResults;
        }

        /// <summary>
        /// Finds the first DOM day at or after the start date: it takes DOM in the start month,
        /// clamped to that month's length, and moves RM months ahead when the start's day is
        /// already past it. For example, a start on the 20th with DOM 15 and RM 2 gives the 15th
        /// two months later, while a start on the 10th gives the 15th of the start month.
        /// </summary>
        private DateTime GetFirstDayOFMonthlyRecurrenceByDayNumber(MobileData.DataObjects.Calendar.Calendar appointment, out Java.Util.Calendar calendar)
        {
            calendar = Java.Util.Calendar.Instance;
            DateTime actualDate = DateTime.Now;
            try
            {
                actualDate = appointment.StartDate.Date;

                int actualDay = actualDate.Day;
                int dayOfMonth = appointment.DOM;
                // The cap follows the start month's length: a 31st falls on the 30th in April.
                calendar.Set(actualDate.Year, actualDate.Month - 1, 1);
                int maxJavaMonthDays = calendar.GetActualMaximum(Java.Util.CalendarField.DayOfMonth);

                if (dayOfMonth > maxJavaMonthDays)
                {
                    dayOfMonth = maxJavaMonthDays;
                }

                calendar.Set(actualDate.Year, actualDate.Month - 1, dayOfMonth);
                Java.Util.Date tempJavaDate = calendar.Time;

                // A start day equal to the clamped DOM keeps the start month, so the start date
                // itself becomes the first occurrence; e.g. a start on the 30th of April with DOM
                // 31 stays on the 30th.
                if (actualDay > dayOfMonth)
                {
                    // The month step is taken on the Java calendar, which clamps the day to the
                    // target month's length when needed.
                    calendar.Add(Java.Util.CalendarField.Month, appointment.RM);
                }

                actualDate = DataUtil.ConvertJavaDateToSystemDateTime(calendar.Time);
                actualDate = actualDate.Date;
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.GetFirstDayOFMonthlyRecurrenceByDayNumber: " + exc.Message +
                                 Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return actualDate;
        }

        /// <summary>
        /// Computes the RO-th day of kind DOWT in the month of actualDate and leaves the out
        /// calendar on it. RO counts from 1 and becomes the zero-based recurrenceOrder, where 4
        /// selects the month's last such day. The search starts on the 1st, moves to the first
        /// matching day, then adds recurrenceOrder days, weekdays or weeks. If the result left the
        /// month, or on the first call lies before the start date, it moves RM months on and
        /// recomputes recursively.
        /// </summary>
        private DateTime GetDayOFMonthlyRecurrenceByDayType(MobileData.DataObjects.Calendar.Calendar appointment, DateTime actualDate, bool isStartDate, out Java.Util.Calendar calendar)
        {
            calendar = Java.Util.Calendar.Instance;
            try
            {
                Calendar_RecurrenceDayOfWeekType dayOfWeekType = (Calendar_RecurrenceDayOfWeekType)appointment.DOWT;
                // For example, RO 2 gives recurrenceOrder 1, meaning one step past the first
                // matching day; RO 1 keeps the first match.
                int recurrenceOrder = appointment.RO - 1;

                // Only the date is set, to the 1st of actualDate's month; the time of day stays at
                // the moment the calendar was created.
                calendar.Set(actualDate.Year, actualDate.Month - 1, calendar.GetActualMinimum(Java.Util.CalendarField.DayOfMonth));
                Java.Util.Date tempJavaDate = calendar.Time;

                if (dayOfWeekType != Calendar_RecurrenceDayOfWeekType.Day)
                {
                    if (dayOfWeekType == Calendar_RecurrenceDayOfWeekType.Workday)
                    {
                        // For the last workday, the weekend skip is left to the order-4 branch
                        // further down, which works back from the month's end instead.
                        if (recurrenceOrder != 4)
                        {
                            // skip to next day for weekends.
                            int javaUtilDayOfWeek = calendar.Get(Java.Util.CalendarField.DayOfWeek);
                            if (javaUtilDayOfWeek == (int)Java.Util.CalendarDay.Saturday)
                            {
                                calendar.Add(Java.Util.CalendarField.DayOfMonth, 2);
                            }
                            else if (javaUtilDayOfWeek == (int)Java.Util.CalendarDay.Sunday)
                            {
                                calendar.Add(Java.Util.CalendarField.DayOfMonth, 1);
                            }
                        }
                    }
                    else
                    {
                        // Setting DayOfWeek moves the date to that weekday within the calendar's
                        // current week, which can fall in the previous month when the 1st is late
                        // in the week; one week is then added so the date is the month's first
                        // such weekday.
                        calendar.Set(Java.Util.CalendarField.DayOfWeek, this.GetJavaUtilDayOfWeek(appointment.DOWT));

                        DateTime tempCalendarDate = DataUtil.ConvertJavaDateToSystemDateTime(calendar.Time);
                        tempCalendarDate = tempCalendarDate.Date;
                        if (tempCalendarDate.Month != actualDate.Month)
                        {
                            calendar.Add(Java.Util.CalendarField.WeekOfYear, 1);
                        }
                    }
                }

                // With recurrenceOrder 0, the first matching day found above is the result.
                if (recurrenceOrder > 0)
                {
                    if (dayOfWeekType == Calendar_RecurrenceDayOfWeekType.Day)
                    {
                        if (recurrenceOrder == 4)
                        {
                            calendar.Set(actualDate.Year, actualDate.Month - 1, calendar.GetActualMaximum(Java.Util.CalendarField.DayOfMonth));
                        }
                        else
                        {
                            // For plain days the order adds that many days to the 1st, so RO 3
                            // gives the 3rd, while order 4 sets the month's last day instead.
                            calendar.Add(Java.Util.CalendarField.DayOfYear, recurrenceOrder);
                        }
                    }
                    else if (dayOfWeekType == Calendar_RecurrenceDayOfWeekType.Workday)
                    {
                        if (recurrenceOrder == 4)
                        {
                            // The last workday is the month's final day, moved back one day from a
                            // Saturday or two days from a Sunday, so in those cases it lands on a
                            // Friday.
                            calendar.Set(actualDate.Year, actualDate.Month - 1, calendar.GetActualMaximum(Java.Util.CalendarField.DayOfMonth));
                            int javaUtilDayOfWeek = calendar.Get(Java.Util.CalendarField.DayOfWeek);
                            if (javaUtilDayOfWeek == (int)Java.Util.CalendarDay.Saturday)
                            {
                                calendar.Add(Java.Util.CalendarField.DayOfMonth, -1);
                            }
                            else if (javaUtilDayOfWeek == (int)Java.Util.CalendarDay.Sunday)
                            {
                                calendar.Add(Java.Util.CalendarField.DayOfMonth, -2);
                            }
                        }
                        else
                        {
                            // Orders other than "last" step forward that many weekdays from the
                            // first weekday, one day at a time, moving off each weekend.
                            for (int step = 0; step < recurrenceOrder; step++)
                            {
                                // For example, RO 3 with the 1st on a Friday: the first step
                                // reaches Saturday and moves on to Monday, and the second reaches
                                // Tuesday, the third workday.
                                calendar.Add(Java.Util.CalendarField.DayOfYear, 1);
                                int javaUtilDayOfWeek = calendar.Get(Java.Util.CalendarField.DayOfWeek);
                                if (javaUtilDayOfWeek == (int)Java.Util.CalendarDay.Saturday)
                                {
                                    calendar.Add(Java.Util.CalendarField.DayOfMonth, 2);
                                }
                                else if (javaUtilDayOfWeek == (int)Java.Util.CalendarDay.Sunday)
                                {
                                    calendar.Add(Java.Util.CalendarField.DayOfMonth, 1);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Weekday orders add whole weeks to the first match; when order 4 passes
                        // the month's end, one week back gives the last such weekday. For example,
                        // with the first Monday on the 5th, order 4 reaches a date in the next
                        // month and steps back to the 26th, while with the first Monday on the 1st
                        // of a month of at least 29 days it stays on the 29th.
                        calendar.Add(Java.Util.CalendarField.WeekOfYear, recurrenceOrder);

                        DateTime tempCalendarDate = DataUtil.ConvertJavaDateToSystemDateTime(calendar.Time);
                        tempCalendarDate = tempCalendarDate.Date;
                        if (tempCalendarDate.Month != actualDate.Month)
                        {
                            calendar.Add(Java.Util.CalendarField.WeekOfYear, -1);
                        }
                    }
                }

                DateTime calendarDate = DataUtil.ConvertJavaDateToSystemDateTime(calendar.Time);
                calendarDate = calendarDate.Date;

                // The result is recomputed in a later month when it fell outside actualDate's
                // month, or, on a first call in the start's month, when it lies before actualDate.
                // For example, a start on the 20th asking for the first Monday, which was the 6th,
                // moves RM months on.
                if (actualDate.Month != calendarDate.Month || (isStartDate && appointment.StartDate.Date.Month == actualDate.Month && actualDate > calendarDate))
                {
                    calendar.Add(Java.Util.CalendarField.Month, appointment.RM);
                    calendarDate = DataUtil.ConvertJavaDateToSystemDateTime(calendar.Time);
                    calendarDate = calendarDate.Date;

                    // The recursive call builds its own calendar for the later month and returns
                    // it through tempJavaCalendar; a clone of that calendar becomes this method's
                    // out calendar, so it matches the returned date.
                    Java.Util.Calendar tempJavaCalendar = (Java.Util.Calendar)calendar.Clone();
                    calendarDate = this.GetDayOFMonthlyRecurrenceByDayType(appointment, calendarDate, true, out tempJavaCalendar);
                    calendar = (Java.Util.Calendar)tempJavaCalendar.Clone();
                }

                actualDate = calendarDate;
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.GetFirstDayOFMonthlyRecurrenceByDayType: " + exc.Message +
                                 Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return actualDate;
        }

        /// <summary>
        /// Chooses by YR between a fixed date in month RMOY and a relative day in that month; any
        /// other YR value gives an empty list.
        /// </summary>
        private List<MobileData.DataObjects.Calendar.Appointment> YearlyRecurrence(MobileData.DataObjects.Calendar.Calendar calendar)
        {
            List<MobileData.DataObjects.Calendar.Appointment> appointmentResults = new List<MobileData.DataObjects.Calendar.Appointment>();
            try
            {
                if (calendar != null)
                {
                    if (calendar.IsRecurring)
                    {
                        switch (calendar.YR)
                        {
                            case GlobalConstants.RECURRENCE_YEAR_SPECIFIC_DATE:
                                appointmentResults = this.YearlyRecurrenceBySpecificDate(calendar);
                                break;
                            case GlobalConstants.RECURRENCE_YEAR_SPECIFIC_DAY_TYPE:
                                appointmentResults = this.YearlyRecurrenceByDayType(calendar);
                                break;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.YearlyRecurrence: " + exc.Message +
                                 Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return appointmentResults;
        }

        /// <summary>
        /// Generates one occurrence per year in month RMOY on day DOM, starting at the first such
        /// date on or after the start date. Each year the Java calendar moves one year on and the
        /// day is reset to DOM, or to the month's last day when the month is shorter; the yearly
        /// step is always one year. End checks, the two-year cap, sorting, indexing, exceptions and
        /// trimming match the monthly by-day-number generator.
        /// </summary>
        private List<MobileData.DataObjects.Calendar.Appointment> YearlyRecurrenceBySpecificDate(MobileData.DataObjects.Calendar.Calendar calendar)
        {
            List<MobileData.DataObjects.Calendar.Appointment> appointmentResults = new List<MobileData.DataObjects.Calendar.Appointment>();
            try
            {
                DateTime startDate = calendar.StartDate.Date;
                DateTime stopDate = DataUtil.DateTimeCorrection(calendar.StopDate, true);

                DateTime actualDate = calendar.StartDate.Date;
                DateTime lastCalendarDate = DateTime.MaxValue;

                Java.Util.Calendar javaCalendar = null;

                DateTime maxDate = DateTime.Now.AddYears(2);
                int daysToAdd = Convert.ToInt16((stopDate - startDate).TotalDays);

                int recurrenceIndex = 0;
                int countOccurrence = 0;

                // The helper returns the first yearly date and creates the Java calendar
                // positioned on it, which the loop then advances.
                actualDate = this.GetFirstDayOFYearlyRecurrenceBySpecificDate(calendar, out javaCalendar);
                while (actualDate <= lastCalendarDate)
                {
                    countOccurrence += 1;

                    if (actualDate >= startDate.Date)
                    {
                        Appointment appointmentResult = this.CreateNewAppointment(calendar, actualDate, actualDate.AddDays(daysToAdd));
                        appointmentResults.Add(appointmentResult);
                    }

                    // Adding a year keeps the month and day where they exist; from a 29 February
                    // the Java calendar lands on 28 February of the next year.
                    javaCalendar.Add(Java.Util.CalendarField.Year, 1);
                    actualDate = DataUtil.ConvertJavaDateToSystemDateTime(javaCalendar.Time);
                    actualDate = actualDate.Date;

                    // For example, DOM 29 with RMOY 2 gives the 28th in common years and is set
                    // back to the 29th once a leap year is reached, because DOM then differs from
                    // the day and fits the month.
                    int maxJavaMonthDays = javaCalendar.GetActualMaximum(Java.Util.CalendarField.DayOfMonth);
                    if (calendar.DOM > maxJavaMonthDays)
                    {
                        javaCalendar.Set(javaCalendar.Get(Java.Util.CalendarField.Year), actualDate.Month - 1, maxJavaMonthDays);
                    }
                    else if (calendar.DOM != actualDate.Day)
                    {
                        javaCalendar.Set(actualDate.Year, actualDate.Month - 1, calendar.DOM);
                    }

                    actualDate = DataUtil.ConvertJavaDateToSystemDateTime(javaCalendar.Time);
                    actualDate = actualDate.Date;

                    if (calendar.REnd == GlobalConstants.RECURRENCE_END_AFTER_NUMBER_OF_OCCURRENCE)
                    {
                        if (countOccurrence > calendar.NumOcc)
                        {
                            break;
                        }
                    }

                    if (calendar.REnd == GlobalConstants.RECURRENCE_END_BY_DATE)
                    {
                        if (actualDate > calendar.RecStop.Date)
                        {
                            break;
                        }
                    }

                    // As in the monthly generators, the two-year cap holds for every end rule.
                    if (actualDate > maxDate)
                    {
                        break;
                    }
                }

                if (appointmentResults != null && appointmentResults.Count > 0)
                {
                    appointmentResults = appointmentResults.OrderBy(appointment_ => appointment_.StartDate).ToList();
                    List<Appointment> appointmentResultsModified = new List<Appointment>();
                    int appointmentCalendarNull = 0;

                    foreach (Appointment appointmentResult in appointmentResults)
                    {
                        Appointment appointmentResultModified = (Appointment)appointmentResult.Clone();
                        if (appointmentResultModified != null)
                        {
                            appointmentResultModified.RecurrenceIndex = recurrenceIndex;
                            appointmentResultModified = this.UpdateWithCalendarExceptions(appointmentResultModified, calendar);
                            if (appointmentResultModified != null)
                            {
                                appointmentResultsModified.Add(appointmentResultModified);
                            }
                            else
                            {
                                appointmentCalendarNull += 1;
                            }
                        }

                        recurrenceIndex += 1;
                    }

                    appointmentResults = appointmentResultsModified;

                    if (calendar.REnd == GlobalConstants.RECURRENCE_END_AFTER_NUMBER_OF_OCCURRENCE)
                    {
                        // Deleted occurrences reduce the number kept; e.g. NumOcc 3 with one
                        // deleted year keeps the first two surviving years.
                        int appointmentsToTake = calendar.NumOcc - appointmentCalendarNull;
                        appointmentResults = appointmentResults.Take(appointmentsToTake).ToList();
                    }
                    else if (calendar.REnd == GlobalConstants.RECURRENCE_END_BY_DATE)
                    {
                        appointmentResults = appointmentResults.FindAll(i => i.StartDate.Date <= calendar.RecStop.Date);
                    }
                }
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.YearlyRecurrenceBySpecificDate: " + exc.Message +
                                 Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return appointmentResults;
        }

        /// <summary>
        /// Generates one occurrence per year on a relative day of month RMOY, such as the last
        /// Friday of that month, with DOWT and RO as in the monthly day-type generator. The first
        /// date comes from GetDayOFYearlyRecurrenceByDayType with isStartDate true; each later one
        /// moves the Java calendar one year on and lets the helper recompute the day in RMOY of
        /// that year. End checks, the two-year cap and the post-processing match the yearly
        /// specific-date generator.
        /// </summary>
        private List<MobileData.DataObjects.Calendar.Appointment> YearlyRecurrenceByDayType(MobileData.DataObjects.Calendar.Calendar calendar)
        {
            List<MobileData.DataObjects.Calendar.Appointment> appointmentResults = new List<MobileData.DataObjects.Calendar.Appointment>();
            try
            {
                DateTime startDate = calendar.StartDate.Date;
                DateTime stopDate = DataUtil.DateTimeCorrection(calendar.StopDate, true);

                DateTime actualDate = calendar.StartDate.Date;
                DateTime lastCalendarDate = DateTime.MaxValue;

                Java.Util.Calendar javaCalendar = null;

                DateTime maxDate = DateTime.Now.AddYears(2);
                int daysToAdd = Convert.ToInt16((stopDate - startDate).TotalDays);

                int recurrenceIndex = 0;
                int countOccurrence = 0;

                // With isStartDate true, the helper moves a year on when the relative day in the
                // start year lies before the start date.
                actualDate = this.GetDayOFYearlyRecurrenceByDayType(calendar, actualDate, true, out javaCalendar);
                while (actualDate <= lastCalendarDate)
                {
                    countOccurrence += 1;

                    if (actualDate >= startDate.Date)
                    {
                        Appointment appointmentResult = this.CreateNewAppointment(calendar, actualDate, actualDate.AddDays(daysToAdd));
                        appointmentResults.Add(appointmentResult);
                    }

                    javaCalendar.Add(Java.Util.CalendarField.Year, 1);
                    actualDate = DataUtil.ConvertJavaDateToSystemDateTime(javaCalendar.Time);
                    actualDate = actualDate.Date;

                    // With isStartDate false, the helper never moves a further year; it only
                    // recomputes the relative day in RMOY of the year reached.
                    actualDate = this.GetDayOFYearlyRecurrenceByDayType(calendar, actualDate, false, out javaCalendar);

                    if (calendar.REnd == GlobalConstants.RECURRENCE_END_AFTER_NUMBER_OF_OCCURRENCE)
                    {
                        if (countOccurrence > calendar.NumOcc)
                        {
                            break;
                        }
                    }

                    if (calendar.REnd == GlobalConstants.RECURRENCE_END_BY_DATE)
                    {
                        if (actualDate > calendar.RecStop.Date)
                        {
                            break;
                        }
                    }

                    if (actualDate > maxDate)
                    {
                        break;
                    }
                }

                if (appointmentResults != null && appointmentResults.Count > 0)
                {
                    appointmentResults = appointmentResults.OrderBy(appointment_ => appointment_.StartDate).ToList();
                    List<Appointment> appointmentResultsModified = new List<Appointment>();
                    int appointmentCalendarNull = 0;

                    foreach (Appointment appointmentResult in appointmentResults)
                    {
                        Appointment appointmentResultModified = (Appointment)appointmentResult.Clone();
                        if (appointmentResultModified != null)
                        {
                            appointmentResultModified.RecurrenceIndex = recurrenceIndex;
                            appointmentResultModified = this.UpdateWithCalendarExceptions(appointmentResultModified, calendar);
                            if (appointmentResultModified != null)
                            {
                                appointmentResultsModified.Add(appointmentResultModified);
                            }
                            else
                            {
                                appointmentCalendarNull += 1;
                            }
                        }
                        recurrenceIndex += 1;
                    }

                    appointmentResults = appointmentResultsModified;

                    if (calendar.REnd == GlobalConstants.RECURRENCE_END_AFTER_NUMBER_OF_OCCURRENCE)
                    {
                        int appointmentsToTake = calendar.NumOcc - appointmentCalendarNull;
                        appointmentResults = appointmentResults.Take(appointmentsToTake).ToList();
                    }
                    else if (calendar.REnd == GlobalConstants.RECURRENCE_END_BY_DATE)
                    {
                        appointmentResults = appointmentResults.FindAll(i => i.StartDate.Date <= calendar.RecStop.Date);
                    }
                }
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.YearlyRecurrenceByDayType: " + exc.Message +
                                 Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return appointmentResults;
        }

        /// <summary>
        /// Returns day DOM of month RMOY in the start year, or in the next year when that date is
        /// already before the start, and sets the out calendar to the same day. For example, a June
        /// start with RMOY 3 and DOM 10 gives the 10th of March of the following year. An RMOY
        /// outside 1 to 12 makes DaysInMonth throw, and the start date is then returned with the
        /// calendar still at the current moment.
        /// </summary>
        private DateTime GetFirstDayOFYearlyRecurrenceBySpecificDate(MobileData.DataObjects.Calendar.Calendar appointment, out Java.Util.Calendar calendar)
        {
            calendar = Java.Util.Calendar.Instance;
            DateTime actualDate = appointment.StartDate.Date;
            try
            {
                // A day that the month lacks in that year, for example Feb 29 in a non-leap year,
                // falls back to the month's last day, as in the later years.
                int dayOfMonth = Math.Min(appointment.DOM, DateTime.DaysInMonth(actualDate.Year, appointment.RMOY));
                DateTime temp = new DateTime(actualDate.Year, appointment.RMOY, dayOfMonth);

                calendar.Set(actualDate.Year, appointment.RMOY - 1, dayOfMonth);
                calendar.Time.GetTime();

                // The comparison uses the start's date part, so a start on the target day itself
                // keeps the same year.
                if (actualDate > temp)
                {
                    // The next year's month length is checked again, since a leap day allowed in
                    // one year does not exist in the next.
                    dayOfMonth = Math.Min(appointment.DOM, DateTime.DaysInMonth(actualDate.Year + 1, appointment.RMOY));
                    calendar.Set(actualDate.Year + 1, appointment.RMOY - 1, dayOfMonth);
                    temp = new DateTime(actualDate.Year + 1, appointment.RMOY, dayOfMonth);
                }

                actualDate = temp;
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.GetFirstDayOFYearlyRecurrenceBySpecificDate: " + exc.Message +
                                 Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return actualDate;
        }

        /// <summary>
        /// Year counterpart of the monthly day-type helper: it takes the year from actualDate but
        /// always month RMOY, finds the RO-th day of kind DOWT there and leaves the out calendar on
        /// it. On the first call, when that day lies before the start date in the start's year, it
        /// moves one year on and recomputes recursively.
        /// </summary>
        private DateTime GetDayOFYearlyRecurrenceByDayType(MobileData.DataObjects.Calendar.Calendar appointment, DateTime actualDate, bool isStartDate, out Java.Util.Calendar calendar)
        {
            calendar = Java.Util.Calendar.Instance;
            try
            {
                Calendar_RecurrenceDayOfWeekType dayOfWeekType = (Calendar_RecurrenceDayOfWeekType)appointment.DOWT;
                int recurrenceOrder = appointment.RO - 1;
                // The date is set to the 1st of RMOY in actualDate's year, whatever month
                // actualDate is in; the time of day stays at the calendar's creation moment.
                calendar.Set(actualDate.Year, appointment.RMOY - 1, calendar.GetActualMinimum(Java.Util.CalendarField.DayOfMonth));
                Java.Util.Date tempJavaDate = calendar.Time;
                // calendarDate starts as the 1st of RMOY for the weekday check below and is
                // replaced by the final result after the order step.
                DateTime calendarDate = DataUtil.ConvertJavaDateToSystemDateTime(calendar.Time);

                if (dayOfWeekType != Calendar_RecurrenceDayOfWeekType.Day)
                {
                    if (dayOfWeekType == Calendar_RecurrenceDayOfWeekType.Workday)
                    {
                        if (recurrenceOrder != 4)
                        {
                            // skip to next day for weekends.
                            int javaUtilDayOfWeek = calendar.Get(Java.Util.CalendarField.DayOfWeek);
                            if (javaUtilDayOfWeek == (int)Java.Util.CalendarDay.Saturday)
                            {
                                calendar.Add(Java.Util.CalendarField.DayOfMonth, 2);
                            }
                            else if (javaUtilDayOfWeek == (int)Java.Util.CalendarDay.Sunday)
                            {
                                calendar.Add(Java.Util.CalendarField.DayOfMonth, 1);
                            }
                        }
                    }
                    else
                    {
                        calendar.Set(Java.Util.CalendarField.DayOfWeek, this.GetJavaUtilDayOfWeek(appointment.DOWT));
                        DateTime tempCalendarDate = DataUtil.ConvertJavaDateToSystemDateTime(calendar.Time);
                        tempCalendarDate = tempCalendarDate.Date;

                        // Unlike the monthly version, this checks the month against the RMOY
                        // month only, because actualDate can be in a different month from RMOY.
                        if (tempCalendarDate.Month != calendarDate.Month)
                        {
                            calendar.Add(Java.Util.CalendarField.WeekOfYear, 1);
                        }
                    }
                }

                if (recurrenceOrder > 0)
                {
                    if (dayOfWeekType == Calendar_RecurrenceDayOfWeekType.Day)
                    {
                        // Order 4 selects the last day of RMOY; smaller orders add days to the
                        // 1st, as in the monthly helper.
                        if (recurrenceOrder == 4)
                        {
                            calendar.Set(actualDate.Year, appointment.RMOY - 1, calendar.GetActualMaximum(Java.Util.CalendarField.DayOfMonth));
                        }
                        else
                        {
                            calendar.Add(Java.Util.CalendarField.DayOfYear, recurrenceOrder);
                        }
                        tempJavaDate = calendar.Time;
                    }
                    else if (dayOfWeekType == Calendar_RecurrenceDayOfWeekType.Workday)
                    {
                        if (recurrenceOrder == 4)
                        {
                            // The last workday of RMOY is its final day, moved back from a
                            // Saturday or Sunday to the Friday.
                            calendar.Set(actualDate.Year, appointment.RMOY - 1, calendar.GetActualMaximum(Java.Util.CalendarField.DayOfMonth));
                            int javaUtilDayOfWeek = calendar.Get(Java.Util.CalendarField.DayOfWeek);
                            if (javaUtilDayOfWeek == (int)Java.Util.CalendarDay.Saturday)
                            {
                                calendar.Add(Java.Util.CalendarField.DayOfMonth, -1);
                            }
                            else if (javaUtilDayOfWeek == (int)Java.Util.CalendarDay.Sunday)
                            {
                                calendar.Add(Java.Util.CalendarField.DayOfMonth, -2);
                            }
                        }
                        else
                        {
                            // Steps forward one weekday per order from the first workday, moving
                            // off weekends as it goes.
                            for (int step = 0; step < recurrenceOrder; step++)
                            {
                                calendar.Add(Java.Util.CalendarField.DayOfYear, 1);
                                int javaUtilDayOfWeek = calendar.Get(Java.Util.CalendarField.DayOfWeek);
                                if (javaUtilDayOfWeek == (int)Java.Util.CalendarDay.Saturday)
                                {
                                    calendar.Add(Java.Util.CalendarField.DayOfMonth, 2);
                                }
                                else if (javaUtilDayOfWeek == (int)Java.Util.CalendarDay.Sunday)
                                {
                                    calendar.Add(Java.Util.CalendarField.DayOfMonth, 1);
                                }
                            }
                        }
                    }
                    else
                    {
                        // As in the monthly version, one week is taken back when the added weeks
                        // leave the RMOY month.
                        calendar.Add(Java.Util.CalendarField.WeekOfYear, recurrenceOrder);

                        DateTime tempCalendarDate = DataUtil.ConvertJavaDateToSystemDateTime(calendar.Time);
                        tempCalendarDate = tempCalendarDate.Date;
                        if (tempCalendarDate.Month != appointment.RMOY)
                        {
                            calendar.Add(Java.Util.CalendarField.WeekOfYear, -1);
                        }
                    }
                }

                calendarDate = DataUtil.ConvertJavaDateToSystemDateTime(calendar.Time);
                calendarDate = calendarDate.Date;

                // The year jump applies only on the first call, when the start lies after the
                // computed day in the start's own year; e.g. a start in July asking for the second
                // Sunday of May moves to May of the next year.
                if (isStartDate)
                {
                    DateTime tempStartDate = appointment.StartDate;
                    tempStartDate = tempStartDate.Date;

                    if (tempStartDate.Year == actualDate.Year && actualDate > calendarDate)
                    {
                        // The year is added on the Java calendar, and the recursive call
                        // recomputes the relative day in RMOY of that year, handing back its
                        // calendar through tempJavaCalendar.
                        calendar.Add(Java.Util.CalendarField.Year, 1);
                        calendarDate = DataUtil.ConvertJavaDateToSystemDateTime(calendar.Time);
                        calendarDate = calendarDate.Date;

                        Java.Util.Calendar tempJavaCalendar = (Java.Util.Calendar)calendar.Clone();
                        calendarDate = this.GetDayOFYearlyRecurrenceByDayType(appointment, calendarDate, true, out tempJavaCalendar);
                        calendar = (Java.Util.Calendar)tempJavaCalendar.Clone();
                    }
                }

                actualDate = calendarDate;
            }
            catch (Exception exc)
            {
                string message = "Error in SELDANOR.MobileApps.Data.Layer.Calendar.AppointmentDataLayer.GetFirstDayOFMonthlyRecurrenceByDayType: " + exc.Message +
                                 Environment.NewLine + exc.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }

            return actualDate;
        }

        #endregion
    }
}
