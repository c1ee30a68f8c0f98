// Stands in for Xamarin.Android's Mono.Android (namespace Android.OS): Bundle, a key/value map (saved state, extras).
using System.Collections.Generic;

namespace Android.OS
{
    /// <summary>
    /// Values live in one dictionary, and the copy constructor shares the copied values. GetRaw
    /// gives null for a missing key.
    /// </summary>
    public sealed class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Bundle()
        {
        }

        public Bundle(Bundle other)
        {
            if (other != null)
                foreach (KeyValuePair<string, object> kv in other.values)
                    values[kv.Key] = kv.Value;
        }

        public bool IsEmpty { get { return values.Count == 0; } }

        public bool ContainsKey(string key)
        {
            return values.ContainsKey(key);
        }

        public ICollection<string> KeySet()
        {
            return new List<string>(values.Keys);
        }

        internal object GetRaw(string key)
        {
            object v;
            return values.TryGetValue(key, out v) ? v : null;
        }

        internal void PutRaw(string key, object value)
        {
            values[key] = value;
        }

        internal IEnumerable<KeyValuePair<string, object>> Entries { get { return values; } }

    }
}
