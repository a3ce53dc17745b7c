/*
 * Sign-up screen: it binds localized labels and input fields, checks the five inputs in order,
 * then either registers through API.signup or, with no network, only stores the details locally.
 * On either kind of success the entered name, email, password and the signed-up flag go into
 * GLocalDroid. The click handler then opens the login screen.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;

namespace Alterex.Droid
{
    [Activity(Label = "SignupActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Theme = "@style/Theme.AppCompat.Light.NoActionBar.FullScreen")]
    public class SignupActivity : BaseActivity
    {
        EditText tfEmail;
        EditText tfPwd;
        EditText tfConfirmPwd;
        EditText tfFname;
        EditText tfLname;
        TextView btnSignup;
        TextView btnLogin;
        TextView lblFirstName;
        TextView lblLastName;
        TextView lblEmail;
        TextView lblPassword;
		TextView lblConfirmPassword;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
			SetContentView (Resource.Layout.layout_signup);
			// Label captions come from NLString.curLang, so the current language must be set
			// before this activity is created.
			lblFirstName = FindViewById<TextView> (Resource.Id.lbl_firstname);lblFirstName.Text = NLString.curLang.FirstName;
			lblLastName = FindViewById<TextView> (Resource.Id.lbl_lastname);lblLastName.Text = NLString.curLang.LastName;
			lblEmail = FindViewById<TextView> (Resource.Id.lbl_email);lblEmail.Text = NLString.curLang.Email;
			lblConfirmPassword = FindViewById<TextView> (Resource.Id.lbl_confirmpassword);lblConfirmPassword.Text = NLString.curLang.ConfirmPassword;
			lblPassword = FindViewById<TextView> (Resource.Id.lbl_password);lblPassword.Text = NLString.curLang.Password;

			tfEmail = FindViewById<EditText>(Resource.Id.tf_email);
			tfPwd = FindViewById<EditText>(Resource.Id.tf_pwd);
			tfConfirmPwd = FindViewById<EditText>(Resource.Id.tf_confirm_pwd);
			tfFname = FindViewById<EditText>(Resource.Id.tf_fname);
			tfLname = FindViewById<EditText>(Resource.Id.tf_lname);

			btnSignup = FindViewById<TextView>(Resource.Id.btn_signup);btnSignup.Text = NLString.curLang.Signup;
            btnLogin = FindViewById<TextView>(Resource.Id.btn_login);
            // The handler awaits the sign-up result and opens the login screen only when it is
            // true; a failed check or a server error keeps the user on this screen.
            btnSignup.Click += async (sender, e) => {
				if (await BtnSIgnup_TouchUpInside(sender, e))
				{
					BtnLogin_Click(sender, e);
				}
			};
            btnLogin.Click += BtnLogin_Click;

        }

        /// <summary>
        /// Checks run top to bottom and stop at the first failure, showing one toast for that
        /// field. The two passwords are compared only after both are non-empty, using an exact,
        /// case-sensitive string comparison.
        /// </summary>
        bool isValidAllFields() {
            if (!GlobalDroid.isValidString(tfFname.Text))
            {
				Toast.MakeText(this, NLString.curLang.EnterFirstName, ToastLength.Long).Show();
                return false;
            }
            if (!GlobalDroid.isValidString(tfLname.Text))
            {
				Toast.MakeText(this, NLString.curLang.EnterLastName, ToastLength.Long).Show();
                return false;
            }
            if (!GlobalDroid.isValidString(tfEmail.Text))
            {
				Toast.MakeText(this, NLString.curLang.EnterEmail, ToastLength.Long).Show();
                return false;
            }
            if (!GlobalDroid.isValidString(tfPwd.Text))
            {
				Toast.MakeText(this, NLString.curLang.EnterPassword, ToastLength.Long).Show();
                return false;
            }
            if (!GlobalDroid.isValidString(tfConfirmPwd.Text))
            {
				Toast.MakeText(this, NLString.curLang.EnterConfirmPassword, ToastLength.Long).Show();
                return false;
            }
            if (tfPwd.Text != tfConfirmPwd.Text)
            {
				Toast.MakeText(this, NLString.curLang.EnterCorrectCurrentPassword, ToastLength.Long).Show();
				return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true after a successful server sign-up, or when offline after only saving the
        /// entries locally; in the offline case no account is created and UserId and curUser stay
        /// unchanged. Returns false when a check fails or the server status is anything other than
        /// 1.
        /// </summary>
        async System.Threading.Tasks.Task<bool> BtnSIgnup_TouchUpInside(object sender, System.EventArgs e)
		{
            if (isValidAllFields())
            {
                if (Utils.isNetworkAvailable(this)) {
                    // The progress overlay is hidden right after the await and before the status
                    // is checked, so both outcomes leave the screen usable.
                    Utils.showProgress (this);
                    var response = await API.signup(tfEmail.Text, tfPwd.Text, tfFname.Text, tfLname.Text);
                    Utils.hideProgress ();
                    // Status 1 is the only success value; response.data then supplies the current
                    // user and the id stored in GLocalDroid.UserId.
                    if (response.status == 1) {
						(Application as MyApp).curUser = response.data;
						GLocalDroid.UserFirstName = tfFname.Text;
						GLocalDroid.UserLastName = tfLname.Text;
						GLocalDroid.UserEmail = tfEmail.Text;
						GLocalDroid.UserPassword = tfPwd.Text;
						GLocalDroid.isSignedUp = true;
						GLocalDroid.UserId = response.data.id;
                        return true;
                    }
                    else {
						GlobalDroid.showToast(response.msg, this);
                        return false;
                    }      
                }
                else
                {
					GLocalDroid.UserFirstName = tfFname.Text;
					GLocalDroid.UserLastName = tfLname.Text;
					GLocalDroid.UserEmail = tfEmail.Text;
					GLocalDroid.UserPassword = tfPwd.Text;
					GLocalDroid.isSignedUp = true;
					return true;
                }
            }
            return false;
        }

        void BtnLogin_Click (object sender, System.EventArgs e){
            StartActivity (new Intent (this, typeof(LoginActivity)));
        }    
		/// <summary>
		/// Empty override: the back press is swallowed, so the base behaviour of finishing the
		/// activity never runs from here.
		/// </summary>
		public override void OnBackPressed()
		{
		}
    }
}
