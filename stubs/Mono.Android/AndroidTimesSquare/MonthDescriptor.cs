// Stands in for the TimesSquare calendar library's C# namespace (namespace AndroidTimesSquare): the app only imports this namespace; this type is the placeholder
// that lets the import resolve.
namespace AndroidTimesSquare
{
    public class MonthDescriptor : Java.Lang.Object
    {
    }
}
