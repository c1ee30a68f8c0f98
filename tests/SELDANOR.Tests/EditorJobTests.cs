/*
 * Drives the Editor and Drafts screens end to end. Each test starts a server and a device, logs
 * in, sends text commands with Do and reads the screen dump back with Screen or ScreenUntil.
 * Results are checked in two places: on the screen text and in the server's JSON store, which
 * SentMessages polls until queued messages show up there. Row, PickRow, Menu, Search and SaveDraft
 * wrap command sequences the tests repeat, so each test reads as the user's taps in order. Every
 * test ends by checking that the device output holds no line with the error tag.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace SELDANOR.Tests
{
    /// <summary>Writing, replying to and sending messages in the Editor tab, and the Drafts tab.</summary>
    public class EditorJobTests
    {
        /// <summary>
        /// Id looked for in the original message's RepliedBy list once the reply has been sent.
        /// </summary>
        private const string AnnaId = "10000000-0000-0000-0000-000000000001";
        /// <summary>
        /// The record picker list that the Editor's recipient, group, vessel and text dialogs fill;
        /// PickRow and pick commands address it by this name.
        /// </summary>
        private const string Records = "gridView_records_RecordSelector";
        private const string Details = "button_menu_MsgDetailsView";
        /// <summary>
        /// Holds the type command itself, so Do(DraftSubject + " text") types the text into the
        /// draft subject field.
        /// </summary>
        private const string DraftSubject = "type editText_Subject_DraftEditorView";
        private const string EditorMenu = "button_SelectMenu_EditorView";

        // The row number of the first list item whose line holds the text.
        private static int Row(string screen, string text)
        {
            // First throws if no line holds both the text and ": ", so callers must make sure the
            // text is on screen first, as PickRow does through ScreenUntil.
            string line = screen.Split('\n').First(l => l.Contains(text) && l.Contains(": "));
            // Example: the line "  *3: Subject | x" is trimmed, loses its leading asterisk, is cut
            // at the first colon and parses to 3; a non-numeric prefix makes int.Parse throw.
            return int.Parse(line.Trim().TrimStart('*').Split(':')[0]);
        }

        // The server's messages whose subject is the one given, once the queue has sent them.
        private static JsonElement[] SentMessages(DeviceRun run, string subject, int count = 1)
        {
            // Starts empty, so a count of zero skips the loop and passes only if no wait was
            // needed.
            JsonElement[] found = new JsonElement[0];
            // At most 60 polls of 250 ms, about 15 seconds, and it stops as soon as at least count
            // matches are found.
            for (int i = 0; i < 60 && found.Length < count; i++)
            {
                System.Threading.Thread.Sleep(250);
                // The store is read again on each poll; an empty subject string matches messages
                // sent without a subject.
                found = run.Store().GetProperty("Messages").EnumerateArray().Where(m => m.GetProperty("Subject").GetString() == subject).ToArray();
            }
            // Fails both when too few arrive in time and when more than count share the subject.
            Assert.Equal(count, found.Length);
            return found;
        }

        /// <summary>
        /// Maps each element of the named array to one string property, for example Rcpt to Name or
        /// AttachNames to Name.
        /// </summary>
        private static string[] Names(JsonElement message, string list, string property)
        {
            return message.GetProperty(list).EnumerateArray().Select(r => r.GetProperty(property).GetString()).ToArray();
        }

        // Picks the row of a list that holds the text (waiting until it shows).
        private static void PickRow(DeviceRun run, string list, string text)
        {
            // ScreenUntil waits for the text and returns that screen, and Row reads the row number
            // from the same screen that is then picked.
            run.Do("pick " + list + " " + Row(run.ScreenUntil(text), text));
        }

        /// <summary>
        /// Taps the button first and then chooses the item by its label.
        /// </summary>
        private static void Menu(DeviceRun run, string button, string item)
        {
            run.Do("tap " + button);
            run.Do("menu " + item);
        }

        /// <summary>
        /// Types the search text into the record selector and confirms it with OK.
        /// </summary>
        private static void Search(DeviceRun run, string text)
        {
            run.Do("type editText_search_RecordSelector " + text);
            run.Do("tap button_ok_RecordSelector");
        }

        /// <summary>
        /// Taps Save in the draft editor and answers the following dialog with the given button,
        /// Save or Discard in these tests.
        /// </summary>
        private static void SaveDraft(DeviceRun run, string choice)
        {
            run.Do("tap button_Save_DraftEditorView");
            run.Do("button " + choice);
        }

        /// <summary>
        /// The Config tab shows a licence notice that must be confirmed with OK before its switches
        /// are used.
        /// </summary>
        private static void OpenConfigAndAcknowledgeTheLicence(DeviceRun run)
        {
            run.Do("tab Config");
            run.ScreenUntil("Your licence could not be verified!");
            run.Do("button OK");
        }

        [Fact]
        public void ANewMessageWaitsInPendingsAndReachesTheInternalRecipient()
        {
            using (DeviceRun run = new DeviceRun().StartServer().StartDevice().LogIn())
            {
                // The photo is written to the run's home folder so the file command can attach it.
                string photo = Path.Combine(run.Home, "harbour.jpg");
                // A photo over 500 kB: the editor recompresses it.
                using (SkiaSharp.SKBitmap noise = new SkiaSharp.SKBitmap(700, 700))
                {
                    // A fixed seed gives the same pixels, and so the same file size, on every run.
                    System.Random random = new System.Random(1);
                    for (int x = 0; x < 700; x++)
                        for (int y = 0; y < 700; y++)
                            noise.SetPixel(x, y, new SkiaSharp.SKColor((uint)random.Next() | 0xFF000000));
                    // Random noise at JPEG quality 100 hardly compresses, which pushes the file
                    // past the 500 kB asserted next.
                    File.WriteAllBytes(photo, SkiaSharp.SKImage.FromBitmap(noise).Encode(SkiaSharp.SKEncodedImageFormat.Jpeg, 100).ToArray());
                }
                Assert.True(new FileInfo(photo).Length > 500000);

                // With the transfer off the message stays in the queue.
                OpenConfigAndAcknowledgeTheLicence(run);
                // Stops the data transfer so the sent message is held in the queue until it is
                // switched back on.
                run.Do("check Switch_Toggle_ComponentDialogSwitch_ActiveDatatransfer off");

                run.Do("tab Editor");
                run.Do("tap imageView_DropDown_ComponentDialogDescriptionTextSelector");
                run.Do("pick " + Records + " 1");
                run.Do("tap button_SelectReceiver_EditorView");
                PickRow(run, Records, "Nordic Shipping Ltd");
                run.Do("pick " + Records + " 0");
                run.Do("tap button_SelectExtra_EditorView");
                run.Do("button Internal");
                PickRow(run, Records, "Bernd Klein");
                run.Do("tap button_SelectExtra_EditorView");
                run.Do("button Manual");
                Menu(run, "imageView_DropDown_ComponentDialogDescriptionTextSelector", "Cc");
                run.Do("type editText_mail_Recordinsert ext.partner@example.org");
                run.Do("tap button_ok_Recordinsert");
                run.Do("tap button_SelectBCCReceiver_EditorView");
                PickRow(run, Records, "Lars Holm");
                run.Do("pick " + Records + " 0");
                // Checks that the picked contact's address reached the screen before its row is
                // deleted again.
                Assert.Contains("lars.holm@nordic-shipping.example", run.Screen());

                // The fourth row (Bcc) is deleted again; one message for all recipients.
                run.Do("tap imageView_componentDelete_ComponentDialogDescriptionTextClear#4");
                run.Do("check switch_Toggle_ComponentDialogSwitch off");
                Menu(run, EditorMenu, "Add Attachment");
                run.Do("file " + photo);
                run.Do("type editText_message_EditorView Photos of berth 4.");
                // One dump of the screen serves both checks: the deleted row's address is gone and
                // the attachment is listed.
                string screen = run.Screen();
                Assert.DoesNotContain("lars.holm@nordic-shipping.example", screen);
                Assert.Contains("\"harbour.jpg\"", screen);

                // The first Yes confirms sending; the second answers the question about the
                // missing subject.
                run.Do("tap button_SelectAction_EditorView");
                Assert.Contains("\"Send Message\"", run.Screen());
                run.Do("button Yes");
                Assert.Contains("without a subject?", run.Screen());
                run.Do("button Yes");

                run.Do("tab Pendings");
                run.ScreenUntil("New Message to");
                // The message text is not yet in the server store, which shows it is still queued
                // on the device.
                Assert.DoesNotContain("Photos of berth 4.", run.Store().GetRawText());

                run.Do("tab Config");
                run.Do("check Switch_Toggle_ComponentDialogSwitch_ActiveDatatransfer on");
                // Turning the transfer back on releases the queue; the message is found by its
                // empty subject.
                JsonElement sent = SentMessages(run, "")[0];
                Assert.Equal("ops@office.example", sent.GetProperty("Sender").GetString());
                // Each recipient becomes "Address:RcptMode"; the internal recipient has an empty
                // address, and the third entry, added through the Cc menu, has a different mode
                // from the first two.
                Assert.Equal(new[] { "info@nordic-shipping.example:1", ":1", "ext.partner@example.org:2" }, sent.GetProperty("Rcpt").EnumerateArray().Select(r => r.GetProperty("Address").GetString() + ":" + r.GetProperty("RcptMode")).ToArray());
                Assert.Equal(new[] { "harbour.jpg" }, Names(sent, "AttachNames", "Name"));
                // The stored attachment size must be at most half of the original file, which
                // shows the recompression.
                Assert.InRange(sent.GetProperty("AttachNames")[0].GetProperty("Size").GetInt32(), 1, new FileInfo(photo).Length / 2);
                // The sent message's ID must be in the Messages list of the device stored under
                // DeviceIdTwo.
                Assert.Contains(sent.GetProperty("ID").GetString(), run.Store().GetProperty("Devices").GetProperty(DeviceRun.DeviceIdTwo).GetProperty("Messages").EnumerateArray().Select(m => m.GetString()));

                run.Do("tab Pendings");
                run.Do("refresh UI_SwipeRefreshLayout_ShowMessagesPendingView");
                // After a pull-to-refresh the pendings list must report an empty queue.
                run.ScreenUntil("\"0 pending(s)\"");
                Assert.DoesNotContain("E/System5", run.Output);
            }
        }

        [Fact]
        public void ReplyForwardAndEditArrivePrefilled_AnOpenEditorIsOnlyOverwrittenAfterAsking()
        {
            using (DeviceRun run = new DeviceRun().StartServer().StartDevice().LogIn())
            {
                OpenConfigAndAcknowledgeTheLicence(run);
                // With this switch on, the reply carries a header, checked below by the Date:
                // line.
                run.Do("check Switch_Toggle_ComponentDialogSwitch_ReplyOrEditWithHeader on");
                run.Do("tab Messages");
                PickRow(run, "gridView_showMessages_MessageMainView", "Crew change in Rotterdam");
                Menu(run, Details, "Reply");
                // A reply first asks whether to take over the original attachments; Yes keeps
                // them.
                run.ScreenUntil("include the original attachments?");
                run.Do("button Yes");
                string screen = run.ScreenUntil("\"Re: Crew change in Rotterdam\"");
                Assert.Contains("TextView \"Bernd Klein\"", screen);
                Assert.Matches(@"Date: \d", screen);
                Assert.Contains("\"crew-list.txt\"", screen);

                run.Do("type editText_message_EditorView Thursday is fine.");
                run.Do("tap button_SelectAction_EditorView");
                run.Do("button Yes");
                JsonElement reply = SentMessages(run, "Re: Crew change in Rotterdam")[0];
                // The reply goes to the original sender only, checked by name and by RcptID.
                Assert.Equal(new[] { "Bernd Klein" }, Names(reply, "Rcpt", "Name"));
                Assert.Equal(new[] { "10000000-0000-0000-0000-000000000002" }, Names(reply, "Rcpt", "RcptID"));
                Assert.Equal(new[] { "crew-list.txt" }, Names(reply, "AttachNames", "Name"));
                JsonElement original = run.Store().GetProperty("Messages").EnumerateArray().First(m => m.GetProperty("Subject").GetString() == "Crew change in Rotterdam");
                // Sending the reply also marks the original message in the store as replied by
                // this id.
                Assert.Contains(AnnaId, original.GetProperty("RepliedBy").EnumerateArray().Select(m => m.GetString()));

                // Forward without the attachments.
                Menu(run, Details, "Forward");
                // No drops the attachments; the forward keeps the subject without a prefix.
                run.Do("button No");
                screen = run.ScreenUntil("fragments: EditorFragment");
                Assert.Contains("editText_subject_EditorView EditText \"Crew change in Rotterdam\"", screen);
                Assert.DoesNotContain("crew-list.txt", screen);

                // Edit of an own (outbound) message while the forward is still open.
                run.Do("tab Messages");
                // Going back leaves the open editor, so the Edit below meets an editor that
                // already holds the forward.
                run.Do("back");
                Menu(run, "button_selectBook_MessageMainView", "Operations");
                PickRow(run, "gridView_showMessages_MessageMainView", "Charter renewal MV Polaris");
                Menu(run, Details, "Edit");
                // Edit while an editor is open asks before overwriting; No keeps the details view
                // and leaves the editor untouched.
                Assert.Contains("An editor is already open.", run.Screen());
                run.Do("button No");
                Assert.Contains("fragments: MessageDetailsFragment", run.Screen());
                Menu(run, Details, "Edit");
                // Yes replaces the forward with the own message's content.
                run.Do("button Yes");
                run.ScreenUntil("editText_subject_EditorView EditText \"Charter renewal MV Polaris\"");
                // This menu item puts the original message's recipients back into the editor,
                // checked below on the screen.
                Menu(run, EditorMenu, "Load original Recipients");
                screen = run.Screen();
                Assert.Contains("TextView \"lars.holm@nordic-shipping.example\"", screen);
                Assert.Contains("TextView \"Bernd Klein\"", screen);
                Assert.DoesNotContain("E/System5", run.Output);
            }
        }

        [Fact]
        public void EditorMenuAddsGroupObjectsAndBotResult_SaveKeepsADraft_ClearDropsTheMessage()
        {
            using (DeviceRun run = new DeviceRun().StartServer().StartDevice().LogIn())
            {
                // The Config tab asks the server for its version (the bot result needs 2 or more).
                OpenConfigAndAcknowledgeTheLicence(run);
                run.Do("tab Editor");
                Menu(run, EditorMenu, "Send Groups");
                Search(run, "Agents");
                PickRow(run, Records, "Agents North Sea");
                // The group's members appear as recipient rows once the group is picked.
                string screen = run.ScreenUntil("\"agency@port.example\"");
                Assert.Contains("\"info@nordic-shipping.example\"", screen);
                // A second group adds its own members only.
                Menu(run, EditorMenu, "Send Groups");
                Search(run, "Operations");
                PickRow(run, Records, "Operations team");
                // Waits until an empty recipient field shows, meaning the second group's rows have
                // been added.
                screen = run.ScreenUntil("textView_RcptText_ComponentDialogDescriptionTextClear TextView \"\"");
                // Splitting on the quoted address gives two parts only if it occurs exactly once,
                // so a member of both groups is not added twice.
                Assert.Equal(2, screen.Split("\"agency@port.example\"").Length);

                Menu(run, EditorMenu, "Add Vessel");
                Search(run, "Nordw");
                // A second search in the same dialog: the pick still inserts once.
                Search(run, "Nordw");
                PickRow(run, Records, "MV Nordwind");
                run.ScreenUntil("IMO 9234567, flag Malta");
                Menu(run, EditorMenu, "Add AutoText");
                Search(run, "Signature");
                PickRow(run, Records, ": Signature");
                // Two parts again means the vessel line occurs once, after the repeated search and
                // the added text.
                Assert.Equal(2, run.ScreenUntil("Operations department").Split("IMO 9234567").Length);
                Menu(run, EditorMenu, "Insert Vessel Search Result");
                // The bot result is added to the message text, which still holds the vessel line.
                Assert.Contains("IMO 9234567, flag Malta", run.ScreenUntil("ETA Rotterdam"));

                run.Do("type editText_subject_EditorView Agents briefing");
                run.Do("tap button_SelectSave_EditorView");
                // Saving asks first; Yes stores the draft and empties the editor, checked by the
                // empty subject and the missing recipients.
                Assert.Contains("Save Message as Draft?", run.Screen());
                run.Do("button Yes");
                screen = run.Screen();
                Assert.Contains("editText_subject_EditorView EditText \"\"", screen);
                Assert.DoesNotContain("agency@port.example", screen);

                run.Do("type editText_subject_EditorView Scratch");
                Menu(run, EditorMenu, "Clear Editor");
                // Clear Message empties the editor without keeping a draft, so Scratch must not
                // show up in the Drafts tab below.
                run.Do("button Clear Message");
                Assert.Contains("editText_subject_EditorView EditText \"\"", run.Screen());

                run.Do("tab Drafts");
                screen = run.ScreenUntil("Agents briefing");
                // Only the saved message counts as a draft.
                Assert.Contains("\"1 drafts\"", screen);
                Assert.DoesNotContain("Scratch", screen);
                Assert.DoesNotContain("E/System5", run.Output);
            }
        }

        [Fact]
        public void DraftsAreWrittenEditedDiscardedDeletedAndSent()
        {
            using (DeviceRun run = new DeviceRun().StartServer().StartDevice().LogIn())
            {
                string notes = Path.Combine(run.Home, "plan.txt");
                // A small text file to attach to the draft.
                File.WriteAllText(notes, "Port call plan\n");

                run.Do("tab Drafts");
                run.Do("tap Button_NewDraft_DraftEntriesView");
                run.Do("tap imageView_DropDown_DropDown");
                // The draft editor uses its own record picker list, unlike the Editor tab.
                run.Do("pick gridView_RecordPicker 1");
                run.Do("tap button_Address_Rcpt_DraftEditorView");
                PickRow(run, "gridView_RecordPicker", "Nordic Shipping Ltd");
                run.Do("pick gridView_RecordPicker 0");
                // A manual address that is no e-mail address is refused; the dialog stays open.
                run.Do("tap button_ExtraRcpt_DraftEditorView");
                run.Do("button Manual");
                run.Do("type editText_Text_EditText partner at example");
                run.Do("tap button_OK_ComponentDialogTextInsert");
                // An address without the e-mail form is refused with a notice, and the input
                // dialog stays open for a second try.
                Assert.Contains("Please set the valid mail address!", run.Screen());
                // OK only dismisses the notice; the valid address is then typed into the same
                // field.
                run.Do("button OK");
                run.Do("type editText_Text_EditText partner@example.org");
                run.Do("tap button_OK_ComponentDialogTextInsert");
                run.Do(DraftSubject + " Port call Hamburg");
                run.Do("type editText_MessageText_DraftEditorView Draft of the port call plan.");
                Menu(run, "button_Menu_DraftEditorView", "Add Attachment");
                run.Do("file " + notes);
                Assert.Contains("\"partner@example.org\"", run.Screen());
                // Save stores the draft and returns to the list of drafts, where the second draft
                // is started.
                SaveDraft(run, "Save");

                run.Do("tap Button_NewDraft_DraftEntriesView");
                run.Do(DraftSubject + " Second draft");
                SaveDraft(run, "Save");
                // Both saved drafts must be counted before the editing starts.
                run.ScreenUntil("\"2 drafts\"");

                // Edit and save, then edit and discard.
                PickRow(run, "GridView_DraftEntriesView", "Port call Hamburg");
                Menu(run, "buttonMenu_DraftEditorView", "Edit");
                run.Do(DraftSubject + " Port call Hamburg v2");
                SaveDraft(run, "Save");
                // Saving an edit shows the draft's details again with the new subject.
                run.ScreenUntil("editText_DraftMessage_detail_MessageSubject EditText \"Port call Hamburg v2\"");
                Menu(run, "buttonMenu_DraftEditorView", "Edit");
                run.Do(DraftSubject + " Throw away");
                // Discard drops the typed change, so the details still show the last saved
                // subject.
                SaveDraft(run, "Discard");
                Assert.Contains("editText_DraftMessage_detail_MessageSubject EditText \"Port call Hamburg v2\"", run.Screen());

                // Back returns to the list of drafts, where the second draft is picked and
                // deleted.
                run.Do("back");
                PickRow(run, "GridView_DraftEntriesView", "Second draft");
                Menu(run, "buttonMenu_DraftEditorView", "Delete");
                // Yes confirms the deletion; only one draft may be left and the discarded subject
                // must not show up anywhere.
                run.Do("button Yes");
                string screen = run.ScreenUntil("\"1 drafts\"");
                Assert.DoesNotContain("Second draft", screen);
                Assert.DoesNotContain("Throw away", screen);

                // Send continues in the Editor tab.
                run.Do("pick GridView_DraftEntriesView 0");
                run.Do("tap buttonSend_DraftDetailsView");
                // Sending a draft switches to the Editor tab with the draft's subject and
                // attachment filled in.
                screen = run.ScreenUntil("tabs: Messages | Addresses | Calendar | *Editor");
                Assert.Contains("editText_subject_EditorView EditText \"Port call Hamburg v2\"", screen);
                Assert.Contains("\"plan.txt\"", screen);
                run.Do("tap button_SelectAction_EditorView");
                run.Do("button Yes");
                // Individual messages (the device's setting): one message a recipient.
                JsonElement[] sent = SentMessages(run, "Port call Hamburg v2", 2);
                // The recipients of both messages together, sorted, must be exactly the two
                // addresses of the draft.
                Assert.Equal(new[] { "info@nordic-shipping.example", "partner@example.org" }, sent.SelectMany(m => Names(m, "Rcpt", "Address")).OrderBy(a => a).ToArray());
                // Each of the separate messages carries the draft's attachment and the same
                // sender.
                Assert.All(sent, m => Assert.Equal(new[] { "plan.txt" }, Names(m, "AttachNames", "Name")));
                Assert.All(sent, m => Assert.Equal("ops@office.example", m.GetProperty("Sender").GetString()));
                Assert.DoesNotContain("E/System5", run.Output);
            }
        }
    }
}
