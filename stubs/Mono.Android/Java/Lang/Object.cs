// Stands in for Xamarin.Android's Mono.Android (namespace Java.Lang): the base of every Java-backed object.
// There is no Java VM here: an object is a plain .NET object; Handle is only set when a binding wraps a
// handle it was given (the JNI calls of such bindings throw, see Android.Runtime.JNIEnv).
using System;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IJavaObject, IDisposable
    {
        public Object()
        {
        }

        protected Object(IntPtr javaReference, JniHandleOwnership transfer)
        {
            Handle = javaReference;
        }

        public IntPtr Handle { get; private set; }

        protected virtual IntPtr ThresholdClass
        {
            get { return IntPtr.Zero; }
        }

        protected virtual Type ThresholdType
        {
            get { return GetType(); }
        }

        // Wrapping a Java handle needs a Java VM: only the null handle can be "wrapped".
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            if (handle == IntPtr.Zero)
                return null;
            throw new NotSupportedException("There is no Java VM behind this Android stand-in.");
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            return GetObject<T>(handle, transfer);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public static implicit operator Object(string value)
        {
            return value == null ? null : new String(value);
        }

        public static implicit operator Object(int value)
        {
            return new Integer(value);
        }

        public static explicit operator string(Object value)
        {
            return value?.ToString();
        }

        public static explicit operator int(Object value)
        {
            if (value is Integer integer)
                return integer.IntValue();
            if (value is Long l)
                return (int)l.LongValue();
            throw new ClassCastException(value == null ? "null" : value.GetType().FullName + " cannot be cast to java.lang.Integer");
        }
    }
}
