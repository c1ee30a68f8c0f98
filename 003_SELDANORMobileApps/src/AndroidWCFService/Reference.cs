namespace SELDANOR.MobileApps.AndroidWCFService {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class NewCalendar : BaseDataObject {
        
        private bool readOnlyField;
        
        private System.Guid labelIDField;
        
        private System.Guid ownerIDField;
        
        private System.Guid rootIDField;
        
        private string ownerField;
        
        private System.DateTime startDateField;
        
        private System.DateTime stopDateField;
        
        private bool allDayField;
        
        private string subjectField;
        
        private string locationField;
        
        private bool hasReminderField;
        
        private long reminderBeforeStartField;
        
        private byte unitReminderField;
        
        private System.Guid statusIDField;
        
        private bool isPrivateField;
        
        private string descriptionField;
        
        private byte appointmentTypeField;
        
        private bool isRecurringField;
        
        private int drField;
        
        private int rdField;
        
        private int rDOWField;
        
        private int rwField;
        
        private int mrField;
        
        private int dOMField;
        
        private int rmField;
        
        private int roField;
        
        private int dOWTField;
        
        private int yrField;
        
        private int rMOYField;
        
        private int rEndField;
        
        private int numOccField;
        
        private System.DateTime recStopField;
        
        private int rpField;
        
        private System.DateTime pStartDField;
        
        private System.DateTime pStopDField;
        
        private string invComField;
        
        private int invStatField;
        
        private NewCalendarException[] exceptionsField;
        
        private string serialisedInvitationsField;
        
        private System.Guid[] invitationsField;
        
        private string serialisedFacilitiesField;
        
        private System.Guid[] facilitiesField;
        
        private string serialisedEquipmentField;
        
        private System.Guid[] equipmentField;
        
        /// <remarks/>
        public bool ReadOnly {
            get {
                return this.readOnlyField;
            }
            set {
                this.readOnlyField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid LabelID {
            get {
                return this.labelIDField;
            }
            set {
                this.labelIDField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid OwnerID {
            get {
                return this.ownerIDField;
            }
            set {
                this.ownerIDField = value;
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
        public string Owner {
            get {
                return this.ownerField;
            }
            set {
                this.ownerField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime StartDate {
            get {
                return this.startDateField;
            }
            set {
                this.startDateField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime StopDate {
            get {
                return this.stopDateField;
            }
            set {
                this.stopDateField = value;
            }
        }
        
        /// <remarks/>
        public bool AllDay {
            get {
                return this.allDayField;
            }
            set {
                this.allDayField = value;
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
        public bool HasReminder {
            get {
                return this.hasReminderField;
            }
            set {
                this.hasReminderField = value;
            }
        }
        
        /// <remarks/>
        public long ReminderBeforeStart {
            get {
                return this.reminderBeforeStartField;
            }
            set {
                this.reminderBeforeStartField = value;
            }
        }
        
        /// <remarks/>
        public byte UnitReminder {
            get {
                return this.unitReminderField;
            }
            set {
                this.unitReminderField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid StatusID {
            get {
                return this.statusIDField;
            }
            set {
                this.statusIDField = value;
            }
        }
        
        /// <remarks/>
        public bool IsPrivate {
            get {
                return this.isPrivateField;
            }
            set {
                this.isPrivateField = value;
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
        public byte AppointmentType {
            get {
                return this.appointmentTypeField;
            }
            set {
                this.appointmentTypeField = value;
            }
        }
        
        /// <remarks/>
        public bool IsRecurring {
            get {
                return this.isRecurringField;
            }
            set {
                this.isRecurringField = value;
            }
        }
        
        /// <remarks/>
        public int DR {
            get {
                return this.drField;
            }
            set {
                this.drField = value;
            }
        }
        
        /// <remarks/>
        public int RD {
            get {
                return this.rdField;
            }
            set {
                this.rdField = value;
            }
        }
        
        /// <remarks/>
        public int RDOW {
            get {
                return this.rDOWField;
            }
            set {
                this.rDOWField = value;
            }
        }
        
        /// <remarks/>
        public int RW {
            get {
                return this.rwField;
            }
            set {
                this.rwField = value;
            }
        }
        
        /// <remarks/>
        public int MR {
            get {
                return this.mrField;
            }
            set {
                this.mrField = value;
            }
        }
        
        /// <remarks/>
        public int DOM {
            get {
                return this.dOMField;
            }
            set {
                this.dOMField = value;
            }
        }
        
        /// <remarks/>
        public int RM {
            get {
                return this.rmField;
            }
            set {
                this.rmField = value;
            }
        }
        
        /// <remarks/>
        public int RO {
            get {
                return this.roField;
            }
            set {
                this.roField = value;
            }
        }
        
        /// <remarks/>
        public int DOWT {
            get {
                return this.dOWTField;
            }
            set {
                this.dOWTField = value;
            }
        }
        
        /// <remarks/>
        public int YR {
            get {
                return this.yrField;
            }
            set {
                this.yrField = value;
            }
        }
        
        /// <remarks/>
        public int RMOY {
            get {
                return this.rMOYField;
            }
            set {
                this.rMOYField = value;
            }
        }
        
        /// <remarks/>
        public int REnd {
            get {
                return this.rEndField;
            }
            set {
                this.rEndField = value;
            }
        }
        
        /// <remarks/>
        public int NumOcc {
            get {
                return this.numOccField;
            }
            set {
                this.numOccField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime RecStop {
            get {
                return this.recStopField;
            }
            set {
                this.recStopField = value;
            }
        }
        
        /// <remarks/>
        public int RP {
            get {
                return this.rpField;
            }
            set {
                this.rpField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime PStartD {
            get {
                return this.pStartDField;
            }
            set {
                this.pStartDField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime PStopD {
            get {
                return this.pStopDField;
            }
            set {
                this.pStopDField = value;
            }
        }
        
        /// <remarks/>
        public string InvCom {
            get {
                return this.invComField;
            }
            set {
                this.invComField = value;
            }
        }
        
        /// <remarks/>
        public int InvStat {
            get {
                return this.invStatField;
            }
            set {
                this.invStatField = value;
            }
        }
        
        /// <remarks/>
        public NewCalendarException[] Exceptions {
            get {
                return this.exceptionsField;
            }
            set {
                this.exceptionsField = value;
            }
        }
        
        /// <remarks/>
        public string SerialisedInvitations {
            get {
                return this.serialisedInvitationsField;
            }
            set {
                this.serialisedInvitationsField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid[] Invitations {
            get {
                return this.invitationsField;
            }
            set {
                this.invitationsField = value;
            }
        }
        
        /// <remarks/>
        public string SerialisedFacilities {
            get {
                return this.serialisedFacilitiesField;
            }
            set {
                this.serialisedFacilitiesField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid[] Facilities {
            get {
                return this.facilitiesField;
            }
            set {
                this.facilitiesField = value;
            }
        }
        
        /// <remarks/>
        public string SerialisedEquipment {
            get {
                return this.serialisedEquipmentField;
            }
            set {
                this.serialisedEquipmentField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid[] Equipment {
            get {
                return this.equipmentField;
            }
            set {
                this.equipmentField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class CalendarException : BaseDataObject {
        
        private bool isDeletedField;
        
        private System.DateTime startField;
        
        private System.DateTime endField;
        
        private int recurrenceIndexField;
        
        private string subjectField;
        
        private string locationField;
        
        private string descriptionField;
        
        private System.Guid calendarIdField;
        
        private Calendar calendarField;
        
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
        public Calendar Calendar {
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
    public partial class Calendar : BaseDataObject {
        
        private bool readOnlyField;
        
        private System.Guid labelIDField;
        
        private System.Guid ownerIDField;
        
        private System.Guid rootIDField;
        
        private string ownerField;
        
        private System.DateTime startDateField;
        
        private System.DateTime stopDateField;
        
        private bool allDayField;
        
        private string subjectField;
        
        private string locationField;
        
        private bool hasReminderField;
        
        private long reminderBeforeStartField;
        
        private byte unitReminderField;
        
        private System.Guid statusIDField;
        
        private bool isPrivateField;
        
        private string descriptionField;
        
        private byte appointmentTypeField;
        
        private bool isRecurringField;
        
        private int drField;
        
        private int rdField;
        
        private int rDOWField;
        
        private int rwField;
        
        private int mrField;
        
        private int dOMField;
        
        private int rmField;
        
        private int roField;
        
        private int dOWTField;
        
        private int yrField;
        
        private int rMOYField;
        
        private int rEndField;
        
        private int numOccField;
        
        private System.DateTime recStopField;
        
        private int rpField;
        
        private System.DateTime pStartDField;
        
        private System.DateTime pStopDField;
        
        private string invComField;
        
        private int invStatField;
        
        private CalendarException[] exceptionsField;
        
        private string serialisedInvitationsField;
        
        private System.Guid[] invitationsField;
        
        private string serialisedFacilitiesField;
        
        private System.Guid[] facilitiesField;
        
        private string serialisedEquipmentField;
        
        private System.Guid[] equipmentField;

        /// <remarks/>
        public bool ReadOnly {
            get {
                return this.readOnlyField;
            }
            set {
                this.readOnlyField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid LabelID {
            get {
                return this.labelIDField;
            }
            set {
                this.labelIDField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid OwnerID {
            get {
                return this.ownerIDField;
            }
            set {
                this.ownerIDField = value;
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
        public string Owner {
            get {
                return this.ownerField;
            }
            set {
                this.ownerField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime StartDate {
            get {
                return this.startDateField;
            }
            set {
                this.startDateField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime StopDate {
            get {
                return this.stopDateField;
            }
            set {
                this.stopDateField = value;
            }
        }
        
        /// <remarks/>
        public bool AllDay {
            get {
                return this.allDayField;
            }
            set {
                this.allDayField = value;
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
        public bool HasReminder {
            get {
                return this.hasReminderField;
            }
            set {
                this.hasReminderField = value;
            }
        }
        
        /// <remarks/>
        public long ReminderBeforeStart {
            get {
                return this.reminderBeforeStartField;
            }
            set {
                this.reminderBeforeStartField = value;
            }
        }
        
        /// <remarks/>
        public byte UnitReminder {
            get {
                return this.unitReminderField;
            }
            set {
                this.unitReminderField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid StatusID {
            get {
                return this.statusIDField;
            }
            set {
                this.statusIDField = value;
            }
        }
        
        /// <remarks/>
        public bool IsPrivate {
            get {
                return this.isPrivateField;
            }
            set {
                this.isPrivateField = value;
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
        public byte AppointmentType {
            get {
                return this.appointmentTypeField;
            }
            set {
                this.appointmentTypeField = value;
            }
        }
        
        /// <remarks/>
        public bool IsRecurring {
            get {
                return this.isRecurringField;
            }
            set {
                this.isRecurringField = value;
            }
        }
        
        /// <remarks/>
        public int DR {
            get {
                return this.drField;
            }
            set {
                this.drField = value;
            }
        }
        
        /// <remarks/>
        public int RD {
            get {
                return this.rdField;
            }
            set {
                this.rdField = value;
            }
        }
        
        /// <remarks/>
        public int RDOW {
            get {
                return this.rDOWField;
            }
            set {
                this.rDOWField = value;
            }
        }
        
        /// <remarks/>
        public int RW {
            get {
                return this.rwField;
            }
            set {
                this.rwField = value;
            }
        }
        
        /// <remarks/>
        public int MR {
            get {
                return this.mrField;
            }
            set {
                this.mrField = value;
            }
        }
        
        /// <remarks/>
        public int DOM {
            get {
                return this.dOMField;
            }
            set {
                this.dOMField = value;
            }
        }
        
        /// <remarks/>
        public int RM {
            get {
                return this.rmField;
            }
            set {
                this.rmField = value;
            }
        }
        
        /// <remarks/>
        public int RO {
            get {
                return this.roField;
            }
            set {
                this.roField = value;
            }
        }
        
        /// <remarks/>
        public int DOWT {
            get {
                return this.dOWTField;
            }
            set {
                this.dOWTField = value;
            }
        }
        
        /// <remarks/>
        public int YR {
            get {
                return this.yrField;
            }
            set {
                this.yrField = value;
            }
        }
        
        /// <remarks/>
        public int RMOY {
            get {
                return this.rMOYField;
            }
            set {
                this.rMOYField = value;
            }
        }
        
        /// <remarks/>
        public int REnd {
            get {
                return this.rEndField;
            }
            set {
                this.rEndField = value;
            }
        }
        
        /// <remarks/>
        public int NumOcc {
            get {
                return this.numOccField;
            }
            set {
                this.numOccField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime RecStop {
            get {
                return this.recStopField;
            }
            set {
                this.recStopField = value;
            }
        }

        /// <remarks/>
        public int RP {
            get {
                return this.rpField;
            }
            set {
                this.rpField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime PStartD {
            get {
                return this.pStartDField;
            }
            set {
                this.pStartDField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime PStopD {
            get {
                return this.pStopDField;
            }
            set {
                this.pStopDField = value;
            }
        }
        
        /// <remarks/>
        public string InvCom {
            get {
                return this.invComField;
            }
            set {
                this.invComField = value;
            }
        }
        
        /// <remarks/>
        public int InvStat {
            get {
                return this.invStatField;
            }
            set {
                this.invStatField = value;
            }
        }
        
        /// <remarks/>
        public CalendarException[] Exceptions {
            get {
                return this.exceptionsField;
            }
            set {
                this.exceptionsField = value;
            }
        }
        
        /// <remarks/>
        public string SerialisedInvitations {
            get {
                return this.serialisedInvitationsField;
            }
            set {
                this.serialisedInvitationsField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid[] Invitations {
            get {
                return this.invitationsField;
            }
            set {
                this.invitationsField = value;
            }
        }
        
        /// <remarks/>
        public string SerialisedFacilities {
            get {
                return this.serialisedFacilitiesField;
            }
            set {
                this.serialisedFacilitiesField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid[] Facilities {
            get {
                return this.facilitiesField;
            }
            set {
                this.facilitiesField = value;
            }
        }
        
        /// <remarks/>
        public string SerialisedEquipment {
            get {
                return this.serialisedEquipmentField;
            }
            set {
                this.serialisedEquipmentField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid[] Equipment {
            get {
                return this.equipmentField;
            }
            set {
                this.equipmentField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class NewMessage : BaseDataObject {
        
        private bool isEditField;
        
        private bool inboundField;
        
        private NewMessageRcpt[] newRcptField;
        
        private NewMessageAttachInfo[] newAttachInfoField;
        
        private NewMessageAttach[] newAttachmentsField;

        private System.Guid sendGroupField;
        
        private System.Guid originalMessageField;
        
        private string subjectField;
        
        private string addressField;
        
        private string textField;
        
        private string htmlTextField;
        
        private bool isForwardField;
        
        private bool isReplyField;
        
        private bool individualMessagesField;
        
        /// <remarks/>
        public bool IsEdit {
            get {
                return this.isEditField;
            }
            set {
                this.isEditField = value;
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
        public NewMessageRcpt[] NewRcpt {
            get {
                return this.newRcptField;
            }
            set {
                this.newRcptField = value;
            }
        }
        
        /// <remarks/>
        public NewMessageAttachInfo[] NewAttachInfo {
            get {
                return this.newAttachInfoField;
            }
            set {
                this.newAttachInfoField = value;
            }
        }
        
        /// <remarks/>
        public NewMessageAttach[] NewAttachments {
            get {
                return this.newAttachmentsField;
            }
            set {
                this.newAttachmentsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Guid SendGroup {
            get {
                return this.sendGroupField;
            }
            set {
                this.sendGroupField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Guid OriginalMessage {
            get {
                return this.originalMessageField;
            }
            set {
                this.originalMessageField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Subject {
            get {
                return this.subjectField;
            }
            set {
                this.subjectField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string HtmlText {
            get {
                return this.htmlTextField;
            }
            set {
                this.htmlTextField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsForward {
            get {
                return this.isForwardField;
            }
            set {
                this.isForwardField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsReply {
            get {
                return this.isReplyField;
            }
            set {
                this.isReplyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IndividualMessages {
            get {
                return this.individualMessagesField;
            }
            set {
                this.individualMessagesField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Message : BaseDataObject {
        
        private int referencenNoField;
        
        private string subjectField;
        
        private bool inboundField;
        
        private string textField;
        
        private string htmlTextField;
        
        private bool readField;
        
        private bool attachmentsField;
        
        private string senderField;
        
        private string senderNameField;
        
        private string senderKeyField;
        
        private System.Guid senderIDField;
        
        private System.DateTime dateField;
        
        private MessageRcpt[] rcptField;
        
        private MessageAttachName[] attachNamesField;
        
        private System.Guid[] booksField;
        
        private string booksBlobField;
        
        /// <remarks/>
        public int ReferencenNo {
            get {
                return this.referencenNoField;
            }
            set {
                this.referencenNoField = value;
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
        public bool Inbound {
            get {
                return this.inboundField;
            }
            set {
                this.inboundField = value;
            }
        }
        
        /// <remarks/>
        public string Text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }
        
        /// <remarks/>
        public string HtmlText {
            get {
                return this.htmlTextField;
            }
            set {
                this.htmlTextField = value;
            }
        }
        
        /// <remarks/>
        public bool Read {
            get {
                return this.readField;
            }
            set {
                this.readField = value;
            }
        }
        
        /// <remarks/>
        public bool Attachments {
            get {
                return this.attachmentsField;
            }
            set {
                this.attachmentsField = value;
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
        public string SenderName {
            get {
                return this.senderNameField;
            }
            set {
                this.senderNameField = value;
            }
        }
        
        /// <remarks/>
        public string SenderKey {
            get {
                return this.senderKeyField;
            }
            set {
                this.senderKeyField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid SenderID {
            get {
                return this.senderIDField;
            }
            set {
                this.senderIDField = value;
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
        public MessageRcpt[] Rcpt {
            get {
                return this.rcptField;
            }
            set {
                this.rcptField = value;
            }
        }
        
        /// <remarks/>
        public MessageAttachName[] AttachNames {
            get {
                return this.attachNamesField;
            }
            set {
                this.attachNamesField = value;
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
    public partial class MessageRcpt : BaseDataObject {
        
        private int rcptModeField;
        
        private int serviceField;
        
        private string keyField;
        
        private System.Guid rootIDField;
        
        private System.Guid rcptIDField;
        
        private string addressField;
        
        private string nameField;
        
        private System.Guid messageIdField;
        
        private Message messageField;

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
        public int Service {
            get {
                return this.serviceField;
            }
            set {
                this.serviceField = value;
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
        public string Address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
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
    public partial class SystemConfig : BaseDataObject {
        
        private string nameField;
        
        private string shortNameField;
        
        private int orderField;
        
        private int configTypeField;
        
        private int addField;
        
        private int configAreaField;
        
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
        public string ShortName {
            get {
                return this.shortNameField;
            }
            set {
                this.shortNameField = value;
            }
        }
        
        /// <remarks/>
        public int Order {
            get {
                return this.orderField;
            }
            set {
                this.orderField = value;
            }
        }
        
        /// <remarks/>
        public int ConfigType {
            get {
                return this.configTypeField;
            }
            set {
                this.configTypeField = value;
            }
        }
        
        /// <remarks/>
        public int Add {
            get {
                return this.addField;
            }
            set {
                this.addField = value;
            }
        }
        
        /// <remarks/>
        public int ConfigArea {
            get {
                return this.configAreaField;
            }
            set {
                this.configAreaField = value;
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
}
