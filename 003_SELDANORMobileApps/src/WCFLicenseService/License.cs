// Client class of the licence web service (an ASMX endpoint, URL in GlobalConstants.WCFLicenseServiceURL),
// in the generated (wsdl.exe) style of AndroidWCFService: its one document/literal wrapped web method.
namespace SELDANOR.MobileApps.WCFLicenseService {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="LicenseSoap", Namespace="http://tempuri.org/")]
    public partial class License : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public License() {
            // Callers set Url (GlobalConstants.WCFLicenseServiceURL), UseDefaultCredentials and Timeout in an object initializer.
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/DeviceGetLicence", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int DeviceGetLicence(string deviceID) {
            object[] results = this.Invoke("DeviceGetLicence", new object[] {
                        deviceID});
            return ((int)(results[0]));
        }
    }
}
