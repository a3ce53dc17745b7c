/*
 * The launch screen, which requires an email and a password. Login goes to the server when a
 * network is available and to the credentials saved in preferences otherwise. A successful server
 * login stores the user in myApp, persists the id, names, email and password through GLocalDroid,
 * and adopts the account's language if it is one of the options. Either path opens TabActivity and
 * closes this screen; every other outcome ends in the same failure toast.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;

namespace Alterex.Droid
{
    [Activity(Label = "LoginActivity", MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.AppCompat.Light.NoActionBar.FullScreen")]
    public class LoginActivity : BaseActivity
    {
        EditText tfEmail;
        EditText tfPwd;
        TextView btnLogin;
        TextView btnSignup;
        TextView lblEmail;
        TextView lblPassword;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.layout_login);
            lblEmail = FindViewById<TextView>(Resource.Id.lbl_email); lblEmail.Text = NLString.curLang.Email;
            lblPassword = FindViewById<TextView>(Resource.Id.lbl_password); lblPassword.Text = NLString.curLang.Password;

            tfEmail = FindViewById<EditText>(Resource.Id.tf_email);
            tfPwd = FindViewById<EditText>(Resource.Id.tf_pwd);

            btnLogin = FindViewById<TextView>(Resource.Id.btn_login); btnLogin.Text = NLString.curLang.Login;
            btnSignup = FindViewById<TextView>(Resource.Id.btn_signup); btnSignup.Text = NLString.curLang.Signup;
            btnLogin.Click += BtnLogin_Click;
            btnSignup.Click += BtnSignup_Click;
        }

        /// <summary>
        /// Stops at the first blank field, showing one toast for it.
        /// </summary>
        bool isValidAllFields()
        {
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
            return true;
        }

        async void BtnLogin_Click(object sender, EventArgs e)
        {
            if (!isValidAllFields())
                return;
            // The saved credentials are consulted only when offline, and only if isSignedUp is set
            // and both texts match exactly; an online rejection is not retried against them.
            if (Utils.isNetworkAvailable(this))
            {
                Utils.showProgress(this);
                var response = await API.login(tfEmail.Text, tfPwd.Text);
                Utils.hideProgress();
                if (response.status == 1)
                {
                    myApp.curUser = response.data;
                    // These saved values are what the offline branch compares against on a later
                    // start.
                    GLocalDroid.UserId = response.data.id;
                    GLocalDroid.UserFirstName = response.data.fname;
                    GLocalDroid.UserLastName = response.data.lname;
                    GLocalDroid.UserEmail = tfEmail.Text;
                    GLocalDroid.UserPassword = tfPwd.Text;
                    // A null or unsupported code leaves the current language unchanged.
                    if (response.data.lang != null && NLString.LangOptions.ContainsKey(response.data.lang))
                        NLString.CurrentLangCode = response.data.lang;
                    gotoMain();
                    // Returns before reaching the failure toast below.
                    return;
                }
            }
            else if (GLocalDroid.isSignedUp && tfEmail.Text == GLocalDroid.UserEmail && tfPwd.Text == GLocalDroid.UserPassword)
            {
                gotoMain();
                return;
            }
            GlobalDroid.showToast(NLString.curLang.FailedToLogin, this);
        }

        /// <summary>
        /// Finishing removes the login screen, so going back from TabActivity does not return here.
        /// </summary>
        void gotoMain()
        {
            StartActivity(new Intent(this, typeof(TabActivity)));
            Finish();
        }

        void BtnSignup_Click(object sender, EventArgs e)
        {
            StartActivity(new Intent(this, typeof(SignupActivity)));
        }
    }
}
