// Stands in for System.Web.Services.Protocols.SoapDocumentMethodAttribute (System.Web.Services, .NET Framework):
// marks a proxy method as a SOAP document-style operation with its SOAPAction and message namespaces.
using System;
using System.Web.Services.Description;

namespace System.Web.Services.Protocols
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class SoapDocumentMethodAttribute : Attribute
    {
        public SoapDocumentMethodAttribute()
        {
        }

        public SoapDocumentMethodAttribute(string action)
        {
            this.Action = action;
        }

        /// <summary>The SOAPAction HTTP header sent with the request.</summary>
        public string Action { get; set; }

        /// <summary>Namespace of the request wrapper element; the binding's namespace when not set.</summary>
        public string RequestNamespace { get; set; }

        /// <summary>Namespace of the response wrapper element; the binding's namespace when not set.</summary>
        public string ResponseNamespace { get; set; }

        public SoapBindingUse Use { get; set; }

        public SoapParameterStyle ParameterStyle { get; set; }
    }
}
