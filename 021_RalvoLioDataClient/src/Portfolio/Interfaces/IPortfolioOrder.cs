/*
 * Describes a full order as held in the portfolio. It extends IPortfolioOrderLeg and re-declares
 * nearly every leg member, most with `new`, so these declarations hide the leg versions rather
 * than override them. Which declaration a call binds to therefore depends on the static type of
 * the reference. On top of the leg members it adds Legs, the list of individual IPortfolioOrderLeg
 * parts, along with IsOpen. Most members are read-only, except Symbol, TrailStopPrice and
 * TradedSymbol, which keep setters.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using BaseUtils.Markets;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.FixAPI.Enums;

namespace RalvoLio.DataClient.Portfolio.Interfaces
{
    
    public interface IPortfolioOrder : IPortfolioOrderLeg
    {
        #region Portfolio order keys
        DateTime ArrivalTime { get; }
        new string Account { get; }
        new string Symbol { get; set; }
        string UserOrderId { get; }
        string ClientOrderId { get; }
        #endregion
        new string Route { get; }
        new decimal Shares { get; }
        new decimal LeavesQuantity { get; }
        new decimal Executed { get; }
        new decimal LimitPrice { get; }
        new decimal StopPrice { get; }
        /// <summary>
        /// Browsable(false) keeps this member, and the others marked the same way, out of
        /// component-model property grids.
        /// </summary>
        [Browsable(false)]
        new decimal? TrailStopPrice { get; set; }
        new decimal PriceAvg { get; }
        new FixPutCall PutCall { get; }
        new SecurityType SecurityType { get; }
        new FixSide OrderSide { get;}
        /// <summary>
        /// This is get-only here, while IPortfolioOrderLeg declares OrderStatus with a setter. That
        /// setter can only be reached through a leg-typed reference.
        /// </summary>
        new FixOrderStatus OrderStatus { get; }
        new FixTimeInForce TimeInForce { get; }
        new FixOrderType OrderType { get;  }
        #region option information
        new DateTime? OptionExpirationDate { get; }
        new decimal? PriceStrike { get; }
        new FixOpenClose OpenClose { get; }
        new string RootSymbol { get; }
        /// <summary>
        /// The traded symbol can be set, like Symbol, while RootSymbol stays read-only.
        /// </summary>
        new String TradedSymbol { get; set;}
        new decimal? RootSymbolPrice { get;  }
        #endregion
        new decimal Cancelled { get; }
        new decimal MaxDisplayQuantity { get;  }
        #region Additional cryptic info
        new FixAccountType AccountType { get; }
        new FixExecInst ExecutionInstructions { get; }
        new bool IsRangeOrder { get; }
        new string Description { get; } 
        new decimal PegDifference { get; }
        new FixPegOffsetType PegOffsetType { get; }
        #endregion

        string CancelOrderId { get; }

        DateTime Created { get; }

        int DBOrderId { get; }

        new decimal? LastPrice { get; }
        new decimal LastQuantity { get; }
        [Browsable(false)]
        new decimal Close { get; }
        [Browsable(false)]
        new decimal Open { get; }
        [Browsable(false)]
        new decimal High { get; }
        [Browsable(false)]
        new decimal Low { get; }
        [Browsable(false)]
        new decimal Bid { get; }
        [Browsable(false)]
        new decimal Ask { get; }
        new char OptionAttribute { get;}
        new decimal OrdPegDiff { get; }
        new string OrigTrader { get; }
        new decimal ReferencePrice { get;  }
        new long RiskOrderId { get; }
         new string Text { get; }
        new DateTime Updated { get; }
        [Browsable(false)]
        new decimal? Delta { get; }
        [Browsable(false)]
        new decimal? Gamma { get; }
        [Browsable(false)]
        new decimal? Theta { get; }
        [Browsable(false)]
        new decimal? Vega { get; }
        [Browsable(false)]
        new decimal? Rho { get; }
        /// <summary>
        /// Holds the separate legs of the order, each an IPortfolioOrderLeg with its own status and
        /// quantities.
        /// </summary>
        List<IPortfolioOrderLeg> Legs { get; }

        bool IsOpen { get; }
    }
}
