namespace SELDANOR.MobileApps.AndroidWCFService {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class UserConfig : BaseDataObject {
        
        private string userNameField;
        
        private string initialsField;
        
        private MsgBooks[] msgBooksField;
        
        private AddrBooks[] addrBooksField;
        
        private CalBooks[] calBooksField;

        private VslBooks[] vslBooksField;
        
        private SendGroup[] sendGroupsField;
        
        public string UserName {
            get {
                return this.userNameField;
            }
            set {
                this.userNameField = value;
            }
        }
        
        public string Initials {
            get {
                return this.initialsField;
            }
            set {
                this.initialsField = value;
            }
        }
        
        public MsgBooks[] MsgBooks {
            get {
                return this.msgBooksField;
            }
            set {
                this.msgBooksField = value;
            }
        }
        
        public AddrBooks[] AddrBooks {
            get {
                return this.addrBooksField;
            }
            set {
                this.addrBooksField = value;
            }
        }
        
        public CalBooks[] CalBooks {
            get {
                return this.calBooksField;
            }
            set {
                this.calBooksField = value;
            }
        }
        
        public VslBooks[] VslBooks {
            get {
                return this.vslBooksField;
            }
            set {
                this.vslBooksField = value;
            }
        }
        
        public SendGroup[] SendGroups {
            get {
                return this.sendGroupsField;
            }
            set {
                this.sendGroupsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class MsgBooks : BaseDataObject {
        
        private string nameField;
        
        private bool allowEditField;
        
        private bool allowInsertField;
        
        private bool allowDeleteField;
        
        private int uUIDField;
        
        private System.Guid userConfigIdField;
        
        private UserConfig userConfigField;
        
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public bool AllowEdit {
            get {
                return this.allowEditField;
            }
            set {
                this.allowEditField = value;
            }
        }
        
        public bool AllowInsert {
            get {
                return this.allowInsertField;
            }
            set {
                this.allowInsertField = value;
            }
        }
        
        public bool AllowDelete {
            get {
                return this.allowDeleteField;
            }
            set {
                this.allowDeleteField = value;
            }
        }
        
        public int UUID {
            get {
                return this.uUIDField;
            }
            set {
                this.uUIDField = value;
            }
        }
        
        public System.Guid UserConfigId {
            get {
                return this.userConfigIdField;
            }
            set {
                this.userConfigIdField = value;
            }
        }
        
        public UserConfig UserConfig {
            get {
                return this.userConfigField;
            }
            set {
                this.userConfigField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class AddrBooks : BaseDataObject {
        
        private string nameField;
        
        private bool allowEditField;
        
        private bool allowInsertField;
        
        private bool allowDeleteField;
        
        private int uUIDField;
        
        private System.Guid userConfigIdField;
        
        private UserConfig userConfigField;
        
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public bool AllowEdit {
            get {
                return this.allowEditField;
            }
            set {
                this.allowEditField = value;
            }
        }
        
        public bool AllowInsert {
            get {
                return this.allowInsertField;
            }
            set {
                this.allowInsertField = value;
            }
        }
        
        public bool AllowDelete {
            get {
                return this.allowDeleteField;
            }
            set {
                this.allowDeleteField = value;
            }
        }
        
        public int UUID {
            get {
                return this.uUIDField;
            }
            set {
                this.uUIDField = value;
            }
        }
        
        public System.Guid UserConfigId {
            get {
                return this.userConfigIdField;
            }
            set {
                this.userConfigIdField = value;
            }
        }
        
        public UserConfig UserConfig {
            get {
                return this.userConfigField;
            }
            set {
                this.userConfigField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class CalBooks : BaseDataObject {
        
        private string nameField;
        
        private bool allowEditField;
        
        private bool allowInsertField;
        
        private bool allowDeleteField;
        
        private int uUIDField;
        
        private System.Guid userConfigIdField;
        
        private UserConfig userConfigField;
        
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public bool AllowEdit {
            get {
                return this.allowEditField;
            }
            set {
                this.allowEditField = value;
            }
        }
        
        public bool AllowInsert {
            get {
                return this.allowInsertField;
            }
            set {
                this.allowInsertField = value;
            }
        }
        
        public bool AllowDelete {
            get {
                return this.allowDeleteField;
            }
            set {
                this.allowDeleteField = value;
            }
        }
        
        public int UUID {
            get {
                return this.uUIDField;
            }
            set {
                this.uUIDField = value;
            }
        }
        
        public System.Guid UserConfigId {
            get {
                return this.userConfigIdField;
            }
            set {
                this.userConfigIdField = value;
            }
        }
        
        public UserConfig UserConfig {
            get {
                return this.userConfigField;
            }
            set {
                this.userConfigField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class VslBooks : BaseDataObject {
        
        private string nameField;
        
        private bool allowEditField;
        
        private bool allowInsertField;
        
        private bool allowDeleteField;
        
        private int uUIDField;
        
        private System.Guid userConfigIdField;
        
        private UserConfig userConfigField;
        
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public bool AllowEdit {
            get {
                return this.allowEditField;
            }
            set {
                this.allowEditField = value;
            }
        }
        
        public bool AllowInsert {
            get {
                return this.allowInsertField;
            }
            set {
                this.allowInsertField = value;
            }
        }
        
        public bool AllowDelete {
            get {
                return this.allowDeleteField;
            }
            set {
                this.allowDeleteField = value;
            }
        }
        
        public int UUID {
            get {
                return this.uUIDField;
            }
            set {
                this.uUIDField = value;
            }
        }
        
        public System.Guid UserConfigId {
            get {
                return this.userConfigIdField;
            }
            set {
                this.userConfigIdField = value;
            }
        }
        
        public UserConfig UserConfig {
            get {
                return this.userConfigField;
            }
            set {
                this.userConfigField = value;
            }
        }
    }
}
