/*
 * Static helpers shared by the Android screens: network checks, share and alert dialogs, a
 * progress overlay, keyboard control, and the media flow that launches gallery, camera and crop
 * activities and turns the returned URIs into file paths. Each media launch uses a request code
 * defined here, so the caller's OnActivityResult must match on those same values. Paths that the
 * camera and crop steps need after they return are kept in GlobalDroid-backed properties rather
 * than plain fields. Folder paths are computed once, from external storage, when the class
 * initialises.
 */
using Android.App;
using Android.Content;
using Android.Widget;
using System;
using Android.Net;
using Android.OS;
using Android.Graphics;
using System.Collections.Generic;
using Java.IO;
using Android.Database;
using Android.Provider;
using AndroidHUD;
using Org.Json;

namespace Alterex.Droid
{
    public class Utils
    {

        /// <summary>
        /// The network error dialog finishes every activity in this list when the user confirms it;
        /// nothing in this class adds to the list.
        /// </summary>
        public static List<Activity> activity_array = new List<Activity>();

        public static String TYPE_IMAGE = "image/*";
        public static int PROFILE_IMAGE_ASPECT_X = 1;
        public static int PROFILE_IMAGE_ASPECT_Y = 1;
        public static int PROFILE_IMAGE_OUTPUT_X = 640;
        public static int PROFILE_IMAGE_OUTPUT_Y = 1024;

        /// <summary>
        /// Request codes passed to StartActivityForResult. On newer SDKs the image gallery adds 50
        /// to REQUEST_GALLERY_PROFILE, so gallery results can arrive as 150 as well as 100.
        /// </summary>
        public static int REQUEST_GALLERY_PROFILE = 100;
        public static int REQUEST_CAMERA_PROFILE = 200;
        public static int REQUEST_GALLERY_VIDEO = 300;
        public static int REQUEST_CAMERA_VIDEO = 400;
        public static int CROP_RECODE_PROFILE_PROFILE = 700;
        public static int FACEBOOK_PICKER = 900;
        public const int MB = 1024 * 1024;

        /// <summary>
        /// Evaluated once when the type initialises, so every folder path below stays tied to the
        /// external storage directory found at that moment.
        /// </summary>
        public static string extStoragePath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
        public static string JPEG_FILE_SUFFIX = ".jpg";
        private static string folderName = "velreza";
        public static string appFolder = extStoragePath + Java.IO.File.Separator + folderName;
        public static string cameraFolder = appFolder + Java.IO.File.Separator + "Camera";
        public static string tmpPicFolder = appFolder + Java.IO.File.Separator + "tmpPic";
        public static string qbFolder = appFolder + Java.IO.File.Separator + "qbFolder";

        /// <summary>
        /// Each property reads and writes through GlobalDroid's string store with an empty-string
        /// default. A path set before launching an external activity can therefore still be read
        /// when that activity's result arrives.
        /// </summary>
        public static String strCropedFilePath { get { return GlobalDroid.getString ("strCropedFilePath",""); } set { GlobalDroid.saveString ("strCropedFilePath", value); } }
        public static String mSelectedFile { get { return GlobalDroid.getString ("mSelectedFile",""); } set { GlobalDroid.saveString ("mSelectedFile", value); } }
        public static String strCameraOutputFilePath { get { return GlobalDroid.getString ("strCameraOutputFilePath",""); } set { GlobalDroid.saveString ("strCameraOutputFilePath", value); } }

        /// <summary>
        /// Only read here, as part of temporary file names; when it is unset, concatenation leaves
        /// an empty segment after "uid-".
        /// </summary>
        public static String userId;
        /// <summary>
        /// Holds the output URI of the last video capture started by displayCameraVideo.
        /// </summary>
        public static Android.Net.Uri fileUri;

        /// <summary>
        /// Returns true as soon as any network reports the Connected state; a missing service or an
        /// empty list gives false.
        /// </summary>
        public static bool isNetworkAvailable (Android.Content.Context context)
        {
            Android.Net.ConnectivityManager connMgr = (Android.Net.ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
            if (connMgr != null)
            {
                Android.Net.NetworkInfo[] netInfo = connMgr.GetAllNetworkInfo ();

                if (netInfo != null) {
                    for (int i = 0; i < netInfo.Length;i++) {
                        if (netInfo[i].GetState()==Android.Net.NetworkInfo.State.Connected) {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Does nothing if the chooser title or the path is empty. Otherwise the path part is sent
        /// as text and also as a stream, through a content URI from the app's FileProvider
        /// authority (package name plus ".fileprovider"), with read permission granted to the
        /// receiving app.
        /// </summary>
        public static void Share (String title,String filePath ,Activity act) {
            if (String.IsNullOrEmpty (title) || String.IsNullOrEmpty (filePath)) {
                return;
            }
            var uri = Android.Net.Uri.Parse (filePath);

            var intent = new Intent ();
            intent.SetAction (Intent.ActionSend);
            intent.PutExtra (Intent.ExtraText, uri.Path);
            intent.SetType ("*/*");
            intent.PutExtra (Intent.ExtraStream, AndroidX.Core.Content.FileProvider.GetUriForFile(act, Application.Context.PackageName+ ".fileprovider", new File (uri.Path)));
            intent.AddFlags (ActivityFlags.GrantReadUriPermission);
            act.StartActivity (Intent.CreateChooser (intent, title));
        }


        public static void errordlg_network (Context context) {

            AlertDialog.Builder alertbuilder = new AlertDialog.Builder(context);
            alertbuilder.SetCancelable(true);
            alertbuilder.SetTitle("Alert!");
            // Confirming finishes every activity in activity_array, in list order; cancelling the
            // dialog, which SetCancelable allows, finishes none.
            alertbuilder.SetNeutralButton("okay!", ((object sender, DialogClickEventArgs e) => {
                for (int i = 0; i < activity_array.Count; i++) {
                    activity_array[i].Finish();
                }

            }));
            alertbuilder.SetMessage(context.Resources.GetString(Resource.String.app_name) + " requires a WiFi or Mobile Network Connection.");
            alertbuilder.Show();
        }

        /// <summary>
        /// Uses the shared AndHUD instance, so at most one overlay exists and hideProgress
        /// dismisses it whichever screen showed it.
        /// </summary>
        public static void showProgress(Context context, string status = null) {
            AndHUD.Shared.Show(context, status);
        }

        public static void hideProgress () {
            AndHUD.Shared.Dismiss(null);
        }

        /// <summary>
        /// The success overlay closes itself after 1,200 ms and is drawn over a black mask.
        /// </summary>
        public static void showSuccess(Context context, string status = "Success!") {

            AndHUD.Shared.ShowSuccess(context, status,
                MaskType.Black,
                TimeSpan.FromMilliseconds(1200));
        }

        public static void showErrorDialogFromJson(Context context, JSONObject jsonObject) {
            try {
                if (jsonObject.Has("errorMessage")) {
                    var message = jsonObject.GetString("errorMessage");
                    System.String msg = message;
                    if (System.String.IsNullOrEmpty(msg)) {
                        return;
                    }

                }
            }
            catch (JSONException e) {
                e.PrintStackTrace();
            }
        }

        /// <summary>
        /// A null field is ignored; the field's window token selects the window whose soft keyboard
        /// is hidden.
        /// </summary>
        public static void hideKeyboard(Context ctx, EditText et) {
            if (et != null) {
                (ctx.GetSystemService(Context.InputMethodService) as Android.Views.InputMethods.InputMethodManager).HideSoftInputFromWindow(et.WindowToken, 0);
            }
        }
        public static void showKeyboard(Context ctx, EditText et) {
            if (et != null) {
                (ctx.GetSystemService(Context.InputMethodService) as Android.Views.InputMethods.InputMethodManager).ShowSoftInput(et, 0);
            }
        }

        /// <summary>
        /// Runs only when external storage is mounted; otherwise it shows a toast. Below SDK 19 it
        /// uses GET_CONTENT, and from 19 on it uses OPEN_DOCUMENT with the openable category. Both
        /// ask for the lowest video quality and a 13-second limit, and both return under
        /// REQUEST_GALLERY_VIDEO.
        /// </summary>
        public static void displayGalleryForVideo(Activity activity)
        {
            if (Android.OS.Environment.ExternalStorageState.Equals(Android.OS.Environment.MediaMounted) == true
                && Android.OS.Environment.ExternalStorageState.Equals("checking") == false)
            {
                // The SDK level comes from the version string, parsed to an int for the
                // comparison.
                if (int.Parse(Android.OS.Build.VERSION.Sdk) < 19)
                {
                    var intent = new Android.Content.Intent();

                    intent.SetType("video/*");
                    intent.PutExtra(Android.Provider.MediaStore.ExtraVideoQuality, 0);
                    intent.PutExtra(Android.Provider.MediaStore.ExtraDurationLimit, 13);
                    intent.SetAction(Android.Content.Intent.ActionGetContent);
                    activity.StartActivityForResult(intent, REQUEST_GALLERY_VIDEO);
                }
                else
                {
                    Android.Content.Intent intent = new Android.Content.Intent(Android.Content.Intent.ActionOpenDocument);
                    intent.SetType("video/*");
                    intent.PutExtra(Android.Provider.MediaStore.ExtraVideoQuality, 0);
                    intent.PutExtra(Android.Provider.MediaStore.ExtraDurationLimit, 13);
                    intent.AddCategory(Android.Content.Intent.CategoryOpenable);
                    activity.StartActivityForResult(intent, REQUEST_GALLERY_VIDEO);
                }

            }
            else
            {
                Android.Widget.Toast.MakeText(activity, "Error: your SD-Card is not available.", Android.Widget.ToastLength.Long).Show();
            }
        }
         
        /// <summary>
        /// Uses the same storage check and SDK split as the video picker, but the two paths return
        /// different request codes: 100 below SDK 19 and 150 from 19 on.
        /// </summary>
        public static void displayGallery(Activity activity)
        {
            if (Android.OS.Environment.ExternalStorageState.Equals(Android.OS.Environment.MediaMounted) == true
                && Android.OS.Environment.ExternalStorageState.Equals("checking") == false)
            {
                if (int.Parse(Android.OS.Build.VERSION.Sdk) < 19)
                {
                    var intent = new Android.Content.Intent();

                    intent.SetType ("image/*");
                    intent.SetAction(Android.Content.Intent.ActionGetContent);
                    activity.StartActivityForResult(intent, REQUEST_GALLERY_PROFILE);
                }
                else
                {
                    Android.Content.Intent intent = new Android.Content.Intent(Android.Content.Intent.ActionOpenDocument);
                    intent.SetType("image/*");
                    intent.AddCategory(Android.Content.Intent.CategoryOpenable);
                    activity.StartActivityForResult(intent, REQUEST_GALLERY_PROFILE + 50);
                }

            }
            else
            {
                Android.Widget.Toast.MakeText(activity, "Error: your SD-Card is not available.", Android.Widget.ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Captures to a fixed temp.jpg in cameraFolder, so each shot replaces the previous one.
        /// Returns without launching if the folder neither exists nor can be created.
        /// </summary>
        public static void displayCamera(Activity activity) {

            File cameraFile = new File (cameraFolder);
            if (!cameraFile.Exists () && !cameraFile.Mkdirs ()) {
                return;
            }
            File outFile = new File (cameraFolder, "temp.jpg");

            if (outFile != null) {
                // Stored before launching because the camera writes the picture through the
                // FileProvider URI instead of returning it, and the result handler needs this path
                // to find it.
                strCameraOutputFilePath = outFile.AbsolutePath;

                Android.Content.Intent intent = new Android.Content.Intent (MediaStore.ActionImageCapture);
                intent.AddFlags (Android.Content.ActivityFlags.GrantReadUriPermission);
                intent.PutExtra(MediaStore.ExtraOutput, AndroidX.Core.Content.FileProvider. GetUriForFile(Application.Context, Application.Context.PackageName+ ".fileprovider", outFile));

                activity.StartActivityForResult (intent, REQUEST_CAMERA_PROFILE);
            }
        }

        /// <summary>
        /// Needs mSelectedFile to have been set by an earlier step; if it is empty, or no temp file
        /// can be made, nothing is launched.
        /// </summary>
        public static void call_crop (Activity activity) {
            if (!string.IsNullOrEmpty (mSelectedFile)) {
                File cropOutputFile = makeTempJPGFile ();
                if (cropOutputFile != null) {
                    // The output path is saved first because the crop activity writes into this
                    // file's FileProvider URI and its result carries no path.
                    strCropedFilePath = cropOutputFile.AbsolutePath;
                    Android.Content.Intent intent = new Android.Content.Intent ("com.android.camera.action.CROP");
                    intent.SetDataAndType(AndroidX.Core.Content.FileProvider.GetUriForFile(activity, Application.Context.PackageName+ ".fileprovider", new File (mSelectedFile)), TYPE_IMAGE);
                    intent.SetFlags(ActivityFlags.NewTask);
                    intent.SetFlags(ActivityFlags.NewDocument);
                    intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                    intent.AddFlags(ActivityFlags.GrantWriteUriPermission);
                    intent.PutExtra("scale",true);
                    intent.PutExtra ("output", AndroidX.Core.Content.FileProvider.GetUriForFile(activity, Application.Context.PackageName+ ".fileprovider", cropOutputFile));

                    activity.StartActivityForResult (intent, CROP_RECODE_PROFILE_PROFILE);
                    // Cleared after launching, so a second call made without a new selection
                    // launches nothing.
                    mSelectedFile = "";
                }
            }

        }

        /// <summary>
        /// A null or empty suffix becomes ".jpg". The prefix has the form
        /// uid-&lt;userId&gt;_&lt;year&gt;-&lt;MM&gt;-&lt;dd&gt;-&lt;HH&gt;-&lt;mm&gt;-&lt;ss&gt;
        /// with zero-padded fields, and CreateTempFile adds a unique part before the suffix.
        /// Returns null when tmpPicFolder cannot be created or the file cannot be made.
        /// </summary>
        public static File makeTempFile (string suffix) {
            if (String.IsNullOrEmpty (suffix)) {
                suffix = JPEG_FILE_SUFFIX;
            }
            File tmpFile = new File (tmpPicFolder);
            if (!tmpFile.Exists () && !tmpFile.Mkdirs ()) {
                return null;
            }

            Java.Util.Calendar calendar = Java.Util.Calendar.Instance;
            // Calendar months start at zero, so 1 is added; a raw value of 2 becomes "03".
            int theMonth = calendar.Get (Java.Util.CalendarField.Month) + 1;
            string sMonth = theMonth + "";

            if (theMonth < 10) {
                sMonth = "0" + theMonth;
            }

            int theDate = calendar.Get (Java.Util.CalendarField.Date);
            string sDate = theDate + "";

            if (theDate < 10) {
                sDate = "0" + theDate;
            }

            string sHour = "";

            // AmPm 0 means morning: Hour (0 to 11) is zero-padded, so 9 gives "09". In the
            // afternoon 12 is added, so Hour 3 gives "15" and Hour 0 gives "12", and neither needs
            // padding.
            if (calendar.Get (Java.Util.CalendarField.AmPm) == 0) {
                int theHour = calendar.Get (Java.Util.CalendarField.Hour);
                sHour = theHour + "";
                if (theHour < 10) {
                    sHour = "0" + theHour;
                }
            } else {
                sHour = (calendar.Get (Java.Util.CalendarField.Hour) + 12) + "";
            }

            int theMinute = calendar.Get (Java.Util.CalendarField.Minute);
            string sMinute = theMinute + "";
            if (theMinute < 10) {
                sMinute = "0" + theMinute;
            }

            int theSecond = calendar.Get (Java.Util.CalendarField.Second);
            string sSecond = theSecond + "";
            if (theSecond < 10) {
                sSecond = "0" + theSecond;
            }

            string suffixname = "uid-" + userId + "_" +
            (calendar.Get (Java.Util.CalendarField.Year))
            + "-" + sMonth + "-" + sDate + "-" + sHour + "-" + sMinute + "-" + sSecond;

            File tFile = null;
            try {
                tFile = File.CreateTempFile (suffixname, suffix, tmpFile);
                System.Console.WriteLine ("tempimage file path : " + tFile.AbsolutePath);
                // The file is deleted when the process exits, so it serves only as a short-lived
                // working copy.
                tFile.DeleteOnExit ();
            } catch (IOException e) {
                e.PrintStackTrace ();
            }
            return tFile;
        }

        public static File makeTempJPGFile () {
            return makeTempFile (JPEG_FILE_SUFFIX);
        }

        /// <summary>
        /// The flag only chooses the lookup. When it is true, contentUri itself is queried for its
        /// "_data" column. When it is false, the document id is split on ':' and the part after the
        /// colon is looked up by _id in the video or image table; for example, "image:42" looks up
        /// _id 42.
        /// </summary>
        public static String getRealPathFromURI(bool build_19, Context context, Android.Net.Uri contentUri, String type)
        {

            if (build_19)
            {
                String[] proj = { Android.Provider.MediaStore.Images.Media.InterfaceConsts.Data };
                ICursor cursor;
                cursor = context.ContentResolver.Query(contentUri, proj, null, null, null);

                int column_index;
                if (type.Equals("video"))
                {
                    column_index = cursor.GetColumnIndexOrThrow("_data");
                }
                else
                {
                    column_index = cursor.GetColumnIndexOrThrow("_data");
                }

                cursor.MoveToFirst();
                var path = cursor.GetString(column_index);
                cursor.Close();
                return path;
            }
            else
            {

                string docId = Android.Provider.DocumentsContract.GetDocumentId(contentUri);
                string[] split = docId.Split(':');
                string[] projection = { "_data" };
                String whereClause = "_id=?";
                ICursor cursor;

                if (type.Equals("video"))
                {
                    cursor = context.ContentResolver.Query(
                        Android.Provider.MediaStore.Video.Media.ExternalContentUri, projection, whereClause, new string[] { split[1] }, null);
                }
                else
                {
                    cursor = context.ContentResolver.Query(
                        Android.Provider.MediaStore.Images.Media.ExternalContentUri, projection, whereClause, new string[] { split[1] }, null);
                }

                // An empty string is returned when no row matches the id.
                string val = "";
                int col = cursor.GetColumnIndex(projection[0]);
                if (cursor.MoveToFirst())
                {
                    val = cursor.GetString(col);
                }

                cursor.Close();
                return val;
            }
        }

        /// <summary>
        /// From SDK 19 on, document URIs are resolved by provider. External-storage ids such as
        /// "primary:DCIM/a.jpg" become the storage root plus "/DCIM/a.jpg", download ids are
        /// appended to the public downloads URI, and media ids pick the image, video or audio table
        /// by their prefix. Anything not resolved there, including non-primary volumes, falls
        /// through to a managed query on the URI, which needs context to be an Activity, and then
        /// to uri.Path when that query gives no cursor.
        /// </summary>
        public static string getRealPathFromURI(Context context, Android.Net.Uri uri)
        {

            if (int.Parse (Android.OS.Build.VERSION.Sdk) >= 19 &&
                Android.Provider.DocumentsContract.IsDocumentUri(context, uri)) {
                if (Utils.isExternalStorageDocument(uri)){
                    String[] split = Android.Provider.DocumentsContract.GetDocumentId(uri).Split(':');
                    if (split[0].Equals("primary", System.StringComparison.OrdinalIgnoreCase)) {
                        String v = Android.OS.Environment.ExternalStorageDirectory + "/" + split[1];
                        return v;
                    }
                } else if (Utils.isDownloadsDocument(uri)) {
                    String id = Android.Provider.DocumentsContract.GetDocumentId(uri);
                    // The download document id must parse as a long; long.Parse throws
                    // FormatException for a non-numeric id.
                    Android.Net.Uri contentUri = Android.Content.ContentUris.WithAppendedId(Android.Net.Uri.Parse("content://downloads/public_downloads"), long.Parse(id));
                    return Utils.getDataColumn(context, contentUri, null, null); 
                } else if (Utils.isMediaDocument(uri)) {
                    String[] split = Android.Provider.DocumentsContract.GetDocumentId(uri).Split(':');
                    String type = split[0];
                    Android.Net.Uri contentUri = null;
                    // A type other than image, video or audio leaves contentUri null when the
                    // query runs.
                    if ("image".Equals(type)) {
                        contentUri = Android.Provider.MediaStore.Images.Media.ExternalContentUri;
                    } else if ("video".Equals(type)) {
                        contentUri = Android.Provider.MediaStore.Video.Media.ExternalContentUri;
                    } else if ("audio".Equals(type)) {
                        contentUri = Android.Provider.MediaStore.Audio.Media.ExternalContentUri;
                    }
                    String selection = "_id=?";
                    String[] selectionArgs = new String[]{ split[1] };

                    return Utils.getDataColumn(context, contentUri, selection, selectionArgs);
                }
                else if ("content".Equals(uri.Scheme, System.StringComparison.OrdinalIgnoreCase))
                {
                    // For this authority the last path segment is returned as it is, not a file
                    // system path.
                    if (Utils.isGooglePhotosUri(uri))
                        return uri.LastPathSegment;
                    else
                        return Utils.getDataColumn(context, uri, null, null);
                }
                else if ("file".Equals(uri.Scheme, System.StringComparison.OrdinalIgnoreCase))
                {
                    return uri.Path;
                }

            }

            if (uri == null)
                return null;

            String[] projection = { "_data" };
            var cursor = ((Activity)context).ManagedQuery(uri, projection, null, null, null);
            if (cursor != null)
            {
                var column_index = cursor
                    .GetColumnIndexOrThrow("_data");
                cursor.MoveToFirst();
                return cursor.GetString(column_index);
            }
            else
                return uri.Path;
        }

        public static bool isMediaDocument (Android.Net.Uri uri)
        {
            return "com.android.providers.media.documents".Equals (uri.Authority);
        }

        public static bool isDownloadsDocument (Android.Net.Uri uri)
        {
            return "com.android.providers.downloads.documents".Equals (uri.Authority);
        }

        public static bool isGooglePhotosUri (Android.Net.Uri uri)
        {
            return "com.google.android.apps.photos.content".Equals (uri.Authority);
        }

        /// <summary>
        /// Returns the "_data" value of the first row, or null when there is no cursor or no row.
        /// The finally block closes the cursor on every path, including a return from inside the
        /// try.
        /// </summary>
        public static string getDataColumn (Android.Content.Context context, Android.Net.Uri uri, string selection, string[] selectionArgs)
        {
            ICursor cursor = null;
            string column = "_data";
            string[] projection = { column };

            try {
                cursor = context.ContentResolver.Query (uri, projection, selection, selectionArgs, null);

                if (cursor != null && cursor.MoveToFirst ()) {
                    int index = cursor.GetColumnIndexOrThrow (column);
                    return cursor.GetString (index);
                }
            } finally {
                if (cursor != null)
                    cursor.Close ();
            }
            return null;
        }

        public static bool isExternalStorageDocument (Android.Net.Uri uri)
        {
            return "com.android.externalstorage.documents".Equals (uri.Authority);
        }

        /// <summary>
        /// The output URI is kept in fileUri so the result handler can find the recording when
        /// REQUEST_CAMERA_VIDEO comes back.
        /// </summary>
        public static void displayCameraVideo(Activity activity)
        {
            Android.Content.Intent intent = new Android.Content.Intent (MediaStore.ActionVideoCapture);
            fileUri = Utils.getOutputMediaFileUri(REQUEST_CAMERA_VIDEO, activity); // create a file to save the video

            intent.PutExtra(Android.Provider.MediaStore.ExtraVideoQuality, 0);
            intent.PutExtra(Android.Provider.MediaStore.ExtraOutput, fileUri);
            intent.PutExtra("android.intent.extra.screenOrientation", "Portrait");

            activity.StartActivityForResult(intent, REQUEST_CAMERA_VIDEO);
        }

        public static Android.Net.Uri getOutputMediaFileUri(int type, Activity activity)
        {
            return AndroidX.Core.Content.FileProvider.GetUriForFile(activity, Application.Context.PackageName+ ".fileprovider", Utils.getOutputMediaFileCamera(type, activity));
        }

        /// <summary>
        /// Files go into a folder named after app_name under the public Pictures directory. Returns
        /// null if that folder cannot be created or the type is neither the photo nor the video
        /// request code.
        /// </summary>
        public static Java.IO.File getOutputMediaFileCamera (int type, Activity activity)
        {

            String APP_FILE_PATH = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures).ToString();
            Java.IO.File MediaStorageDir = new Java.IO.File(APP_FILE_PATH, activity.Resources.GetString(Resource.String.app_name));
            // Create the storage directory if it does not exist
            if (!MediaStorageDir.Exists())
            {
                if (!MediaStorageDir.Mkdirs())
                {
                    return null;
                }
            }

            System.DateTime date = System.DateTime.Now.ToLocalTime();
            // Date fields are joined without padding or separators, so the length of the stamp
            // varies with the date.
            string timeStamp = string.Format("{0}{1}{2}{3}{4}{5}", date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second);

            Java.IO.File mediaFile;
            if (type == REQUEST_CAMERA_PROFILE)
            {
                mediaFile = new Java.IO.File(MediaStorageDir.Path + Java.IO.File.Separator + "IMG_" + timeStamp + ".jpg");

            }
            else if (type == REQUEST_CAMERA_VIDEO)
            {
                mediaFile = new Java.IO.File(MediaStorageDir.Path + Java.IO.File.Separator + "VID_" + timeStamp + ".mp4");
            }
            else
            {
                return null;
            }

            return mediaFile;
        }

        /// <summary>
        /// Encodes as JPEG at quality 100 and holds the whole encoded image in memory.
        /// </summary>
        public static byte[] BitmapToBytes (Bitmap bmp) {
            System.IO.MemoryStream stream = new System.IO.MemoryStream ();
            bmp.Compress (Bitmap.CompressFormat.Jpeg, 100, stream);
            return stream.ToArray ();
        }
        /// <summary>
        /// Returns null when the bytes cannot be decoded, which is how BitmapFactory reports
        /// failure.
        /// </summary>
        public static Bitmap BytesToBitmap (byte[] imageAsBytes) {
            return BitmapFactory.DecodeByteArray (imageAsBytes, 0, imageAsBytes.Length);
        }

        /// <summary>
        /// With degree 0 the same bitmap is returned unchanged. Otherwise a rotated copy is made
        /// and the input is recycled, so callers must use only the returned bitmap afterwards.
        /// </summary>
        public static Bitmap rotateImage(Bitmap img, int degree)
        {
            if (degree == 0)
            {
                return img;
            }

            Matrix matrix = new Matrix();
            matrix.PostRotate(degree);
            Bitmap rotatedImg = Bitmap.CreateBitmap(img, 0, 0, img.Width, img.Height, matrix, true);
            img.Recycle();
            return rotatedImg;
        }
    }
}
