/*
 * Opens in one of two modes, chosen by the "old_val" extra. With the extra, the JSON goal is
 * parsed and its course is looked up by id; without it, the course comes from the "selCourseIndex"
 * position in myApp.courseTypeList. The event spinner lists only that course's events, and in edit
 * mode the fields are prefilled by splitting the stored millisecond time. On add, the fields are
 * validated and joined back into milliseconds, and a goal is inserted with an empty split list.
 * Result.Ok is returned only when that insert succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;

namespace Alterex.Droid
{
    /// <summary>
    /// Adds a goal for the course GoalsFragment passes, or updates the goal passed as "old_val"
    /// (it is deleted and the edited one saved).
    /// </summary>
    [Activity(Label = "AddGoalActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.AppCompat.Light.NoActionBar.FullScreen")]
    public class AddGoalActivity : BaseActivity
    {
        TextView tvSelCourse;
        Spinner spEvent;
        TextView tvDate;
        EditText tvMins;
        EditText tvSecs;
        EditText tvMSecs;
        TextView tvBtnAdd;

        /// <summary>
        /// Set once in OnCreate; it drives the event filter, the course label and the course id of
        /// the saved goal.
        /// </summary>
        CourseTypeLookup curCourse;
        /// <summary>
        /// Holds the spinner's items, so a selected position indexes straight into this list when
        /// the goal is built.
        /// </summary>
        List<string> EventNameList;
        GoalListModel oldGoal;
        /// <summary>
        /// Only the picker callback and an old goal assign this; isValidAllFields checks tvDate's
        /// text, not this field.
        /// </summary>
        DateTime selDate;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.add_goal_dlg);

            tvSelCourse = FindViewById<TextView>(Resource.Id.tv_sel_course);
            spEvent = FindViewById<Spinner>(Resource.Id.sp_event);
            tvDate = FindViewById<TextView>(Resource.Id.tv_date);
            tvMins = FindViewById<EditText>(Resource.Id.tv_mins);
            tvSecs = FindViewById<EditText>(Resource.Id.tv_secs);
            tvMSecs = FindViewById<EditText>(Resource.Id.tv_m_secs);
            tvBtnAdd = FindViewById<TextView>(Resource.Id.tv_btn_add);

            var jsonStr = Intent.GetStringExtra("old_val");
            if (jsonStr != null) {
                oldGoal = ObjToJson.parserToDeserialize<GoalListModel>(jsonStr);
                curCourse = myApp.courseTypeList.Find(x => x.CourseTypeLookupId == oldGoal.model.CourseTypeLookupId);
            }
            else {
                // With no extra the index defaults to 0, the first course.
                curCourse = myApp.courseTypeList[Intent.GetIntExtra("selCourseIndex", 0)];
            }

            EventNameList = DatabaseConn.EventTypeList.FindAll(x => x.courseName == curCourse.Name).Select(x => x.getFullName()).ToList();
            var adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, EventNameList);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spEvent.Adapter = adapter;

            tvSelCourse.Text = "Course: " + curCourse.Name;
            tvBtnAdd.Text = oldGoal == null ? NLString.curLang.Add : NLString.curLang.Update;
            tvDate.Click += TvDate_Click;
            tvBtnAdd.Click += TvBtnAdd_Click;

            if (oldGoal != null) {
                var goal = oldGoal.model;
                // IndexOf gives -1 when the stored event is not among this course's events;
                // Math.Max turns that into the first item.
                spEvent.SetSelection(Math.Max(0, EventNameList.IndexOf(goal.event_type)));
                selDate = goal.goal_date;
                tvDate.Text = selDate.ToString("MM/dd/yyyy");
                // Splits milliseconds the same way timeSecsFrom joins them, with the last box
                // holding hundredths: 83450 gives 1 min, 23 s and 45.
                tvMins.Text = (goal.goal_time / 60000).ToString();
                tvSecs.Text = (goal.goal_time / 1000 % 60).ToString();
                tvMSecs.Text = (goal.goal_time % 1000 / 10).ToString();
            }
        }

        private void TvDate_Click(object sender, EventArgs e)
        {
            var datePickerFragment = DatePickerFragment.NewInstance(delegate (DateTime time) {
                tvDate.Text = time.ToString("MM/dd/yyyy");
                selDate = time;
            });
            datePickerFragment.Show(FragmentManager, DatePickerFragment.TAG);
        }

        private void TvBtnAdd_Click(object sender, EventArgs e)
        {
            if (!isValidAllFields())
                return;
            // Only the length of the seconds box is checked, so any two-digit value passes.
            if (tvSecs.Text.Length > 2) {
                Toast.MakeText(this, NLString.curLang.EnterCorrectData, ToastLength.Short).Show();
                return;
            }
            // Blank boxes count as 0, since isValidAllFields needs only one of the three to be
            // filled; non-numeric text fails TryParse and stops here.
            var min = GlobalDroid.isValidString(tvMins.Text) ? tvMins.Text : "0";
            var sec = GlobalDroid.isValidString(tvSecs.Text) ? tvSecs.Text : "0";
            var msec = GlobalDroid.isValidString(tvMSecs.Text) ? tvMSecs.Text : "0";
            if (!int.TryParse(min, out var mins) || !int.TryParse(sec, out var secs) || !int.TryParse(msec, out var msecs)) {
                Toast.MakeText(this, NLString.curLang.EnterCorrectData, ToastLength.Short).Show();
                return;
            }
            // The third box holds hundredths, hence the times 10: 1, 23 and 45 give (60 + 23) *
            // 1000 + 450 = 83450 ms.
            var time = GlobalDroid.timeSecsFrom(mins, secs, msecs * 10);

            var goal = new GoalModel(EventNameList[spEvent.SelectedItemPosition], time, selDate, DateTime.Now, curCourse.CourseTypeLookupId);
            // In edit mode the old row is deleted and the edited goal is inserted as a new row,
            // not updated in place.
            if (oldGoal != null)
                myApp.conn.DeleteGoal(oldGoal.model.goal_id);
            // A negative result from the insert means failure; the screen then stays open with its
            // fields as typed.
            if (myApp.conn.Insert_GoalModel(goal, new List<GoalSplit>()) < 0) {
                Toast.MakeText(this, NLString.curLang.FailedToAddNewGoal, ToastLength.Short).Show();
                return;
            }
            SetResult(Result.Ok);
            Finish();
        }

        private bool isValidAllFields()
        {
            // Also catches the case where nothing is selected, such as an empty event list, before
            // EventNameList is indexed by the position.
            if (spEvent.SelectedItemPosition < 0 || spEvent.SelectedItemPosition >= EventNameList.Count) {
                Toast.MakeText(this, NLString.curLang.EnterEvent, ToastLength.Short).Show();
                return false;
            }
            if (!GlobalDroid.isValidString(tvDate.Text)) {
                Toast.MakeText(this, NLString.curLang.EnterDate, ToastLength.Short).Show();
                return false;
            }
            // The time passes when any one of minutes, seconds or hundredths is filled.
            if (!GlobalDroid.isValidString(tvMins.Text) && !GlobalDroid.isValidString(tvSecs.Text) && !GlobalDroid.isValidString(tvMSecs.Text)) {
                Toast.MakeText(this, NLString.curLang.EnterTime, ToastLength.Short).Show();
                return false;
            }
            return true;
        }
    }
}
