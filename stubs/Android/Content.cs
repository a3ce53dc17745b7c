// Stand-in for Mono.Android's Android.Runtime, Android.OS, Android.Content, Android.Net,
// Android.Provider, Android.Database and Android.Text members that the app uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Android.App;
using Android.Graphics.Drawables;
using Plugin.Connectivity;

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1 }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class GeneratedEnumAttribute : Attribute { }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object { }

    public interface IBinder { }

    public static class Environment
    {
        public static string MediaMounted = "mounted";
        public static string DirectoryPictures = "Pictures";

        /// <summary>
        /// The device's shared storage: a folder beside the app's data.
        /// </summary>
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "sdcard"));

        /// <summary>
        /// Always reports mounted, unlike Android, which reports the storage's actual state.
        /// </summary>
        public static string ExternalStorageState => MediaMounted;

        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(ExternalStorageDirectory.Path, type);
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Fixed at 29 here, unlike Android, where it is the running device's API level.
            /// </summary>
            public static string Sdk = "29";
        }
    }
}

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string text) { Text = text; }

        public string Text { get; }
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        /// <summary>
        /// An id missing from the device's string table throws KeyNotFoundException here, unlike
        /// Android, which throws Resources.NotFoundException.
        /// </summary>
        public string GetString(int id) => Device.Current.Strings[id];

        /// <summary>
        /// An unknown id gives a drawable whose Name is null, unlike Android, which throws
        /// Resources.NotFoundException.
        /// </summary>
        public Drawable GetDrawable(int id) => new Drawable { Name = Device.Current.NameOf(id) };
    }
}

namespace Android.Content
{
    public enum FileCreationMode { Private = 0 }

    [Flags]
    public enum ActivityFlags { NewTask = 0x10000000, GrantReadUriPermission = 1, GrantWriteUriPermission = 2, NewDocument = 0x80000 }

    public class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity";
        public const string InputMethodService = "input_method";

        public Android.Content.Res.Resources Resources { get; } = new Android.Content.Res.Resources();

        public string PackageName => Device.Current.PackageName;

        public ContentResolver ContentResolver { get; } = new ContentResolver();

        public Java.Lang.Object GetSystemService(string name)
        {
            // Only these two services exist here, so any other name that Android serves gives
            // null. Each call also returns a new object.
            switch (name)
            {
                case ConnectivityService: return new Android.Net.ConnectivityManager();
                case InputMethodService: return new Android.Views.InputMethods.InputMethodManager();
                default: return null;
            }
        }

        public Drawable GetDrawable(int id) => Resources.GetDrawable(id);

        /// <summary>
        /// Kept as a JSON file under the app's data folder, shared_prefs/NAME.json.
        /// </summary>
        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => new SharedPreferences(name);

        public virtual void StartActivity(Intent intent) => Device.Current.Launch(intent, null, -1);
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        bool Commit();
        void Apply();
    }

    class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
    {
        readonly string file;
        readonly Dictionary<string, string> values;

        public SharedPreferences(string name)
        {
            file = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "shared_prefs", name + ".json");
            values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
        }

        public string GetString(string key, string defValue) => values.TryGetValue(key, out var value) ? value : defValue;

        /// <summary>
        /// Edit returns the preferences object itself, so a PutString shows in GetString before
        /// Commit, unlike Android, where editor changes take effect only on Commit or Apply.
        /// </summary>
        public ISharedPreferencesEditor Edit() => this;

        public ISharedPreferencesEditor PutString(string key, string value)
        {
            values[key] = value;
            return this;
        }

        public bool Commit()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(values));
            return true;
        }

        /// <summary>
        /// Writes the file at once, unlike Android, whose Apply writes to disk in the background.
        /// </summary>
        public void Apply() => Commit();
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionOpenDocument = "android.intent.action.OPEN_DOCUMENT";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraStream = "android.intent.extra.STREAM";

        readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent() { }

        public Intent(string action) { Action = action; }

        public Intent(Context packageContext, System.Type type) { Component = type; }

        /// <summary>
        /// The activity class this intent names; null for a request to another app.
        /// </summary>
        public System.Type Component { get; }
        public string Action { get; set; }
        public string Type { get; set; }
        public Android.Net.Uri Data { get; set; }

        public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
        public Intent PutExtra(string name, int value) { extras[name] = value; return this; }
        public Intent PutExtra(string name, bool value) { extras[name] = value; return this; }
        public Intent PutExtra(string name, Java.Lang.Object value) { extras[name] = value; return this; }

        public string GetStringExtra(string name) => extras.TryGetValue(name, out var value) ? value as string : null;
        public int GetIntExtra(string name, int defaultValue) => extras.TryGetValue(name, out var value) && value is int i ? i : defaultValue;

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        /// <summary>
        /// Categories and flags are ignored here, unlike Android, which records them on the intent.
        /// </summary>
        public Intent AddCategory(string category) => this;
        public Intent AddFlags(ActivityFlags flags) => this;
        public Intent SetFlags(ActivityFlags flags) => this;

        /// <summary>
        /// Keeps only the target's type and drops the target and the title, unlike Android, which
        /// wraps the target as an extra of the chooser.
        /// </summary>
        public static Intent CreateChooser(Intent target, string title) => new Intent(ActionChooser) { Type = target.Type };
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }

        public int Which { get; }
    }

    /// <summary>
    /// The device has no content providers, so every query finds nothing.
    /// </summary>
    public class ContentResolver : Java.Lang.Object
    {
        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) => null;
    }

    public static class ContentUris
    {
        public static Android.Net.Uri WithAppendedId(Android.Net.Uri contentUri, long id) => Android.Net.Uri.Parse(contentUri + "/" + id);
    }
}

namespace Android.Database
{
    public interface ICursor
    {
        int GetColumnIndex(string columnName);
        int GetColumnIndexOrThrow(string columnName);
        bool MoveToFirst();
        string GetString(int columnIndex);
        void Close();
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string text;

        Uri(string text) { this.text = text; }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public static Uri FromFile(Java.IO.File file) => new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri);

        System.Uri Parsed => new System.Uri(text, UriKind.RelativeOrAbsolute);

        public string Scheme => Parsed.IsAbsoluteUri ? Parsed.Scheme : null;
        public string Authority => Parsed.IsAbsoluteUri ? Parsed.Authority : null;
        public string Path => Parsed.IsAbsoluteUri ? System.Uri.UnescapeDataString(Parsed.AbsolutePath) : text;
        public string LastPathSegment => Path.Split('/').LastOrDefault(s => s.Length > 0);

        public override string ToString() => text;
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public enum State { Connected, Disconnected }

        readonly State state;

        internal NetworkInfo(State state) { this.state = state; }

        public State GetState() => state;
    }

    /// <summary>
    /// One network, connected while the connectivity stand-in says so.
    /// </summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo[] GetAllNetworkInfo() => new[] { new NetworkInfo(CrossConnectivity.Current.IsConnected ? NetworkInfo.State.Connected : NetworkInfo.State.Disconnected) };
    }
}

namespace Android.Provider
{
    public static class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ActionVideoCapture = "android.media.action.VIDEO_CAPTURE";
        public const string ExtraOutput = "output";
        public const string ExtraVideoQuality = "android.intent.extra.videoQuality";
        public const string ExtraDurationLimit = "android.intent.extra.durationLimit";

        public static class Images
        {
            public static class Media
            {
                public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/images/media");

                public static class InterfaceConsts
                {
                    public const string Data = "_data";
                }
            }
        }

        public static class Video
        {
            public static class Media
            {
                public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/video/media");
            }
        }

        public static class Audio
        {
            public static class Media
            {
                public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/audio/media");
            }
        }
    }

    public static class DocumentsContract
    {
        /// <summary>
        /// Checks only for a content URI with /document/ in its path, unlike Android, which also
        /// checks that the authority belongs to a documents provider.
        /// </summary>
        public static bool IsDocumentUri(Android.Content.Context context, Android.Net.Uri uri) => uri != null && uri.Scheme == "content" && uri.Path.Contains("/document/");

        /// <summary>
        /// Takes the last path segment with no check, unlike Android, which takes the segment after
        /// document and throws for a URI that is not a document.
        /// </summary>
        public static string GetDocumentId(Android.Net.Uri documentUri) => documentUri.LastPathSegment;
    }
}
