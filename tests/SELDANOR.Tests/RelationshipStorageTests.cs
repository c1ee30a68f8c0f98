/*
 * Saves messages, addresses and calendar entries with their child rows into a SQLite file and
 * reads them back through the SQLiteNetExtensions WithChildren calls. xUnit makes a new instance
 * for each test, so the constructor opens a fresh file and creates the tables, and Dispose closes
 * the connection and deletes the file. Each test saves an object graph recursively, reads it back
 * by key, and compares the child lists, the back references and the Guid lists kept on the parent
 * row. Two tests cover the edges: a second save leaves only the listed children, and reading a key
 * with no row throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SELDANOR.MobileData.DataObjects.Calendar;
using SELDANOR.MobileData.DataObjects.Client;
using SELDANOR.MobileData.DataObjects.Comm;
using SQLite;
using SQLiteNetExtensions.Extensions;
using Xunit;

namespace SELDANOR.Tests
{
    /// <summary>
    /// The data objects of 002 stored with their children and text blobs on a real SQLite file,
    /// through the WithChildren calls the app's BaseLayer makes.
    /// </summary>
    public class RelationshipStorageTests : IDisposable
    {
        /// <summary>
        /// A Guid in the file name gives each test instance a database of its own, so rows from one
        /// test never show up in another.
        /// </summary>
        private readonly string path = Path.Combine(Path.GetTempPath(), "seldanor-" + Guid.NewGuid().ToString("N") + ".db3");
        private readonly SQLiteConnection db;

        public RelationshipStorageTests()
        {
            // The last argument stores DateTime values as ticks, so the dates and times the tests
            // compare come back unchanged.
            db = new SQLiteConnection(path, SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex | SQLiteOpenFlags.ReadWrite, true);
            // The child tables are created too, because a recursive save writes each child as a
            // row of its own table.
            foreach (Type table in new[] { typeof(Message), typeof(MessageRcpt), typeof(MessageAttachName), typeof(Address), typeof(AddressComm),
                typeof(Calendar), typeof(CalendarException) })
            {
                db.CreateTable(table);
            }
        }

        /// <summary>
        /// The connection is closed first, so the file is no longer held open when it is deleted.
        /// </summary>
        public void Dispose()
        {
            db.Close();
            File.Delete(path);
        }

        /// <summary>
        /// Each call draws a new RcptID, so two recipients in one message never share one.
        /// </summary>
        private static MessageRcpt Rcpt(string name)
        {
            return new MessageRcpt { Name = name, Address = name + "@example.org", RcptID = Guid.NewGuid() };
        }

        [Fact]
        public void MessageComesBackWithRecipientsAttachmentNamesAndBooks()
        {
            var message = new Message { Subject = "Fuel report", Date = new DateTime(2024, 5, 6, 7, 8, 9) };
            message.Rcpt.AddRange(new[] { Rcpt("anna"), Rcpt("ben") });
            message.AttachNames.Add(new MessageAttachName { Name = "report.pdf", Size = 1200, Sequence = 1 });
            message.Books = new List<Guid> { Guid.NewGuid(), Guid.NewGuid() };

            // Passing true makes the save recursive: recipients and attachment names go into their
            // own tables with the message's key, and Books goes into a column on the message row.
            db.InsertOrReplaceWithChildren(message, true);
            // A recursive read rebuilds the lists and points each recipient's Message back at this
            // same read object, which Assert.Same checks.
            Message read = db.GetWithChildren<Message>(message.ID, true);

            Assert.Equal("Fuel report", read.Subject);
            Assert.Equal(new[] { "anna", "ben" }, read.Rcpt.Select(r => r.Name));
            // The children keep the IDs they had before the save, in the same order.
            Assert.Equal(message.Rcpt.Select(r => r.ID), read.Rcpt.Select(r => r.ID));
            Assert.All(read.Rcpt, r => Assert.Same(read, r.Message));
            Assert.Equal("report.pdf", Assert.Single(read.AttachNames).Name);
            Assert.Equal(message.Books, read.Books);
            // The children are rows of their own tables, keyed to the message.
            Assert.Equal(2, db.Table<MessageRcpt>().Count(r => r.MessageId == message.ID));
        }

        [Fact]
        public void AddressesComeBackWithTheirOwnCommNumbers()
        {
            var ship = new Address { Name = "MV Aurora", Books = new List<Guid> { Guid.NewGuid() } };
            ship.Comms.Add(new AddressComm { Number = "+47 111", AsDefault = true });
            ship.Comms.Add(new AddressComm { Number = "+47 222" });
            var office = new Address { Name = "Office" };
            office.Comms.Add(new AddressComm { Number = "+47 333" });

            db.InsertOrReplaceAllWithChildren(new List<Address> { ship, office }, true);
            // A null filter reads every Address. Keying the result by Name lets the asserts find
            // each address whatever order the rows come back in.
            Dictionary<string, Address> read = db.GetAllWithChildren<Address>(null, true).ToDictionary(a => a.Name);

            // Each address gets back only the comm rows keyed to it, in the order they were added.
            Assert.Equal(new[] { "+47 111", "+47 222" }, read["MV Aurora"].Comms.Select(c => c.Number));
            Assert.True(read["MV Aurora"].Comms[0].AsDefault);
            Assert.Equal(ship.Books, read["MV Aurora"].Books);
            Assert.Equal("+47 333", Assert.Single(read["Office"].Comms).Number);
            // An address saved without Books reads back an empty list, not null. Assert.Empty
            // would throw on null.
            Assert.Empty(read["Office"].Books);
        }

        [Fact]
        public void CalendarComesBackWithExceptionsAndItsTextBlobLists()
        {
            var calendar = new Calendar { Subject = "Crew change", StartDate = new DateTime(2024, 6, 1, 8, 0, 0), IsRecurring = true };
            calendar.Exceptions.Add(new CalendarException { RecurrenceIndex = 2, Subject = "Moved", Start = new DateTime(2024, 6, 15, 9, 0, 0) });
            calendar.Invitations = new List<Guid> { Guid.NewGuid() };
            calendar.Facilities = new List<Guid> { Guid.NewGuid(), Guid.NewGuid() };
            calendar.Equipment = new List<Guid> { Guid.NewGuid() }; // its setter leaves the JSON column to the save

            db.InsertOrReplaceWithChildren(calendar, true);
            Calendar read = db.GetWithChildren<Calendar>(calendar.ID, true);

            CalendarException exception = Assert.Single(read.Exceptions);
            Assert.Equal(("Moved", 2, calendar.Exceptions[0].Start), (exception.Subject, exception.RecurrenceIndex, exception.Start));
            // The save filled in CalendarId from the parent's key. The test never set it on the
            // exception.
            Assert.Equal(calendar.ID, exception.CalendarId);
            Assert.Equal(calendar.Invitations, read.Invitations);
            Assert.Equal(calendar.Facilities, read.Facilities);
            Assert.Equal(calendar.Equipment, read.Equipment);
        }

        [Fact]
        public void SavingAgainDropsChildrenNoLongerInTheList()
        {
            var message = new Message { Subject = "Crew list" };
            message.Rcpt.AddRange(new[] { Rcpt("anna"), Rcpt("ben") });
            db.InsertOrReplaceWithChildren(message, true);

            // Removing anna and renaming ben before the second save: the read then holds only ben,
            // with the new name, so the save both updated the kept child and unlinked the removed
            // one.
            message.Rcpt.RemoveAt(0);
            message.Rcpt[0].Name = "ben b.";
            db.InsertOrReplaceWithChildren(message, true);

            Assert.Equal("ben b.", Assert.Single(db.GetWithChildren<Message>(message.ID, true).Rcpt).Name);
        }

        [Fact]
        public void GetWithChildrenOfAMissingRowThrows()
        {
            // GetWithChildren reads the parent row with Get, which throws
            // InvalidOperationException when no row has that key.
            Assert.Throws<InvalidOperationException>(() => db.GetWithChildren<Message>(Guid.NewGuid(), true));
        }
    }
}
