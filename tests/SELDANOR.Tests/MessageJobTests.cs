using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using SELDANOR.MobileApps.AndroidWCFService;
using Xunit;

namespace SELDANOR.Tests
{
    /// <summary>The Messages tab: the list, a message and what is done with it.</summary>
    public class MessageJobTests
    {
        /// <summary>
        /// Seed IDs compared as exact strings with the store's ID, ReadBy, Comments keys and Owner
        /// values, so their letter case and hyphens must match what the store returns.
        /// </summary>
        private const string Anna = "10000000-0000-0000-0000-000000000001";
        private const string Crew = "60000000-0000-0000-0000-000000000001";
        private const string Berth = "60000000-0000-0000-0000-000000000002";
        private const string Charter = "60000000-0000-0000-0000-000000000003";
        /// <summary>
        /// The grid's view name as the screen dump prints it; asserts append " GridView (n
        /// item(s))" to check how many rows the list holds.
        /// </summary>
        private const string Grid = "gridView_showMessages_MessageMainView";

        /// <summary>Logs in on a fresh device and opens the Messages tab (Anna's own book first).</summary>
        private static DeviceRun OpenMessages()
        {
            // Each step blocks until its marker appears: "listening" from the server, "[ready]"
            // from the device, then "tabs: *Messages" after login; ScreenUntil then waits for the
            // first book's list.
            DeviceRun run = new DeviceRun().StartServer().StartDevice().LogIn();
            run.Do("tab Messages");
            run.ScreenUntil("Crew change in Rotterdam");
            return run;
        }

        private static void ChooseBook(DeviceRun run, string book)
        {
            run.Do("tap button_selectBook_MessageMainView");
            // Finds the screen line starting with "popup:", drops its first 7 characters ("popup:
            // "), splits the rest on " | " and picks the first item starting with book. For
            // example "popup: X | Operations" with book "Operations" sends "menu Operations".
            // First throws if there is no popup line or no matching item.
            run.Do("menu " + run.Screen().Split('\n').First(l => l.StartsWith("popup:")).Substring(7).Split(" | ").First(i => i.StartsWith(book)).Trim());
        }

        private static void Menu(DeviceRun run, string button, string item)
        {
            // Opens the button's popup, then picks the item by its shown text.
            run.Do("tap " + button);
            run.Do("menu " + item);
        }

        private static JsonElement StoredMessage(DeviceRun run, string id)
        {
            // Reads the store once, without waiting; First throws if the message ID is absent.
            return run.Store().GetProperty("Messages").EnumerateArray().First(m => m.GetProperty("ID").GetString() == id);
        }

        private static JsonElement StoreUntil(DeviceRun run, Func<JsonElement, bool> holds)
        {
            JsonElement store = run.Store();
            // Up to 60 more reads, 250 ms apart, so about 15 seconds plus request time.
            for (int i = 0; i < 60 && !holds(store); i++)
            {
                Thread.Sleep(250);
                store = run.Store();
            }
            // The last store read is put into the failure message.
            Assert.True(holds(store), "the server does not hold it: " + store);
            return store;
        }

        [Fact]
        public void TheListOfABook_SwitchSearchFilterGoToAndRefresh()
        {
            using (DeviceRun run = OpenMessages())
            {
                // Anna's own book starts with a single message.
                Assert.Contains(Grid + " GridView (1 item)", run.Screen());
                ChooseBook(run, "Operations");
                string screen = run.Screen();
                Assert.Contains("button_selectBook_MessageMainView Button \"Operations\"", screen);
                // Rows are newest first, so 1003 is row 0; [^\n]* skips the middle columns but
                // stays within one row.
                Assert.Matches(@"0: Lars Holm \|[^\n]*\| Charter renewal MV Polaris \| 1003", screen);
                Assert.Matches(@"1: agency@port.example \|[^\n]*\| Berth confirmation MV Nordwind \| 1002", screen);

                // Only 1002 is unread in the seed, so Show Unread leaves one row.
                Menu(run, "button_menu_MessageMainView", "Show Unread");
                screen = run.Screen();
                Assert.Contains(Grid + " GridView (1 item)", screen);
                Assert.Contains("Berth confirmation MV Nordwind", screen);
                Menu(run, "button_menu_MessageMainView", "Show All");
                Assert.Contains(Grid + " GridView (2 items)", run.Screen());

                Menu(run, "button_menu_MessageMainView", "Go to Document");
                run.Do("type Rs_checkText 1002");
                run.Do("tap cancel_button");
                // The asterisk marks the selected row, so document 1002 is now selected at row 1.
                Assert.Contains("*1: agency@port.example", run.Screen());
                Menu(run, "button_menu_MessageMainView", "Go to Latest");
                Assert.Contains("*0: Lars Holm", run.Screen());
                Menu(run, "button_menu_MessageMainView", "Go to Date");
                // Do returns only the output since this command, so the toast must appear before
                // the command's [done] line.
                Assert.Contains("[toast] Message not found!", run.Do("date " + DateTime.Today.AddDays(-3).ToString("yyyy-MM-dd")));

                // The text is searched while "search in text" is on (the default), not once it is off.
                run.Do("tap button_magnifyingGlass_MessageMainView");
                run.Do("type editText_searchConditions_ComponentDialogSearch offer");
                // The search filters as the text is typed, so the screen is polled. The match
                // needs the exact line break and indentation of the dump, with row 0 selected.
                run.ScreenUntil(Grid + " GridView (1 item)\n            *0: Lars Holm");
                run.Do("tap button_backSearchBar_ComponentDialogSearch");
                // The search-in-text switch lives on the Config tab.
                run.Do("tab Config");
                run.Do("tap notificationOK_Button");
                run.Do("check Switch_Toggle_ComponentDialogSwitch_SearchInText off");
                run.Do("tab Messages");
                run.Do("tap button_magnifyingGlass_MessageMainView");
                run.Do("type editText_searchConditions_ComponentDialogSearch offer");
                // With text search off, "offer" no longer matches, while "berth" still finds the
                // agency message.
                run.ScreenUntil(Grid + " GridView (0 items)");
                run.Do("type editText_searchConditions_ComponentDialogSearch berth");
                run.ScreenUntil(Grid + " GridView (1 item)\n            *0: agency@port.example");
                run.Do("tap button_backSearchBar_ComponentDialogSearch");
                // Leaving the search bar restores the full two-row list.
                Assert.Contains(Grid + " GridView (2 items)", run.Screen());

                run.Do("refresh swipeRefreshLayout_updateMessages_MessageMainView");
                // No start position is given, so WaitFor scans the whole output of the run.
                run.WaitFor("[toast] Synchronisation is complete", 30);
                Assert.DoesNotContain("Error in", run.Output);
            }
        }

        [Fact]
        public void AMessageFromTheOtherUserArrivesInTheOpenListWithANotification()
        {
            using (DeviceRun run = OpenMessages())
            {
                // The shortest interval of the message timer, as a user sets it.
                run.Do("tab Config");
                run.Do("tap notificationOK_Button");
                // After this the message timer polls the server every minute.
                Menu(run, "ImageView_DropDown_ComponentDialogDescriptionTextSelector_SyncIntervMessages", "Every minute");
                run.Do("tab Messages");
                run.ScreenUntil(Grid + " GridView (1 item)");

                // A second client against the same server acts as the other device; Timeout is in
                // milliseconds.
                BasicHttpBinding_IService bernd = new BasicHttpBinding_IService { Url = run.Url + "Service.svc", UseDefaultCredentials = true, Timeout = 30 * 1000 };
                NewMessage message = new NewMessage
                {
                    ID = Guid.NewGuid(), Subject = "Pilot ordered for 06:00", Text = "The pilot boards at the Maas buoy.", Address = "bernd.klein@office.example",
                    NewRcpt = new[] { new NewMessageRcpt { ID = Guid.NewGuid(), Name = "Anna Berg", Address = "anna.berg@office.example", RcptID = new Guid(Anna), Service = 5 } },
                    NewAttachInfo = new NewMessageAttachInfo[0], NewAttachments = new NewMessageAttach[0],
                };
                // The assert expects 1 from the send.
                Assert.Equal(1, bernd.SendMessageExtV2(DeviceRun.DeviceIdTwo, message));

                // Up to 90 seconds, which covers at least one run of the one-minute timer.
                string screen = run.ScreenUntil("Pilot ordered for 06:00", 90);
                Assert.Contains(Grid + " GridView (2 items)", screen);
                // The notification counts the messages received since the list was last shown: this one.
                Assert.Contains("[notification] System5Mobile: 1 message(s) received", run.Output);
            }
        }

        [Fact]
        public void OpenReadNextPrevious_LoadHtml_CommentAndInfo()
        {
            using (DeviceRun run = OpenMessages())
            {
                ChooseBook(run, "Operations");
                Menu(run, "button_menu_MessageMainView", "Show Unread");
                run.Do("pick " + Grid + " 0");
                // The task bar shows the open message's document number.
                string screen = run.ScreenUntil("textView_function_MainTaskBar TextView \"Document-No. 1002\"");
                Assert.Contains("EditText \"Harbour Agency Rotterdam\"", screen);
                Assert.Contains("textView_messageText_MsgDetailsView TextView \"Dear Sirs,\\nwe confirm berth 4", screen);
                // Opening the message marks it read on the server: ReadBy gains Anna's ID, and the
                // store is polled until it does.
                StoreUntil(run, s => s.GetProperty("Messages").EnumerateArray().Any(m => m.GetProperty("ID").GetString() == Berth
                    && m.GetProperty("ReadBy").EnumerateArray().Any(r => r.GetString() == Anna)));

                // Next walks the list shown: of the unread messages 1002 is the only one.
                run.Do("tap button_next_MsgDetailsView");
                Assert.Contains("Document-No. 1002", run.Screen());
                run.Do("back");
                run.ScreenUntil("fragments: MessageFragment");
                Menu(run, "button_menu_MessageMainView", "Show All");
                // In the full list 1002 is row 1. Next moves to 1003 at row 0, and Previous
                // returns to 1002.
                run.Do("pick " + Grid + " 1");
                run.ScreenUntil("Document-No. 1002");
                run.Do("tap button_next_MsgDetailsView");
                Assert.Contains("EditText \"Charter renewal MV Polaris\"", run.ScreenUntil("Document-No. 1003"));
                run.Do("tap button_previous_MsgDetailsView");
                run.ScreenUntil("Document-No. 1002");

                Menu(run, "button_menu_MsgDetailsView", "Load HTML");
                run.ScreenUntil("webView_msgWebView_MsgDetailsView WebView html=\"<p>Dear Sirs,</p><p>we confirm <b>berth 4</b>");

                Menu(run, "button_menu_MsgDetailsView", "Set Comment");
                run.ScreenUntil("textView_titelText_InputWithDocNum TextView \"Set Comment...\"");
                run.Do("type editText_actionsText_ComponentDialogInput Berth booked till Friday");
                run.Do("tap button_accept_InputWithDocNum");
                // Read without polling, so the comment must reach the server before the accept
                // command finishes; comments are keyed by the user's ID.
                Assert.Equal("Berth booked till Friday", StoredMessage(run, Berth).GetProperty("Comments").GetProperty(Anna).GetString());

                Menu(run, "button_menu_MsgDetailsView", "Message Info");
                // The dump prints the dialog's line breaks as the two characters backslash and n.
                run.ScreenUntil("Read by:\\nBernd Klein, Anna Berg\\nReplied by:\\n\\nEdited by:\\n\\nComments:\\nAnna Berg: Berth booked till Friday");
                run.Do("tap notificationOK_Button");
            }
        }

        [Fact]
        public void PlaceInAFolderAndAddToStorage()
        {
            using (DeviceRun run = OpenMessages())
            {
                // Row 0 of the own book is 1001, the crew change message.
                run.Do("pick " + Grid + " 0");
                run.ScreenUntil("Document-No. 1001");
                Menu(run, "button_menu_MsgDetailsView", "Place in Folder");
                run.ScreenUntil("TextView \"Accounts\"");
                // A folder made under one not yet opened joins the folders already in it.
                run.Do("tap \"Projects\"");
                Menu(run, "Button_Menu_MessageFolderView", "New Folder");
                run.Do("type InputView_ScaleShared Tankers");
                run.Do("tap inputViewOKButton_ScaleShared");
                run.ScreenUntil("New Folder is created!");
                run.Do("tap notificationOK_Button");
                run.Do("tap <\"Projects\"");
                // The new folder is listed beside Chartering, a folder already under Projects.
                Assert.Contains("TextView \"Tankers\"", run.ScreenUntil("TextView \"Chartering\""));
                run.Do("tap \"Accounts\"");
                run.Do("tap Button_Select_MessageFolderView");
                run.ScreenUntil("fragments: MessageDetailsFragment");
                // Polls until a folder entry with this owner ID holds the crew change message.
                StoreUntil(run, s => s.GetProperty("FolderEntries").EnumerateArray().Any(e => e.GetProperty("Owner").GetString() == "40000000-0000-0000-0000-000000000004"
                    && e.GetProperty("Message").GetString() == Crew));

                run.Do("back");
                run.ScreenUntil("fragments: MessageFragment");
                ChooseBook(run, "Operations");
                run.Do("pick " + Grid + " 0");
                run.ScreenUntil("Document-No. 1003");
                Menu(run, "button_menu_MsgDetailsView", "Add to Storage");
                // Storage entries are owned by the user, so the owner is Anna's ID.
                StoreUntil(run, s => s.GetProperty("StorageEntries").EnumerateArray().Any(e => e.GetProperty("Owner").GetString() == Anna
                    && e.GetProperty("Message").GetString() == Charter));
                Assert.DoesNotContain("Cannot add to storage!", run.Screen());
            }
        }

        [Fact]
        public void OpenAnAttachmentAndPasteItIntoTheEditor()
        {
            using (DeviceRun run = OpenMessages())
            {
                run.Do("pick " + Grid + " 0");
                run.ScreenUntil("TextView \"crew-list.txt\"");
                run.Do("tap >\"crew-list.txt\"");
                string opened = run.Do("menu Open");
                Assert.Contains("[intent] android.intent.action.VIEW content://", opened);
                Assert.StartsWith("Crew list MV Nordwind", File.ReadAllText(Path.Combine(run.Home, "storage", "emulated", "0", "Download", "System5Temp.txt")));

                run.Do("tap >\"crew-list.txt\"");
                // Copy puts the attachment on the app's clipboard; the editor's clipboard button
                // adds it to the attachments.
                run.Do("menu Copy");
                run.Do("tab Editor");
                run.Do("tap button_SelectClipboard_EditorView");
                Assert.Contains("TextView \"crew-list.txt\"", run.ScreenUntil("linearLayout_attachments_EditorView"));
            }
        }

        [Fact]
        public void DeleteOnlyOnTheDevice_DeleteOnTheServerToo()
        {
            using (DeviceRun run = OpenMessages())
            {
                ChooseBook(run, "Operations");
                run.Do("pick " + Grid + " 1");
                run.ScreenUntil("Document-No. 1002");
                Menu(run, "button_menu_MsgDetailsView", "Delete");
                // The second choice of the delete dialog removes the message from the device only.
                Assert.Contains("[toast] Message is deleted on local DB!", run.Do("tap alertNotificationFunction2"));
                string screen = run.ScreenUntil("fragments: MessageFragment");
                Assert.DoesNotContain("Berth confirmation MV Nordwind", screen);

                run.Do("pick " + Grid + " 0");
                run.ScreenUntil("Document-No. 1003");
                Menu(run, "button_menu_MsgDetailsView", "Delete");
                // The first choice also deletes on the server, which leaves the Operations list
                // empty.
                Assert.Contains("[toast] Message is deleted!", run.Do("tap alertNotificationFunction1"));
                Assert.Contains(Grid + " GridView (0 items)", run.ScreenUntil("fragments: MessageFragment"));

                // On the server the message stays but loses its books, while the locally deleted
                // 1002 still keeps the Operations book ID.
                StoreUntil(run, s => s.GetProperty("Messages").EnumerateArray().Any(m => m.GetProperty("ID").GetString() == Charter && m.GetProperty("Books").GetArrayLength() == 0));
                Assert.Equal("20000000-0000-0000-0000-000000000003", StoredMessage(run, Berth).GetProperty("Books")[0].GetString());
            }
        }
    }
}
