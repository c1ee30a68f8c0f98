// Stands in for Xamarin.Android's Mono.Android (namespace Android.Runtime): StandIn is not an Android type; it is
// the stand-in's face towards the device program (stubs/Device) that plays the phone: what is printed, what is
// shown, and the hooks through which the device answers the app (dialog buttons, pickers, notifications, back).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Runtime
{
    public static class StandIn
    {
        /// <summary>Where "[toast] ...", "[notification] ...", "[intent] ..." lines go.</summary>
        public static Action<string> Print = Console.WriteLine;

        /// <summary>The popup menu shown on the current screen (set by the views), or null.</summary>
        public static object CurrentPopup;

        /// <summary>The dialog shown on the current screen (a <see cref="Dialog"/>), or null.</summary>
        public static object CurrentDialog;

        /// <summary>When true, ConnectivityManager reports no active network.</summary>
        public static bool Offline;

        /// <summary>What TelephonyManager.DeviceId/Imei and Settings.Secure.AndroidId report.</summary>
        public static string DeviceId = "358240051111110";

        /// <summary>The folder holding Resources/ and Properties/AndroidManifest.xml of the app.</summary>
        public static string AppDirectory = AppContext.BaseDirectory;

        /// <summary>The activity on top (resumed), or null before launch / after the last one finished.</summary>
        public static Activity CurrentActivity { get { return Platform.TopActivity; } }

        /// <summary>All activities alive, bottom first.</summary>
        public static IReadOnlyList<Activity> Activities { get { return Platform.ActivityStack; } }

        /// <summary>The notifications shown (NotificationManager.Notify), in the order shown; a Notify with an id
        /// already shown replaces that entry in place; cancelled / auto-cancelled ones are removed.</summary>
        public static IReadOnlyList<ShownNotification> Notifications { get { return Platform.NotificationsSnapshot; } }

        /// <summary>Called for every intent no component of the app handles (dialer, SMS, viewer, chooser, picker).
        /// Default: <see cref="PrintIntent"/>.</summary>
        public static Action<Intent> OutgoingIntent = PrintIntent;

        /// <summary>The file picker the app is waiting on (StartActivityForResult of a GET_CONTENT / OPEN_DOCUMENT
        /// intent, also inside a chooser), or null.</summary>
        public static FilePickerRequest PendingFilePicker { get { return Platform.PendingPicker; } }

        /// <summary>Prints "[intent] action data type extras" (and the chooser title / flags when present).</summary>
        public static void PrintIntent(Intent intent)
        {
            Print?.Invoke("[intent] " + Describe(intent));
        }

        /// <summary>One-line description of an intent: action, data, type, extras (a chooser shows its target).</summary>
        public static string Describe(Intent intent)
        {
            if (intent == null)
                return "(null)";
            var sb = new StringBuilder();
            sb.Append(intent.Action ?? "(no action)");
            if (intent.Component != null)
                sb.Append(" cmp=").Append(intent.Component.ClassName);
            if (intent.Data != null)
                sb.Append(' ').Append(intent.Data.ToString());
            if (intent.Type != null)
                sb.Append(' ').Append(intent.Type);
            var extras = new List<string>();
            foreach (KeyValuePair<string, object> kv in intent.ExtraEntries)
            {
                if (kv.Value is Intent inner)
                    extras.Add(kv.Key + "={" + Describe(inner) + "}");
                else
                    extras.Add(kv.Key + "=" + FormatValue(kv.Value));
            }
            if (extras.Count > 0)
                sb.Append(' ').Append(string.Join(" ", extras));
            return sb.ToString();
        }

        static string FormatValue(object value)
        {
            if (value == null)
                return "null";
            if (value is bool b)
                return b ? "true" : "false";
            if (value is string[] arr)
                return "[" + string.Join(",", arr) + "]";
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>The type marked [Activity(MainLauncher = true)] in <paramref name="appAssembly"/>, or null.</summary>
        public static Type FindMainLauncher(Assembly appAssembly)
        {
            foreach (Type t in SafeTypes(appAssembly))
            {
                var a = t.GetCustomAttribute<ActivityAttribute>(false);
                if (a != null && a.MainLauncher && typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract)
                    return t;
            }
            return null;
        }

        /// <summary>Starts <paramref name="activityType"/> as the launcher does (intent action MAIN) and runs its
        /// lifecycle (OnCreate, OnStart, OnResume) on the calling thread, which becomes the UI thread.
        /// Manifest receivers ([BroadcastReceiver] + [IntentFilter]) and services are looked up in its assembly.</summary>
        public static Activity Launch(Type activityType, Intent intent = null)
        {
            Looper.MainLooper.Prepare();
            Platform.RegisterAppAssembly(activityType.Assembly);
            if (intent == null)
            {
                intent = new Intent(Intent.ActionMain);
                intent.SetComponentType(activityType);
            }
            return Platform.LaunchActivity(activityType, intent);
        }

        /// <summary>Presses the button titled <paramref name="text"/> (case-insensitive) of the current dialog's
        /// own buttons (AlertDialog SetButton / Builder Set*Button). False when there is no such button; buttons
        /// inside a dialog's custom view are views: tap them through the view tree.</summary>
        public static bool PressDialogButton(string text)
        {
            var dialog = CurrentDialog as Dialog;
            return dialog != null && dialog.PressButton(text);
        }

        /// <summary>Sets the date of the shown DatePickerDialog (month 1-12). False when none is shown.</summary>
        public static bool SetPickerDate(int year, int month, int day)
        {
            var dialog = CurrentDialog as DatePickerDialog;
            if (dialog == null)
                return false;
            dialog.UpdateDate(year, month - 1, day);
            return true;
        }

        /// <summary>Sets the time of the shown TimePickerDialog. False when none is shown.</summary>
        public static bool SetPickerTime(int hour, int minute)
        {
            var dialog = CurrentDialog as TimePickerDialog;
            if (dialog == null)
                return false;
            dialog.UpdateTime(hour, minute);
            return true;
        }

        /// <summary>Answers the pending file picker with the file at <paramref name="path"/> (Result.Ok, data =
        /// file:// Uri of it), or cancels it when path is null (Result.Canceled). The result is delivered on the UI
        /// queue to the fragment or activity that asked. False when no picker is pending.</summary>
        public static bool AnswerFilePicker(string path)
        {
            return Platform.AnswerPicker(path);
        }

        /// <summary>Opens notification number <paramref name="index"/> (0-based, as in <see cref="Notifications"/>):
        /// sends its content PendingIntent (an activity intent reaches a SingleTop activity on top by OnNewIntent)
        /// and removes it when it auto-cancels. False when there is no such notification.</summary>
        public static bool OpenNotification(int index)
        {
            return Platform.OpenNotification(index);
        }

        /// <summary>The Back key: cancels the current dialog when it is cancelable (ignored when it is not), else
        /// calls OnBackPressed of the current activity. Popup menus are the views' part.</summary>
        public static void Back()
        {
            var dialog = CurrentDialog as Dialog;
            if (dialog != null)
            {
                if (dialog.IsCancelable)
                    dialog.Cancel();
                return;
            }
            Activity top = CurrentActivity;
            if (top != null)
                top.OnBackPressed();
        }

        /// <summary>True once the last activity has finished (the app closed its task).</summary>
        public static bool Finished { get { return Platform.Finished; } }

        /// <summary>Ends the app as the system does: pauses, stops and destroys the activities, then destroys the
        /// services.</summary>
        public static void Shutdown()
        {
            Platform.Shutdown();
        }

        internal static IEnumerable<Type> SafeTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                var list = new List<Type>();
                foreach (Type t in e.Types)
                    if (t != null)
                        list.Add(t);
                return list;
            }
        }
    }

    /// <summary>A notification as shown by NotificationManager.Notify.</summary>
    public sealed class ShownNotification
    {
        internal ShownNotification(int id, Notification notification)
        {
            Id = id;
            Notification = notification;
        }

        public int Id { get; }
        public Notification Notification { get; internal set; }
        public string Title { get { return Notification.ContentTitle; } }
        public string Text { get { return Notification.ContentText; } }
        /// <summary>The intent its content PendingIntent sends, or null.</summary>
        public Intent Intent { get { return Notification.ContentIntent == null ? null : Notification.ContentIntent.Intent; } }
    }

    /// <summary>A file picker the app started with StartActivityForResult.</summary>
    public sealed class FilePickerRequest
    {
        internal FilePickerRequest(Intent intent, int requestCode, Activity activity, Fragment fragment)
        {
            Intent = intent;
            RequestCode = requestCode;
            Activity = activity;
            Fragment = fragment;
        }

        public Intent Intent { get; }
        public int RequestCode { get; }
        public Activity Activity { get; }
        public Fragment Fragment { get; }
    }
}
