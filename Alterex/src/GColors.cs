/*
 * Shared integer values, named as colors, each written as six hex digits; they are plain static
 * fields rather than const, so any code can reassign them.
 */
namespace Alterex
{
    public static class GColors
    {
        public static int MainTabColor = 0x5ACED0;
        public static int MainBackColor = 0x5ACED0;
        public static int MainTabHilightedColor = 0x188CAF;
        public static int YELLOW = 0xFFC74A;

        public static int SEARCH_BACK = 0xBDE5F5;
        public static int FEATURE_SEG_BACK = 0x6CCFD1;
        public static int LISTROWCOLOR1 = 0x164781;
        public static int LISTROWCOLOR2 = 0x0C3165;
        public static int COLOR_AMOUNT_OFFERS = 0x5AC1CF;
        public static int COLOR_OFFER_DETAIL_TBLBACK = 0xEEEEEE;
    }

}
