/*
 * Shows the user's name, team and profile picture above three course tabs and a list of goal times
 * for the selected course. setCourseTag records the chosen tab in selCourseIndex, restyles the
 * tabs and calls loading, which reads that course's goals from the database and hands them to the
 * list adapter. The plus button and a row's update choice open AddGoalActivity for a result, and
 * OnActivityResult reloads the list. A row's delete choice removes the goal and reloads at once.
 * The host activity supplies MyApp, which holds the database connection, the course list and the
 * cached profile bitmap shared with other screens.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Fragment.App;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using Square.Picasso;
using Refractored.Controls;

namespace Alterex.Droid
{
    /// <summary>
    /// Goal times per course; the hosting activity is passed in and supplies the application,
    /// drawables and dialogs.
    /// </summary>
    public class GoalsFragment: AndroidX.Fragment.App.Fragment
    {
        /// <summary>
        /// Every later call reaches MyApp through this field, so it must be set before OnCreateView
        /// runs, either by the constructor or by the fallback in OnCreate.
        /// </summary>
        public BaseActivity context;
        CircleImageView imgProfile;
        TextView tvUserName;
        TextView tvTeamName;
        TextView lblGoals;
        TextView lblGoalTimes;

        RelativeLayout rlCourseSCY;
        RelativeLayout rlCourseSCM;
        RelativeLayout rlCourseLCM;
        TextView tvCourseSCY;
        TextView tvCourseSCM;
        TextView tvCourseLCM;
        /// <summary>
        /// Both lists are rebuilt in OnCreateView in SCY, SCM, LCM order, so a CourseType value
        /// passed to setCourseTag indexes the matching text and layout.
        /// </summary>
        List<TextView> tvCourseList = new List<TextView>();
        List<RelativeLayout> rlCourseList = new List<RelativeLayout>();

        LinearLayout llPlusBtn;
        ListView lvSplits;
        GoalListViewAdapter adapter;

        /// <summary>
        /// Also used as an index into MyApp.courseTypeList in loading, and sent to AddGoalActivity
        /// as the "selCourseIndex" extra.
        /// </summary>
        int selCourseIndex;

        /// <summary>
        /// Request codes for the add and update screens; any result, whatever its code or outcome,
        /// reloads the list.
        /// </summary>
        readonly int REQ_CODE_ADD_GOAL = 101;
        readonly int REQ_CODE_UPDATE_GOAL = 102;

        // The system re-creates a restored fragment through this constructor; its host is then
        // the activity it is attached to.
        public GoalsFragment()
        {
        }

        public GoalsFragment(BaseActivity context)
        {
            this.context = context;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // A host passed to the constructor is kept; only when it is null does the attached
            // activity take its place.
            context = context ?? (BaseActivity)Activity;
        }

        public override View OnCreateView(LayoutInflater inflater,
          ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.Goals, container, false);

            rlCourseSCY = (RelativeLayout)view.FindViewById(Resource.Id.rl_scy);
            rlCourseSCM = (RelativeLayout)view.FindViewById(Resource.Id.rl_scm);
            rlCourseLCM = (RelativeLayout)view.FindViewById(Resource.Id.rl_lcm);

            tvCourseSCY = (TextView)view.FindViewById(Resource.Id.tv_scy);
            tvCourseSCM = (TextView)view.FindViewById(Resource.Id.tv_scm);
            tvCourseLCM = (TextView)view.FindViewById(Resource.Id.tv_lcm);

            llPlusBtn = (LinearLayout)view.FindViewById(Resource.Id.ll_plus_btn);

            lblGoals = (TextView)view.FindViewById(Resource.Id.textgoals1);
            // Both headings take their text from the current language strings rather than from the
            // layout.
            lblGoals.Text = NLString.curLang.Goals;
            lblGoalTimes = (TextView)view.FindViewById(Resource.Id.textgoals);
            lblGoalTimes.Text = NLString.curLang.GoalTimes; 
            tvCourseList = new List<TextView>() { tvCourseSCY, tvCourseSCM, tvCourseLCM };
            rlCourseList = new List<RelativeLayout>() { rlCourseSCY, rlCourseSCM, rlCourseLCM };

            imgProfile = (CircleImageView)view.FindViewById(Resource.Id.img_profile);
            tvUserName = (TextView)view.FindViewById(Resource.Id.tv_user_name);
            tvTeamName = (TextView)view.FindViewById(Resource.Id.tv_team_name);

            // The same name and team text is set again by initImgProfileView on every resume.
            tvUserName.Text = GlobalDroid.FirstUpper(GLocalDroid.UserFirstName) + " " + GLocalDroid.UserLastName;
            tvTeamName.Text = GlobalDroid.isValidString(GLocalDroid.TeamName) ? GLocalDroid.TeamName : NLString.curLang.NoTeam;
            // A bitmap already cached on MyApp shows at once; loading from the user's image URL is
            // left to OnResume.
            if (context.myApp.profileImage != null) {
                imgProfile.SetImageBitmap(context.myApp.profileImage);
            }
            imgProfile.Click += ImgProfile_Click;
            // Each tab passes its CourseType value, which setCourseTag uses as the index into both
            // tab lists.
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

            llPlusBtn.Click += LlPlusBtn_Click;
            lvSplits = (ListView)view.FindViewById(Resource.Id.lv_goal_splits);
            // A new adapter is made each time the view is created, and the list rows reach this
            // fragment only through didSelectMoreBtn.
            adapter = new GoalListViewAdapter(context);
            // Detaching first keeps a single handler on the adapter.
            adapter.didSelectMoreBtn -= Adapter_DidSelectMoreBtn;
            adapter.didSelectMoreBtn += Adapter_DidSelectMoreBtn;
            lvSplits.Adapter = adapter;

            // The initial tab is SCY, and setting it also loads that course's goals.
            setCourseTag((int)CourseType.SCY);
            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Runs on each resume, so changes made on the profile screens appear when the user
            // comes back.
            initImgProfileView();
        }
        public void initImgProfileView()
        {
            tvUserName.Text = GlobalDroid.FirstUpper(GLocalDroid.UserFirstName) + " " + GLocalDroid.UserLastName;
            tvTeamName.Text = GlobalDroid.isValidString(GLocalDroid.TeamName) ? GLocalDroid.TeamName : NLString.curLang.NoTeam;
            // The URL is used only when no bitmap is cached.
            var url = (context.Application as MyApp).curUser.image;

            if (context.myApp.profileImage != null) {
                imgProfile.SetImageBitmap(context.myApp.profileImage);
                // isTookProfileImage records that a picture exists, and ImgProfile_Click uses it
                // to choose between the profile menu and the edit screen.
                context.myApp.isTookProfileImage = true;
            }
            else if (GlobalDroid.isValidString(url)) {
                Picasso.With(context)
                    .Load(url)
                    .Into(imgProfile, () => {
                        try {
                            // If the loaded drawable is not a BitmapDrawable, the cast gives null
                            // and reading Bitmap throws, which is caught, so nothing is cached and
                            // the flag keeps its earlier value.
                            context.myApp.profileImage = (imgProfile.Drawable as Android.Graphics.Drawables.BitmapDrawable).Bitmap;
                            context.myApp.isTookProfileImage = true;
                        }
                        catch (Exception) {
                        }
                    }, (Java.Lang.Exception e) => {
                        // A failed load clears the flag, so tapping the picture then leads to the
                        // edit profile screen.
                        context.myApp.isTookProfileImage = false;
                    });
            }
            else {
                context.myApp.isTookProfileImage = false;
            }
        }

        private void Adapter_DidSelectMoreBtn(object sender, GoalListModel e)
        {
            context.showAlertAskDialog("", NLString.curLang.WhatDoYouWant, NLString.curLang.Update, NLString.curLang.Delete,
                () => {
                    // update
                    Intent intent = new Intent(context, typeof(AddGoalActivity));
                    // The chosen goal is serialised to JSON and passed as "old_val" so the add
                    // screen can edit it.
                    var jsonStr = ObjToJson.parserToSerialize(e) as string;
                    intent.PutExtra("old_val", jsonStr);
                    // The edited goal comes back through OnActivityResult, which reloads the list.
                    StartActivityForResult(intent, REQ_CODE_UPDATE_GOAL);
                }, () => {
                    // delete
                    (context.Application as MyApp).conn.DeleteGoal(e.model.goal_id);
                    loading();
                });
        }
        public void loading()
        {
            // The course is looked up again by Name, so it takes the first entry of courseTypeList
            // with the selected course's name.
            var curCouse = (context.Application as MyApp).courseTypeList.Find(x => x.Name == (context.Application as MyApp).courseTypeList[selCourseIndex].Name);
            // The adapter's source is replaced with the goals whose course matches this lookup id.
            var goals = (context.Application as MyApp).conn.GetAllGoalList(curCouse.CourseTypeLookupId);
            adapter.setSource(goals);
        }

        public void setCourseTag(int index)
        {
            // The index is stored before restyling because the loading call at the end reads it.
            selCourseIndex = index;

            // For example, choosing LCM gives SCY the btnnsyc drawable with blue text, SCM a white
            // background with blue text, and LCM white text on activebtnlcm.
            for (var i = 0; i < tvCourseList.Count; i++) {
                if (i == index) {
                    tvCourseList[i].SetTextColor(Android.Graphics.Color.White);
                    if (i == (int)CourseType.SCY) {
                        try {
                            rlCourseList[i].Background = context.GetDrawable(Resource.Drawable.pbestimage1);
                        }
                        catch (Exception) {
                            // If the activity lookup throws, the fragment's own Resources supply
                            // the same drawable.
                            rlCourseList[i].Background = Resources.GetDrawable(Resource.Drawable.pbestimage1);
                        }
                    }
                    else if (i == (int)CourseType.LCM) {
                        try {
                            rlCourseList[i].Background = context.GetDrawable(Resource.Drawable.activebtnlcm);
                        }
                        catch (Exception) {
                            rlCourseList[i].Background = Resources.GetDrawable(Resource.Drawable.activebtnlcm);
                        }
                    }
                    else {
                        // SCM has no drawable in either state, only a solid colour, so there is no
                        // fallback path for it.
                        rlCourseList[i].SetBackgroundColor(Android.Graphics.Color.ParseColor("#034D75"));
                    }
                }
                else {
                    tvCourseList[i].SetTextColor(Android.Graphics.Color.ParseColor("#034D75"));
                    if (i == (int)CourseType.SCY) {
                        try {
                            rlCourseList[i].Background = context.GetDrawable(Resource.Drawable.btnnsyc);
                        }
                        catch (Exception) {
                            rlCourseList[i].Background = Resources.GetDrawable(Resource.Drawable.btnnsyc);
                        }
                    }
                    else if (i == (int)CourseType.LCM) {
                        try {
                            rlCourseList[i].Background = context.GetDrawable(Resource.Drawable.inactivebtnlmcr);
                        }
                        catch (Exception) {
                            rlCourseList[i].Background = Resources.GetDrawable(Resource.Drawable.inactivebtnlmcr);
                        }
                    }
                    else {
                        rlCourseList[i].SetBackgroundColor(Android.Graphics.Color.White);
                    }
                }
            }
            // Every tab change, including the first call from OnCreateView, ends by reloading the
            // list.
            loading();
        }
            
        private void LlPlusBtn_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(context, typeof(AddGoalActivity));
            // The tab index is passed rather than the course lookup id, so AddGoalActivity has to
            // map it to a course itself.
            intent.PutExtra("selCourseIndex", selCourseIndex);
            StartActivityForResult(intent, REQ_CODE_ADD_GOAL);
        }

        private void ImgProfile_Click(object sender, EventArgs e)
        {
            // The flag is set by initImgProfileView, so its value reflects the latest resume or
            // picture load.
            if ((context.Application as MyApp).isTookProfileImage) {
                Intent intent = new Intent(context, typeof(ProfileMenuActivity));
                StartActivity(intent);
            }
            else {
                Intent intent = new Intent(context, typeof(EditProfileActivity));
                StartActivity(intent);
            }
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // The reload is posted to the activity's UI thread because it rebinds the list
            // adapter.
            context.RunOnUiThread(() => {
                loading();  
            });
        }
    }
}
