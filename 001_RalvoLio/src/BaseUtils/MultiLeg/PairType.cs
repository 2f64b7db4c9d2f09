/*
 * Names every kind of position grouping the code can tell apart, from plain underliers through
 * option spreads and stock-option combinations to the order-entry strategy groups.
 */
namespace BaseUtils.MultiLeg
{
    /// <summary>
    /// The strategy a multi-leg definition describes: its underlier kinds, the classic option
    /// spreads, the stock-option pairs named by the sides of their legs, and the strategy groups
    /// the order entry offers (group_strategy names).
    /// </summary>
    public enum PairType
    {
        /// <summary>
        /// Zero, so a PairType field that is never assigned reads as Unknown.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Each later member takes the previous number plus one, so adding or moving a member
        /// renumbers all the members after it, which changes any stored or transmitted number.
        /// </summary>
        Unsupported,
        All,
        Other,
        MultiLeg,

        // a plain position that underlies multi-leg positions
        EquityUnderlier,
        OptionUnderlier,

        Pair,
        Covered,
        CoveredCall,

        OptionSpread,
        OptionSpreadShort,
        VerticalSpread,
        LongSpread,
        ShortSpread,
        Diagonal,

        Straddle,
        LongStraddle,
        ShortStraddle,
        LongStrangle,
        ShortStrangle,
        StrangleLongCall,
        StrangleLongPut,

        ButterflyCallLong,
        ButterflyCallShort,
        ButterflyPutLong,
        IronButterflyShort,
        Condor,
        IronCondor,

        RatioSpread1by2,
        RatioSpread1by3,
        RatioBackspread,
        RatioBackspread3to2,
        RatioCallSpreadFront,
        RatioCallSpreadBack,
        RiskReversal,

        StockCall,
        StockCallShort,
        StockPut,
        StockPutShort,

        /// <summary>
        /// Only the side patterns listed have a member. The three-leg patterns LongShortLong and
        /// ShortLongShort are absent, as are the four-leg LongLongShortShort, LongShortLongShort,
        /// ShortLongShortLong and ShortShortLongShort.
        /// </summary>
        StockOptionPairLongLongLong,
        StockOptionPairLongLongShort,
        StockOptionPairLongShortShort,
        StockOptionPairShortShortShort,
        StockOptionPairShortShortLong,
        StockOptionPairShortLongLong,
        StockOptionPairShortLongLongShort,
        StockOptionPairLongShortShortLong,
        StockOptionPairLongShortLongLong,
        StockOptionPairShortShortLongLong,
        StockOptionPairShortLongShortShort,
        StockOptionPairLongShortShortShort,
        StockOptionPairShortShortShortLong,
        StockOptionPairLongLongShortLong,
        StockOptionPairLongLongLongShort,
        StockOptionPairShortLongLongLong,
        StockOptionPairLongLongLongLong,
        StockOptionPairShortShortShortShort,

        /// <summary>
        /// From here on, the part before the underscore is the group and the part after it is the
        /// strategy; Diagonal_BullputSpread is BullputSpread in group Diagonal.
        /// </summary>
        Vertical_BullcallSpread,
        Vertical_BearcallSpread,
        Vertical_BullputSpread,
        Vertical_BearputSpread,
        Straddle_LongStraddle,
        Straddle_ShortStraddle,
        Diagonal_BullcallSpread,
        Diagonal_BearputSpread,
        Diagonal_BullputSpread,
        Box_LongBox,
        Covered_BuyWriteCovered,
        Covered_SellWriteCovered,
        ButterflyIronCondor_IronCondor,
        ButterflyIronCondor_IronButterfly,
        ButterflyIronCondor_IronButterflyReversed,
        ButterflyIronCondor_IronCondorReversed,
        Butterfly_CallButterfly,
        Butterfly_PutButterfly,
        Other_RiskReversal,
        PairsTrading_Desynthetic,
        PairsTrading_Synthetic,
    }
}
