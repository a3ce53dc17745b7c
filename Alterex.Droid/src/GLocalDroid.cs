/*
 * Typed accessors over string preferences: every get and set goes straight to GlobalDroid's
 * preference store, and anything never saved reads as an empty string.
 */
namespace Alterex.Droid
{
    /// <summary>
    /// What the app keeps between starts, in its shared preferences.
    /// </summary>
    public static class GLocalDroid
    {
        public static string TeamName { get { return GlobalDroid.getString("TeamName", ""); } set { GlobalDroid.saveString("TeamName", value); } }
        public static string TeamCode { get { return GlobalDroid.getString("TeamCode", ""); } set { GlobalDroid.saveString("TeamCode", value); } }
        public static string UserFirstName { get { return GlobalDroid.getString("UserFirstName", ""); } set { GlobalDroid.saveString("UserFirstName", value); } }
        public static string UserLastName { get { return GlobalDroid.getString("UserLastName", ""); } set { GlobalDroid.saveString("UserLastName", value); } }
        public static string UserEmail { get { return GlobalDroid.getString("UserEmail", ""); } set { GlobalDroid.saveString("UserEmail", value); } }
        public static string UserPassword { get { return GlobalDroid.getString("UserPassword", ""); } set { GlobalDroid.saveString("UserPassword", value); } }
        /// <summary>
        /// Stored as the text "true" or "false"; any other value, including a missing key, reads as
        /// false.
        /// </summary>
        public static bool isSignedUp { get { return GlobalDroid.getString("isSignedUp", "") == "true"; } set { GlobalDroid.saveString("isSignedUp", value ? "true" : "false"); } }
        /// <summary>
        /// A missing or non-numeric stored value reads as 0.
        /// </summary>
        public static int UserId { get { return int.TryParse(GlobalDroid.getString("UserId", ""), out var id) ? id : 0; } set { GlobalDroid.saveString("UserId", value.ToString()); } }
    }
}
