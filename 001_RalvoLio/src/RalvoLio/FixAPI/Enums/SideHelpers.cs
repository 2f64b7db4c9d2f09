namespace RalvoLio.FixAPI.Enums
{
    /// <summary>
    /// The order sides as the order buttons, hot keys and messages name them.
    /// </summary>
    public static class SideHelpers
    {
        /// <summary>
        /// "Buy", "Sell", "Short" (also "SellShort", "Sell Short") and "Cover" (also "BuyToCover"),
        /// ignoring case; a short sale is ShortHilite, the ticket's mark for it. Any other text is
        /// Undefined.
        /// </summary>
        public static FixSide GetStringToFixSide(string side)
        {
            switch (side?.Trim().ToUpperInvariant())
            {
                case "BUY":
                    return FixSide.Buy;
                case "SELL":
                    return FixSide.Sell;
                case "SHORT":
                case "SELLSHORT":
                case "SELL SHORT":
                    return FixSide.ShortHilite;
                case "COVER":
                case "BUYTOCOVER":
                    return FixSide.BuyToCover;
                default:
                    return FixSide.Undefined;
            }
        }

        /// <summary>
        /// A buy or a short sale opens a position, a sell or a cover closes one.
        /// </summary>
        public static FixOpenClose GetOpenClose(this FixSide side)
        {
            switch (side)
            {
                case FixSide.Buy:
                case FixSide.SellShort:
                case FixSide.SellShort_Exempt:
                case FixSide.ShortHilite:
                    return FixOpenClose.Open;
                case FixSide.Sell:
                case FixSide.BuyToCover:
                    return FixOpenClose.Close;
                default:
                    return FixOpenClose.Unassigned;
            }
        }

        /// <summary>
        /// The side as a word of a sentence ("... order to Buy 100 shares ...").
        /// </summary>
        public static string GetSideToString(FixSide side)
        {
            switch (side)
            {
                case FixSide.Buy:
                    return "Buy";
                case FixSide.Sell:
                    return "Sell";
                case FixSide.SellShort:
                case FixSide.SellShort_Exempt:
                case FixSide.ShortHilite:
                    return "Short";
                case FixSide.BuyToCover:
                    return "Cover";
                default:
                    return side.ToString();
            }
        }
    }
}
