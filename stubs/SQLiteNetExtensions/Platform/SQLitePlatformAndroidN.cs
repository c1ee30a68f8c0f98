// Stands in for the SQLite.Net-PCL Android platform (SQLite.Net.Interop.ISQLitePlatform and
// SQLite.Net.Platform.XamarinAndroid.SQLitePlatformAndroidN). The app creates the platform object
// and never uses it: its connection is sqlite-net's SQLite.SQLiteConnection.
namespace SQLite.Net.Interop
{
    public interface ISQLitePlatform
    {
    }
}

namespace SQLite.Net.Platform.XamarinAndroid
{
    public class SQLitePlatformAndroidN : SQLite.Net.Interop.ISQLitePlatform
    {
    }
}
