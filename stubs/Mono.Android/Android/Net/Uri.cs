// Stands in for Xamarin.Android's Mono.Android (namespace Android.Net): Uri, an immutable URI reference
// (file://, content://, tel:, smsto:, http(s)://...).
using System;
using System.Collections.Generic;

namespace Android.Net
{
    /// <summary>
    /// Keeps the URI as its text and works out each part on every read. The scheme is what comes
    /// before a colon that precedes any slash, and anything after '#' is dropped. Path decodes what
    /// follows the authority, up to '?'. Equality and hashing use the text.
    /// </summary>
    public abstract class Uri : Java.Lang.Object
    {
        internal Uri()
        {
        }

        public static Uri Parse(string uriString)
        {
            // Android throws NullPointerException for a null string; this stub throws
            // ArgumentNullException.
            if (uriString == null)
                throw new ArgumentNullException(nameof(uriString));
            return new StringUri(uriString);
        }

        public static Uri FromFile(Java.IO.File file)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));
            return new StringUri("file://" + EncodePath(file.AbsolutePath));
        }

        public abstract string Scheme { get; }

        /// <summary>The decoded path (for "file:///a/b c" it is "/a/b c"), or null for opaque URIs (tel:...).</summary>
        public abstract string Path { get; }

        public abstract string Authority { get; }

        public string LastPathSegment
        {
            get
            {
                IList<string> segments = PathSegments;
                return segments.Count == 0 ? null : segments[segments.Count - 1];
            }
        }

        public IList<string> PathSegments
        {
            get
            {
                var list = new List<string>();
                string path = Path;
                if (path != null)
                    foreach (string s in path.Split('/'))
                        if (s.Length > 0)
                            list.Add(s);
                return list;
            }
        }

        internal static string EncodePath(string path)
        {
            var parts = path.Replace('\\', '/').Split('/');
            for (int i = 0; i < parts.Length; i++)
                parts[i] = System.Uri.EscapeDataString(parts[i]);
            return string.Join("/", parts);
        }

        public override bool Equals(object obj)
        {
            return obj is Uri other && other.ToString() == ToString();
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        sealed class StringUri : Uri
        {
            readonly string text;

            public StringUri(string text)
            {
                this.text = text;
            }

            public override string Scheme
            {
                get
                {
                    int colon = text.IndexOf(':');
                    int slash = text.IndexOf('/');
                    return colon > 0 && (slash < 0 || colon < slash) ? text.Substring(0, colon) : null;
                }
            }

            string SchemeSpecificPart
            {
                get
                {
                    string scheme = Scheme;
                    string rest = scheme == null ? text : text.Substring(scheme.Length + 1);
                    int hash = rest.IndexOf('#');
                    return hash >= 0 ? rest.Substring(0, hash) : rest;
                }
            }

            public override string Authority
            {
                get
                {
                    string ssp = SchemeSpecificPart;
                    if (!ssp.StartsWith("//", StringComparison.Ordinal))
                        return null;
                    ssp = ssp.Substring(2);
                    int end = ssp.IndexOfAny(new[] { '/', '?' });
                    string authority = end >= 0 ? ssp.Substring(0, end) : ssp;
                    return authority.Length == 0 ? null : authority;
                }
            }

            public override string Path
            {
                get
                {
                    string ssp = SchemeSpecificPart;
                    if (Scheme != null && !ssp.StartsWith("/", StringComparison.Ordinal))
                        return null;
                    if (ssp.StartsWith("//", StringComparison.Ordinal))
                    {
                        ssp = ssp.Substring(2);
                        int slash = ssp.IndexOfAny(new[] { '/', '?' });
                        ssp = slash >= 0 ? ssp.Substring(slash) : string.Empty;
                    }
                    int query = ssp.IndexOf('?');
                    if (query >= 0)
                        ssp = ssp.Substring(0, query);
                    return System.Uri.UnescapeDataString(ssp);
                }
            }

            public override string ToString()
            {
                return text;
            }
        }
    }
}
