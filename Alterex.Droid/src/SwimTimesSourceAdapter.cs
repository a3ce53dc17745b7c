using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Android.Graphics.Drawables;
using Alterex;
using System;
using System.Collections.Generic;
using Refractored.Controls;
using Android.Content;
using Android.Text;
using Xamarin.Essentials;
using Android.Runtime;
using Java.Lang;
using Plugin.Permissions;
using AndroidX.AppCompat.App;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using static Android.Views.View;

namespace Alterex.Droid
{
    /// <summary>
    /// Binds each Event in data to a row of the swim times list, paints rows in alternating colors
    /// and reports row taps through didSelectRow.
    /// </summary>
    class SwimTimesSourceAdapter : RecyclerView.Adapter
    {
        SwimTimesActivity context;
        public List<Event> data;

        public EventHandler<Event> didSelectRow;

        public EventHandler<Event> didTappedTrashRow;

        public EventHandler<Event> didTappedEditRow;

        public SwimTimesSourceAdapter(SwimTimesActivity context, List<Event> data)
        {
            this.context = context;
            this.data = data;
        }

        /// <summary>
        /// A null list counts as empty, so no rows are created or bound.
        /// </summary>
        public override int ItemCount => data?.Count ?? 0;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            BestListholder vh = holder as BestListholder;

            var e = data[position];
            // Even positions get the first color and odd positions the second; for example,
            // position 3 leaves remainder 1 and gets the second color.
            int intResultRemainder = position % 2; // Adding Zebra pattern to rows
            vh.llRowBests.SetBackgroundColor((intResultRemainder == 0 ? Color.ParseColor("#164781") : Color.ParseColor("#0C3165")));
            // Row_Click is shared by every row, so the position kept in the tag is how it finds
            // the tapped Event.
            vh.llRowBests.Tag = position;
            // Removing before adding keeps a single subscription when a recycled row is bound
            // again; without it, one tap would raise didSelectRow once for each earlier binding.
            vh.llRowBests.Click -= Row_Click;
            vh.llRowBests.Click += Row_Click;
            vh.tvEventDate.Text = e.Date.ToString("MM/dd/yyyy"); ;
            vh.tvEventTime.Text = GlobalDroid.timeStringfrom(e.Time, TimeFormatForPractice.MinSecMSecs);
            vh.tvEventName.Text = e.Type;
        }

        void Row_Click(object sender, EventArgs e)
        {
            // The sender is the row's LinearLayout, whose tag was set to its position in
            // OnBindViewHolder.
            var s = (int)((LinearLayout)sender).Tag;// Send int so row can be changed
            var v = data[s];
            // The row view is passed on as the sender, and nothing happens when no handler is
            // attached.
            didSelectRow?.Invoke(sender, v);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Inflating with the parent but without attaching lets the layout parameters apply
            // while the RecyclerView adds the view itself.
            View itemView = LayoutInflater.From(parent.Context)
                        .Inflate(Resource.Layout.SwimTimesHistoryListItem, parent, false);

            return new BestListholder(itemView);
        }

        /// <summary>
        /// Looks up the row's views once when it is created, so binding does not search the layout
        /// again.
        /// </summary>
        class BestListholder : RecyclerView.ViewHolder
        {
            public LinearLayout llRowBests { get; private set; }
            public TextView tvEventName { get; private set; }
            public TextView tvEventDate { get; private set; }
            public TextView tvEventTime { get; private set; }

            public BestListholder(View v) : base(v)
            {
                this.tvEventName = v.FindViewById<TextView>(Resource.Id.tvEventName);
                this.tvEventDate = v.FindViewById<TextView>(Resource.Id.tvEventDate);
                this.tvEventTime = v.FindViewById<TextView>(Resource.Id.tvEventTime);
                this.llRowBests = v.FindViewById<LinearLayout>(Resource.Id.llRowBests);
            }
        }
    }
}
