/*
 * Drives the Filing and Storage tabs of a logged-in device against a running server, checking both
 * the screen dump and the server's JSON store. The tests cover the folder tree and a new folder,
 * loading folder and storage lists in pages of 20, the details of a filed or stored message with
 * its menu, and deleting a stored entry. StorageOfAnna counts the storage entries owned by one
 * user, so each change made on the screen can be compared with what the server holds. Every test
 * ends by checking the device output for a crash line.
 */
using System.Linq;
using System.Text.Json;
using Xunit;

namespace SELDANOR.Tests
{
    /// <summary>The Filing and Storage tabs: folders, filed messages, storage.</summary>
    public class FilingJobTests
    {
        /// <summary>
        /// Id of the folder the new folder must have as its Parent in the store.
        /// </summary>
        private const string Vessels = "40000000-0000-0000-0000-000000000002";
        private const string AnnaId = "10000000-0000-0000-0000-000000000001";

        /// <summary>
        /// Reads the store again on each call and keeps only entries whose Owner is AnnaId, so
        /// counts before and after a deletion can be compared.
        /// </summary>
        private static JsonElement[] StorageOfAnna(DeviceRun run)
        {
            return run.Store().GetProperty("StorageEntries").EnumerateArray().Where(e => e.GetProperty("Owner").GetString() == AnnaId).ToArray();
        }

        [Fact]
        public void FolderTreeNewFolderEntriesAndAFiledMessage()
        {
            using (DeviceRun run = new DeviceRun().StartServer().StartDevice().LogIn())
            {
                run.Do("tab Filing");
                // Waits until the folder tree has loaded before the tree is expanded.
                run.ScreenUntil("TextView \"Accounts\"");
                run.Do("tap <\"Projects\"");
                Assert.Contains("TextView \"Chartering\"", run.ScreenUntil("TextView \"Vessels\""));

                // A folder with no name keeps the dialog open and flashes the field.
                run.Do("tap \"Vessels\"");
                run.Do("tap buttonMenu_FolderView");
                run.Do("menu New Folder");
                // OK with an empty name is refused: the field is shown with a red background and
                // the dialog stays open.
                run.Do("tap button_ok_InputView");
                run.ScreenUntil("inputField_InputView EditText \"\" hint=\"Name...\" bg=#FF0000", 10);
                // The store still holds four folders, so nothing was created.
                Assert.Equal(4, run.Store().GetProperty("Folders").GetArrayLength());

                run.Do("type inputField_InputView Tankers");
                run.Do("tap button_ok_InputView");
                run.Do("tap <\"Vessels\"");
                // No dialog may be left open once the new folder shows in the tree.
                Assert.DoesNotContain("dialog:", run.ScreenUntil("TextView \"Tankers\""));
                Assert.Contains(run.Store().GetProperty("Folders").EnumerateArray(),
                    f => f.GetProperty("Name").GetString() == "Tankers" && f.GetProperty("Parent").GetString() == Vessels);

                // The entries of a folder, 20 at a time.
                run.Do("tap \"Accounts\"");
                run.Do("tap buttonSelect_FolderView");
                // The first page holds 20 entries, so the 21st invoice is not listed yet.
                string screen = run.ScreenUntil("FolderView_GridView GridView (20 items)");
                Assert.Contains("20 messages in Folder 'Accounts'", screen);
                Assert.DoesNotContain("Invoice 2025-21", screen);
                // Loading the next page adds the one missing entry, and the header then reports
                // 21.
                run.Do("tap Button_LoadNext_FolderEntriesView");
                run.ScreenUntil("Invoice 2025-21 | 921");
                Assert.Contains("21 messages in Folder 'Accounts'", run.Screen());
                // Refresh reloads from the start and goes back to the first 20 entries.
                run.Do("tap Button_Refresh_FolderEntriesView");
                run.ScreenUntil("FolderView_GridView GridView (20 items)");

                // A filed message with HTML and an attachment, and its menu.
                run.Do("back");
                run.Do("tap \"Vessels\"");
                run.Do("tap buttonSelect_FolderView");
                run.ScreenUntil("Crew change in Rotterdam | 1001");
                // Picks the first entry of the folder and waits for its plain text to show.
                run.Do("pick FolderView_GridView 0");
                screen = run.ScreenUntil("textView_MessageDetails_MessageContent TextView \"Hello Anna,");
                Assert.Contains("TextView \"crew-list.txt\"", screen);
                Assert.Contains("Document-No. 1001", screen);
                run.Do("tap button_Menu_FolderEntrieDetailsView");
                // Load HTML puts the message's HTML text into a web view instead of the plain
                // text.
                run.Do("menu Load HTML");
                run.ScreenUntil("webView_MessageDetails_MessageContent WebView html=\"<p>Hello Anna,</p><p>the crew change for <b>MV Nordwind</b>");

                run.Do("tap >\"crew-list.txt\"");
                // Do returns the output of the command; opening the attachment must launch a view
                // intent.
                Assert.Contains("[intent] android.intent.action.VIEW", run.Do("menu Open"));

                run.Do("tap button_Menu_FolderEntrieDetailsView");
                // Edit hands the filed message to the Editor tab, switching to it with the subject
                // filled in.
                run.Do("menu Edit");
                screen = run.ScreenUntil("tabs: Messages | Addresses | Calendar | *Editor");
                Assert.Contains("editText_subject_EditorView EditText \"Crew change in Rotterdam\"", screen);
                Assert.DoesNotContain("[crash]", run.Output);
            }
        }

        [Fact]
        public void StorageListPagesAndOpensAnEntry()
        {
            using (DeviceRun run = new DeviceRun().StartServer().StartDevice().LogIn())
            {
                run.Do("tab Storage");
                // The first page of storage holds 20 entries; row 0 is the newest, sorted at the
                // top.
                string screen = run.ScreenUntil("grid_view_storageEntries GridView (20 items)");
                Assert.Contains("0: Harbour Agency Rotterdam | ", screen);
                Assert.Contains("Berth confirmation MV Nordwind | 1002", screen);
                Assert.Contains("20 messages in Storage", screen);

                run.Do("tap btn_loadNext_storageEntries");
                screen = run.ScreenUntil("grid_view_storageEntries GridView (23 items)");
                Assert.Contains("Invoice 2025-21 | 921", screen);
                // After the next page the list shows all 23 entries the store holds for this user.
                Assert.Equal(23, StorageOfAnna(run).Length);

                // Nothing more to load is told, and the list stays.
                run.Do("tap btn_loadNext_storageEntries");
                // A further load reports that nothing is left and the list keeps its 23 entries.
                screen = run.ScreenUntil("No more records!");
                Assert.Contains("(23 items)", screen);
                run.Do("tap notificationOK_Button");

                run.Do("tap btn_refresh_storageEntries");
                // Refresh goes back to the first page of 20.
                run.ScreenUntil("grid_view_storageEntries GridView (20 items)");

                run.Do("pick grid_view_storageEntries 0");
                screen = run.ScreenUntil("fragments: StorageEntrieDetailsFragment");
                Assert.Contains("EditText \"Berth confirmation MV Nordwind\"", screen);
                Assert.Contains("EditText \"ops@office.example\"", screen);
                Assert.Contains("textView_plainText_main TextView \"Dear Sirs,\\nwe confirm berth 4", screen);
                Assert.Contains("Document-No. 1002", screen);

                // When the server does not answer, Load HTML gives the screen back.
                run.StopServer();
                run.Do("tap button_menu_FolderMessageDetailsView");
                run.Do("menu Load HTML");
                run.Do("wait 5");
                Assert.DoesNotContain("dialog:", run.Screen());
                Assert.DoesNotContain("[crash]", run.Output);
            }
        }

        [Fact]
        public void AStoredMessagesMenuAndDeletingTheEntry()
        {
            using (DeviceRun run = new DeviceRun().StartServer().StartDevice().LogIn())
            {
                run.Do("tab Storage");
                run.ScreenUntil("1: Bernd Klein | ");
                run.Do("pick grid_view_storageEntries 1");
                string screen = run.ScreenUntil("TextView \"crew-list.txt\"");
                // Splitting on the file name and subtracting one counts its occurrences; the
                // attachment must be listed exactly once.
                Assert.Equal(1, screen.Split("crew-list.txt").Length - 1);

                run.Do("tap button_menu_FolderMessageDetailsView");
                run.Do("menu Message Info");
                // Message Info shows a notice with the read receipts, closed with its OK button.
                run.ScreenUntil("Read by:");
                run.Do("tap notificationOK_Button");
                run.Do("tap button_menu_FolderMessageDetailsView");
                run.Do("menu Load HTML");
                run.ScreenUntil("webView_text_main WebView html=\"<p>Hello Anna,</p>");
                // Loading HTML must not add a second attachment row.
                Assert.Equal(1, run.Screen().Split("crew-list.txt").Length - 1);
                // Opening the attachment leaves it listed once.
                run.Do("tap >\"crew-list.txt\"");
                run.Do("menu Open");
                Assert.Equal(1, run.Screen().Split("crew-list.txt").Length - 1);

                // Saying No keeps the entry.
                run.Do("tap button_menu_FolderMessageDetailsView");
                run.Do("menu Delete");
                run.ScreenUntil("Delete Entry?");
                // Dismissing the question keeps the details view open and the store count
                // unchanged at 23.
                run.Do("tap btn_dismiss");
                Assert.Contains("fragments: StorageEntrieDetailsFragment", run.Screen());
                Assert.Equal(23, StorageOfAnna(run).Length);

                run.Do("tap button_menu_FolderMessageDetailsView");
                run.Do("menu Delete");
                // Yes deletes the entry and returns to the storage list.
                run.Do("tap btn_yes");
                screen = run.ScreenUntil("fragments: StorageFragment");
                run.ScreenUntil("grid_view_storageEntries GridView (20 items)");
                Assert.DoesNotContain("Crew change in Rotterdam", run.Screen());
                JsonElement[] left = StorageOfAnna(run);
                // One entry fewer in the store, and the deleted entry's ID is gone from it.
                Assert.Equal(22, left.Length);
                Assert.DoesNotContain(left, e => e.GetProperty("ID").GetString() == "42000000-0000-0000-0000-000000000922");

                // Reply on another stored message goes to the Editor.
                run.Do("pick grid_view_storageEntries 0");
                run.ScreenUntil("EditText \"Berth confirmation MV Nordwind\"");
                run.Do("tap button_menu_FolderMessageDetailsView");
                // Reply on a stored message opens the Editor tab with the subject prefixed by "Re:
                // ".
                run.Do("menu Reply");
                screen = run.ScreenUntil("tabs: Messages | Addresses | Calendar | *Editor");
                Assert.Contains("editText_subject_EditorView EditText \"Re: Berth confirmation MV Nordwind\"", screen);
                Assert.DoesNotContain("[crash]", run.Output);
            }
        }
    }
}
