/*
 * Shared helpers: string checks, a long toast, a private preference file named "alterex", base64
 * image decoding, and conversion between practice times in milliseconds and their "mm:ss" text.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Widget;

namespace Alterex.Droid
{
    public enum HomeFragType { None = -1, Home = 1, Clock = 2, Practice = 3, Share = 4, Tools = 5 }

    public enum CoachFragType { None = -1, Home = 1, Message = 2, Find = 3, Team = 4, Acct = 5 }

    /// <summary>
    /// Course tabs by index, in the order of MyApp.courseTypeList.
    /// </summary>
    public enum CourseType { SCY, SCM, LCM }

    public enum TimeFormatForPractice { MinSecMSecs, MinSecs }

    public static class GlobalDroid
    {
        /// <summary>
        /// Null, empty and whitespace-only strings all count as invalid.
        /// </summary>
        public static bool isValidString(string str)
        {
            return !string.IsNullOrWhiteSpace(str);
        }

        public static string FirstUpper(string str)
        {
            // Null or empty input gives an empty string; only the first character is upper-cased.
            if (string.IsNullOrEmpty(str))
                return "";
            return char.ToUpper(str[0]) + str.Substring(1);
        }

        public static void showToast(string msg, Context context)
        {
            Toast.MakeText(context, msg, ToastLength.Long).Show();
        }

        /// <summary>
        /// Opened from the application context on each access, so no activity needs to be alive.
        /// </summary>
        static ISharedPreferences prefs
        {
            get { return Application.Context.GetSharedPreferences("alterex", FileCreationMode.Private); }
        }

        public static string getString(string key, string defaultValue)
        {
            return prefs.GetString(key, defaultValue);
        }

        public static void saveString(string key, string value)
        {
            // Commit writes synchronously before returning.
            prefs.Edit().PutString(key, value).Commit();
        }

        public static Bitmap Base64ToBitmap(string base64)
        {
            // Text that is not valid base64 throws a FormatException here.
            var bytes = Convert.FromBase64String(base64);
            return BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// "mm:ss.ff" with hundredths, or "mm:ss"; minutes go past 59 rather than into hours.
        /// </summary>
        public static string timeStringfrom(int milliseconds, TimeFormatForPractice format)
        {
            var time = TimeSpan.FromMilliseconds(milliseconds);
            // Takes whole minutes from the total, so an hour or more stays in the minutes field:
            // 3725000 ms gives "62:05". With hundredths, 83450 ms gives 1 min, 23 s and 450 / 10 =
            // 45, shown as "01:23.45".
            var minutes = (int)time.TotalMinutes;
            if (format == TimeFormatForPractice.MinSecMSecs)
                return string.Format("{0:00}:{1:00}.{2:00}", minutes, time.Seconds, time.Milliseconds / 10);
            return string.Format("{0:00}:{1:00}", minutes, time.Seconds);
        }

        /// <summary>
        /// The total in milliseconds, the unit times are stored and shown in.
        /// </summary>
        public static int timeSecsFrom(int min, int sec, int milliseconds)
        {
            return (min * 60 + sec) * 1000 + milliseconds;
        }
    }
}
