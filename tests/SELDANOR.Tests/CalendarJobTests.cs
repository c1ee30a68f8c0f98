/*
 * Exercises the Calendar tab against a server stub: browsing books and months, opening details,
 * creating single and recurring appointments, editing and deleting an occurrence or a whole
 * series, and an invitation answered from a second device. The small helpers wrap the tap-and-menu
 * sequences the tests repeat, and Calendar reads an entry back from the server store so the tests
 * can check the fields that were sent. Dates are computed from today, so the checks hold on any
 * day of the run.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace SELDANOR.Tests
{
    /// <summary>The Calendar tab: view, open, create, edit, answer and delete appointments.</summary>
    public class CalendarJobTests
    {
        /// <summary>
        /// Monday of the current week: Sunday (0) gives (0+6)%7 = 6 days back, and Wednesday (3)
        /// gives 9%7 = 2 days back.
        /// </summary>
        private static readonly DateTime Monday = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));

        private static string Day(DateTime date)
        {
            // Invariant culture, so the date string the "date" command takes does not depend on
            // the device culture.
            return date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        private static void Menu(DeviceRun run, string item)
        {
            run.Do("tap Button_Menu_CalendarMainView");
            run.Do("menu " + item);
        }

        private static void Book(DeviceRun run, string book)
        {
            run.Do("tap Button_SelectBook_CalendarMainView");
            run.Do("menu " + book);
        }

        private static void GoTo(DeviceRun run, DateTime date)
        {
            Menu(run, "Go to");
            run.Do("date " + Day(date));
        }

        /// <summary>Waits until the change is sent, then refreshes until the server's version (the confirmation) is back.</summary>
        private static void Refresh(DeviceRun run, int sent)
        {
            // The output length before the refresh, so that only a CalendarUpdate that comes after
            // it counts.
            int start = run.Output.Length;
            // Searches from the mark taken just before the save, so a ChangeCalendar sent for an
            // earlier edit does not satisfy the wait.
            run.WaitFor("ChangeCalendar(", 30, sent);
            Menu(run, "Refresh");
            run.WaitFor("CalendarUpdate(\"" + DeviceRun.DeviceIdOne + "\", 20, True) -> [1]", 30, start);
        }

        /// <summary>Starts a new all-day appointment on the day and turns its recurrence on.</summary>
        private static void NewAllDaySeries(DeviceRun run, string subject, DateTime start)
        {
            Menu(run, "New Appointment");
            run.Do("type editText_SubjectText_CalendarEditorView_ " + subject);
            run.Do("check switch_AllDay_CalendarEditorView_ on");
            run.Do("tap imageView_DropDown_StartDate_CalendarEditorView_");
            // Start and stop are both set to the same day, so each occurrence of the series lasts
            // one all-day entry.
            run.Do("date " + Day(start));
            run.Do("tap img_StopDateTime");
            run.Do("date " + Day(start));
            run.Do("check switch_RecurringPattern on");
        }

        /// <summary>Opens the day's first appointment.</summary>
        private static void OpenFirst(DeviceRun run)
        {
            // Picks item 0 of the day's grid and waits until the details fragment is shown before
            // the caller reads the screen.
            run.Do("pick CalendarGridView 0");
            run.ScreenUntil("fragments: CalendarDetailsFragment");
        }

        /// <summary>
        /// Finds the first stored calendar with the subject. With root true it takes an entry whose
        /// RootID is the empty GUID; with false it takes one linked to another entry, such as an
        /// attendee's answer. First throws when nothing matches, so a bare call also works as an
        /// assertion that the entry exists.
        /// </summary>
        private static JsonElement Calendar(DeviceRun run, string subject, bool root = true)
        {
            return run.Store().GetProperty("Calendars").EnumerateArray()
                .First(c => c.GetProperty("Subject").GetString() == subject && (c.GetProperty("RootID").GetString() == Guid.Empty.ToString()) == root);
        }

        [Fact]
        public void TheMonthShowsMarkedDaysAndTheDaysAppointments_AnAppointmentOpensWithItsDetails()
        {
            using (DeviceRun run = new DeviceRun().StartServer().StartDevice().LogIn())
            {
                run.Do("tab Calendar");
                string screen = run.ScreenUntil(DeviceRun.Time(14, 0) + " - " + DeviceRun.Time(15, 0) + " | Meeting with Nordic Shipping");
                Assert.Contains("Button_SelectBook_CalendarMainView Button \"Anna Berg\"", screen);
                Assert.Contains("selected=" + Day(DateTime.Today), screen);

                // The team book: the weekly series (after 12 occurrences) marks its Mondays.
                Book(run, "Team calendar");
                GoTo(run, Monday.AddDays(14));
                screen = run.ScreenUntil(DeviceRun.Time(9, 0) + " - " + DeviceRun.Time(9, 30) + " | Weekly operations meeting");
                Assert.Contains("selected=" + Day(Monday.AddDays(14)), screen);
                // The day number of the chosen Monday has to appear among the comma-separated
                // marked days of the month view.
                Assert.Contains(Monday.AddDays(14).ToString("dd", CultureInfo.InvariantCulture), screen.Split("marked=")[1].Split(' ')[0]);
                // The series still shows eight weeks after the Monday two weeks back and no longer
                // shows nine weeks after it, which is where the series ends.
                GoTo(run, Monday.AddDays(56));
                run.ScreenUntil("Weekly operations meeting");
                GoTo(run, Monday.AddDays(63));
                Assert.Contains("CalendarGridView GridView (0 items)", run.Screen());

                run.Do("tap Button_Next_CalendarLayoutView");
                // The Next button jumps to the first day of the month that follows the one shown;
                // it is computed from the same date the view was left on.
                DateTime next = new DateTime(Monday.AddDays(63).Year, Monday.AddDays(63).Month, 1).AddMonths(1);
                run.ScreenUntil("selected=" + Day(next));
                run.Do("tap Button_Previews_CalendarLayoutView");
                run.ScreenUntil("selected=" + Day(next.AddMonths(-1)));
                Menu(run, "Today");
                run.ScreenUntil("selected=" + Day(DateTime.Today));
                Menu(run, "Refresh");

                // A search that matches nothing clears the marks; one that matches keeps them.
                run.Do("tap Button_MagnifyingGlass_CalendarMainView");
                run.Do("type EditText_SearchCalendar_CalendarMainView nothing like it");
                // With no match, the picker still selects today but lists 0 items.
                run.ScreenUntil("CalendarPickerView selected=" + Day(DateTime.Today) + " (0 items)");
                run.Do("type EditText_SearchCalendar_CalendarMainView weekly");
                run.ScreenUntil("marked=");
                run.Do("tap Button_BackSearchBar_CalendarMainView");

                GoTo(run, Monday.AddDays(7));
                OpenFirst(run);
                screen = run.Screen();
                Assert.Contains("CalendarDetailsView_TextView_SubjectContent EditText \"Weekly operations meeting\"", screen);
                Assert.Contains("CalendarDetailsView_TextView_LocationContent EditText \"Office, meeting room B\"", screen);
                Assert.Contains("Recur every 1week(s) on Monday, \\nEnd after 12 occurrences.", screen);
                Assert.Contains("CalendarDetailsView_TextView_ShowAsContent EditText \"Busy\"", screen);
                run.Do("back");

                Book(run, "Anna Berg");
                Menu(run, "Today");
                run.ScreenUntil("Meeting with Nordic Shipping");
                OpenFirst(run);
                screen = run.Screen();
                // The start is formatted with the culture and time format DeviceRun uses for the
                // device, and the asserted text has to match that rendering.
                Assert.Contains("CalendarDetailsView_TextView_StartContent EditText \"" + DateTime.Today.ToString("d", DeviceRun.Culture) + " " + DeviceRun.Time(14, 0) + "\"", screen);
                Assert.Contains("CalendarDetailsView_TextView_FacilitiesContent EditText \"Meeting room A\\n\"", screen);
                Assert.Contains("StatusOpenSwitch Switch [ ]", screen);
                Assert.DoesNotContain("[crash]", run.Output);
            }
        }

        [Fact]
        public void ANewAppointmentReachesTheInvitedUserInTheBackground_WhoAnswersIt()
        {
            // Both devices share one server, so an appointment saved on the first device reaches
            // the second one through it.
            using (DeviceRun anna = new DeviceRun().StartServer().StartDevice().LogIn())
            using (DeviceRun bernd = new DeviceRun().UseServerOf(anna).StartDevice(DeviceRun.DeviceIdTwo).LogIn())
            {
                // Bernd's device looks for calendar entries every minute.
                bernd.Do("tab Config");
                // A one-minute interval, with a 60 wait for the first "received" line, lets the
                // invitation arrive on its own within the test.
                bernd.Do("tap ImageView_DropDown_ComponentDialogDescriptionTextSelector_SyncIntervCalendar");
                bernd.Do("menu Every minute");
                bernd.WaitFor("calendar entrie(s) received", 60);
                bernd.Do("tab Calendar");
                // Output mark taken after the first calendar sync, so the wait for the later
                // notification skips earlier notifications.
                int shown = bernd.Output.Length;

                anna.Do("tab Calendar");
                Menu(anna, "New Appointment");
                anna.Do("type editText_SubjectText_CalendarEditorView_ Harbour visit");
                anna.Do("type editText_LocationText_CalendarEditorView_ Pier 7");
                anna.Do("type edit_Remarks Bring helmets");
                anna.Do("tap img_appointmentType");
                anna.Do("menu Important");
                anna.Do("tap img_showAs");
                anna.Do("menu Tentative");
                anna.Do("check switch_PrivateState on");
                // The chosen type and show-as values show on the form before the record pickers
                // are used.
                Assert.Contains("text_appointmentType TextView \"Important\"", anna.Screen());
                Assert.Contains("text_showAs TextView \"Tentative\"", anna.Screen());
                anna.Do("tap ImageView_AddAttendees_CalendarEditorView_");
                anna.Do("pick gridView_RecordPicker_ 0");
                anna.Do("tap ImageView_AddFacilities_CalendarEditorView_");
                anna.Do("pick recordsPicker_GridView 1");
                anna.Do("tap ImageView_AddEquipment_CalendarEditorView_");
                anna.Do("pick recordsPicker_GridView 0");
                anna.Do("tap button_Save_CalendarEditorView_");
                // The first button of the save alert confirms the save; the screen then returns to
                // the calendar list.
                anna.Do("tap alertNotificationFunction1");
                string screen = anna.ScreenUntil("| Harbour visit");
                Assert.Contains("fragments: CalendarFragment", screen);

                anna.WaitFor("InsertCalendar(\"" + DeviceRun.DeviceIdOne + "\"", 30);
                JsonElement saved = Calendar(anna, "Harbour visit");
                Assert.Equal("Pier 7", saved.GetProperty("Location").GetString());
                Assert.Equal("Bring helmets", saved.GetProperty("Description").GetString());
                // The ids asserted below are the ones the stub's records hold for the choices and
                // the pickers used above.
                Assert.Equal("32000000-0000-0000-0000-000000000006", saved.GetProperty("StatusID").GetString());
                Assert.Equal("32000000-0000-0000-0000-000000000004", saved.GetProperty("LabelID").GetString());
                Assert.True(saved.GetProperty("IsPrivate").GetBoolean());
                Assert.Equal("10000000-0000-0000-0000-000000000002", saved.GetProperty("Invitations")[0].GetString());
                Assert.Equal("32000000-0000-0000-0000-00000000000a", saved.GetProperty("Facilities")[0].GetString());
                Assert.Equal("32000000-0000-0000-0000-00000000000b", saved.GetProperty("Equipment")[0].GetString());

                // Bernd's device receives the invitation on its own and shows it in the open calendar.
                bernd.ScreenUntil("| Harbour visit", 90);
                // Waits from the mark, so only the notification for this one new entry counts.
                bernd.WaitFor("[notification] System5Mobile: 1 calendar entrie(s) received", 30, shown);
                OpenFirst(bernd);
                screen = bernd.Screen();
                Assert.Contains("CalendarDetailsView_TextView_LocationContent EditText \"Pier 7\"", screen);
                Assert.Contains("CalendarDetailsView_TextView_AttendeesContent EditText \"Bernd Klein\\n\"", screen);

                // He answers with a proposal and a comment.
                bernd.Do("tap Button_Edit_CalendarDetailsView");
                bernd.ScreenUntil("fragments: CalendarEditorFragment");
                bernd.Do("tap imageView_DropDownWithMenu_Status_CalendarEditorView_");
                bernd.Do("menu Proposal");
                bernd.Do("tap img_ProposeDate");
                bernd.Do("date " + Day(DateTime.Today.AddDays(1)));
                bernd.Do("time 12:00");
                bernd.Do("tap img_ProposeEndDate");
                bernd.Do("date " + Day(DateTime.Today.AddDays(1)));
                bernd.Do("time 13:00");
                bernd.Do("type commentText_CalendarEditorView_ Can we meet at noon?");
                bernd.Do("tap button_Save_CalendarEditorView_");
                bernd.Do("tap alertNotificationFunction1");
                // The answer comes back from the second device's id, and the server keeps it as a
                // separate entry.
                anna.WaitFor("ChangeCalendar(\"" + DeviceRun.DeviceIdTwo + "\"", 30);
                JsonElement answer = Calendar(anna, "Harbour visit", false);
                // The answer keeps the comment and the proposed start and end, and its RootID
                // links it to the saved appointment.
                Assert.Equal(3, answer.GetProperty("InvStat").GetInt32());
                Assert.Equal("Can we meet at noon?", answer.GetProperty("InvCom").GetString());
                Assert.Equal(DateTime.Today.AddDays(1).AddHours(12), answer.GetProperty("PStartD").GetDateTime());
                Assert.Equal(DateTime.Today.AddDays(1).AddHours(13), answer.GetProperty("PStopD").GetDateTime());
                Assert.Equal(saved.GetProperty("ID").GetString(), answer.GetProperty("RootID").GetString());
            }
        }

        [Fact]
        public void AnOccurrenceAndTheSeriesAreEditedAndDeleted_AReadOnlyBookRefusesEditing()
        {
            using (DeviceRun run = new DeviceRun().StartServer().StartDevice().LogIn())
            {
                run.Do("tab Calendar");
                run.ScreenUntil("Meeting with Nordic Shipping");
                Book(run, "Team calendar");

                // One occurrence gets its own subject.
                GoTo(run, Monday.AddDays(7));
                OpenFirst(run);
                run.Do("tap Button_Edit_CalendarDetailsView");
                // The second button of the edit alert edits just this occurrence; the series edit
                // below takes the first.
                run.Do("tap alertNotificationFunction2");
                run.ScreenUntil("fragments: CalendarEditorFragment");
                run.Do("type editText_SubjectText_CalendarEditorView_ Weekly ops (moved)");
                // Marked before the save, so Refresh waits for this save's ChangeCalendar.
                int mark = run.Output.Length;
                run.Do("tap button_Save_CalendarEditorView_");
                run.Do("tap alertNotificationFunction1");
                run.ScreenUntil(DeviceRun.Time(9, 0) + " - " + DeviceRun.Time(9, 30) + " | Weekly ops (moved)");
                Refresh(run, mark);

                // The whole series gets a new location.
                GoTo(run, Monday.AddDays(14));
                run.ScreenUntil(DeviceRun.Time(9, 0) + " - " + DeviceRun.Time(9, 30) + " | Weekly operations meeting");
                OpenFirst(run);
                run.Do("tap Button_Edit_CalendarDetailsView");
                run.Do("tap alertNotificationFunction1");
                run.ScreenUntil("fragments: CalendarEditorFragment");
                run.Do("type editText_LocationText_CalendarEditorView_ Bridge deck");
                mark = run.Output.Length;
                run.Do("tap button_Save_CalendarEditorView_");
                run.Do("tap alertNotificationFunction1");
                run.ScreenUntil("fragments: CalendarFragment");
                Refresh(run, mark);
                JsonElement series = Calendar(run, "Weekly operations meeting");
                Assert.Equal("Bridge deck", series.GetProperty("Location").GetString());
                // The edited occurrence is kept on the series as its first exception, with its own
                // subject.
                Assert.Equal("Weekly ops (moved)", series.GetProperty("Exceptions")[0].GetProperty("Subject").GetString());

                // One occurrence is deleted, then the series.
                GoTo(run, Monday.AddDays(21));
                OpenFirst(run);
                run.Do("tap Button_Menu_CalendarEditorView");
                run.Do("menu Delete");
                mark = run.Output.Length;
                // The second button deletes only this occurrence; the app reports it as an update
                // of the series.
                run.Do("tap alertNotificationFunction2");
                run.ScreenUntil("CalendarGridView GridView (0 items)");
                Assert.Contains("[toast] Appointment is updated!", run.Output);
                Refresh(run, mark);
                // The deleted occurrence stays on the series as an exception flagged IsDeleted.
                Assert.Contains(Calendar(run, "Weekly operations meeting").GetProperty("Exceptions").EnumerateArray(), e => e.GetProperty("IsDeleted").GetBoolean());
                GoTo(run, Monday.AddDays(28));
                OpenFirst(run);
                run.Do("tap Button_Menu_CalendarEditorView");
                run.Do("menu Delete");
                mark = run.Output.Length;
                // The first button deletes the whole series; it is gone from the server store once
                // DeleteObject has run.
                run.Do("tap alertNotificationFunction1");
                run.WaitFor("[toast] Appointment is deleted!", 30, mark);
                run.WaitFor("DeleteObject(", 30);
                Assert.DoesNotContain(run.Store().GetProperty("Calendars").EnumerateArray(), c => c.GetProperty("Subject").GetString() == "Weekly operations meeting");

                // The holidays book is read-only.
                Book(run, "Holidays");
                GoTo(run, DateTime.Today.AddDays(10));
                OpenFirst(run);
                run.Do("tap Button_Edit_CalendarDetailsView");
                // The holidays book refuses editing with an alert instead of opening the editor.
                Assert.Contains("You dont have permission to edit?", run.Screen());
                run.Do("tap notificationOK_Button");

                // Deleting only on the device keeps the entry on the server.
                run.Do("back");
                Book(run, "Anna Berg");
                Menu(run, "Today");
                OpenFirst(run);
                run.Do("tap Button_Menu_CalendarEditorView");
                run.Do("menu Delete");
                run.Do("tap alertNotificationFunction2");
                run.Do("back");
                Assert.DoesNotContain("Meeting with Nordic Shipping", run.ScreenUntil("CalendarGridView GridView (0 items)"));
                // The entry removed on the device is still in the server store; Calendar throws if
                // it is not.
                Calendar(run, "Meeting with Nordic Shipping");
            }
        }

        [Fact]
        public void AnAllDayWeeklySeriesEndingAfterThreeIsCreatedWithItsDatesPicked()
        {
            using (DeviceRun run = new DeviceRun().StartServer().StartDevice().LogIn())
            {
                DateTime start = Monday.AddDays(7);
                run.Do("tab Calendar");
                run.ScreenUntil("Meeting with Nordic Shipping");
                // Starts the series on next week's Monday, so all three occurrences fall on dates
                // still ahead.
                NewAllDaySeries(run, "Dock inspection", start);
                run.Do("tap Calendar_Editor_WeeklyButton");
                run.Do("check mon_Switch on");
                run.Do("tap Calendar_Editor_RecurringOccurrencesButton");
                run.Do("type occ_Edit 3");
                string screen = run.Screen();
                // The editor shows the start date as MM/dd/yyyy whatever the device culture.
                Assert.Contains("textView_StartDate_CalendarEditorView_ TextView \"" + start.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) + "\"", screen);
                int mark = run.Output.Length;
                run.Do("tap button_Save_CalendarEditorView_");
                run.Do("tap alertNotificationFunction1");
                run.ScreenUntil("fragments: CalendarFragment");

                // With three weekly occurrences from start, start+14 is the third and start+21
                // comes after the end.
                GoTo(run, start.AddDays(14));
                run.ScreenUntil("| Dock inspection");
                GoTo(run, start.AddDays(21));
                Assert.DoesNotContain("Dock inspection", run.Screen());
                run.WaitFor("InsertCalendar(\"" + DeviceRun.DeviceIdOne + "\"", 30, mark);
                JsonElement saved = Calendar(run, "Dock inspection");
                Assert.True(saved.GetProperty("AllDay").GetBoolean());
                Assert.Equal(start, saved.GetProperty("StartDate").GetDateTime());
                // NumOcc 3 is the count typed above; the other fields hold the stored codes of
                // this weekly pattern.
                Assert.Equal(new[] { 2, 2, 1, 2, 3 }, new[] { "RP", "RDOW", "RW", "REnd", "NumOcc" }.Select(f => saved.GetProperty(f).GetInt32()));

                // After a refresh and a restart on the same HOME, the received entry and the new series still show.
                Menu(run, "Refresh");
                // The restart keeps the same HOME, so the series saved before it still shows on
                // start+7.
                run.RestartDevice();
                run.ScreenUntil("tabs: *Messages");
                run.Do("tab Calendar");
                run.ScreenUntil("Meeting with Nordic Shipping");
                GoTo(run, start.AddDays(7));
                run.ScreenUntil("| Dock inspection");
            }
        }

        [Fact]
        public void AMonthlySeriesByDayNumberAndAYearlySeriesByNthWeekdayAreCreatedAndShowOnTheirDays()
        {
            using (DeviceRun run = new DeviceRun().StartServer().StartDevice().LogIn())
            {
                // The first day of next month; the first of the month after that is month.
                DateTime start = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1);
                DateTime month = start.AddMonths(1);
                // The first Tuesday is (2 - weekday + 7) % 7 days after the 1st, and one week more
                // gives the second. For a month that starts on a Thursday (4) this is 5 + 7 = 12
                // days, which is the 13th.
                DateTime secondTuesday = month.AddDays(((int)DayOfWeek.Tuesday - (int)month.DayOfWeek + 7) % 7 + 7);
                run.Do("tab Calendar");
                run.ScreenUntil("Meeting with Nordic Shipping");
                // Each subject gets its own recurrence branch, and the loop waits for the
                // subject's InsertCalendar from its own mark before the next one is created.
                foreach (string subject in new[] { "Fuel audit", "Crew review", "Deck round" })
                {
                    NewAllDaySeries(run, subject, start);
                    if (subject == "Fuel audit")
                    {
                        run.Do("tap Calendar_Editor_MonthlyButton");
                        run.Do("check monthly_Switch on");
                        // Day 10 of each month, which is start.AddDays(9).
                        run.Do("type day_edit 10");
                    }
                    else if (subject == "Deck round")
                    {
                        run.Do("tap Calendar_Editor_DailyButton");
                        run.Do("check Calendar_Editor_Daily_Repeat_Switch on");
                    }
                    else
                    {
                        run.Do("tap Calendar_Editor_YearlyButton");
                        run.Do("tap year_recOccurrence_DropdownArrow");
                        run.Do("menu Second");
                        run.Do("tap year_dayOfTheWeek_DropdownArrow");
                        run.Do("menu Tuesday");
                        run.Do("tap year_recMonth_DropdownArrow");
                        run.Do("menu " + month.ToString("MMMM", CultureInfo.InvariantCulture));
                    }
                    run.Do("tap Calendar_Editor_RecurringOccurrencesButton");
                    run.Do("type occ_Edit 3");
                    int mark = run.Output.Length;
                    run.Do("tap button_Save_CalendarEditorView_");
                    run.Do("tap alertNotificationFunction1");
                    run.ScreenUntil("fragments: CalendarFragment");
                    run.WaitFor("InsertCalendar(\"" + DeviceRun.DeviceIdOne + "\"", 30, mark);
                }

                // The 10th of the first and third month shows the monthly series, and the 10th of
                // the fourth month comes after its three occurrences.
                foreach (DateTime day in new[] { start.AddDays(9), start.AddMonths(2).AddDays(9) })
                {
                    GoTo(run, day);
                    run.ScreenUntil("| Fuel audit");
                }
                GoTo(run, start.AddMonths(3).AddDays(9));
                Assert.DoesNotContain("Fuel audit", run.Screen());
                GoTo(run, secondTuesday);
                string screen = run.ScreenUntil("| Crew review");
                // In month only the monthly series' 10th and the second Tuesday are marked. The
                // daily series (three days from start) falls in the month before. Distinct covers
                // a second Tuesday that lands on the 10th.
                Assert.Equal(new[] { 10, secondTuesday.Day }.Distinct().OrderBy(d => d).Select(d => d.ToString("00")), screen.Split("marked=")[1].Split(' ')[0].Split(','));
                Assert.DoesNotContain("[crash]", run.Output);
                JsonElement monthly = Calendar(run, "Fuel audit");
                // DOM 10 is the day typed and NumOcc 3 the count typed; the other fields hold the
                // stored codes of the monthly pattern.
                Assert.Equal(new[] { 3, 1, 10, 1, 3 }, new[] { "RP", "MR", "DOM", "RM", "NumOcc" }.Select(f => monthly.GetProperty(f).GetInt32()));
                JsonElement yearly = Calendar(run, "Crew review");
                // RMOY is the number of the month picked from the menu.
                Assert.Equal(new[] { 4, 2, 2, 3, month.Month }, new[] { "RP", "YR", "RO", "DOWT", "RMOY" }.Select(f => yearly.GetProperty(f).GetInt32()));
                JsonElement daily = Calendar(run, "Deck round");
                Assert.Equal(new[] { 1, 2 }, new[] { "RP", "DR" }.Select(f => daily.GetProperty(f).GetInt32()));
            }
        }
    }
}
