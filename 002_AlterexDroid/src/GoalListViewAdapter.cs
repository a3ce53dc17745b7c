using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;

namespace Alterex.Droid
{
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
            data = goals ?? new List<GoalListModel>();
            NotifyDataSetChanged();
        }

        public override int Count => data.Count;
        public override Java.Lang.Object GetItem(int position) => null;
        public override long GetItemId(int position) => position;
        public override View GetView(int position, View convertView, ViewGroup parent) => null;
    }
}
