// Stands in for Xamarin.Android's Mono.Android (namespace Android.Content): Context, the app's handle to the
// platform (system services, activities, services, broadcasts). Every context of the app shares one platform.
using System;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";
        public const string AlarmService = "alarm";
        public const string ConnectivityService = "connectivity";
        public const string InputMethodService = "input_method";
        public const string NotificationService = "notification";
        public const string TelephonyService = "phone";

        protected Context()
        {
        }

        public virtual Context ApplicationContext { get { return Application.Context; } }

        public virtual string PackageName { get { return AppManifest.Package; } }

        /// <summary>
        /// Every context gives Resources.System here; on Android a context gives its app's
        /// resources, and Resources.System holds only the framework's.
        /// </summary>
        public virtual Resources Resources { get { return Resources.System; } }

        public virtual ContentResolver ContentResolver { get { return ContentResolver.Instance; } }

        public virtual PackageManager PackageManager { get { return PackageManager.Instance; } }

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            return Platform.GetSystemService(name);
        }

        public virtual void StartActivity(Intent intent)
        {
            Platform.StartActivity(this, intent, -1, null);
        }

        public virtual ComponentName StartService(Intent service)
        {
            return Platform.StartService(service);
        }

        public virtual bool StopService(Intent service)
        {
            return Platform.StopService(service);
        }

        public virtual bool BindService(Intent service, IServiceConnection conn, Bind flags)
        {
            return Platform.BindService(service, conn, flags);
        }

        public virtual void UnbindService(IServiceConnection conn)
        {
            Platform.UnbindService(conn);
        }

        public virtual void SendBroadcast(Intent intent)
        {
            Platform.SendBroadcast(this, intent);
        }

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            Platform.RegisterReceiver(this, receiver, filter);
            // Always null here; Android returns the current sticky broadcast that matches the
            // filter, if any.
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver)
        {
            Platform.UnregisterReceiver(receiver);
        }
    }
}
