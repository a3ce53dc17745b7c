using Android.App;
using Android.Content.PM;

namespace Alterex.Droid
{
    [Activity(Label = "PracticeSetTimeActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.AppCompat.Light.NoActionBar.FullScreen")]
    public class PracticeSetTimeActivity : BaseActivity
    {
    }
}
