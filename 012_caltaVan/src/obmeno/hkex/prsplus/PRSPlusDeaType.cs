/*
 * Declares the string codes for deal types, split between futures or option matches and bulletin
 * or combination trades.
 */
namespace obmeno.hkex.prsplus
{
    public class PRSPlusDeaType
    {
        //Futures and/or Call/Put Options
        public const string MatchBySystem_Auto = "1";
        public const string MatchBySystem_Manual = "2";
        public const string MatchOutEx_DiffBrokers = "3";
        public const string MatchOutEx_DiffBrokers_RegByEx = "4";
        public const string MatchOutEx_SameBrokers = "5";
        public const string MatchOutEx_SameBrokers_RegByEx = "6";
        public const string CombinationOrderMatch = "7";
        /// <summary>
        /// The codes are compared as text, not numbers, so "20" and "2" are distinct and leading
        /// zeros would not match.
        /// </summary>
        public const string DealAtAuctionEnd = "20";

        //Standard/Non-Standards Combination product
        public const string BulletinTrade = "32";
        public const string BulletinTrade_StandardCombo = "33";
        public const string BulletinTrade_NonstandardCombo = "34";
        public const string BulletinTrade_NonstandardCombo2 = "35";
    }
}
