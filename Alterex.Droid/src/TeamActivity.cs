/*
 * Lets the user view and edit a team name and team code held in GLocalDroid, on a portrait-only
 * screen. OnCreate sets the label texts from the current language strings, fills both fields with
 * the stored values and wires two taps. The back area closes the screen without saving. The update
 * label writes both fields back and then closes.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Widget;
using AX = AndroidX;
using Square.Picasso;
using Refractored.Controls;

using Xamarin.Essentials;

namespace Alterex.Droid
{
	[Activity(Label = "TeamActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.AppCompat.Light.NoActionBar.FullScreen")]
	public class TeamActivity : BaseActivity
	{
		EditText etTeamName;
		EditText etCode;
		TextView lblManageTeam;
		TextView lblConnectedTeam;
		TextView lblEnterCode;


		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.layoutteams3);


			lblManageTeam = FindViewById<TextView>(Resource.Id.lblManageTeam);
			lblManageTeam.Text = NLString.curLang.ManageTeam;

			lblConnectedTeam = FindViewById<TextView>(Resource.Id.lblConnectedTeam);
			lblConnectedTeam.Text = NLString.curLang.ConnectedTeam;


			lblEnterCode = FindViewById<TextView>(Resource.Id.lblEnterCode);
			lblEnterCode.Text = NLString.curLang.EnterCode;

			etTeamName = FindViewById<EditText>(Resource.Id.etTeamName);
			etCode = FindViewById<EditText>(Resource.Id.etCode);

			var layoutBack = FindViewById<LinearLayout>(Resource.Id.layoutBack);
			layoutBack.Click += delegate
			{
				Finish();
			};

			var lblUpdateCode = FindViewById<TextView>(Resource.Id.lblUpdateCode);
			lblUpdateCode.Text = NLString.curLang.Update;
			lblUpdateCode.Click += delegate
			{


				// Both fields are written before Finish, so on this screen the stored values
				// change only on this tap, and edits are lost when leaving through the back area.
				GLocalDroid.TeamName = etTeamName.Text;
				GLocalDroid.TeamCode = etCode.Text;
				Finish();
			};



			// Filling the fields after the handlers are attached is harmless, because the handlers
			// read the fields only when tapped.
			etTeamName.Text = GLocalDroid.TeamName;
			etCode.Text = GLocalDroid.TeamCode;


		}

	}
}
