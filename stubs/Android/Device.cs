// The device of the Android stand-in: it boots an app's [Application] class and its MainLauncher
// activity, runs them on one UI thread, takes a user's commands and prints the screen.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Plugin.Connectivity;

namespace Android.App
{
    public class Device
    {
        public static Device Current { get; private set; }

        readonly Assembly app;
        readonly Looper looper = new Looper();
        readonly Dictionary<string, int> ids;
        readonly Dictionary<int, string> names;
        readonly Dictionary<string, string> strings;
        internal readonly Dictionary<int, string> Strings;
        internal readonly string PackageName;
        internal Application App;
        internal readonly List<Activity> Stack = new List<Activity>();
        internal readonly List<Dialog> Dialogs = new List<Dialog>();
        internal readonly List<string> Toasts = new List<string>();
        internal string Progress;
        internal View Focused;
        (Intent intent, Activity activity, object requester, int code)? request;

        Device(Assembly app)
        {
            this.app = app;
            var resource = app.GetTypes().First(t => t.Name == "Resource" && t.GetNestedType("Id") != null);
            var fields = resource.GetNestedTypes().SelectMany(t => t.GetFields().Select(f => (kind: t.Name, f.Name, id: (int)f.GetValue(null)))).ToList();
            names = fields.ToDictionary(f => f.id, f => f.Name);
            ids = fields.Where(f => f.kind == "Id").ToDictionary(f => f.Name, f => f.id);
            strings = Resource("Resources/values/strings.xml").Elements("string").ToDictionary(e => (string)e.Attribute("name"), e => e.Value);
            Strings = fields.Where(f => f.kind == "String").ToDictionary(f => f.id, f => strings[f.Name]);
            PackageName = (string)Resource("Properties/AndroidManifest.xml").Attribute("package");
        }

        /// <summary>
        /// Starts the app as the launcher does: its Application's OnCreate, then its MainLauncher
        /// activity.
        /// </summary>
        public static Device Boot(Assembly app)
        {
            // Android gives every app its files folder.
            System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData, System.Environment.SpecialFolderOption.Create);
            var device = Current = new Device(app);
            device.Enter(() =>
            {
                var type = app.GetTypes().First(t => t.GetCustomAttribute<ApplicationAttribute>() != null);
                device.App = (Application)Activator.CreateInstance(type, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
                device.App.OnCreate();
                device.Launch(new Intent(device.App, app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)), null, -1);
            });
            return device;
        }

        XElement Resource(string name)
        {
            using (var stream = app.GetManifestResourceStream(name))
                return XElement.Load(stream);
        }

        internal XElement Layout(int id) => Resource("Resources/layout/" + names[id] + ".xml");

        internal int IdOf(string name) => ids[name];

        internal string NameOf(int id) => names.TryGetValue(id, out var name) ? name : null;

        internal string ResolveString(string value) => value != null && value.StartsWith("@string/") ? strings[value.Substring(8)] : value;

        Activity Top => Stack.LastOrDefault();

        internal void Post(Action action) => looper.Post(_ => action(), null);

        internal void RunOnUiThread(Action action)
        {
            if (looper.IsUiThread)
                action();
            else
                Post(action);
        }

        /// <summary>
        /// Opens an activity later on the UI thread, as the system does; an intent naming no
        /// activity is a request to another app, shown until `pick` or `cancel` answers it.
        /// </summary>
        internal void Launch(Intent intent, object requester, int requestCode) => Post(() =>
        {
            var top = Top;
            if (top != null)
                top.Resumed = false;
            if (intent.Component == null)
            {
                // No other app receives the intent, and it waits for pick or cancel, unlike
                // Android, which hands it to a matching app or throws ActivityNotFoundException
                // when none matches.
                request = (intent, top, requester, requestCode);
                return;
            }
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            activity.Requester = requester;
            activity.RequestCode = requestCode;
            Stack.Add(activity);
            activity.OnCreate(null);
            if (Top == activity)
                Resume(activity);
        });

        internal void Finish(Activity activity) => Post(() =>
        {
            if (!Stack.Contains(activity))
                return;
            activity.Resumed = false;
            Stack.Remove(activity);
            Dialogs.RemoveAll(d => d.Context == activity);
            if (activity.RequestCode >= 0)
                Deliver(activity.Requester, activity.RequestCode, activity.ResultCode, activity.ResultData);
            if (Top?.Resumed == false)
                Resume(Top);
        });

        static void Deliver(object requester, int requestCode, Result result, Intent data)
        {
            if (requester is Activity activity)
                activity.OnActivityResult(requestCode, result, data);
            else if (requester is AndroidX.Fragment.App.Fragment fragment)
                fragment.OnActivityResult(requestCode, (int)result, data);
        }

        static IEnumerable<AndroidX.Fragment.App.Fragment> Fragments(Activity activity) => (activity as AndroidX.Fragment.App.FragmentActivity)?.SupportFragmentManager.Added.Values.ToList() ?? Enumerable.Empty<AndroidX.Fragment.App.Fragment>();

        static void Resume(Activity activity)
        {
            activity.Resumed = true;
            activity.OnResume();
            foreach (var fragment in Fragments(activity))
                fragment.OnResume();
        }

        void Answer(Result result, Intent data)
        {
            var (_, activity, requester, code) = request ?? throw new InvalidOperationException("No request to answer");
            request = null;
            Deliver(requester, code, result, data);
            if (activity != null && activity == Top)
                Resume(activity);
        }

        void Enter(Action action)
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(looper);
            looper.UiThread = Thread.CurrentThread;
            try
            {
                action();
                looper.RunUntilIdle();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        /// <summary>
        /// Carries out one command, lets the app run until it is idle, and gives the screen.
        /// </summary>
        public string Run(string command)
        {
            // Toasts are dropped at each command, unlike Android, where a toast stays for its own
            // duration.
            Toasts.Clear();
            Enter(() => Execute(command.Trim()));
            return Screen();
        }

        void Execute(string command)
        {
            var parts = command.Split(' ', 3);
            var verb = parts[0];
            string Arg(int i) => parts.Length > i ? parts[i] : throw new ArgumentException(verb + " needs more arguments");
            switch (verb)
            {
                case "screen":
                    break;
                case "tap":
                    Tap(Find(Arg(1)));
                    break;
                case "type":
                    var field = Find(Arg(1)) as EditText ?? throw new ArgumentException(Arg(1) + " takes no typing");
                    if (field.Enabled)
                    {
                        Focused = field;
                        field.Text = parts.Length > 2 ? parts[2] : "";
                    }
                    break;
                case "select":
                    ((Spinner)Find(Arg(1))).SetSelection(int.Parse(Arg(2)));
                    break;
                case "button":
                    (Dialogs.LastOrDefault() as AlertDialog ?? throw new InvalidOperationException("No dialog")).Press(command.Substring(7));
                    break;
                case "date":
                    (Dialogs.LastOrDefault() as DatePickerDialog ?? throw new InvalidOperationException("No date picker")).Pick(DateTime.Parse(Arg(1)));
                    break;
                case "swipe":
                    Swipe(Find(Arg(1)), Arg(2) == "left" ? -300 : 300);
                    break;
                case "back":
                    if (Dialogs.Count > 0)
                    {
                        if (Dialogs.Last().Cancelable)
                            Dialogs.Last().Cancel();
                    }
                    else if (request != null)
                        Answer(Result.Canceled, null);
                    else
                        Top?.OnBackPressed();
                    break;
                case "pick":
                    Answer(Result.Ok, new Intent { Data = Android.Net.Uri.FromFile(new Java.IO.File(command.Substring(5))) });
                    break;
                case "cancel":
                    Answer(Result.Canceled, null);
                    break;
                case "start":
                    Launch(new Intent(App, app.GetTypes().First(t => t.Name == Arg(1))), null, -1);
                    break;
                case "network":
                    CrossConnectivity.Current.Enabled = Arg(1) == "on";
                    break;
                default:
                    throw new ArgumentException("Unknown command " + verb);
            }
        }

        /// <summary>
        /// The N-th visible view with that id ("name" or "name#N"), in the open dialog if one
        /// shows, else in the top activity.
        /// </summary>
        View Find(string target)
        {
            var parts = target.Split('#');
            var id = IdOf(parts[0]);
            var n = parts.Length > 1 ? int.Parse(parts[1]) : 0;
            var root = Dialogs.Count > 0 ? Dialogs.Last().ContentView : Top?.Content;
            return Visible(root).Where(v => v.Id == id).ElementAtOrDefault(n) ?? throw new ArgumentException("No view " + target);
        }

        static IEnumerable<View> Visible(View view)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
                yield break;
            yield return view;
            if (view is ViewGroup group)
                foreach (var child in group.Children.ToList())
                    foreach (var v in Visible(child))
                        yield return v;
        }

        /// <summary>
        /// A tap goes to the view if it is clickable, else to the first clickable view it holds
        /// (what a finger on it meets), else to the nearest clickable view holding it; a disabled
        /// view takes it and does nothing.
        /// </summary>
        void Tap(View view)
        {
            if (view is EditText)
                Focused = view;
            var target = view.Clickable ? view : Visible(view).FirstOrDefault(v => v.Clickable);
            for (target ??= view; target != null && !target.Clickable && target.Enabled; target = target.Parent) { }
            if (view.Enabled && target?.Enabled == true)
                target.PerformClick();
        }

        void Swipe(View view, int distance)
        {
            view.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, 0, 400, 300));
            view.DispatchTouchEvent(new MotionEvent(MotionEventActions.Move, 100, 400 + distance / 2, 300));
            view.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 200, 400 + distance, 300));
        }

        /// <summary>
        /// The top activity's visible views, one a line and indented by depth (layouts with no id
        /// and no text are left out), then its dialogs, a request to another app, the progress
        /// shown and the toasts since the last command.
        /// </summary>
        public string Screen()
        {
            var screen = new StringBuilder("== " + (Top?.GetType().Name ?? "(no activity)") + " ==\n");
            if (Top != null)
                Print(Top.Content, 0, screen);
            foreach (var dialog in Dialogs)
            {
                screen.Append("-- dialog: " + dialog.Describe() + "\n");
                Print(dialog.ContentView, 1, screen);
            }
            if (request is var (intent, _, _, _))
                screen.Append("-- intent: " + intent.Action + " " + intent.Type + "\n");
            if (Progress != null)
                screen.Append("-- progress: " + Progress + "\n");
            foreach (var toast in Toasts)
                screen.Append("-- toast: " + toast + "\n");
            return screen.ToString();
        }

        void Print(View view, int depth, StringBuilder screen)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
                return;
            var line = view.Id != 0 ? " " + NameOf(view.Id) : "";
            if (view is Spinner spinner)
                line += " \"" + (spinner.ChildCount > 0 ? spinner.GetChildAt(0) as TextView : null)?.Text + "\" {" + string.Join("|", spinner.Options) + "}";
            else if (view is TextView text)
                line += text.Text.Length > 0 ? " \"" + text.Text + "\"" : text.Hint != null ? " (" + text.Hint + ")" : "";
            else if (view is ImageView image)
                line += image.Drawable is BitmapDrawable bitmap ? " [" + bitmap.Bitmap.Width + "x" + bitmap.Bitmap.Height + "]" : image.Drawable?.Name != null ? " @" + image.Drawable.Name : "";
            if (line.Length > 0)
            {
                screen.Append(new string(' ', depth * 2) + view.GetType().Name + line + (view.Enabled ? "" : " [disabled]") + "\n");
                depth++;
            }
            if (view is ViewGroup group && !(view is Spinner))
                foreach (var child in group.Children)
                    Print(child, depth, screen);
        }

        /// <summary>
        /// Reads commands, one a line, and prints the screen after each, until `quit`.
        /// </summary>
        public void Loop(TextReader input, TextWriter output)
        {
            output.Write(Screen());
            string line;
            while ((line = input.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim().Length == 0)
                    continue;
                try
                {
                    output.Write(Run(line));
                }
                catch (Exception e)
                {
                    output.Write("-- error: " + (e is TargetInvocationException t ? t.InnerException : e).Message + "\n" + Screen());
                }
            }
        }

        /// <summary>
        /// The UI thread's queue; async void handlers and image loads count as work in progress,
        /// so the device is idle only when the queue is empty and none is running.
        /// </summary>
        class Looper : SynchronizationContext
        {
            readonly BlockingCollection<(SendOrPostCallback callback, object state)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
            int running;
            internal Thread UiThread;

            internal bool IsUiThread => Thread.CurrentThread == UiThread;

            /// <summary>
            /// Queued work runs only while a command is carried out, unlike Android's main looper,
            /// which runs all the time, so work posted from another thread between commands waits
            /// for the next command.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsUiThread)
                    d(state);
                else
                {
                    using (var done = new ManualResetEventSlim())
                    {
                        Post(s => { d(s); done.Set(); }, state);
                        done.Wait();
                    }
                }
            }

            public override void OperationStarted() => Interlocked.Increment(ref running);

            public override void OperationCompleted() => Interlocked.Decrement(ref running);

            public override SynchronizationContext CreateCopy() => this;

            internal void RunUntilIdle()
            {
                while (queue.TryTake(out var item, running > 0 ? 30000 : 0))
                    item.callback(item.state);
                if (running > 0)
                    throw new TimeoutException("The app did not become idle");
            }
        }
    }
}
