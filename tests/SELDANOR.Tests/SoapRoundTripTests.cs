/*
 * Starts the server and points the app's SOAP proxy at it. Sends a new message from the first
 * device, reads it back on a second device through MsgUpdateV2, and checks that an unknown device
 * ID is answered with a SOAP fault.
 */
using System;
using System.Web.Services.Protocols;
using SELDANOR.MobileApps.AndroidWCFService;
using Xunit;

namespace SELDANOR.Tests
{
    /// <summary>The app's own proxy against the server stand-in: SOAP 1.1 both ways.</summary>
    public class SoapRoundTripTests
    {
        // The second user of the server's seed and his device.
        private static readonly Guid Bernd = new Guid("10000000-0000-0000-0000-000000000002");
        private const string BerndsDevice = "358240051111111";

        [Fact]
        public void ProxySendsAMessageReadsItBackAndGetsTheFault()
        {
            using (DeviceRun run = new DeviceRun().StartServer())
            {
                // The service path is appended to the server's base URL. Timeout is in
                // milliseconds, so this allows 30 seconds.
                BasicHttpBinding_IService proxy = new BasicHttpBinding_IService { Url = run.Url + "Service.svc", UseDefaultCredentials = true, Timeout = 30 * 1000 };
                NewMessage message = new NewMessage
                {
                    ID = Guid.NewGuid(), Subject = "ETA Rotterdam", Text = "Arriving 18:00", Address = "anna.berg@office.example",
                    NewRcpt = new[] { new NewMessageRcpt { ID = Guid.NewGuid(), Name = "Bernd Klein", Address = "bernd.klein@office.example", RcptID = Bernd } },
                    NewAttachInfo = new NewMessageAttachInfo[0], NewAttachments = new NewMessageAttach[0],
                };

                Assert.Equal(1, proxy.SendMessageExtV2(DeviceRun.DeviceIdOne, message));

                // Only the sent message is picked out by its ID, so other messages in the same
                // update do not affect the test.
                Message received = Assert.Single(proxy.MsgUpdateV2(BerndsDevice, 100, false, false, false), m => m.ID == message.ID);
                Assert.Equal(("ETA Rotterdam", "Arriving 18:00"), (received.Subject, received.Text));
                Assert.Equal(("Bernd Klein", Bernd), (Assert.Single(received.Rcpt).Name, received.Rcpt[0].RcptID));

                // An unknown device ID comes back as a SoapException whose fault code is Client
                // and whose message names the ID.
                SoapException fault = Assert.Throws<SoapException>(() => proxy.GetCountries("DEV-NOBODY"));
                Assert.Equal("Client", fault.Code.Name);
                Assert.Contains("DEV-NOBODY", fault.Message);
            }
        }
    }
}
