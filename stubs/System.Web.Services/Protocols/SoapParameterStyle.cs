// Stands in for System.Web.Services.Protocols.SoapParameterStyle (System.Web.Services, .NET Framework).
namespace System.Web.Services.Protocols
{
    public enum SoapParameterStyle
    {
        Default = 0,
        Bare = 1,
        Wrapped = 2,
    }
}
