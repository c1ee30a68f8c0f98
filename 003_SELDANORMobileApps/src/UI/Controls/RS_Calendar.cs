/*
 * Static helpers for the calendar screen: they expand appointments day by day to find which ones
 * touch a given day or which days of a month carry any appointment, gather the configuration
 * entries (facilities, equipment and invited persons) linked to an appointment's calendar, and
 * turn a day-of-week bit mask into DayOfWeek values. The adapter and Java calendar held in static
 * fields are shared by every caller in the process. Each public method builds its result in a
 * fresh list, reports any exception through BaseSystemData.ExceptionLayer and then returns
 * whatever it had collected, so callers get a possibly partial list rather than an exception.
 */
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using SELDANOR.MobileApps.UI.Adapter;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Utils;
using System;
using System.Collections.Generic;
using Android.Animation;
using Android.App;

namespace SELDANOR.MobileApps.UI.Controls
{
    public static class RS_Calendar
    {
        /// <summary>
        /// Shared adapter slot with no logic of its own; it stays null until a caller assigns it
        /// through CalendarAdapter.
        /// </summary>
        private static AppointmentGridAdapter calendarAdapter = null;
        /// <summary>
        /// Initialised once when the class is first used, so it holds the time of that first
        /// access, not the time of each later read.
        /// </summary>
        private static Java.Util.Calendar calendarInstance = Java.Util.Calendar.Instance;

        public static AppointmentGridAdapter CalendarAdapter
        {
            get { return calendarAdapter; }
            set { calendarAdapter = value; }
        }

        /// <summary>
        /// Lazily re-creates the calendar when a caller has set it to null, so the getter never
        /// returns null; a non-null instance set by a caller is returned as is, with whatever time
        /// it holds.
        /// </summary>
        public static Java.Util.Calendar CalendarInstance
        {
            get
            {
                if (calendarInstance == null)
                {
                    calendarInstance = Java.Util.Calendar.Instance;
                }
                return calendarInstance;
            }
            set { calendarInstance = value; }
        }

        #region Public static methods

        /// <summary>
        /// Gets the appointments that take place on the selected date
        /// </summary>
        public static List<SELDANOR.MobileData.DataObjects.Calendar.Appointment> GetAppointmentsByDate(List<SELDANOR.MobileData.DataObjects.Calendar.Appointment> appointments, DateTime selectedDate)
        {
            // Each matching appointment is added once: the walk below visits every day of its span
            // only once, and only one of those days can equal the selected day.
            var appointments_ = new List<SELDANOR.MobileData.DataObjects.Calendar.Appointment>();

            try
            {
                if (appointments != null && appointments.Count > 0)
                {
                    // Times are dropped from both sides so the comparison is by calendar day only;
                    // an appointment from 23:00 on one day to 01:00 the next covers two days and
                    // matches either of them.
                    selectedDate = selectedDate.Date;

                    foreach (var appointment in appointments)
                    {
                        var currentStartDateTime = appointment.StartDate.Date;
                        var currentEndtDateTime = appointment.StopDate.Date;

                        // Inclusive walk from the start day to the stop day; if StopDate falls on
                        // an earlier day than StartDate the loop never runs and the appointment is
                        // not returned.
                        while (currentStartDateTime <= currentEndtDateTime)
                        {
                            if (currentStartDateTime.Equals(selectedDate.Date))
                            {
                                appointments_.Add(appointment);
                            }

                            currentStartDateTime = currentStartDateTime.AddDays(1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var error = "Error in SELDANOR.MobileApps.UI.Controls.RS_Calendar.GetAppointmentsByDate: "
                          + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }

            return appointments_;
        }

        /// <summary>
        /// Gets the dates with appointments between the first and the last day of the month
        /// </summary>
        public static List<Java.Util.Date> GetAppointmentsInDateRange(List<SELDANOR.MobileData.DataObjects.Calendar.Appointment> appointments, Java.Util.Date firstDayOfMonth, Java.Util.Date lastDayOfMonth)
        {
            // One entry per appointment per day inside the range, so two appointments on the same
            // day yield that day twice and a three-day appointment yields three entries.
            var appointments_ = new List<Java.Util.Date>();

            try
            {
                if (appointments != null && appointments.Count > 0)
                {
                    // Both bounds are reduced to whole days, so the range includes every day from
                    // the first bound through the last, regardless of the time parts passed in.
                    var firstDayOfMonthDate     = firstDayOfMonth.ConvertJavaDateToSystemDateTime().Date;
                    var lastDayOfMonthDate      = lastDayOfMonth.ConvertJavaDateToSystemDateTime().Date;

                    foreach (var appointment in appointments)
                    {
                        var currentStartDateTime = appointment.StartDate.Date;
                        var currentEndtDateTime = appointment.StopDate.Date;

                        while (currentStartDateTime <= currentEndtDateTime)
                        {
                            // Days of the appointment outside the range are still walked but
                            // skipped, so an appointment crossing the month boundary contributes
                            // only its days inside the range.
                            if (currentStartDateTime >= firstDayOfMonthDate && currentStartDateTime <= lastDayOfMonthDate)
                            {
                                var ok = currentStartDateTime.ConvertSystemDateTimeToJavaDate();

                                appointments_.Add(ok);
                            }

                            currentStartDateTime = currentStartDateTime.AddDays(1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var error = "Error in SELDANOR.MobileApps.UI.Controls.RS_Calendar.GetAppointmentsInDateRange: "
                          + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }

            return appointments_;
        }

        /// <summary>
        /// Get the rooms assigned to a specific meeting and get them out of cache in this Android system
        /// </summary>
        public static List<SELDANOR.MobileData.DataObjects.Config.SystemConfig> GetAppointmentConfigs(SELDANOR.MobileData.DataObjects.Calendar.Appointment appointment)
        {
            // Filled in a fixed order: facilities first, then equipment, then invited persons,
            // each in the order the calendar lists their IDs.
            var systemConfigs_ = new List<SELDANOR.MobileData.DataObjects.Config.SystemConfig>();

            try
            {
                var calendar_                           = BaseSystemData.System5MobileBackroundServices.CalDataLayer.AllCalendarEntries;

                if (calendar_ != null && calendar_.Count > 0)
                {
                    // Copies the calendar entries into a List so Find can be used; the lookup
                    // takes the first entry whose ID equals the appointment's CalendarID, and no
                    // match yields an empty result.
                    List<SELDANOR.MobileData.DataObjects.Calendar.Calendar> calendarList_ = new List<SELDANOR.MobileData.DataObjects.Calendar.Calendar>(calendar_);

                    if (calendarList_ != null && calendarList_.Count > 0)
                    {
                        var childCalendar_ = calendarList_.Find(i => i.ID == appointment.CalendarID);

                        if (childCalendar_ != null)
                        {
                            // Facility and equipment IDs are both resolved against this same
                            // CalConfig list; IDs with no matching entry are skipped silently.
                            var systemConfigFacilities_          = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.CalConfig;

                            if (systemConfigFacilities_ != null && systemConfigFacilities_.Count > 0)
                            {
                                // Get the facilities...
                                if (childCalendar_.Facilities != null && childCalendar_.Facilities.Count > 0)
                                {
                                    foreach (var facilitie_ in childCalendar_.Facilities)
                                    {
                                        var systemConfigFacilitie_ = systemConfigFacilities_.Find(i => i.ID == facilitie_);

                                        if (systemConfigFacilitie_ != null)
                                        {
                                            systemConfigs_.Add(systemConfigFacilitie_);
                                        }
                                    }
                                }

                                // Get the equipment...
                                if (childCalendar_.Equipment != null && childCalendar_.Equipment.Count > 0)
                                {
                                    foreach (var equipment_ in childCalendar_.Equipment)
                                    {
                                        var systemConfigEquipment_ = systemConfigFacilities_.Find(i => i.ID == equipment_);

                                        if (systemConfigEquipment_ != null)
                                        {
                                            systemConfigs_.Add(systemConfigEquipment_);
                                        }
                                    }
                                }
                            }

                            // Get the invitations...
                            var systemConfigPerson_ = BaseSystemData.System5MobileBackroundServices.GlobalConfigDataLayer.GlobalConfigPerson;

                            // Invitations are looked up in the person list and are collected even
                            // when CalConfig is empty, because this block sits outside the
                            // CalConfig check.
                            if (systemConfigPerson_ != null && systemConfigPerson_.Count > 0)
                            {
                                if (childCalendar_.Invitations != null && childCalendar_.Invitations.Count > 0)
                                {
                                    foreach (var invitation_ in childCalendar_.Invitations)
                                    {
                                        var systemConfigEquipment_ = systemConfigPerson_.Find(i => i.ID == invitation_);

                                        if (systemConfigEquipment_ != null)
                                        {
                                            systemConfigs_.Add(systemConfigEquipment_);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var error = "Error in SELDANOR.MobileApps.UI.Controls.RS_Calendar.GetAppointmentConfigs: "
                            + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }

            return systemConfigs_;
        }

        /// <summary>
        /// Maps a recurrence bit mask to DayOfWeek values, Sunday being bit 1 and Monday to
        /// Saturday bits 2 to 64. For example 6 (2 | 4) gives Monday and Tuesday, and 0 gives an
        /// empty list. Individual days are added Monday through Saturday, then Sunday.
        /// </summary>
        public static List<DayOfWeek> GetSystemDayOfWeek(int recurrenceDaysOfWeek)
        {
            var systemDayOfWeek_ = new List<DayOfWeek>();

            try
            {
                var tempRecurrenceDaysOfWeek = recurrenceDaysOfWeek;

                if ((recurrenceDaysOfWeek & 2 /* Monday */ ) == 2) systemDayOfWeek_.Add(DayOfWeek.Monday);
                if ((tempRecurrenceDaysOfWeek & 4 /* Tuesday */ ) == 4) systemDayOfWeek_.Add(DayOfWeek.Tuesday);
                if ((tempRecurrenceDaysOfWeek & 8 /* Wednesday */ ) == 8) systemDayOfWeek_.Add(DayOfWeek.Wednesday);
                if ((tempRecurrenceDaysOfWeek & 16 /* Thursday */ ) == 16) systemDayOfWeek_.Add(DayOfWeek.Thursday);
                if ((tempRecurrenceDaysOfWeek & 32 /* Friday */ ) == 32) systemDayOfWeek_.Add(DayOfWeek.Friday);
                if ((tempRecurrenceDaysOfWeek & 64 /* Saturday */ ) == 64) systemDayOfWeek_.Add(DayOfWeek.Saturday);
                if ((tempRecurrenceDaysOfWeek & 1 /* Sunday */ ) == 1) systemDayOfWeek_.Add(DayOfWeek.Sunday);

                // Bit 128 appends all seven days; combined with individual bits, such as 130, the
                // individually set days appear twice in the result (Monday, then Monday again).
                if ((tempRecurrenceDaysOfWeek & 128 /* Everyday */ ) == 128)
                {
                    systemDayOfWeek_.Add(DayOfWeek.Monday);
                    systemDayOfWeek_.Add(DayOfWeek.Tuesday);
                    systemDayOfWeek_.Add(DayOfWeek.Wednesday);
                    systemDayOfWeek_.Add(DayOfWeek.Thursday);
                    systemDayOfWeek_.Add(DayOfWeek.Friday);
                    systemDayOfWeek_.Add(DayOfWeek.Saturday);
                    systemDayOfWeek_.Add(DayOfWeek.Sunday);
                }
            }
            catch (Exception ex)
            {
                string error = "Error in SELDANOR.MobileApps.UI.Controls.RS_Calendar.GetSystemDayOfWeek: "
                    + ex.Message + System.Environment.NewLine + ex.StackTrace;
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(error, true);
            }

            return systemDayOfWeek_;
        }

        #endregion
    }
}
