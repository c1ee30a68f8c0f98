// Stands in for SQLiteNetExtensions' delete extensions (SQLiteNetExtensions.Extensions.WriteOperations.DeleteAllIds):
// deletes the rows of T whose primary keys are given, in one transaction, over sqlite-net's SQLiteConnection.
using System.Collections.Generic;
using SQLite;

namespace SQLiteNetExtensions.Extensions
{
    public static class DeleteOperations
    {
        public static void DeleteAllIds<T>(this SQLiteConnection conn, IEnumerable<object> primaryKeyValues)
        {
            lock (conn)
            {
                conn.RunInTransaction(() =>
                {
                    foreach (object primaryKey in primaryKeyValues)
                    {
                        conn.Delete<T>(primaryKey);
                    }
                });
            }
        }
    }
}
