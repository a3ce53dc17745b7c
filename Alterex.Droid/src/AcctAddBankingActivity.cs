/*
 * A full-screen portrait screen that shows the localized add-payment heading and closes when its
 * back control is tapped; it keeps no state of its own.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;

namespace Alterex.Droid
{
    [Activity(Label = "AcctAddBankingActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.AppCompat.Light.NoActionBar.FullScreen")]
    public class AcctAddBankingActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.layout_add_banking);

            var lblAddPayment = FindViewById<TextView>(Resource.Id.lblAddPayment);
            lblAddPayment.Text = NLString.curLang.AddPayment;

            var btnBack = FindViewById<LinearLayout>(Resource.Id.btnBack);
            // Finish returns to whichever screen started this one, without setting a result.
            btnBack.Click += (sender, e) => Finish();
        }
    }
}
