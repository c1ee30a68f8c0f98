// Stands in for Xamarin.Android's Mono.Android (namespace Java.Lang): java.lang.Enum, the base of Java enums bound
// as classes.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public abstract class Enum : Object
    {
        readonly string name;
        readonly int ordinal;

        protected Enum(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        // The stand-in's own Java enums give their constant name and position.
        internal Enum(string name, int ordinal)
        {
            this.name = name;
            this.ordinal = ordinal;
        }

        public string Name()
        {
            return name;
        }

        public int Ordinal()
        {
            return ordinal;
        }

        public override string ToString()
        {
            return name ?? base.ToString();
        }
    }
}
