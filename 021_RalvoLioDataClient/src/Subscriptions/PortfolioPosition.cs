/*
 * Represents a portfolio position that can be made of several stock or option legs, each keyed by
 * leg index. The constructor that takes a normalized position creates the leg list and, for most
 * pair types in its multi-leg definition, sets the side or the display symbol. AddOrUpdateLeg and
 * the parameterless UpdateFromL1 recompute the parent through UpdateFromLegs, while a position
 * with no legs falls back to the base class's Level 1 handling. Leg and Level 1 updates sit
 * between BeginUpdate and EndUpdate, and EndUpdate is in a finally block so it runs even if the
 * body throws.
 */
using BaseUtils.Contracts;
using RalvoLio.FixAPI.Enums;
using System.ComponentModel;
using System.Diagnostics;
using BaseUtils.Positions;
using BaseUtils.RiskTimeline;
using BaseUtils.MultiLeg;
using BaseUtils.Markets;
using BaseUtils;
using RalvoLio.DataClient.Options;
using RalvoLio.DataClient.Interfaces;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.OpenOrders.Common;
using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.DataClient.Subscriptions;

[DebuggerDisplay("PortfolioPosition: {Symbol} {Shares} in: {SharesIn} out: {SharesOut}")]
public partial class PortfolioPosition : PortfolioPositionLeg, IPortfolioPosition, IAggregatedLeg, IEqualityComparer<IPortfolioPositionLeg>, IEqualityComparer<IPortfolioPosition>
{
  /// <summary>
  /// The position constructor creates this list with room for four legs. AddOrUpdateLeg needs it to
  /// be non-null, while UpdateFromL1 treats null or empty as a position with a single instrument.
  /// </summary>
  public List<IPortfolioPositionLeg> Legs { get; set; }

  /// <summary>
  /// Taken from the constructor's position. When it is null, Side and SymbolForDisplay keep the
  /// values the base constructor gave them.
  /// </summary>
  private MlegDefinitionOSI _mLegDefinition;

  [Browsable(false)]
  public IPortfolioOrderLegsAggregator? legsAggregator { get; internal set; }

  public PortfolioPosition()
  {
  }

  public PortfolioPosition(IPositionNormalized position) : base(position)
  {
    Legs = new List<IPortfolioPositionLeg>(4);

    _mLegDefinition = position.MlegDefinition;
    if (_mLegDefinition != null)
    {
      // Pair types with an empty case, such as the StockOptionPair combinations and Pair, keep the
      // Side from the base constructor, as does any pair type not listed here.
      switch (_mLegDefinition.PairType)
      {
        case PairType.OptionSpread:
          Side = FixPositionSide.Long;
          break;

        case PairType.OptionSpreadShort:
          Side = FixPositionSide.Short;
          break;

        case PairType.StockOptionPairLongLongLong:
        case PairType.StockOptionPairLongLongShort:
        case PairType.StockOptionPairLongShortShort:
        case PairType.StockOptionPairShortShortShort:
        case PairType.StockOptionPairShortShortLong:
        case PairType.StockOptionPairShortLongLong:
        case PairType.StockOptionPairShortLongLongShort:
        case PairType.StockOptionPairLongShortShortLong:
        case PairType.StockOptionPairLongShortLongLong:
        case PairType.StockOptionPairShortShortLongLong:
        case PairType.StockOptionPairShortLongShortShort:
        case PairType.StockOptionPairLongShortShortShort:
        case PairType.StockOptionPairShortShortShortLong:
        case PairType.StockOptionPairLongLongShortLong:
        case PairType.StockOptionPairLongLongLongShort:
        case PairType.StockOptionPairShortLongLongLong:
        case PairType.StockOptionPairLongLongLongLong:
        case PairType.StockOptionPairShortShortShortShort:
          break;

        // Covered and Other leave Side alone and show the definition's display name instead of the
        // symbol.
        case PairType.Covered:
          SymbolForDisplay = position.MlegDefinition.DisplayName;
          break;

        case PairType.Pair:
          break;

        case PairType.ButterflyCallLong:
          Side = FixPositionSide.Long;
          break;

        case PairType.ButterflyCallShort:
          Side = FixPositionSide.Short;
          break;

        case PairType.ButterflyPutLong:
          Side = FixPositionSide.Long;
          break;

        case PairType.Other:
          SymbolForDisplay = position.MlegDefinition.DisplayName;
          break;
        case PairType.StockCall:
          Side = FixPositionSide.Long;
          break;

        case PairType.StockCallShort:
          Side = FixPositionSide.Short;
          break;

        case PairType.StockPut:
          Side = FixPositionSide.Long;
          break;

        case PairType.StockPutShort:
          Side = FixPositionSide.Short;
          break;

        case PairType.IronCondor:
          Side = FixPositionSide.Short;
          break;

        case PairType.IronButterflyShort:
          Side = FixPositionSide.Short;
          break;

        case PairType.RatioCallSpreadFront:
          Side = FixPositionSide.Long;
          break;

        case PairType.RatioCallSpreadBack:
          Side = FixPositionSide.Short;
          break;

        case PairType.StrangleLongCall:
          Side = FixPositionSide.Long;
          break;

        case PairType.StrangleLongPut:
          Side = FixPositionSide.Short;
          break;
      }
    }
  }

  /// <summary>
  /// Compare unique keys for in account positions
  /// </summary>
  public override int GetHashCode()
  {
    return base.GetHashCode();
  }

  public bool Equals(IPortfolioPosition? x, IPortfolioPosition? y)
  {
    // Uses the base leg comparer, so two aggregated positions are equal exactly when the base rule
    // for legs says so.
    return base.Equals(x, y);
  }

  public int GetHashCode(IPortfolioPosition obj)
  {
    return obj.GetHashCode();
  }

  public void UpdateFromPosition(IPortfolioPosition position)
  {
    base.UpdateFromPosition(position);
  }

  /// update the position only by l1 data (eg on subscription)
  public override void UpdateFromL1(ILevel1DataEx data)
  {
    // With no legs, the base class applies the full Level 1 update. With legs, only the
    // description is copied here, and prices are left to UpdateFromLegs.
    if (Legs == null || Legs.Count == 0)
    {
      base.UpdateFromL1(data);
      return;
    }

    try
    {
      BeginUpdate();

      FullName = data.Description;
    }
    finally
    {
      EndUpdate();
    }
  }

  public void AddOrUpdateLeg(IPositionNormalized position)
  {
    try
    {
      BeginUpdate();

      // Legs are matched by LegIndex, so a repeated index updates the existing leg instead of
      // adding a second one.
      var leg = (PortfolioPositionLeg?)Legs.FirstOrDefault(l => l.LegIndex == position.LegIndex);
      if (leg == null)
      {
        leg = new PortfolioPositionLeg(position) { ParentPosition = this };
        Legs.Add(leg);

        // Values are to be aggregated:
        LastPrice = null;
        // Adding a leg changes the set being aggregated, so these single-instrument values are
        // cleared before UpdateFromLegs runs. PutCall is given the cast value -1 rather than a
        // named member.
        OptionExpirationDate = null;
        PriceStrike = null;
        PutCall = (FixPutCall)(-1);
        PrevClose = null;
        LastTime = null;
        High = null;
        Low = null;
        Delta = null;
        Gamma = null;
        Theta = null;
        Vega = null;
      }
      else
      {
        leg.UpdateFromPosition(position);
      }

      UpdateFromLegs();

      // Shares is assigned after UpdateFromLegs, so the converted parent quantity is the value
      // left in place even if aggregation changed Shares.
      Shares = position.ToParentPositionQty();
    }
    finally
    {
      EndUpdate();
    }
  }

  /// update on every l1 tick
  public void UpdateFromL1()
  {
    UpdateFromLegs();
  }

  private void ComputeUpdatedValues(ILevel1DataEx l1Data)
  {
    var pnl = PnLCalculation.CalculateUnrealizedPnL(l1Data, Shares, PriceAvg, this.IsOvernight());

    var securityType = SecurityType;
    var isOvernight = this.IsOvernight();

    var priceMultiplier = (decimal)l1Data.ContractMultiplier;
    // Example: SharesOut 2 with multiplier 100 gives 200, which becomes -200 for a short position.
    decimal priceExposure = (SharesOut * priceMultiplier);
    if (Side == FixPositionSide.Short)
      priceExposure = -priceExposure;

    Unrealized = pnl.UnrealizedPnL;
    DayUnrealized = pnl.DayUnrealizedPnL;
    Exposure = pnl.Exposure;
    // For overnight positions with PrevClose above zero, DayRealized is (PriceOut - PrevClose)
    // times the exposure; for example, (5 - 4) * -200 = -200. Overnight positions with no positive
    // PrevClose get 0, and intraday positions use Realized.
    DayRealized = isOvernight ? PrevClose != null && PrevClose > 0 ? (PriceOut - (decimal)PrevClose) * priceExposure : 0 : Realized;
    // Options are not scaled by 100 but other types are. For example, GainLoss 50, PriceAvg 10 and
    // Shares -5 give 50 / 50 = 1, so a stock shows 100 and an option shows 1.
    GainLossPct = (securityType == SecurityType.Options ? 1.0m : 100) * MathUtils.SafeDiv(GainLoss, PriceAvg * Math.Abs(Shares));
  }
}
