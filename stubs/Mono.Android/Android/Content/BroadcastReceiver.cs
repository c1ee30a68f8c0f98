// Stands in for Xamarin.Android's Mono.Android (namespace Android.Content): BroadcastReceiver and its
// [BroadcastReceiver] attribute. Broadcasts are delivered on the UI thread (see Context.SendBroadcast).
using System;

namespace Android.Content
{
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        protected BroadcastReceiver()
        {
        }

        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; } = true;
        public bool Exported { get; set; }
        public string Name { get; set; }
        public string Label { get; set; }
    }
}
