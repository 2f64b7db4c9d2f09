/*
 * Translates a PairType into the Strategy used for multi-leg orders, then picks which option side
 * a strategy starts from, falling back to the caller's requested side for strategies it does not
 * fix. ToStrategy can return null, so callers must handle unmapped pairs before calling
 * ToStartDirection or IsSingleLeg.
 */
using BaseUtils.MultiLeg;
using RalvoLio.FixAPI.Enums;

namespace RalvoLio.DataClient.Options
{
    public static class StrategyExtensions
    {
        /// <summary>
        /// Several PairType values collapse to one Strategy; for example all four vertical spreads
        /// give Strategy.Spread, and both covered variants give Strategy.Covered.
        /// </summary>
        public static Strategy? ToStrategy(this PairType pair)
        {
            switch (pair)
            {
                case PairType.Vertical_BullcallSpread:
                case PairType.Vertical_BearcallSpread:
                case PairType.Vertical_BullputSpread:
                case PairType.Vertical_BearputSpread:
                    return Strategy.Spread;
                case PairType.Straddle_LongStraddle:
                    return Strategy.Straddle;
                case PairType.Diagonal_BullcallSpread:
                    return Strategy.DiagonalCall;
                case PairType.Box_LongBox:
                    return Strategy.Box;
                case PairType.Diagonal_BearputSpread:
                case PairType.Diagonal_BullputSpread:
                    return Strategy.DiagonalPut;
                case PairType.Covered_BuyWriteCovered:
                case PairType.Covered_SellWriteCovered:
                    return Strategy.Covered;
                case PairType.ButterflyIronCondor_IronCondor:
                    return Strategy.BullCall;
                case PairType.ButterflyIronCondor_IronButterfly:
                    return Strategy.BullPut;
                case PairType.Butterfly_CallButterfly:
                case PairType.Butterfly_PutButterfly:
                case PairType.ButterflyIronCondor_IronButterflyReversed:
                case PairType.ButterflyIronCondor_IronCondorReversed:
                    return Strategy.Butterfly;
                case PairType.Other_RiskReversal:
                case PairType.Straddle_ShortStraddle:
                    return Strategy.RiskReversal;
                case PairType.PairsTrading_Desynthetic:
                case PairType.PairsTrading_Synthetic:
                    return Strategy.Collar;
                // Any PairType not listed above gives null rather than a guessed strategy, so a
                // new pair type needs its own case here.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Straddle always starts from Put, and DiagonalCall, Box, BullCall, BullPut and Collar
        /// always start from Call, whatever is requested; for example Spread with Put requested
        /// returns Put, while Box with Put requested returns Call.
        /// </summary>
        public static FixPutCall ToStartDirection(this Strategy strategy, FixPutCall requestedDirection)
        {
            switch (strategy)
            {
                case Strategy.Straddle:
                    return FixPutCall.Put;
                case Strategy.DiagonalCall:
                case Strategy.Box:
                    return FixPutCall.Call;
                case Strategy.BullCall:
                    return FixPutCall.Call;
                case Strategy.BullPut:
                    return FixPutCall.Call;
                case Strategy.Collar:
                    return FixPutCall.Call;
                // Strategies with no fixed side, such as Spread, Butterfly or SingleLeg, keep the
                // caller's direction.
                default:
                    return requestedDirection;
            }
        }

        /// <summary>
        /// Whether the strategy is an order of one leg.
        /// </summary>
        public static bool IsSingleLeg(this Strategy strategy) => strategy == Strategy.SingleLeg;
    }
}
