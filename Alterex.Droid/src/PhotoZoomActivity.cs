/*
 * Shows one bitmap full screen with a close control. The image comes from myApp.tempDocImage as it
 * stands when OnCreate runs, so whatever opens this activity must set that field first.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;

namespace Alterex.Droid
{
    [Activity(Label = "PhotoZoomActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.AppCompat.Light.NoActionBar.FullScreen")]
    public class PhotoZoomActivity : BaseActivity
    {
        public const int REQ_CLOSE = 1001;
        ImageView imgPhoto;
        LinearLayout btnClose;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.layout_photo_zoom);
            imgPhoto = FindViewById<ImageView>(Resource.Id.imgPhoto);
            imgPhoto.SetImageBitmap(myApp.tempDocImage);
            btnClose = FindViewById<LinearLayout>(Resource.Id.btnClose);
            // Finish is the only way out this screen adds, apart from the system back action.
            btnClose.Click += (sender, e) => Finish();
        }
    }
}
