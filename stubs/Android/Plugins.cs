// Stand-ins for the Android plug-ins the app uses: Picasso (loads an image over HTTP into an
// ImageView), CircleImageView, RoundedImageView, AndHUD (the device shows its status),
// Plugin.Permissions (the device grants every request) and Xamarin.Essentials' Platform.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Plugin.Permissions.Abstractions;

namespace Square.Picasso
{
    public class Picasso : Java.Lang.Object
    {
        internal static readonly HttpClient Http = new HttpClient();

        /// <summary>
        /// A new instance is made on each call in this stub, unlike Picasso, whose With returns one
        /// shared instance.
        /// </summary>
        public static Picasso With(Context context) => new Picasso();

        public RequestCreator Load(string path) => new RequestCreator(path);
    }

    public class RequestCreator : Java.Lang.Object
    {
        readonly string path;

        internal RequestCreator(string path) { this.path = path; }

        /// <summary>
        /// Fetches the image and, back on the UI thread, shows it and calls onSuccess; a failed
        /// fetch or data that is no image calls onError.
        /// </summary>
        public async void Into(ImageView target, Action onSuccess, Action<Java.Lang.Exception> onError)
        {
            Bitmap bitmap;
            try
            {
                // The image is fetched anew on every call, with no memory or disk cache such as
                // Picasso keeps.
                var bytes = await Picasso.Http.GetByteArrayAsync(path);
                bitmap = BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
            }
            catch (Exception e)
            {
                onError?.Invoke(new Java.Lang.Exception(e.Message));
                return;
            }
            if (bitmap == null)
            {
                onError?.Invoke(new Java.Lang.Exception("Not an image: " + path));
                return;
            }
            target.SetImageBitmap(bitmap);
            onSuccess?.Invoke();
        }
    }
}

namespace Refractored.Controls
{
    public class CircleImageView : ImageView
    {
        public CircleImageView(Context context) : base(context) { }
    }
}

namespace ImageViews.Rounded
{
    public class RoundedImageView : ImageView
    {
        public RoundedImageView(Context context) : base(context) { }
    }
}

namespace AndroidHUD
{
    public enum MaskType { None = 1, Clear = 2, Black = 3 }

    public class AndHUD
    {
        public static AndHUD Shared { get; } = new AndHUD();

        /// <summary>
        /// Only the status is used and the timeout, progress, mask and callbacks are ignored,
        /// whereas AndHUD dismisses itself once a given timeout passes.
        /// </summary>
        public void Show(Context context, string status = null, int progress = -1, MaskType maskType = MaskType.Black, TimeSpan? timeout = null, Action clickCallback = null, bool centered = true, Action cancelCallback = null) => Device.Current.Progress = status ?? "";

        /// <summary>
        /// Shown once, as a toast is.
        /// </summary>
        public void ShowSuccess(Context context, string status = null, MaskType maskType = MaskType.Black, TimeSpan? timeout = null, Action clickCallback = null, Action dismissCallback = null) => Device.Current.Toasts.Add(status);

        public void Dismiss(Context context = null) => Device.Current.Progress = null;
    }
}

namespace Plugin.Permissions.Abstractions
{
    public enum PermissionStatus { Denied, Disabled, Granted, Restricted, Unknown }
}

namespace Plugin.Permissions
{
    public class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        /// <summary>
        /// Empty here, since requests resolve at once, unlike the plug-in, which completes its
        /// pending requests from this result.
        /// </summary>
        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }
    }

    /// <summary>
    /// Unknown until asked; the device grants every request.
    /// </summary>
    public abstract class BasePermission
    {
        static readonly HashSet<string> granted = new HashSet<string>();
        readonly string permission;

        protected BasePermission(string permission) { this.permission = permission; }

        public Task<PermissionStatus> CheckPermissionStatusAsync()
        {
            lock (granted)
                return Task.FromResult(granted.Contains(permission) ? PermissionStatus.Granted : PermissionStatus.Unknown);
        }

        public Task<PermissionStatus> RequestPermissionAsync()
        {
            lock (granted)
                granted.Add(permission);
            return Task.FromResult(PermissionStatus.Granted);
        }
    }

    public class StoragePermission : BasePermission { public StoragePermission() : base("Storage") { } }

    public class CameraPermission : BasePermission { public CameraPermission() : base("Camera") { } }

    public class LocationPermission : BasePermission { public LocationPermission() : base("Location") { } }

    public class PhonePermission : BasePermission { public PhonePermission() : base("Phone") { } }
}

namespace Xamarin.Essentials
{
    public static class Platform
    {
        /// <summary>
        /// Nothing to set up on the device.
        /// </summary>
        public static void Init(Activity activity, Bundle bundle) { }
    }
}
