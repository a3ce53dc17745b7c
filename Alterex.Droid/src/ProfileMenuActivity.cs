/*
 * Profile menu with a back control and two entries. The entries open the profile editor and the
 * team screen. Both are started with plain StartActivity, without finishing this one, so returning
 * from either comes back to this menu.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;

namespace Alterex.Droid
{
    [Activity(Label = "ProfileMenuActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.AppCompat.Light.NoActionBar.FullScreen")]
    public class ProfileMenuActivity : BaseActivity
    {
        LinearLayout btnBack;
        TextView lblEditProfile;
        TextView lblManageTeam;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.layout_profile_menu);

            // The back control is a LinearLayout looked up by the shared ll_back id, and it simply
            // finishes this screen.
            btnBack = FindViewById<LinearLayout>(Resource.Id.ll_back);
            btnBack.Click += (sender, e) => {
                Finish();
            };

            lblEditProfile = FindViewById<TextView>(Resource.Id.lblEditProfile);
            // Labels take their text from NLString.curLang when the screen is created. A language
            // change made later shows only after the menu is opened again.
            lblEditProfile.Text = NLString.curLang.EditProfile;
            lblEditProfile.Click += LblEditProfile_Click;

            lblManageTeam = FindViewById<TextView>(Resource.Id.lblManageTeam);
            lblManageTeam.Text = NLString.curLang.ManageTeam;
            lblManageTeam.Click += LblManageTeam_Click;
        }

        /// <summary>
        /// No extras are passed, so EditProfileActivity must get whatever it needs on its own.
        /// </summary>
        private void LblEditProfile_Click(object sender, System.EventArgs e)
        {
            StartActivity(new Intent(this, typeof(EditProfileActivity)));
        }

        private void LblManageTeam_Click(object sender, System.EventArgs e)
        {
            StartActivity(new Intent(this, typeof(TeamActivity)));
        }
    }
}
