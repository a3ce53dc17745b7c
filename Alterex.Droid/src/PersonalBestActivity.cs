/*
 * Shows a swimmer's personal-best events for one course at a time (SCY, SCM or LCM) and offers a
 * dialog to add a new best. OnCreate wires the header and the list, fills parallel lists of course
 * labels and tab layouts, then selects SCY; every tab change restyles the tabs and calls loading,
 * which refetches the list for that course from the app connection. A row tap raises the adapter's
 * didSelectRow, which opens SwimTimesActivity with that event's name and course id. The add dialog
 * stores its controls in fields shared with isValidAllFields, and saving a valid entry reloads the
 * list.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using System.Linq;
using System.Collections.Generic;
using Android.Views;
using Square.Picasso;
using Refractored.Controls;
using AndroidHUD;

namespace Alterex.Droid
{
    [Activity (Label = "PersonalBestActivity", Theme = "@style/Theme.AppCompat.Light.NoActionBar.FullScreen", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PersonalBestActivity: BaseActivity
    {
        TextView tvUserName;
        TextView tvTeamName;
        TextView lblTPersonslBests;
        TextView lblPersonalBests;
        TextView lblEvent;
        TextView lblDate;
        TextView lblTime;
        LinearLayout btnBack;
        CircleImageView imgProfile;
        LinearLayout llPlusBtn;

        RelativeLayout rlCourseSCY;
        RelativeLayout rlCourseSCM;
        RelativeLayout rlCourseLCM;

        TextView tvCourseSCY;
        TextView tvCourseSCM;
        TextView tvCourseLCM;
        List<TextView> tvCourseList = new List<TextView>();
        List<RelativeLayout> rlCourseList = new List<RelativeLayout>();

        PersonalBestSourceAdapter adapter;
        RecyclerView recList;

        /// <summary>
        /// Holds the selected CourseType value, and also serves as the index into courseTypeList,
        /// tvCourseList and rlCourseList, so the enum order must match all three lists.
        /// </summary>
        int selCourseIndex;
        EditText tvMins;
        EditText tvSecs;
        EditText tvMSecs;
        TextView tvDate;
        Spinner spEvent;
        TextView tvBtnAdd;
        Dialog dialog;
        TextView tvSelCourse;

        /// <summary>
        /// Set only by the date picker callback; it keeps the DateTime behind tvDate's formatted
        /// text and is what the saved Event receives.
        /// </summary>
        private DateTime selDate;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.person_best_layout);

            btnBack = (LinearLayout)FindViewById(Resource.Id.ll_back);
            btnBack.Click += (sender, e) => {
                this.Finish();
            };

            imgProfile = (CircleImageView)FindViewById(Resource.Id.img_profile);
            tvUserName = (TextView)FindViewById(Resource.Id.tv_user_name);
            tvTeamName = (TextView)FindViewById(Resource.Id.tv_team_name);
            // The header text is set here and again on every OnResume, so profile changes made
            // elsewhere show up when the user returns.
            tvUserName.Text = GlobalDroid.FirstUpper(GLocalDroid.UserFirstName) + " " + GLocalDroid.UserLastName;
            tvTeamName.Text = GlobalDroid.isValidString(GLocalDroid.TeamName) ? GLocalDroid.TeamName : NLString.curLang.NoTeam;
            if (myApp.profileImage != null) {
                imgProfile.SetImageBitmap(myApp.profileImage);
            }
            imgProfile.Click += ImgProfile_Click;

            // The adapter starts empty; its data is replaced by loading once a course is selected
            // below.
            adapter = new PersonalBestSourceAdapter(this, new List<Event>());
            adapter.didSelectRow += Adapter_DidSelectRow;
            recList = (RecyclerView)FindViewById(Resource.Id.rv_personalbest);
            recList.SetLayoutManager(new LinearLayoutManager(this, LinearLayoutManager.Vertical, false));
            recList.SetAdapter(adapter);

            lblTPersonslBests = (TextView)FindViewById(Resource.Id.textTPersonalBests);
            lblPersonalBests = (TextView)FindViewById(Resource.Id.textPersonalBests);
            lblEvent = (TextView)FindViewById(Resource.Id.textevent);
            lblDate = (TextView)FindViewById(Resource.Id.textdate);
            lblTime = (TextView)FindViewById(Resource.Id.texttime);
            
            lblTPersonslBests.Text = NLString.curLang.PersonalBests;
            lblPersonalBests.Text = NLString.curLang.PersonalBests;
            lblEvent.Text= NLString.curLang.Event;
            lblDate.Text = NLString.curLang.Date;
            lblTime.Text =  NLString.curLang.Time;

            llPlusBtn = (LinearLayout)FindViewById(Resource.Id.ll_plus_btn);
            llPlusBtn.Click += BtnAdd_TouchUpInside;
            
            rlCourseSCY = (RelativeLayout)FindViewById(Resource.Id.rl_scy);
            rlCourseSCM = (RelativeLayout)FindViewById(Resource.Id.rl_scm);
            rlCourseLCM = (RelativeLayout)FindViewById(Resource.Id.rl_lcm);

            tvCourseSCY = (TextView)FindViewById(Resource.Id.tv_scy);
            tvCourseSCM = (TextView)FindViewById(Resource.Id.tv_scm);
            tvCourseLCM = (TextView)FindViewById(Resource.Id.tv_lcm);

            rlCourseSCY.Click += (sender, e) =>
            {
                setCourseTag((int)CourseType.SCY);
            };
            rlCourseSCM.Click += (sender, e) =>
            {
                setCourseTag((int)CourseType.SCM);
            };
            rlCourseLCM.Click += (sender, e) =>
            {
                setCourseTag((int)CourseType.LCM);
            };

            // These lists must be filled before setCourseTag runs, since it indexes them by
            // CourseType value; their SCY, SCM, LCM order is what lets the enum double as an
            // index.
            tvCourseList = new List<TextView>() { tvCourseSCY, tvCourseSCM, tvCourseLCM };
            rlCourseList = new List<RelativeLayout>() { rlCourseSCY, rlCourseSCM, rlCourseLCM };
            // Selecting SCY first paints all three tabs in their active or inactive style and
            // loads SCY's bests.
            setCourseTag((int)CourseType.SCY);
            loading();
        }
        int curCourseTypeID()
        {
            // Maps the tab index to the course's lookup id; an index past the end of
            // courseTypeList throws here.
            return (Application as MyApp).courseTypeList[selCourseIndex].CourseTypeLookupId;
        }

        protected override void OnResume()
        {
            base.OnResume();
            initImgProfileView();
        }
        /// <summary>
        /// Prefers the bitmap cached on the app object; otherwise it downloads the user's image URL
        /// with Picasso and caches the result. isTookProfileImage records whether a profile image
        /// is present, and ImgProfile_Click uses it to choose the next screen.
        /// </summary>
        public void initImgProfileView()
        {
            tvUserName.Text = GlobalDroid.FirstUpper(GLocalDroid.UserFirstName) + " " + GLocalDroid.UserLastName;
            tvTeamName.Text = GlobalDroid.isValidString(GLocalDroid.TeamName) ? GLocalDroid.TeamName : NLString.curLang.NoTeam;
            var url = (Application as MyApp).curUser.image;
            if (myApp.profileImage != null) {
                this.imgProfile.SetImageBitmap(myApp.profileImage);
                myApp.isTookProfileImage = true;
            }
            else if (GlobalDroid.isValidString(url)) {
                Picasso.With(this)
                    .Load(url)
                    .Into(imgProfile, () => {
                        try {
                            // If the loaded drawable is not a BitmapDrawable, the `as` cast gives
                            // null and reading Bitmap throws; the catch swallows that, leaving the
                            // cache empty and the flag unchanged.
                            myApp.profileImage = (imgProfile.Drawable as Android.Graphics.Drawables.BitmapDrawable).Bitmap;
                            myApp.isTookProfileImage = true;
                        }
                        catch (Exception) {
                        }
                    }, (Java.Lang.Exception e) => 
                    { 
                        // A failed download clears the flag, so a tap on the avatar leads to
                        // EditProfileActivity.
                        myApp.isTookProfileImage = false;
                    });
            }
            else {
                myApp.isTookProfileImage = false;
            }
        }
        public void loading()
        {
            // The fetch itself runs inside this UI-thread block; a null result becomes an empty
            // list so ItemCount and binding always have a list.
            RunOnUiThread(() => {
                var data = (Application as MyApp).conn.Get_BestEventList(curCourseTypeID());
                adapter.data = data == null ? new List<Event>() : data;
                adapter.NotifyDataSetChanged();
            });
        }
        /// <summary>
        /// The tab at index gets white text and the filled style: drawables for SCY and LCM, a
        /// solid color for SCM. Every other tab gets blue text and the outline style. The method
        /// ends by reloading, so each tab tap refreshes the list for the new course.
        /// </summary>
        public void setCourseTag(int index)
        {
            selCourseIndex = index;
            for (var i = 0; i < tvCourseList.Count; i++) {
                if (i == index) {
                    tvCourseList[i].SetTextColor(Color.White);
                    if (i == (int)CourseType.SCY) {
                        try {
                            rlCourseList[i].Background = GetDrawable(Resource.Drawable.pbestimage1);
                        }
                        catch (Exception) {
                            rlCourseList[i].Background = GetDrawable(Resource.Drawable.pbestimage1);
                        }
                    }
                    else if (i == (int)CourseType.LCM) {
                        try {
                            rlCourseList[i].Background = GetDrawable(Resource.Drawable.activebtnlcm);
                        }
                        catch (Exception) {
                            rlCourseList[i].Background = GetDrawable(Resource.Drawable.activebtnlcm);
                        }
                    }
                    else {
                        rlCourseList[i].SetBackgroundColor(Color.ParseColor("#034D75"));
                    }
                }
                else {
                    tvCourseList[i].SetTextColor(Color.ParseColor("#034D75"));
                    if (i == (int)CourseType.SCY) {
                        try {
                            rlCourseList[i].Background = GetDrawable(Resource.Drawable.btnnsyc);
                        }
                        catch (Exception) {
                            rlCourseList[i].Background = GetDrawable(Resource.Drawable.btnnsyc);
                        }
                    }
                    else if (i == (int)CourseType.LCM) {
                        try {
                            rlCourseList[i].Background = GetDrawable(Resource.Drawable.inactivebtnlmcr);
                        }
                        catch (Exception) {
                            rlCourseList[i].Background = GetDrawable(Resource.Drawable.inactivebtnlmcr);
                        }
                    }
                    else {
                        rlCourseList[i].SetBackgroundColor(Color.White);
                    }
                }
            }
            loading();
        }
            
        /// <summary>
        /// isTookProfileImage is set by initImgProfileView; with an image present the tap opens the
        /// profile menu, without one it opens the editor.
        /// </summary>
        private void ImgProfile_Click(object sender, EventArgs e)
        {
            if ((Application as MyApp).isTookProfileImage) {
                Intent intent = new Intent(this, typeof(ProfileMenuActivity));
                StartActivity(intent);
            }
            else {
                Intent intent = new Intent(this, typeof(EditProfileActivity));
                StartActivity(intent);
            }
        }

        private void Adapter_DidSelectRow(object sender, Event evt)
        {
            // The range test passes only when evt is found in the current data, so a row whose
            // event is no longer in the list opens nothing.
            int index = adapter.data.IndexOf(evt);
            if (index >= 0 && index < adapter.data.Count) {
                  
                Intent intent = new Intent(this, typeof(SwimTimesActivity));
                // SwimTimesActivity receives the event's type text and course lookup id under
                // these extra keys.
                intent.PutExtra("curEventName", evt.Type);
                intent.PutExtra("curCourseLookupId", evt.CourseLookupId);
                StartActivity(intent); 
            }
        }
        private void BtnAdd_TouchUpInside(object sender, EventArgs e)
        {
            openAddBestDLG();
        }

        /// <summary>
        /// Each call inflates a fresh dialog view and overwrites the control fields, so
        /// isValidAllFields and the Add handler always read the most recently opened dialog. The
        /// spinner lists the full names of the event types whose courseName equals the selected
        /// course's name, and EventNameList keeps the same order as that filtered list.
        /// </summary>
        public void openAddBestDLG()
        {
            RunOnUiThread(() =>
            {
                var view = LayoutInflater.Inflate(Resource.Layout.add_goal_dlg, null);
                tvSelCourse = view.FindViewById<TextView>(Resource.Id.tv_sel_course);
                spEvent = view.FindViewById<Spinner>(Resource.Id.sp_event);
                tvDate = view.FindViewById<TextView>(Resource.Id.tv_date);
                tvMins = view.FindViewById<EditText>(Resource.Id.tv_mins);
                tvSecs = view.FindViewById<EditText>(Resource.Id.tv_secs);
                tvMSecs = view.FindViewById<EditText>(Resource.Id.tv_m_secs); 
                tvBtnAdd = view.FindViewById<TextView>(Resource.Id.tv_btn_add);

                var curCourse = (Application as MyApp).courseTypeList[selCourseIndex];
                var tmpEvtList = DatabaseConn.EventTypeList.FindAll(x => x.courseName == curCourse.Name);
                List<string> EventNameList = tmpEvtList.Select(x => x.getFullName()).ToList();
                var adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, EventNameList);
                adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                spEvent.Adapter = adapter;

                tvSelCourse.Text = "Course: " + curCourse.Name;
                tvDate.Click += (sender, e) =>
                {
                    var datePickerFragment = DatePickerFragment
                    .NewInstance(delegate (DateTime time)
                    {
                        // The visible date is formatted as month/day/year, for example 03/07/2024,
                        // while selDate keeps the exact value that will be saved.
                        tvDate.Text = time.ToString("MM/dd/yyyy");
                        selDate = time;
                    });
                    datePickerFragment.Show(this.FragmentManager, DatePickerFragment.TAG); 
                };
                tvBtnAdd.Text = NLString.curLang.Add;
                tvBtnAdd.Click += (sender, e) =>
                {
                    if(isValidAllFields()) {
                        // The seconds box accepts at most two characters: "59" passes and "125" is
                        // refused. Minutes and hundredths have no such length check.
                        if (tvSecs.Text.Length > 2) {
                            Toast.MakeText(this, NLString.curLang.EnterCorrectData, ToastLength.Short).Show();
                            return;
                        }
                        // Empty time fields fall back to "0", so entering only seconds still
                        // parses; text that is not a number, or too large for an int, is refused.
                        var min = GlobalDroid.isValidString(tvMins.Text) ? tvMins.Text : "0";
                        var sec = GlobalDroid.isValidString(tvSecs.Text) ? tvSecs.Text : "0";
                        var msec = GlobalDroid.isValidString(tvMSecs.Text) ? tvMSecs.Text : "0";
                        if (!int.TryParse(min, out var mins) || !int.TryParse(sec, out var secs) || !int.TryParse(msec, out var msecs)) {
                            Toast.MakeText(this, NLString.curLang.EnterCorrectData, ToastLength.Short).Show();
                            return;
                        }
                        // The third box is multiplied by 10 before the call; entering 1, 5 and 23
                        // passes timeSecsFrom(1, 5, 230).
                        var time = GlobalDroid.timeSecsFrom(mins, secs, msecs*10);

                        // isValidAllFields has already bounded SelectedItemPosition by the same
                        // course filter, so this index falls inside EventNameList.
                        var eventName = EventNameList[spEvent.SelectedItemPosition];
                        // The Event takes selDate rather than parsing tvDate's text, along with
                        // the lookup id of the course selected when the dialog was saved.
                        Event best = new Event(selDate, time, eventName, (Application as MyApp).courseTypeList[selCourseIndex].CourseTypeLookupId);

                        // On failure the dialog stays open with its entries, so the user can try
                        // again; on success the list is refetched and the dialog closed.
                        if (!((Application as MyApp).conn.Insert_Event(best))) {
                            Toast.MakeText(this, NLString.curLang.FailedToAddEvent, ToastLength.Short).Show();
                        } else {
                            loading();
                            dialog.Cancel();
                        }
                    }
                };
                // The dialog field is replaced on each open, so the Add handler's Cancel closes
                // the dialog currently shown.
                dialog = new Dialog(this);
                dialog.SetCancelable(true);
                dialog.SetContentView(view);
                dialog.Window.SetBackgroundDrawableResource(Android.Resource.Color.Transparent);
                dialog.Show();
            }); 
        }
        /// <summary>
        /// The checks run in order (event, then date, then time), and only the first failure is
        /// reported with a toast. The time check fails only when all three time boxes are empty, so
        /// minutes alone or hundredths alone pass.
        /// </summary>
        private bool isValidAllFields()
        {
            var curCourse = (Application as MyApp).courseTypeList[selCourseIndex];
            var tmpEvtList = DatabaseConn.EventTypeList.FindAll(x => x.courseName == curCourse.Name);
            if (spEvent.SelectedItemPosition < 0 || spEvent.SelectedItemPosition >= tmpEvtList.Count) {
                Toast.MakeText(this, NLString.curLang.EnterEvent, ToastLength.Short).Show();
                return false;
            }
            if (!GlobalDroid.isValidString(tvDate.Text)) {
                Toast.MakeText(this, NLString.curLang.EnterDate, ToastLength.Short).Show();
                return false;
            }
            if (!GlobalDroid.isValidString(tvMins.Text) && !GlobalDroid.isValidString(tvSecs.Text) && !GlobalDroid.isValidString(tvMSecs.Text)) {
                Toast.MakeText(this, NLString.curLang.EnterTime, ToastLength.Short).Show();
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// Binds the list of Event bests into alternating-color rows and turns a row tap into
    /// didSelectRow with that row's Event.
    /// </summary>
    internal class PersonalBestSourceAdapter : RecyclerView.Adapter
    {
        PersonalBestActivity context;
        public List<Event> data;
        public EventHandler<Event> didSelectRow;
        public EventHandler<Event> didTappedTrashRow;
        public EventHandler<Event> didTappedEditRow;

        public PersonalBestSourceAdapter(PersonalBestActivity context, List<Event> data)
        {
            this.context = context;
            this.data = data;
        }

        public override int ItemCount
        {
            // A null list counts as zero rows instead of throwing.
            get { return data != null ? data.Count : 0; }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            BestListholder view = holder as BestListholder;
            var evt = data[position];

            // Even positions get one shade and odd positions the other, so neighbouring rows
            // always differ.
            var oddRow = position % 2;
            view.llRowBests.SetBackgroundColor(oddRow == 0 ? Color.ParseColor("#164781") : Color.ParseColor("#0C3165"));
            // The position stored in Tag is how Row_Click finds the Event, because one handler
            // method is shared by every row.
            view.llRowBests.Tag = position;
            // A recycled view already carries the handler from an earlier bind; removing it before
            // adding keeps it attached once, so a tap raises a single event.
            view.llRowBests.Click -= Row_Click;
            view.llRowBests.Click += Row_Click; 

            view.tvEventDate.Text = evt.Date.ToString("MM/dd/yyyy");
            // The stored time is shown in minutes, seconds and hundredths through the shared
            // formatter.
            view.tvEventTime.Text = GlobalDroid.timeStringfrom(evt.Time, TimeFormatForPractice.MinSecMSecs);
            view.tvEventName.Text = evt.Type;
        }
        void Row_Click(object sender, EventArgs e)
        {
            // The Tag holds the position from the last bind, which indexes the current data list.
            var pos = (int)((LinearLayout)sender).Tag;
            var curEvent = data[pos];

            // With no subscriber attached, the tap is ignored.
            didSelectRow?.Invoke(sender, curEvent);
        }
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // The row is inflated against the parent for its layout params, but not attached,
            // since RecyclerView adds it itself.
            return new BestListholder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.BestCell, parent, false));
        }

        /// <summary>
        /// Looks up the row's views once when the holder is created, so binding only sets text and
        /// colors.
        /// </summary>
        class BestListholder : RecyclerView.ViewHolder {
            public LinearLayout llRowBests;
            public TextView tvEventName;
            public TextView tvEventDate;
            public TextView tvEventTime;

            public BestListholder(View v) : base(v) {
                tvEventName = v.FindViewById<TextView>(Resource.Id.tv_event_name);
                tvEventDate = v.FindViewById<TextView>(Resource.Id.tv_event_date);
                tvEventTime = v.FindViewById<TextView>(Resource.Id.tv_time);
                llRowBests = v.FindViewById<LinearLayout>(Resource.Id.ll_row_bests);
            }
        }
    }
}
