/*
 * Shows a home screen inside a TabActivity: the user's name, team and profile picture, buttons
 * into the training, personal-best and goal screens, distance totals for a chosen course type and
 * period, and a seven-column chart of one week's practices. OnCreateView binds the views, wires
 * the clicks, selects the SCY and weekly tabs, then loads a HomeDataModel from the app's conn
 * object and draws the totals and the current week. Tab clicks change selCourseIndex or
 * selPeriodicIndex and redraw the totals from that same model. Horizontal swipes on the recent
 * area move weeklyChartTargetDate by a week and reload only the chart. OnResume refreshes the
 * profile header, which also sets the flag that decides where a tap on the picture leads.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Refractored.Controls;
using Square.Picasso;
using System;
using System.Collections.Generic;
using Android.Content;
using Android.App;
using System.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Alterex.Droid
{
    /// <summary>
    /// Home tab screen. The host must be a TabActivity: its Application is cast to MyApp for data
    /// access, and its myApp holds the cached profile image and the practice hand-off state. The
    /// fragment is its own touch listener so that it can feed touches on rlRecent to a gesture
    /// detector.
    /// </summary>
    public class HomeFragment : AndroidX.Fragment.App.Fragment, View.IOnTouchListener
    {
        /// <summary>
        /// Host activity, set by the constructor or, after restoration, in OnCreate. It is used to
        /// reach MyApp, load drawables and start activities.
        /// </summary>
        public TabActivity context;
        /// <summary>
        /// Home data loaded in OnCreateView. It is null before that and may stay null, so every use
        /// goes through ?. or a null check.
        /// </summary>
        HomeDataModel dataModel;

        // The system re-creates a restored fragment through this constructor; its host is then
        // the activity it is attached to.
        public HomeFragment()
        {
        }

        public HomeFragment(TabActivity context)
        {
            this.context = context;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Keeps the activity given to the constructor and otherwise takes the attached one.
            // The cast throws InvalidCastException if the host is not a TabActivity.
            context = context ?? (TabActivity)Activity;

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            View view = inflater.Inflate(Resource.Layout.HomeFragment, container, false);
            
            rlCourseSCY = view.FindViewById<RelativeLayout>(Resource.Id.rlCourseSCY);
            rlCourseSCM = view.FindViewById<RelativeLayout>(Resource.Id.rlCourseSCM);
            rlCourseLCM = view.FindViewById<RelativeLayout>(Resource.Id.rlCourseLCM);

            rlWeekly = view.FindViewById<RelativeLayout>(Resource.Id.rlWeekly);
            rlMonthly = view.FindViewById<RelativeLayout>(Resource.Id.rlMonthly);

            rlRecent = view.FindViewById<RelativeLayout>(Resource.Id.rlRecent);
            
            tvCourseSCY = view.FindViewById<TextView>(Resource.Id.tvCourseSCY);
            tvCourseSCM = view.FindViewById<TextView>(Resource.Id.tvCourseSCM);
            tvCourseLCM = view.FindViewById<TextView>(Resource.Id.tvCourseLCM);
            
            tvWeekly = view.FindViewById<TextView>(Resource.Id.tvWeekly);
            // Static labels take their text from the current language object. The course tab
            // labels keep whatever the layout defines.
            tvWeekly.Text = NLString.curLang.Weekly;

            tvMonthly = view.FindViewById<TextView>(Resource.Id.tvMonthly);
            tvMonthly.Text = NLString.curLang.Monthly;

            tvThisTitle = view.FindViewById<TextView>(Resource.Id.tvThisTitle);
            tvThisTitle.Text = NLString.curLang.ThisWeek;

            tvLastTitle = view.FindViewById<TextView>(Resource.Id.tvLastTitle);
            tvLastTitle.Text = NLString.curLang.LastWeek;

            tvThisVal = view.FindViewById<TextView>(Resource.Id.tvThisVal);
            tvLastVal = view.FindViewById<TextView>(Resource.Id.tvLastVal);

            lblPersonalBests = view.FindViewById<TextView>(Resource.Id.lblPersonalBests);
            lblPersonalBests.Text = NLString.curLang.PersonalBests

;
            lblGoals = view.FindViewById<TextView>(Resource.Id.lblGoals);
            lblGoals.Text = NLString.curLang.Goals;

            lblTrainingRecords = view.FindViewById<TextView>(Resource.Id.lblTrainingRecords);
            lblTrainingRecords.Text = NLString.curLang.TrainingRecords;

            tvDate1 = view.FindViewById<TextView>(Resource.Id.tvDate1);
            tvDate2 = view.FindViewById<TextView>(Resource.Id.tvDate2);
            tvDate3 = view.FindViewById<TextView>(Resource.Id.tvDate3);
            tvDate4 = view.FindViewById<TextView>(Resource.Id.tvDate4);
            tvDate5 = view.FindViewById<TextView>(Resource.Id.tvDate5);
            tvDate6 = view.FindViewById<TextView>(Resource.Id.tvDate6);
            tvDate7 = view.FindViewById<TextView>(Resource.Id.tvDate7);

            llstView1 = view.FindViewById<LinearLayout>(Resource.Id.llstView1);
            llstView2 = view.FindViewById<LinearLayout>(Resource.Id.llstView2);
            llstView3 = view.FindViewById<LinearLayout>(Resource.Id.llstView3);
            llstView4 = view.FindViewById<LinearLayout>(Resource.Id.llstView4);
            llstView5 = view.FindViewById<LinearLayout>(Resource.Id.llstView5);
            llstView6 = view.FindViewById<LinearLayout>(Resource.Id.llstView6);
            llstView7 = view.FindViewById<LinearLayout>(Resource.Id.llstView7);
            
            llbtnBack = view.FindViewById<LinearLayout>(Resource.Id.llbtnBack);
            // Hidden here, and nothing in this class shows it again.
            llbtnBack.Visibility = ViewStates.Invisible;


            // A view's position in these lists is the index that setCourseTag and setPeriodicTags
            // receive. The CourseType values used as indices must therefore follow the SCY, SCM,
            // LCM order here and in MyApp.courseTypeList.
            tvCourseList = new List<TextView>()
            {
                tvCourseSCY, tvCourseSCM, tvCourseLCM
            };

            rlCourseList = new List<RelativeLayout>()
            {
                rlCourseSCY, rlCourseSCM, rlCourseLCM
            };

            tvPeriodicList = new List<TextView>()
            {
                tvWeekly, tvMonthly
            };

            rlPeriodicList = new List<RelativeLayout>()
            {
                rlWeekly, rlMonthly
            };

            rlTrainingCircle = view.FindViewById<RelativeLayout>(Resource.Id.rlTrainingCircle);
            rlBestsCircle = view.FindViewById<RelativeLayout>(Resource.Id.rlBestsCircle);
            rlGoalsCircle = view.FindViewById<RelativeLayout>(Resource.Id.rlGoalsCircle);

            rlTrainingCircle.Click += RlTrainingCircle_Click;
            rlBestsCircle.Click += RlBestsCircle_Click;
            rlGoalsCircle.Click += RlGoalsCircle_Click;

            imgProfile = view.FindViewById<CircleImageView>(Resource.Id.imgProfile);
            tvUserName = view.FindViewById<TextView>(Resource.Id.tvUserName);
            tvTeamName = view.FindViewById<TextView>(Resource.Id.tvTeamName);
            
            imgProfile.Click += ImgProfile_Click;

            rlCourseSCY.Click += (object sender, EventArgs e) => {
                setCourseTag((int)CourseType.SCY);
            };

            rlCourseSCM.Click += (object sender, EventArgs e) => {
                setCourseTag((int)CourseType.SCM);
            };


            rlCourseLCM.Click += (object sender, EventArgs e) => {
                setCourseTag((int)CourseType.LCM);
            };

            rlWeekly.Click += (object sender, EventArgs e) => {
                setPeriodicTags(0);
            };

            rlMonthly.Click += (object sender, EventArgs e) => {
                setPeriodicTags(1);
            };

            // Swipes seen on rlRecent come back through WeeklyViewChart_SwipeDetected. The
            // detector must exist before OnTouch can run.
            GestureListener gestureListener = new GestureListener();
            gestureListener.SwipeDetected += WeeklyViewChart_SwipeDetected;
            this.gestureDetector = new GestureDetector(this.context, gestureListener);

            rlRecent.SetOnTouchListener(this);

            // The lists above must be built before these calls. On the first creation dataModel is
            // still null, so their setDistanceView calls return early and the totals are drawn
            // only after the load below.
            setCourseTag((int)CourseType.SCY);
            setPeriodicTags(0);

            // One query supplies both the period totals and the current week's chart data.
            dataModel = (this.context.Application as MyApp).conn.GetHomeDataInThisLastWeekMonth();
            setDistanceView(dataModel?.distanceList);

            // The chart always reopens on the current week, whatever week was shown before the
            // view was rebuilt.
            weeklyChartTargetDate = DateTime.Today;
            setWeeklyViewChart(dataModel?.ymdModelList);

            return view;
        }

        /// <summary>
        /// Selected course tab and period tab (0 weekly, 1 monthly). setDistanceView reads both.
        /// </summary>
        int selCourseIndex = 0;
        int selPeriodicIndex = 0;

        List<TextView> tvCourseList = new List<TextView>();
        List<RelativeLayout> rlCourseList = new List<RelativeLayout>();

        List<TextView> tvPeriodicList = new List<TextView>();
        List<RelativeLayout> rlPeriodicList = new List<RelativeLayout>();
        

        public override void OnResume()
        {
            base.OnResume();
            // Runs on every resume, so edits made in the profile screens show when the user
            // returns.
            initImgProfileView();
        }

        public void initImgProfileView()
        {
            tvUserName.Text = GlobalDroid.FirstUpper(GLocalDroid.UserFirstName) + " " + GLocalDroid.UserLastName;
            tvTeamName.Text = GlobalDroid.isValidString(GLocalDroid.TeamName) ? GLocalDroid.TeamName : NLString.curLang.NoTeam;
            
            // A cached bitmap wins over the URL, so a picture taken or loaded earlier in the
            // session appears without a network load.
            var url = (this.context.Application as MyApp).curUser.image;
            if (context.myApp.profileImage != null)
            {
                imgProfile.SetImageBitmap(context.myApp.profileImage);
                context.myApp.isTookProfileImage = true;
            }
            else
            {
                if (GlobalDroid.isValidString(url))
                {
                    // On success the loaded bitmap is cached on myApp and the flag is set. On
                    // error the flag is cleared. Until a callback fires, the flag keeps its
                    // previous value.
                    Picasso.With(context).Load(url).Into(imgProfile, 
                        () =>
                        {
                            try
                            {
                                context.myApp.profileImage = (imgProfile.Drawable as BitmapDrawable).Bitmap;
                                context.myApp.isTookProfileImage = true;
                            }
                            catch (Exception) { }
                        }, (Java.Lang.Exception e) => {
                            context.myApp.isTookProfileImage = false;
                        });
                }
                else context.myApp.isTookProfileImage = false;
            }
        }

        private void ImgProfile_Click(object sender, EventArgs e)
        {
            Intent intent;
            // The flag set by initImgProfileView picks the target. The profile menu opens when a
            // picture is available. The edit screen opens otherwise, for example when the user has
            // no image URL.
            if ((this.context.Application as MyApp).isTookProfileImage)
            {
                intent = new Intent(context, typeof(ProfileMenuActivity));
            }
            else
            {
                intent = new Intent(context, typeof(EditProfileActivity));
            }
            this.StartActivity(intent);
        }

        private void RlTrainingCircle_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(context, typeof(TrainingActivity));
            this.StartActivity(intent);
        }

        private void RlGoalsCircle_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(context, typeof(GoalActivity));
            this.StartActivity(intent);
        }

        private void RlBestsCircle_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(context, typeof(PersonalBestActivity));
            this.StartActivity(intent);
        }

        /// <summary>
        /// Restyles all three course tabs in one pass. The chosen tab gets white text and its
        /// selected background; the others get coloured text and their plain background. SCY and
        /// LCM use shaped drawables, while the remaining tab uses flat colours. The totals are then
        /// redrawn for the new course. Example: the LCM index marks that tab selected and resets
        /// SCY and SCM.
        /// </summary>
        public void setCourseTag(int index)
        {
            this.selCourseIndex = index;
            for(var i=0; i<tvCourseList.Count; i++)
            {
                if (i == index)
                {
                    tvCourseList[i].SetTextColor(Color.White);
                    if (i == (int)CourseType.SCY)
                    {
                        try
                        {
                            rlCourseList[i].Background = context.GetDrawable(Resource.Drawable.tab_scy_select);
                        }
                        catch (Exception)
                        {
                            rlCourseList[i].Background = context.GetDrawable(Resource.Drawable.tab_scy_select);
                        }
                    }
                    else if (i == (int)CourseType.LCM)
                    {
                        try
                        {
                            rlCourseList[i].Background = context.GetDrawable(Resource.Drawable.tab_lcm_select);
                        }
                        catch (Exception)
                        {
                            rlCourseList[i].Background = context.GetDrawable(Resource.Drawable.tab_lcm_select);
                        }
                    }
                    else
                    {
                        rlCourseList[i].SetBackgroundColor(Color.ParseColor("#034D75"));
                    }
                    
                }
                else
                {
                    tvCourseList[i].SetTextColor(Color.ParseColor("#034D75"));
                    if (i == (int)CourseType.SCY)
                    {
                        try
                        {
                            rlCourseList[i].Background = context.GetDrawable(Resource.Drawable.tab_scy);
                        }
                        catch (Exception)
                        {
                            rlCourseList[i].Background = context.GetDrawable(Resource.Drawable.tab_scy);
                        }
                    }
                    else if (i == (int)CourseType.LCM)
                    {
                        try
                        {
                            rlCourseList[i].Background = context.GetDrawable(Resource.Drawable.tab_lcm);
                        }
                        catch (Exception)
                        {
                            rlCourseList[i].Background = context.GetDrawable(Resource.Drawable.tab_lcm);
                        }
                    }
                    else
                        rlCourseList[i].SetBackgroundColor(Color.White);
                }
            }

            setDistanceView(dataModel?.distanceList);
        }

        /// <summary>
        /// Works like setCourseTag for the weekly and monthly pair. It also swaps the two total
        /// titles between the week and month texts before restyling and redrawing.
        /// </summary>
        public void setPeriodicTags(int index)
        {
            this.selPeriodicIndex = index;

            if (index == 0)
            {
                tvThisTitle.Text = NLString.curLang.ThisWeek;
                tvLastTitle.Text = NLString.curLang.LastWeek;
            }
            else
            {
                tvThisTitle.Text = NLString.curLang.ThisMonth;
                tvLastTitle.Text = NLString.curLang.LastMonth;
            }
            
            for (var i = 0; i < tvPeriodicList.Count; i++)
            {
                if (i == index)
                {
                    tvPeriodicList[i].SetTextColor(Color.White);
                    if (i == 0)
                    {
                        try
                        {
                            rlPeriodicList[i].Background = context.GetDrawable(Resource.Drawable.tab_left_select);
                        }
                        catch (Exception)
                        {
                            // If the activity lookup throws, the drawable is taken from the
                            // fragment's Resources instead.
                            rlPeriodicList[i].Background = this.Resources.GetDrawable(Resource.Drawable.tab_left_select);
                        }
                    }
                    else if (i == 1)
                    {
                        try
                        {
                            rlPeriodicList[i].Background = context.GetDrawable(Resource.Drawable.tab_right_select);
                        }
                        catch (Exception)
                        {
                            rlPeriodicList[i].Background = this.Resources.GetDrawable(Resource.Drawable.tab_right_select);
                        }
                    }
                    else
                    {
                        rlPeriodicList[i].SetBackgroundColor(Color.ParseColor("#034D75"));
                    }
                }
                else
                {
                    tvPeriodicList[i].SetTextColor(Color.ParseColor("#034D75"));
                    if (i == 0)
                    {
                        try
                        {
                            rlPeriodicList[i].Background = context.GetDrawable(Resource.Drawable.tab_left);
                        }
                        catch (Exception)
                        {
                            rlPeriodicList[i].Background = this.Resources.GetDrawable(Resource.Drawable.tab_left);
                        }
                    }
                    else if (i == 1)
                    {
                        try
                        {
                            rlPeriodicList[i].Background = context.GetDrawable(Resource.Drawable.tab_right);
                        }
                        catch (Exception)
                        {
                            rlPeriodicList[i].Background = this.Resources.GetDrawable(Resource.Drawable.tab_right);
                        }
                    }
                    else
                        rlPeriodicList[i].SetBackgroundColor(Color.White);
                }
            }

            setDistanceView(dataModel?.distanceList);
        }

        /// <summary>
        /// Shows the two totals for the selected course and period. The null check is on the
        /// argument, but the lookups read this.dataModel.distanceList; every caller passes that
        /// same list. Each lookup takes the first entry matching the course id and period, and a
        /// missing entry counts as 0. Example: with monthly selected, ThisMonth 1500 and no
        /// LastMonth entry give tvThisVal "1500" and tvLastVal "0".
        /// </summary>
        private void setDistanceView(List<DistanceByCourseType> distanceList)
        {
            if (distanceList == null)
                return;

            // selCourseIndex also indexes courseTypeList, whose order must match the tabs.
            var curCourse = (this.context.Application as MyApp).courseTypeList[selCourseIndex];
            var disThisWeek = this.dataModel.distanceList.Find(x => x.courseTypeId == curCourse.CourseTypeLookupId && x.dateMode == HomeDateMode.ThisWeek);
            var disLastWeek = this.dataModel.distanceList.Find(x => x.courseTypeId == curCourse.CourseTypeLookupId && x.dateMode == HomeDateMode.LastWeek);
            var disThisMonth = this.dataModel.distanceList.Find(x => x.courseTypeId == curCourse.CourseTypeLookupId && x.dateMode == HomeDateMode.ThisMonth);
            var disLastMonth = this.dataModel.distanceList.Find(x => x.courseTypeId == curCourse.CourseTypeLookupId && x.dateMode == HomeDateMode.LastMonth);

            var thisWeek = 0f;
            var lastWeek = 0f;
            var thisMonth = 0f;
            var lastMonth = 0f;


            if (disThisWeek != null)
                thisWeek = disThisWeek.distance;

            if (disLastWeek != null)
                lastWeek = disLastWeek.distance;

            if (disThisMonth != null)
                thisMonth = disThisMonth.distance;

            if (disLastMonth != null)
                lastMonth = disLastMonth.distance;
            
            // All four values are looked up, but only the pair for the selected period is shown.
            // Any other index leaves both texts as they were.
            if(selPeriodicIndex == 0)
            {
                // float.ToString uses the current culture, so a fractional distance such as 12.5
                // may show a comma as the decimal separator.
                this.tvThisVal.Text = thisWeek.ToString();
                this.tvLastVal.Text = lastWeek.ToString();
            } else if (selPeriodicIndex == 1)
            {
                this.tvThisVal.Text = thisMonth.ToString();
                this.tvLastVal.Text = lastMonth.ToString();
            }
        }


        /// <summary>
        /// Any day within the week the chart shows. DatesInWeek and GetHomeDataYmdModelInOneWeekOf
        /// derive the week from it, and swipes move it by seven days.
        /// </summary>
        DateTime weeklyChartTargetDate;

        /// <summary>
        /// Redraws the seven-day chart. It clears all columns, labels them from DatesInWeek, then
        /// adds one tappable distance cell per practice into each day's column. Clearing first
        /// keeps a swipe from stacking the old week's cells under the new ones.
        /// </summary>
        private void setWeeklyViewChart(List<YMDModel> ymdModelList)
        {

            var llStackView = new List<LinearLayout> { llstView1, llstView2, llstView3, llstView4, llstView5, llstView6, llstView7 };
            foreach (var llstView in llStackView)
            {
                if (llstView.ChildCount > 0)
                {
                    llstView.RemoveAllViews();
                }
            }

            // Labels come from the target date alone, so dates show even when there is no data.
            // DatesInWeek must give at most seven dates, one per label.
            var DatesInWeek = (context.Application as MyApp).conn.DatesInWeek(weeklyChartTargetDate);
            var tvList = new List<TextView>()
            {
                tvDate1, tvDate2, tvDate3, tvDate4, tvDate5, tvDate6, tvDate7
            };

            for(var i=0; i<DatesInWeek.Count; i++)
            {
                var temp = DatesInWeek[i];
                // The custom format gives a two-digit month, day and year. Each '/' becomes the
                // current culture's date separator.
                tvList[i].Text = temp.ToString("MM/dd/yy");
            }

            if (ymdModelList == null)
                return;
            
            // GetHomeDataYmdModelInOneWeekOf gives all seven days of the week from Sunday, days
            // without practices included, so after sorting the i-th entry is the i-th column's
            // day. More than seven entries would run past the column list.
            var sortedYmdList = ymdModelList.OrderBy(x => x.getDate()).ToList();
            
            // Model dates overwrite the labels set above for the same columns.
            for(var i=0; i< sortedYmdList.Count; i++)
            {
                var ymdModel = sortedYmdList[i];
                tvList[i].Text = ymdModel.getDate().ToString("MM/dd/yy");

                // Cells stack top to bottom in practice order, with a 3-pixel margin below each.
                foreach(var practiceBook in ymdModel.practiceBookList)
                {
                    var tv = new TextView(this.context);

                    var rl = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                    rl.BottomMargin = 3;


                    tv.TextSize = 14;
                    tv.SetBackgroundColor(Color.White);
                    tv.SetTextColor(Color.Black);
                    tv.Gravity = GravityFlags.Center;
                    tv.LayoutParameters = rl;
                    tv.Text = practiceBook.distance.ToString();

                    // foreach gives each iteration its own practiceBook variable, so each cell
                    // opens its own practice.
                    tv.Click += (object sender, EventArgs e) =>
                    {
                        this.ShowFinishedPractice(practiceBook.model);
                    };

                    llStackView[i].AddView(tv);
                }
            }
        }

        /// <summary>
        /// Only rlRecent is routed here. Its events go to the gesture detector and are reported as
        /// consumed. Any other view gets false.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            if (v == rlRecent)
            {
                gestureDetector.OnTouchEvent(e);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Turns a fling into a direction code raised through SwipeDetected.
        /// </summary>
        private class GestureListener : GestureDetector.SimpleOnGestureListener
        {
            /// <summary>
            /// Minimum travel in pixels and speed in pixels per second that a fling needs to count
            /// as a swipe.
            /// </summary>
            private static int SWIPE_THRESHOLD = 100;
            private static int SWIPE_VELOCITY_THRESHOLD = 100;
            public event EventHandler<int> SwipeDetected;

            /// <summary>
            /// Direction codes passed to SwipeDetected. WeeklyViewChart_SwipeDetected acts on RIGHT
            /// and LEFT only.
            /// </summary>
            public static int SWIPE_RIGHT = 1;
            public static int SWIPE_LEFT = 2;
            public static int SWIPE_BOTTOM = 3;
            public static int SWIPE_TOP = 4;

            public override bool OnDown(MotionEvent e)
            {
                return true;
            }

            /// <summary>
            /// The axis with the larger movement decides, and a tie goes to vertical. That axis's
            /// distance and velocity must both exceed 100. Example: dx 150, dy 40, vx 300 gives
            /// SWIPE_RIGHT; dx 80 gives nothing and returns false; dy -200, vy -500 with a smaller
            /// dx gives SWIPE_TOP. Any exception is written to the console and the fling is
            /// reported as unhandled.
            /// </summary>
            public override bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
            {
                bool result = false;

                try
                {
                    var diffY = e2.GetY() - e1.GetY();
                    var diffX = e2.GetX() - e1.GetX();

                    if (Math.Abs(diffX) > Math.Abs(diffY))
                    {
                        if (Math.Abs(diffX) > SWIPE_THRESHOLD && Math.Abs(velocityX) > SWIPE_VELOCITY_THRESHOLD)
                        {
                            this.SwipeDetected?.Invoke(this, diffX > 0 ? GestureListener.SWIPE_RIGHT : GestureListener.SWIPE_LEFT);
                            result = true;
                        }
                    }
                    else if (Math.Abs(diffY) > SWIPE_THRESHOLD && Math.Abs(velocityY) > SWIPE_VELOCITY_THRESHOLD)
                    {
                        this.SwipeDetected?.Invoke(this, diffY > 0 ? GestureListener.SWIPE_BOTTOM : GestureListener.SWIPE_TOP);
                        result = true;
                    }
                }
                catch (Exception exception)
                {
                    Console.WriteLine(exception.Message);
                }
                return result;
            }
        }

        /// <summary>
        /// A right swipe shows the previous week and a left swipe the next one; vertical codes
        /// return without reloading. Moving seven days keeps the weekday, so a Wednesday target
        /// becomes the previous Wednesday. Only the chart reloads, and the totals keep showing the
        /// current week and month.
        /// </summary>
        private void WeeklyViewChart_SwipeDetected(object sender, int direction)
        {
            if (direction == GestureListener.SWIPE_RIGHT)
            {
                weeklyChartTargetDate = weeklyChartTargetDate.AddDays(-7);
            }
            else if (direction == GestureListener.SWIPE_LEFT)
            {
                weeklyChartTargetDate = weeklyChartTargetDate.AddDays(7);
            }
            else
            {
                return;
            }

            var weekliyChartDataModels = (this.context.Application as MyApp).conn.GetHomeDataYmdModelInOneWeekOf(weeklyChartTargetDate);
            this.setWeeklyViewChart(weekliyChartDataModels);
        }

        /// <summary>
        /// The practice reaches PracticeSetTimeActivity through myApp.tempPracticeModel rather than
        /// the intent, so it is stored before the activity starts. A later tap overwrites it.
        /// </summary>
        private void ShowFinishedPractice(PracticeModel practiceModel)
        {
            Intent intent = new Intent(this.context, typeof(PracticeSetTimeActivity));
            this.context.myApp.tempPracticeModel = practiceModel;
            context.StartActivity(intent);
        }

        /// <summary>
        /// View references bound in OnCreateView. None of them is set before it runs.
        /// </summary>
        TextView tvUserName;
        TextView tvTeamName;

        CircleImageView imgProfile;
        RelativeLayout rlCourseSCY;
        RelativeLayout rlCourseSCM;
        RelativeLayout rlCourseLCM;

        RelativeLayout rlTrainingCircle;
        RelativeLayout rlBestsCircle;
        RelativeLayout rlGoalsCircle;

        RelativeLayout rlWeekly;
        RelativeLayout rlMonthly;

        RelativeLayout rlRecent;

        TextView tvCourseSCY;
        TextView tvCourseSCM;
        TextView tvCourseLCM;

        TextView tvWeekly;
        TextView tvMonthly;

        TextView tvDate1;
        TextView tvDate2;
        TextView tvDate3;
        TextView tvDate4;
        TextView tvDate5;
        TextView tvDate6;
        TextView tvDate7;

        LinearLayout llstView1;
        LinearLayout llstView2;
        LinearLayout llstView3;
        LinearLayout llstView4;
        LinearLayout llstView5;
        LinearLayout llstView6;
        LinearLayout llstView7;

        LinearLayout llbtnBack;

        TextView tvThisVal;
        TextView tvLastVal;

        TextView tvThisTitle;
        TextView tvLastTitle;

        TextView lblPersonalBests;
        TextView lblGoals;
        TextView lblTrainingRecords;

        GestureDetector gestureDetector;
    }
}
