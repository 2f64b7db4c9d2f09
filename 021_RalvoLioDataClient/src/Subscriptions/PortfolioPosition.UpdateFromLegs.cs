/*
 * Rolls the figures of a multi-leg position's legs up into the combined position's own fields.
 * UpdateFromLegs first walks every non-null leg, summing profit and loss, values and prices,
 * counting the definition's leg ratios, and keeping the smallest share counts. Each leg is read
 * between its own BeginUpdate and EndUpdate. When the leg count equals the definition's LegCount,
 * a switch on the definition's PairType derives prices, bid and ask, Greeks, share count,
 * exposure, market value and day change, mostly as signed combinations of the legs sorted by
 * strike. Exceptions in that switch are logged and the update goes on, all inside this position's
 * own BeginUpdate and EndUpdate pair.
 */
using BaseUtils;
using BaseUtils.MultiLeg;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.Models;
using Models = RalvoLio.Models;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Subscriptions;
using System;
using System.Linq;
using BaseUtils.Markets;

namespace RalvoLio.DataClient.Subscriptions
{
    public partial class PortfolioPosition : PortfolioPositionLeg
    {
        /// <summary>
        /// Needs both Legs and _mLegDefinition. Combination fields depend on PairType, and on the
        /// legs matching the expected sides, put or call types and count. Fields a branch does not
        /// assign keep their earlier values.
        /// </summary>
        protected internal void UpdateFromLegs()
        {
            // Returning here, before BeginUpdate, leaves every field of the position exactly as it
            // was.
            if (Legs == null) return;         
            if (_mLegDefinition == null) return;
            try
            {
                // Paired with EndUpdate in the outer finally, so the call is matched even when a
                // step below throws an exception that is not caught.
                BeginUpdate();
                decimal dayUnrealized = 0.0m;
                decimal dayRealized = 0.0m;
                decimal unrealized = 0.0m;
                decimal realized = 0.0m;
                decimal valueIn = 0.0m;
                decimal valueOut = 0.0m;
                decimal priceIn = 0.0m;
                decimal priceOut = 0.0m;
                decimal priceClose = 0.0m;
                // Both share counts start at the largest decimal so that the first leg's value
                // always wins the Math.Min below. If there are no non-null legs, SharesIn and
                // SharesOut are set to decimal.MaxValue.
                decimal shIn = decimal.MaxValue;
                decimal shOut = decimal.MaxValue;
                // Sum of the absolute LegQty of the definition legs that match a position leg. It
                // is the divisor for PriceIn and PriceOut after the switch.
                decimal totalLegQty = 0;

                // Null entries are skipped but still count toward Legs.Count, which is compared
                // with LegCount further down.
                for (int idx = 0; idx < Legs.Count; idx++)
                {
                    IPortfolioPositionLeg ppLeg = Legs[idx];
                    if (ppLeg != null)
                    {
                        try
                        {
                            // Each leg is read between its own BeginUpdate and EndUpdate. The
                            // finally guarantees the EndUpdate even if reading a property throws.
                            ppLeg.BeginUpdate();
                            // The definition leg is found by comparing its Symbol with the
                            // position leg's TradedSym. If several definition legs share a symbol,
                            // the first one is used. If none match, mlegLeg is null.
                            var mlegLeg = _mLegDefinition.Legs.FirstOrDefault(l => l.Symbol == ppLeg.TradedSym);
                            // A leg with no matching definition leg adds 0 here but still adds its
                            // prices to the sums. A short leg with LegQty -2 adds 2, because the
                            // ratio is taken as an absolute value.
                            totalLegQty += Math.Abs(mlegLeg?.LegQty ?? 0);
                            dayUnrealized += ppLeg.DayUnrealized;
                            dayRealized += ppLeg.DayRealized;
                            unrealized += ppLeg.Unrealized;
                            realized += ppLeg.Realized;
                            valueIn += ppLeg.ValueIn;
                            valueOut += ppLeg.ValueOut;
                            priceIn += ppLeg.PriceIn;
                            priceOut += ppLeg.PriceOut;
                            priceClose += ppLeg.PriceClose;
                            // The combination holds only as many units as its smallest leg. For
                            // example, legs with SharesIn 100 and 200 give a SharesIn of 100.
                            shIn = Math.Min(ppLeg.SharesIn, shIn);
                            shOut = Math.Min(ppLeg.SharesOut, shOut);
                        }
                        finally
                        {
                            ppLeg.EndUpdate();
                        }
                    }
                }

                // Written whether or not the leg count matches the definition.
                SharesIn = shIn;
                SharesOut = shOut;

                // The combination fields are derived only when every leg of the definition is
                // present. A partly filled or partly loaded position goes to the else branch
                // instead.
                if (Legs.Count == _mLegDefinition.LegCount)
                {
                    // ValueIn and ValueOut are written only here. On a count mismatch they keep
                    // whatever they held before.
                    ValueIn = valueIn;
                    ValueOut = valueOut;

                    // Sorted ascending by strike. Nulls come before any value, and legs with equal
                    // strikes keep their Legs order. Index 0 is therefore the lowest strike in
                    // every case that uses orderedLegs.
                    var orderedLegs = Legs.OrderBy(l => l.PriceStrike).ToList();

                    // Any exception in the switch, such as First finding no matching leg, a
                    // missing index or a null strike read with .Value, is logged by the catch
                    // below. Fields assigned before the throw keep their new values.
                    try
                    {
                        switch (_mLegDefinition.PairType)
                        {
                            // Needs one STK leg and one OPT CALL leg. If either is missing, the
                            // first First call throws before any field in this case is set.
                            case BaseUtils.MultiLeg.PairType.CoveredCall:
                                {
                                    // Average price is the distance between the stock's and the
                                    // call's average prices.
                                    PriceAvg = Math.Abs(Legs.First(l => l.SecurityType == SecurityType.STK).PriceAvg - Legs.First(l => l.SecurityType == SecurityType.OPT && l.PutCall == RalvoLio.FixAPI.Enums.FixPutCall.CALL).PriceAvg);

                                    // Each leg's last price is signed by its own side, with BUY as
                                    // plus and otherwise minus. For example, a bought stock at
                                    // 50.00 and a sold call at 2.00 give 48.00. A leg with a null
                                    // LastPrice makes the product null and so adds 0.
                                    LastPrice = Math.Abs(Legs.Sum(l => (l.LastPrice * (l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.BUY ? 1.0m : -1.0m)) ?? 0.0m));

                                    // PrevClose is a nullable double, so the leg closes are
                                    // subtracted as doubles. A missing close counts as 0.
                                    PrevClose = Math.Abs((Legs.First(l => l.SecurityType == SecurityType.STK).PrevClose ?? 0.0) - (Legs.First(l => l.SecurityType == SecurityType.OPT && l.PutCall == RalvoLio.FixAPI.Enums.FixPutCall.CALL).PrevClose ?? 0.0));

                                    // Bid pairs the stock's bid with the call's ask, and Ask pairs
                                    // the call's bid with the stock's ask. Both are taken as
                                    // absolute values.
                                    Bid = Math.Abs(Legs.First(l => l.SecurityType == SecurityType.STK).Bid - Legs.First(l => l.SecurityType == SecurityType.OPT && l.PutCall == RalvoLio.FixAPI.Enums.FixPutCall.CALL).Ask);
                                    Ask = Math.Abs(Legs.First(l => l.SecurityType == SecurityType.OPT && l.PutCall == RalvoLio.FixAPI.Enums.FixPutCall.CALL).Bid - Legs.First(l => l.SecurityType == SecurityType.STK).Ask);

                                    // Greeks are cleared instead of combined for this pair type.
                                    Delta = null;
                                    Rho = null;
                                    Theta = null;
                                    Vega = null;
                                    Gamma = null;

                                    // The size comes from the option's quantity and the sign from
                                    // the stock's quantity. For example, option Qty -1 and stock
                                    // Qty 100 give 1, a short stock gives -1, and no STK leg gives
                                    // 0.
                                    Shares = Math.Abs(Legs.FirstOrDefault(l => l.SecurityType == SecurityType.OPT)?.Qty ?? 0) * Math.Sign(Legs.FirstOrDefault(l => l.SecurityType == SecurityType.STK)?.Qty ?? 0);

                                    // With Shares 1 and Bid 48.00, Exposure is 100 × 1 × 48.00 =
                                    // 4800.
                                    Exposure = Math.Abs(100.0m * Shares * Bid);

                                    // Subtracts the option's absolute market value from the
                                    // stock's absolute market value.
                                    MarketValue = Math.Abs(Legs.First(l => l.SecurityType == SecurityType.STK).MarketValue) - Math.Abs(Legs.First(l => l.SecurityType == SecurityType.OPT).MarketValue);

                                    // Measured from Bid rather than LastPrice. For example, Bid
                                    // 48.00 and PrevClose 47.50 give a DayChange of 0.5.
                                    DayChange = (double)Bid - (PrevClose ?? 0.0);
                                    // The percentage divides DayChange by PrevClose through
                                    // MathUtils.SafeDiv and scales the result by 100. It is 0 when
                                    // PrevClose is null. Every branch below uses the same form.
                                    DayChangePct = PrevClose != null ? (decimal)MathUtils.SafeDiv(DayChange, PrevClose.Value) * 100.0m : 0.0m;
                                }
                                break;

                            // Only LastPrice, Shares and the Greeks are set. PriceAvg, PrevClose,
                            // Bid, Ask, Exposure, MarketValue and the day change keep earlier
                            // values.
                            case BaseUtils.MultiLeg.PairType.Straddle:
                                // An unsigned sum of every leg's last price, with null prices
                                // counted as 0.
                                LastPrice = Math.Abs(Legs.Sum(l => l.LastPrice ?? 0.0m));

                                // Takes the first OPT leg's Qty with its sign. It is 0 when there
                                // is no option leg.
                                Shares = Legs.FirstOrDefault(l => l.SecurityType == SecurityType.OPT)?.Qty ?? 0;

                                Delta = null;
                                Rho = null;
                                Theta = null;
                                Vega = null;
                                Gamma = null;
                                break;

                            // Prices are the bought leg minus the sold leg, while quotes and
                            // Greeks are read by strike order.
                            case BaseUtils.MultiLeg.PairType.VerticalSpread:
                                {
                                    PriceAvg = Math.Abs(Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.BUY).PriceAvg - Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL).PriceAvg);

                                    LastPrice = Math.Abs((Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.BUY).LastPrice ?? 0.0m) - (Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL).LastPrice ?? 0.0m));

                                    PrevClose = Math.Abs((Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.BUY).PrevClose ?? 0.0) - (Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL).PrevClose ?? 0.0));

                                    // Bid is the lowest strike's bid against the highest strike's
                                    // ask. For example, 3.00 and 1.20 give 1.80. Ask reverses the
                                    // roles.
                                    Bid = Math.Abs(orderedLegs.First().Bid - orderedLegs.Last().Ask);
                                    Ask = Math.Abs(orderedLegs.Last().Bid - orderedLegs.First().Ask);

                                    // Greeks are the lowest strike minus the highest, with missing
                                    // values as 0, so after this case they are never null.
                                    Delta = (orderedLegs.First().Delta ?? 0) - (orderedLegs.Last().Delta ?? 0);
                                    Rho = (orderedLegs.First().Rho ?? 0) - (orderedLegs.Last().Rho ?? 0);
                                    Theta = (orderedLegs.First().Theta ?? 0) - (orderedLegs.Last().Theta ?? 0);
                                    Vega = (orderedLegs.First().Vega ?? 0) - (orderedLegs.Last().Vega ?? 0);
                                    Gamma = (orderedLegs.First().Gamma ?? 0) - (orderedLegs.Last().Gamma ?? 0);

                                    // The magnitude comes from the lowest-strike leg and the sign
                                    // from this position's own Side, so a SELL position gets a
                                    // negative Shares.
                                    Shares = Math.Abs(orderedLegs[0].Shares) * (Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL ? -1.0m : 1.0m);
                                    // Both legs must be calls. For other legs, First throws after
                                    // the fields above are already written, and Exposure and
                                    // MarketValue keep their earlier values.
                                    var longLeg = Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.BUY && l.PutCall == RalvoLio.FixAPI.Enums.FixPutCall.CALL);
                                    var shortLeg = Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL && l.PutCall == RalvoLio.FixAPI.Enums.FixPutCall.CALL);
                                    // Strike width minus the net quote of the two legs. For
                                    // example, strikes 100 and 105, Shares 1, short ask 1.20 and
                                    // long bid 3.00 give 500 - |120 - 300| = 320.
                                    Exposure = Math.Abs(100.0m * Shares * ((orderedLegs[1].PriceStrike ?? 0.0m) - (orderedLegs[0].PriceStrike ?? 0.0m))) - Math.Abs(100.0m * Shares * shortLeg.Ask - 100.0m * Shares * longLeg.Bid);

                                    MarketValue = longLeg.MarketValue + shortLeg.MarketValue;

                                    // Previous close minus last price, the reverse of the
                                    // LongSpread case.
                                    DayChange = (PrevClose ?? 0.0) - (double)(LastPrice ?? 0.0m);
                                    DayChangePct = PrevClose != null ? (decimal)MathUtils.SafeDiv(DayChange, PrevClose.Value) * 100.0m : 0.0m;
                                }

                                break;

                            // Prices, quotes, Greeks and Shares follow the same formulas as
                            // VerticalSpread. Only Exposure and the direction of DayChange differ.
                            case BaseUtils.MultiLeg.PairType.LongSpread:
                                {
                                    PriceAvg = Math.Abs(Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.BUY).PriceAvg - Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL).PriceAvg);

                                    LastPrice = Math.Abs((Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.BUY).LastPrice ?? 0.0m) - (Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL).LastPrice ?? 0.0m));

                                    PrevClose = Math.Abs((Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.BUY).PrevClose ?? 0.0) - (Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL).PrevClose ?? 0.0));

                                    Bid = Math.Abs(orderedLegs.First().Bid - orderedLegs.Last().Ask);
                                    Ask = Math.Abs(orderedLegs.Last().Bid - orderedLegs.First().Ask);

                                    Delta = (orderedLegs.First().Delta ?? 0) - (orderedLegs.Last().Delta ?? 0);
                                    Rho = (orderedLegs.First().Rho ?? 0) - (orderedLegs.Last().Rho ?? 0);
                                    Theta = (orderedLegs.First().Theta ?? 0) - (orderedLegs.Last().Theta ?? 0);
                                    Vega = (orderedLegs.First().Vega ?? 0) - (orderedLegs.Last().Vega ?? 0);
                                    Gamma = (orderedLegs.First().Gamma ?? 0) - (orderedLegs.Last().Gamma ?? 0);

                                    Shares = Math.Abs(orderedLegs[0].Shares) * (Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL ? -1.0m : 1.0m);
                                    var longLeg = Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.BUY && l.PutCall == RalvoLio.FixAPI.Enums.FixPutCall.CALL);
                                    var shortLeg = Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL && l.PutCall == RalvoLio.FixAPI.Enums.FixPutCall.CALL);
                                    // Uses only the net quote, with no strike width. For example,
                                    // long bid 3.00, short ask 1.20 and Shares 1 give |300 - 120|
                                    // = 180.
                                    Exposure = Math.Abs(100.0m * Shares * longLeg.Bid - 100.0m * Shares * shortLeg.Ask);

                                    MarketValue = longLeg.MarketValue + shortLeg.MarketValue;

                                    // Last price minus previous close, so a rise in the spread's
                                    // price shows as a positive change.
                                    DayChange = (double)(LastPrice ?? 0.0m) - (PrevClose ?? 0.0);
                                    DayChangePct = PrevClose != null ? (decimal)MathUtils.SafeDiv(DayChange, PrevClose.Value) * 100.0m : 0.0m;
                                }
                                break;

                            // Expects put legs. Quotes and Greeks are mirrored from
                            // VerticalSpread, reading the highest strike first.
                            case BaseUtils.MultiLeg.PairType.ShortSpread:
                                {
                                    PriceAvg = Math.Abs(Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.BUY).PriceAvg - Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL).PriceAvg);

                                    LastPrice = Math.Abs((Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.BUY).LastPrice ?? 0.0m) - (Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL).LastPrice ?? 0.0m));

                                    PrevClose = Math.Abs((Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.BUY).PrevClose ?? 0.0) - (Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL).PrevClose ?? 0.0));

                                    // Bid is the highest strike's bid against the lowest strike's
                                    // ask. Ask reverses the roles.
                                    Bid = Math.Abs(orderedLegs.Last().Bid - orderedLegs.First().Ask);
                                    Ask = Math.Abs(orderedLegs.First().Bid - orderedLegs.Last().Ask);

                                    // Greeks are the highest strike minus the lowest, with missing
                                    // values as 0.
                                    Delta = (orderedLegs.Last().Delta ?? 0) - (orderedLegs.First().Delta ?? 0);
                                    Rho = (orderedLegs.Last().Rho ?? 0) - (orderedLegs.First().Rho ?? 0);
                                    Theta = (orderedLegs.Last().Theta ?? 0) - (orderedLegs.First().Theta ?? 0);
                                    Vega = (orderedLegs.Last().Vega ?? 0) - (orderedLegs.First().Vega ?? 0);
                                    Gamma = (orderedLegs.Last().Gamma ?? 0) - (orderedLegs.First().Gamma ?? 0);
                                    
                                    Shares = Math.Abs(orderedLegs[0].Shares) * (Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL ? -1.0m : 1.0m);
                                    // Both legs must be puts. Otherwise First throws, and the
                                    // fields set above keep their new values.
                                    var longLeg = Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.BUY && l.PutCall == RalvoLio.FixAPI.Enums.FixPutCall.PUT);
                                    var shortLeg = Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL && l.PutCall == RalvoLio.FixAPI.Enums.FixPutCall.PUT);
                                    // Uses the same strike-width-minus-net-quote formula as
                                    // VerticalSpread, applied here to the put legs.
                                    Exposure = Math.Abs(100.0m * Shares * ((orderedLegs[1].PriceStrike ?? 0.0m) - (orderedLegs[0].PriceStrike ?? 0.0m))) - Math.Abs(100.0m * Shares * shortLeg.Ask - 100.0m * Shares * longLeg.Bid);

                                    MarketValue = longLeg.MarketValue + shortLeg.MarketValue;

                                    // Previous close minus last price.
                                    DayChange = (PrevClose ?? 0.0) - (double)(LastPrice ?? 0.0m);
                                    DayChangePct = PrevClose != null ? (decimal)MathUtils.SafeDiv(DayChange, PrevClose.Value) * 100.0m : 0.0m;
                                }

                                break;

                            // Quotes and Greeks use the ShortSpread orientation, highest strike
                            // first. Prices are the bought leg minus the sold leg.
                            case BaseUtils.MultiLeg.PairType.RiskReversal:
                                {
                                    PriceAvg = Math.Abs(Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.BUY).PriceAvg - Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL).PriceAvg);

                                    LastPrice = Math.Abs((Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.BUY).LastPrice ?? 0.0m) - (Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL).LastPrice ?? 0.0m));

                                    PrevClose = Math.Abs((Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.BUY).PrevClose ?? 0.0) - (Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL).PrevClose ?? 0.0));

                                    Bid = Math.Abs(orderedLegs.Last().Bid - orderedLegs.First().Ask);

                                    Ask = Math.Abs(orderedLegs.First().Bid - orderedLegs.Last().Ask);

                                    // Greeks are the highest strike minus the lowest, with missing
                                    // values as 0.
                                    Delta = (orderedLegs.Last().Delta ?? 0.0m) - (orderedLegs.First().Delta ?? 0.0m);
                                    Rho = (orderedLegs.Last().Rho ?? 0.0m) - (orderedLegs.First().Rho ?? 0.0m);
                                    Theta = (orderedLegs.Last().Theta ?? 0.0m) - (orderedLegs.First().Theta ?? 0.0m);
                                    Vega = (orderedLegs.Last().Vega ?? 0.0m) - (orderedLegs.First().Vega ?? 0.0m);
                                    Gamma = (orderedLegs.Last().Gamma ?? 0.0m) - (orderedLegs.First().Gamma ?? 0.0m);

                                    Shares = Math.Abs(orderedLegs[0].Shares) * (Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL ? -1.0m : 1.0m);

                                    // Risk reversal exposure and market value use the bought leg
                                    // and the sold leg.
                                    var putLongLeg = Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.BUY);
                                    var putShortLeg = Legs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL);

                                    // The integer 100 is widened to decimal, so the result matches
                                    // the 100.0m form used in the other cases.
                                    Exposure = Math.Abs(100 * Shares * putLongLeg.Bid - 100 * Shares * putShortLeg.Ask);

                                    MarketValue = putLongLeg.MarketValue + putShortLeg.MarketValue;

                                    // Last price minus previous close.
                                    DayChange = (double)(LastPrice ?? 0.0m) - (PrevClose ?? 0.0);
                                    DayChangePct = PrevClose != null ? (decimal)MathUtils.SafeDiv(DayChange, PrevClose.Value) * 100.0m : 0.0m;
                                }
                                break;

                            // Both pair types share one formula that adds the call and the put
                            // instead of subtracting. The first CALL and first PUT are taken in
                            // Legs order.
                            case BaseUtils.MultiLeg.PairType.LongStraddle:
                            case BaseUtils.MultiLeg.PairType.LongStrangle:
                                {
                                    var callLeg = Legs.First(l => l.PutCall == RalvoLio.FixAPI.Enums.FixPutCall.CALL);
                                    var putLeg = Legs.First(l => l.PutCall == RalvoLio.FixAPI.Enums.FixPutCall.PUT);

                                    // For example, call average 2.00 and put average 1.50 give a
                                    // PriceAvg of 3.50.
                                    PriceAvg = Math.Abs(callLeg.PriceAvg + putLeg.PriceAvg);
                                    LastPrice = Math.Abs((callLeg.LastPrice ?? 0.0m) + (putLeg.LastPrice ?? 0.0m));
                                    PrevClose = Math.Abs((callLeg.PrevClose ?? 0.0) + (putLeg.PrevClose ?? 0.0));

                                    Bid = Math.Abs(callLeg.Bid + putLeg.Bid);
                                    Ask = Math.Abs(callLeg.Ask + putLeg.Ask);

                                    // Greeks are the plain sum of the two legs, with missing
                                    // values as 0.
                                    Delta = (callLeg.Delta ?? 0.0m) + (putLeg.Delta ?? 0.0m);
                                    Rho = (callLeg.Rho ?? 0.0m) + (putLeg.Rho ?? 0.0m);
                                    Theta = (callLeg.Theta ?? 0.0m) + (putLeg.Theta ?? 0.0m);
                                    Vega = (callLeg.Vega ?? 0.0m) + (putLeg.Vega ?? 0.0m);
                                    Gamma = (callLeg.Gamma ?? 0.0m) + (putLeg.Gamma ?? 0.0m);

                                    // Taken from the lowest-strike leg with its own sign. There is
                                    // no adjustment for Side.
                                    Shares = orderedLegs[0].Shares;

                                    // For example, call bid 2.00, put bid 1.50 and Shares 1 give
                                    // 100 × 1 × 3.50 = 350.
                                    Exposure = Math.Abs(100.0m * Shares * (callLeg.Bid + putLeg.Bid));

                                    MarketValue = Legs.Sum(l => l.MarketValue);

                                    // Measured from Bid, as in the CoveredCall case.
                                    DayChange = (double)Bid - (PrevClose ?? 0.0);
                                    DayChangePct = PrevClose != null ? (decimal)MathUtils.SafeDiv(DayChange, PrevClose.Value) * 100.0m : 0.0m;
                                }
                                break;

                            // Prices, quotes, Greeks, Shares and MarketValue match the long
                            // straddle case. Exposure and DayChange differ.
                            case BaseUtils.MultiLeg.PairType.ShortStraddle:
                            case BaseUtils.MultiLeg.PairType.ShortStrangle:
                                {
                                    var callLeg = Legs.First(l => l.PutCall == RalvoLio.FixAPI.Enums.FixPutCall.CALL);
                                    var putLeg = Legs.First(l => l.PutCall == RalvoLio.FixAPI.Enums.FixPutCall.PUT);

                                    PriceAvg = Math.Abs(callLeg.PriceAvg + putLeg.PriceAvg);
                                    LastPrice = Math.Abs((callLeg.LastPrice ?? 0.0m) + (putLeg.LastPrice ?? 0.0m));
                                    PrevClose = Math.Abs((callLeg.PrevClose ?? 0.0) + (putLeg.PrevClose ?? 0.0));

                                    Bid = Math.Abs(callLeg.Bid + putLeg.Bid);
                                    Ask = Math.Abs(callLeg.Ask + putLeg.Ask);

                                    Delta = (callLeg.Delta ?? 0.0m) + (putLeg.Delta ?? 0.0m);
                                    Rho = (callLeg.Rho ?? 0.0m) + (putLeg.Rho ?? 0.0m);
                                    Theta = (callLeg.Theta ?? 0.0m) + (putLeg.Theta ?? 0.0m);
                                    Vega = (callLeg.Vega ?? 0.0m) + (putLeg.Vega ?? 0.0m);
                                    Gamma = (callLeg.Gamma ?? 0.0m) + (putLeg.Gamma ?? 0.0m);

                                    Shares = orderedLegs[0].Shares;

                                    // Set to the largest decimal value instead of a computed
                                    // figure.
                                    Exposure = decimal.MaxValue;

                                    MarketValue = Legs.Sum(l => l.MarketValue);

                                    // Previous close minus Ask. This is measured from the ask
                                    // rather than the last price.
                                    DayChange = (PrevClose ?? 0.0) - (double)Ask;
                                    DayChangePct = PrevClose != null ? (decimal)MathUtils.SafeDiv(DayChange, PrevClose.Value) * 100.0m : 0.0m;
                                }
                                break;

                            // Needs at least four legs sorted by strike. With fewer,
                            // orderedLegs[3] throws and the catch logs it.
                            case BaseUtils.MultiLeg.PairType.Condor:
                            case BaseUtils.MultiLeg.PairType.IronCondor:
                                // The outer legs 0 and 3 count as plus and the inner legs 1 and 2
                                // as minus. For example, averages 1.00, 2.00, 2.50 and 1.20 give
                                // |1.00 - 2.00 - 2.50 + 1.20| = 2.30.
                                PriceAvg = Math.Abs(orderedLegs[0].PriceAvg - orderedLegs[1].PriceAvg - orderedLegs[2].PriceAvg + orderedLegs[3].PriceAvg);

                                LastPrice = Math.Abs((orderedLegs[0].LastPrice ?? 0.0m) - (orderedLegs[1].LastPrice ?? 0.0m) - (orderedLegs[2].LastPrice ?? 0.0m) + (orderedLegs[3].LastPrice ?? 0.0m));

                                PrevClose = Math.Abs((orderedLegs[0].PrevClose ?? 0.0) - (orderedLegs[1].PrevClose ?? 0.0) - (orderedLegs[2].PrevClose ?? 0.0) + (orderedLegs[3].PrevClose ?? 0.0));

                                // Bid is the inner bids less the outer asks, and Ask is the inner
                                // asks less the outer bids.
                                Bid = Math.Abs(orderedLegs[1].Bid + orderedLegs[2].Bid - orderedLegs[0].Ask - orderedLegs[3].Ask);
                                Ask = Math.Abs(orderedLegs[1].Ask + orderedLegs[2].Ask - orderedLegs[0].Bid - orderedLegs[3].Bid);

                                // Greeks are the inner legs minus the outer legs, with missing
                                // values as 0.
                                Delta = (orderedLegs[1].Delta ?? 0.0m) + (orderedLegs[2].Delta ?? 0.0m) - (orderedLegs[0].Delta ?? 0.0m) - (orderedLegs[3].Delta ?? 0.0m);
                                Rho = (orderedLegs[1].Rho ?? 0.0m) + (orderedLegs[2].Rho ?? 0.0m) - (orderedLegs[0].Rho ?? 0.0m) - (orderedLegs[3].Rho ?? 0.0m);
                                Theta = (orderedLegs[1].Theta ?? 0.0m) + (orderedLegs[2].Theta ?? 0.0m) - (orderedLegs[0].Theta ?? 0.0m) - (orderedLegs[3].Theta ?? 0.0m);
                                Vega = (orderedLegs[1].Vega ?? 0.0m) + (orderedLegs[2].Vega ?? 0.0m) - (orderedLegs[0].Vega ?? 0.0m) - (orderedLegs[3].Vega ?? 0.0m);
                                Gamma = (orderedLegs[1].Gamma ?? 0.0m) + (orderedLegs[2].Gamma ?? 0.0m) - (orderedLegs[0].Gamma ?? 0.0m) - (orderedLegs[3].Gamma ?? 0.0m);

                                // Always zero or negative, whatever this position's Side is.
                                Shares = -1.0m * Math.Abs(orderedLegs[0].Shares);
                                // Assigned before Exposure because Exposure adds it.
                                MarketValue = Legs.Sum(l => l.MarketValue);
                                // First and Last run over Legs in its own order, not by strike,
                                // and a null strike throws. For example, put strikes 90 and 95,
                                // call strikes 105 and 110, Shares -1 and MarketValue -150 give (5
                                // + 5) × 100 × 1 - 150 = 850.
                                Exposure = (Math.Abs(Legs.First(l => l.PutCall == RalvoLio.FixAPI.Enums.FixPutCall.PUT).PriceStrike!.Value - Legs.Last(l => l.PutCall == RalvoLio.FixAPI.Enums.FixPutCall.PUT).PriceStrike!.Value) + Math.Abs(Legs.First(l => l.PutCall == RalvoLio.FixAPI.Enums.FixPutCall.CALL).PriceStrike!.Value - Legs.Last(l => l.PutCall == RalvoLio.FixAPI.Enums.FixPutCall.CALL).PriceStrike!.Value)) * 100.0m * Math.Abs(Shares) + MarketValue;

                                // Previous close minus Ask, as in the short straddle case.
                                DayChange = (PrevClose ?? 0.0) - (double)Ask;
                                DayChangePct = PrevClose != null ? (decimal)MathUtils.SafeDiv(DayChange, PrevClose.Value) * 100.0m : 0.0m;
                                break;

                            // Needs three legs sorted by strike. The price fields weight the
                            // lowest and highest BUY legs by +1 and the lowest SELL leg by -2.
                            case BaseUtils.MultiLeg.PairType.RatioBackspread:
                                // For example, averages 5.00 for the first buy, 2.50 for the sell
                                // and 1.00 for the last buy give |5.00 - 5.00 + 1.00| = 1.00.
                                PriceAvg = Math.Abs(orderedLegs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.BUY).PriceAvg - 2.0m * orderedLegs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL).PriceAvg + orderedLegs.Last(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.BUY).PriceAvg);
                                LastPrice = Math.Abs((orderedLegs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.BUY).LastPrice ?? 0.0m) - 2.0m * (orderedLegs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL).LastPrice ?? 0.0m) + (orderedLegs.Last(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.BUY).LastPrice ?? 0.0m));
                                PrevClose = Math.Abs((orderedLegs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.BUY).PrevClose ?? 0.0) - 2 * (orderedLegs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL).PrevClose ?? 0.0) + (orderedLegs.Last(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.BUY).PrevClose ?? 0.0));

                                // Quotes, Greeks and Exposure use fixed positions 0, 1 and 2 in
                                // strike order, with the middle leg weighted by 2.
                                Bid = Math.Abs(orderedLegs[0].Bid - 2.0m * orderedLegs[1].Ask + orderedLegs[2].Bid);
                                Ask = Math.Abs(2.0m * orderedLegs[1].Bid - orderedLegs[0].Ask - orderedLegs[2].Ask);

                                Delta = (orderedLegs[0].Delta ?? 0.0m) - 2.0m * (orderedLegs[1].Delta ?? 0.0m) + (orderedLegs[2].Delta ?? 0.0m);
                                Rho = (orderedLegs[0].Rho ?? 0.0m) - 2.0m * (orderedLegs[1].Rho ?? 0.0m) + (orderedLegs[2].Rho ?? 0.0m);
                                Theta = (orderedLegs[0].Theta ?? 0.0m) - 2.0m * (orderedLegs[1].Theta ?? 0.0m) + (orderedLegs[2].Theta ?? 0.0m);
                                Vega = (orderedLegs[0].Vega ?? 0.0m) - 2.0m * (orderedLegs[1].Vega ?? 0.0m) + (orderedLegs[2].Vega ?? 0.0m);
                                Gamma = (orderedLegs[0].Gamma ?? 0.0m) - 2.0m * (orderedLegs[1].Gamma ?? 0.0m) + (orderedLegs[2].Gamma ?? 0.0m);

                                // The magnitude comes from the lowest-strike leg, with the sign
                                // taken from Side.
                                Shares = Math.Abs(orderedLegs[0].Shares) * (Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL ? -1.0m : 1.0m);

                                // Exposure is the absolute value of 100 × Shares × (2 × middle bid
                                // - lowest ask - highest ask).
                                Exposure = Math.Abs(100.0m * Shares * (2.0m * orderedLegs[1].Bid - orderedLegs[0].Ask - orderedLegs[2].Ask));

                                MarketValue = Legs.Sum(l => l.MarketValue);

                                // A BUY position counts a rise in last price as a gain. Any other
                                // Side counts a fall as a gain.
                                DayChange = Side == RalvoLio.FixAPI.Enums.FixPositionSide.BUY ? (double)(LastPrice ?? 0.0m) - (PrevClose ?? 0.0) : (PrevClose ?? 0.0) - (double)(LastPrice ?? 0.0m);
                                DayChangePct = PrevClose != null ? (decimal)MathUtils.SafeDiv(DayChange, PrevClose.Value) * 100.0m : 0.0m;
                                break;

                            // Swaps the roles in the price fields: SELL legs are weighted by 1 and
                            // the first BUY leg by 2. The quote, Greek, Shares, Exposure and
                            // DayChange formulas are the same as in RatioBackspread.
                            case BaseUtils.MultiLeg.PairType.RatioBackspread3to2:
                                // The middle term is the lowest-strike BUY leg, doubled, between
                                // the first and last SELL legs by strike.
                                PriceAvg = Math.Abs(orderedLegs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL).PriceAvg - 2.0m * orderedLegs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.BUY).PriceAvg + orderedLegs.Last(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL).PriceAvg);
                                LastPrice = Math.Abs((orderedLegs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL).LastPrice ?? 0.0m) - 2.0m * (orderedLegs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.BUY).LastPrice ?? 0.0m) + (orderedLegs.Last(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL).LastPrice ?? 0.0m));
                                PrevClose = Math.Abs((orderedLegs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL).PrevClose ?? 0.0) - 2 * (orderedLegs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.BUY).PrevClose ?? 0.0) + (orderedLegs.Last(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL).PrevClose ?? 0.0));

                                Bid = Math.Abs(orderedLegs[0].Bid - 2.0m * orderedLegs[1].Ask + orderedLegs[2].Bid);
                                Ask = Math.Abs(2.0m * orderedLegs[1].Bid - orderedLegs[0].Ask - orderedLegs[2].Ask);

                                Delta = (orderedLegs[0].Delta ?? 0.0m) - 2.0m * (orderedLegs[1].Delta ?? 0.0m) + (orderedLegs[2].Delta ?? 0.0m);
                                Rho = (orderedLegs[0].Rho ?? 0.0m) - 2.0m * (orderedLegs[1].Rho ?? 0.0m) + (orderedLegs[2].Rho ?? 0.0m);
                                Theta = (orderedLegs[0].Theta ?? 0.0m) - 2.0m * (orderedLegs[1].Theta ?? 0.0m) + (orderedLegs[2].Theta ?? 0.0m);
                                Vega = (orderedLegs[0].Vega ?? 0.0m) - 2.0m * (orderedLegs[1].Vega ?? 0.0m) + (orderedLegs[2].Vega ?? 0.0m);
                                Gamma = (orderedLegs[0].Gamma ?? 0.0m) - 2.0m * (orderedLegs[1].Gamma ?? 0.0m) + (orderedLegs[2].Gamma ?? 0.0m);

                                Shares = Math.Abs(orderedLegs[0].Shares) * (Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL ? -1.0m : 1.0m);

                                Exposure = Math.Abs(100.0m * Shares * (2.0m * orderedLegs[1].Bid - orderedLegs[0].Ask - orderedLegs[2].Ask));

                                MarketValue = Legs.Sum(l => l.MarketValue);

                                DayChange = Side == RalvoLio.FixAPI.Enums.FixPositionSide.BUY ? (double)(LastPrice ?? 0.0m) - (PrevClose ?? 0.0) : (PrevClose ?? 0.0) - (double)(LastPrice ?? 0.0m);
                                DayChangePct = PrevClose != null ? (decimal)MathUtils.SafeDiv(DayChange, PrevClose.Value) * 100.0m : 0.0m;

                                break;

                            // Needs four legs sorted by strike. The end legs 0 and 3 count as plus
                            // and the middle legs 1 and 2 as minus.
                            case BaseUtils.MultiLeg.PairType.RatioSpread1by2:
                            case BaseUtils.MultiLeg.PairType.RatioSpread1by3:
                                {
                                    // Legs are chosen here by side, with the first and last BUY
                                    // and the first and last SELL by strike. The lines below use
                                    // fixed indices instead.
                                    PriceAvg = Math.Abs(orderedLegs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.BUY).PriceAvg + orderedLegs.Last(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.BUY).PriceAvg - orderedLegs.First(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL).PriceAvg - orderedLegs.Last(l => l.Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL).PriceAvg);

                                    LastPrice = Math.Abs((orderedLegs[0].LastPrice ?? 0.0m) + (orderedLegs[3].LastPrice ?? 0.0m) - (orderedLegs[1].LastPrice ?? 0.0m) - (orderedLegs[2].LastPrice ?? 0.0m));

                                    PrevClose = Math.Abs((orderedLegs[0].PrevClose ?? 0.0) + (orderedLegs[3].PrevClose ?? 0.0) - (orderedLegs[1].PrevClose ?? 0.0) - (orderedLegs[2].PrevClose ?? 0.0));

                                    // Bid is the end bids less the middle asks, and Ask is the
                                    // middle bids less the end asks.
                                    Bid = Math.Abs(orderedLegs[3].Bid - orderedLegs[2].Ask - orderedLegs[1].Ask + orderedLegs[0].Bid);
                                    Ask = Math.Abs(orderedLegs[1].Bid + orderedLegs[2].Bid - orderedLegs[0].Ask - orderedLegs[3].Ask);

                                    // Greeks are the end legs minus the middle legs, with missing
                                    // values as 0.
                                    Delta = (orderedLegs[3].Delta ?? 0.0m) - (orderedLegs[2].Delta ?? 0.0m) - (orderedLegs[1].Delta ?? 0.0m) + (orderedLegs[0].Delta ?? 0.0m);
                                    Rho = (orderedLegs[3].Rho ?? 0.0m) - (orderedLegs[2].Rho ?? 0.0m) - (orderedLegs[1].Rho ?? 0.0m) + (orderedLegs[0].Rho ?? 0.0m);
                                    Theta = (orderedLegs[3].Theta ?? 0.0m) - (orderedLegs[2].Theta ?? 0.0m) - (orderedLegs[1].Theta ?? 0.0m) + (orderedLegs[0].Theta ?? 0.0m);
                                    Vega = (orderedLegs[3].Vega ?? 0.0m) - (orderedLegs[2].Vega ?? 0.0m) - (orderedLegs[1].Vega ?? 0.0m) + (orderedLegs[0].Vega ?? 0.0m);
                                    Gamma = (orderedLegs[3].Gamma ?? 0.0m) - (orderedLegs[2].Gamma ?? 0.0m) - (orderedLegs[1].Gamma ?? 0.0m) + (orderedLegs[0].Gamma ?? 0.0m);

                                    Shares = Math.Abs(orderedLegs[0].Shares) * (Side == RalvoLio.FixAPI.Enums.FixPositionSide.SELL ? -1.0m : 1.0m);

                                    // Only the share factor is made absolute. The bracket keeps
                                    // its sign, so Exposure can be negative. For example, Shares 1
                                    // with middle bids 1.50 and 1.50 and end asks 1.00 and 2.50
                                    // give 100 × -0.50 = -50.
                                    Exposure = Math.Abs(100.0m * Shares) * (orderedLegs[1].Bid + orderedLegs[2].Bid - orderedLegs[0].Ask - orderedLegs[3].Ask);

                                    MarketValue = Legs.Sum(l => l.MarketValue);

                                    // LastPrice was set to a non-null value a few lines up, so
                                    // .Value is readable here. The Side rule is the same as in the
                                    // ratio backspread cases.
                                    DayChange = Side == RalvoLio.FixAPI.Enums.FixPositionSide.BUY ? (double)LastPrice!.Value - (PrevClose ?? 0.0) : (PrevClose ?? 0.0) - (double)LastPrice!.Value;
                                    DayChangePct = PrevClose != null ? (decimal)MathUtils.SafeDiv(DayChange, PrevClose.Value) * 100.0m : 0.0m;
                                }
                                break;

                            // These pair types leave every combination field unchanged. Only the
                            // totals after the switch are written.
                            case BaseUtils.MultiLeg.PairType.Unknown:
                            case BaseUtils.MultiLeg.PairType.MultiLeg:
                            case BaseUtils.MultiLeg.PairType.Unsupported:
                            case BaseUtils.MultiLeg.PairType.All:
                            case BaseUtils.MultiLeg.PairType.Diagonal:
                                break;

                            default:
                                break;
                        }
                    }
                    catch (Exception e)
                    {
                        // Logs the pair type and the comma-joined sides of the legs. The method
                        // then goes on to write the profit and loss and price totals.
                        BaseUtils.Logging.LogError("UpdateFromLegs", $"Legs do not match mLegDefinition {_mLegDefinition.PairType} {string.Join(",", Legs.Select(l => l.Side))}", e.Message);
                    }
                }
                else
                {
                    // On a leg count mismatch, only the quote and average fields are reset.
                    // Greeks, Shares, Exposure, MarketValue and the day change keep their earlier
                    // values.
                    Ask = Decimal.Zero;
                    Bid = Decimal.Zero;
                    LastPrice = null;
                    PriceAvg = 0.0m;
                }

                // These sums are written in every path, whether or not the count matched or the
                // switch threw.
                this.DayUnrealized = dayUnrealized;
                this.DayRealized = dayRealized;
                this.Unrealized = unrealized;
                this.Realized = realized;
                // The summed leg prices are divided by the total absolute leg ratio, giving a
                // price per unit of the combination. For example, with legs of LegQty +1 and -2
                // and PriceIn values summing to 3.00, totalLegQty is 3 and PriceIn is 1.00. This
                // requires at least one leg that matched the definition with a nonzero LegQty.
                // Otherwise the divisor is zero, and PriceIn and PriceOut are set to 0.
                PriceIn = totalLegQty != 0 ? priceIn / totalLegQty : 0.0m;
                PriceOut = totalLegQty != 0 ? priceOut / totalLegQty : 0.0m;
                // Written as a plain sum, unlike PriceIn and PriceOut, which are divided by the
                // leg ratio.
                PriceClose = priceClose;
                // Reads back the Unrealized and Realized values just written, so these lines must
                // stay after them.
                GainLoss = Unrealized + Realized;
                // Gain is taken against the cost of the combination. For example, GainLoss 50,
                // PriceAvg 2.50 and Shares 1 give 50 / 250 × 100 = 20.
                GainLossPct = BaseUtils.MathUtils.SafeDiv(GainLoss, PriceAvg * Math.Abs(Shares) * 100.0m) * 100.0m;
            }
            finally
            {
                // Runs on every path after the early returns, including when an exception outside
                // the switch escapes.
                EndUpdate();
            }
        }
    }
}
