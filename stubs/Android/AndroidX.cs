// Stand-in for the AndroidX bindings the app uses: AppCompatActivity, fragments and their
// transactions, RecyclerView with its adapters, and FileProvider.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public class FragmentActivity : Activity
    {
        public FragmentActivity() { SupportFragmentManager = new FragmentManager(this); }

        public FragmentManager SupportFragmentManager { get; }
    }

    public class Fragment : Java.Lang.Object
    {
        public FragmentActivity Activity { get; internal set; }
        public Context Context => Activity;
        public Android.Content.Res.Resources Resources => Activity.Resources;
        public View View { get; internal set; }

        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnResume() { }
        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data) { }

        public void StartActivity(Intent intent) => Device.Current.Launch(intent, null, -1);

        public void StartActivityForResult(Intent intent, int requestCode) => Device.Current.Launch(intent, this, requestCode);
    }

    public class FragmentManager : Java.Lang.Object
    {
        readonly FragmentActivity activity;

        /// <summary>
        /// The fragment shown in each container view, by the container's id.
        /// </summary>
        internal readonly Dictionary<int, Fragment> Added = new Dictionary<int, Fragment>();

        internal FragmentManager(FragmentActivity activity) { this.activity = activity; }

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        /// <summary>
        /// The fragment in the container goes (paused, its view removed); the new one is created,
        /// its view put in the container, and resumed when the activity is.
        /// </summary>
        internal void Replace(int containerViewId, Fragment fragment)
        {
            var container = activity.FindViewById<ViewGroup>(containerViewId);
            if (Added.TryGetValue(containerViewId, out var old))
                container.RemoveView(old.View);
            fragment.Activity = activity;
            fragment.OnCreate(null);
            fragment.View = fragment.OnCreateView(LayoutInflater.From(activity), container, null);
            container.AddView(fragment.View);
            Added[containerViewId] = fragment;
            if (activity.Resumed)
                fragment.OnResume();
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;
        readonly List<(int container, Fragment fragment)> replaces = new List<(int, Fragment)>();

        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            replaces.Add((containerViewId, fragment));
            return this;
        }

        /// <summary>
        /// Runs later on the UI thread, as Android schedules it.
        /// </summary>
        public int Commit()
        {
            Device.Current.Post(CommitNow);
            // Always returns 0, unlike Android, which returns the back stack entry's id after
            // AddToBackStack and a negative number otherwise.
            return 0;
        }

        public void CommitNow()
        {
            foreach (var (container, fragment) in replaces)
                manager.Replace(container, fragment);
        }
    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity { }
}

namespace AndroidX.RecyclerView.Widget
{
    /// <summary>
    /// Binds every item on SetAdapter and NotifyDataSetChanged, reusing its view holders.
    /// </summary>
    public class RecyclerView : ViewGroup
    {
        Adapter adapter;
        readonly List<ViewHolder> holders = new List<ViewHolder>();

        public RecyclerView(Context context) : base(context) { }

        /// <summary>
        /// The layout manager is ignored, so items are just added in order, unlike Android, where
        /// the layout manager measures, places and scrolls them.
        /// </summary>
        public void SetLayoutManager(LayoutManager layout) { }

        public void SetAdapter(Adapter adapter)
        {
            if (this.adapter != null)
                this.adapter.Changed -= Bind;
            this.adapter = adapter;
            holders.Clear();
            adapter.Changed += Bind;
            Bind();
        }

        void Bind()
        {
            RemoveAllViews();
            for (var i = 0; i < adapter.ItemCount; i++)
            {
                if (i == holders.Count)
                    holders.Add(adapter.OnCreateViewHolder(this, 0));
                adapter.OnBindViewHolder(holders[i], i);
                AddView(holders[i].ItemView);
            }
        }

        public abstract class Adapter : Java.Lang.Object
        {
            internal event Action Changed;

            public abstract int ItemCount { get; }

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public void NotifyDataSetChanged() => Changed?.Invoke();
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView) { ItemView = itemView; }

            public View ItemView { get; }
        }

        public abstract class LayoutManager : Java.Lang.Object { }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public LinearLayoutManager(Context context) : this(context, Vertical, false) { }

        /// <summary>
        /// reverseLayout is ignored here, unlike Android, where true lays the items out from the
        /// end.
        /// </summary>
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { Orientation = orientation; }

        public int Orientation { get; set; }
    }
}

namespace AndroidX.Core.Content
{
    public static class FileProvider
    {
        /// <summary>
        /// Builds the URI from the authority and the bare file name and ignores the provider's
        /// configured paths, unlike Android, which maps the file through those paths and throws for
        /// a file outside them.
        /// </summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) => Android.Net.Uri.Parse("content://" + authority + "/files/" + System.IO.Path.GetFileName(file.Path));
    }
}
