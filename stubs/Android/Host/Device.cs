// Stand-in for the Android host: the Device, a console that plays the phone. It runs the app's
// activities on one UI thread with a queue, takes the user's commands (show, tap, type, nav,
// menu, search, drawer, scroll, refresh, ok, cancel, back, start, quit) and prints the screen
// as text: no rendering.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DiagnosticListener = System.Diagnostics.DiagnosticListener;
using Stopwatch = System.Diagnostics.Stopwatch;

namespace Android.Host
{
    public sealed class Device
    {
        const int QuietMs = 400;
        const int SettleMs = 5000;

        static Device current;

        readonly Assembly app;
        readonly Thread uiThread;
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly List<Activity> stack = new List<Activity>();
        readonly List<Dialog> dialogs = new List<Dialog>();
        readonly List<string> reports = new List<string>();
        readonly Stopwatch clock = Stopwatch.StartNew();
        long lastWork;
        int busy;
        volatile bool stopped;
        Exception crash;

        Device(Assembly app)
        {
            this.app = app;
            uiThread = new Thread(Loop) { IsBackground = true, Name = "UI thread" };
        }

        /// <summary>Runs the console: starts the app, then one command a line until "quit" or the end of input. Returns 1 after a crash.</summary>
        public static int RunConsole(Assembly app, TextReader input, TextWriter output)
        {
            Device device = Start(app);
            output.Write(device.Screen());
            output.Flush();
            string line;
            while (device.crash == null && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line == "quit") break;
                output.WriteLine("> " + line);
                output.Write(device.Do(line));
                output.Flush();
            }
            int code = device.crash == null ? 0 : 1;
            device.Stop();
            return code;
        }

        /// <summary>A new device: starts the app's MainLauncher activity and lets it settle.</summary>
        public static Device Start(Assembly app)
        {
            Type main = app.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>() != null && t.GetCustomAttribute<ActivityAttribute>().MainLauncher);
            if (main == null)
                throw new InvalidOperationException("The app has no MainLauncher activity");
            Device device = new Device(app);
            if (Interlocked.CompareExchange(ref current, device, null) != null)
                throw new InvalidOperationException("A device is running already; Stop it first");
            AppResources.Use(app);
            HttpWatch.Start();
            device.uiThread.Start();
            device.Enqueue(() => device.LaunchNow(new Intent(Application.Context, main)));
            device.Settle();
            return device;
        }

        public Activity TopActivity
        {
            get { lock (stack) return stack.Count == 0 ? null : stack[stack.Count - 1]; }
        }

        /// <summary>Runs one console command, lets the app settle and returns the screen.</summary>
        public string Do(string command)
        {
            if (crash == null) Invoke(() => Execute(command.Trim()));
            Settle();
            return Screen();
        }

        /// <summary>Reads the screen until the condition holds (toasts and other reports seen meanwhile stay in the text).</summary>
        public string WaitFor(Func<string, bool> condition, int timeoutMs = 15000)
        {
            Stopwatch waited = Stopwatch.StartNew();
            StringBuilder seen = new StringBuilder();
            while (true)
            {
                string text = Screen(seen) + seen;
                if (condition(text)) return text;
                if (waited.ElapsedMilliseconds > timeoutMs || crash != null)
                    throw new TimeoutException("The screen did not show what was waited for:\n" + text);
                Thread.Sleep(100);
            }
        }

        /// <summary>Ends the device: work still queued is dropped, and another device may start.</summary>
        public void Stop()
        {
            stopped = true;
            queue.CompleteAdding();
            uiThread.Join(10000);
            Interlocked.CompareExchange(ref current, null, this);
        }

        // ---- the UI thread ----

        void Loop()
        {
            foreach (Action action in queue.GetConsumingEnumerable())
            {
                Interlocked.Exchange(ref busy, 1);
                try
                {
                    if (crash == null && !stopped) action();
                }
                catch (Exception ex)
                {
                    Crash(ex);
                }
                finally
                {
                    Interlocked.Exchange(ref lastWork, clock.ElapsedMilliseconds);
                    Interlocked.Exchange(ref busy, 0);
                }
            }
        }

        /// <summary>
        /// Where Android ends the app's process on an uncaught exception, this clears the activity
        /// and dialog lists and keeps the exception. Loop, Do, Invoke and Settle then skip or stop
        /// waiting for work, and RunConsole ends with code 1.
        /// </summary>
        void Crash(Exception ex)
        {
            if (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
            AddReport("crash " + ex);
            lock (stack) stack.Clear();
            lock (dialogs) dialogs.Clear();
            crash = ex;
        }

        void Enqueue(Action action)
        {
            Interlocked.Exchange(ref lastWork, clock.ElapsedMilliseconds);
            if (!queue.IsAddingCompleted)
            {
                try { queue.Add(action); } catch (InvalidOperationException) { }
            }
        }

        void Invoke(Action action)
        {
            if (Thread.CurrentThread == uiThread)
            {
                action();
                return;
            }
            ManualResetEventSlim done = new ManualResetEventSlim();
            Enqueue(() => { try { action(); } finally { done.Set(); } });
            while (!done.Wait(50) && crash == null && !stopped)
            {
            }
        }

        /// <summary>Waits until no UI or thread-pool work is queued, none is running on the UI thread and no HTTP request is open, for QuietMs (at most SettleMs).</summary>
        void Settle()
        {
            long until = clock.ElapsedMilliseconds + SettleMs;
            while (clock.ElapsedMilliseconds < until && crash == null)
            {
                if (ThreadPool.PendingWorkItemCount > 0) Interlocked.Exchange(ref lastWork, clock.ElapsedMilliseconds);
                long quiet = Math.Min(clock.ElapsedMilliseconds - Interlocked.Read(ref lastWork), HttpWatch.MsSinceChange);
                if (queue.Count == 0 && busy == 0 && HttpWatch.Open == 0 && quiet >= QuietMs) return;
                Thread.Sleep(20);
            }
        }

        void AddReport(string line)
        {
            lock (reports) reports.Add(line);
        }

        // ---- what the stand-in's classes ask of the device ----

        /// <summary>The device an activity runs on (work for an activity of a stopped device is dropped); else the running one.</summary>
        static Device Of(Context context)
        {
            Activity activity = context as Activity;
            return activity != null && activity.device != null ? activity.device : current;
        }

        internal static void Post(Action action)
        {
            Post(null, action);
        }

        internal static void Post(Context context, Action action)
        {
            Device device = Of(context);
            if (device != null) device.Enqueue(action);
        }

        internal static void RunOnUiThread(Action action)
        {
            RunOnUiThread(null, action);
        }

        internal static void RunOnUiThread(Context context, Action action)
        {
            Device device = Of(context);
            if (device == null) return;
            if (Thread.CurrentThread == device.uiThread) action();
            else device.Enqueue(action);
        }

        internal static void Report(string line)
        {
            Report(null, line);
        }

        internal static void Report(Context context, string line)
        {
            Device device = Of(context);
            if (device != null) device.AddReport(line);
        }

        static Device Running(Context context)
        {
            Device device = Of(context);
            if (device == null) throw new InvalidOperationException("No device is running");
            return device;
        }

        internal static void Launch(Context from, Intent intent)
        {
            Device device = Running(from);
            device.Enqueue(() => device.LaunchNow(intent));
        }

        internal static void Finish(Activity activity)
        {
            Device device = Running(activity);
            device.Enqueue(() => device.Destroy(activity));
        }

        internal static void ShowDialog(Dialog dialog)
        {
            Device device = Running(dialog.owner);
            lock (device.dialogs)
            {
                device.dialogs.Remove(dialog);
                device.dialogs.Add(dialog);
            }
        }

        internal static void DismissDialog(Dialog dialog)
        {
            Device device = Of(dialog.owner);
            if (device != null) lock (device.dialogs) device.dialogs.Remove(dialog);
        }

        internal static void CreateOptionsMenu(Activity activity)
        {
            Menu menu = new Menu();
            activity.optionsMenu = activity.OnCreateOptionsMenu(menu) ? menu : null;
        }

        // ---- activities ----

        void LaunchNow(Intent intent)
        {
            Type type = intent.ComponentType;
            if (type == null)
            {
                // No activity of the app: the system opens it (browser, dialer, messages...).
                AddReport("opened " + intent);
                return;
            }
            ActivityAttribute attribute = type.GetCustomAttribute<ActivityAttribute>();
            if (attribute == null || !typeof(Activity).IsAssignableFrom(type))
                throw new ActivityNotFoundException("Unable to find explicit activity class {" + type.FullName + "}; have you declared this activity in your AndroidManifest.xml?");
            Activity previous = TopActivity;
            // Android also passes the new intent to the existing instance's OnNewIntent. Here the
            // reused instance keeps its old Intent, and the new one is dropped.
            if (attribute.LaunchMode == Android.Content.PM.LaunchMode.SingleTask)
            {
                Activity existing;
                lock (stack) existing = stack.LastOrDefault(a => a.GetType() == type);
                if (existing != null)
                {
                    // The running instance comes to the top: the activities above it close.
                    while (TopActivity != existing) Destroy(TopActivity);
                    return;
                }
            }
            Activity activity = (Activity)Activator.CreateInstance(type);
            activity.device = this;
            activity.Intent = intent;
            activity.Title = attribute.Label ?? AppLabel() ?? type.Name;
            if (attribute.Theme != null) activity.themeName = AppResources.RefName(attribute.Theme);
            lock (stack) stack.Add(activity);
            activity.PerformCreate();
            if (!activity.IsFinishing) CreateOptionsMenu(activity);
            if (previous != null)
            {
                ActivityAttribute before = previous.GetType().GetCustomAttribute<ActivityAttribute>();
                if (before != null && before.NoHistory) Destroy(previous);
            }
        }

        static string AppLabel()
        {
            try
            {
                System.Xml.Linq.XElement application = Android.Content.PM.PackageManager.Manifest().Element("application");
                return application == null ? null : AppResources.Text((string)application.Attribute((System.Xml.Linq.XNamespace)"http://schemas.android.com/apk/res/android" + "label"));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike Android, which runs the activity's OnDestroy when it finishes, this only removes
        /// the activity and the dialogs it owns from the device's lists. No method of the activity
        /// is called.
        /// </summary>
        void Destroy(Activity activity)
        {
            lock (stack) stack.Remove(activity);
            lock (dialogs) dialogs.RemoveAll(d => d.owner == activity);
        }

        // ---- commands ----

        void Execute(string command)
        {
            string verb = command;
            string rest = "";
            int space = command.IndexOf(' ');
            if (space > 0)
            {
                verb = command.Substring(0, space);
                rest = command.Substring(space + 1).Trim();
            }
            Activity top = TopActivity;
            if (top == null && verb != "start" && verb != "show")
            {
                AddReport("? no app on screen");
                return;
            }
            switch (verb)
            {
                case "show":
                    break;
                case "tap":
                    Tap(top, rest);
                    break;
                case "type":
                    {
                        int split = rest.IndexOf(' ');
                        string id = split < 0 ? rest : rest.Substring(0, split);
                        TextView field = Find(top, v => Name(v) == id) as TextView;
                        if (field == null) AddReport("? no text field " + id + " on screen");
                        else field.Text = Unquote(split < 0 ? "" : rest.Substring(split + 1));
                        break;
                    }
                case "nav":
                    Nav(top, rest);
                    break;
                case "menu":
                    {
                        IMenuItem item = rest == "home" ? new MenuItem(Android.Resource.Id.Home, null) : Items(top.optionsMenu).FirstOrDefault(i => AppResources.IdName(i.ItemId) == rest);
                        Android.Support.V7.App.AppCompatActivity compat = top as Android.Support.V7.App.AppCompatActivity;
                        if (rest == "home" && compat != null && compat.SupportActionBar?.HomeShown != true) AddReport("? no home button");
                        else if (item == null) AddReport("? no menu item " + rest);
                        else top.OnOptionsItemSelected(item);
                        break;
                    }
                case "search":
                    {
                        Android.Support.V7.Widget.SearchView search = Items(top.optionsMenu).Select(i => i.ActionView).OfType<Android.Support.V7.Widget.SearchView>().FirstOrDefault()
                            ?? Find(top, v => v is Android.Support.V7.Widget.SearchView) as Android.Support.V7.Widget.SearchView;
                        if (search == null) AddReport("? no search on screen");
                        else search.SetQuery(Unquote(rest), true);
                        break;
                    }
                case "drawer":
                    {
                        DrawerLayout drawer = Find(top, v => v is DrawerLayout) as DrawerLayout;
                        if (drawer == null) AddReport("? no drawer on screen");
                        else drawer.SetOpen(true);
                        break;
                    }
                case "scroll":
                    {
                        Android.Support.V7.Widget.RecyclerView list = Find(top, v => v is Android.Support.V7.Widget.RecyclerView) as Android.Support.V7.Widget.RecyclerView;
                        if (list == null) AddReport("? no list on screen");
                        else list.ScrollToEnd();
                        break;
                    }
                case "refresh":
                    {
                        SwipeRefreshLayout refresher = Find(top, v => v is SwipeRefreshLayout && v.Enabled) as SwipeRefreshLayout;
                        if (refresher == null) AddReport("? nothing on screen refreshes");
                        else refresher.Pull();
                        break;
                    }
                case "ok":
                case "cancel":
                    {
                        Dialog dialog = TopDialog();
                        bool ok = verb == "ok";
                        if (dialog == null) AddReport("? no dialog on screen");
                        else if (!dialog.Press(ok ? -1 : -2))
                        {
                            // Without a negative button, cancel just closes the dialog.
                            if (ok) AddReport("? the dialog has no OK button");
                            else dialog.Dismiss();
                        }
                        break;
                    }
                case "back":
                    {
                        Dialog dialog = TopDialog();
                        DrawerLayout drawer = Find(top, v => v is DrawerLayout && ((DrawerLayout)v).IsOpen) as DrawerLayout;
                        if (dialog != null) dialog.Dismiss();
                        else if (drawer != null) drawer.SetOpen(false);
                        else top.OnBackPressed();
                        break;
                    }
                case "start":
                    {
                        Type type = app.GetTypes().FirstOrDefault(t => (t.Name == rest || t.FullName == rest) && typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>() != null);
                        if (type == null) AddReport("? no activity " + rest);
                        else LaunchNow(new Intent(Application.Context, type));
                        break;
                    }
                default:
                    AddReport("? unknown command: " + command);
                    break;
            }
        }

        static string Unquote(string text)
        {
            text = text.Trim();
            return text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"' ? text.Substring(1, text.Length - 2) : text;
        }

        Dialog TopDialog()
        {
            lock (dialogs) return dialogs.Count == 0 ? null : dialogs[dialogs.Count - 1];
        }

        static IEnumerable<MenuItem> Items(IMenu menu)
        {
            return menu == null ? Enumerable.Empty<MenuItem>() : ((Menu)menu).items.Where(i => i.IsVisible);
        }

        void Tap(Activity top, string target)
        {
            View scope = top.content;
            string row = null;
            if (!target.EndsWith("\""))
            {
                int last = target.LastIndexOf(' ');
                int index;
                if (last > 0 && int.TryParse(target.Substring(last + 1), out index))
                {
                    row = target.Substring(last + 1);
                    target = target.Substring(0, last).Trim();
                    Android.Support.V7.Widget.RecyclerView list = Find(top, v => v is Android.Support.V7.Widget.RecyclerView) as Android.Support.V7.Widget.RecyclerView;
                    if (list == null || index < 0 || index >= list.children.Count)
                    {
                        AddReport("? no row " + row + " in a list on screen");
                        return;
                    }
                    scope = list.children[index];
                }
            }
            View view;
            if (row != null && target == "row") view = scope;
            else if (target.StartsWith("\""))
            {
                string text = Unquote(target);
                view = Find(scope, v => v is TextView && ((TextView)v).Text == text) ?? Find(scope, v => v is TextView && ((TextView)v).Text.Contains(text));
            }
            else view = Find(scope, v => Name(v) == target);
            if (view == null)
            {
                AddReport("? no " + target + (row == null ? "" : " in row " + row) + " on screen");
                return;
            }
            // The touch goes to the nearest view that handles clicks.
            View clicked = view;
            while (clicked != null && !clicked.HasClickHandler) clicked = clicked.ParentGroup;
            if (clicked == null || !clicked.Enabled) AddReport("? tapping " + target + " does nothing");
            else clicked.PerformClick();
        }

        void Nav(Activity top, string id)
        {
            foreach (View view in Visible(top.content))
            {
                BottomNavigationView bottom = view as BottomNavigationView;
                NavigationView navigation = view as NavigationView;
                IMenu menu = bottom != null ? bottom.Menu : navigation != null ? navigation.Menu : null;
                MenuItem item = Items(menu).FirstOrDefault(i => AppResources.IdName(i.ItemId) == id);
                if (item == null) continue;
                if (bottom != null) bottom.Select(item);
                else navigation.Select(item);
                return;
            }
            AddReport("? no navigation item " + id + " on screen");
        }

        static string Name(View view)
        {
            return view.Id == 0 ? null : AppResources.IdName(view.Id);
        }

        static View Find(Activity top, Func<View, bool> match)
        {
            return Find(top.content, match);
        }

        static View Find(View scope, Func<View, bool> match)
        {
            return Visible(scope).FirstOrDefault(match);
        }

        /// <summary>The views a user sees, in screen order (a closed drawer and hidden views left out).</summary>
        static IEnumerable<View> Visible(View view)
        {
            if (view.Visibility != ViewStates.Visible) yield break;
            yield return view;
            ViewGroup group = view as ViewGroup;
            if (group == null) yield break;
            DrawerLayout drawerLayout = view as DrawerLayout;
            View drawer = drawerLayout == null || drawerLayout.IsOpen ? null : drawerLayout.Drawer;
            foreach (View child in group.children.ToArray())
            {
                if (child == drawer) continue;
                foreach (View shown in Visible(child)) yield return shown;
            }
        }

        // ---- the screen ----

        string Screen()
        {
            return Screen(null);
        }

        /// <summary>What the phone shows, then the reports (toasts, opened intents, a crash) since the last screen; with seen, the reports go there instead.</summary>
        string Screen(StringBuilder seen)
        {
            StringBuilder text = new StringBuilder();
            if (crash == null) Invoke(() => Render(text));
            StringBuilder head = new StringBuilder();
            lock (reports)
            {
                foreach (string line in reports) head.AppendLine(line);
                reports.Clear();
            }
            if (crash != null) text.AppendLine("(the app has stopped)");
            if (seen != null)
            {
                seen.Append(head);
                return text.ToString();
            }
            return text.ToString() + head;
        }

        void Render(StringBuilder text)
        {
            Activity top = TopActivity;
            if (top == null)
            {
                text.AppendLine("(home screen)");
                return;
            }
            string[] titles = top.BarTitles();
            text.Append(top.GetType().Name);
            if (titles[0] != null) text.Append("  title \"").Append(titles[0]).Append('"');
            if (titles[1] != null) text.Append("  subtitle \"").Append(titles[1]).Append('"');
            text.AppendLine();
            Print(top.content, 1, text);
            List<MenuItem> options = Items(top.optionsMenu).ToList();
            if (options.Count > 0)
                text.AppendLine("  menu: " + string.Join(", ", options.Select(i => Line(AppResources.IdName(i.ItemId), i.Title))));
            Dialog dialog = TopDialog();
            if (dialog != null)
            {
                text.Append("  dialog");
                if (dialog.title != null) text.Append(" \"").Append(dialog.title).Append('"');
                if (dialog.message != null) text.Append(" \"").Append(dialog.message).Append('"');
                foreach (Dialog.DialogButton button in dialog.buttons) text.Append(" [").Append(button.Text).Append(']');
                text.AppendLine();
            }
            string hud = AndroidHUD.AndHUD.Shared.CurrentStatus;
            if (hud != null) text.AppendLine("  hud \"" + hud + "\"");
        }

        static string Line(string id, string text)
        {
            if (id == null) return "\"" + text + "\"";
            return text == null ? id : id + " \"" + text + "\"";
        }

        static void Print(View view, int depth, StringBuilder text)
        {
            if (view.Visibility != ViewStates.Visible) return;
            string id = Name(view);
            string line = null;
            TextView textView = view as TextView;
            ImageView imageView = view as ImageView;
            if (textView != null && (textView.Text.Length > 0 || id != null))
            {
                line = Line(id, textView.Text);
                if (textView.Text.Length == 0 && textView.Hint != null) line += " hint \"" + textView.Hint + "\"";
            }
            else if (imageView != null && (imageView.ImageSource != null || id != null))
                line = (id ?? "image") + (imageView.ImageSource == null ? "" : " <" + imageView.ImageSource + ">");
            else if (id != null && view.Id != Android.Resource.Id.Content)
                line = id;
            if (line != null)
            {
                text.Append(' ', depth * 2).AppendLine(line);
                depth++;
            }

            BottomNavigationView bottom = view as BottomNavigationView;
            if (bottom != null)
            {
                MenuItem selected = bottom.Selected;
                foreach (MenuItem item in Items(bottom.Menu))
                    text.Append(' ', depth * 2).AppendLine(Line(AppResources.IdName(item.ItemId), item.Title) + (item == selected ? " *" : ""));
            }
            ViewGroup group = view as ViewGroup;
            if (group == null) return;
            Android.Support.V7.Widget.RecyclerView list = view as Android.Support.V7.Widget.RecyclerView;
            DrawerLayout drawerLayout = view as DrawerLayout;
            View drawer = drawerLayout == null || drawerLayout.IsOpen ? null : drawerLayout.Drawer;
            View[] children = group.children.ToArray();
            for (int i = 0; i < children.Length; i++)
            {
                if (children[i] == drawer) continue;
                if (list != null)
                {
                    text.Append(' ', depth * 2).AppendLine("row " + i);
                    Print(children[i], depth + 1, text);
                }
                else Print(children[i], depth, text);
            }
            NavigationView navigation = view as NavigationView;
            if (navigation != null)
            {
                foreach (MenuItem item in Items(navigation.Menu))
                    text.Append(' ', depth * 2).AppendLine(Line(AppResources.IdName(item.ItemId), item.Title));
            }
        }

        /// <summary>Counts the HTTP requests under way (HttpClient's diagnostic events), so the device can wait for their answers.</summary>
        sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            static int started;
            static int open;
            static long lastChangeTicks;

            internal static int Open
            {
                get { return Volatile.Read(ref open); }
            }

            /// <summary>Milliseconds since a request last started or ended.</summary>
            internal static long MsSinceChange
            {
                get
                {
                    long ticks = Interlocked.Read(ref lastChangeTicks);
                    return ticks == 0 ? long.MaxValue : (Stopwatch.GetTimestamp() - ticks) * 1000 / Stopwatch.Frequency;
                }
            }

            internal static void Start()
            {
                if (Interlocked.Exchange(ref started, 1) == 0)
                    DiagnosticListener.AllListeners.Subscribe(new HttpWatch());
            }

            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    listener.Subscribe(this, name => name == "System.Net.Http.Request" || name == "System.Net.Http.Response");
            }

            public void OnNext(KeyValuePair<string, object> value)
            {
                if (value.Key == "System.Net.Http.Request") Interlocked.Increment(ref open);
                else if (value.Key == "System.Net.Http.Response") Interlocked.Decrement(ref open);
                Interlocked.Exchange(ref lastChangeTicks, Stopwatch.GetTimestamp());
            }

            public void OnCompleted()
            {
            }

            public void OnError(Exception error)
            {
            }
        }
    }
}
