/*
 * Wraps any .NET value in a Java object, holding it in a readonly field.
 */
namespace SELDANOR.MobileApps.Utils
{
    public class JavaUtil<T> : Java.Lang.Object
    {
        public readonly T JavaObject;

        public JavaUtil(T value)
        {
            this.JavaObject = value;
        }
    }
}
