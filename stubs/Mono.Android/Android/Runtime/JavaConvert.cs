// Stands in for Xamarin.Android's Mono.Android (namespace Android.Runtime): how a .NET value becomes a Java object
// when it is handed to Java (adapter items, tags): strings and numbers become their java.lang boxes, other objects
// are wrapped in a JavaObject whose public Instance property holds the value.
namespace Android.Runtime
{
    internal static class JavaConvert
    {
        public static Java.Lang.Object ToJavaObject(object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case Java.Lang.Object javaObject:
                    return javaObject;
                case string text:
                    return new Java.Lang.String(text);
                case int number:
                    return new Java.Lang.Integer(number);
                case long number:
                    return new Java.Lang.Long(number);
                case bool flag:
                    return new Java.Lang.Boolean(flag);
                default:
                    return new JavaObject(value);
            }
        }
    }

    internal sealed class JavaObject : Java.Lang.Object
    {
        public JavaObject(object instance)
        {
            Instance = instance;
        }

        public object Instance { get; }

        public override string ToString()
        {
            return Instance.ToString();
        }

        public override bool Equals(object obj)
        {
            return obj is JavaObject other && Equals(other.Instance, Instance);
        }

        public override int GetHashCode()
        {
            return Instance.GetHashCode();
        }
    }
}
