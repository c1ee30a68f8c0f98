// Stands in for the Android device: the phone that launches the app. It starts the activity marked
// MainLauncher = true as Android's launcher does, makes the main thread the UI thread (it pumps the Looper), and
// plays the user: one command a line from standard input, each run on the UI thread; then the loop pumps until
// the app is idle and prints "[done] <command>". Toasts, notifications and outgoing intents are printed by the
// Android stand-in ("[toast] ...", "[notification] ...", "[intent] ..."); the device adds "[ready]", "[error] ...",
// "[crash] ...", "[exit]" and what "screen" shows. A phone always names its locale: the app runs under the culture
// that LANG names (.NET reads it), else en-US (LANG unset, C or POSIX give the invariant culture, which has no name).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using MeldeVel.TimesSquare;
using Environment = System.Environment;

namespace SELDANOR.Stubs.Device
{
    /// <summary>
    /// Drives the app from text commands. Main copies the --device-id and --offline switches into
    /// StandIn, then reads the app assembly's top-level Resource class by reflection to map view
    /// ids and drawables to names. It then launches the launcher activity and settles before
    /// printing [ready]. A background reader queues each nonblank input line and posts an empty
    /// runnable so the main looper wakes. The main thread dequeues a line, runs it through Run and
    /// Execute, and Settle then pumps until 300 ms pass with nothing run, 5 s have gone or the app
    /// finished. FindView searches the visible views of the open dialog before those of the current
    /// activity, while TapText searches only the dialog when one is open. Exceptions thrown on the
    /// UI thread go through Crash, and after each command or idle pump the loop ends the process
    /// through Quit once StandIn reports the app finished.
    /// </summary>
    public static class Program
    {
        const string Usage = "usage: Device [--device-id ID] [--offline]";

        // After a command the loop pumps until nothing ran for Quiet, at most MaxSettle.
        static readonly TimeSpan Quiet = TimeSpan.FromMilliseconds(300);
        static readonly TimeSpan MaxSettle = TimeSpan.FromSeconds(5);

        static readonly ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
        static volatile bool inputClosed;

        // The app's Resource.Id table: the first name of each value, and every name's value.
        static readonly Dictionary<int, string> idNames = new Dictionary<int, string>();
        static readonly Dictionary<string, int> idValues = new Dictionary<string, int>(StringComparer.Ordinal);
        // Drawable names: an image view without an id name is shown and found as @drawable (e.g. tap @ic_dialog_call#2).
        static readonly Dictionary<int, string> drawableNames = new Dictionary<int, string>();

        public static int Main(string[] args)
        {
            if (string.IsNullOrEmpty(CultureInfo.CurrentCulture.Name))
            {
                CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
            }
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--device-id" && i + 1 < args.Length)
                    StandIn.DeviceId = args[++i];
                else if (args[i] == "--offline")
                    StandIn.Offline = true;
                else
                {
                    Console.Error.WriteLine(Usage);
                    return 2;
                }
            }

            Assembly app = typeof(SELDANOR.MobileApps.MainActivity).Assembly;
            StandIn.AppDirectory = FindAppDirectory(app);
            // The app's own storage exists on a phone; .NET names $HOME/Documents only once it exists.
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Documents"));
            LoadIds(app);
            AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
                Console.WriteLine("[crash] " + Describe(e.ExceptionObject as Exception) + " (on a background thread)");

            Type launcher = StandIn.FindMainLauncher(app);
            if (launcher == null)
            {
                Console.WriteLine("[error] no activity with MainLauncher = true in " + app.GetName().Name);
                return 1;
            }
            try
            {
                StandIn.Launch(launcher);
            }
            catch (Exception e)
            {
                Crash(e);
            }
            Settle();
            ExitIfFinished();
            Console.WriteLine("[ready]");

            Thread reader = new Thread(ReadInput) { IsBackground = true, Name = "stdin" };
            reader.Start();
            while (true)
            {
                string line;
                if (commands.TryDequeue(out line))
                {
                    if (line.Trim() == "quit")
                        Quit(line);
                    Run(line);
                    Settle();
                    Console.WriteLine("[done] " + line);
                    ExitIfFinished();
                }
                else if (inputClosed && commands.IsEmpty)
                {
                    Quit(null);
                }
                else
                {
                    Pump(TimeSpan.FromMilliseconds(200));
                    ExitIfFinished();
                }
            }
        }

        // ---- the loop -------------------------------------------------------------------------------------------

        static void ReadInput()
        {
            Handler wake = new Handler(Looper.MainLooper);
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                    continue;
                commands.Enqueue(line);
                wake.Post(() => { });
            }
            inputClosed = true;
            wake.Post(() => { });
        }

        // Runs what is due on the UI thread (waiting up to timeout for something); true when anything ran.
        static bool Pump(TimeSpan timeout)
        {
            try
            {
                return Looper.MainLooper.WaitAndRun(timeout);
            }
            catch (Exception e)
            {
                Crash(e);
                return true;
            }
        }

        static void Settle()
        {
            DateTime end = DateTime.UtcNow + MaxSettle;
            DateTime quietSince = DateTime.UtcNow;
            while (!StandIn.Finished)
            {
                DateTime now = DateTime.UtcNow;
                if (now - quietSince >= Quiet || now >= end)
                    return;
                if (Pump(Quiet - (now - quietSince)))
                    quietSince = DateTime.UtcNow;
            }
        }

        static void PumpFor(TimeSpan span)
        {
            DateTime end = DateTime.UtcNow + span;
            TimeSpan left;
            while (!StandIn.Finished && (left = end - DateTime.UtcNow) > TimeSpan.Zero)
                Pump(left);
        }

        static void ExitIfFinished()
        {
            if (!StandIn.Finished)
                return;
            Console.WriteLine("[exit]");
            Quit(null);
        }

        // Ends the app as the system does (quit, end of input, or after the app finished) and the process with 0.
        static void Quit(string line)
        {
            try
            {
                StandIn.Shutdown();
            }
            catch (Exception e)
            {
                Crash(e);
            }
            // Android keeps the process a while after the last activity finished, so work the app queued on
            // the way out (ConfigFragment.OnStop saves the settings on a pool thread) still ends.
            for (int i = 0; i < 30 && System.Threading.ThreadPool.PendingWorkItemCount > 0; i++)
                System.Threading.Thread.Sleep(100);
            System.Threading.Thread.Sleep(300);
            if (line != null)
                Console.WriteLine("[done] " + line);
            Console.Out.Flush();
            Environment.Exit(0);
        }

        // An exception the app did not catch on the UI thread: the app's handler sees it, the device prints it.
        static void Crash(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            bool handled = false;
            try
            {
                handled = AndroidEnvironment.RaiseUnhandledException(e);
            }
            catch (Exception inner)
            {
                Console.Error.WriteLine(inner);
            }
            Console.WriteLine("[crash] " + Describe(e) + (handled ? " (handled by the app)" : string.Empty));
            Console.Error.WriteLine(e);
        }

        static string Describe(Exception e)
        {
            return e == null ? "(unknown)" : e.GetType().FullName + ": " + OneLine(e.Message);
        }

        // ---- commands -------------------------------------------------------------------------------------------

        static void Run(string line)
        {
            string text = line.TrimStart();
            int space = text.IndexOf(' ');
            string verb = (space < 0 ? text : text.Substring(0, space)).Trim().ToLowerInvariant();
            string rest = space < 0 ? string.Empty : text.Substring(space + 1);
            string error;
            try
            {
                error = Execute(verb, rest);
            }
            catch (Exception e)
            {
                Crash(e);
                return;
            }
            if (error != null)
                Console.WriteLine("[error] " + error);
        }

        // Runs one command on the UI thread; returns an error text, or null.
        static string Execute(string verb, string rest)
        {
            string arg = rest.Trim();
            switch (verb)
            {
                case "screen":
                    Console.Write(Screen());
                    return null;
                case "tap":
                    return Tap(arg);
                case "type":
                    return TypeText(rest);
                case "check":
                    return Check(arg);
                case "pick":
                    return Pick(arg);
                case "tab":
                    return SelectTab(arg);
                case "menu":
                    return ChooseMenuItem(arg);
                case "button":
                    return PressButton(arg);
                case "date":
                    return PickDate(arg);
                case "time":
                    return PickTime(arg);
                case "file":
                    if (arg.Length > 0 && !File.Exists(arg))
                        return "no such file: " + arg;
                    return StandIn.AnswerFilePicker(arg.Length == 0 ? null : arg) ? null : "no file picker is open";
                case "back":
                    PopupMenu popup = StandIn.CurrentPopup as PopupMenu;
                    if (popup != null && popup.IsShowing)
                        popup.Dismiss();
                    else
                        StandIn.Back();
                    return null;
                case "notification":
                    int index;
                    if (!int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
                        return "usage: notification N";
                    return StandIn.OpenNotification(index) ? null : "no notification " + arg + " (" + StandIn.Notifications.Count + " shown)";
                case "wait":
                    double seconds;
                    if (!double.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
                        return "usage: wait SECONDS";
                    PumpFor(TimeSpan.FromSeconds(seconds));
                    return null;
                case "refresh":
                    return Refresh(arg);
                default:
                    return "unknown command: " + verb;
            }
        }

        static string Tap(string spec)
        {
            if (spec.StartsWith("\"") || spec.StartsWith("<\"") || spec.StartsWith(">\""))
                return TapText(spec);
            string error;
            View view = FindView(spec, out error);
            if (view == null)
                return error;
            if (!view.Enabled)
                return spec + " is disabled";
            view.PerformClick();
            return null;
        }

        // Views built in code have no id: tap "TEXT"[#n] taps the n-th visible view showing TEXT, the touch going to
        // it or its nearest ancestor with a click handler (as Android passes it up); tap <"TEXT"[#n] (>"TEXT"[#n]) taps
        // the nearest clickable view before (after) it that is not its ancestor (an icon left (right) of a row's title).
        static string TapText(string spec)
        {
            int step = spec.StartsWith("<") ? -1 : spec.StartsWith(">") ? 1 : 0;
            string quoted = step != 0 ? spec.Substring(1) : spec;
            int n = 1;
            int end = quoted.LastIndexOf('"');
            if (end <= 0 || (end + 1 < quoted.Length && (quoted[end + 1] != '#' || !int.TryParse(quoted.Substring(end + 2), NumberStyles.Integer, CultureInfo.InvariantCulture, out n) || n < 1)))
                return "usage: tap [<|>]\"TEXT\"[#n]";
            string text = quoted.Substring(1, end - 1);
            Dialog dialog = StandIn.CurrentDialog as Dialog;
            Activity activity = StandIn.CurrentActivity;
            List<View> views = VisibleViews(dialog != null ? dialog.ContentView : activity == null ? null : activity.ContentView);
            int index = views.FindIndex(v => v is TextView && OneLine(((TextView)v).Text).Trim() == text && --n == 0);
            if (index < 0)
                return "no visible view showing \"" + text + "\"";
            View target = null;
            if (step != 0)
            {
                for (int i = index + step; i >= 0 && i < views.Count && target == null; i += step)
                    if (views[i].HasClickHandler && !IsAncestor(views[i], views[index]))
                        target = views[i];
            }
            else
            {
                for (View view = views[index]; view != null && target == null; view = view.Parent as View)
                    if (view.HasClickHandler)
                        target = view;
            }
            if (target == null)
                return "nothing to tap at \"" + text + "\"";
            if (!target.Enabled)
                return "\"" + text + "\" is disabled";
            target.PerformClick();
            return null;
        }

        static bool IsAncestor(View ancestor, View view)
        {
            for (View parent = view.Parent as View; parent != null; parent = parent.Parent as View)
                if (parent == ancestor)
                    return true;
            return false;
        }

        static string TypeText(string rest)
        {
            rest = rest.TrimStart();
            int space = rest.IndexOf(' ');
            string spec = space < 0 ? rest.Trim() : rest.Substring(0, space);
            string text = space < 0 ? string.Empty : rest.Substring(space + 1);
            string error;
            View view = FindView(spec, out error);
            if (view == null)
                return error;
            TextView field = view as TextView;
            if (field == null)
                return spec + " is a " + view.GetType().Name + ", not a text view";
            if (!field.Enabled)
                return spec + " is disabled";
            field.TypeText(text);
            return null;
        }

        static string Check(string arg)
        {
            string[] parts = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 2 || (parts[1] != "on" && parts[1] != "off"))
                return "usage: check ID on|off";
            string error;
            View view = FindView(parts[0], out error);
            if (view == null)
                return error;
            CompoundButton box = view as CompoundButton;
            if (box == null)
                return parts[0] + " is a " + view.GetType().Name + ", not a check box or switch";
            if (!box.Enabled)
                return parts[0] + " is disabled";
            // The user taps it: the tap toggles it and raises Click.
            if (box.Checked != (parts[1] == "on"))
                box.PerformClick();
            return null;
        }

        static string Pick(string arg)
        {
            string[] parts = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 2)
                return "usage: pick ID N";
            string error;
            View view = FindView(parts[0], out error);
            if (view == null)
                return error;
            DateTime day;
            CalendarPickerView calendar = view as CalendarPickerView;
            if (calendar != null && DateTime.TryParseExact(parts[1], "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out day))
            {
                DateTime noon = day.AddHours(12);
                long millis = new DateTimeOffset(noon, TimeZoneInfo.Local.GetUtcOffset(noon)).ToUnixTimeMilliseconds();
                return calendar.PerformDateClick(new Java.Util.Date(millis)) ? null : parts[1] + " is outside the calendar's range";
            }
            int position;
            if (!int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out position))
                return "usage: pick ID N";
            AdapterView list = view as AdapterView;
            if (list == null)
                return parts[0] + " is a " + view.GetType().Name + ", not a list, grid or spinner";
            if (position < 0 || position >= list.Count)
                return parts[0] + " has no item " + position + " (" + list.Count + " items)";
            if (!list.Enabled)
                return parts[0] + " is disabled";
            if (list is AbsSpinner)
                list.SetSelection(position);
            else
                list.PerformItemClick(position);
            return null;
        }

        static string SelectTab(string name)
        {
            Activity activity = StandIn.CurrentActivity;
            if (activity == null)
                return "no activity";
            ActionBar.Tab found = null;
            foreach (ActionBar.Tab tab in activity.ActionBar.Tabs)
                if (string.Equals((tab.Text ?? string.Empty).Trim(), name, StringComparison.OrdinalIgnoreCase))
                    found = found ?? tab;
            if (found == null)
                foreach (ActionBar.Tab tab in activity.ActionBar.Tabs)
                    if ((tab.Text ?? string.Empty).Trim().StartsWith(name, StringComparison.OrdinalIgnoreCase))
                        found = found ?? tab;
            if (found == null)
                return "no tab " + name;
            found.Select();
            return null;
        }

        static string ChooseMenuItem(string title)
        {
            PopupMenu popup = StandIn.CurrentPopup as PopupMenu;
            if (popup == null || !popup.IsShowing)
                return "no popup menu is open";
            IMenuItem found = null;
            for (int pass = 0; pass < 2 && found == null; pass++)
                for (int i = 0; i < popup.Menu.Size() && found == null; i++)
                {
                    IMenuItem item = popup.Menu.GetItem(i);
                    string itemTitle = Title(item);
                    if (item.IsVisible && (pass == 0 ? string.Equals(itemTitle, title, StringComparison.OrdinalIgnoreCase)
                                                     : itemTitle.StartsWith(title, StringComparison.OrdinalIgnoreCase)))
                        found = item;
                }
            if (found == null)
                return "no menu item " + title;
            if (!found.IsEnabled)
                return "menu item " + Title(found) + " is disabled";
            popup.PerformItemClick(Title(found));
            return null;
        }

        // A dialog's own button, else a button with that text in the dialog's view, else on the screen.
        static string PressButton(string text)
        {
            Dialog dialog = StandIn.CurrentDialog as Dialog;
            if (dialog != null && StandIn.PressDialogButton(text))
                return null;
            Activity activity = StandIn.CurrentActivity;
            foreach (View root in new[] { dialog == null ? null : dialog.ContentView, activity == null ? null : activity.ContentView })
                foreach (View view in VisibleViews(root))
                {
                    Button button = view as Button;
                    if (button != null && string.Equals(button.Text.Trim(), text, StringComparison.OrdinalIgnoreCase))
                    {
                        if (!button.Enabled)
                            return "button " + text + " is disabled";
                        button.PerformClick();
                        return null;
                    }
                }
            return "no button " + text;
        }

        static string PickDate(string arg)
        {
            DateTime date;
            if (!DateTime.TryParseExact(arg, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return "usage: date YYYY-MM-DD";
            if (!StandIn.SetPickerDate(date.Year, date.Month, date.Day))
                return "no date picker is open";
            return PressOk();
        }

        static string PickTime(string arg)
        {
            DateTime time;
            if (!DateTime.TryParseExact(arg, new[] { "HH:mm", "H:mm" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
                return "usage: time HH:MM";
            if (!StandIn.SetPickerTime(time.Hour, time.Minute))
                return "no time picker is open";
            return PressOk();
        }

        // The picker's positive button (listed first).
        static string PressOk()
        {
            Dialog dialog = StandIn.CurrentDialog as Dialog;
            IList<string> buttons = dialog.ButtonTexts;
            string ok = buttons.Contains("OK") ? "OK" : buttons.Count > 0 ? buttons[0] : null;
            return ok != null && dialog.PressButton(ok) ? null : "the picker has no OK button";
        }

        static string Refresh(string spec)
        {
            string error;
            View view = FindView(spec, out error);
            if (view == null)
                return error;
            SwipeRefreshLayout layout = view as SwipeRefreshLayout;
            if (layout == null)
                return spec + " is a " + view.GetType().Name + ", not a swipe refresh layout";
            layout.PerformRefresh();
            return null;
        }

        // ---- views ----------------------------------------------------------------------------------------------

        // The n-th (ID#n, from 1) visible view with that id name: the open dialog's views first, then the activity's.
        static View FindView(string spec, out string error)
        {
            string name = spec;
            int n = 1;
            int hash = spec.LastIndexOf('#');
            if (hash > 0)
            {
                name = spec.Substring(0, hash);
                if (!int.TryParse(spec.Substring(hash + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out n) || n < 1)
                {
                    error = "bad view number: " + spec;
                    return null;
                }
            }
            if (name.Length == 0)
            {
                error = "no view id given";
                return null;
            }
            Dialog dialog = StandIn.CurrentDialog as Dialog;
            Activity activity = StandIn.CurrentActivity;
            List<View> matches = new List<View>();
            foreach (View root in new[] { dialog == null ? null : dialog.ContentView, activity == null ? null : activity.ContentView })
                foreach (View view in VisibleViews(root))
                    if (HasName(view, name))
                        matches.Add(view);
            if (matches.Count < n)
            {
                error = matches.Count == 0 ? "no visible view " + name : "only " + matches.Count + " visible views " + name;
                return null;
            }
            error = null;
            return matches[n - 1];
        }

        // The visible views of a tree, depth first, with the item views laid out by adapter views.
        static List<View> VisibleViews(View root)
        {
            List<View> views = new List<View>();
            Collect(root, views);
            return views;
        }

        static void Collect(View view, List<View> into)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
                return;
            into.Add(view);
            ViewGroup group = view as ViewGroup;
            if (group != null)
                for (int i = 0; i < group.ChildCount; i++)
                    Collect(group.GetChildAt(i), into);
        }

        static bool HasName(View view, string name)
        {
            if (name.StartsWith("@"))
                return IdName(view.Id) == null && ImageName(view) == name;
            // A text view without an id name is found by the start of its text: =TEXT (e.g. tap =Mobile:).
            if (name.StartsWith("="))
                return IdName(view.Id) == null && view is TextView && (((TextView)view).Text ?? string.Empty).StartsWith(name.Substring(1), StringComparison.Ordinal);
            if (view.Id == View.NoId)
                return false;
            int value;
            if (idValues.TryGetValue(name, out value))
                return view.Id == value || (IdName(view.Id) == null && view.LayoutId == value);
            return IdName(view.Id) == name;
        }

        static string IdName(int id)
        {
            if (id == View.NoId)
                return null;
            string name;
            return idNames.TryGetValue(id, out name) ? name : LayoutXml.IdName(id);
        }

        static string ImageName(View view)
        {
            ImageView image = view as ImageView;
            string name;
            return image != null && drawableNames.TryGetValue(image.ImageResource, out name) ? "@" + name : null;
        }

        static void LoadIds(Assembly app)
        {
            Type[] types;
            try
            {
                types = app.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = Array.FindAll(e.Types, t => t != null);
            }
            foreach (Type type in types)
            {
                Type ids = type.Name == "Resource" && !type.IsNested ? type.GetNestedType("Id") : null;
                if (ids == null)
                    continue;
                foreach (FieldInfo field in ids.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    if (field.FieldType != typeof(int))
                        continue;
                    int value = (int)field.GetValue(null);
                    idValues[field.Name] = value;
                    if (!idNames.ContainsKey(value))
                        idNames[value] = field.Name;
                }
                Type drawables = type.GetNestedType("Drawable");
                if (drawables != null)
                    foreach (FieldInfo field in drawables.GetFields(BindingFlags.Public | BindingFlags.Static))
                        if (field.FieldType == typeof(int))
                            drawableNames[(int)field.GetValue(null)] = field.Name;
                return;
            }
        }

        static string FindAppDirectory(Assembly app)
        {
            foreach (string folder in new[] { AppContext.BaseDirectory, Path.GetDirectoryName(app.Location) })
                if (!string.IsNullOrEmpty(folder) && Directory.Exists(Path.Combine(folder, "Resources")))
                    return folder;
            return AppContext.BaseDirectory;
        }

        // ---- screen ---------------------------------------------------------------------------------------------

        static string Screen()
        {
            StringBuilder sb = new StringBuilder();
            Activity activity = StandIn.CurrentActivity;
            sb.Append("[screen] ").Append(activity == null ? "(no activity)" : activity.GetType().Name);
            if (activity != null)
            {
                List<string> fragments = new List<string>();
                foreach (Fragment fragment in activity.FragmentManager.Fragments)
                    fragments.Add(fragment.GetType().Name);
                if (fragments.Count > 0)
                    sb.Append(" fragments: ").Append(string.Join(", ", fragments));
                sb.AppendLine();
                ActionBar bar = activity.ActionBar;
                if (bar.IsShowing && bar.NavigationMode == ActionBarNavigationMode.Tabs && bar.TabCount > 0)
                {
                    List<string> tabs = new List<string>();
                    foreach (ActionBar.Tab tab in bar.Tabs)
                        tabs.Add((tab == bar.SelectedTab ? "*" : string.Empty) + tab.Text);
                    sb.Append("tabs: ").AppendLine(string.Join(" | ", tabs));
                }
                Tree(sb, activity.ContentView, 1);
            }
            else
            {
                sb.AppendLine();
            }

            Dialog dialog = StandIn.CurrentDialog as Dialog;
            if (dialog != null)
            {
                sb.Append("dialog: ").Append(dialog.GetType().Name);
                if (!string.IsNullOrEmpty(dialog.TitleText))
                    sb.Append(" \"").Append(OneLine(dialog.TitleText)).Append('"');
                sb.AppendLine();
                AlertDialog alert = dialog as AlertDialog;
                if (alert != null && alert.MessageText != null)
                    sb.Append("  message: \"").Append(OneLine(alert.MessageText)).AppendLine("\"");
                DatePickerDialog datePicker = dialog as DatePickerDialog;
                if (datePicker != null)
                    sb.AppendFormat(CultureInfo.InvariantCulture, "  date: {0:0000}-{1:00}-{2:00}", datePicker.DatePicker.Year, datePicker.DatePicker.Month + 1, datePicker.DatePicker.DayOfMonth).AppendLine();
                TimePickerDialog timePicker = dialog as TimePickerDialog;
                if (timePicker != null)
                    sb.AppendFormat(CultureInfo.InvariantCulture, "  time: {0:00}:{1:00}", timePicker.TimePicker.Hour, timePicker.TimePicker.Minute).AppendLine();
                if (dialog.ButtonTexts.Count > 0)
                    sb.Append("  buttons: ").AppendLine(string.Join(" | ", dialog.ButtonTexts));
                Tree(sb, dialog.ContentView, 1);
            }

            PopupMenu popup = StandIn.CurrentPopup as PopupMenu;
            if (popup != null && popup.IsShowing)
            {
                List<string> items = new List<string>();
                for (int i = 0; i < popup.Menu.Size(); i++)
                {
                    IMenuItem item = popup.Menu.GetItem(i);
                    if (item.IsVisible)
                        items.Add(Title(item) + (item.IsEnabled ? string.Empty : " (disabled)"));
                }
                sb.Append("popup: ").AppendLine(string.Join(" | ", items));
            }

            IReadOnlyList<ShownNotification> notifications = StandIn.Notifications;
            for (int i = 0; i < notifications.Count; i++)
                sb.Append("notification ").Append(i).Append(": ").Append(OneLine(notifications[i].Title)).Append(": ").AppendLine(OneLine(notifications[i].Text));
            return sb.ToString();
        }

        // One line a visible view: id name (or -), type, state; an adapter view lists its items instead of children.
        static void Tree(StringBuilder sb, View view, int depth)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
                return;
            sb.Append(' ', depth * 2).Append(IdName(view.Id) ?? IdName(view.LayoutId) ?? ImageName(view) ?? "-").Append(' ').Append(view.GetType().Name);
            CompoundButton box = view as CompoundButton;
            if (box != null)
                sb.Append(box.Checked ? " [x]" : " [ ]");
            TextView text = view as TextView;
            if (text != null)
            {
                sb.Append(" \"").Append(OneLine(text.Text)).Append('"');
                if (!string.IsNullOrEmpty(text.Hint))
                    sb.Append(" hint=\"").Append(OneLine(text.Hint)).Append('"');
            }
            Android.Webkit.WebView web = view as Android.Webkit.WebView;
            if (web != null && web.Data != null)
                sb.Append(" html=\"").Append(OneLine(web.Data)).Append('"');
            SwipeRefreshLayout swipe = view as SwipeRefreshLayout;
            if (swipe != null && swipe.Refreshing)
                sb.Append(" refreshing");
            CalendarPickerView calendar = view as CalendarPickerView;
            if (calendar != null && calendar.SelectedDate != null)
                sb.Append(" selected=").Append(DateTimeOffset.FromUnixTimeMilliseconds(calendar.SelectedDate.Time).ToLocalTime().ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            if (web != null && web.Url != null)
                sb.Append(" url=").Append(web.Url).Append(web.Settings.JavaScriptEnabled ? " js" : string.Empty);
            if (calendar != null && calendar.HighlightedDates.Count > 0)
            {
                List<string> days = new List<string>();
                foreach (Java.Util.Date day in calendar.HighlightedDates)
                    days.Add(DateTimeOffset.FromUnixTimeMilliseconds(day.Time).ToLocalTime().ToString("dd", CultureInfo.InvariantCulture));
                days.Sort(StringComparer.Ordinal);
                sb.Append(" marked=").Append(string.Join(",", days));
            }
            if (!view.Enabled)
                sb.Append(" disabled");
            if (view.BackgroundColor.HasValue && view.BackgroundColor.Value.A != 0)
                sb.Append(" bg=#").Append(view.BackgroundColor.Value.R.ToString("X2")).Append(view.BackgroundColor.Value.G.ToString("X2")).Append(view.BackgroundColor.Value.B.ToString("X2"));
            if (text != null && text.TextColor.HasValue && text.TextColor.Value.A != 0)
                sb.Append(" fg=#").Append(text.TextColor.Value.R.ToString("X2")).Append(text.TextColor.Value.G.ToString("X2")).Append(text.TextColor.Value.B.ToString("X2"));

            AdapterView list = view as AdapterView;
            if (list != null)
            {
                IAdapter adapter = AdapterOf(list);
                int count = adapter == null ? 0 : adapter.Count;
                sb.Append(" (").Append(count).AppendLine(count == 1 ? " item)" : " items)");
                for (int position = 0; position < count; position++)
                    sb.Append(' ', depth * 2 + 2).Append(position == list.SelectedItemPosition ? "*" : string.Empty)
                      .Append(position).Append(": ").AppendLine(ItemText(adapter, position, list));
                return;
            }
            sb.AppendLine();
            ViewGroup group = view as ViewGroup;
            if (group != null)
                for (int i = 0; i < group.ChildCount; i++)
                    Tree(sb, group.GetChildAt(i), depth + 1);
        }

        static IAdapter AdapterOf(AdapterView list)
        {
            AdapterView<IListAdapter> listView = list as AdapterView<IListAdapter>;
            if (listView != null)
                return listView.Adapter;
            AdapterView<ISpinnerAdapter> spinner = list as AdapterView<ISpinnerAdapter>;
            if (spinner != null)
                return spinner.Adapter;
            foreach (PropertyInfo property in list.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                if (property.Name == "Adapter" && typeof(IAdapter).IsAssignableFrom(property.PropertyType))
                    return (IAdapter)property.GetValue(list);
            return null;
        }

        // The texts of the TextViews of the item's view, joined by " | ".
        static string ItemText(IAdapter adapter, int position, AdapterView parent)
        {
            View item;
            try
            {
                item = adapter.GetView(position, null, parent);
            }
            catch (Exception e)
            {
                return "(GetView failed: " + Describe(e) + ")";
            }
            List<string> texts = new List<string>();
            foreach (View view in VisibleViews(item))
            {
                TextView text = view as TextView;
                if (text == null)
                    continue;
                CompoundButton box = view as CompoundButton;
                string value = OneLine(text.Text).Trim();
                if (box != null)
                    texts.Add((box.Checked ? "[x] " : "[ ] ") + value);
                else if (value.Length > 0)
                    texts.Add(value);
            }
            return texts.Count == 0 ? "(no text)" : string.Join(" | ", texts);
        }

        static string Title(IMenuItem item)
        {
            return item.TitleFormatted == null ? string.Empty : item.TitleFormatted.ToString();
        }

        static string OneLine(string text)
        {
            return (text ?? string.Empty).Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n");
        }
    }
}
