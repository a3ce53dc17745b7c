using Android.App;
using Android.Content.PM;

namespace Alterex.Droid
{
    [Activity(Label = "CreatePracticeActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.AppCompat.Light.NoActionBar.FullScreen")]
    public class CreatePracticeActivity : BaseActivity
    {
    }
}
