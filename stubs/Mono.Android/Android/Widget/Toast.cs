// Stands in for Xamarin.Android's Mono.Android (namespace Android.Widget): Toast; Show prints "[toast] text".
using Android.Content;
using Android.Runtime;

namespace Android.Widget
{
    public class Toast : Java.Lang.Object
    {
        Toast(Context context, string text, ToastLength duration)
        {
            Context = context;
            Text = text;
            Duration = duration;
        }

        public Context Context { get; private set; }

        public string Text { get; private set; }

        public ToastLength Duration { get; set; }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(context, text, duration);
        }

        /// <summary>
        /// Only hands the text to StandIn.Print; Android shows it on screen for the Duration.
        /// </summary>
        public void Show()
        {
            StandIn.Print?.Invoke("[toast] " + Text);
        }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }
}
