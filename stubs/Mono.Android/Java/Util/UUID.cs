// Stands in for Xamarin.Android's Mono.Android (namespace Java.Util): java.util.UUID.
using System;

namespace Java.Util
{
    public sealed class UUID : Java.Lang.Object
    {
        readonly Guid value;

        UUID(Guid value)
        {
            this.value = value;
        }

        public static UUID RandomUUID()
        {
            return new UUID(Guid.NewGuid());
        }

        public override string ToString()
        {
            return value.ToString("D");
        }

        public override bool Equals(object obj)
        {
            return obj is UUID other && other.value == value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
