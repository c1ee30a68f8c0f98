// Stands in for Xamarin.Android's Mono.Android (namespace Android.Content): not an Android type; the "system"
// behind every Context of the stand-in: the activity stack, running services and their bindings, registered and
// manifest broadcast receivers, shown notifications, pending intents, and intents for outside apps.
// Lifecycle callbacks and deliveries run on the UI thread (Looper.MainLooper), as Android does.
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.App;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
    internal static class Platform
    {
        static readonly object sync = new object();

        // ---- app assembly (manifest components) -------------------------------------------------------------

        static readonly List<Assembly> appAssemblies = new List<Assembly>();

        internal static void RegisterAppAssembly(Assembly assembly)
        {
            lock (sync)
                if (!appAssemblies.Contains(assembly))
                    appAssemblies.Add(assembly);
        }

        static List<Type> ManifestReceivers(string action)
        {
            var result = new List<Type>();
            List<Assembly> assemblies;
            lock (sync)
                assemblies = new List<Assembly>(appAssemblies);
            foreach (Assembly a in assemblies)
                foreach (Type t in StandIn.SafeTypes(a))
                {
                    if (t.IsAbstract || !typeof(BroadcastReceiver).IsAssignableFrom(t))
                        continue;
                    var r = t.GetCustomAttribute<BroadcastReceiverAttribute>(false);
                    if (r == null || !r.Enabled)
                        continue;
                    foreach (IntentFilterAttribute f in t.GetCustomAttributes<IntentFilterAttribute>(false))
                        if (f.Actions != null && Array.IndexOf(f.Actions, action) >= 0)
                        {
                            result.Add(t);
                            break;
                        }
                }
            return result;
        }

        // ---- system services --------------------------------------------------------------------------------

        static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();

        internal static Java.Lang.Object GetSystemService(string name)
        {
            lock (sync)
            {
                Java.Lang.Object service;
                if (services.TryGetValue(name ?? string.Empty, out service))
                    return service;
                // Only these six names resolve to a manager; any other name gives null here, even
                // one for which Android provides a service.
                switch (name)
                {
                    case Context.ActivityService: service = new ActivityManager(); break;
                    case Context.AlarmService: service = new AlarmManager(); break;
                    case Context.ConnectivityService: service = new Android.Net.ConnectivityManager(); break;
                    case Context.InputMethodService: service = new Android.Views.InputMethods.InputMethodManager(); break;
                    case Context.NotificationService: service = new NotificationManager(); break;
                    case Context.TelephonyService: service = new Android.Telephony.TelephonyManager(); break;
                    default: return null;
                }
                services[name] = service;
                return service;
            }
        }

        // ---- activities -------------------------------------------------------------------------------------

        static readonly List<Activity> stack = new List<Activity>();
        static bool finished;

        internal static Activity TopActivity
        {
            get { lock (sync) return stack.Count == 0 ? null : stack[stack.Count - 1]; }
        }

        internal static IReadOnlyList<Activity> ActivityStack
        {
            get { lock (sync) return stack.ToArray(); }
        }

        internal static bool Finished
        {
            get { lock (sync) return finished; }
        }

        /// <summary>Creates the activity and runs it to resumed, on the calling (UI) thread; the one below stops.</summary>
        internal static Activity LaunchActivity(Type type, Intent intent)
        {
            Activity below = TopActivity;
            if (below != null && below.IsResumedState)
                below.PerformPause();
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Attach(intent);
            lock (sync)
            {
                stack.Add(activity);
                finished = false;
            }
            activity.PerformCreate(null);
            if (!activity.IsFinishing)
            {
                activity.PerformStart();
                if (!activity.IsFinishing)
                    activity.PerformResume();
            }
            if (below != null)
                below.PerformStop();
            return activity;
        }

        /// <summary>startActivity / startActivityForResult from <paramref name="from"/> (fragment: the asking fragment).</summary>
        internal static void StartActivity(Context from, Intent intent, int requestCode, Fragment fragment)
        {
            if (intent == null)
                throw new ArgumentNullException(nameof(intent));
            if (!(from is Activity) && (intent.Flags & ActivityFlags.NewTask) == 0)
                throw new Java.Lang.RuntimeException("android.util.AndroidRuntimeException: Calling startActivity() from outside of an Activity context requires the FLAG_ACTIVITY_NEW_TASK flag. Is this really what you want?");
            Type target = intent.ComponentType;
            if (target != null && typeof(Activity).IsAssignableFrom(target))
            {
                Looper.MainLooper.Enqueue(() => DeliverToActivity(target, intent), 0, null);
                return;
            }
            if (target != null)
                throw new Java.Lang.RuntimeException("android.content.ActivityNotFoundException: Unable to find explicit activity class " + target.FullName);

            // Only the manifest declaration is checked; Android also needs this dangerous
            // permission granted at run time.
            if (intent.Action == Intent.ActionCall && !AppManifest.DeclaresPermission(Manifest.Permission.CallPhone))
                throw new Java.Lang.RuntimeException("java.lang.SecurityException: Permission Denial: starting Intent { act=" + intent.Action + " } requires " + Manifest.Permission.CallPhone);

            // Implicit intents never reach the app's own activities here; Android would resolve
            // them against those activities' intent filters.
            Activity asking = fragment != null ? fragment.Activity : from as Activity;
            bool isPicker = requestCode >= 0 && IsPicker(intent);
            if (isPicker)
            {
                lock (sync)
                    pendingPicker = new FilePickerRequest(intent, requestCode, asking, fragment);
            }

            Action<Intent> outgoing = StandIn.OutgoingIntent;
            if (outgoing != null)
                outgoing(intent);

            // The outside app covers the activity: it pauses and stops; it comes back when the picker is answered,
            // or at once for any other outside app (the user returns right away).
            Activity covered = asking ?? TopActivity;
            if (covered == null)
                return;
            Looper.MainLooper.Enqueue(() =>
            {
                if (covered.IsResumedState)
                    covered.PerformPause();
                covered.PerformStop();
                if (!isPicker)
                    ReturnTo(covered, null);
            }, 0, null);
        }

        static bool IsPicker(Intent intent)
        {
            if (intent.Action == Intent.ActionChooser)
            {
                var inner = intent.GetRaw(Intent.ExtraIntent) as Intent;
                return inner != null && IsPicker(inner);
            }
            return intent.Action == Intent.ActionGetContent || intent.Action == Intent.ActionOpenDocument;
        }

        static void ReturnTo(Activity activity, Action deliverResult)
        {
            if (activity.IsDestroyedState)
                return;
            activity.PerformRestart();
            activity.PerformStart();
            deliverResult?.Invoke();
            if (activity == TopActivity)
                activity.PerformResume();
        }

        static void DeliverToActivity(Type type, Intent intent)
        {
            Activity top = TopActivity;
            var attribute = type.GetCustomAttribute<ActivityAttribute>(false);
            // Only SingleTop is honoured; SingleTask and SingleInstance activities get a new
            // instance on the stack each time, unlike Android.
            bool singleTop = (attribute != null && attribute.LaunchMode == Android.Content.PM.LaunchMode.SingleTop)
                || (intent.Flags & ActivityFlags.SingleTop) != 0;
            if (top != null && top.GetType() == type && singleTop && !top.IsFinishing)
            {
                bool wasResumed = top.IsResumedState;
                if (wasResumed)
                    top.PerformPause();
                top.PerformNewIntent(intent);
                top.PerformResume();
                return;
            }
            LaunchActivity(type, intent);
        }

        /// <summary>Finishes the activity: pause, stop, destroy; the one below comes back.</summary>
        internal static void Finish(Activity activity, bool wholeTask)
        {
            Looper.MainLooper.Enqueue(() =>
            {
                List<Activity> toFinish;
                lock (sync)
                    toFinish = wholeTask ? new List<Activity>(stack) : new List<Activity> { activity };
                toFinish.Reverse();
                foreach (Activity a in toFinish)
                {
                    if (a.IsDestroyedState)
                        continue;
                    bool wasTop = a == TopActivity;
                    if (a.IsResumedState)
                        a.PerformPause();
                    // The finishing activity is stopped and destroyed before the one below
                    // restarts; Android resumes the one below first and stops and destroys the
                    // finishing one afterwards.
                    a.PerformStop();
                    a.PerformDestroy();
                    lock (sync)
                    {
                        stack.Remove(a);
                        if (stack.Count == 0)
                            finished = true;
                    }
                    Activity below = TopActivity;
                    if (wasTop && below != null && !wholeTask)
                        ReturnTo(below, null);
                }
            }, 0, null);
        }

        // ---- file picker ------------------------------------------------------------------------------------

        static FilePickerRequest pendingPicker;

        internal static FilePickerRequest PendingPicker
        {
            get { lock (sync) return pendingPicker; }
        }

        internal static bool AnswerPicker(string path)
        {
            FilePickerRequest request;
            lock (sync)
            {
                request = pendingPicker;
                pendingPicker = null;
            }
            if (request == null)
                return false;
            Intent data = null;
            Result result = Result.Canceled;
            if (path != null)
            {
                data = new Intent();
                data.SetData(Android.Net.Uri.FromFile(new Java.IO.File(System.IO.Path.GetFullPath(path))));
                result = Result.Ok;
            }
            Activity activity = request.Activity ?? TopActivity;
            Looper.MainLooper.Enqueue(() =>
            {
                Action deliver = () =>
                {
                    if (request.Fragment != null)
                        request.Fragment.OnActivityResult(request.RequestCode, result, data);
                    else if (activity != null)
                        activity.DispatchActivityResult(request.RequestCode, result, data);
                };
                if (activity != null && !activity.IsResumedState)
                    ReturnTo(activity, deliver);
                else
                    deliver();
            }, 0, null);
            return true;
        }

        // ---- services ---------------------------------------------------------------------------------------

        sealed class ServiceRecord
        {
            public Type Type;
            public Service Instance;
            public bool Started;
            public int LastStartId;
            public IBinder Binder;
            public bool BindCalled;
            public readonly List<IServiceConnection> Connections = new List<IServiceConnection>();
        }

        static readonly Dictionary<Type, ServiceRecord> serviceRecords = new Dictionary<Type, ServiceRecord>();

        static Type ServiceTypeOf(Intent intent)
        {
            Type t = intent == null ? null : intent.ComponentType;
            if (t == null)
                throw new Java.Lang.IllegalArgumentException("Service Intent must be explicit: " + intent);
            if (!typeof(Service).IsAssignableFrom(t))
                throw new Java.Lang.IllegalArgumentException("Not a service: " + t.FullName);
            return t;
        }

        static ServiceRecord Record(Type type)
        {
            lock (sync)
            {
                ServiceRecord r;
                if (!serviceRecords.TryGetValue(type, out r))
                {
                    r = new ServiceRecord { Type = type };
                    serviceRecords[type] = r;
                }
                return r;
            }
        }

        static void EnsureCreated(ServiceRecord r)
        {
            if (r.Instance != null)
                return;
            r.Instance = (Service)Activator.CreateInstance(r.Type);
            r.Instance.AttachApplication();
            r.Instance.OnCreate();
        }

        internal static ComponentName StartService(Intent intent)
        {
            Type type = ServiceTypeOf(intent);
            ServiceRecord r = Record(type);
            Looper.MainLooper.Enqueue(() =>
            {
                EnsureCreated(r);
                r.Started = true;
                r.Instance.OnStartCommand(intent, 0, ++r.LastStartId);
            }, 0, null);
            return new ComponentName(AppManifest.Package, ComponentName.JavaNameOf(type));
        }

        internal static bool StopService(Intent intent)
        {
            ServiceRecord r = Record(ServiceTypeOf(intent));
            bool wasStarted;
            lock (sync)
                wasStarted = r.Started || r.Instance != null;
            Looper.MainLooper.Enqueue(() =>
            {
                r.Started = false;
                DestroyIfUnused(r);
            }, 0, null);
            return wasStarted;
        }

        internal static void StopSelf(Service service)
        {
            Looper.MainLooper.Enqueue(() =>
            {
                lock (sync)
                    foreach (ServiceRecord r in serviceRecords.Values)
                        if (r.Instance == service)
                        {
                            r.Started = false;
                            DestroyIfUnused(r);
                            return;
                        }
            }, 0, null);
        }

        static void DestroyIfUnused(ServiceRecord r)
        {
            if (r.Instance == null || r.Started || r.Connections.Count > 0)
                return;
            Service s = r.Instance;
            r.Instance = null;
            r.Binder = null;
            r.BindCalled = false;
            s.OnDestroy();
        }

        internal static bool BindService(Intent intent, IServiceConnection conn, Bind flags)
        {
            if (conn == null)
                throw new ArgumentNullException(nameof(conn));
            Type type = ServiceTypeOf(intent);
            ServiceRecord r = Record(type);
            var name = new ComponentName(AppManifest.Package, ComponentName.JavaNameOf(type));
            Looper.MainLooper.Enqueue(() =>
            {
                if (r.Instance == null && (flags & Bind.AutoCreate) == 0)
                    return;
                EnsureCreated(r);
                if (!r.BindCalled)
                {
                    r.Binder = r.Instance.OnBind(intent);
                    r.BindCalled = true;
                }
                if (!r.Connections.Contains(conn))
                    r.Connections.Add(conn);
                if (r.Binder != null)
                    conn.OnServiceConnected(name, r.Binder);
            }, 0, null);
            return true;
        }

        internal static void UnbindService(IServiceConnection conn)
        {
            ServiceRecord found = null;
            lock (sync)
                foreach (ServiceRecord r in serviceRecords.Values)
                    if (r.Connections.Contains(conn))
                        found = r;
            if (found == null)
                throw new Java.Lang.IllegalArgumentException("Service not registered: " + conn);
            ServiceRecord rec = found;
            Looper.MainLooper.Enqueue(() =>
            {
                rec.Connections.Remove(conn);
                if (rec.Connections.Count == 0 && rec.Instance != null)
                {
                    // OnUnbind gets an empty Intent here; Android passes the Intent the client
                    // bound with.
                    rec.Instance.OnUnbind(new Intent());
                    rec.BindCalled = false;
                    rec.Binder = null;
                    DestroyIfUnused(rec);
                }
            }, 0, null);
        }

        internal static List<ComponentName> RunningServices()
        {
            var list = new List<ComponentName>();
            lock (sync)
                foreach (ServiceRecord r in serviceRecords.Values)
                    if (r.Instance != null)
                        list.Add(new ComponentName(AppManifest.Package, ComponentName.JavaNameOf(r.Type)));
            return list;
        }

        // ---- broadcasts -------------------------------------------------------------------------------------

        sealed class Registration
        {
            public Context Context;
            public BroadcastReceiver Receiver;
            public IntentFilter Filter;
        }

        static readonly List<Registration> registrations = new List<Registration>();

        internal static void RegisterReceiver(Context context, BroadcastReceiver receiver, IntentFilter filter)
        {
            if (receiver == null || filter == null)
                return;
            lock (sync)
                registrations.Add(new Registration { Context = context, Receiver = receiver, Filter = filter });
        }

        internal static void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (sync)
            {
                if (registrations.RemoveAll(r => r.Receiver == receiver) == 0)
                    throw new Java.Lang.IllegalArgumentException("Receiver not registered: " + receiver);
            }
        }

        internal static void SendBroadcast(Context from, Intent intent)
        {
            if (intent == null)
                throw new ArgumentNullException(nameof(intent));
            var copy = new Intent(intent);
            Looper.MainLooper.Enqueue(() =>
            {
                List<Registration> targets = new List<Registration>();
                lock (sync)
                    foreach (Registration r in registrations)
                        if (r.Filter.HasAction(copy.Action))
                            targets.Add(r);
                foreach (Type t in ManifestReceivers(copy.Action))
                {
                    var receiver = (BroadcastReceiver)Activator.CreateInstance(t);
                    receiver.OnReceive(Application.Context, copy);
                }
                foreach (Registration r in targets)
                {
                    bool stillRegistered;
                    lock (sync)
                        stillRegistered = registrations.Contains(r);
                    if (stillRegistered)
                        r.Receiver.OnReceive(r.Context, copy);
                }
            }, 0, null);
        }

        // ---- notifications ----------------------------------------------------------------------------------

        static readonly List<ShownNotification> notifications = new List<ShownNotification>();

        internal static IReadOnlyList<ShownNotification> NotificationsSnapshot
        {
            get { lock (sync) return notifications.ToArray(); }
        }

        internal static void Notify(int id, Notification notification)
        {
            if (notification == null)
                throw new ArgumentNullException(nameof(notification));
            lock (sync)
            {
                ShownNotification shown = notifications.Find(n => n.Id == id);
                if (shown != null)
                    shown.Notification = notification;
                else
                    notifications.Add(new ShownNotification(id, notification));
            }
            StandIn.Print?.Invoke("[notification] " + (notification.ContentTitle ?? string.Empty) + ": " + (notification.ContentText ?? string.Empty));
        }

        internal static void CancelNotification(int id)
        {
            lock (sync)
                notifications.RemoveAll(n => n.Id == id);
        }

        internal static void CancelAllNotifications()
        {
            lock (sync)
                notifications.Clear();
        }

        internal static bool OpenNotification(int index)
        {
            ShownNotification shown;
            lock (sync)
            {
                if (index < 0 || index >= notifications.Count)
                    return false;
                shown = notifications[index];
                if (shown.Notification.AutoCancel)
                    notifications.Remove(shown);
            }
            PendingIntent pending = shown.Notification.ContentIntent;
            if (pending != null)
                pending.Send();
            return true;
        }

        // ---- shutdown ---------------------------------------------------------------------------------------

        internal static void Shutdown()
        {
            List<Activity> activities;
            lock (sync)
                activities = new List<Activity>(stack);
            activities.Reverse();
            foreach (Activity a in activities)
            {
                if (a.IsDestroyedState)
                    continue;
                if (a.IsResumedState)
                    a.PerformPause();
                a.PerformStop();
                a.PerformDestroy();
                lock (sync)
                    stack.Remove(a);
            }
            List<ServiceRecord> records;
            lock (sync)
            {
                finished = true;
                records = new List<ServiceRecord>(serviceRecords.Values);
            }
            foreach (ServiceRecord r in records)
            {
                if (r.Instance == null)
                    continue;
                Service s = r.Instance;
                r.Instance = null;
                r.Connections.Clear();
                r.Started = false;
                s.OnDestroy();
            }
            AlarmManager.CancelAllTimers();
        }
    }
}
