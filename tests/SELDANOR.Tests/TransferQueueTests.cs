/*
 * Checks what the view models and TransferQueueLayer write to the send queue, and how the timer
 * procedure treats queued rows. Each test queues one record, through a view model or through
 * SetTransferQueue. It then polls the pending rows for that record, because queuing can finish on
 * the thread pool. The insert and update tests also load the stored new record and map it to its
 * service object, whose ID must equal the row's Rec_ID. The last two tests run
 * TransferQueeTimerProcedure once. A row set to four attempts leaves the pending list with
 * State.Error. A deletion that reaches no server stays pending with one attempt counted.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.Layer.Comm;
using SELDANOR.MobileApps.Data.Layer.DeviceSystem;
using SELDANOR.MobileApps.Data.ViewModel.Client;
using SELDANOR.MobileApps.Data.ViewModel.Comm;
using SELDANOR.MobileApps.Data.ViewModel.Editor;
using SELDANOR.MobileData.DataObjects.Books;
using SELDANOR.MobileData.DataObjects.Client;
using SELDANOR.MobileData.DataObjects.Comm;
using SELDANOR.MobileData.DataObjects.Config;
using SELDANOR.MobileData.Enums;
using Xunit;
using Action = SELDANOR.MobileData.Enums.Action;

namespace SELDANOR.Tests
{
    /// <summary>
    /// What the view models put into the send queue is what TransferQueueLayer.SendRecordToServer_WCF
    /// sends: its branches test the row's Rec_Type and Action against the enum names used below
    /// (Message with Reading or Insert, Client with Insert or Update), then look the record up by
    /// Rec_ID and delete it by the ID of the mapped service object.
    /// </summary>
    [Collection(AppSessionCollection.Name)]
    public class TransferQueueTests
    {
        private static TransferQueueLayer Queue
        {
            get { return BaseSystemData.System5MobileBackroundServices.TransqDataLayer; }
        }

        /// <summary>The pending row of a record, waited for while a view model queues it on the thread pool.</summary>
        private static SystemTransferQueue PendingRow(Guid recordId)
        {
            // Checks every 50 ms for up to 15 seconds. SingleOrDefault also fails the test if the
            // same record was queued twice.
            Stopwatch watch = Stopwatch.StartNew();
            SystemTransferQueue row;
            while ((row = Queue.GetTransferQueueRecordsBySQLConditions().SingleOrDefault(r => r.Rec_ID == recordId)) == null && watch.Elapsed.TotalSeconds < 15)
            {
                Thread.Sleep(50);
            }
            Assert.NotNull(row);
            return row;
        }

        [Fact]
        public void OpeningAnUnreadMessageQueuesItsReadMark()
        {
            MsgBooks book = new MsgBooks("Operations", Guid.NewGuid(), true, true, true);
            Message message = new Message { Subject = "Bunker plan", ReferencenNo = 4711, Books = { book.ID } };
            // The view model reads the book and the message from these static selections, so both
            // must be set before the call.
            MessagesViewModel.SelectedAccessBook = book;
            MessagesViewModel.SelectedMessage = message;

            MessagesViewModel.SetMessageReadStateToTransferQueue();

            SystemTransferQueue row = PendingRow(message.ID);
            Assert.Equal(((int)Action.Reading, (int)Rec_Type.Message, (int)State.None), (row.Action, row.Rec_Type, row.State));
            // The row carries the book the message was opened under.
            Assert.Equal(book.ID, row.Rec_Access_Book_ID);
            // The mark is kept on the device too.
            MessageDataLayer stored = new MessageDataLayer();
            stored.GetMessagesFromLocalStorage();
            Assert.True(stored.AllMessages.Single(m => m.ID == message.ID).Read);
        }

        [Fact]
        public void SendingFromTheEditorQueuesTheStoredNewMessage()
        {
            EditorViewModel.NewMessage = new NewMessage { Subject = "ETA Rotterdam", Text = "Arriving 18:00" };
            // The ID is read before sending, because the view model clears NewMessage afterwards.
            Guid id = EditorViewModel.NewMessage.ID;
            Assert.True(EditorViewModel.InsertRcptToMessage(EditorViewModel.CreateNewBaseRcpt(Guid.NewGuid(), Guid.Empty, "ops@office.example", "OPS", "Operations", 0, 0), false));

            EditorViewModel.SetNewMessageToTransferQueue();

            SystemTransferQueue row = PendingRow(id);
            Assert.Equal(((int)Action.Insert, (int)Rec_Type.Message, (int)State.None), (row.Action, row.Rec_Type, row.State));
            Stopwatch watch = Stopwatch.StartNew();
            // Waits until the editor clears NewMessage, so the stored message is read only after
            // the view model has finished with it.
            while (EditorViewModel.NewMessage != null && watch.Elapsed.TotalSeconds < 15)
            {
                Thread.Sleep(50);
            }
            NewMessage stored = Queue.NewMsgDataLayer.GetNewMessageById(row.Rec_ID);
            Assert.NotNull(stored);
            Assert.Equal("Operations", Assert.Single(stored.NewRcpt).Name);
            // Mapping keeps the record's ID, so the object sent and the row looked up by Rec_ID
            // refer to the same record.
            Assert.Equal(row.Rec_ID, Queue.NewMsgDataLayer.SetNewMessageToWCFObject(stored).ID);
        }

        [Fact]
        public void ChangingAnAddressQueuesTheStoredChange()
        {
            AddrBooks book = new AddrBooks("Company contacts", Guid.NewGuid(), true, true, true);
            Address address = new Address { Name = "MV Aurora", Key = "AURORA", RootID = Guid.NewGuid(), Books = { book.ID } };
            address.Comms.Add(new AddressComm { Number = "+47 111", AddressId = address.ID });
            AdressesViewModel.SelectedAccessBook = book;

            // The action passed here is the one the row must echo. An address is queued with
            // Rec_Type Client.
            Assert.True(AdressesViewModel.SetModifiedAddressToTransferQueue(address, Action.Update));

            SystemTransferQueue row = PendingRow(address.ID);
            Assert.Equal(((int)Action.Update, (int)Rec_Type.Client, (int)State.None), (row.Action, row.Rec_Type, row.State));
            // The address's RootID and the selected book both end up on the row.
            Assert.Equal((address.RootID, book.ID), (row.Rec_Root_ID, row.Rec_Access_Book_ID));
            NewAddress stored = Queue.NewAddrDataLayer.GetNewAddressById(row.Rec_ID);
            Assert.NotNull(stored);
            Assert.Equal("+47 111", Assert.Single(stored.Comms).Number);
            Assert.Equal(row.Rec_ID, Queue.NewAddrDataLayer.MapNewAddressToWCFObject(stored).ID);
        }

        [Fact]
        public void ARecordTriedFourTimesIsGivenUpAndNoLongerSent()
        {
            Guid recordId = Guid.NewGuid();
            Assert.True(Queue.SetTransferQueue(Action.Reading, Rec_Type.Message, recordId, Guid.Empty, Guid.Empty, "read"));
            SystemTransferQueue row = PendingRow(recordId);
            // Setting Attempts to 4 and saving the row puts it at the point where the timer
            // procedure gives it up.
            row.Attempts = 4;
            Assert.True(Queue.UpdateTransferQueueRecord(row));

            Queue.TransferQueeTimerProcedure();

            // The row is not deleted. It drops out of the pending list but stays among all
            // records, marked State.Error.
            Assert.DoesNotContain(Queue.GetTransferQueueRecordsBySQLConditions(), r => r.Rec_ID == recordId);
            Assert.Equal((int)State.Error, Queue.GetAllTransferQueueRecords().Single(r => r.Rec_ID == recordId).State);
        }

        [Fact]
        public void ADeletionStaysQueuedWhileNoServerIsReached()
        {
            Guid recordId = Guid.NewGuid();
            Assert.True(Queue.SetTransferQueue(Action.Delete, Rec_Type.Message, recordId, Guid.Empty, Guid.Empty, "delete"));
            PendingRow(recordId);

            // No URL is set in these tests, so the web service is not reached.
            Queue.TransferQueeTimerProcedure();

            // The failed try is counted on the row, and the row stays pending instead of being
            // deleted or given up.
            Assert.Equal(1, PendingRow(recordId).Attempts);
        }
    }
}
