/*
 * Exercises the Config and Pendings tabs: the licence alert, loading the config, device settings
 * and URLs kept over a restart, the connection state for reachable and unreachable URLs and
 * offline, the error and info logs with their exports and clearing, and the queue of unsent
 * messages while the server is stopped. SendMessage is shared with other tests and leaves the app
 * on the Messages tab with one more queued message.
 */
using System.Linq;
using System.Text.Json;
using Xunit;

namespace SELDANOR.Tests
{
    /// <summary>The Config and Pendings tabs.</summary>
    public class ConfigJobTests
    {
        /// <summary>
        /// The alert text shown when the Config tab opens; the first test checks that it does not
        /// come back after Load Config in the same run.
        /// </summary>
        private const string Licence = "Your licence could not be verified!";

        // The licence alert, load config, sync now, the URLs and settings kept after a restart.
        [Fact]
        public void TheSettingsAndUrlsAreKeptAfterARestart_TheLicenceAlertShowsOnceARun()
        {
            using (DeviceRun run = new DeviceRun().StartServer().StartDevice().LogIn())
            {
                run.Do("tab Config");
                run.ScreenUntil(Licence);
                run.Do("button OK");
                Assert.Contains("Text_UserConfigResult_UUID_Result TextView \"" + DeviceRun.DeviceIdOne + "\"", run.Screen());
                Assert.Contains("Text_UserConfigResult_Version_Webservice_Result TextView \"Version 3\"", run.Screen());
                run.Do("tap ImageView_WebserviceInfo");
                Assert.Contains("Webservice Version 3", run.Screen());
                run.Do("button OK");

                run.Do("tap Button_Action_LoadConfig");
                // Load Config returns the app to the Messages tab, and the server sees the reload
                // as GetCountries.
                run.ScreenUntil("tabs: *Messages");
                run.WaitFor("[server] GetCountries", 30);
                run.Do("tab Config");
                Assert.DoesNotContain(Licence, run.Screen());
                run.Do("tap Button_Action_SynchronizeNow");
                run.WaitFor("[toast] Synchronisation started!", 30);

                run.Do("tap ImageView_Url2Edit");
                // The URL is typed with a trailing space, and after the restart the check below
                // expects it without the space.
                run.Do("type Rs_checkText http://127.0.0.1:1/ ");
                run.Do("button OK");
                run.Do("tap ImageView_DropDown_ComponentDialogDescriptionTextSelector_SyncIntervMessages");
                run.Do("menu Every 30 minutes");
                run.Do("tap ImageView_DropDown_ComponentDialogDescriptionTextSelector_SetMaxRecordsCalendar");
                run.Do("menu 25000");
                run.Do("check Switch_Toggle_ComponentDialogSwitch_SearchOnlyKeys on");
                run.Do("check Switch_Toggle_ComponentDialogSwitch_PresetSender off");

                // The multithreading switch asks first; Cancel keeps it, Close App ends the app.
                run.Do("check Switch_Toggle_ComponentDialogSwitch_MutliThreadingDatatransfer off");
                run.Do("button Cancel");
                Assert.Contains("Text_ComponentDialogSwitchStatus__MutliThreadingDatatransfer TextView \"Multithreading\"", run.Screen());
                // The second time the switch is turned off, the test picks Close App, which ends
                // the app; the exit is searched for from the mark.
                run.Do("check Switch_Toggle_ComponentDialogSwitch_MutliThreadingDatatransfer off");
                int closed = run.Output.Length;
                run.Do("button Close App");
                run.WaitFor("[exit]", 30, closed);

                run.RestartDevice();
                run.ScreenUntil("tabs: *Messages");
                run.Do("tab Config");
                string screen = run.ScreenUntil(Licence);
                Assert.Contains("TextView_URLText_ConfigMainView TextView \"" + run.Url + "\"", screen);
                Assert.Contains("TextView_URL2Text_ConfigMainView TextView \"http://127.0.0.1:1/\"", screen);
                Assert.Contains("Text_ComponentDialogDescriptionText_SyncIntervMessages TextView \"Every 30 minutes\"", screen);
                Assert.Contains("Text_ComponentDialogDescriptionText_SetMaxRecordsCalendar TextView \"25000\"", screen);
                Assert.Contains("Switch_Toggle_ComponentDialogSwitch_SearchOnlyKeys Switch [x]", screen);
                Assert.Contains("Switch_Toggle_ComponentDialogSwitch_PresetSender Switch [ ]", screen);
                // After the restart the switch shows Single Thread, so the change was kept though
                // the app was closed.
                Assert.Contains("Text_ComponentDialogSwitchStatus__MutliThreadingDatatransfer TextView \"Single Thread\"", screen);
                run.Do("button OK");

                run.Do("tab Pendings");
                run.Do("tab Exit");
                // No keeps the app running on the Pendings tab; Yes on the second try ends it.
                run.Do("button No");
                Assert.Contains("*Pendings", run.Screen());
                run.Do("tab Exit");
                int exit = run.Output.Length;
                run.Do("button Yes");
                run.WaitFor("[exit]", 30, exit);
            }
        }

        // The connection state with a URL that does not answer and offline; the error and info logs.
        [Fact]
        public void ConnectionStateAndTheLogs()
        {
            using (DeviceRun run = new DeviceRun().StartServer().StartDevice().LogIn())
            {
                run.Do("tab Config");
                run.ScreenUntil(Licence);
                run.Do("button OK");
                run.Do("check Switch_Toggle_ComponentDialogSwitch_CreateInfoLogs on");
                run.Do("check Switch_Toggle_ComponentDialogSwitch_CreateErrorLogs on");
                run.Do("tap ImageView_Url2Edit");
                run.Do("type Rs_checkText http://127.0.0.1:1/");
                run.Do("button OK");
                run.Do("tap Button_Action_ConnectionInfo");
                // The primary URL is the running server and the secondary points to a port that
                // does not answer, so only the primary probe succeeds.
                string screen = run.ScreenUntil("config_switch_has_permission_on_webserver Switch [x]");
                Assert.Contains("config_switch_is_online Switch [x]", screen);
                Assert.Contains("config_switch_is_connected_to_prim_webserver Switch [x]", screen);
                Assert.Contains("config_switch_is_connected_to_sec_webserver Switch [ ]", screen);
                run.Do("back");
                run.Do("tap ImageView_UrlEdit");
                // Once the primary URL also points to a port that does not answer, the permission
                // and primary switches turn off.
                run.Do("type Rs_checkText http://127.0.0.1:2/");
                run.Do("button OK");
                run.Do("tap Button_Action_ConnectionInfo");
                run.ScreenUntil("config_switch_has_permission_on_webserver Switch [ ]");
                Assert.Contains("config_switch_is_connected_to_prim_webserver Switch [ ]", run.Screen());
                run.Do("back");

                // The error log holds the failed probes.
                run.Do("tap Button_Action_ErrorLog");
                // The failed probes are written to the error log, which was switched on above.
                run.ScreenUntil("IsConnectedWithPrimaryURL: Connection refused");
                run.Do("pick config_gridView_logs 0");
                Assert.Contains("messageDescription_TextView TextView \"Error in", run.Screen());
                run.Do("button OK");
                run.Do("tap config_button_export_errors");
                run.Do("button Open with ..");
                Assert.Contains("[intent] android.intent.action.CHOOSER android.intent.extra.INTENT={android.intent.action.VIEW content://SELDANOR.MobileApps.fileprovider/external_files/Download/", run.Output);
                run.Do("tap config_button_export_errors");
                run.Do("button Send as message");
                screen = run.ScreenUntil("*Editor");
                // Send as message opens the Editor with the exported error log attached.
                Assert.Contains("rrorLog.txt\"", screen);
                run.Do("tab Config");
                run.Do("tap Button_Action_ErrorLog");
                run.ScreenUntil("config_gridView_logs GridView (");
                run.Do("tap config_button_clear");
                Assert.Contains("Delete all ErrorLogs?", run.Screen());
                run.Do("tap button_conf_yes");
                run.ScreenUntil("config_gridView_logs GridView (0 items)");
                run.Do("tap config_button_export_errors");
                Assert.Contains("Error logs are empty.", run.Screen());
                run.Do("button OK");
                run.Do("back");

                run.Do("tap Button_Action_InfoLog");
                run.ScreenUntil("Transfer Queue Timer");
                run.Do("tap Button_Menu_Export_ConfigLogView");
                run.Do("button Open with ..");
                Assert.Contains("/Download/InfoLog.txt text/plain}", run.Output);
                run.Do("tap Button_Menu_Clear_ConfigLogView");
                Assert.Contains("Delete all InfoLogs?", run.Screen());
                run.Do("tap Button_Yes_YesNoCancelView");
                run.ScreenUntil("GridView_Logs_ConfigLogView GridView (0 items)");
                run.Do("tap Button_Menu_Export_ConfigLogView");
                Assert.Contains("Information logs are empty.", run.Screen());
                run.Do("button OK");

                // Restarted without a network, the device reports itself offline, and every server
                // switch stays off.
                run.RestartDevice(offline: true);
                run.Do("tab Config");
                run.Do("tap Button_Action_ConnectionInfo");
                screen = run.ScreenUntil("config_switch_is_online Switch [ ]");
                Assert.Contains("config_switch_is_connected_to_prim_webserver Switch [ ]", screen);
                Assert.Contains("config_switch_has_permission_on_webserver Switch [ ]", screen);
            }
        }

        /// <summary>Sends a message to a manual address from the Editor (the Pendings and housekeeping jobs queue it).</summary>
        internal static void SendMessage(DeviceRun run, string subject)
        {
            // The Manual button lets an address be typed instead of picked from the address list.
            run.Do("tab Editor");
            run.Do("tap button_SelectExtra_EditorView");
            run.Do("button Manual");
            run.Do("type editText_mail_Recordinsert someone@example.org");
            run.Do("tap button_ok_Recordinsert");
            run.Do("type editText_subject_EditorView " + subject);
            run.Do("type editText_message_EditorView Hello");
            run.Do("tap button_SelectAction_EditorView");
            run.Do("button Yes");
            // The send returns to the Messages tab; the message waits in the queue until it is
            // sent.
            run.ScreenUntil("tabs: *Messages");
        }

        // The queue while the server is stopped, delete one and all, retry a failed entry once it is back.
        [Fact]
        public void PendingsWaitForTheServer_AFailedOneIsRetried()
        {
            using (DeviceRun run = new DeviceRun().StartServer().StartDevice().LogIn())
            {
                // With the server stopped, every message sent stays in the Pendings queue.
                run.StopServer();
                SendMessage(run, "First while stopped");
                run.Do("tab Pendings");
                run.ScreenUntil("1 pending(s)");
                run.Do("pick UI_GridView_ShowPending_PendingView 0");
                run.Do("button Delete");
                run.Do("tap UI_Button_Yes_YesNoCancel");
                run.ScreenUntil("UI_GridView_ShowPending_PendingView GridView (0 items)");

                SendMessage(run, "Second while stopped");
                SendMessage(run, "Third while stopped");
                run.Do("tab Pendings");
                run.ScreenUntil("2 pending(s)");
                run.Do("button Delete all");
                run.Do("button Yes");
                Assert.Contains("\"0 pending(s)\"", run.ScreenUntil("UI_GridView_ShowPending_PendingView GridView (0 items)"));

                // Four failed tries mark the entry Failed; each "Synchronize now" starts one.
                SendMessage(run, "Retried after the restart");
                string screen = string.Empty;
                // At most 12 syncs. The loop ends as soon as the entry shows as Failed, and each
                // round waits for its own toast from its mark.
                for (int i = 0; i < 12 && !screen.Contains("| Failed"); i++)
                {
                    run.Do("tab Config");
                    int start = run.Output.Length;
                    run.Do("tap Button_Action_SynchronizeNow");
                    run.WaitFor("[toast] Synchronisation started!", 30, start);
                    run.Do("tab Pendings");
                    screen = run.Screen();
                }
                Assert.Contains("| Failed", screen);

                run.RestartServer();
                run.Do("pick UI_GridView_ShowPending_PendingView 0");
                // Retry sets the failed entry back to Pending, and the next sync sends it to the
                // restarted server.
                run.Do("button Retry");
                run.Do("tap UI_Button_Yes_YesNoCancel");
                run.ScreenUntil("| Pending");
                run.Do("tab Config");
                run.Do("tap Button_Action_SynchronizeNow");
                run.WaitFor("[server] SendMessageExtV2", 30);
                run.Do("tab Pendings");
                // The list is read again on a pull-down, once the sent entry has left the queue.
                for (int i = 0; i < 60 && !screen.Contains("UI_GridView_ShowPending_PendingView GridView (0 items)"); i++)
                {
                    run.Do("refresh UI_SwipeRefreshLayout_ShowMessagesPendingView");
                    screen = run.Screen();
                }
                Assert.Contains("UI_GridView_ShowPending_PendingView GridView (0 items)", screen);
                // The server store holds the retried message and none of the messages deleted from
                // the queue.
                Assert.Contains("Retried after the restart", run.Store().ToString());
                Assert.DoesNotContain("while stopped", run.Store().ToString());
            }
        }
    }
}
