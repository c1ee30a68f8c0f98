// Data types of the web service's contract that the generated Reference.cs and
// SELDANOR.MobileApps.AndroidWCFService.cs use and lack, in the same generated style: each has the
// property names and types of the SELDANOR.MobileData class of the same name, collections as arrays.
namespace SELDANOR.MobileApps.AndroidWCFService {
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NewCalendar))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CalendarException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Calendar))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NewMessage))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Message))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MessageRcpt))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SystemConfig))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UserConfig))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MsgBooks))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AddrBooks))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CalBooks))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VslBooks))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SendGroup))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NewCalendarException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NewMessageRcpt))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NewMessageAttachInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NewMessageAttach))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MessageAttachName))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Address))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AddressComm))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NewAddress))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NewAddressComm))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Country))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Folder))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FolderAndStorageEntries))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WebserviceConfig))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class BaseDataObject {
        
        private System.Guid iDField;
        
        private string sYS_IDField;
        
        private System.Guid sYS_SYNCField;
        
        private System.DateTime creationDateField;
        
        private string createdByField;
        
        private System.DateTime changedDateField;
        
        private string changedByField;
        
        private bool toBeDeletedField;
        
        private bool isLoadedField;
        
        /// <remarks/>
        public System.Guid ID {
            get {
                return this.iDField;
            }
            set {
                this.iDField = value;
            }
        }
        
        /// <remarks/>
        public string SYS_ID {
            get {
                return this.sYS_IDField;
            }
            set {
                this.sYS_IDField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid SYS_SYNC {
            get {
                return this.sYS_SYNCField;
            }
            set {
                this.sYS_SYNCField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime CreationDate {
            get {
                return this.creationDateField;
            }
            set {
                this.creationDateField = value;
            }
        }
        
        /// <remarks/>
        public string CreatedBy {
            get {
                return this.createdByField;
            }
            set {
                this.createdByField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime ChangedDate {
            get {
                return this.changedDateField;
            }
            set {
                this.changedDateField = value;
            }
        }
        
        /// <remarks/>
        public string ChangedBy {
            get {
                return this.changedByField;
            }
            set {
                this.changedByField = value;
            }
        }
        
        /// <remarks/>
        public bool ToBeDeleted {
            get {
                return this.toBeDeletedField;
            }
            set {
                this.toBeDeletedField = value;
            }
        }
        
        /// <remarks/>
        public bool IsLoaded {
            get {
                return this.isLoadedField;
            }
            set {
                this.isLoadedField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class SendGroup : BaseDataObject {
        
        private string nameField;
        
        private string addressField;
        
        private System.Guid userConfigIdField;
        
        private UserConfig userConfigField;
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string Address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid UserConfigId {
            get {
                return this.userConfigIdField;
            }
            set {
                this.userConfigIdField = value;
            }
        }
        
        /// <remarks/>
        public UserConfig UserConfig {
            get {
                return this.userConfigField;
            }
            set {
                this.userConfigField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class NewCalendarException : BaseDataObject {
        
        private bool isDeletedField;
        
        private System.DateTime startField;
        
        private System.DateTime endField;
        
        private int recurrenceIndexField;
        
        private string subjectField;
        
        private string locationField;
        
        private string descriptionField;
        
        private System.Guid calendarIdField;
        
        private NewCalendar calendarField;
        
        /// <remarks/>
        public bool IsDeleted {
            get {
                return this.isDeletedField;
            }
            set {
                this.isDeletedField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime Start {
            get {
                return this.startField;
            }
            set {
                this.startField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime End {
            get {
                return this.endField;
            }
            set {
                this.endField = value;
            }
        }
        
        /// <remarks/>
        public int RecurrenceIndex {
            get {
                return this.recurrenceIndexField;
            }
            set {
                this.recurrenceIndexField = value;
            }
        }
        
        /// <remarks/>
        public string Subject {
            get {
                return this.subjectField;
            }
            set {
                this.subjectField = value;
            }
        }
        
        /// <remarks/>
        public string Location {
            get {
                return this.locationField;
            }
            set {
                this.locationField = value;
            }
        }
        
        /// <remarks/>
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid CalendarId {
            get {
                return this.calendarIdField;
            }
            set {
                this.calendarIdField = value;
            }
        }
        
        /// <remarks/>
        public NewCalendar Calendar {
            get {
                return this.calendarField;
            }
            set {
                this.calendarField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class NewMessageRcpt : BaseDataObject {
        
        private string nameField;
        
        private string addressField;
        
        private string keyField;
        
        private System.Guid rootIDField;
        
        private System.Guid rcptIDField;
        
        private int serviceField;
        
        private int rcptModeField;
        
        private System.Guid messageIdField;
        
        private NewMessage messageField;
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string Address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }
        
        /// <remarks/>
        public string Key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid RootID {
            get {
                return this.rootIDField;
            }
            set {
                this.rootIDField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid RcptID {
            get {
                return this.rcptIDField;
            }
            set {
                this.rcptIDField = value;
            }
        }
        
        /// <remarks/>
        public int Service {
            get {
                return this.serviceField;
            }
            set {
                this.serviceField = value;
            }
        }
        
        /// <remarks/>
        public int RcptMode {
            get {
                return this.rcptModeField;
            }
            set {
                this.rcptModeField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid MessageId {
            get {
                return this.messageIdField;
            }
            set {
                this.messageIdField = value;
            }
        }
        
        /// <remarks/>
        public NewMessage Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class NewMessageAttachInfo : BaseDataObject {
        
        private System.Guid originalMessageIDField;
        
        private int sequenceNoField;
        
        private System.Guid messageIdField;
        
        private NewMessage messageField;
        
        /// <remarks/>
        public System.Guid OriginalMessageID {
            get {
                return this.originalMessageIDField;
            }
            set {
                this.originalMessageIDField = value;
            }
        }
        
        /// <remarks/>
        public int SequenceNo {
            get {
                return this.sequenceNoField;
            }
            set {
                this.sequenceNoField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid MessageId {
            get {
                return this.messageIdField;
            }
            set {
                this.messageIdField = value;
            }
        }
        
        /// <remarks/>
        public NewMessage Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class NewMessageAttach : BaseDataObject {
        
        private string nameField;
        
        private string dataField;
        
        private long sizeField;
        
        private System.Guid messageIdField;
        
        private NewMessage messageField;
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string Data {
            get {
                return this.dataField;
            }
            set {
                this.dataField = value;
            }
        }
        
        /// <remarks/>
        public long Size {
            get {
                return this.sizeField;
            }
            set {
                this.sizeField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid MessageId {
            get {
                return this.messageIdField;
            }
            set {
                this.messageIdField = value;
            }
        }
        
        /// <remarks/>
        public NewMessage Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class MessageAttachName : BaseDataObject {
        
        private string nameField;
        
        private int sizeField;
        
        private int sequenceField;
        
        private System.Guid messageIdField;
        
        private Message messageField;
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public int Size {
            get {
                return this.sizeField;
            }
            set {
                this.sizeField = value;
            }
        }
        
        /// <remarks/>
        public int Sequence {
            get {
                return this.sequenceField;
            }
            set {
                this.sequenceField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid MessageId {
            get {
                return this.messageIdField;
            }
            set {
                this.messageIdField = value;
            }
        }
        
        /// <remarks/>
        public Message Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Address : BaseDataObject {
        
        private System.Guid rootIDField;
        
        private System.Guid parentIDField;
        
        private int addrTypeField;
        
        private string keyField;
        
        private string commentField;
        
        private string countryIDField;
        
        private string natIDField;
        
        private bool isDeletedField;
        
        private string attrField;
        
        private System.Guid positionField;
        
        private System.Guid titleField;
        
        private long birthdayField;
        
        private string initialsField;
        
        private int genderField;
        
        private string nameField;
        
        private string firstNameField;
        
        private string lastNameField;
        
        private string middleNameField;
        
        private string visAddressField;
        
        private string visTownField;
        
        private string visZipField;
        
        private string poAddressField;
        
        private string poTownField;
        
        private string poZipField;
        
        private AddressComm[] commsField;
        
        private System.Guid[] booksField;
        
        private string booksBlobField;
        
        /// <remarks/>
        public System.Guid RootID {
            get {
                return this.rootIDField;
            }
            set {
                this.rootIDField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid ParentID {
            get {
                return this.parentIDField;
            }
            set {
                this.parentIDField = value;
            }
        }
        
        /// <remarks/>
        public int AddrType {
            get {
                return this.addrTypeField;
            }
            set {
                this.addrTypeField = value;
            }
        }
        
        /// <remarks/>
        public string Key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        /// <remarks/>
        public string Comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
            }
        }
        
        /// <remarks/>
        public string CountryID {
            get {
                return this.countryIDField;
            }
            set {
                this.countryIDField = value;
            }
        }
        
        /// <remarks/>
        public string NatID {
            get {
                return this.natIDField;
            }
            set {
                this.natIDField = value;
            }
        }
        
        /// <remarks/>
        public bool IsDeleted {
            get {
                return this.isDeletedField;
            }
            set {
                this.isDeletedField = value;
            }
        }
        
        /// <remarks/>
        public string Attr {
            get {
                return this.attrField;
            }
            set {
                this.attrField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid Position {
            get {
                return this.positionField;
            }
            set {
                this.positionField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid Title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
        
        /// <remarks/>
        public long Birthday {
            get {
                return this.birthdayField;
            }
            set {
                this.birthdayField = value;
            }
        }
        
        /// <remarks/>
        public string Initials {
            get {
                return this.initialsField;
            }
            set {
                this.initialsField = value;
            }
        }
        
        /// <remarks/>
        public int Gender {
            get {
                return this.genderField;
            }
            set {
                this.genderField = value;
            }
        }
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string FirstName {
            get {
                return this.firstNameField;
            }
            set {
                this.firstNameField = value;
            }
        }
        
        /// <remarks/>
        public string LastName {
            get {
                return this.lastNameField;
            }
            set {
                this.lastNameField = value;
            }
        }
        
        /// <remarks/>
        public string MiddleName {
            get {
                return this.middleNameField;
            }
            set {
                this.middleNameField = value;
            }
        }
        
        /// <remarks/>
        public string VisAddress {
            get {
                return this.visAddressField;
            }
            set {
                this.visAddressField = value;
            }
        }
        
        /// <remarks/>
        public string VisTown {
            get {
                return this.visTownField;
            }
            set {
                this.visTownField = value;
            }
        }
        
        /// <remarks/>
        public string VisZip {
            get {
                return this.visZipField;
            }
            set {
                this.visZipField = value;
            }
        }
        
        /// <remarks/>
        public string PoAddress {
            get {
                return this.poAddressField;
            }
            set {
                this.poAddressField = value;
            }
        }
        
        /// <remarks/>
        public string PoTown {
            get {
                return this.poTownField;
            }
            set {
                this.poTownField = value;
            }
        }
        
        /// <remarks/>
        public string PoZip {
            get {
                return this.poZipField;
            }
            set {
                this.poZipField = value;
            }
        }
        
        /// <remarks/>
        public AddressComm[] Comms {
            get {
                return this.commsField;
            }
            set {
                this.commsField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid[] Books {
            get {
                return this.booksField;
            }
            set {
                this.booksField = value;
            }
        }
        
        /// <remarks/>
        public string BooksBlob {
            get {
                return this.booksBlobField;
            }
            set {
                this.booksBlobField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class AddressComm : BaseDataObject {
        
        private int serviceField;
        
        private string countryIDField;
        
        private string areaCodeField;
        
        private string numberField;
        
        private string receivedIDField;
        
        private string commentField;
        
        private bool afterOfficeField;
        
        private bool asDefaultField;
        
        private string dialNumberField;
        
        private System.Guid addressIdField;
        
        private Address addressField;
        
        /// <remarks/>
        public int Service {
            get {
                return this.serviceField;
            }
            set {
                this.serviceField = value;
            }
        }
        
        /// <remarks/>
        public string CountryID {
            get {
                return this.countryIDField;
            }
            set {
                this.countryIDField = value;
            }
        }
        
        /// <remarks/>
        public string AreaCode {
            get {
                return this.areaCodeField;
            }
            set {
                this.areaCodeField = value;
            }
        }
        
        /// <remarks/>
        public string Number {
            get {
                return this.numberField;
            }
            set {
                this.numberField = value;
            }
        }
        
        /// <remarks/>
        public string ReceivedID {
            get {
                return this.receivedIDField;
            }
            set {
                this.receivedIDField = value;
            }
        }
        
        /// <remarks/>
        public string Comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
            }
        }
        
        /// <remarks/>
        public bool AfterOffice {
            get {
                return this.afterOfficeField;
            }
            set {
                this.afterOfficeField = value;
            }
        }
        
        /// <remarks/>
        public bool AsDefault {
            get {
                return this.asDefaultField;
            }
            set {
                this.asDefaultField = value;
            }
        }
        
        /// <remarks/>
        public string DialNumber {
            get {
                return this.dialNumberField;
            }
            set {
                this.dialNumberField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid AddressId {
            get {
                return this.addressIdField;
            }
            set {
                this.addressIdField = value;
            }
        }
        
        /// <remarks/>
        public Address Address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class NewAddress : BaseDataObject {
        
        private System.Guid rootIDField;
        
        private System.Guid parentIDField;
        
        private int addrTypeField;
        
        private string keyField;
        
        private string commentField;
        
        private string countryIDField;
        
        private string natIDField;
        
        private bool isDeletedField;
        
        private string attrField;
        
        private System.Guid positionField;
        
        private System.Guid titleField;
        
        private long birthdayField;
        
        private string initialsField;
        
        private int genderField;
        
        private string nameField;
        
        private string firstNameField;
        
        private string lastNameField;
        
        private string middleNameField;
        
        private string visAddressField;
        
        private string visTownField;
        
        private string visZipField;
        
        private string poAddressField;
        
        private string poTownField;
        
        private string poZipField;
        
        private NewAddressComm[] commsField;
        
        private System.Guid[] booksField;
        
        private string booksBlobField;
        
        /// <remarks/>
        public System.Guid RootID {
            get {
                return this.rootIDField;
            }
            set {
                this.rootIDField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid ParentID {
            get {
                return this.parentIDField;
            }
            set {
                this.parentIDField = value;
            }
        }
        
        /// <remarks/>
        public int AddrType {
            get {
                return this.addrTypeField;
            }
            set {
                this.addrTypeField = value;
            }
        }
        
        /// <remarks/>
        public string Key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        /// <remarks/>
        public string Comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
            }
        }
        
        /// <remarks/>
        public string CountryID {
            get {
                return this.countryIDField;
            }
            set {
                this.countryIDField = value;
            }
        }
        
        /// <remarks/>
        public string NatID {
            get {
                return this.natIDField;
            }
            set {
                this.natIDField = value;
            }
        }
        
        /// <remarks/>
        public bool IsDeleted {
            get {
                return this.isDeletedField;
            }
            set {
                this.isDeletedField = value;
            }
        }
        
        /// <remarks/>
        public string Attr {
            get {
                return this.attrField;
            }
            set {
                this.attrField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid Position {
            get {
                return this.positionField;
            }
            set {
                this.positionField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid Title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
        
        /// <remarks/>
        public long Birthday {
            get {
                return this.birthdayField;
            }
            set {
                this.birthdayField = value;
            }
        }
        
        /// <remarks/>
        public string Initials {
            get {
                return this.initialsField;
            }
            set {
                this.initialsField = value;
            }
        }
        
        /// <remarks/>
        public int Gender {
            get {
                return this.genderField;
            }
            set {
                this.genderField = value;
            }
        }
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string FirstName {
            get {
                return this.firstNameField;
            }
            set {
                this.firstNameField = value;
            }
        }
        
        /// <remarks/>
        public string LastName {
            get {
                return this.lastNameField;
            }
            set {
                this.lastNameField = value;
            }
        }
        
        /// <remarks/>
        public string MiddleName {
            get {
                return this.middleNameField;
            }
            set {
                this.middleNameField = value;
            }
        }
        
        /// <remarks/>
        public string VisAddress {
            get {
                return this.visAddressField;
            }
            set {
                this.visAddressField = value;
            }
        }
        
        /// <remarks/>
        public string VisTown {
            get {
                return this.visTownField;
            }
            set {
                this.visTownField = value;
            }
        }
        
        /// <remarks/>
        public string VisZip {
            get {
                return this.visZipField;
            }
            set {
                this.visZipField = value;
            }
        }
        
        /// <remarks/>
        public string PoAddress {
            get {
                return this.poAddressField;
            }
            set {
                this.poAddressField = value;
            }
        }
        
        /// <remarks/>
        public string PoTown {
            get {
                return this.poTownField;
            }
            set {
                this.poTownField = value;
            }
        }
        
        /// <remarks/>
        public string PoZip {
            get {
                return this.poZipField;
            }
            set {
                this.poZipField = value;
            }
        }
        
        /// <remarks/>
        public NewAddressComm[] Comms {
            get {
                return this.commsField;
            }
            set {
                this.commsField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid[] Books {
            get {
                return this.booksField;
            }
            set {
                this.booksField = value;
            }
        }
        
        /// <remarks/>
        public string BooksBlob {
            get {
                return this.booksBlobField;
            }
            set {
                this.booksBlobField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class NewAddressComm : BaseDataObject {
        
        private int serviceField;
        
        private string countryIDField;
        
        private string areaCodeField;
        
        private string numberField;
        
        private string receivedIDField;
        
        private string commentField;
        
        private bool afterOfficeField;
        
        private bool asDefaultField;
        
        private string dialNumberField;
        
        private System.Guid addressIdField;
        
        private NewAddress addressField;
        
        /// <remarks/>
        public int Service {
            get {
                return this.serviceField;
            }
            set {
                this.serviceField = value;
            }
        }
        
        /// <remarks/>
        public string CountryID {
            get {
                return this.countryIDField;
            }
            set {
                this.countryIDField = value;
            }
        }
        
        /// <remarks/>
        public string AreaCode {
            get {
                return this.areaCodeField;
            }
            set {
                this.areaCodeField = value;
            }
        }
        
        /// <remarks/>
        public string Number {
            get {
                return this.numberField;
            }
            set {
                this.numberField = value;
            }
        }
        
        /// <remarks/>
        public string ReceivedID {
            get {
                return this.receivedIDField;
            }
            set {
                this.receivedIDField = value;
            }
        }
        
        /// <remarks/>
        public string Comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
            }
        }
        
        /// <remarks/>
        public bool AfterOffice {
            get {
                return this.afterOfficeField;
            }
            set {
                this.afterOfficeField = value;
            }
        }
        
        /// <remarks/>
        public bool AsDefault {
            get {
                return this.asDefaultField;
            }
            set {
                this.asDefaultField = value;
            }
        }
        
        /// <remarks/>
        public string DialNumber {
            get {
                return this.dialNumberField;
            }
            set {
                this.dialNumberField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid AddressId {
            get {
                return this.addressIdField;
            }
            set {
                this.addressIdField = value;
            }
        }
        
        /// <remarks/>
        public NewAddress Address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Country : BaseDataObject {
        
        private string nameField;
        
        private string countryCodeField;
        
        private string iSOCodeField;
        
        private string phonePrefixField;
        
        private int uUIDField;
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string CountryCode {
            get {
                return this.countryCodeField;
            }
            set {
                this.countryCodeField = value;
            }
        }
        
        /// <remarks/>
        public string ISOCode {
            get {
                return this.iSOCodeField;
            }
            set {
                this.iSOCodeField = value;
            }
        }
        
        /// <remarks/>
        public string PhonePrefix {
            get {
                return this.phonePrefixField;
            }
            set {
                this.phonePrefixField = value;
            }
        }
        
        /// <remarks/>
        public int UUID {
            get {
                return this.uUIDField;
            }
            set {
                this.uUIDField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Folder : BaseDataObject {
        
        private string nameField;
        
        private System.Guid parentField;
        
        private bool hasChildrenField;
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid Parent {
            get {
                return this.parentField;
            }
            set {
                this.parentField = value;
            }
        }
        
        /// <remarks/>
        public bool HasChildren {
            get {
                return this.hasChildrenField;
            }
            set {
                this.hasChildrenField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class FolderAndStorageEntries : BaseDataObject {
        
        private System.Guid messageIDField;
        
        private int docNoField;
        
        private string senderField;
        
        private string receiverField;
        
        private string subjectField;
        
        private System.DateTime dateField;
        
        private bool inboundField;
        
        private bool hasAttachmentsField;
        
        /// <remarks/>
        public System.Guid MessageID {
            get {
                return this.messageIDField;
            }
            set {
                this.messageIDField = value;
            }
        }
        
        /// <remarks/>
        public int DocNo {
            get {
                return this.docNoField;
            }
            set {
                this.docNoField = value;
            }
        }
        
        /// <remarks/>
        public string Sender {
            get {
                return this.senderField;
            }
            set {
                this.senderField = value;
            }
        }
        
        /// <remarks/>
        public string Receiver {
            get {
                return this.receiverField;
            }
            set {
                this.receiverField = value;
            }
        }
        
        /// <remarks/>
        public string Subject {
            get {
                return this.subjectField;
            }
            set {
                this.subjectField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime Date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        /// <remarks/>
        public bool Inbound {
            get {
                return this.inboundField;
            }
            set {
                this.inboundField = value;
            }
        }
        
        /// <remarks/>
        public bool HasAttachments {
            get {
                return this.hasAttachmentsField;
            }
            set {
                this.hasAttachmentsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class WebserviceConfig : BaseDataObject {
        
        private int versionField;
        
        private string commentField;
        
        /// <remarks/>
        public int Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        /// <remarks/>
        public string Comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class DocInfo {
        
        private string readByField;
        
        private string repliedByField;
        
        private string editedByField;
        
        private string commentsField;
        
        /// <remarks/>
        public string ReadBy {
            get {
                return this.readByField;
            }
            set {
                this.readByField = value;
            }
        }
        
        /// <remarks/>
        public string RepliedBy {
            get {
                return this.repliedByField;
            }
            set {
                this.repliedByField = value;
            }
        }
        
        /// <remarks/>
        public string EditedBy {
            get {
                return this.editedByField;
            }
            set {
                this.editedByField = value;
            }
        }
        
        /// <remarks/>
        public string Comments {
            get {
                return this.commentsField;
            }
            set {
                this.commentsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class ObjectRec {
        
        private System.Guid idField;
        
        private string nameField;
        
        /// <remarks/>
        public System.Guid Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class CommGroup {
        
        private System.Guid idField;
        
        private string nameField;
        
        private int entriesField;
        
        private string folderField;
        
        /// <remarks/>
        public System.Guid Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public int Entries {
            get {
                return this.entriesField;
            }
            set {
                this.entriesField = value;
            }
        }
        
        /// <remarks/>
        public string Folder {
            get {
                return this.folderField;
            }
            set {
                this.folderField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class CommGroupEntry {
        
        private string nameField;
        
        private string addressField;
        
        private string keyField;
        
        private System.Guid rootIDField;
        
        private System.Guid rcptIDField;
        
        private int serviceField;
        
        private int rcptModeField;
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string Address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }
        
        /// <remarks/>
        public string Key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid RootID {
            get {
                return this.rootIDField;
            }
            set {
                this.rootIDField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid RcptID {
            get {
                return this.rcptIDField;
            }
            set {
                this.rcptIDField = value;
            }
        }
        
        /// <remarks/>
        public int Service {
            get {
                return this.serviceField;
            }
            set {
                this.serviceField = value;
            }
        }
        
        /// <remarks/>
        public int RcptMode {
            get {
                return this.rcptModeField;
            }
            set {
                this.rcptModeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class ExchangeAction {
        
        private System.Guid oIDField;
        
        private int bOTField;
        
        private int eATField;
        
        /// <remarks/>
        public System.Guid OID {
            get {
                return this.oIDField;
            }
            set {
                this.oIDField = value;
            }
        }
        
        /// <remarks/>
        public int BOT {
            get {
                return this.bOTField;
            }
            set {
                this.bOTField = value;
            }
        }
        
        /// <remarks/>
        public int EAT {
            get {
                return this.eATField;
            }
            set {
                this.eATField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class DeletObject {
        
        private System.Guid objectIDField;
        
        private int objectTypeField;
        
        /// <remarks/>
        public System.Guid ObjectID {
            get {
                return this.objectIDField;
            }
            set {
                this.objectIDField = value;
            }
        }
        
        /// <remarks/>
        public int ObjectType {
            get {
                return this.objectTypeField;
            }
            set {
                this.objectTypeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class MessageReadUpdate {
        
        private System.Guid messageIDField;
        
        private System.Guid sysSyncField;
        
        /// <remarks/>
        public System.Guid MessageID {
            get {
                return this.messageIDField;
            }
            set {
                this.messageIDField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid SysSync {
            get {
                return this.sysSyncField;
            }
            set {
                this.sysSyncField = value;
            }
        }
    }
}
