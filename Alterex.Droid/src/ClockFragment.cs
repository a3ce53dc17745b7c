/*
 * Shows a lap list with start, pause and add-lap controls, whose labels and enabled states follow
 * isTimerOn and isClockPaused. The buttons only toggle those flags and redraw. Laps are kept in a
 * field, so a recreated view shows them again.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Alterex.Droid
{
    public class ClockFragment : AndroidX.Fragment.App.Fragment
    {
        public TabActivity context;
        /// <summary>
        /// Public, so the host can read the running and paused state.
        /// </summary>
        public bool isTimerOn;
        public bool isClockPaused;
        TextView btnStart, btnPause, btnAddLap;
        RecyclerView recList;
        ClockLapsAdapter adapter;
        List<PracticeLapModel> laps = new List<PracticeLapModel>();

        // The system re-creates a restored fragment through this constructor; its host is then
        // the activity it is attached to.
        public ClockFragment()
        {
        }

        public ClockFragment(TabActivity context)
        {
            this.context = context;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // A fragment restored through the empty constructor has no context, so the attached
            // activity, cast to TabActivity, is used instead.
            context = context ?? (TabActivity)Activity;
            var view = inflater.Inflate(Resource.Layout.fragment_clock, container, false);
            btnStart = view.FindViewById<TextView>(Resource.Id.btnStart);
            btnStart.Click += BtnStart_Click;
            btnPause = view.FindViewById<TextView>(Resource.Id.btnPause);
            btnPause.Click += BtnPause_Click;
            btnAddLap = view.FindViewById<TextView>(Resource.Id.btnAddLap);
            btnAddLap.Text = NLString.curLang.Add + " " + NLString.curLang.Lap;
            btnAddLap.Click += BtnAddLap_Click;

            recList = view.FindViewById<RecyclerView>(Resource.Id.recList);
            recList.SetLayoutManager(new LinearLayoutManager(context, LinearLayoutManager.Vertical, false));
            adapter = new ClockLapsAdapter(recList, this);
            adapter.data = laps;
            recList.SetAdapter(adapter);
            refresh();
            return view;
        }

        /// <summary>
        /// Called after every toggle so that the labels, the enabled states and the list all match
        /// the two flags.
        /// </summary>
        void refresh()
        {
            btnStart.Text = isTimerOn ? NLString.curLang.Stop : NLString.curLang.Start;
            btnPause.Text = isClockPaused ? NLString.curLang.Resume : NLString.curLang.Pause;
            btnPause.Enabled = isTimerOn;
            // Laps can be added only while the timer is off, and pause is usable only while it is
            // on.
            btnAddLap.Enabled = !isTimerOn;
            adapter.NotifyDataSetChanged();
        }

        void BtnStart_Click(object sender, EventArgs e)
        {
            isTimerOn = !isTimerOn;
            // Starting or stopping always clears the pause, so a new run never begins paused.
            isClockPaused = false;
            refresh();
        }

        void BtnPause_Click(object sender, EventArgs e)
        {
            isClockPaused = !isClockPaused;
            refresh();
        }

        void BtnAddLap_Click(object sender, EventArgs e)
        {
            // Adds a blank lap to the list handed to the adapter in OnCreateView;
            // NotifyDataSetChanged makes the adapter draw the new row.
            laps.Add(new PracticeLapModel());
            adapter.NotifyDataSetChanged();
        }
    }
}
