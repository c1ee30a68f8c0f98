/*
 * Drives the app through its Bot tab, through a tap on a received-messages notification and
 * through the info log's "Open with" export, with each test in its own DeviceRun against a server
 * stub. The Bot tests check the chat page online, the alert offline after a restart on the same
 * HOME, and the alert when the seeded server reports a version below 2.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace SELDANOR.Tests
{
    /// <summary>The Bot tab, opening the app from a notification, sharing a file with another app.</summary>
    public class BotJobTests
    {
        /// <summary>
        /// The WebView line the screen shows once the chat page is loaded; it carries DeviceIdOne,
        /// the device every test here logs in with.
        /// </summary>
        private const string ChatPage = "- WebView url=http://bot.office.example/webchat?channel=mobile&userid=" + DeviceRun.DeviceIdOne + " js";

        [Fact]
        public void BotTabShowsTheChatPageOfTheDevice_OfflineItAlerts()
        {
            using (DeviceRun run = new DeviceRun().StartServer().StartDevice().LogIn())
            {
                // The messages come after the web-service version is known.
                run.ScreenUntil("Crew change in Rotterdam");
                run.Do("tab Bot");
                string screen = run.ScreenUntil(ChatPage);
                // The asterisk marks the selected tab, so this proves the Bot tab is the current
                // one.
                Assert.Contains("tabs: Messages | Addresses | Calendar | Editor | Filing | Storage | Drafts | *Bot", screen);
                Assert.DoesNotContain("dialog:", screen);

                // The Config tab keeps the device settings (with the version) when it is left.
                run.Do("tab Config");
                run.ScreenUntil("Text_UserConfigResult_Version_Webservice_Result TextView \"Version 3\"");
                run.Do("tab Messages");
                // The pause sits between leaving Config and quitting, so the device settings are
                // stored before the offline start below reads them.
                run.Do("wait 1");
                run.Do("quit");

                // The same run starts the device again without a network; the stored settings are
                // still there, and the Bot tab alerts instead of opening the page.
                run.StartDevice(offline: true);
                run.Do("tab Bot");
                screen = run.ScreenUntil("You cannot use Bot service.\\nNetwork is not connected!");
                Assert.Contains("BotWebViewLayout LinearLayout", screen);
                Assert.DoesNotContain("userid=", screen);
                Assert.DoesNotContain("[crash]", run.Output);
            }
        }

        [Fact]
        public void BotTabOnAServerBelowVersion2Alerts()
        {
            using (DeviceRun run = new DeviceRun())
            {
                string seed = Path.Combine(run.Home, "seed.json");
                // The seed is copied into the run's HOME with its version changed from 3 to 1. The
                // Replace needs the exact text "Version": 3, since otherwise the server still
                // reports 3 and the wait below times out.
                File.WriteAllText(seed, File.ReadAllText(Path.Combine(DeviceRun.Root, "stubs", "Server", "seed.json")).Replace("\"Version\": 3", "\"Version\": 1"));
                run.StartServer(seed).StartDevice().LogIn();
                run.ScreenUntil("Crew change in Rotterdam");

                run.Do("tab Bot");
                string screen = run.ScreenUntil("the required version of the System5 Webservice (Version 2) is not installed");
                Assert.DoesNotContain("- WebView", screen);
            }
        }

        [Fact]
        public void ANewMessagesNotificationOpensTheMessagesTab()
        {
            using (DeviceRun run = new DeviceRun().StartServer().StartDevice().LogIn())
            {
                run.ScreenUntil("System5Mobile: 4 message(s) received");
                run.Do("tab Addresses");
                string screen = run.Screen();
                Assert.Contains("*Addresses", screen);

                // The addresses and calendar entries received have their own notifications beside it.
                run.Do("notification " + screen.Split(": System5Mobile: 4 message(s) received")[0].Split("notification ").Last());
                screen = run.Screen();
                Assert.Contains("MainActivity fragments: MessageFragment", screen);
                Assert.Contains("tabs: *Messages | Addresses", screen);
                Assert.Contains("Crew change in Rotterdam", screen);
                Assert.DoesNotContain("[crash]", run.Output);
            }
        }

        [Fact]
        public void InfoLogOpenWithWritesToDownloadsAndOffersAChooser()
        {
            using (DeviceRun run = new DeviceRun().StartServer().StartDevice().LogIn())
            {
                run.Do("tab Config");
                run.ScreenUntil("Your licence could not be verified!");
                run.Do("button OK");
                run.Do("check Switch_Toggle_ComponentDialogSwitch_CreateInfoLogs on");
                run.Do("tap Button_Action_SynchronizeNow");
                run.Do("tap Button_Action_InfoLog");
                // Up to 40 pull-downs give the sync time to write its timer entries into the info
                // log before it is exported.
                for (int i = 0; i < 40 && !run.Screen().Contains("Timer No."); i++)
                {
                    run.Do("refresh SwipeRefreshLayout_Logs_ConfigLogView");
                }

                run.Do("tap Button_Menu_Export_ConfigLogView");
                // Do returns the output of this one step, so the chooser intent is checked only
                // from this tap.
                string done = run.Do("button Open with ..");
                Assert.Contains("[intent] android.intent.action.CHOOSER android.intent.extra.INTENT={android.intent.action.VIEW content://SELDANOR.MobileApps.fileprovider/external_files/Download/InfoLog.txt text/plain} android.intent.extra.TITLE=Select App", done);
                string file = File.ReadAllText(Path.Combine(run.Home, "storage", "emulated", "0", "Download", "InfoLog.txt"));
                Assert.Contains("UTC; ", file);
                Assert.Contains("Timer No.", file);
            }
        }
    }
}
