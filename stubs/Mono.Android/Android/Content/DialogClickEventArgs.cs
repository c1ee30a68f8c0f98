// Stands in for Xamarin.Android's Mono.Android (namespace Android.Content): DialogClickEventArgs, the arguments of a
// dialog button handler (Which = the DialogButtonType value of the button).
using System;

namespace Android.Content
{
    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; private set; }
    }
}
