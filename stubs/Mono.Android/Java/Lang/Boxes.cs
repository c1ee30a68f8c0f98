// Stands in for Xamarin.Android's Mono.Android (namespace Java.Lang): the boxed primitives java.lang.Integer,
// java.lang.Long and java.lang.Boolean (what an int/long/bool becomes when stored as a Java.Lang.Object).
namespace Java.Lang
{
    /// <summary>
    /// Only IntValue exists here, whereas Xamarin's Integer is a Java.Lang.Number and also has
    /// LongValue, DoubleValue and the others.
    /// </summary>
    public sealed class Integer : Object
    {
        readonly int value;

        public Integer(int value)
        {
            this.value = value;
        }

        public int IntValue()
        {
            return value;
        }

        public override string ToString()
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public override bool Equals(object obj)
        {
            return obj is Integer other && other.value == value;
        }

        public override int GetHashCode()
        {
            return value;
        }
    }

    public sealed class Long : Object
    {
        readonly long value;

        public Long(long value)
        {
            this.value = value;
        }

        public long LongValue()
        {
            return value;
        }

        public override string ToString()
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public override bool Equals(object obj)
        {
            return obj is Long other && other.value == value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }

    public sealed class Boolean : Object
    {
        readonly bool value;

        public Boolean(bool value)
        {
            this.value = value;
        }

        public bool BooleanValue()
        {
            return value;
        }

        public override string ToString()
        {
            return value ? "true" : "false";
        }

        public override bool Equals(object obj)
        {
            return obj is Boolean other && other.value == value;
        }

        public override int GetHashCode()
        {
            return value ? 1231 : 1237;
        }
    }
}
