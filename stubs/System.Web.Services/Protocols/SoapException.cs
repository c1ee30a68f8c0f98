// Stands in for System.Web.Services.Protocols.SoapException (System.Web.Services, .NET Framework):
// raised by SoapHttpClientProtocol.Invoke when the service answers with a SOAP fault.
using System;
using System.Xml;

namespace System.Web.Services.Protocols
{
    public class SoapException : SystemException
    {
        public SoapException(string message, XmlQualifiedName code, string actor)
            : base(message)
        {
            this.Code = code ?? XmlQualifiedName.Empty;
            this.Actor = actor ?? string.Empty;
        }

        /// <summary>The faultcode of the fault, e.g. soap:Server or soap:Client.</summary>
        public XmlQualifiedName Code { get; }

        /// <summary>The faultactor of the fault, empty when the service gave none.</summary>
        public string Actor { get; }
    }
}
