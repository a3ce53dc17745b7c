// Stand-in for Mono.Android's Android.Widget: text and image views, layouts, adapters bound on
// NotifyDataSetChanged, and toasts.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;

namespace Android.Widget
{
    public enum ToastLength { Short = 0, Long = 1 }

    public class TextView : View
    {
        string text = "";

        public TextView(Context context) : base(context) { }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public string Text
        {
            get { return text; }
            set
            {
                text = value ?? "";
                TextChanged?.Invoke(this, new TextChangedEventArgs(text));
            }
        }

        public string Hint { get; set; }
        public float TextSize { get; set; }
        public GravityFlags Gravity { get; set; }
        /// <summary>
        /// The device's screen shows no colours.
        /// </summary>
        public void SetTextColor(Color color) { }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }

        public Drawable Drawable { get; private set; }

        public void SetImageBitmap(Bitmap bm) => Drawable = bm == null ? null : new BitmapDrawable(bm);

        public void SetImageResource(int resId) => Drawable = Context.GetDrawable(resId);
    }

    public class DatePicker : View
    {
        public DatePicker(Context context) : base(context) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
    }

    public interface IAdapter
    {
        int Count { get; }
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter { }

    public interface ISpinnerAdapter : IAdapter { }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        internal event Action Changed;

        public abstract int Count { get; }

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public void NotifyDataSetChanged() => Changed?.Invoke();
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position) => null;
    }

    /// <summary>
    /// Writes each item's text into the root TextView of the row layout.
    /// </summary>
    public class ArrayAdapter<T> : BaseAdapter<T>
    {
        readonly Context context;
        readonly int resource;
        readonly List<T> objects;

        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects)
        {
            this.context = context;
            resource = textViewResourceId;
            this.objects = objects.ToList();
        }

        public override T this[int position] => objects[position];

        public override int Count => objects.Count;

        public override long GetItemId(int position) => position;

        /// <summary>
        /// The resource is ignored in this stub, so a Spinner's options are built from the layout
        /// given to the constructor; Android inflates drop-down rows from this layout.
        /// </summary>
        public void SetDropDownViewResource(int resource) { }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = (TextView)(convertView ?? LayoutInflater.From(context).Inflate(resource, parent, false));
            view.Text = objects[position]?.ToString();
            return view;
        }
    }

    /// <summary>
    /// ListView and Spinner: the adapter's rows are built again whenever it reports a change.
    /// </summary>
    public abstract class AdapterView : ViewGroup
    {
        BaseAdapter adapter;

        protected AdapterView(Context context) : base(context) { }

        internal BaseAdapter BoundAdapter
        {
            get { return adapter; }
            set
            {
                if (adapter != null)
                    adapter.Changed -= Bind;
                adapter = value;
                if (adapter != null)
                    adapter.Changed += Bind;
                Bind();
            }
        }

        internal virtual void Bind()
        {
            RemoveAllViews();
            // Every row is built at once with no convertView to reuse, unlike Android's ListView,
            // which makes only the rows on screen and recycles them.
            for (var i = 0; i < (adapter?.Count ?? 0); i++)
                AddView(adapter.GetView(i, null, this));
        }
    }

    public class ListView : AdapterView
    {
        public ListView(Context context) : base(context) { }

        public IListAdapter Adapter
        {
            get { return BoundAdapter; }
            set { BoundAdapter = (BaseAdapter)value; }
        }
    }

    /// <summary>
    /// Shows its selected row; the device's `select` command picks another.
    /// </summary>
    public class Spinner : AdapterView
    {
        int selected = -1;

        public Spinner(Context context) : base(context) { }

        public ISpinnerAdapter Adapter
        {
            get { return BoundAdapter; }
            set { BoundAdapter = (BaseAdapter)value; }
        }

        public int SelectedItemPosition => selected;

        public void SetSelection(int position)
        {
            if (position >= 0 && position < BoundAdapter.Count)
                selected = position;
            Bind();
        }

        /// <summary>
        /// Every option's text, for the device's screen.
        /// </summary>
        internal IEnumerable<string> Options => Enumerable.Range(0, BoundAdapter?.Count ?? 0).Select(i => (BoundAdapter.GetView(i, null, this) as TextView)?.Text);

        internal override void Bind()
        {
            RemoveAllViews();
            var count = BoundAdapter?.Count ?? 0;
            selected = count == 0 ? -1 : Math.Clamp(selected, 0, count - 1);
            if (selected >= 0)
                AddView(BoundAdapter.GetView(selected, null, this));
        }
    }

    public class Toast : Java.Lang.Object
    {
        readonly string text;

        Toast(string text) { this.text = text; }

        /// <summary>
        /// Context and duration are ignored in this stub, and Show only records the text in
        /// Device.Current.Toasts; Android shows the toast on screen for a short or long time.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => Device.Current.Toasts.Add(text);
    }
}
