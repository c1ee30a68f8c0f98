// Stands in for Xamarin.Android's Mono.Android (namespace Android.App): PendingIntent, an intent the system sends
// later for the app. Equal requests (same kind, request code, action, target and data) share one token, and
// UpdateCurrent replaces its extras, as on Android.
using System.Collections.Generic;
using Android.Content;

namespace Android.App
{
    public sealed class PendingIntent : Java.Lang.Object
    {
        enum Kind
        {
            Activity,
            Service,
            Broadcast
        }

        static readonly List<PendingIntent> tokens = new List<PendingIntent>();

        readonly Kind kind;
        readonly int requestCode;

        PendingIntent(Kind kind, int requestCode, Intent intent)
        {
            this.kind = kind;
            this.requestCode = requestCode;
            Intent = intent;
        }

        /// <summary>Stand-in: the intent this token sends.</summary>
        public Intent Intent { get; private set; }

        /// <summary>
        /// The context is ignored; Android takes the token's creator package from it.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return Get(Kind.Activity, requestCode, intent, flags);
        }

        public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return Get(Kind.Service, requestCode, intent, flags);
        }

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return Get(Kind.Broadcast, requestCode, intent, flags);
        }

        static PendingIntent Get(Kind kind, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            lock (tokens)
            {
                PendingIntent existing = tokens.Find(p => p.kind == kind && p.requestCode == requestCode && SameFilter(p.Intent, intent));
                if (existing != null)
                {
                    if ((flags & PendingIntentFlags.CancelCurrent) != 0)
                        tokens.Remove(existing);
                    else
                    {
                        if ((flags & PendingIntentFlags.UpdateCurrent) != 0)
                            existing.Intent = new Intent(intent);
                        return existing;
                    }
                }
                if ((flags & PendingIntentFlags.NoCreate) != 0)
                    return null;
                var created = new PendingIntent(kind, requestCode, new Intent(intent));
                tokens.Add(created);
                return created;
            }
        }

        static bool SameFilter(Intent a, Intent b)
        {
            return a.Action == b.Action && a.ComponentType == b.ComponentType && a.Type == b.Type
                && (a.Data == null ? b.Data == null : a.Data.Equals(b.Data));
        }

        /// <summary>
        /// Cancel only drops the token from the shared list, so Send on this object still runs
        /// afterwards, whereas Android throws PendingIntent.CanceledException for a cancelled
        /// token; the same holds for a token replaced by CancelCurrent.
        /// </summary>
        public void Cancel()
        {
            lock (tokens)
                tokens.Remove(this);
        }

        /// <summary>Sends the intent as its kind says: starts the activity (new task), starts the service, or
        /// broadcasts it.</summary>
        public void Send()
        {
            var intent = new Intent(Intent);
            switch (kind)
            {
                case Kind.Activity:
                    intent.AddFlags(ActivityFlags.NewTask);
                    Application.Context.StartActivity(intent);
                    break;
                case Kind.Service:
                    Application.Context.StartService(intent);
                    break;
                default:
                    Application.Context.SendBroadcast(intent);
                    break;
            }
        }
    }
}
