/*
 * Declares the three-character string codes for instrument types, from futures and call or put
 * options to time-spread levels and option combinations.
 */
namespace obmeno.hkex.prsplus
{
    public class PRSPlusInstrumentType
    {
        /// <summary>
        /// The codes are zero-padded to three characters, so a comparison must use the padded text:
        /// "4" does not equal Futures.
        /// </summary>
        public const string Futures = "004";
        public const string CallAmerican = "006";
        public const string PutAmerican = "007";
        public const string CallEuropean = "022";
        public const string PutEuropean = "023";
        public const string TimeSpreadLv1 = "119";
        public const string TimeSpreadLv2 = "120";
        public const string TimeSpreadLv3 = "121";
        public const string TimeSpreadLv4 = "122";
        public const string TimeSpreadLv5 = "149";
        public const string TimeSpreadLv6 = "150";
        public const string TimeSpreadLv7 = "151";
        public const string TimeSpreadLv8 = "152";
        public const string TimeSpreadLv9 = "165";
        public const string OptionsStraddle = "170";
        public const string OptionsStrangle = "171";
        public const string SyntheticFutures = "172";
        public const string PaymentCurrency = "255";
    }
}
