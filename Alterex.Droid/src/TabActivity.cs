/*
 * Runs a screen with a five-tab bottom bar that swaps fragments into one container. OnCreate binds
 * the views, fills the tab labels from NLString.curLang and tags each tab layout with its
 * HomeFragType as an int. Every tab click goes through RlTab_Click to changeFragment, which resets
 * all tabs to their unselected look before highlighting the chosen one. Four fragments are built
 * once and reused on each switch. After Home is shown, a background task asks for storage, camera,
 * location and phone permissions and shows an alert if any is refused.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Permission = Android.Content.PM.Permission;

namespace Alterex.Droid
{
	[Activity (Label = "TabActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.AppCompat.Light.NoActionBar.FullScreen")]
	public class TabActivity : BaseActivity
	{
        RelativeLayout rlTab1;
        RelativeLayout rlTab2;
        RelativeLayout rlTab3;
        RelativeLayout rlTab4;
        RelativeLayout rlTab5;

        /// <summary>
        /// Created once in OnCreate, so each tab switch puts the same instance back into the
        /// container rather than building a new one.
        /// </summary>
        private HomeFragment homeFrag;
        private PracticeFragment practiceFrag;
        private ClockFragment clockFrag;
        private ToolsFragment toolsFrag;

        /// <summary>
        /// Holds the last type passed to changeFragment, including Share, which has no fragment of
        /// its own.
        /// </summary>
        HomeFragType curSelTabType;

        public TextView tvTab1;
        public TextView tvTab2;
        public TextView tvTab3;
        public TextView tvTab4;
        public TextView tvTab5;

        ImageView iv_img_tab1;
        ImageView iv_img_tab2;
        ImageView iv_img_tab3;
        ImageView iv_img_tab4;
        ImageView iv_img_tab5;

        protected override void OnCreate (Bundle savedInstanceState)
		{
		    base.OnCreate (savedInstanceState);

			// Xamarin.Essentials needs the activity and its saved state before its APIs can be
			// used.
			Xamarin.Essentials.Platform.Init (this, savedInstanceState);

			SetContentView (Resource.Layout.layout_tab);

			tvTab1 = FindViewById<TextView> (Resource.Id.tv_tab1);
			tvTab1.Text = NLString.curLang.Home;

			tvTab2 = FindViewById<TextView> (Resource.Id.tv_tab2);
			tvTab2.Text = NLString.curLang.Clock;

			tvTab3 = FindViewById<TextView> (Resource.Id.tv_tab3);
			tvTab3.Text = NLString.curLang.Practice;

			tvTab4 = FindViewById<TextView> (Resource.Id.tv_tab4);
			tvTab4.Text = NLString.curLang.Share;

			tvTab5 = FindViewById<TextView> (Resource.Id.tv_tab5);
			tvTab5.Text = NLString.curLang.Tools;

			iv_img_tab1 = FindViewById<ImageView> (Resource.Id.iv_img_tab1);
			iv_img_tab2 = FindViewById<ImageView> (Resource.Id.iv_img_tab2);
			iv_img_tab3 = FindViewById<ImageView> (Resource.Id.iv_img_tab3);
			iv_img_tab4 = FindViewById<ImageView> (Resource.Id.iv_img_tab4);
			iv_img_tab5 = FindViewById<ImageView> (Resource.Id.iv_img_tab5);

			rlTab1 = FindViewById<RelativeLayout> (Resource.Id.rl_tab1);
			rlTab2 = FindViewById<RelativeLayout> (Resource.Id.rl_tab2);
			rlTab3 = FindViewById<RelativeLayout> (Resource.Id.rl_tab3);
			rlTab4 = FindViewById<RelativeLayout> (Resource.Id.rl_tab4);
			rlTab5 = FindViewById<RelativeLayout> (Resource.Id.rl_tab5);

			// The enum is stored as an int so the one shared click handler can tell which tab was
			// pressed.
			rlTab1.Tag = (int)HomeFragType.Home;
			rlTab2.Tag = (int)HomeFragType.Clock;
			rlTab3.Tag = (int)HomeFragType.Practice;
			rlTab4.Tag = (int)HomeFragType.Share;
			rlTab5.Tag = (int)HomeFragType.Tools;

			rlTab1.Click += RlTab_Click;
			rlTab2.Click += RlTab_Click;
			rlTab3.Click += RlTab_Click;
			rlTab4.Click += RlTab_Click;
			rlTab5.Click += RlTab_Click;

			// These must exist before changeFragment runs, because its Replace calls use these
			// fields.
			homeFrag = new HomeFragment (this);
			practiceFrag = new PracticeFragment (this);
			clockFrag = new ClockFragment (this);
			toolsFrag = new ToolsFragment (this);
			changeFragment (HomeFragType.Home);

            // Runs off the UI thread. Each request is awaited before the next, so prompts come one
            // at a time. The non-short-circuit &= still runs every request after a refusal, and
            // the flag stays false from then on.
            Task.Run(async () => {

                bool isPermGranted = true;

                isPermGranted &= await CheckAndRequestPermissionAsync(new StoragePermission());
                isPermGranted &= await CheckAndRequestPermissionAsync(new CameraPermission());
                isPermGranted &= await CheckAndRequestPermissionAsync(new LocationPermission());
                isPermGranted &= await CheckAndRequestPermissionAsync(new PhonePermission());

                if(!isPermGranted)
                    RunOnUiThread(() => {
                        showAlertDialog("Permission Denied", "Alterex app can't work if it has no proper permission");
                    });
            });
            
        }
        /// <summary>
        /// Only asks the user when the current status is not Granted. Any other final status, such
        /// as denied or unknown, gives false.
        /// </summary>
        public async Task<bool> CheckAndRequestPermissionAsync<T>(T permission)
            where T : BasePermission
        {
            var status = await permission.CheckPermissionStatusAsync();
            if (status !=  PermissionStatus.Granted)
            {
                status = await permission.RequestPermissionAsync();
            }
            return status == PermissionStatus.Granted;
        }

        public void changeFragment(HomeFragType type)
        {

            var trans = SupportFragmentManager.BeginTransaction();

            // Every tab is first reset to the gray text and the _1 icon, so only the chosen tab
            // ends up highlighted.
            tvTab1.SetTextColor(Android.Graphics.Color.ParseColor("#747579"));
            tvTab2.SetTextColor(Android.Graphics.Color.ParseColor("#747579"));
            tvTab3.SetTextColor(Android.Graphics.Color.ParseColor("#747579"));
            tvTab4.SetTextColor(Android.Graphics.Color.ParseColor("#747579"));
            tvTab5.SetTextColor(Android.Graphics.Color.ParseColor("#747579"));

            iv_img_tab1.SetImageResource(Resource.Drawable.ic_tab_bottom_1_1);
            iv_img_tab2.SetImageResource(Resource.Drawable.ic_tab_bottom_2_1);
            iv_img_tab3.SetImageResource(Resource.Drawable.ic_tab_bottom_3_1);
            iv_img_tab4.SetImageResource(Resource.Drawable.ic_tab_bottom_4_1);
            iv_img_tab5.SetImageResource(Resource.Drawable.ic_tab_bottom_5_1);

			curSelTabType = type;

			switch (type)
            {
                case HomeFragType.Home:

                    iv_img_tab1.SetImageResource(Resource.Drawable.ic_tab_bottom_1_2);
                    trans.Replace(Resource.Id.homeFrag, homeFrag);
                    tvTab1.SetTextColor(Android.Graphics.Color.ParseColor("#006CFF"));
                    break;
                case HomeFragType.Clock:

                    iv_img_tab2.SetImageResource(Resource.Drawable.ic_tab_bottom_2_2);
                    trans.Replace(Resource.Id.homeFrag, clockFrag);
                    tvTab2.SetTextColor(Android.Graphics.Color.ParseColor("#006CFF"));

                    break;
                case HomeFragType.Practice:

                    iv_img_tab3.SetImageResource(Resource.Drawable.ic_tab_bottom_3_2);
                    trans.Replace(Resource.Id.homeFrag, practiceFrag);
                    tvTab3.SetTextColor(Android.Graphics.Color.ParseColor("#006CFF"));

                    break;
                // Share has no fragment. Only its tab is highlighted, and the empty transaction is
                // committed at once, so the fragment already in the container stays visible under
                // the Share tab.
                case HomeFragType.Share:

                    iv_img_tab4.SetImageResource(Resource.Drawable.ic_tab_bottom_4_2);
					tvTab4.SetTextColor(Android.Graphics.Color.ParseColor("#006CFF"));

					trans.CommitNow();
					return;
                case HomeFragType.Tools:

                    iv_img_tab5.SetImageResource(Resource.Drawable.ic_tab_bottom_5_2);
                    trans.Replace(Resource.Id.homeFrag, toolsFrag);
                    tvTab5.SetTextColor(Android.Graphics.Color.ParseColor("#006CFF"));

                    break;
            }

            // Commit schedules the replace instead of running it now. If type matches no case, the
            // transaction is empty and every tab is left unselected.
            trans.Commit();
        }

        private void RlTab_Click(object sender, EventArgs e)
        {
            // Reads back the int set in OnCreate. The sender is always one of the five tab
            // layouts, because only they subscribe to this handler.
            HomeFragType type = ConvertUtil.intToHomeFragType((int)((RelativeLayout)sender).Tag);
            changeFragment(type);
        }

        /// <summary>
        /// Finish closes this activity after the coach screen starts, so Back from there does not
        /// return to the tabs.
        /// </summary>
        void gotoCoach ()
        {
			Intent intent = new Intent (this, typeof (CoachTabActivity));
			StartActivity (intent);
			Finish ();
		}

    }
}
