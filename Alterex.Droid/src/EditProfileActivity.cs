/*
 * Edits the signed-in user's profile. The fields are filled from myApp.curUser, the language
 * spinner lists the NLString.LangOptions values, and the photo shows the cached myApp.profileImage
 * or else loads user.image with Picasso. Tapping the photo opens the gallery, and OnActivityResult
 * decodes the chosen file into selImage. Saving requires a first and last name and uploads
 * selImage, when present, to get a new link; it then sends all fields to the server. On status 1
 * it replaces curUser, stores the names locally, caches the image and switches the language code
 * before closing.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Refractored.Controls;
using Square.Picasso;

namespace Alterex.Droid
{
    /// <summary>
    /// The signed-in user's profile, filled from curUser; a photo picked from the gallery is
    /// uploaded first, then the profile is saved on the server.
    /// </summary>
    [Activity(Label = "EditProfileActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.AppCompat.Light.NoActionBar.FullScreen")]
    public class EditProfileActivity : BaseActivity
    {
        CircleImageView imgProfile;
        EditText tfFname;
        EditText tfLname;
        EditText tfDob;
        EditText tfGender;
        EditText tfHeight;
        EditText tfWeight;
        EditText tfShoeSize;
        EditText tfHandSize;
        Spinner spLang;
        TextView btnSave;

        /// <summary>
        /// Set only by a gallery result; while it is null, saving keeps the current image link.
        /// </summary>
        Bitmap selImage;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.layout_edit_profile);

            FindViewById<LinearLayout>(Resource.Id.ll_back).Click += (sender, e) => {
                Finish();
            };
            FindViewById<TextView>(Resource.Id.lblEditProfile).Text = NLString.curLang.EditProfile;
            FindViewById<TextView>(Resource.Id.lbl_firstname).Text = NLString.curLang.FirstName;
            FindViewById<TextView>(Resource.Id.lbl_lastname).Text = NLString.curLang.LastName;
            FindViewById<TextView>(Resource.Id.lbl_dob).Text = NLString.curLang.Dob;
            FindViewById<TextView>(Resource.Id.lbl_gender).Text = NLString.curLang.Gender;
            FindViewById<TextView>(Resource.Id.lbl_height).Text = NLString.curLang.Height;
            FindViewById<TextView>(Resource.Id.lbl_weight).Text = NLString.curLang.Weight;
            FindViewById<TextView>(Resource.Id.lbl_shoe_size).Text = NLString.curLang.ShoeSize;
            FindViewById<TextView>(Resource.Id.lbl_hand_size).Text = NLString.curLang.HandSize;
            FindViewById<TextView>(Resource.Id.lbl_language).Text = NLString.curLang.Language;

            imgProfile = FindViewById<CircleImageView>(Resource.Id.img_profile);
            tfFname = FindViewById<EditText>(Resource.Id.tf_fname);
            tfLname = FindViewById<EditText>(Resource.Id.tf_lname);
            tfDob = FindViewById<EditText>(Resource.Id.tf_dob);
            tfGender = FindViewById<EditText>(Resource.Id.tf_gender);
            tfHeight = FindViewById<EditText>(Resource.Id.tf_height);
            tfWeight = FindViewById<EditText>(Resource.Id.tf_weight);
            tfShoeSize = FindViewById<EditText>(Resource.Id.tf_shoe_size);
            tfHandSize = FindViewById<EditText>(Resource.Id.tf_hand_size);
            spLang = FindViewById<Spinner>(Resource.Id.sp_lang);
            btnSave = FindViewById<TextView>(Resource.Id.btn_save);
            btnSave.Text = NLString.curLang.Save;

            var user = myApp.curUser;
            tfFname.Text = user.fname;
            tfLname.Text = user.lname;
            tfDob.Text = user.dob;
            tfGender.Text = user.gender;
            tfHeight.Text = user.height.ToString();
            tfWeight.Text = user.weight.ToString();
            tfShoeSize.Text = user.shoesize.ToString();
            tfHandSize.Text = user.handsize.ToString();

            var adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, NLString.LangOptions.Values.ToList());
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spLang.Adapter = adapter;
            // The ?? keeps a null code out of the lookup; a user language that is not among the
            // options falls back to the current language code.
            var lang = NLString.LangOptions.ContainsKey(user.lang ?? "") ? user.lang : NLString.CurrentLangCode;
            // The spinner holds LangOptions values, so the key's index in Keys selects the
            // matching entry; this relies on Keys and Values enumerating in the same order.
            spLang.SetSelection(NLString.LangOptions.Keys.ToList().IndexOf(lang));

            // A bitmap cached by an earlier save is used in preference to downloading from the
            // stored link.
            if (myApp.profileImage != null) {
                imgProfile.SetImageBitmap(myApp.profileImage);
            }
            else if (GlobalDroid.isValidString(user.image)) {
                Picasso.With(this).Load(user.image).Into(imgProfile, null, null);
            }
            imgProfile.Click += ImgProfile_Click;
            btnSave.Click += BtnSave_Click;
        }

        private void ImgProfile_Click(object sender, EventArgs e)
        {
            Utils.displayGallery(this);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Two request codes are accepted, REQUEST_GALLERY_PROFILE and that value plus 50; any
            // other result, including a cancelled pick, leaves selImage as it was.
            if (resultCode == Result.Ok && (requestCode == Utils.REQUEST_GALLERY_PROFILE || requestCode == Utils.REQUEST_GALLERY_PROFILE + 50)) {
                selImage = BitmapFactory.DecodeFile(Utils.getRealPathFromURI(this, data.Data));
                imgProfile.SetImageBitmap(selImage);
            }
        }

        /// <summary>
        /// Blank or non-numeric measurement text is sent as 0.
        /// </summary>
        float toFloat(EditText et)
        {
            return float.TryParse(et.Text, out var value) ? value : 0;
        }

        private async void BtnSave_Click(object sender, EventArgs e)
        {
            if (!GlobalDroid.isValidString(tfFname.Text)) {
                Toast.MakeText(this, NLString.curLang.EnterFirstName, ToastLength.Long).Show();
                return;
            }
            if (!GlobalDroid.isValidString(tfLname.Text)) {
                Toast.MakeText(this, NLString.curLang.EnterLastName, ToastLength.Long).Show();
                return;
            }
            // The progress indicator stays up across both awaits and is hidden before the response
            // is checked.
            Utils.showProgress(this);
            var imageLink = myApp.curUser.image;
            // Without a newly picked picture, the existing image link is sent back unchanged.
            if (selImage != null) {
                var upload = await API.UploadUserImage(Utils.BitmapToBytes(selImage));
                imageLink = upload.image_link;
            }
            // The selected position maps back to a language code through the same key order used
            // to fill the spinner.
            var lang = NLString.LangOptions.Keys.ElementAt(spLang.SelectedItemPosition);
            var response = await API.updateProfile(myApp.curUser.id, tfDob.Text, tfGender.Text, toFloat(tfHeight), toFloat(tfWeight), toFloat(tfShoeSize), toFloat(tfHandSize), lang, tfFname.Text, tfLname.Text, imageLink);
            Utils.hideProgress();
            if (response.status == 1) {
                // The user returned by the server replaces curUser, so it reflects what was saved
                // rather than only the typed values.
                myApp.curUser = response.data;
                GLocalDroid.UserFirstName = tfFname.Text;
                GLocalDroid.UserLastName = tfLname.Text;
                // Only a newly picked image replaces myApp.profileImage, which OnCreate prefers
                // over the link the next time.
                if (selImage != null) {
                    myApp.profileImage = selImage;
                }
                // The chosen code becomes NLString.CurrentLangCode only after a successful save.
                NLString.CurrentLangCode = lang;
                Finish();
            }
            else {
                // Shows the server's message when it has one, and a generic failure text
                // otherwise.
                showToast(GlobalDroid.isValidString(response.msg) ? response.msg : NLString.curLang.FailedToUpdate);
            }
        }
    }
}
