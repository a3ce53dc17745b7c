using Android.App;
using Android.Content.PM;

namespace Alterex.Droid
{
    [Activity(Label = "TrainingActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.AppCompat.Light.NoActionBar.FullScreen")]
    public class TrainingActivity : BaseActivity
    {
    }
}
