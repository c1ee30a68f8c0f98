// Stands in for Xamarin.Android's Mono.Android (namespace Android.Content): ContentResolver. It resolves file://
// URIs and the content:// URIs of the app's FileProvider (and of the device's file picker) to local files:
// OpenInputStream reads the file, OpenFileDescriptor gives its size, Query answers OpenableColumns.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Database;
using Android.OS;
using Android.Provider;

namespace Android.Content
{
    public abstract class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new FileContentResolver();

        internal ContentResolver()
        {
        }

        public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            // Unknown URIs and missing files throw here; Android's query gives null when no
            // provider matches the URI's authority.
            string path = ResolveExisting(uri);
            var info = new FileInfo(path);
            string[] columns = projection ?? new[] { OpenableColumns.DisplayName, OpenableColumns.Size };
            var row = new object[columns.Length];
            // A requested column other than the two openable ones stays as null here; Android's
            // FileProvider leaves it out of the cursor.
            for (int i = 0; i < columns.Length; i++)
            {
                if (columns[i] == OpenableColumns.DisplayName)
                    row[i] = info.Name;
                else if (columns[i] == OpenableColumns.Size)
                    row[i] = info.Length;
            }
            return new RowCursor(columns, row);
        }

        public ParcelFileDescriptor OpenFileDescriptor(Android.Net.Uri uri, string mode)
        {
            // The mode is ignored here; on Android it sets read, write or truncate access.
            return new ParcelFileDescriptor(ResolveExisting(uri));
        }

        public Stream OpenInputStream(Android.Net.Uri uri)
        {
            return File.OpenRead(ResolveExisting(uri));
        }

        static string ResolveExisting(Android.Net.Uri uri)
        {
            if (uri == null)
                throw new ArgumentNullException(nameof(uri));
            string path = ToLocalPath(uri);
            if (path == null)
                throw new Java.Lang.IllegalArgumentException("Unknown URI: " + uri);
            if (!File.Exists(path))
                throw new FileNotFoundException("No such file: " + uri, path);
            return path;
        }

        /// <summary>The local file a file:// or content:// URI of this device stands for, or null.</summary>
        internal static string ToLocalPath(Android.Net.Uri uri)
        {
            string scheme = uri.Scheme;
            if (scheme == "file")
                return uri.Path;
            if (scheme == "content")
            {
                string path = uri.Path;
                if (path == null)
                    return null;
                // The authority goes unchecked: any content URI whose first segment names a
                // FileProvider root maps to a file, whereas Android routes it to the provider
                // registered for that authority.
                string[] parts = path.TrimStart('/').Split(new[] { '/' }, 2);
                if (parts.Length == 2 && parts[0] == Android.Support.V4.Content.FileProvider.ExternalRoot)
                    return System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, parts[1]);
                if (parts.Length == 2 && parts[0] == Android.Support.V4.Content.FileProvider.RootRoot)
                    return "/" + parts[1];
            }
            return null;
        }

        sealed class FileContentResolver : ContentResolver
        {
        }

        sealed class RowCursor : Java.Lang.Object, ICursor
        {
            readonly string[] columns;
            readonly List<object[]> rows = new List<object[]>();
            int position = -1;
            bool closed;

            public RowCursor(string[] columns, object[] row)
            {
                this.columns = columns;
                rows.Add(row);
            }

            public int Count { get { return rows.Count; } }

            public bool MoveToFirst()
            {
                CheckOpen();
                position = 0;
                return rows.Count > 0;
            }

            public bool MoveToNext()
            {
                CheckOpen();
                if (position < rows.Count)
                    position++;
                return position < rows.Count;
            }

            public int GetColumnIndex(string columnName)
            {
                return Array.IndexOf(columns, columnName);
            }

            public string GetString(int columnIndex)
            {
                object v = Current(columnIndex);
                return v == null ? null : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
            }

            public long GetLong(int columnIndex)
            {
                object v = Current(columnIndex);
                return v == null ? 0 : Convert.ToInt64(v, System.Globalization.CultureInfo.InvariantCulture);
            }

            object Current(int columnIndex)
            {
                CheckOpen();
                if (position < 0 || position >= rows.Count)
                    throw new Java.Lang.IllegalStateException("CursorIndexOutOfBoundsException: Index " + position + " requested, with a size of " + rows.Count);
                if (columnIndex < 0 || columnIndex >= columns.Length)
                    throw new Java.Lang.IllegalStateException("Couldn't read row " + position + ", col " + columnIndex);
                return rows[position][columnIndex];
            }

            void CheckOpen()
            {
                if (closed)
                    throw new Java.Lang.IllegalStateException("attempt to re-open an already-closed object");
            }

            public void Close()
            {
                closed = true;
            }
        }
    }
}
