/*
 * Binds each GoalListModel to a row_goal view, with times formatted as "mm:ss.ff" by
 * GlobalDroid.timeStringfrom. setSource swaps in the whole list and redraws.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;

namespace Alterex.Droid
{
    /// <summary>
    /// Goals of one course: event, goal time and date, and the personal best of the event; a
    /// row's more button raises didSelectMoreBtn with its goal.
    /// </summary>
    public class GoalListViewAdapter : BaseAdapter
    {
        BaseActivity context;
        List<GoalListModel> data = new List<GoalListModel>();
        public EventHandler<GoalListModel> didSelectMoreBtn;

        public GoalListViewAdapter(BaseActivity context)
        {
            this.context = context;
        }

        public void setSource(List<GoalListModel> goals)
        {
            // Null is stored as an empty list, so Count and GetView never touch null.
            data = goals ?? new List<GoalListModel>();
            NotifyDataSetChanged();
        }

        public override int Count => data.Count;
        /// <summary>
        /// Returns null for every position; a goal reaches callers only through didSelectMoreBtn.
        /// </summary>
        public override Java.Lang.Object GetItem(int position) => null;
        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Recycled rows are rebound in full, so every field is set on each call.
            var view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.row_goal, parent, false);
            var goal = data[position];

            view.FindViewById<TextView>(Resource.Id.row_goal_event).Text = goal.model.event_type;
            view.FindViewById<TextView>(Resource.Id.row_goal_time).Text = GlobalDroid.timeStringfrom(goal.model.goal_time, TimeFormatForPractice.MinSecMSecs);
            view.FindViewById<TextView>(Resource.Id.row_goal_date).Text = goal.model.goal_date.ToString("MM/dd/yyyy");
            view.FindViewById<TextView>(Resource.Id.row_goal_best).Text = goal.personalBest != null ? GlobalDroid.timeStringfrom(goal.personalBest.Time, TimeFormatForPractice.MinSecMSecs) : "- -";

            var moreBtn = view.FindViewById<TextView>(Resource.Id.row_goal_more);
            // The tag is rewritten on each bind, because a recycled view may have shown another
            // position.
            moreBtn.Tag = position;
            // Removing the handler before adding it keeps a reused button to a single handler, so
            // one tap raises the event once.
            moreBtn.Click -= MoreBtn_Click;
            moreBtn.Click += MoreBtn_Click;
            return view;
        }

        void MoreBtn_Click(object sender, EventArgs e)
        {
            // Reads the position the row was last bound to and passes that goal to any subscriber,
            // with the button as the sender.
            var pos = (int)((TextView)sender).Tag;
            didSelectMoreBtn?.Invoke(sender, data[pos]);
        }
    }
}
