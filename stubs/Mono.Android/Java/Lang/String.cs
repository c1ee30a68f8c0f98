// Stands in for Xamarin.Android's Mono.Android (namespace Java.Lang): java.lang.String as an object.
using System.Collections;
using System.Collections.Generic;

namespace Java.Lang
{
    public sealed class String : Object, ICharSequence
    {
        readonly string value;

        public String(string value)
        {
            this.value = value ?? string.Empty;
        }

        public int Length()
        {
            return value.Length;
        }

        /// <summary>
        /// An index out of range throws .NET's IndexOutOfRangeException here, not Java's
        /// StringIndexOutOfBoundsException.
        /// </summary>
        public char CharAt(int index)
        {
            return value[index];
        }

        public override string ToString()
        {
            return value;
        }

        public override bool Equals(object obj)
        {
            return obj is String other && other.value == value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public IEnumerator<char> GetEnumerator()
        {
            return value.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
