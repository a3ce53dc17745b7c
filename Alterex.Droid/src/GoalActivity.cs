/*
 * Hosts GoalsFragment in the goalFrag container, built with this activity as its context; each
 * time OnCreate runs, a fresh fragment replaces whatever the container held.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Alterex.Droid
{
    [Activity(Label = "GoalActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.AppCompat.Light.NoActionBar.FullScreen")]
    public class GoalActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.layout_goal);

            var trans = SupportFragmentManager.BeginTransaction();
            trans.Replace(Resource.Id.goalFrag, new GoalsFragment(this));
            trans.Commit();
        }
    }
}
