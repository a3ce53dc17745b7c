using Android.App;
using Android.Content.PM;

namespace Alterex.Droid
{
    [Activity(Label = "LoginActivity", MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.AppCompat.Light.NoActionBar.FullScreen")]
    public class LoginActivity : BaseActivity
    {
    }
}
