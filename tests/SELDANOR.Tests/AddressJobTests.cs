/*
 * Tests the Addresses tab end to end by starting a server and a logged-in device, driving the app
 * with text commands through Do, and then checking the screen text, the device output and the
 * server's stored JSON. Each test starts from OnAddresses and disposes its DeviceRun when its
 * using block ends. The Address and Queue helpers read the server side through Store. The
 * BasicHttpBinding_IService proxy acts for the second device, so changes are checked in both
 * directions. Server writes lag behind the UI, so checks against the store poll in short sleeps
 * before they assert.
 */
using System;
using System.Linq;
using System.Text.Json;
using SELDANOR.MobileApps.AndroidWCFService;
using Xunit;

namespace SELDANOR.Tests
{
    /// <summary>The Addresses tab: browse, open, create, edit, delete, the company tree and the background receive.</summary>
    public class AddressJobTests
    {
        /// <summary>
        /// ID of the seeded company with key NORDIC, used as both root and parent of the address
        /// inserted for the second device.
        /// </summary>
        private const string Nordic = "70000000-0000-0000-0000-000000000001";
        /// <summary>
        /// ID of the seeded HOLM person, matched against the ObjectID entries of the second
        /// device's Deleted queue.
        /// </summary>
        private const string Holm = "70000000-0000-0000-0000-000000000002";

        /// <summary>
        /// Shared start for every test: it starts the server and device, logs in, opens the
        /// Addresses tab and waits until the default book's first grid row is shown, so the grid is
        /// filled before the test begins.
        /// </summary>
        private static DeviceRun OnAddresses()
        {
            DeviceRun run = new DeviceRun().StartServer().StartDevice().LogIn();
            run.Do("tab Addresses");
            run.ScreenUntil("1: Nordic Shipping Ltd | NORDIC");
            return run;
        }

        private static JsonElement Address(DeviceRun run, string key)
        {
            // When no address has the key, FirstOrDefault returns default(JsonElement), whose
            // ValueKind is Undefined. The polling loops below rely on this to mean that the
            // address is not stored (yet, or any more).
            return run.Store().GetProperty("Addresses").EnumerateArray().FirstOrDefault(a => a.GetProperty("Key").GetString() == key);
        }

        private static JsonElement Queue(DeviceRun run, string deviceId, string name)
        {
            // Reads one named per-device collection from the stored Devices object, keyed by
            // device ID, such as the pending "Addresses" or "Deleted" entries.
            return run.Store().GetProperty("Devices").GetProperty(deviceId).GetProperty(name);
        }

        private static void Save(DeviceRun run)
        {
            // The output length before the tap is passed to WaitFor, so a save toast written
            // earlier in the run is not meant to satisfy this wait.
            int start = run.Output.Length;
            run.Do("tap button_Save_AddrDetailsView");
            // Saving asks for confirmation, and only the Yes answer leads to the save toast that
            // is waited for with a timeout of 10.
            run.Do("tap button_Yes_DialogYesNoCancel_");
            run.WaitFor("[toast] Address is saved!", 10, start);
        }

        [Fact]
        public void TheGridOfTheBookSwitchesBooksSearchesGoesToTheLastAndRefreshes()
        {
            using (DeviceRun run = OnAddresses())
            {
                // The default book holds two addresses, and with no search the filtered count
                // reads 0.
                Assert.Contains("All: 2     Filtered: 0", run.Screen());

                run.Do("tap Button_SelectBook_AddressMainView");
                run.Do("menu Port directory");
                string screen = run.Screen();
                Assert.Contains("Button_SelectBook_AddressMainView Button \"Port directory\"", screen);
                Assert.Contains("0: Port Authority Hamburg | HPA", screen);
                // The port directory book holds a single address, shown at grid position 0.
                Assert.Contains("All: 1     Filtered: 0", screen);

                run.Do("tap Button_SelectBook_AddressMainView");
                run.Do("menu Company contacts");
                run.Do("tap Button_MagnifyingGlass_AddressMainView");
                run.Do("type EditText_SearchAddresses_AddressMainView hol");
                // The search "hol" leaves 1 of the 2 entries. The "xyzzy" search below leaves 0
                // items, and Filtered then reads 0, the same value shown with no search at all.
                screen = run.ScreenUntil("All: 2     Filtered: 1");
                Assert.Contains("ShowAddrGridView GridView (1 item)", screen);
                Assert.Contains("0: Lars Holm | Holm, Lars", screen);
                run.Do("type EditText_SearchAddresses_AddressMainView xyzzy");
                Assert.Contains("All: 2     Filtered: 0", run.ScreenUntil("ShowAddrGridView GridView (0 items)"));
                // Emptying the field by typing shows the whole book again.
                run.Do("type EditText_SearchAddresses_AddressMainView");
                run.ScreenUntil("ShowAddrGridView GridView (2 items)");

                // Closes the search bar before opening the menu. Its button ID belongs to the
                // message view, but the test uses it here on the Addresses tab.
                run.Do("tap Button_BackSearchBar_MessageMainView");
                run.Do("tap Button_Menu_AddressMainView");
                Assert.Contains("popup: New Address | Go to First | Go to Last", run.Screen());
                run.Do("menu Go to Last");
                // The offset is taken before the refresh so that only a completion toast from this
                // refresh is waited for, with a timeout of 30.
                int start = run.Output.Length;
                run.Do("refresh SwipeRefreshLayout_ShowAddresses_AddressMainView");
                run.WaitFor("[toast] Synchronisation is complete", 30, start);
                screen = run.Screen();
                Assert.Contains("ShowAddrGridView GridView (2 items)", screen);
                Assert.Contains("All: 2     Filtered: 0", screen);
                // Every test ends by checking that this marker never appeared in the device
                // output.
                Assert.DoesNotContain("E/System5", run.Output);
            }
        }

        [Fact]
        public void OpenStepCallTextMailAndTheCompanyTree()
        {
            using (DeviceRun run = OnAddresses())
            {
                // Position 0 of the default book's grid is the HOLM person, as the last-name field
                // shows.
                run.Do("pick ShowAddrGridView 0");
                string screen = run.Screen();
                Assert.Contains("edittext_LastName_AddrDetailsView_ EditText \"Holm\"", screen);
                Assert.Contains("\"Mobile: +47 91234567\"", screen);

                // The mobile number: call and SMS, the prefix from its country.
                run.Do("tap @ic_dialog_call#1");
                // The confirmation shows the full number with its +47 prefix before any call
                // intent is sent. The intent appears in the output only after OK.
                Assert.Contains("alertNotificationBodyText TextView \"+47 91234567\"", run.Screen());
                run.Do("button OK");
                Assert.Contains("[intent] android.intent.action.CALL tel:+47 91234567", run.Output);
                run.Do("tap @ic_dialog_mail#2");
                run.Do("button OK");
                Assert.Contains("[intent] android.intent.action.SENDTO smsto:+47 91234567", run.Output);

                // Next moves to the neighbouring address, the company with its switchboard number.
                // Back returns to the person, so the two buttons walk the grid order.
                run.Do("tap button_Next_AddrDetailsView");
                Assert.Contains("\"Switchboard: +47 22 123456\"", run.Screen());
                Assert.DoesNotContain("\"Holm\"", run.Screen());
                run.Do("tap button_Back_AddrDetailsView");
                Assert.Contains("edittext_LastName_AddrDetailsView_ EditText \"Holm\"", run.Screen());

                run.Do("tap button_Menu_AddrDetailsView");
                run.Do("menu Company Structure");
                screen = run.Screen();
                Assert.Contains("fragments: AddressTreeViewFragment", screen);
                Assert.Contains("TextView \"Nordic Shipping Ltd\"", screen);
                // Opening the person from the company tree shows the details with the key field
                // disabled and without the Next button, since there is no grid order to walk from
                // there.
                run.Do("tap =Holm, Lars");
                screen = run.Screen();
                Assert.Contains("fragments: AddressDetailsFragment", screen);
                Assert.Contains("edittext_Key_AddrDetailsView_ EditText \"HOLM\" disabled", screen);
                Assert.DoesNotContain("button_Next_AddrDetailsView", screen);

                // E-mail: a new message to this recipient in the Editor tab.
                run.Do("tap @ic_dialog_mail#1");
                screen = run.Screen();
                // E-mail does not send from here. It switches to the Editor tab, starred in the
                // tab list, with the address filled in as recipient.
                Assert.Contains("tabs: Messages | Addresses | Calendar | *Editor", screen);
                Assert.Contains("TextView \"lars.holm@nordic-shipping.example\"", screen);
                Assert.DoesNotContain("E/System5", run.Output);
            }
        }

        [Fact]
        public void ACompanyAndAPersonUnderItReachTheServerAndTheOtherUser()
        {
            using (DeviceRun run = OnAddresses())
            {
                run.Do("tap Button_Menu_AddressMainView");
                run.Do("menu New Address");
                run.Do("type edittext_Key_AddrDetailsView_ BALTIC");
                run.Do("type edittext_Company_AddrDetailsView_ Baltic Towage AS");
                // Country spinner index 3 is stored as CountryID "NO", as asserted below.
                run.Do("pick spinner_Country_AddrDetailsView_ 3");
                Save(run);

                // Not yet confirmed by the server: editing waits.
                run.Do("tap button_Menu_AddrDetailsView");
                run.Do("menu Edit");
                // A newly saved address cannot be edited before the server confirms it. The exact
                // message text must appear within a timeout of 5.
                run.ScreenUntil("Already changed! Plese wait for confirmation with server.", 5);
                run.Do("tap notificationOK_Button");

                run.Do("tap button_Menu_AddrDetailsView");
                // Adding from an open company's menu creates the new person under that company.
                // The ParentID check below proves the link.
                run.Do("menu Add Address");
                run.Do("button Person");
                run.Do("type edittext_Key_AddrDetailsView_ STRAND");
                run.Do("type edittext_FirstName_AddrDetailsView_ Ola");
                run.Do("type edittext_LastName_AddrDetailsView_ Strand");
                run.Do("tap imageView_AddCommNumber_AddrDetailsView_");
                // Service index 3 with country-code index 4 and number 98765432 is displayed as
                // "Mobile: +47 98765432".
                run.Do("pick selectServiceSpinner_ComponentDialogCommNumber 3");
                run.Do("pick countryCodeSpinner_ComponentDialogCommNumber 4");
                run.Do("type numberEditText_ComponentDialogCommNumber 98765432");
                run.Do("tap OKButton_ComponentDialogCommNumber");
                Save(run);
                Assert.Contains("\"Mobile: +47 98765432\"", run.Screen());

                JsonElement person = default(JsonElement);
                // The loop polls up to 40 times, 250 ms apart (about 10 seconds), until STRAND is
                // stored. The sleep sits in the increment clause, so it runs after each attempt,
                // the successful one included. BALTIC is read afterwards, on the view that it was
                // saved first.
                for (int i = 0; i < 40 && person.ValueKind == JsonValueKind.Undefined; i++, System.Threading.Thread.Sleep(250))
                    person = Address(run, "STRAND");
                JsonElement company = Address(run, "BALTIC");
                Assert.Equal("Baltic Towage AS", company.GetProperty("Name").GetString());
                Assert.Equal("NO", company.GetProperty("CountryID").GetString());
                Assert.Equal(company.GetProperty("ID").GetString(), person.GetProperty("ParentID").GetString());
                Assert.Equal("98765432", person.GetProperty("Comms")[0].GetProperty("Number").GetString());

                // The other seeded user's device gets both with its next update.
                Address[] received = new BasicHttpBinding_IService { Url = run.Url }.AddressUpdate(DeviceRun.DeviceIdTwo, 20, false);
                Assert.Contains(received, a => a.Key == "BALTIC");
                Assert.Contains(received, a => a.Key == "STRAND" && a.LastName == "Strand");
                Assert.DoesNotContain("E/System5", run.Output);
            }
        }

        [Fact]
        public void EditCommNumbersAndBirthday_AReadOnlyBookRefuses()
        {
            using (DeviceRun run = OnAddresses())
            {
                run.Do("pick ShowAddrGridView 0");
                run.Do("tap button_Menu_AddrDetailsView");
                run.Do("menu Edit");
                // Tapping the mobile entry opens the number dialog in edit mode. The delete icon
                // then removes the phone entry, and service index 11 adds a homepage.
                run.Do("tap =Mobile:");
                run.Do("type numberEditText_ComponentDialogCommNumber 99887766");
                run.Do("tap OKButton_ComponentDialogCommNumber");
                run.Do("tap @ic_dialog_delete#3");
                run.Do("tap imageView_AddCommNumber_AddrDetailsView_");
                run.Do("pick selectServiceSpinner_ComponentDialogCommNumber 11");
                run.Do("type numberEditText_ComponentDialogCommNumber www.nordic-shipping.example");
                run.Do("tap OKButton_ComponentDialogCommNumber");
                run.Do("tap textview_DateOfBirth_AddrDetailsView_");
                run.Do("date 1975-03-02");
                Save(run);
                string screen = run.Screen();
                Assert.Contains("\"Mobile: +47 99887766\"", screen);
                Assert.Contains("\"Homepage: www.nordic-shipping.example\"", screen);
                Assert.DoesNotContain("Phone: +47 22 123457", screen);

                JsonElement holm = default(JsonElement);
                // The loop waits until HOLM exists and its Birthday is no longer 0. The ||
                // short-circuit keeps GetProperty from being called on an Undefined element.
                for (int i = 0; i < 40 && (holm.ValueKind == JsonValueKind.Undefined || holm.GetProperty("Birthday").GetInt64() == 0); i++, System.Threading.Thread.Sleep(250))
                    holm = Address(run, "HOLM");
                // Birthday is stored as Unix milliseconds. It is converted to local time so that
                // the calendar date matches the picked date 1975-03-02.
                Assert.Equal(new DateTime(1975, 3, 2), DateTimeOffset.FromUnixTimeMilliseconds(holm.GetProperty("Birthday").GetInt64()).ToLocalTime().Date);
                // The stored comms keep the e-mail, carry the edited mobile number without its
                // prefix, and gain the homepage. The deleted phone entry is gone.
                Assert.Equal(new[] { "lars.holm@nordic-shipping.example", "99887766", "www.nordic-shipping.example" },
                    holm.GetProperty("Comms").EnumerateArray().Select(c => c.GetProperty("Number").GetString()).ToArray());
                // The stored ChangedBy must name the user who is logged in on the device.
                Assert.Equal("Anna Berg", holm.GetProperty("ChangedBy").GetString());

                run.Do("back");
                run.Do("tap Button_SelectBook_AddressMainView");
                run.Do("menu Port directory");
                run.Do("pick ShowAddrGridView 0");
                run.Do("tap button_Menu_AddrDetailsView");
                run.Do("menu Edit");
                screen = run.Screen();
                // The port directory book is read-only: Edit shows a refusal, and the Menu button
                // stays as it was, so the view does not switch into editing.
                Assert.Contains("You dont have permission to edit?", screen);
                Assert.Contains("button_Menu_AddrDetailsView Button \"Menu\"", screen);
                Assert.DoesNotContain("E/System5", run.Output);
            }
        }

        [Fact]
        public void ADeletedAddressLeavesTheDeviceAtOnceAndTheServer()
        {
            using (DeviceRun run = OnAddresses())
            {
                run.Do("pick ShowAddrGridView 0");
                run.Do("tap button_Menu_AddrDetailsView");
                run.Do("menu Delete Address");
                run.Do("tap button_Yes_DialogYesNoCancel_");
                string screen = run.Screen();
                // Deletion updates the device at once: the grid drops to 1 item before the server
                // has been checked.
                Assert.Contains("messageDescription_TextView TextView \"Address is deleted!\"", screen);
                Assert.Contains("fragments: AddressFragment", screen);
                Assert.Contains("ShowAddrGridView GridView (1 item)", screen);
                Assert.DoesNotContain("Lars Holm", screen);

                // Polls for up to about 10 seconds until HOLM is gone from the server store. The
                // second device must then have HOLM's ID queued as deleted.
                for (int i = 0; i < 40 && Address(run, "HOLM").ValueKind != JsonValueKind.Undefined; i++)
                    System.Threading.Thread.Sleep(250);
                Assert.Equal(JsonValueKind.Undefined, Address(run, "HOLM").ValueKind);
                Assert.Contains(Queue(run, DeviceRun.DeviceIdTwo, "Deleted").EnumerateArray(), d => d.GetProperty("ObjectID").GetString() == Holm);
                Assert.DoesNotContain("E/System5", run.Output);
            }
        }

        [Fact]
        public void AnAddressTheOtherUserAddsArrives_ItsExtensionDialsThroughTheSwitchboard()
        {
            using (DeviceRun run = OnAddresses())
            {
                Guid nordic = new Guid(Nordic);
                // Inserts a person under the NORDIC company as if from the second device, with a
                // single comm whose number is only "12".
                NewAddress eva = new NewAddress
                {
                    ID = Guid.NewGuid(), RootID = nordic, ParentID = nordic, AddrType = 4, Key = "LUND", Name = "Nordic Shipping Ltd",
                    FirstName = "Eva", LastName = "Lund", CountryID = "NO", Books = new[] { new Guid("21000000-0000-0000-0000-000000000001") },
                    Comms = new[] { new NewAddressComm { ID = Guid.NewGuid(), Service = 29, CountryID = "NO", Number = "12" } },
                };
                Assert.True(new BasicHttpBinding_IService { Url = run.Url }.InsertAddress(DeviceRun.DeviceIdTwo, eva));

                run.Do("refresh SwipeRefreshLayout_ShowAddresses_AddressMainView");
                string screen = run.ScreenUntil("Lund, Eva");
                Assert.Contains("All: 3     Filtered: 0", screen);
                // After this device's refresh has received the new address, its pending
                // "Addresses" queue on the server is expected to drain to zero.
                for (int i = 0; i < 40 && Queue(run, DeviceRun.DeviceIdOne, "Addresses").GetArrayLength() > 0; i++)
                    System.Threading.Thread.Sleep(250);
                Assert.Equal(0, Queue(run, DeviceRun.DeviceIdOne, "Addresses").GetArrayLength());

                run.Do("tap Button_MagnifyingGlass_AddressMainView");
                run.Do("type EditText_SearchAddresses_AddressMainView lund");
                run.ScreenUntil("Filtered: 1");
                run.Do("pick ShowAddrGridView 0");
                run.Do("tap @ic_dialog_call#1");
                // Dialing the short number "12" gives +47 22 123456 followed by 12, the company's
                // switchboard number from the Next view with the extension appended.
                Assert.Contains("alertNotificationBodyText TextView \"+47 22 12345612\"", run.Screen());
                run.Do("button OK");
                Assert.Contains("[intent] android.intent.action.CALL tel:+47 22 12345612", run.Output);
                Assert.DoesNotContain("E/System5", run.Output);
            }
        }
    }
}
