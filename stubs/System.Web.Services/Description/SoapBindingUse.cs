// Stands in for System.Web.Services.Description.SoapBindingUse (System.Web.Services, .NET Framework).
namespace System.Web.Services.Description
{
    public enum SoapBindingUse
    {
        Default = 0,
        Encoded = 1,
        Literal = 2,
    }
}
