using System;
using System.Globalization;
using System.IO;
using System.Threading;
using SELDANOR.MobileApps.AndroidWCFService;
using SQLite;
using Xunit;

namespace SELDANOR.Tests
{
    /// <summary>The service's own jobs: upload and trimming, deletions from the server, the weekly config reload.</summary>
    public class HousekeepingJobTests
    {
        // A message, an address and a calendar entry the other user deletes on the server leave this device's lists.
        [Fact]
        public void WhatTheOtherUserDeletesOnTheServerVanishesFromTheLists()
        {
            using (DeviceRun run = new DeviceRun())
            {
                // Bernd may delete in the Operations book here, so a message there can leave it.
                string seed = Path.Combine(run.Home, "seed.json");
                File.WriteAllText(seed, File.ReadAllText(Path.Combine(DeviceRun.Root, "stubs", "Server", "seed.json"))
                    .Replace("\"Name\": \"Operations\", \"AllowEdit\": true, \"AllowInsert\": true, \"AllowDelete\": false", "\"Name\": \"Operations\", \"AllowEdit\": true, \"AllowInsert\": true, \"AllowDelete\": true"));
                run.StartServer(seed).StartDevice().LogIn();
                run.Do("tap button_selectBook_MessageMainView");
                run.Do("menu Operations");
                run.ScreenUntil("Berth confirmation MV Nordwind");
                run.Do("tab Addresses");
                run.ScreenUntil("Lars Holm");
                run.Do("tab Calendar");
                run.Do("tap Button_SelectBook_CalendarMainView");
                run.Do("menu Team calendar");
                DateTime monday = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));
                run.Do("pick CalendarLayoutView " + monday.ToString("yyyy-MM-dd"));
                run.ScreenUntil(DeviceRun.Time(9, 0) + " - " + DeviceRun.Time(9, 30) + " | Weekly operations meeting");

                BasicHttpBinding_IService bernd = new BasicHttpBinding_IService { Url = run.Url };
                Assert.True(bernd.DeleteObject(DeviceRun.DeviceIdTwo, new Guid("60000000-0000-0000-0000-000000000002"), new Guid("20000000-0000-0000-0000-000000000003"), 1));
                Assert.True(bernd.DeleteObject(DeviceRun.DeviceIdTwo, new Guid("70000000-0000-0000-0000-000000000002"), new Guid("21000000-0000-0000-0000-000000000001"), 2));
                Assert.True(bernd.DeleteObject(DeviceRun.DeviceIdTwo, new Guid("80000000-0000-0000-0000-000000000002"), new Guid("22000000-0000-0000-0000-000000000001"), 33));

                // "Synchronize now" starts the deleted-objects timer at once.
                run.Do("tab Config");
                run.Do("button OK");
                int start = run.Output.Length;
                run.Do("tap Button_Action_SynchronizeNow");
                run.WaitFor("[server] GetDeletedObjects(\"" + DeviceRun.DeviceIdOne + "\", 20, True) -> [3]", 30, start);
                // The calendar entry comes last; the lists are drawn anew when their tab is selected.
                run.Do("tab Calendar");
                string screen = run.Screen();
                for (int i = 0; i < 20 && screen.Contains("Weekly operations meeting"); i++, Thread.Sleep(250))
                {
                    run.Do("tab Config");
                    run.Do("tab Calendar");
                    screen = run.Screen();
                }
                Assert.Contains("selected=" + monday.ToString("yyyy-MM-dd"), screen);
                Assert.Contains("Button_SelectBook_CalendarMainView Button \"Team calendar\"", screen);
                Assert.DoesNotContain("Weekly operations meeting", screen);
                run.Do("tab Addresses");
                screen = run.Screen();
                Assert.Contains("0: Nordic Shipping Ltd | NORDIC", screen);
                Assert.DoesNotContain("Lars Holm", screen);
                run.Do("tab Messages");
                screen = run.Screen();
                Assert.Contains("Button \"Operations\"", screen);
                Assert.Contains("Charter renewal MV Polaris", screen);
                Assert.DoesNotContain("Berth confirmation MV Nordwind", screen);
                Assert.DoesNotContain("E/System5", run.Output);
            }
        }

        private static void Exit(DeviceRun run)
        {
            run.Do("tab Exit");
            int start = run.Output.Length;
            run.Do("button Yes");
            run.WaitFor("[exit]", 30, start);
        }

        // A restart within the week keeps the stored config; once the stored load date is over a week old it is reloaded.
        [Fact]
        public void TheConfigIsReloadedFromTheServerOnceItsLoadDateIsAWeekOld()
        {
            using (DeviceRun run = new DeviceRun().StartServer().StartDevice().LogIn())
            {
                string database = Path.Combine(run.Home, "Documents", "System5App.db3");
                run.WaitFor("[server] GetCountries", 30);
                Exit(run);
                int start = run.Output.Length;
                run.RestartDevice();
                run.WaitFor("[server] AddressUpdate", 30, start);
                Assert.DoesNotContain("[server] GetGlobalConfig", run.Output.Substring(start));
                Exit(run);

                using (SQLiteConnection db = new SQLiteConnection(database))
                {
                    Assert.Equal(DateTime.Today, db.ExecuteScalar<DateTime>("SELECT LastSavedLoadConfigDate FROM SystemMembersOnDB").Date);
                    Assert.Equal(1, db.Execute("UPDATE SystemMembersOnDB SET LastSavedLoadConfigDate = ?", DateTime.Now.AddDays(-8)));
                }
                start = run.Output.Length;
                run.RestartDevice();
                run.WaitFor("[server] GetGlobalConfig(\"" + DeviceRun.DeviceIdOne + "\")", 30, start);
                run.WaitFor("[server] GetCountries", 30, start);
                run.ScreenUntil("tabs: *Messages");
                using (SQLiteConnection db = new SQLiteConnection(database))
                {
                    Assert.Equal(DateTime.Today, db.ExecuteScalar<DateTime>("SELECT LastSavedLoadConfigDate FROM SystemMembersOnDB").Date);
                }
                Assert.DoesNotContain("E/System5", run.Output);
            }
        }

        // Each "Synchronize now" runs the transfer queue timer once; until the screen of the tab shows the text.
        private static string SynchronizeUntil(DeviceRun run, string tab, string text)
        {
            string screen = string.Empty;
            for (int i = 0; i < 14 && !screen.Contains(text); i++)
            {
                run.Do("tab Config");
                int start = run.Output.Length;
                run.Do("tap Button_Action_SynchronizeNow");
                run.WaitFor("[toast] Synchronisation started!", 30, start);
                run.Do("tab " + tab);
                screen = run.Screen();
            }
            Assert.Contains(text, screen);
            return screen;
        }

        // A pending entry colours the task bar's state orange, green again once it has failed; a queue row older than a day is trimmed.
        [Fact]
        public void PendingsColourTheTaskBar_QueueRowsOlderThanADayAreTrimmed()
        {
            using (DeviceRun run = new DeviceRun().StartServer().StartDevice().LogIn())
            {
                run.StopServer();
                ConfigJobTests.SendMessage(run, "Older than a day");
                SynchronizeUntil(run, "Pendings", "textView_state_MainTaskBar TextView \"\" fg=#FFA500");
                Assert.Contains("textView_iconDescription_MainTaskBar TextView \"Pendings\"", run.Screen());
                SynchronizeUntil(run, "Pendings", "| Failed");
                SynchronizeUntil(run, "Pendings", "textView_state_MainTaskBar TextView \"\" fg=#00FF00");

                // A failed row is no longer read or written by the queue timer, so its date can be aged under the running app.
                using (SQLiteConnection db = new SQLiteConnection(Path.Combine(run.Home, "Documents", "System5App.db3")))
                {
                    Assert.Equal(1, db.Execute("UPDATE SystemTransferQueue SET Date = ?", DateTime.Now.AddDays(-2)));
                }
                ConfigJobTests.SendMessage(run, "Sent today");
                run.Do("tab Pendings");
                run.ScreenUntil("2 pending(s)");
                string screen = SynchronizeUntil(run, "Pendings", "UI_GridView_ShowPending_PendingView GridView (1 item)");
                Assert.Contains("0: " + DateTime.Today.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) + " | ", screen);
                Assert.Contains("1 pending(s)", screen);
            }
        }
    }
}
