using Android.App;
using Android.Content.PM;

namespace Alterex.Droid
{
    [Activity(Label = "PhotoZoomActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.AppCompat.Light.NoActionBar.FullScreen")]
    public class PhotoZoomActivity : BaseActivity
    {
        public const int REQ_CLOSE = 1001;
    }
}
