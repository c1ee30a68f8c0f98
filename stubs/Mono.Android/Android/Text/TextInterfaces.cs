// Stands in for Xamarin.Android's Mono.Android (namespace Android.Text): ISpanned, IEditable and a plain text
// implementation of them (no spans are kept).
using System.Collections;
using System.Collections.Generic;
using Java.Lang;

namespace Android.Text
{
    public interface ISpanned : ICharSequence
    {
    }

    public interface IEditable : ISpanned
    {
    }

    // Text without styling: what Html.FromHtml and the editable text of a TextView give here.
    internal sealed class PlainText : Object, IEditable
    {
        readonly string text;

        public PlainText(string text)
        {
            this.text = text ?? string.Empty;
        }

        public int Length()
        {
            return text.Length;
        }

        public char CharAt(int index)
        {
            return text[index];
        }

        public override string ToString()
        {
            return text;
        }

        public IEnumerator<char> GetEnumerator()
        {
            return text.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
