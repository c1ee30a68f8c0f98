// Stands in for Xamarin.Android's Mono.Android (namespace Java.Lang): java.lang.CharSequence.
using System.Collections.Generic;
using Android.Runtime;

namespace Java.Lang
{
    public interface ICharSequence : IJavaObject, IEnumerable<char>
    {
        int Length();
        char CharAt(int index);
        string ToString();
    }
}
