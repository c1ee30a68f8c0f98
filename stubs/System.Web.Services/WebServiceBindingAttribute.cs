// Stands in for System.Web.Services.WebServiceBindingAttribute (System.Web.Services, .NET Framework):
// names the binding of a generated proxy class and the default XML namespace of its messages.
using System;

namespace System.Web.Services
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true)]
    public sealed class WebServiceBindingAttribute : Attribute
    {
        public WebServiceBindingAttribute()
        {
        }

        public string Name { get; set; }

        public string Namespace { get; set; }
    }
}
