using SELDANOR.MobileData.Base;
using SQLite;
using System;
using System.Runtime.Serialization;

namespace SELDANOR.MobileData.DataObjects.Attachments
{
    /// <summary>
    /// Class holding the record of a locally stored Attachment
    /// </summary>
    /// <remarks>This is not transmitted between server and client
    /// but only stored locally for the duration of a session and then it is deleted.
    /// To populate, we load the attachment as a list of strings into memory, break
    /// it into smaller string chunks and store it in a table. Once we begin synchronization
    /// with the Server, each record of these is sent out in separate port calls.  When the server
    /// gets all of them, it reconstructs them and stores it as a valid attachment.
    /// </remarks>
    [DataContract]
    [Table("LocalAttach")]
    public class LocalAttach : BaseDataObject
    {
        #region Data Properties
        /// <summary>
        /// Name is the same on every chunk of one attachment, and the chunks belong together
        /// through MessageId.
        /// </summary>
        private string name = string.Empty;
        [DataMember]
        [Column("Name")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Data holds one string chunk; order depends on SequenceNo, since records are sent
        /// separately.
        /// </summary>
        private string data = string.Empty;
        [DataMember]
        [Column("Data")]
        public string Data
        {
            get { return data; }
            set { data = value; }
        }

        private Guid messageId = Guid.Empty;
        [DataMember]
        [Column("MessageId")]
        public Guid MessageId
        {
            get { return messageId; }
            set { messageId = value; }
        }

        /// <summary>
        /// SequenceNo orders the chunks of one attachment for reassembly; each chunk needs a
        /// distinct value under the same MessageId.
        /// </summary>
        private int sequenceNo = 0;
        [DataMember]
        [Column("SequenceNo")]
        public int SequenceNo
        {
            get { return sequenceNo; }
            set { sequenceNo = value; }
        }
        #endregion

    }
}
