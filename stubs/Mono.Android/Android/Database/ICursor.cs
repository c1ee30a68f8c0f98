// Stands in for Xamarin.Android's Mono.Android (namespace Android.Database): ICursor, rows of a query result.
using System;
using Android.Runtime;

namespace Android.Database
{
    public interface ICursor : IJavaObject, IDisposable
    {
        int Count { get; }

        bool MoveToFirst();

        bool MoveToNext();

        int GetColumnIndex(string columnName);

        string GetString(int columnIndex);

        long GetLong(int columnIndex);

        void Close();
    }
}
