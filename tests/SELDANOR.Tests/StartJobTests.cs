/*
 * Drives the app on a device run against the server with text commands and checks the screen dumps
 * it returns. The StartJobTests each start their own server and device. One checks the login form
 * of a fresh device and the exit dialog. The other checks that a wrong device ID or an unreachable
 * URL keeps the login tab, and that a real login opens the module tabs. The ReceiveJobTests share
 * one logged-in run through a class fixture. Each opens one module tab, waits for seeded data on
 * screen, then waits for the server's queue for the device to empty.
 */
using System.Linq;
using System.Text.Json;
using Xunit;

namespace SELDANOR.Tests
{
    /// <summary>The start of the app on a fresh device, the login.</summary>
    public class StartJobTests
    {
        [Fact]
        public void AFreshDeviceShowsTheLoginAndExitAsksFirst()
        {
            // The using block disposes the run at the end, also when an assert throws.
            using (DeviceRun run = new DeviceRun().StartServer().StartDevice())
            {
                string screen = run.Screen();
                Assert.Contains("tabs: *LogIn | Exit", screen);
                // The device ID field starts filled with the default device ID, while the primary
                // URL field starts empty.
                Assert.Contains("editText_deviceId_LoginView EditText \"" + DeviceRun.DeviceIdOne + "\"", screen);
                Assert.Contains("editText_primaryUrl_LoginView EditText \"\"", screen);
                Assert.Contains("editText_alternativeUrlEditText_LoginView EditText", screen);

                // Connecting with no URL flashes the URL field red.
                run.Do("tap button_WebserviceConnect_LoginView");
                run.ScreenUntil("editText_primaryUrl_LoginView EditText \"\" bg=#FF0000", 5);

                run.Do("tab Exit");
                Assert.Contains("Are you sure you want end the application?", run.Screen());
                run.Do("button No");
                screen = run.Screen();
                Assert.Contains("tabs: *LogIn | Exit", screen);
                Assert.DoesNotContain("dialog:", screen);
                // Output holds the device log. An error line or a crash marker there fails the
                // test even when the screen looks right.
                Assert.DoesNotContain("E/System5", run.Output);
                Assert.DoesNotContain("[crash]", run.Output);
            }
        }

        [Fact]
        public void LoginShowsTheModuleTabs_AWrongDeviceOrUrlKeepsTheLoginTab()
        {
            // The server does not know this device ID, so the first connect is refused even though
            // the URL is right.
            using (DeviceRun run = new DeviceRun().StartServer().StartDevice("358240059999999"))
            {
                run.Do("type editText_primaryUrl_LoginView " + run.Url);
                run.Do("tap button_WebserviceConnect_LoginView");
                run.ScreenUntil("You don't have permissions, your Webservice-URL is wrong");
                run.Do("button OK");

                run.Do("type editText_deviceId_LoginView " + DeviceRun.DeviceIdOne);
                // Nothing is expected to answer on port 1 of the loopback address, so this connect
                // fails with the same message, this time with a known device.
                run.Do("type editText_primaryUrl_LoginView http://127.0.0.1:1/");
                run.Do("tap button_WebserviceConnect_LoginView");
                string screen = run.ScreenUntil("You don't have permissions, your Webservice-URL is wrong");
                Assert.Contains("tabs: *LogIn | Exit", screen);
                run.Do("button OK");

                run.LogIn();
                Assert.Contains("tabs: *Messages | Addresses | Calendar | Editor | Filing | Storage | Drafts | Bot | Pendings | Config | Exit", run.Screen());
            }
        }
    }

    /// <summary>After the login the service receives the seeded data and confirms it.</summary>
    public class ReceiveJobTests : IClassFixture<ReceiveJobTests.LoggedIn>
    {
        /// <summary>
        /// xUnit builds this once for the class and disposes it after its last test, so the three
        /// tests share one run and one login.
        /// </summary>
        public class LoggedIn : System.IDisposable
        {
            public DeviceRun Run { get; } = new DeviceRun().StartServer().StartDevice().LogIn();

            public void Dispose()
            {
                Run.Dispose();
            }
        }

        private readonly DeviceRun run;

        public ReceiveJobTests(LoggedIn loggedIn)
        {
            run = loggedIn.Run;
        }

        /// <summary>
        /// Polls the server store up to 40 times, 250 ms apart (about 10 seconds), until the
        /// device's queue is empty. The final assert then fails with the remaining count if it
        /// never empties.
        /// </summary>
        private void AssertConfirmed(string queue)
        {
            for (int i = 0; i < 40 && run.Store().GetProperty("Devices").GetProperty(DeviceRun.DeviceIdOne).GetProperty(queue).GetArrayLength() > 0; i++)
            {
                System.Threading.Thread.Sleep(250);
            }
            Assert.Equal(0, run.Store().GetProperty("Devices").GetProperty(DeviceRun.DeviceIdOne).GetProperty(queue).GetArrayLength());
        }

        [Fact]
        public void MessagesArriveAndAreConfirmed()
        {
            run.Do("tab Messages");
            run.ScreenUntil("Crew change in Rotterdam");
            AssertConfirmed("Messages");
        }

        [Fact]
        public void AddressesArriveAndAreConfirmed()
        {
            run.Do("tab Addresses");
            run.ScreenUntil("Nordic Shipping Ltd");
            AssertConfirmed("Addresses");
        }

        [Fact]
        public void AppointmentsArriveAndAreConfirmed()
        {
            run.Do("tab Calendar");
            run.ScreenUntil("Meeting with Nordic Shipping");
            AssertConfirmed("Calendars");
        }
    }
}
