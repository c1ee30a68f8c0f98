// Stands in for Xamarin.Android's Mono.Android (namespace Android.App): Notification and its Builder and styles.
using Android.Content;

namespace Android.App
{
    public class Notification : Java.Lang.Object
    {
        internal Notification()
        {
        }

        /// <summary>Stand-in: the title set on the builder.</summary>
        public string ContentTitle { get; internal set; }

        /// <summary>Stand-in: the text set on the builder (the big text when a BigTextStyle gives one).</summary>
        public string ContentText { get; internal set; }

        public PendingIntent ContentIntent { get; internal set; }

        /// <summary>Stand-in: whether opening it removes it.</summary>
        public bool AutoCancel { get; internal set; }

        /// <summary>Stand-in: the small icon's resource id.</summary>
        public int SmallIcon { get; internal set; }

        public class Builder : Java.Lang.Object
        {
            /// <summary>
            /// The context is kept but never read here; Android's builder uses it for the app's
            /// package and resources.
            /// </summary>
            readonly Context context;
            string title;
            string text;
            int smallIcon;
            PendingIntent contentIntent;
            bool autoCancel;
            Style style;

            public Builder(Context context)
            {
                this.context = context;
            }

            public Builder SetContentTitle(string title)
            {
                this.title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                this.text = text;
                return this;
            }

            public Builder SetSmallIcon(int icon)
            {
                smallIcon = icon;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                contentIntent = intent;
                return this;
            }

            public Builder SetAutoCancel(bool autoCancel)
            {
                this.autoCancel = autoCancel;
                return this;
            }

            public Builder SetStyle(Style style)
            {
                this.style = style;
                return this;
            }

            public Notification Build()
            {
                // Here the big text replaces the plain text outright, whereas Android keeps both
                // and shows the big text only when the notification is expanded.
                var bigText = style as BigTextStyle;
                return new Notification
                {
                    ContentTitle = title,
                    ContentText = bigText != null && bigText.Text != null ? bigText.Text : text,
                    ContentIntent = contentIntent,
                    AutoCancel = autoCancel,
                    SmallIcon = smallIcon
                };
            }
        }

        public abstract class Style : Java.Lang.Object
        {
            internal Style()
            {
            }
        }

        public class BigTextStyle : Style
        {
            public BigTextStyle()
            {
            }

            internal string Text { get; private set; }

            public BigTextStyle BigText(string cs)
            {
                Text = cs;
                return this;
            }
        }
    }

    public class NotificationManager : Java.Lang.Object
    {
        internal NotificationManager()
        {
        }

        /// <summary>Shows the notification: prints "[notification] title: text" and keeps it (StandIn.Notifications).</summary>
        public void Notify(int id, Notification notification)
        {
            Platform.Notify(id, notification);
        }

        public void Cancel(int id)
        {
            Platform.CancelNotification(id);
        }

        public void CancelAll()
        {
            Platform.CancelAllNotifications();
        }
    }
}
