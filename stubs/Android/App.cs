// Stand-in for Mono.Android's Android.App: the application, activities with their lifecycle and
// results, dialogs, and the framework fragments that show a dialog.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

    [AttributeUsage(AttributeTargets.Class)]
    public class ApplicationAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public string Theme { get; set; }
    }

    public class Application : Context
    {
        public Application(IntPtr javaReference, JniHandleOwnership transfer) { }

        public static Context Context => Device.Current.App;

        public virtual void OnCreate() { }
    }

    public class Activity : Context
    {
        internal readonly FrameLayout Content;
        internal bool Resumed;
        internal object Requester;
        internal int RequestCode = -1;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;

        public Activity() { Content = new FrameLayout(this); }

        public Intent Intent { get; set; }
        public Application Application => Device.Current.App;
        public LayoutInflater LayoutInflater => LayoutInflater.From(this);
        /// <summary>
        /// Gives a new manager on each read, unlike Android, where an activity keeps one fragment
        /// manager.
        /// </summary>
        public FragmentManager FragmentManager => new FragmentManager(this);

        protected internal virtual void OnCreate(Bundle savedInstanceState) { }
        protected internal virtual void OnResume() { }
        protected internal virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }

        public virtual void OnBackPressed() => Finish();

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }

        public void SetContentView(int layoutResID) => SetContentView(LayoutInflater.Inflate(layoutResID, null));

        public void SetContentView(View view)
        {
            Content.RemoveAllViews();
            Content.AddView(view);
        }

        public T FindViewById<T>(int id) where T : View => Content.FindViewById<T>(id);

        public View FindViewById(int id) => Content.FindViewById(id);

        public void StartActivityForResult(Intent intent, int requestCode) => Device.Current.Launch(intent, this, requestCode);

        public void SetResult(Result resultCode) => SetResult(resultCode, null);

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public void Finish() => Device.Current.Finish(this);

        public void RunOnUiThread(Action action) => Device.Current.RunOnUiThread(action);

        /// <summary>
        /// Passes straight to the query, unlike Android, where the activity also manages the
        /// returned cursor across its lifecycle.
        /// </summary>
        public ICursor ManagedQuery(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) => ContentResolver.Query(uri, projection, selection, selectionArgs, sortOrder);
    }

    public class Dialog : Java.Lang.Object
    {
        internal View ContentView;
        internal bool Cancelable = true;

        public Dialog(Context context) { Context = context; }

        public Context Context { get; }
        public Window Window { get; } = new Window();

        public void SetContentView(View view) => ContentView = view;

        public void SetCancelable(bool flag) => Cancelable = flag;

        public void Show() => Device.Current.Dialogs.Add(this);

        public event EventHandler DismissEvent;

        public void Dismiss()
        {
            Device.Current.Dialogs.Remove(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public void Cancel() => Dismiss();

        internal virtual string Describe() => "";
    }

    public class AlertDialog : Dialog
    {
        internal string Title, Message;
        internal readonly List<(string text, int which, EventHandler<DialogClickEventArgs> handler)> Buttons = new List<(string, int, EventHandler<DialogClickEventArgs>)>();

        protected AlertDialog(Context context) : base(context) { }

        internal override string Describe() => Title + " / " + Message + " [" + string.Join("|", Buttons.ConvertAll(b => b.text)) + "]";

        /// <summary>
        /// Runs the button's handler, then closes the dialog.
        /// </summary>
        internal void Press(string text)
        {
            var button = Buttons.Find(b => b.text == text);
            if (button.text == null)
                throw new ArgumentException("No button " + text);
            button.handler?.Invoke(this, new DialogClickEventArgs(button.which));
            Dismiss();
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog;

            public Builder(Context context) { dialog = new AlertDialog(context); }

            public Builder SetTitle(string title) { dialog.Title = title; return this; }
            public Builder SetMessage(string message) { dialog.Message = message; return this; }
            public Builder SetCancelable(bool cancelable) { dialog.Cancelable = cancelable; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => AddButton(text, -1, handler);
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => AddButton(text, -2, handler);
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => AddButton(text, -3, handler);

            Builder AddButton(string text, int which, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.Buttons.Add((text, which, handler));
                return this;
            }

            /// <summary>
            /// Returns the same dialog on each call, unlike Android, where each Create builds a new
            /// dialog.
            /// </summary>
            public AlertDialog Create() => dialog;

            public AlertDialog Show()
            {
                dialog.Show();
                return dialog;
            }
        }
    }

    /// <summary>
    /// Answered by the device's `date` command.
    /// </summary>
    public class DatePickerDialog : AlertDialog
    {
        readonly IOnDateSetListener listener;
        readonly DateTime initial;

        public DatePickerDialog(Context context, IOnDateSetListener listener, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            this.listener = listener;
            initial = new DateTime(year, monthOfYear + 1, dayOfMonth);
        }

        internal override string Describe() => "date picker " + initial.ToString("yyyy-MM-dd");

        internal void Pick(DateTime date)
        {
            Dismiss();
            listener.OnDateSet(new DatePicker(Context), date.Year, date.Month - 1, date.Day);
        }

        public interface IOnDateSetListener
        {
            void OnDateSet(DatePicker view, int year, int month, int dayOfMonth);
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal readonly Activity Activity;

        internal FragmentManager(Activity activity) { Activity = activity; }
    }

    public class Fragment : Java.Lang.Object
    {
        public Activity Activity { get; internal set; }
    }

    public class DialogFragment : Fragment
    {
        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);

        /// <summary>
        /// The tag is ignored and the dialog shows at once, unlike Android, which adds the fragment
        /// under the tag through a committed transaction and shows the dialog once that runs.
        /// </summary>
        public void Show(FragmentManager manager, string tag)
        {
            Activity = manager.Activity;
            OnCreateDialog(null).Show();
        }
    }
}
