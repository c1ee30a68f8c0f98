// Stands in for Xamarin.Android's Mono.Android (namespace Android.Runtime): JNIEnv. There is no Java VM behind the
// stand-in, so every member throws NotSupportedException (its only user is the Java binding in 001).
using System;

namespace Android.Runtime
{
    /// <summary>
    /// Every member builds its exception through NoVm and throws at once, before its arguments are
    /// used. The real JNIEnv calls into the Java VM instead.
    /// </summary>
    public static class JNIEnv
    {
        static Exception NoVm()
        {
            return new NotSupportedException("There is no Java VM behind this Android stand-in.");
        }

        public static IntPtr FindClass(string classname, ref IntPtr cachedJniClassHandle) { throw NoVm(); }
        public static IntPtr GetMethodID(IntPtr kls, string name, string signature) { throw NoVm(); }
        public static IntPtr GetStaticMethodID(IntPtr kls, string name, string signature) { throw NoVm(); }
        public static IntPtr GetStaticFieldID(IntPtr kls, string name, string signature) { throw NoVm(); }
        public static IntPtr GetStaticObjectField(IntPtr kls, IntPtr fieldID) { throw NoVm(); }
        public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod) { throw NoVm(); }
        public static bool CallNonvirtualBooleanMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) { throw NoVm(); }
        public static int CallIntMethod(IntPtr jobject, IntPtr jmethod) { throw NoVm(); }
        public static int CallNonvirtualIntMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) { throw NoVm(); }
        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod) { throw NoVm(); }
        public static IntPtr CallNonvirtualObjectMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) { throw NoVm(); }
        public static IntPtr CallStaticObjectMethod(IntPtr jclass, IntPtr jmethod) { throw NoVm(); }
        public static unsafe IntPtr CallStaticObjectMethod(IntPtr jclass, IntPtr jmethod, JValue* parms) { throw NoVm(); }
        public static unsafe void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) { throw NoVm(); }
        public static unsafe void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) { throw NoVm(); }
        public static IntPtr ToLocalJniHandle(IJavaObject value) { throw NoVm(); }
        public static IntPtr NewString(string text) { throw NoVm(); }
        public static void DeleteLocalRef(IntPtr jobject) { throw NoVm(); }
        public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type) { throw NoVm(); }
    }
}
