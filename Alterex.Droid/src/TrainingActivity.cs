/*
 * Fills a table with one row per entry in myApp.courseTypeList. Each row holds the results of
 * three myApp.conn queries keyed by CourseTypeLookupId. The column headers come from
 * NLString.curLang. All queries run on the UI thread inside OnCreate, so their cost grows with the
 * number of course types.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;

namespace Alterex.Droid
{
    /// <summary>
    /// Training records per course type: most yards in one practice, in one day and in one month.
    /// </summary>
    [Activity(Label = "TrainingActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.AppCompat.Light.NoActionBar.FullScreen")]
    public class TrainingActivity : BaseActivity
    {
        LinearLayout btnBack;
        LinearLayout llRecords;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.layout_training);

            btnBack = FindViewById<LinearLayout>(Resource.Id.ll_back);
            btnBack.Click += (sender, e) => {
                Finish();
            };

            FindViewById<TextView>(Resource.Id.lblTrainingRecords).Text = NLString.curLang.TrainingRecords;
            FindViewById<TextView>(Resource.Id.lblCourse).Text = NLString.curLang.Course;
            FindViewById<TextView>(Resource.Id.lblPractice).Text = NLString.curLang.Practice;
            // The day column header uses the Date string, not a separate day label.
            FindViewById<TextView>(Resource.Id.lblDay).Text = NLString.curLang.Date;
            FindViewById<TextView>(Resource.Id.lblMonth).Text = NLString.curLang.Monthly;

            llRecords = FindViewById<LinearLayout>(Resource.Id.ll_records);
            foreach (var course in myApp.courseTypeList) {
                // Passing llRecords with attachToRoot false gives the row its parent's layout
                // parameters without attaching it; the AddView call at the end of the loop
                // attaches it.
                var row = LayoutInflater.Inflate(Resource.Layout.row_training, llRecords, false);
                var practice = myApp.conn.GetMostYardsSinglePractice(course.CourseTypeLookupId);
                var day = myApp.conn.GetMostYardsInADay(course.CourseTypeLookupId);
                var month = myApp.conn.GetMostYardsInAMonth(course.CourseTypeLookupId);

                row.FindViewById<TextView>(Resource.Id.row_training_course).Text = course.Name;
                // Each query can return null when no record exists, and that cell then shows "- -"
                // instead of a number.
                row.FindViewById<TextView>(Resource.Id.row_training_practice).Text = practice != null ? practice.distance.ToString() : "- -";
                row.FindViewById<TextView>(Resource.Id.row_training_day).Text = day != null ? day.distance + " " + day.getDate().ToString("MM/dd/yyyy") : "- -";
                // The DateTime is built on day 1 only so it can be formatted. For example, month 7
                // prints as "07/" plus the four-digit year. A month outside 1 to 12 would make the
                // constructor throw.
                row.FindViewById<TextView>(Resource.Id.row_training_month).Text = month != null ? month.distance + " " + new DateTime(month.year, month.month, 1).ToString("MM/yyyy") : "- -";
                llRecords.AddView(row);
            }
        }
    }
}
