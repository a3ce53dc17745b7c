// Stand-in for Mono.Android's Android.Views: the view tree, the layout inflater that reads the
// app's Resources/layout XML, touch events and the gesture detector.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Widget;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    [Flags]
    public enum GravityFlags { Left = 3, Right = 5, Center = 17 }

    public enum MotionEventActions { Down = 0, Up = 1, Move = 2 }

    public class View : Java.Lang.Object
    {
        EventHandler click;
        IOnTouchListener touchListener;

        public View(Context context) { Context = context; }

        public Context Context { get; }
        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public virtual bool Enabled { get; set; } = true;
        public bool Clickable { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public Drawable Background { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public ViewGroup Parent { get; internal set; }
        /// <summary>
        /// Always null in this stub, unlike Android, where an attached view returns its window's
        /// token.
        /// </summary>
        public IBinder WindowToken => null;
        public bool IsFocused => Android.App.Device.Current.Focused == this;

        /// <summary>
        /// Adding a handler makes the view clickable, as setting an OnClickListener does.
        /// </summary>
        public event EventHandler Click
        {
            add { click += value; Clickable = true; }
            remove { click -= value; }
        }

        public bool PerformClick()
        {
            click?.Invoke(this, EventArgs.Empty);
            return click != null;
        }

        public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);

        public void SetOnTouchListener(IOnTouchListener l) => touchListener = l;

        /// <summary>
        /// Only the touch listener is consulted. Android also skips it for a disabled view and
        /// falls back to the view's own OnTouchEvent when the listener returns false.
        /// </summary>
        public bool DispatchTouchEvent(MotionEvent e) => touchListener != null && touchListener.OnTouch(this, e);

        public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;

        public View FindViewById(int id) => Descendants().FirstOrDefault(v => v.Id == id);

        /// <summary>
        /// This view and every view under it, depth first.
        /// </summary>
        internal IEnumerable<View> Descendants()
        {
            yield return this;
            if (this is ViewGroup group)
                foreach (var child in group.Children.ToList())
                    foreach (var v in child.Descendants())
                        yield return v;
        }

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }
    }

    public class ViewGroup : View
    {
        internal readonly List<View> Children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        public int ChildCount => Children.Count;

        public View GetChildAt(int index) => Children[index];

        public void AddView(View child)
        {
            // A child that already has a parent is moved here, unlike Android, which throws
            // IllegalStateException in that case.
            child.Parent?.RemoveView(child);
            Children.Add(child);
            child.Parent = this;
        }

        public void RemoveView(View child)
        {
            Children.Remove(child);
            child.Parent = null;
        }

        public void RemoveAllViews()
        {
            foreach (var child in Children.ToList())
                RemoveView(child);
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            /// <summary>
            /// Width and height are dropped here, unlike Android, which keeps them in the Width and
            /// Height fields.
            /// </summary>
            public LayoutParams(int width, int height) { }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }

            public int BottomMargin { get; set; }
        }
    }

    public class Window : Java.Lang.Object
    {
        /// <summary>
        /// Does nothing here, unlike Android, which sets the window's background from the resource.
        /// </summary>
        public void SetBackgroundDrawableResource(int resId) { }
    }

    /// <summary>
    /// Builds views from the app's Resources/layout/NAME.xml: the tag names the view class, and
    /// android:id, text, hint, visibility and enabled are read.
    /// </summary>
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly Dictionary<string, Type> Tags = new Dictionary<string, Type>
        {
            ["TextView"] = typeof(TextView),
            ["EditText"] = typeof(EditText),
            ["ImageView"] = typeof(ImageView),
            ["LinearLayout"] = typeof(LinearLayout),
            ["RelativeLayout"] = typeof(RelativeLayout),
            ["FrameLayout"] = typeof(FrameLayout),
            ["ScrollView"] = typeof(ScrollView),
            ["ListView"] = typeof(ListView),
            ["Spinner"] = typeof(Spinner),
            ["androidx.recyclerview.widget.RecyclerView"] = typeof(AndroidX.RecyclerView.Widget.RecyclerView),
            ["refractored.controls.CircleImageView"] = typeof(Refractored.Controls.CircleImageView),
            ["com.makeramen.roundedimageview.RoundedImageView"] = typeof(ImageViews.Rounded.RoundedImageView),
        };

        static readonly XNamespace Ns = "http://schemas.android.com/apk/res/android";

        readonly Context context;

        LayoutInflater(Context context) { this.context = context; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        /// <summary>
        /// A framework layout (android.R.layout) gives a plain TextView.
        /// </summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Android.Resource.IsFramework(resource) ? new TextView(context) : Build(Android.App.Device.Current.Layout(resource));
            if (root != null && attachToRoot)
                root.AddView(view);
            return view;
        }

        View Build(XElement element)
        {
            if (!Tags.TryGetValue(element.Name.LocalName, out var type))
                throw new InvalidOperationException("Unknown view tag " + element.Name.LocalName);
            var view = (View)Activator.CreateInstance(type, context);
            string Attr(string name) => (string)element.Attribute(Ns + name);
            var device = Android.App.Device.Current;
            if (Attr("id") is string id)
                view.Id = device.IdOf(id.Substring(id.IndexOf('/') + 1));
            if (view is TextView text)
            {
                text.Text = device.ResolveString(Attr("text"));
                text.Hint = device.ResolveString(Attr("hint"));
            }
            if (Attr("visibility") is string visibility)
                view.Visibility = Enum.Parse<ViewStates>(visibility, true);
            view.Enabled = Attr("enabled") != "false";
            if (view is ViewGroup group)
                foreach (var child in element.Elements())
                    group.AddView(Build(child));
            return view;
        }
    }

    public class MotionEvent : Java.Lang.Object
    {
        readonly float x, y;

        internal MotionEvent(MotionEventActions action, long eventTime, float x, float y)
        {
            Action = action;
            EventTime = eventTime;
            this.x = x;
            this.y = y;
        }

        public MotionEventActions Action { get; }
        public long EventTime { get; }
        public float GetX() => x;
        public float GetY() => y;
    }

    /// <summary>
    /// Reports a down, and on the up a fling with its velocity in pixels per second.
    /// </summary>
    public class GestureDetector : Java.Lang.Object
    {
        readonly IOnGestureListener listener;
        MotionEvent down;

        public GestureDetector(Context context, IOnGestureListener listener) { this.listener = listener; }

        /// <summary>
        /// Every up that follows a down is reported as a fling, however slow or short, and moves
        /// are ignored. Android's detector flings only above a minimum velocity and also reports
        /// scrolls, taps and long presses.
        /// </summary>
        public bool OnTouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    down = e;
                    return listener.OnDown(e);
                case MotionEventActions.Up when down != null:
                    var seconds = Math.Max(1, e.EventTime - down.EventTime) / 1000f;
                    return listener.OnFling(down, e, (e.GetX() - down.GetX()) / seconds, (e.GetY() - down.GetY()) / seconds);
                default:
                    return false;
            }
        }

        public interface IOnGestureListener
        {
            bool OnDown(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
        }

        public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener
        {
            public virtual bool OnDown(MotionEvent e) => false;

            public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) => false;
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags { None = 0 }

    public enum ShowFlags { Implicit = 1 }

    /// <summary>
    /// The device has no soft keyboard; typing arrives through its `type` command.
    /// </summary>
    public class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => false;

        public bool ShowSoftInput(View view, ShowFlags flags) => false;
    }
}

namespace Android
{
    /// <summary>
    /// The framework's own resources (android.R) that the app names.
    /// </summary>
    public static class Resource
    {
        public static class Layout
        {
            public const int SimpleSpinnerItem = 0x01090008;
            public const int SimpleSpinnerDropDownItem = 0x01090009;
        }

        public static class Color
        {
            public const int Transparent = 0x0106000d;
        }

        internal static bool IsFramework(int id) => (id >> 24) == 0x01;
    }
}
