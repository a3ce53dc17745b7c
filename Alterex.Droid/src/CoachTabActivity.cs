/*
 * Hosts AcctFragment in the coachFrag container, built with this activity as its context.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Alterex.Droid
{
    /// <summary>
    /// The coach's account screen, hosting AcctFragment.
    /// </summary>
    [Activity(Label = "CoachTabActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.AppCompat.Light.NoActionBar.FullScreen")]
    public class CoachTabActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.layout_coach_tab);

            var trans = SupportFragmentManager.BeginTransaction();
            // Replace, not Add, so any fragment already in coachFrag is swapped out; a new
            // fragment is built on every OnCreate, including after recreation.
            trans.Replace(Resource.Id.coachFrag, new AcctFragment(this));
            trans.Commit();
        }
    }
}
