/*
 * Maps stored integer codes to the home and coach fragment enums: 1 to 5 map in a fixed order, and
 * every other value, including -1, maps to None.
 */
namespace Alterex.Droid
{
    public static class ConvertUtil
    {

        /// <summary>
        /// For example, 3 gives Practice, while 0 or 6 reach the default and give None, so an
        /// unknown code never throws.
        /// </summary>
        public static HomeFragType intToHomeFragType(int val)
        {
            switch (val)
            {
                case 1:
                    return HomeFragType.Home;
                case 2:
                    return HomeFragType.Clock;
                case 3:
                    return HomeFragType.Practice;
                case 4:
                    return HomeFragType.Share;
                case 5:
                    return HomeFragType.Tools;
                case -1:
                    return HomeFragType.None;
                default:
                    return HomeFragType.None;
            }
        }

        /// <summary>
        /// Uses the same numbering as the home mapping: 2 gives Message, 5 gives Acct, and anything
        /// outside 1 to 5 gives None.
        /// </summary>
        public static CoachFragType intToCoachFragType(int val)
        {
            switch (val)
            {
                case 1:
                    return CoachFragType.Home;
                case 2:
                    return CoachFragType.Message;
                case 3:
                    return CoachFragType.Find;
                case 4:
                    return CoachFragType.Team;
                case 5:
                    return CoachFragType.Acct;
                case -1:
                    return CoachFragType.None;
                default:
                    return CoachFragType.None;
            }
        }
    }
}
