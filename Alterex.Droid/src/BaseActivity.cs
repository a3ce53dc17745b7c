/*
 * Shared base for the app's activities: it exposes the application object as MyApp, offers toast
 * and alert-dialog helpers for subclasses, and passes runtime permission results on to
 * Plugin.Permissions. Every helper builds its views against this activity, so each must run on the
 * UI thread while the activity is alive.
 */
using Android.App;
using Android.Content;
using Android.Widget;
using AndroidX.AppCompat.App;
using Plugin.Permissions;
using System;
using System.Threading.Tasks;

namespace Alterex.Droid
{
    [Activity(Label = "BaseActivity")]
    public class BaseActivity : AppCompatActivity
    {

        /// <summary>
        /// Uses an as-cast, so this is null rather than throwing when the running Application is
        /// not a MyApp.
        /// </summary>
        public MyApp myApp { get { return Application as MyApp; } }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {

            base.OnCreate(savedInstanceState);

        }

        public void showToast(string message)
        {
            Toast.MakeText(this, message, ToastLength.Long).Show();
        }

        public void showAlertDialog (string title,string msg)
        {
            Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder (this);
            builder.SetTitle(title);
            builder.SetMessage(msg);
            builder.SetPositiveButton("OK", (senderAlert, args) =>
            {                

            });

            Dialog dialog = builder.Create();
            dialog.Show();
        }

        /// <summary>
        /// Either callback may be null; the ?. call makes a missing block do nothing, and the
        /// button still closes the dialog.
        /// </summary>
        public void showAlertAskDialog (string title, string msg, string yesTitle, string noTitle, Action YesBlock, Action NoBlock)
        {
            Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(this);
            builder.SetTitle(title);
            builder.SetMessage(msg);
            builder.SetPositiveButton(yesTitle, (senderAlert, args) =>
            {
                YesBlock?.Invoke();
                
            });
            builder.SetNegativeButton(noTitle, (sender, e) =>
            {
                NoBlock?.Invoke();
            });

            Dialog dialog = builder.Create();
            dialog.Show();
        }

        /// <summary>
        /// The task completes with true when OK is tapped and with false on any other dismissal. An
        /// OK tap also dismisses the dialog, but TrySetResult ignores the later false, so the
        /// result stays true.
        /// </summary>
        public Task<bool> showAlertDialogAsync (string title, string message)
        {
            var tcs = new TaskCompletionSource<bool>();
            using (var builder = new Android.App.AlertDialog.Builder(this))
            {
                builder.SetTitle(title);
                builder.SetMessage(message);
                builder.SetPositiveButton("OK", (sender, args) => tcs.TrySetResult(true));
                builder.Show().DismissEvent += (sender, args) => tcs.TrySetResult(false);
            }
            return tcs.Task;
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Called before the base call, so the plugin sees every result and can complete its
            // pending permission request.
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
