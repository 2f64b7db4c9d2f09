using System.Collections.Generic;
using RalvoLio.DataClient.Portfolio.Interfaces;

namespace caltaVan.UI.PortfolioWatch.Services
{
    /// <summary>
    /// Pair information for an order selected for cancel/replace: the other legs of a
    /// range pair, or the C2 conditional primary/alternate legs.
    /// </summary>
    public class OrderReplacementContext
    {
        /// <summary>
        /// When this is false, RangePair is expected to be empty. Consumers scan it for entries
        /// whose UserOrderId differs from the edited order.
        /// </summary>
        public bool IsRange { get; init; }

        /// <summary>Other leg(s) of the range pair.</summary>
        public IReadOnlyList<IPortfolioOrder> RangePair { get; init; } = System.Array.Empty<IPortfolioOrder>();

        public bool IsConditional { get; init; }
        public bool IsPrimaryConditionalLeg { get; init; }
        public IReadOnlyList<IPortfolioOrder> AlternateConditionalLegs { get; init; } = System.Array.Empty<IPortfolioOrder>();
        public IPortfolioOrder? AssociatedOrder { get; init; }
    }
}
