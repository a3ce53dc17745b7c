/*
 * Shows one screen with a vertical list of swim times for the event name and course id that come
 * in the starting intent, and a back control that closes the screen.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Alterex.Droid
{
    /// <summary>
    /// The history of one event on one course, oldest first.
    /// </summary>
    [Activity(Label = "SwimTimesActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.AppCompat.Light.NoActionBar.FullScreen")]
    public class SwimTimesActivity : BaseActivity
    {
        LinearLayout btnBack;
        TextView tvEventName;
        RecyclerView recList;
        SwimTimesSourceAdapter adapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.layout_swim_times);

            var curEventName = Intent.GetStringExtra("curEventName");
            // If the intent has no course id extra, 0 is used.
            var curCourseLookupId = Intent.GetIntExtra("curCourseLookupId", 0);

            btnBack = FindViewById<LinearLayout>(Resource.Id.ll_back);
            btnBack.Click += (sender, e) => {
                // Closes this activity and returns to the one beneath it.
                Finish();
            };

            tvEventName = FindViewById<TextView>(Resource.Id.tv_event_name);
            tvEventName.Text = curEventName;

            // The rows are fetched once, here, by event name, course id and true, so the list does
            // not change until the activity is created again.
            adapter = new SwimTimesSourceAdapter(this, myApp.conn.GetPersonalBestIn(curEventName, curCourseLookupId, true));
            recList = FindViewById<RecyclerView>(Resource.Id.rv_swim_times);
            // A vertical list that is not reversed shows rows in the order the adapter holds them.
            recList.SetLayoutManager(new LinearLayoutManager(this, LinearLayoutManager.Vertical, false));
            recList.SetAdapter(adapter);
        }
    }
}
