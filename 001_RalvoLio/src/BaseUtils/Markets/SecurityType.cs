using System.ComponentModel;

namespace BaseUtils.Markets
{
    /// <summary>
    /// The kind of instrument an order or position is in, as the order and position records carry
    /// it in one byte. The names the program uses for the same kind (FIX codes such as CS, OPT,
    /// MLEG and the long names) share one value; kinds that the program tells apart get their own.
    /// </summary>
    public enum SecurityType : byte
    {
        Undefined = 0,
        CommonStock = 1,
        Stock = CommonStock,
        STK = CommonStock,
        CS = CommonStock,
        EQ = CommonStock,
        Eq = CommonStock,
        Equity = CommonStock,
        EQUITY = CommonStock,
        UsEquity = CommonStock,
        Option = 2,
        OPT = Option,
        OPTION = Option,
        Options = Option,
        OptLeg = Option,
        MultilegSpread = 3,
        MultiLeg = MultilegSpread,
        MLEG = MultilegSpread,
        MLeg = MultilegSpread,
        Mleg = MultilegSpread,
        Spread = MultilegSpread,
        Future = 4,
        FUTURE = Future,
        FutureOption = 5,
        FUOPT = FutureOption,
        FxCross = 6,
        Crypto = 7,
        /// <summary>
        /// An option position row as a whole (its root), as against one option.
        /// </summary>
        OPTION_POSITION = 8,
        /// <summary>
        /// An option that was assigned.
        /// </summary>
        OPASS = 9,
        /// <summary>
        /// An option leg of a strategy.
        /// </summary>
        StrOpt = 10,
        fcf = 11,
    }

    public static class SecurityTypeExtensions
    {
        public static bool IsStock(this SecurityType securityType)
        {
            return securityType == SecurityType.CommonStock;
        }

        public static bool IsOption(this SecurityType securityType)
        {
            return securityType == SecurityType.Option || securityType == SecurityType.OPTION_POSITION
                || securityType == SecurityType.OPASS || securityType == SecurityType.StrOpt;
        }

        public static bool IsMLEG(this SecurityType securityType)
        {
            return securityType == SecurityType.MultilegSpread;
        }
    }

    /// <summary>
    /// Where a trade printed against the quote at that moment. Both name sets the screens use are
    /// kept apart, since some screens count them separately.
    /// </summary>
    public enum TradeTickType : byte
    {
        Unknown = 0,
        [Description("Below Bid")]
        BelowBid = 1,
        [Description("At Bid")]
        AtBid = 2,
        Inside = 3,
        [Description("At Ask")]
        AtAsk = 4,
        [Description("Above Ask")]
        AboveAsk = 5,
        Below = 6,
        Bid = 7,
        Ask = 8,
        Above = 9,
    }
}
