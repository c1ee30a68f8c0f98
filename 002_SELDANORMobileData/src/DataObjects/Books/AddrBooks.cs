/*
 * Defines four access-book records, AddrBooks, CalBooks, VslBooks and MsgBooks, each stored in its
 * own SQLite table and serialized through the data contract. Each record carries a name, three
 * permission flags and a link to one UserConfig. All four have the same shape: auto-properties for
 * the columns, a constructor that sets name, ID and flags, and explicit IAccessBook members that
 * forward to those properties. Code that only needs the permissions can handle any of the four
 * through IAccessBook without knowing which table the row came from.
 */
using System.Runtime.Serialization;
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;
using SELDANOR.MobileData.DataObjects.Config;
using SELDANOR.MobileData.Base;


namespace SELDANOR.MobileData.DataObjects.Books
{
    /// <summary>
    /// Maps to table AddrBooks. ID and the audit columns come from BaseDataObject, so each row adds
    /// only the name, the three flags and the UserConfigId foreign key.
    /// </summary>
    [DataContract]
    [Table("AddrBooks")]
    public class AddrBooks : BaseDataObject, IAccessBook
    {
        #region --xmldoc description properties--
        [DataMember]
        [Column("Name")]
        public string Name
        {
            get;
            set;
        }
        [DataMember]
        [Column("AllowEdit")]
        public bool AllowEdit
        {
            get;
            set;
        }
        [DataMember]
        [Column("AllowInsert")]
        public bool AllowInsert
        {
            get;
            set;
        }
        [DataMember]
        [Column("AllowDelete")]
        public bool AllowDelete
        {
            get;
            set;
        }

        /// <summary>
        /// [Ignore] keeps UUID out of the table, and it has no DataMember, so it is not in the data
        /// contract either. It lives only in memory and is 0 on any object just read or
        /// deserialized until it is set through IAccessBook.UUID(int).
        /// </summary>
        [Ignore]
        public int UUID
        {
            get;
            set;
        }


        /// <summary>
        /// Holds the ID of the owning UserConfig row. SQLiteNetExtensions uses this key to resolve
        /// the UserConfig property below, so the two must agree when the record is saved with its
        /// relations.
        /// </summary>
        [ForeignKey(typeof(UserConfig))]
        public Guid UserConfigId
        {
            get;
            set;
        }
        /// <summary>
        /// Not a column. SQLiteNetExtensions fills it from UserConfigId when the row is read
        /// through its relationship methods; plain SQLite-net queries leave it null.
        /// </summary>
        [ManyToOne]
        public UserConfig UserConfig
        {
            get;
            set;
        }
        #endregion


        /// <summary>
        /// SQLite-net's generic queries build rows through a public parameterless constructor, so
        /// this constructor must stay. BaseDataObject's field initialisers still supply a new
        /// random ID and the current CreationDate.
        /// </summary>
        public AddrBooks()
        {
        
        }
        /// <summary>
        /// Overwrites the random ID from BaseDataObject with the caller's ID, so the record takes
        /// the given key instead of a fresh one. The chained this() adds nothing beyond the base
        /// initialisers.
        /// </summary>
        public AddrBooks(string Name, Guid ID,  bool AllowEdit, bool AllowInsert, bool AllowDelete)
        : this()
        {
            this.Name = Name;
            this.ID = ID;
            this.AllowEdit = AllowEdit;
            this.AllowInsert = AllowInsert;
            this.AllowDelete = AllowDelete;
       
        }

       
        /// <summary>
        /// These interface members share their names with the properties. C# does not allow a
        /// method and a property with the same name as ordinary members, so they are implemented
        /// explicitly and can only be reached through an IAccessBook reference.
        /// </summary>
        bool IAccessBook.AllowEdit()
        {
            return this.AllowEdit;
        }
        bool IAccessBook.AllowDelete()
        {
            return this.AllowDelete;
        }
        bool IAccessBook.AllowInsert()
        {
            return this.AllowInsert;
        }
        Guid IAccessBook.ID()
        {
            return this.ID;
        }
        string IAccessBook.Name()
        {
            return this.Name;
        }
        int IAccessBook.UUID()
        {
            return UUID;
        }
        /// <summary>
        /// Setter overload of UUID(). Through the interface, it is the only way to change the
        /// in-memory UUID.
        /// </summary>
        void IAccessBook.UUID(int uuid)
        {
            UUID = uuid;
        }

    }
    /// <summary>
    /// Same shape and behaviour as AddrBooks, stored in table CalBooks. The same rules about the
    /// unstored UUID, the UserConfig link and the explicit members apply.
    /// </summary>
    [DataContract]
    [Table("CalBooks")]
    public class CalBooks : BaseDataObject, IAccessBook
    {
        #region --xmldoc description properties--

        [DataMember]
        [Column("Name")]
        public string Name
        {
            get;
            set;
        }//property Name

        [DataMember]
        [Column("AllowEdit")]
        public bool AllowEdit
        {
            get;
            set;
        }//property AllowEdit


        [DataMember]
        [Column("AllowInsert")]
        public bool AllowInsert
        {
            get;
            set;
        }//end property AllowInsert

        [DataMember]
        [Column("AllowDelete")]
        public bool AllowDelete
        {
            get;
            set;
        }//end property AllowDelete

        [Ignore]
        public int UUID
        {
            get;
            set;
        }

        [ForeignKey(typeof(UserConfig))]
        public Guid UserConfigId
        {
            get;
            set;
        }
        [ManyToOne]
        public UserConfig UserConfig
        {
            get;
            set;
        }
        #endregion

        public CalBooks()
        {
          
        }
        public CalBooks(string Name, Guid ID, bool AllowEdit, bool AllowInsert, bool AllowDelete)
        : this()
        {
            this.Name = Name;
            this.ID = ID;
            this.AllowEdit = AllowEdit;
            this.AllowInsert = AllowInsert;
            this.AllowDelete = AllowDelete;            
        }

        bool IAccessBook.AllowEdit()
        {
            return this.AllowEdit;
        }
        bool IAccessBook.AllowDelete()
        {
            return this.AllowDelete;
        }
        bool IAccessBook.AllowInsert()
        {
            return this.AllowInsert;
        }
        Guid IAccessBook.ID()
        {
            return this.ID;
        }
        string IAccessBook.Name()
        {
            return this.Name;
        }
        int IAccessBook.UUID()
        {
            return UUID;
        }
        void IAccessBook.UUID(int uuid)
        {
            UUID = uuid;
        }
    }

    /// <summary>
    /// Same shape and behaviour as AddrBooks, stored in table VslBooks, with the same unstored UUID
    /// and UserConfig link.
    /// </summary>
    [DataContract]
    [Table("VslBooks")]
    public class VslBooks : BaseDataObject, IAccessBook
    {
        #region --xmldoc description properties--
        [DataMember]
        [Column("Name")]
        public string Name
        {
            get;
            set;
        }

        [DataMember]
        [Column("AllowEdit")]
        public bool AllowEdit
        {
            get;
            set;
        }
        [DataMember]
        [Column("AllowInsert")]
        public bool AllowInsert
        {
            get;
            set;
        }
        [DataMember]
        [Column("AllowDelete")]
        public bool AllowDelete
        {
            get;
            set;
        }

        [Ignore]
        public int UUID
        {
            get;
            set;
        }

        [ForeignKey(typeof(UserConfig))]
        public Guid UserConfigId
        {
            get;
            set;
        }
        [ManyToOne]
        public UserConfig UserConfig
        {
            get;
            set;
        }
        #endregion
        public VslBooks()
        {
         
        }
        public VslBooks(string Name, Guid ID, bool AllowEdit, bool AllowInsert, bool AllowDelete)
        : this()
        {
            this.Name = Name;
            this.ID = ID;
            this.AllowEdit = AllowEdit;
            this.AllowInsert = AllowInsert;
            this.AllowDelete = AllowDelete;
        }
	 
        bool IAccessBook.AllowEdit()
        {
            return this.AllowEdit;
        }
        bool IAccessBook.AllowDelete()
        {
            return this.AllowDelete;
        }
        bool IAccessBook.AllowInsert()
        {
            return this.AllowInsert;
        }
        Guid IAccessBook.ID()
        {
            return this.ID;
        }
        string IAccessBook.Name()
        {
            return this.Name;
        }
        int IAccessBook.UUID()
        {
            return UUID;
        }
        void IAccessBook.UUID(int uuid)
        {
            UUID = uuid;
        }
    }
    /// <summary>
    /// Same shape and behaviour as AddrBooks, stored in table MsgBooks, with the same unstored UUID
    /// and UserConfig link.
    /// </summary>
    [DataContract]
    [Table("MsgBooks")]
    public class MsgBooks : BaseDataObject, IAccessBook
    {
        #region --xmldoc description properties--
        [DataMember]
        [Column("Name")]
        public string Name
        {
            get;
            set;
        }

        [DataMember]
        [Column("AllowEdit")]
        public bool AllowEdit
        {
            get;
            set;
        }
        [DataMember]
        [Column("AllowInsert")]
        public bool AllowInsert
        {
            get;
            set;
        }
        [DataMember]
        [Column("AllowDelete")]
        public bool AllowDelete
        {
            get;
            set;
        }//end property AllowDelete

        [Ignore]
        public int UUID
        {
            get;
            set;
        }

        [ForeignKey(typeof(UserConfig))]
        public Guid UserConfigId
        {
            get;
            set;
        }
        [ManyToOne]
        public UserConfig UserConfig
        {
            get;
            set;
        }
        #endregion

        public MsgBooks()
        {
        }
        public MsgBooks(string Name, Guid ID, bool AllowEdit, bool AllowInsert, bool AllowDelete)
        : this()
        {
            this.Name = Name;
            this.ID = ID;
            this.AllowEdit = AllowEdit;
            this.AllowInsert = AllowInsert;
            this.AllowDelete = AllowDelete;
        }

        bool IAccessBook.AllowEdit()
        {
            return this.AllowEdit;
        }
        bool IAccessBook.AllowDelete()
        {
            return this.AllowDelete;
        }
        bool IAccessBook.AllowInsert()
        {
            return this.AllowInsert;
        }
        Guid IAccessBook.ID()
        {
            return this.ID;
        }
        string IAccessBook.Name()
        {
            return this.Name;
        }
        int IAccessBook.UUID()
        {
            return UUID;
        }
        void IAccessBook.UUID(int uuid)
        {
            UUID = uuid;
        }
    }
}
