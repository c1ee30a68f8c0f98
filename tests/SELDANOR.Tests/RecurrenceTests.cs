using System;
using System.Collections.Generic;
using System.Linq;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.Layer.Calendar;
using SELDANOR.MobileData.DataObjects.Calendar;
using SELDANOR.MobileData.Enums;
using Xunit;
using CalendarEntry = SELDANOR.MobileData.DataObjects.Calendar.Calendar;

namespace SELDANOR.Tests
{
    /// <summary>
    /// A calendar entry becomes the appointments the calendar shows through
    /// AppointmentDataLayer.CreateAppointmentsFromCalendar, as after a sync or a save in the editor.
    /// </summary>
    [Collection(AppSessionCollection.Name)]
    public class RecurrenceTests
    {
        private static AppointmentDataLayer Layer
        {
            get { return BaseSystemData.System5MobileBackroundServices.AppointDataLayer; }
        }

        private static CalendarEntry Series(string start, Calendar_RecurrencePattern pattern, Calendar_RecurrenceEnd end, int count)
        {
            DateTime first = DateTime.Parse(start);
            return new CalendarEntry
            {
                Subject = "Crew change", StartDate = first, StopDate = first.AddMinutes(90), IsRecurring = true,
                RP = (int)pattern, REnd = (int)end, NumOcc = count,
            };
        }

        private static List<Appointment> Expand(CalendarEntry calendar)
        {
            Assert.True(Layer.CreateAppointmentsFromCalendar(calendar));
            return Layer.Appointments.Where(a => a.CalendarID == calendar.ID).OrderBy(a => a.StartDate).ToList();
        }

        private static string[] Starts(IEnumerable<Appointment> appointments)
        {
            return appointments.Select(a => a.StartDate.ToString("yyyy-MM-dd HH:mm")).ToArray();
        }

        [Fact]
        public void DailySeriesStepByDaysOrOverWorkdays()
        {
            CalendarEntry everySecondDay = Series("2026-03-02 09:00", Calendar_RecurrencePattern.Daily, Calendar_RecurrenceEnd.NumOccurrences, 3);
            everySecondDay.DR = (int)Calendar_DailyRecurrence.ByDayInterval;
            everySecondDay.RD = 2;
            List<Appointment> days = Expand(everySecondDay);
            Assert.Equal(new[] { "2026-03-02 09:00", "2026-03-04 09:00", "2026-03-06 09:00" }, Starts(days));
            Assert.All(days, a => Assert.Equal(a.StartDate.AddMinutes(90), a.StopDate));

            CalendarEntry workdays = Series("2026-03-06 07:30", Calendar_RecurrencePattern.Daily, Calendar_RecurrenceEnd.EndDate, 0);
            workdays.DR = (int)Calendar_DailyRecurrence.EveryWorkday;
            workdays.RecStop = new DateTime(2026, 3, 10);
            Assert.Equal(new[] { "2026-03-06 07:30", "2026-03-09 07:30", "2026-03-10 07:30" }, Starts(Expand(workdays)));
        }

        [Fact]
        public void WeeklySeriesTakesTheChosenWeekdaysOfEveryNthWeek()
        {
            // Every second week on Monday and Thursday, from a Tuesday: Thursday of the first week,
            // then Monday and Thursday two weeks on, four in all.
            CalendarEntry calendar = Series("2026-03-03 10:00", Calendar_RecurrencePattern.Weekly, Calendar_RecurrenceEnd.NumOccurrences, 4);
            calendar.RW = 2;
            calendar.RDOW = 2 | 16;
            Assert.Equal(new[] { "2026-03-05 10:00", "2026-03-16 10:00", "2026-03-19 10:00", "2026-03-30 10:00" }, Starts(Expand(calendar)));

            // A series ending by date keeps the occurrence on that date, whatever its time.
            calendar.REnd = (int)Calendar_RecurrenceEnd.EndDate;
            calendar.RecStop = new DateTime(2026, 3, 19);
            Assert.Equal(new[] { "2026-03-05 10:00", "2026-03-16 10:00", "2026-03-19 10:00" }, Starts(Expand(calendar)));
        }

        [Fact]
        public void MonthlyAndYearlySeriesByDayNumberOrByNthWeekday()
        {
            CalendarEntry fifteenth = Series("2026-01-20 08:00", Calendar_RecurrencePattern.Monthly, Calendar_RecurrenceEnd.EndDate, 0);
            fifteenth.MR = (int)Calendar_MonthlyRecurrence.ByDayNumber;
            fifteenth.DOM = 15;
            fifteenth.RM = 2;
            fifteenth.RecStop = new DateTime(2026, 7, 31);
            // The 15th of January is before the start, so the series begins two months on.
            Assert.Equal(new[] { "2026-03-15 08:00", "2026-05-15 08:00", "2026-07-15 08:00" }, Starts(Expand(fifteenth)));

            // A 30th in a February start falls on its last day, whatever month it is today.
            CalendarEntry thirtieth = Series("2027-02-01 08:00", Calendar_RecurrencePattern.Monthly, Calendar_RecurrenceEnd.NumOccurrences, 1);
            thirtieth.MR = (int)Calendar_MonthlyRecurrence.ByDayNumber;
            thirtieth.DOM = 30;
            thirtieth.RM = 1;
            Assert.Equal(new[] { "2027-02-28 08:00" }, Starts(Expand(thirtieth)));

            CalendarEntry secondTuesday = Series("2026-03-01 14:00", Calendar_RecurrencePattern.Monthly, Calendar_RecurrenceEnd.NumOccurrences, 3);
            secondTuesday.MR = (int)Calendar_MonthlyRecurrence.ByDayType;
            secondTuesday.RO = (int)Calendar_RecurrenceOccurrence.Second;
            secondTuesday.DOWT = (int)Calendar_RecurrenceDayOfWeekType.Tuesday;
            secondTuesday.RM = 1;
            Assert.Equal(new[] { "2026-03-10 14:00", "2026-04-14 14:00", "2026-05-12 14:00" }, Starts(Expand(secondTuesday)));

            // The last Friday of May stays in May when a fifth Friday is missing.
            CalendarEntry lastFriday = Series("2027-01-04 14:00", Calendar_RecurrencePattern.Yearly, Calendar_RecurrenceEnd.NumOccurrences, 1);
            lastFriday.YR = (int)Calendar_YearlyRecurrence.ByDayType;
            lastFriday.RO = (int)Calendar_RecurrenceOccurrence.Last;
            lastFriday.DOWT = (int)Calendar_RecurrenceDayOfWeekType.Friday;
            lastFriday.RMOY = 5;
            Assert.Equal(new[] { "2027-05-28 14:00" }, Starts(Expand(lastFriday)));

            // The fourth workday counts weekdays only: April 2027 begins on a Thursday.
            CalendarEntry fourthWorkday = Series("2027-04-01 14:00", Calendar_RecurrencePattern.Monthly, Calendar_RecurrenceEnd.NumOccurrences, 1);
            fourthWorkday.MR = (int)Calendar_MonthlyRecurrence.ByDayType;
            fourthWorkday.RO = (int)Calendar_RecurrenceOccurrence.Fourth;
            fourthWorkday.DOWT = (int)Calendar_RecurrenceDayOfWeekType.Workday;
            fourthWorkday.RM = 1;
            Assert.Equal(new[] { "2027-04-06 14:00" }, Starts(Expand(fourthWorkday)));
            fourthWorkday.RP = (int)Calendar_RecurrencePattern.Yearly;
            fourthWorkday.YR = (int)Calendar_YearlyRecurrence.ByDayType;
            fourthWorkday.RMOY = 4;
            Assert.Equal(new[] { "2027-04-06 14:00" }, Starts(Expand(fourthWorkday)));

            // Feb 29 falls on Feb 28 in a year without it, also in the first year.
            CalendarEntry leapDay = Series("2027-01-10 08:00", Calendar_RecurrencePattern.Yearly, Calendar_RecurrenceEnd.NumOccurrences, 2);
            leapDay.YR = (int)Calendar_YearlyRecurrence.SpecificDate;
            leapDay.RMOY = 2;
            leapDay.DOM = 29;
            Assert.Equal(new[] { "2027-02-28 08:00", "2028-02-29 08:00" }, Starts(Expand(leapDay)));
            leapDay.StartDate = new DateTime(2027, 3, 1, 8, 0, 0);
            leapDay.StopDate = leapDay.StartDate.AddMinutes(90);
            leapDay.NumOcc = 1;
            Assert.Equal(new[] { "2028-02-29 08:00" }, Starts(Expand(leapDay)));
        }

        [Fact]
        public void ExceptionsDeleteOrMoveOneOccurrenceWhenTheSeriesIsRebuilt()
        {
            CalendarEntry calendar = Series("2026-04-01 09:00", Calendar_RecurrencePattern.Weekly, Calendar_RecurrenceEnd.NumOccurrences, 4);
            calendar.RW = 1;
            calendar.RDOW = 8;
            Assert.Equal(4, Expand(calendar).Count);

            // The user deletes the second Wednesday and moves the third to Thursday afternoon.
            calendar.Exceptions.Add(new CalendarException { CalendarId = calendar.ID, RecurrenceIndex = 1, IsDeleted = true });
            calendar.Exceptions.Add(new CalendarException
            {
                CalendarId = calendar.ID, RecurrenceIndex = 2, Subject = "Crew change (late)",
                Start = new DateTime(2026, 4, 16, 15, 0, 0), End = new DateTime(2026, 4, 16, 16, 0, 0),
            });
            List<Appointment> rebuilt = Expand(calendar);

            // A deleted occurrence still counts: four in the series, three shown.
            Assert.Equal(new[] { "2026-04-01 09:00", "2026-04-16 15:00", "2026-04-22 09:00" }, Starts(rebuilt));
            Assert.Equal(new[] { false, true, false }, rebuilt.Select(a => a.IsException));
            Assert.Equal("Crew change (late)", rebuilt[1].Subject);
            // What the calendar loads on the next start holds the rebuilt series only.
            AppointmentDataLayer stored = new AppointmentDataLayer();
            Assert.True(stored.GetCalendarEntriesFromLocalStorage());
            Assert.Equal(Starts(rebuilt), Starts(stored.Appointments.Where(a => a.CalendarID == calendar.ID).OrderBy(a => a.StartDate)));
        }
    }
}
